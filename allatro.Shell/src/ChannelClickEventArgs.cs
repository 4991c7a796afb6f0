/*
 * Event data holding one read-write string, the channel name, and no other state.
 */
using System;


namespace allatro.Shell
{
    public class ChannelClickEventArgs:EventArgs
    {
        private string _channelName;
        public string ChannelName
        {
            get { return _channelName; }
            set { _channelName = value; }
        }
    }
}
