using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Security;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System.Reflection;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Filter
{
    /// <summary>
    /// Extracts text through the Windows IFilter that LoadIFilter picks for the file's extension.
    /// </summary>
    internal class WinIFilter
    {
        // load IFilter DLL
        [DllImport("query.dll", EntryPoint = "LoadIFilter", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern int LoadIFilter(
        [In, MarshalAs(UnmanagedType.LPWStr)] string pwcsPath,
        [In, MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter,
        [In, Out, MarshalAs(UnmanagedType.Interface)] ref IFilter ppIUnk);

        // read text from filyen filename
        public static string GetRawText(string filename)
        {
            string strRes = null;
            IFilter iFilter = null;

            try
            {
                StringBuilder sb = new StringBuilder();
                // get filter object
                iFilter = loadIFilter(filename);
                if (iFilter != null)
                {
                    // get chunks
                    STAT_CHUNK statChunk;
                    statChunk = new STAT_CHUNK();
                    uint flags = 0;
                    // Init must come before the first GetChunk; NONE asks for no canonicalization,
                    // and passing no attribute list leaves the choice of content to the filter.
                    iFilter.Init(IFILTER_INIT.NONE, 0, null, ref flags);
                    int code = iFilter.GetChunk(out statChunk);
                    // Any nonzero code ends the loop, both the normal end of chunks and a filter
                    // error, so a failing filter returns the text gathered so far.
                    while (code == 0) // S_OK
                    {
                        // verify chunk wotuld contain textual data
                        if (statChunk.flags == CHUNKSTATE.CHUNK_TEXT)
                        {
                            // read all data and then exit loop
                            uint bufferLength = 65536;

                            // Starts at S_OK so the read loop runs at least once for each text
                            // chunk; value chunks never reach this point.
                            int getTextResult = 0;
                            while (getTextResult == 0x00041709 || // FILTER_S_LAST_TEXT
                                getTextResult == 0) // S_OK
                            {
                                // Reset on each pass because GetText overwrites it with the number
                                // of characters it actually returned.
                                bufferLength = 65536;
                                StringBuilder buffer = new StringBuilder((int)bufferLength);
                                getTextResult = iFilter.GetText(ref bufferLength, buffer);
                                // The marshaled buffer ends at its first null character, so the
                                // reported count can exceed its length; e.g. a count of 100 with a
                                // null at 40 keeps 40 characters and logs a warning. Math.Min
                                // keeps ToString in range.
                                if (bufferLength > 0 && buffer.Length > 0)
                                {
                                    // get the chunk which has content (readed buffer)
                                    string chunk = buffer.ToString(0, Math.Min((int)bufferLength, buffer.Length));

                                    sb.Append(chunk);
                                    // verify all buffer has been readed, otherwise log a warning
                                    if (bufferLength > (uint)buffer.Length)
                                    {
                                        s_pLog.Warn(filename);
                                    }
                                }
                            }
                        }
                        code = iFilter.GetChunk(out statChunk);
                    }
                    strRes = sb.ToString();
                }
                else
                {
                    // Filter.GetRawText turns this into a ProcessFailed result.
                    throw new Exception("IFilter was not found for " + filename + " file!");
                }
            }
            finally
            {
                if (iFilter != null)
                {
                    // Released in finally so the COM object is let go even when Init or reading
                    // throws.
                    Marshal.ReleaseComObject(iFilter);
                }
            }

            return strRes;
        }

        private static IFilter loadIFilter(string filename)
        {
            IFilter filterRes = null;

            // The HRESULT comes back as a return value rather than an exception; a null outer
            // object means no aggregation.
            int resLoad = LoadIFilter(filename, null, ref filterRes);
            if (resLoad != 0)
            {
                s_pLog.InfoFormat("LoadIFilter returned error code [Hex={0:X}] for filename [{1}].", resLoad, filename);
                return null;
            }

            return filterRes;
        }

        public static bool filterExists(string extension)
        {
            IFilter filterRes = null;

            // Only the return code is checked; success means a filter is registered for the given
            // name.
            int resLoad = LoadIFilter(extension, null, ref filterRes);
            if (resLoad != 0)
            {
                s_pLog.InfoFormat("LoadIFilter returned error code [Hex={0:X}] for extension [{1}].", resLoad, extension);
                return false;
            }
            return true;
        }

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");
    }

    //Win32 structures================================================================================
    [StructLayout(LayoutKind.Sequential)]
    internal struct STAT_CHUNK
    {
        /// <summary>
        /// Sequential layout makes the fields marshal in declaration order; the enum fields go as
        /// 4-byte unsigned values.
        /// </summary>
        public uint idChunk; // for each chunk
        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType; // for each chunk
        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags; // for each chunk
        public uint locale; // for each chunk

        [MarshalAs(UnmanagedType.Struct)]
        public FULLPROPSPEC attribute; // for attribute values
        public uint idChunkSource; // to be deprecated
        public uint cwcStartSource;  // to be deprecated
        public uint cwcLenSource; // to be deprecated      
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct FULLPROPSPEC
    {
        public Guid guidPropSet;
        public PROPSPEC psProperty;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROPSPEC
    {
        public uint ulKind;
        public uint propid;
        public IntPtr lpwstr;
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct FILTERREGION
    {
        public uint idChunk;
        public uint cwcStart;
        public uint cwcExtent;
    }
    //=================================================================================================

    //Constants=======================================================================================
    [Flags]
    internal enum CHUNKSTATE
    {
        CHUNK_TEXT = 0x1,
        CHUNK_VALUE = 0x2,
        CHUNK_FILTER_OWNED_VALUE = 0x4,
    }

    internal enum CHUNK_BREAKTYPE
    {
        CHUNK_NO_BREAK = 0,
        CHUNK_EOW = 1,
        CHUNK_EOS = 2,
        CHUNK_EOP = 3,
        CHUNK_EOC = 4,
    }

    /// <summary>
    /// Values are native bits listed out of numeric order; each name must keep its own value, not
    /// its position.
    /// </summary>
    [Flags]
    internal enum IFILTER_INIT : uint
    {
        NONE = 0,
        CANON_PARAGRAPHS = 1,
        HARD_LINE_BREAKS = 2,
        CANON_HYPHENS = 4,
        CANON_SPACES = 8,
        APPLY_INDEX_ATTRIBUTES = 16,
        APPLY_CRAWL_ATTRIBUTES = 256,
        APPLY_OTHER_ATTRIBUTES = 32,
        INDEXING_ONLY = 64,
        SEARCH_LINKS = 128,
        FILTER_OWNED_VALUE_OK = 512,
    }
    //=================================================================================================

    //Interfaces======================================================================================
    [ComImport]
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IFilter
    {
        // Before you can do anything with a newly loaded IFilter instance, you must call IFilter::Init
        // to initialize the instance and set the flags that determine the mode to be used.
        /// <summary>
        /// IFilter::Init - an opportunity for the filter to read arguments and store them for Filter usage
        /// </summary>
        /// <param name="grfFlags">Filter Init Flags</param>
        /// <param name="cAttributes">Number of attributes to be filtered</param>
        /// <param name="aAttributes">List of attributes to be filtered</param>
        /// <param name="pdwFlags">Returned filter flags</param>
        void Init(
            [MarshalAs(UnmanagedType.U4)] IFILTER_INIT grfFlags,
            uint cAttributes,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] FULLPROPSPEC[] aAttributes,
            ref uint pdwFlags);

        /// <summary>
        /// IFilter::GetChunk - begin again, or move to the next chunk of text
        /// </summary>
        /// <param name="pStat">Pointer to chunk data</param>
        /// <returns>IFilter error code, IFilter::GetChunk returns an error code (other than S_OK) to stop iteration</returns>
        [PreserveSig]
        int GetChunk(out STAT_CHUNK pStat);

        /// <summary>
        /// IFilter::GetText - gets more text
        /// </summary>
        /// <param name="pcwcBuffer">Max number of WCHAR buffer size</param>
        /// <param name="buffer">Text result</param>
        /// <returns>IFilter error code, IFilter::GetText returns an error code (other than S_OK) to stop iteration</returns>
        // When calling GetText, the caller must specify how large a buffer is being passed in.
        // If the specified buffer size is larger than the actual number of WCHARs returned,
        // pcwcBuffer will indicate the actual number of WCHARS returned.
        [PreserveSig]
        int GetText(
            ref uint pcwcBuffer,
            [MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer);

        /// <summary>
        /// IFilter::GetValue - gets a PROPVARIANT containing value for current chunk
        /// </summary>
        /// <param name="ppPropValue">Pointer to PROPVARIANT pointer</param>
        void GetValue(ref UIntPtr ppPropValue);

        /// <summary>
        /// IFilter::BindRegion - get an interface that can interpret a part of the doc
        /// </summary>
        /// <param name="origPos">Is a FILTERREGION to point the original position to return interface</param>
        /// <param name="riid">Is the IID defining the interface type you want to retrieve</param>
        /// <param name="ppunk">Is set to a pointer of type riid containing the available interface</param>
        void BindRegion(
            [MarshalAs(UnmanagedType.Struct)] FILTERREGION origPos,
            ref Guid riid,
            ref UIntPtr ppunk);
    }

    [ComImport, Guid("00000000-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUnknown
    {
        [PreserveSig]
        IntPtr QueryInterface(ref Guid riid, out IntPtr pVoid);
        [PreserveSig]
        IntPtr AddRef();
        [PreserveSig]
        IntPtr Release();
    }
    //=====================================================================================================
}
