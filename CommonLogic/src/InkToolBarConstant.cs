/*
 * Message numbers and executable or data file names shared with the separate ink toolbar and
 * full-screen ink picture programs.
 */
namespace CommonLogic {

    public static class InkToolBarConstant {
        /// <summary>
        /// 1024 is the Windows WM_USER base; each later code adds one, up to 1030.
        /// </summary>
        public const int MSG_USER = 1024;

        public const int MSG_CLOSEAPP = 1025;

        public const int MSG_INFORCEEXITAPPLICATION = 1026;

        public const int MSG_INKPICTURE_MAINFORM_CRREATED = 1027;

        public const int MSG_INKPICTURE_COMMENT = 1028;

        public const int MSG_INK_COLOR = 1029;

        public const int MSG_INK_WIDTH = 1030;

        public const string MAINFORM_INFOFILE = "InkToolBarInf.dat";

        public const string INKPICTURE_MAINFORM_APPFILE = "AllScreenInkPicture.exe";

        public const string INKTOOLBAR_MAINFORM_APPFILE = "InkToolBar.exe";
    }
}
