/*
 * Declares COM interop types for the Windows IFilter text-extraction interface. A filter is set up
 * once with Init, using flags and optional attribute specs. Chunks are then walked with GetChunk,
 * and each text chunk is read with GetText into a StringBuilder. The structs are laid out
 * sequentially to mirror native memory field for field, so their field order and field sizes must
 * not change.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace RaltaDor.IceNet.Domain.Fulltext.Filter
{
    /// <summary>
    /// Names a property by its property-set GUID plus a PROPSPEC; it is embedded by value in
    /// STAT_CHUNK.attribute.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct FULLPROPSPEC
    {
        public Guid guidPropSet;
        public PROPSPEC psProperty;
    }

    [ComImport]
    [Guid("00000000-0000-0000-C000-000000000046")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IUnknown
    {
        [PreserveSig]
        IntPtr QueryInterface(ref Guid riid, out IntPtr pVoid);
        [PreserveSig]
        IntPtr AddRef();

        [PreserveSig]
        IntPtr Release();
    }

    /// <summary>
    /// Bit flags combined with OR and passed to Init; native code sees only the numeric values, so
    /// the listing order does not matter.
    /// </summary>
    [Flags]
    internal enum IFILTER_INIT : uint
    {
        NONE = 0x00000000,
        CANON_PARAGRAPHS = 0x00000001,
        HARD_LINE_BREAKS = 0x00000002,
        CANON_HYPHENS = 0x00000004,
        CANON_SPACES = 0x00000008,
        APPLY_INDEX_ATTRIBUTES = 0x00000010,
        APPLY_CRAWL_ATTRIBUTES = 0x00000100,
        APPLY_OTHER_ATTRIBUTES = 0x00000020,
        INDEXING_ONLY = 0x00000040,
        SEARCH_LINKS = 0x00000080,
        FILTER_OWNED_VALUE_OK = 0x00000200
    }

    [StructLayout(LayoutKind.Sequential)]
    internal struct PROPSPEC
    {
        public uint ulKind;
        public uint propid;
        public IntPtr lpwstr;
    }
    
    /// <summary>
    /// Filled in by GetChunk to describe the current chunk: its id, break type, whether it carries
    /// text or a value, locale, attribute, and its position in the source.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    internal struct STAT_CHUNK
    {
        public uint idChunk;

        [MarshalAs(UnmanagedType.U4)]
        public CHUNK_BREAKTYPE breakType;

        [MarshalAs(UnmanagedType.U4)]
        public CHUNKSTATE flags;
        public uint locale;

        [MarshalAs(UnmanagedType.Struct)]
        public FULLPROPSPEC attribute;
        public uint idChunkSource;
        public uint cwcStartSource;
        public uint cwcLenSource;
    }
    
    [ComImport]
    [Guid("89BCB740-6119-101A-BCB7-00DD010655AF")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IFilter
    {
        /// <summary>
        /// Methods must keep this order, because an IUnknown-based interop interface maps them to
        /// vtable slots by position. Init lacks PreserveSig, so a failing HRESULT surfaces as an
        /// exception. cAttributes gives the length of aAttributes through SizeParamIndex.
        /// </summary>
        void Init([MarshalAs(UnmanagedType.U4)] IFILTER_INIT grfFlags,
            uint cAttributes, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] FULLPROPSPEC[] aAttributes,
            ref uint pdwFlags);

        /// <summary>
        /// GetChunk and GetText return the raw HRESULT instead of throwing, so callers must test
        /// the int to find the end of the chunks or text.
        /// </summary>
        [PreserveSig]
        int GetChunk(out STAT_CHUNK pStat);

        /// <summary>
        /// pcwcBuffer is passed by ref so the character count can flow both in and out; the
        /// StringBuilder's capacity has to cover it.
        /// </summary>
        [PreserveSig]
        int GetText(ref uint pcwcBuffer, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder buffer);

        void GetValue(ref IntPtr ppPropValue);

        void BindRegion([MarshalAs(UnmanagedType.Struct)] FILTERREGION origPos, ref Guid riid, ref IntPtr ppunk);

    }

    internal struct FILTERREGION
    {
        public uint idChunk;
        public uint cwcStart;
        public uint cwcExtent;
    }

    /// <summary>
    /// Numbered from zero in declaration order, so each member's value is its position: 0 through
    /// 4.
    /// </summary>
    internal enum CHUNK_BREAKTYPE
    {
        CHUNK_NO_BREAK = 0,
        CHUNK_EOW,
        CHUNK_EOS,
        CHUNK_EOP,
        CHUNK_EOC
    }

    [Flags]
    internal enum CHUNKSTATE
    {
        CHUNK_TEXT = 0x1,
        CHUNK_VALUE = 0x2,
        CHUNK_FILTER_OWNED_VALUE = 0x4
    }

}
