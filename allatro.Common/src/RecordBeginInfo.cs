/*
 * The start-recording command that NamePipeClient.RecordBegin fills from its arguments, sets to
 * Km_Record and serializes to JSON for the kernel. Each public property becomes one JSON key, and
 * the values are passed through unchanged, with no checks on files, lengths or parameters. Stop
 * commands for recording and playback are always sent before it.
 */
namespace allatro.Common
{
    /// <summary>
    /// 定义开始录音
    /// </summary>
    public class RecordBeginInfo
    {
        private int _identity;
        /// <summary>
        /// Set to NamePipeClient.PIPEAPPID and sent under the key PIPEAPPID, as in StopInfo, not
        /// NodeID as in ConnectInfo and PlayInfo.
        /// </summary>
        private string _PIPEAPPID;
        /// <summary>
        /// RecordBegin always sets this to Km_Record, whatever the caller passes.
        /// </summary>
        private TKernelCmdType _cmdType;
        private TRecordPurpose _purpose;
        private string _soundFile;
        /// <summary>
        /// Copied from RecordBegin's SoundLen argument with no range check, so zero or negative
        /// values reach the kernel as given.
        /// </summary>
        private int _soundLen;
        private string _paperFile;
        /// <summary>
        /// An opaque string forwarded as is; its format is left to the kernel.
        /// </summary>
        private string _params;
        private string _distDat;
        /// <summary>
        /// Paired with UserModelFile; RecordBegin sets both from its last two arguments.
        /// </summary>
        private TUserModelUsedFlag _userModelUsed;
        private string _userModelFile;

        /// <summary>
        /// 用户身份ID
        /// </summary>
        public   int Identity
        {
            get { return _identity; }
            set { _identity = value; }
        }
        /// <summary>
        /// 节点标识
        /// </summary>
        public string PIPEAPPID
        {
            get { return _PIPEAPPID; }
            set { _PIPEAPPID = value; }
        }

        /// <summary>
        /// 命令
        /// </summary>
        public  TKernelCmdType CmdType
        {
            get { return _cmdType; }
            set { _cmdType = value; }
        }

        /// <summary>
        /// 录音采集数据用途
        /// </summary>
        public   TRecordPurpose Purpose
        {
            get { return _purpose; }
            set { _purpose = value; }
        }

        /// <summary>
        /// 要保存的语音文件名
        /// </summary>
        public   string SoundFile
        {
            get { return _soundFile; }
            set { _soundFile = value; }
        }

        /// <summary>
        /// 录音时长
        /// </summary>
        public   int SoundLen
        {
            get { return _soundLen; }
            set { _soundLen = value; }
        }

        /// <summary>
        /// 题卡文件名
        /// </summary>
        public   string PaperFile
        {
            get { return _paperFile; }
            set { _paperFile = value; }
        }

        /// <summary>
        /// 录音参数
        /// </summary>
        public   string Params
        {
            get { return _params; }
            set { _params = value; }
        }

        /// <summary>
        /// 分布特征数据文件名
        /// </summary>
        public   string DistDat
        {
            get { return _distDat; }
            set { _distDat = value; }
        }

        /// <summary>
        /// 是否直接使用用户模型
        /// </summary>
        public   TUserModelUsedFlag UserModelUsed
        {
            get { return _userModelUsed; }
            set { _userModelUsed = value; }
        }

        /// <summary>
        /// 用户模型特征文件名
        /// </summary>
        public   string UserModelFile
        {
            get { return _userModelFile; }
            set { _userModelFile = value; }
        }
    }
}
