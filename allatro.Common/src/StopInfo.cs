/// <summary>
/// 标识 STOP_RECORD STOP_PLAY
/// </summary>
namespace allatro.Common
{
    /// <summary>
    /// Shared payload for Km_StopRecord and Km_StopPlay; only CmdType tells the two apart.
    /// </summary>
    public class StopInfo
    {
        /// <summary>
        /// Keyed PIPEAPPID rather than NodeID, matching RecordBeginInfo.
        /// </summary>
        private string _PIPEAPPID;
        /// <summary>
        /// 节点标识
        /// </summary>
        public string PIPEAPPID
        {
            get { return _PIPEAPPID; }
            set { _PIPEAPPID = value; }
        }

        private TKernelCmdType _cmdType;
        /// <summary>
        /// 命令类型
        /// </summary>
        public TKernelCmdType CmdType
        {
            get { return _cmdType; }
            set { _cmdType = value; }
        }
    }
}
