/*
 * Hosts an EmbedPanel anchored top and bottom, used by ViewerWordStudy and ViewerEasyMemory.
 */
using System.Windows.Forms;

namespace ViewerStandaloneApp.Controls
{
    public partial class CenterAppBrowser : UserControl
    {
        public CenterAppBrowser()
        {
            InitializeComponent();
        }
    }
}
