/*
 * Hosts a single docked EmbedPanel, into which ViewerPointRead embeds its external program.
 */
using System.Windows.Forms;

namespace ViewerStandaloneApp.Controls
{
    internal partial class AppBrowserControl : UserControl
    {
        public AppBrowserControl()
        {
            InitializeComponent();
        }
    }
}
