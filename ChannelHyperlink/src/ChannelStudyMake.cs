/*
 * Starts this channel by opening iexplore at a fixed address, without reading configuration.
 */
using g2.Definitions;

namespace ChannelHyperlink
{
    public class ChannelStudyMake : ChannelHyperlink
    {
        public override void StartChannel()
        {
            System.Diagnostics.Process.Start("iexplore", "http://www.vendor.example");
        }
    }
}
