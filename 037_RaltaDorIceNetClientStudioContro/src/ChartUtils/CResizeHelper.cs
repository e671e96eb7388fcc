/*
 * Makes every node in a fixed array share the largest width or height found among them, leaving
 * the other dimension unchanged.
 */
using Lassalle.Flow;

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public class CResizeHelper
    {
        /// <summary>
        /// Set once by the constructor; the array is kept as given, so resizing acts on the
        /// caller's node objects.
        /// </summary>
        private Node[] m_aNodes;

        public CResizeHelper(Node[] aNodes)
        {
            m_aNodes = aNodes;
        }

        /// <summary>
        /// Resize values other than Horizontal or Vertical do nothing.
        /// </summary>
        public void Resize(ChartResize resize)
        {
            switch (resize)
            {
                case ChartResize.Horizontal:
                    ResizeHorizontal();
                    break;
                case ChartResize.Vertical:
                    ResizeVertical();
                    break;
            }
        }

        public void ResizeHorizontal()
        {
            // The -1 start is overwritten by the first node; an empty array skips both loops. For
            // widths 30, 50 and 40, every node ends up 50 wide.
            float max = -1;
            foreach (Node node in m_aNodes)
            {
                if (node.Size.Width > max)
                {
                    max = node.Size.Width;
                }
            }
            foreach (Node node in m_aNodes)
            {
                node.Size = new System.Drawing.SizeF(max, node.Size.Height);
            }
        }

        public void ResizeVertical()
        {
            // Same two passes as ResizeHorizontal, applied to heights.
            float max = -1;
            foreach (Node node in m_aNodes)
            {
                if (node.Size.Height > max)
                {
                    max = node.Size.Height;
                }
            }
            foreach (Node node in m_aNodes)
            {
                node.Size = new System.Drawing.SizeF(node.Size.Width, max);
            }
        }
    }
}
