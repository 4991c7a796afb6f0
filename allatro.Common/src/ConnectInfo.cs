/*
 * A plain data holder for the handshake command that NamePipeClient.BuildConnectMessage fills and
 * serializes to JSON. Its public property names NodeID, CmdType, ClientWndHandle and MsgID become
 * the JSON keys.
 */
namespace allatro.Common
{
    public class ConnectInfo
    {
        private   string   _nodeId;
        private   TKernelCmdType   _cmdType;
        /// <summary>
        /// Holds the window handle as a 32-bit int, filled from IntPtr.ToInt32 in
        /// BuildConnectMessage.
        /// </summary>
        private   int   _clientWndHandle;
        private   int   _msgId;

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
        public   TKernelCmdType CmdType
        {
            get { return _cmdType; }
            set { _cmdType = value; }
        }

        /// <summary>
        /// 定义客户端窗口句柄
        /// </summary>
        public   int ClientWndHandle
        {
            get { return _clientWndHandle; }
            set { _clientWndHandle = value; }
        }

        /// <summary>
        /// 客户窗口消息ID
        /// </summary>
        public   int MsgID
        {
            get { return _msgId; }
            set { _msgId = value; }
        }
    }
}
