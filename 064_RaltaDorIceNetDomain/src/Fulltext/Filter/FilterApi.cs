using System;
using System.Text;
using System.Runtime.InteropServices;

namespace RaltaDor.IceNet.Domain.FullText.Filter
{
    /// <summary>
    /// Region of a chunk, counted in characters. Pack 4 keeps the layout of three 32-bit fields.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    internal struct FILTERREGION
    {
        public UInt32 idChunk;
        public UInt32 cwcStart;
        public UInt32 cwcExtent;
    };

    [Flags]
    internal enum IFILTER_INIT : uint
    {
        NONE = 0,
        CANON_PARAGRAPHS = 1,
        HARD_LINE_BREAKS = 2,
        CANON_HYPHENS = 4,
        CANON_SPACES = 8,
        APPLY_INDEX_ATTRIBUTES = 0x10,
        APPLY_CRAWL_ATTRIBUTES = 0x100,
        APPLY_OTHER_ATTRIBUTES = 0x20,
        INDEXING_ONLY = 0x40,
        SEARCH_LINKS = 0x80,
        FILTER_OWNED_VALUE_OK = 0x200
    }

    /// <summary>
    /// HRESULT values as unsigned numbers. Methods marked PreserveSig return these as Int32, so
    /// compare after casting, for example (uint)hr.
    /// </summary>
    internal enum IFilterReturnCodes : uint
    {
        /// <summary>
        /// Success
        /// </summary>
        S_OK = 0,

        /// <summary>
        /// Access denied  
        /// </summary>
        E_ACCESSDENIED = 0x80070005,

        /// <summary>
        /// Invalid handle	
        /// </summary>
        E_HANDLE = 0x80070006,

        /// <summary>
        /// Invalid argument	
        /// </summary>
        E_INVALIDARG = 0x80070057,

        /// <summary>
        /// Out of memory 
        /// </summary>
        E_OUTOFMEMORY = 0x8007000E,

        /// <summary>
        /// Not implemented	
        /// </summary>
        E_NOTIMPL = 0x80004001,

        /// <summary>
        /// Unknown error	
        /// </summary>
        E_FAIL = 0x80000008,


        /// <summary>
        /// File is password-protected	
        /// </summary>
        FILTER_E_PASSWORD = 0x8004170B,

        /// <summary>
        /// The file's format is not recognized
        /// </summary>
        FILTER_E_UNKNOWNFORMAT = 0x8004170C,

        /// <summary>
        /// No text in current chunk
        /// </summary>
        FILTER_E_NO_TEXT = 0x80041705,

        /// <summary>
        /// No more chunks of text available in object	
        /// </summary>
        FILTER_E_END_OF_CHUNKS = 0x80041700,

        /// <summary>
        /// No more text available in chunk
        /// </summary>
        FILTER_E_NO_MORE_TEXT = 0x80041701,

        /// <summary>
        /// No more property values available in chunk	
        /// </summary>
        FILTER_E_NO_MORE_VALUES = 0x80041702,

        /// <summary>
        /// Unable to access object	
        /// </summary>
        FILTER_E_ACCESS = 0x80041703,

        /// <summary>
        /// Moniker doesn't cover entire region	
        /// </summary>
        FILTER_W_MONIKER_CLIPPED = 0x00041704,

        /// <summary>
        /// Unable to bind IFilter for embedded object	
        /// </summary>
        FILTER_E_EMBEDDING_UNAVAILABLE = 0x80041707,

        /// <summary>
        /// Unable to bind IFilter for linked object	
        /// </summary>
        FILTER_E_LINK_UNAVAILABLE = 0x80041708,

        /// <summary>
        /// Returned the last text chunk but it is not the last chunk	
        /// </summary>
        FILTER_S_LAST_TEXT = 0x00041709,

        /// <summary>
        /// Returned the last value chunk but it is not the last chunk	
        /// </summary>
        FILTER_S_LAST_VALUES = 0x0004170A
    }

    /// <summary>
    /// PROPSPEC structure (Windows Specific)
    /// </summary>    
    [StructLayout(LayoutKind.Sequential)]
    internal struct PROPSPEC
    {
        /// <summary>
        /// ulKind chooses whether propid or lpwstr names the property.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint ulKind;
        [MarshalAs(UnmanagedType.U4)]
        public uint propid;
        /// <summary>
        /// Pointer to an unmanaged wide string. It is not marshalled automatically.
        /// </summary>
        public IntPtr lpwstr;
    }

    /// <summary>
    /// FULLPROPSPEC structure containing namespace specification
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FULLPROPSPEC
    {
        [MarshalAs(UnmanagedType.Struct)]
        public Guid guidPropSet;
        [MarshalAs(UnmanagedType.Struct)]
        public PROPSPEC psProperty;
    }

    /// <summary>
    /// Chunk state flags
    /// </summary>    
    [Flags]
    internal enum CHUNKSTATE
    {
        /// <summary>
        /// Flag indicating text.
        /// </summary>
        CHUNK_TEXT = 0x1,
        /// <summary>
        /// Flag indicating a value.
        /// </summary>
        CHUNK_VALUE = 0x2,
        /// <summary>
        /// Filter owns the value.
        /// </summary>
        CHUNK_FILTER_OWNED_VALUE = 0x4
    }

    /// <summary>
    /// Break types for chunks.
    /// </summary>
    internal enum CHUNK_BREAKTYPE
    {
        /// <summary>
        /// No break.
        /// </summary>
        CHUNK_NO_BREAK = 0,
        /// <summary>
        /// End of word.
        /// </summary>
        CHUNK_EOW = 1,
        /// <summary>
        /// End of sentence.
        /// </summary>
        CHUNK_EOS = 2,
        /// <summary>
        /// End of paragraph.
        /// </summary>
        CHUNK_EOP = 3,
        /// <summary>
        /// End of chapter.
        /// </summary>
        CHUNK_EOC = 4
    };

    /// <summary>
    /// The STAT_CHUNK structure contains information about a chunk,
    /// which is a contiguous piece of text having consistent attributes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct STAT_CHUNK
    {
        /// <summary>
        /// Each enum and id is marshalled as a 4-byte unsigned field, to match the native structure
        /// layout.
        /// </summary>
        [MarshalAs(UnmanagedType.U4)]
        public uint idChunk;

        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType;

        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags;

        [MarshalAs(UnmanagedType.U4)]
        public uint locale;

        /// <summary>
        /// Embedded by value, so the structure size includes the whole FULLPROPSPEC.
        /// </summary>
        [MarshalAs(UnmanagedType.Struct)]
        public FULLPROPSPEC attribute;

        [MarshalAs(UnmanagedType.U4)]
        public uint idChunkSource;

        [MarshalAs(UnmanagedType.U4)]
        public uint cwcStartSource;

        [MarshalAs(UnmanagedType.U4)]
        public uint cwcLenSource;
    }

    /// <summary>
    /// IFilter Interface declaration.
    /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms675036(v=vs.85).aspx
    /// </summary>
    [ComImport()]
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IFilter
    {
        /// <summary>
        /// Initializes the interface.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms678724(v=vs.85).aspx
        /// </summary>
        /// <param name="grfFlags">Specifies how the text should be returned, semantically or physically.</param>
        /// <param name="cAttributes">A count of how many entries are in the aAttributes array parameter.</param>
        /// <param name="aAttributes">An array of FULLPROPSPEC structures that specify requested attribute values.</param>
        /// <param name="pdwFlags">A pointer to a bitwise mask of information flags that indicate aspects of the text source.</param>
        void Init(
            [MarshalAs(UnmanagedType.U4)] IFILTER_INIT grfFlags,
            UInt32 cAttributes,
            [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)]
            FULLPROPSPEC[] aAttributes,
            ref UInt32 pdwFlags);

        /// <summary>
        /// Positions a filter at the beginning of the next chunk.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms674659(v=vs.85).aspx
        /// </summary>
        /// <param name="pStat">A pointer to a STAT_CHUNK structure that receives the attributes of the current chunk.</param>
        /// <returns>Returns FILTER_E_END_OF_CHUNKS if there are no more chunks</returns>        
        [PreserveSig]
        Int32 GetChunk(out STAT_CHUNK pStat);

        /// <summary>
        /// Retrieves the text that is mapped to the current chunk.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms677912(v=vs.85).aspx
        /// </summary>
        /// <param name="pcwcBuffer">
        /// On entry, a pointer to a ULONG containing the size of the caller-allocated buffer,
        /// in characters. On exit, a pointer to the number of characters placed in the buffer.
        /// </param>
        /// <param name="buffer">
        /// A pointer to a caller-allocated buffer that receives the chunk text.
        /// </param>
        /// <returns>
        /// If it has reached the end of the chunk, returns FILTER_E_NO_MORE_TEXT
        /// </returns>
        [PreserveSig]
        Int32 GetText(
            ref UInt32 pcwcBuffer,
            [MarshalAs(UnmanagedType.LPWStr)]
            StringBuilder buffer
            );

        /// <summary>
        /// Retrieves the properties of a chunk presented as values.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms694842(v=vs.85).aspx
        /// </summary>
        /// <param name="ppPropValue">
        /// On successful return, contains a pointer to the allocated variants. Caller is responsible for memory release.
        /// </param>
        void GetValue([MarshalAs(UnmanagedType.SysInt)] ref IntPtr ppPropValue);

        /// <summary>
        /// IFilter::BindRegion — Retrieves an interface representing a region identified by a specified ID.
        /// http://msdn.microsoft.com/en-us/library/windows/desktop/ms677829(v=vs.85).aspx
        /// </summary>
        /// <param name="origPos">The region for which the interface should be retrieved.</param>
        /// <param name="riid">The requested interface.</param>
        /// <param name="ppunk">A pointer to a memory location to receive a pointer to the appropriate interface for the region.</param>
        void BindRegion(
            [MarshalAs(UnmanagedType.Struct)]
			FILTERREGION origPos,
            ref Guid riid,
			[MarshalAs(UnmanagedType.SysInt)] ref IntPtr ppunk);
    }

    /// <summary>
    /// Standard IUnknown identity. With PreserveSig, the raw results are returned and no exceptions
    /// are thrown.
    /// </summary>
    [ComImport, Guid("00000000-0000-0000-C000-000000000046"),
    InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUnknown
    {
        [PreserveSig]
        IntPtr QueryInterface(ref Guid riid, out IntPtr pVoid);

        [PreserveSig]
        IntPtr AddRef();

        [PreserveSig]
        IntPtr Release();

    }
}
