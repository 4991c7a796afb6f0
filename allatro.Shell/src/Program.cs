/*
 * Starts the application as a single instance and first offers an update. A named mutex shows
 * whether another copy is already running; if one is, this copy exits without opening a window.
 * Otherwise it queries an upgrade server whose host comes from configuration. When an update
 * exists, the user may run the upgrader, after which a background thread relaunches this
 * executable. Declining a mandatory update ends without starting the application, while declining
 * an optional one, or having no update, opens the main form. Any exception is logged instead of
 * escaping Main.
 */
using System;
using System.Windows.Forms;
using allatro.Common;
using g2.Definitions;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace allatro.Shell
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点。
        /// </summary>
        [STAThread]
        static void Main()
        {
            try
            {
                //────────#region Disable multi app run──────────

                IntPtr handle = DllImporter.CreateMutexW(0, 0, "ELPWanG2");
                int Last_Error = DllImporter.GetLastError();
                // ERROR_ALREADY_EXISTS means another process already holds the named mutex, so
                // this copy releases its own handle and returns without running.
                if (Last_Error == DllImporter.ERROR_ALREADY_EXISTS)
                {
                    DllImporter.ReleaseMutex(handle);
                }
                else
                {
                    #region 升级模块
                    IConfigMan man = new ConfigMan();
                    string strServer = man.GetStringByKey("upgradeServer", "host");
                    UpgradeInfo version = Upgrade.GetUpgradeInfoWait(strServer, 2000);
                    if (version != null && version.HasUpdate == true)
                    {
                        DialogResult dialogResult = MessageBox.Show("检查有新版更新，是否现在更新？", "提示", MessageBoxButtons.OKCancel);
                        if (dialogResult == DialogResult.OK)
                        {
                            string strUpgrade = Path.Combine(Application.StartupPath, "upgrade\\bin\\auc.exe");
                            Process process = Process.Start(strUpgrade);
                            // Blocks until the upgrader exits, then relaunches on a separate
                            // thread instead of opening the form here.
                            process.WaitForExit();
                            Thread t = new Thread(StartProductApp);
                            t.Start(Application.ExecutablePath);
                        }
                        else if (version.Enforce)
                        {
                            //强制升级 而并没有进行升级 则不启动程序
                        }
                        else
                        {
                            Application.EnableVisualStyles();
                            Application.SetCompatibleTextRenderingDefault(false);
                            Application.Run(new IndexForm());
                        }

                    }
                    else
                    {
                        
                        Application.EnableVisualStyles();
                        Application.SetCompatibleTextRenderingDefault(false);
                        Application.Run(new IndexForm());
                        #endregion
                        
                    }
               
                }
            }
            catch (Exception ex)
            {
                LogMgr.GetInstance().Error("Error: Program Main", ex);
            }
        }
        private static void StartProductApp(object obj)
        {
            // Pauses one second before launching the executable path passed in as obj.
            System.Threading.Thread.Sleep(1000);
            string productPath = obj.ToString();
            Process.Start(productPath);
        
        }
    }
}
