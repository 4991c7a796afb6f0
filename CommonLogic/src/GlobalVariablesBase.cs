/*
 * Holds process-wide settings. On construction it builds the folder layout and takes the
 * executable's file name as the default AppName. It points ISRRecordAudioFile at
 * ISRRecordAudio.wav in the temp folder. It then tries to open the database file from the resource
 * folder. A failed database open is swallowed, so DBConnection can stay null, and Dispose checks
 * for that before releasing it.
 */
using System;
using System.Windows.Forms;
using System.IO;

using DBAccess;

namespace CommonLogic
{
    public class GlobalVariablesBase : IGlobalVariablesBase
    {
        #region Properties

        public IDirectoryStructureBase DirStructure
        {
            get { return _dirStructure; }
        }

        public string AppName
        {
            set { this._appName = value; }
            get { return this._appName; }
        }

        public string ISRRecordAudioFile
        {
            set { this._isrRecordAudioFile = value; }
            get { return this._isrRecordAudioFile; }
        }

        public DBAccess.IDBAccess DBConnection
        {
            get { return dbConnection; }
        }

        #endregion Properties

        #region Fields

        private string _appName = string.Empty;
        private IDirectoryStructureBase _dirStructure;
        private string _isrRecordAudioFile = string.Empty;
        private DBAccess.IDBAccess dbConnection;

        #endregion Fields

        #region Constructor

        public GlobalVariablesBase()
        {
            try
            {
                string strAppPath = string.Empty;

                _dirStructure = new DirectoryStructureBase();

                strAppPath = Application.ExecutablePath;
                // GetFileName keeps the extension, so an executable at "C:\App\bin\x.exe" gives
                // "x.exe". The public setter may replace this value later.
                _appName = System.IO.Path.GetFileName(strAppPath);
                _isrRecordAudioFile = Path.Combine(_dirStructure.TempPath, "ISRRecordAudio.wav");

                try
                {
                    // Any exception here is discarded. Construction still succeeds, but
                    // DBConnection stays null, and callers must handle that.
                    dbConnection = new DBAccess.DBAccess(Path.Combine(_dirStructure.ResourcePath, Constant.DATABASENAME));
                }
                catch { }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        #endregion Constructor

        #region IDisposable 成员

        public void Dispose()
        {
            if (dbConnection != null)
                dbConnection.Dispose();
        }

        #endregion
    }
}
