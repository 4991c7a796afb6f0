/*
 * Holds the data shapes passed between pages, the director and the user-data service, plus
 * process-wide static state in Constants. Any code in the process can read or change that state.
 */
using System.Collections.Generic;
using allatro.Common;

namespace g2.Definitions
{
    /// <summary>A command for InvokeCommand: the method of Target to call, and the page callback for its result.</summary>
    public class CommandModel
    {
        public string Target { get; set; }
        public string InvokeMethod { get; set; }
        /// <summary>
        /// GetClientCommand fills this with doubles, bools, strings, nulls, or compact JSON text
        /// for nested arrays and objects. When the URL has no args, it is an empty array.
        /// </summary>
        public object[] InvokeArgs { get; set; }
        public string CallBackMethod { get; set; }
    }

    /// <summary>Values shared by the whole client.</summary>
    public static class Constants
    {
        /// <summary>
        /// Starts as an empty string, so ProductTitle reads as empty rather than null until it is
        /// assigned.
        /// </summary>
        private static string _productTitle = string.Empty;
        /// <summary>
        /// Defaults to true until some caller turns it off.
        /// </summary>
        private static bool _needRecord = true;

        public static string UserName { get; set; }
        public static bool IsDemoAuth { get; set; }
        public static string CurrentUnitId { get; set; }
        public static UnitDetail CurrentUnitModel { get; set; }
        public static string AppIdentifier { get; set; }
        public static string ProductTitle { get { return _productTitle; } set { _productTitle = value; } }
        public static string DemoUserName { get; set; }
        /// <summary>Viewers that need a study record go through the payment check.</summary>
        public static bool NeedRecord { get { return _needRecord; } set { _needRecord = value; } }
    }

    /// <summary>A unit of a book; the *Res fields hold comma-separated resource codes.</summary>
    public class UnitDetail
    {
        public string UnitID { get; set; }
        public string UnitName { get; set; }
        public string BookName { get; set; }
        public string GradeId { get; set; }
        public string GradeName { get; set; }
        public string PublishId { get; set; }
        public string PubName { get; set; }
        public string DianDuRes { get; set; }
        public string ListenTestRes { get; set; }
        public string ReadAssistRes { get; set; }
        public string SpeakTestRes { get; set; }
        public string SituDlgRes { get; set; }
    }

    public class UserCreditModel
    {
        public string UserName { get; set; }
        public string CreditType { get; set; }
    }

    public class UserDynamicModel
    {
        public string UserName { get; set; }
        public string ModuleType { get; set; }
        public string Dynamic { get; set; }
    }

    public class UserFileModel
    {
        public string FileType { get; set; }
        public string ModualType { get; set; }
        /// <summary>
        /// UserDataHandle sends this through the invariant culture, so decimals always use a dot.
        /// </summary>
        public double Score { get; set; }
        public string HistoryId { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Not a simple type, so the field builder leaves it out. UploadUserRecord sends these
        /// items separately alongside the fields.
        /// </summary>
        public IDictionary<string, FileItem> FileItems { get; set; }
    }

    public class UserHistoryModel
    {
        public string HistoryId { get; set; }
        public string RecordType { get; set; }
        public string StartTime { get; set; }
        public string EndTime { get; set; }
        public string UnitID { get; set; }
        public string UserName { get; set; }
    }

    /// <summary>
    /// The enum member names are used exactly as written.
    /// </summary>
    public enum UserInteractiveType
    {
        AchievementReview,
        学习结束,
    }

    public enum CreditType
    {
        板块学习,
    }
}
