/*
 * Rasterizes a metafile onto a white bitmap at the metafile's pixel size and resolution, then
 * encodes it as PNG, either to a file or as a Base64 string.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public static class MetafileUtils
    {
        public static void SaveAsPng(string path, Metafile pMetaFile)
        {
            pMetaFile.GetMetafileHeader();
            // The bitmap matches the metafile's pixel dimensions, and copying the resolution keeps
            // the DPI stored in the PNG.
            using (var bitmap = new Bitmap(pMetaFile.Width, pMetaFile.Height))
            {
                bitmap.SetResolution(pMetaFile.HorizontalResolution, pMetaFile.VerticalResolution);
                using (var gFill = Graphics.FromImage(bitmap))
                {
                    // Clearing to white before drawing means areas the metafile leaves undrawn
                    // show as white instead of transparent.
                    gFill.Clear(Color.White);
                    gFill.DrawImage(pMetaFile, 0, 0);
                }
                bitmap.Save(path, ImageFormat.Png);
            }
        }

        /// <summary>
        /// Same rasterization as SaveAsPng, but the PNG is encoded in memory and returned as Base64
        /// text with no data-URI prefix.
        /// </summary>
        public static string ToBase64Png(Metafile pMetaFile)
        {
            pMetaFile.GetMetafileHeader();
            using (var bitmap = new Bitmap(pMetaFile.Width, pMetaFile.Height))
            {
                bitmap.SetResolution(pMetaFile.HorizontalResolution, pMetaFile.VerticalResolution);
                using (var gFill = Graphics.FromImage(bitmap))
                {
                    gFill.Clear(Color.White);
                    gFill.DrawImage(pMetaFile, 0, 0);
                }
                using (MemoryStream ms = new MemoryStream())
                {
                    bitmap.Save(ms, ImageFormat.Png);
                    byte[] imageBytes = ms.ToArray();
                    return Convert.ToBase64String(imageBytes, 0, imageBytes.Length);
                }
            }
        }
    }
}
