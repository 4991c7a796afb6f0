/*
 * Derives the program's folder layout from the base directory of the running application domain.
 * It cuts the trailing separator and then the last folder, which is expected to be bin, to get the
 * install root. Fixed subfolder names are then combined beneath that root. Every path is computed
 * once in the constructor and exposed read-only through IDirectoryStructureBase. Nothing here
 * checks that the folders exist or creates them. GlobalVariablesBase builds one instance and reads
 * TempPath and ResourcePath from it.
 */
using System;
using System.Windows.Forms;
using System.IO;

namespace CommonLogic
{
    public class DirectoryStructureBase : CommonLogic.IDirectoryStructureBase
    {
        #region Properties

        public string InstallPath { get { return _installPath; } }

        public string BinPath { get { return _binPath; } }

        public string LogPath { get { return _logPath; } }

        public string TempPath { get { return _tempPath; } }

        public string ResourcePath { get { return _resourcePath; } }

        public string ThemePath { get { return _themePath; } }

        public string ThemeImagePath { get { return _themeImagePath; } }

        public string ThemeSoundPath { get { return _themeSoundPath; } }

        public string ThemeTextPath { get { return _themeTextPath; } }

        public string ExamDataPath { get { return _examDataPath; } }

        #endregion Properties

        #region Fields

        private string _installPath = string.Empty;
        private string _binPath = string.Empty;
        private string _logPath = string.Empty;
        private string _tempPath = string.Empty;
        private string _resourcePath = string.Empty;
        private string _themePath = string.Empty;
        private string _themeImagePath = string.Empty;
        private string _themeSoundPath = string.Empty;
        private string _themeTextPath = string.Empty;
        private string _examDataPath = string.Empty;

        #endregion Fields

        #region Constructor

        public DirectoryStructureBase()
        {
            try
            {
                string strAppDomainPath = AppDomain.CurrentDomain.BaseDirectory;
                // BaseDirectory normally ends with a separator, so this first cut only strips it,
                // e.g. "C:\App\bin\" becomes "C:\App\bin". With no separator at all, LastIndexOf
                // gives -1 and Substring throws.
                strAppDomainPath = strAppDomainPath.Substring(0, strAppDomainPath.LastIndexOf(Path.DirectorySeparatorChar)); //去掉末尾的分隔符
                // The second cut drops the last folder, so "C:\App\bin" becomes "C:\App". The
                // install root is therefore the parent of whatever folder holds the executable,
                // whether or not that folder is named bin.
                strAppDomainPath = strAppDomainPath.Substring(0, strAppDomainPath.LastIndexOf(Path.DirectorySeparatorChar)); //退出bin目录

                _installPath = strAppDomainPath;

                // BinPath is rebuilt from the root rather than reused from the base directory, so
                // the two differ if the executable does not live in a folder named bin.
                _binPath = Path.Combine(_installPath, @"bin");
                _logPath = Path.Combine(_installPath, @"log");
                _tempPath = Path.Combine(_installPath, @"temp");
                _resourcePath = Path.Combine(_installPath, @"resource");
                _themePath = Path.Combine(_installPath, @"theme");
                // The image, sound and text folders nest under ThemePath, for example
                // "C:\App\theme\image".
                _themeImagePath = Path.Combine(_themePath, @"image");
                _themeSoundPath = Path.Combine(_themePath, @"sound");
                _themeTextPath = Path.Combine(_themePath, @"text");
                _examDataPath = Path.Combine(_installPath, @"examdata");
            }
            catch (Exception ex)
            {
                // Any failure propagates to the caller, so no instance with half-filled paths is
                // returned.
                throw ex;
            }
        }

        #endregion Constructor
    }
}
