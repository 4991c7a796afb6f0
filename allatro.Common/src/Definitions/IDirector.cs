using System.Collections.Generic;
using System.Windows.Forms;
using log4net;

namespace g2.Definitions
{
    /// <summary>
    /// Holds the channels, viewers and shared services, and runs commands by name.
    /// </summary>
    public interface IDirector
    {
        IKernelHandler KernelHandler { get; }
        IDictionary<string, IChannel> Channels { get; }
        IDictionary<string, IViewer> Viewers { get; }
        Form Shell { get; set; }
        ILog LogMgr { get; }
        IConfigMan ConfigMan { get; }
        IUserDataHandle UserDataHandle { get; }
        /// <summary>Calls the named public method on the channel, viewer or shell named by Target.</summary>
        object InvokeCommand(CommandModel cmd);
    }

    /// <summary>The program's settings.</summary>
    public interface IConfigMan
    {
        string GetStringByKey(string key, string section);
        /// <summary>The setting, or defaultValue when it is empty.</summary>
        string GetGlobalConfig(string key, string section, string defaultValue);
    }

    /// <summary>The user's study data, kept by the server.</summary>
    public interface IUserDataHandle
    {
        void PostUserCreditAsyn(UserCreditModel model);
        void PostUserDynamic(UserDynamicModel model);
        UnitDetail GetUnitDetail(string unitId);
        void UploadUserRecord(UserFileModel model);
        string GetPointReadId(string unitId);
        string GetServerTime();
        void UpdateUserHistory(UserHistoryModel model);
        int GetStudyProgress(string userName, string unitId);
        /// <summary>Returns the new history's id.</summary>
        string AddUserHistory(UserHistoryModel model);
    }
}
