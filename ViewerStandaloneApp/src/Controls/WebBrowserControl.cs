using System.Windows.Forms;

namespace ViewerStandaloneApp.Controls
{
    public partial class WebBrowserControl : UserControl
    {
        /// <summary>
        /// InitializeComponent creates wbsBrowser, which each viewer reads right after
        /// construction.
        /// </summary>
        public WebBrowserControl()
        {
            InitializeComponent();
        }
    }
}
