/*
 * Flag values for the Win32 LoadLibraryEx function, combinable with bitwise OR.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region LoadLibraryExFlags Enum

    public enum LoadLibraryExFlags
    {
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001,
        /// <summary>
        /// LOAD_LIBRARY_AS_DATAFILE maps a module only so that its resources can be read, without
        /// running its code.
        /// </summary>
        LOAD_LIBRARY_AS_DATAFILE = 0x00000002,
        LOAD_WITH_ALTERED_SEARCH_PATH = 0x00000008,
        LOAD_IGNORE_CODE_AUTHZ_LEVEL = 0x00000010
    }

    #endregion LoadLibraryExFlags Enum
}
