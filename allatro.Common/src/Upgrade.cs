using System;
using System.IO;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;

namespace allatro.Common
{
    /// <summary>
    /// The upgrade server's answer.
    /// </summary>
    public class UpgradeInfo
    {
        public bool HasUpdate { get; set; }
        /// <summary>The update may not be refused.</summary>
        public bool Enforce { get; set; }
    }

    public static class Upgrade
    {
        /// <summary>
        /// Asks the upgrade server (a GET with this program's version, answered with UpgradeInfo
        /// as JSON), waiting at most timeout ms; null when no answer came.
        /// </summary>
        public static UpgradeInfo GetUpgradeInfoWait(string server, int timeout)
        {
            try
            {
                Assembly program = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(server + "?version=" + program.GetName().Version);
                request.Timeout = timeout;
                request.ReadWriteTimeout = timeout;
                using (WebResponse response = request.GetResponse())
                using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                {
                    return JsonConvert.DeserializeObject<UpgradeInfo>(reader.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                LogMgr.GetInstance().Error("Upgrade: no answer from " + server, ex);
                return null;
            }
        }
    }
}
