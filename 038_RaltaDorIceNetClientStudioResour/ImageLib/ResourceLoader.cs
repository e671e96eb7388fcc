using System;
using System.Drawing;
using System.IO;

namespace RaltaDor.IceNet.Client.ImageLib
{
    /// <summary>Loads images embedded as manifest resources.</summary>
    public static class ResourceLoader
    {
        /// <summary>Reads the bitmap stored under the full resource name in the assembly of assemblyType; null when there is none.</summary>
        public static Bitmap BitmapLoadFromResource(Type assemblyType, string resourceName)
        {
            using (Stream stream = assemblyType.Assembly.GetManifestResourceStream(resourceName))
            {
                // A copy, because a Bitmap keeps reading its stream and this one is closed here.
                return stream == null ? null : new Bitmap(Image.FromStream(stream));
            }
        }
    }
}
