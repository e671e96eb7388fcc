namespace RaltaDor.IceNet.Client.Studio.Controls.Common.CollapsiblePanel
{
    #region IconEntry struct

    // Icon directory entry.
    internal struct ICONENTRY
    {
        /// <summary>
        /// A width or height byte of 0 means 256 pixels. The whole entry is 16 bytes.
        /// </summary>
        public byte width; // icon width
        public byte height; // icon height
        public byte numColors; // colors (2,16, or 0 for >= 256)
        public byte reserved; // reserved

        public short numPlanes; // color planes
        public short bitsPerPixel; // bits per pixel
        public int dataSize; // size of icon data
        public int dataOffset; // location of icon data
    }

    #endregion IconEntry struct
}
