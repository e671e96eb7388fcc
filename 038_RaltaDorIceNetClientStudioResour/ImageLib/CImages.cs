using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.ImageLib
{
    /// <summary>
    /// Named image store: keeps each image under a unique name, with its index in a shared 16x16 ImageList.
    /// Images given by resource name are read from the assembly of the type passed to the constructor.
    /// A missing name yields the dummy image (index) when DisplayDummy is set, else null (-1).
    /// </summary>
    public class CImages
    {
        public enum SystemIconType { Info, Warning, Error }

        private readonly Type m_pAssemblyType;
        private readonly Dictionary<string, Image> m_aImages = new Dictionary<string, Image>();
        private readonly Dictionary<string, int> m_aIndices = new Dictionary<string, int>();
        private Image m_pDummy;
        private int m_iDummyIndex = -1;

        public CImages(Type assemblyType)
        {
            m_pAssemblyType = assemblyType;
            ImageList = new ImageList { ColorDepth = ColorDepth.Depth32Bit, ImageSize = new Size(16, 16) };
        }

        public ImageList ImageList { get; }
        public bool DisplayDummy { get; set; }

        public void AddImage(Image image, string name)
        {
            if (image == null) return;
            m_aImages[name] = image;
            ImageList.Images.Add(image);
            m_aIndices[name] = ImageList.Images.Count - 1;
        }

        public void AddImage(string resourceName, string name) =>
            AddImage(ResourceLoader.BitmapLoadFromResource(m_pAssemblyType, resourceName), name);

        public bool HasImage(string name) => name != null && m_aImages.ContainsKey(name);

        public Image GetImage(string name) => HasImage(name) ? m_aImages[name] : DisplayDummy ? m_pDummy : null;

        public int GetIndex(string name) => HasImage(name) ? m_aIndices[name] : DisplayDummy ? m_iDummyIndex : -1;

        public void SetDummy(Image image)
        {
            m_pDummy = image;
            ImageList.Images.Add(image);
            m_iDummyIndex = ImageList.Images.Count - 1;
        }

        public Icon GetSystemIcon(SystemIconType systemIconType)
        {
            switch (systemIconType)
            {
                case SystemIconType.Warning: return SystemIcons.Warning;
                case SystemIconType.Error: return SystemIcons.Error;
                default: return SystemIcons.Information;
            }
        }
    }
}
