using System.IO;
using System.Collections;
using System.Drawing;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Utils
{
    /// <summary>
    /// Image loader object.
    /// </summary>
    public class ImageReader
    {
        internal static Hashtable m_hashImages = new Hashtable();
        internal static Image m_pDummyImage = null;

        private static Image DummyImage()
        {
            // Loaded once and shared by all callers of GetObjectImage.
            if (m_pDummyImage == null)
                m_pDummyImage = new Bitmap(
                    typeof(ImageReader).Assembly.GetManifestResourceStream(
                        @"RaltaDor.IceNet.Client.Studio.WebProxy.Images.dummy.png"));
            return m_pDummyImage;
        }

        private static Image GetLocalImage(string imageId)
        {
            // Try loading image buffer from file
            Stream bufferStream = typeof(ImageReader).Assembly.GetManifestResourceStream(
                @"RaltaDor.IceNet.Client.Studio.WebProxy.Images." + imageId + ".png");
            if (bufferStream != null)
                return new Bitmap(bufferStream);

            // No default image found
            return null;
        }

        /*
         * Get image functions
         */
        /// <summary>
        /// Gets the object type image.
        /// </summary>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="pImage">The image.</param>
        public static void GetObjectTypeImage(string imageId, out Image pImage)
        {
            pImage = null;

            // Discard unsupported image identifier
            if (imageId != "IceNet.Development.DataChart"
                && imageId != "IceNet.Development.ModelChart"
                && imageId != "IceNet.Development.OrganizationChart"
                && imageId != "IceNet.Development.PackageChart"
                && imageId != "IceNet.Development.Documentation"
                && imageId != "Core.File")
                return;

            // Need to load image?
            if (m_hashImages.ContainsKey(imageId))
            {
                pImage = (Image)m_hashImages[imageId];
                return;
            }

            // Load & save image
            Image image = GetLocalImage(imageId);
            if (image != null)
            {
                lock (m_hashImages.SyncRoot)
                {
                    m_hashImages[imageId] = image;
                }
                pImage = image;
            }

            // A missing resource is cached as null, so later calls return null without retrying.
            lock (m_hashImages.SyncRoot)
            {
                m_hashImages[imageId] = image;
            }
        }

        /// <summary>
        /// Gets the object image.
        /// </summary>
        /// <param name="imageId">The image identifier.</param>
        /// <param name="pImage">The image.</param>
        public static void GetObjectImage(string imageId, out Image pImage)
        {
            // Need to load image? - cache access
            if (m_hashImages.ContainsKey(imageId))
            {
                pImage = (Image)m_hashImages[imageId];
                return;
            }

            // Load & save image
            Image image = GetLocalImage(imageId);
            // Unknown images fall back to the shared dummy image, which is then cached under this
            // id.
            if (image == null)
            {
                image = DummyImage();
            }
            // Save loaded image to cache
            lock (m_hashImages.SyncRoot)
            {
                m_hashImages[imageId] = image;
            }
            pImage = image;
        }
    }
}
