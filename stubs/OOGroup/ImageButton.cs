// Stand-in for OOGroup.Windows.Forms.ImageButton (assembly OOGroup.Stub), written from the Studio client's
// AttrTypeEnumOrder dialog: a flat Windows Forms button that shows the image it is given.
using System.Drawing;
using System.Windows.Forms;

namespace OOGroup.Windows.Forms
{
    public class ImageButton : Button
    {
        public ImageButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            ImageAlign = ContentAlignment.MiddleCenter;
        }

        public void SetImage(Image image)
        {
            Image = image;
            if (image != null) Size = new Size(image.Width + 6, image.Height + 6);
        }
    }
}
