/*
 * Read-only contract for the program's folder paths. DirectoryStructureBase implements it, placing
 * the theme image, sound and text folders under ThemePath.
 */
namespace CommonLogic {
    public interface IDirectoryStructureBase {
        #region Properties
        string InstallPath { get; }
        string BinPath { get; }
        string LogPath { get; }
        string TempPath { get; }
        string ResourcePath { get; }
        string ThemePath { get; }
        string ThemeImagePath { get; }
        string ThemeSoundPath { get; }
        string ThemeTextPath { get; }
        string ExamDataPath { get; }
        #endregion Properties
    }
}
