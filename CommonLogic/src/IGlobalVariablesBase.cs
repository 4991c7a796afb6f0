/*
 * Contract for process-wide settings. It extends IDisposable so the implementation can release a
 * database connection that may be null.
 */
using System;

using DBAccess;

namespace CommonLogic
{
    public interface IGlobalVariablesBase : IDisposable
    {
        #region Properties

        IDirectoryStructureBase DirStructure { get; }

        string AppName { set; get; }

        string ISRRecordAudioFile { set; get; }

        IDBAccess DBConnection { get; }

        #endregion Properties
    }
}
