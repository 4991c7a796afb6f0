/*
 * Shared string constants: keys naming the reading, video, poem and click-read programs, and the
 * database file name that GlobalVariablesBase opens from the resource folder.
 */
namespace CommonLogic
{
    public static class Constant
    {
        #region 程序名称
        /// <summary>
        /// 阅读程序
        /// </summary>
        public const string APPNAME_BOARDBOOKSEARCH = "BOARDBOOKSEARCH";
        public const string APPNAME_VIDEOSEARCH = "VIDEOSEARCH";
        public const string APPNAME_POEMREAD = "POEMREAD";
        public const string APPNAME_CLICKREAD = "CLICKREAD";
        #endregion

        public const string DATABASENAME = "boardbook.db3";
    }
}
