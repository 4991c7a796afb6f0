/*
 * The play command that NamePipeClient.Play fills with Km_Play, the app identifier and a sound
 * file, then serializes to JSON under the keys NodeID, CmdType and SoundFile.
 */
namespace allatro.Common
{
    /// <summary>
    /// 标识 PLAY
    /// </summary>
    public   class PlayInfo
    {
        /// <summary>
        /// Holds PIPEAPPID, but this message sends it under the key NodeID, whereas stop and record
        /// messages use the key PIPEAPPID.
        /// </summary>
        private   string _nodeId;
        private   TKernelCmdType _cmdType;
        private   string _soundFile;

        /// <summary>
        /// 节点标识
        /// </summary>
        public   string NodeID
        {
            get { return _nodeId; }
            set { _nodeId = value; }
        }
        /// <summary>
        /// 命令类型
        /// </summary>
        public  TKernelCmdType CmdType
        {
            get { return _cmdType; }
            set { _cmdType = value; }
        }

        /// <summary>
        /// 语音文件名
        /// </summary>
        public   string SoundFile
        {
            get { return _soundFile; }
            set { _soundFile = value; }
        }
    }
}
