/*
 * Starts this channel by opening iexplore at a URL read through the director's ConfigMan.
 */
using g2.Definitions;

namespace ChannelHyperlink
{
    public class ChannelDiscuss : ChannelHyperlink
    {
        public override void StartChannel()
        {
            // Director must be assigned first, because _director starts out null.
            string url = _director.ConfigMan.GetStringByKey("hudonPage", "host");
            System.Diagnostics.Process.Start("iexplore", url);
        }
    }
}
