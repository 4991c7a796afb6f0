namespace allatro.Common
{
    /// <summary>Commands sent to Kernel.exe.</summary>
    public enum TKernelCmdType
    {
        Km_Connect = 0,
        Km_Record = 1,
        Km_StopRecord = 2,
        Km_Play = 3,
        Km_StopPlay = 4,
    }

    /// <summary>What a recording is for.</summary>
    public enum TRecordPurpose
    {
        Tp_4Eval = 0,
    }

    /// <summary>Whether the kernel uses a user model.</summary>
    public enum TUserModelUsedFlag
    {
        Umuf_NotUse = 0,
    }
}
