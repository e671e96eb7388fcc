#region Usings

using System.Runtime.InteropServices;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region Icon Structs

    // Icon file header.
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct ICONFILE
    {
        public short reserved; // reserved (always 0)
        public short resourceType; // resource type (1 for icons)
        public short iconCount; // icon count
        /// <summary>
        /// Pack = 2 keeps this at offset 6, as in the file; default packing would put it at 8.
        /// </summary>
        public ICONENTRY entries;
    };

    #endregion Icon Structs
}
