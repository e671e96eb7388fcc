/*
 * Moves a set of chart nodes so they share a left edge, right edge, top edge, bottom edge or
 * centre line. The node array passed to the constructor is kept, and Align maps a ChartAlignment
 * value onto one of six methods. Each method makes two passes. The first pass finds the extreme
 * coordinate over all nodes. The second rewrites every node's Location on that one axis and leaves
 * the other coordinate and the size unchanged.
 */
using Lassalle.Flow;

namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils {
    public class CAlignmentHelper {
        /// <summary>
        /// The nodes that every alignment call moves, held as given and changed in place; if the
        /// array is null, the foreach loops throw NullReferenceException.
        /// </summary>
        private Node[] m_aNodes;

        public CAlignmentHelper(Node[] aNodes) {
            m_aNodes = aNodes;
        }

        /// <summary>
        /// Any value other than the six handled cases falls through the switch and leaves all nodes
        /// where they are.
        /// </summary>
        public void Align(ChartAlignment align) {
            switch (align) {
                case (ChartAlignment.Left):
                    this.AlignLeft();
                    break;

                case (ChartAlignment.CenterX):
                    this.AlignCenter();
                    break;

                case (ChartAlignment.Right):
                    this.AlignRight();
                    break;

                case (ChartAlignment.Top):
                    this.AlignTop();
                    break;

                case (ChartAlignment.CenterY):
                    this.AlignMiddle();
                    break;

                case (ChartAlignment.Bottom):
                    this.AlignBottom();
                    break;
            }
        }

        public void AlignLeft() {
            // -1 means no value has been found yet, so the first node always sets fX; with an
            // empty array no value is found and no node moves.
            float fX = -1;
            foreach (Node node in m_aNodes) {
                if (fX == -1 || node.Location.X < fX)      // -> minX
                    fX = node.Location.X;
            }

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(fX, node.Location.Y);
            }
        }
        public void AlignCenter() {
            float fMinX = -1, fMaxX = -1;
            float fCenterX;

            foreach (Node node in m_aNodes) {
                if ((fMinX == -1) || (node.Location.X < fMinX)) {     // -> minX
                    fMinX = node.Location.X;
                }

                if ((fMaxX == -1) || (node.Location.X + node.Size.Width > fMaxX))     // -> maxX
                    fMaxX = node.Location.X + node.Size.Width;
            }

            // Midpoint of the horizontal extent: nodes at X=10 width 20 and X=50 width 40 give min
            // 10, max 90 and centre 50, so they end at X=40 and X=30.
            fCenterX = (fMaxX - fMinX) / 2f + fMinX;

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(fCenterX - node.Size.Width / 2f, node.Location.Y);
            }
        }
        public void AlignRight() {
            // Tracks the largest right edge (X + Width), and each node is then placed so its own
            // right edge lands there.
            float fX = -1;

            foreach (Node node in m_aNodes) {
                if ((fX == -1) || (node.Location.X + node.Size.Width > fX))
                    fX = node.Location.X + node.Size.Width;
            }

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(fX - node.Size.Width, node.Location.Y);
            }
        }

        public void AlignTop() {
            float fY = -1;
            foreach (Node node in m_aNodes) {
                if ((fY == -1) || (node.Location.Y < fY))      // -> minY
                    fY = node.Location.Y;
            }

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(node.Location.X, fY);
            }
        }
        public void AlignMiddle() {
            float fMinY = -1, fMaxY = -1;
            float fCenterY;

            foreach (Node node in m_aNodes) {
                if ((fMinY == -1) || (node.Location.Y < fMinY)) {     // -> minY
                    fMinY = node.Location.Y;
                }

                if ((fMaxY == -1) || (node.Location.Y + node.Size.Height > fMaxY))     // -> maxY
                    fMaxY = node.Location.Y + node.Size.Height;
            }

            // Each node is then shifted so its vertical middle sits on this line, keeping its
            // height.
            fCenterY = (fMaxY - fMinY) / 2f + fMinY;

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(node.Location.X, fCenterY - node.Size.Height / 2f);
            }
        }
        public void AlignBottom() {
            // Largest bottom edge (Y + Height) over all nodes; each node's Y becomes this value
            // minus its own height.
            float fY = -1;

            foreach (Node node in m_aNodes) {
                if ((fY == -1) || (node.Location.Y + node.Size.Height > fY))
                    fY = node.Location.Y + node.Size.Height;
            }

            foreach (Node node in m_aNodes) {
                node.Location = new System.Drawing.PointF(node.Location.X, fY - node.Size.Height);
            }
        }
    }
}
