using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ImageViewer
{
    /// <summary>
    /// Shows an image: either one given directly or the latest content of a file object read
    /// through the service. Content that is not an image shows the service or decoder message
    /// instead.
    /// </summary>
    public class ImageViewerControl : BaseControl, IImageViewerControl
    {
        private readonly PictureBox m_pPicture = new PictureBox();
        private readonly Label m_pMessage = new Label();

        public ImageViewerControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            m_pPicture.Dock = DockStyle.Fill;
            m_pPicture.SizeMode = PictureBoxSizeMode.Zoom;
            m_pPicture.BackColor = SystemColors.Window;
            m_pMessage.Dock = DockStyle.Top;
            m_pMessage.AutoSize = false;
            m_pMessage.Height = 22;
            m_pMessage.Visible = false;
            Controls.Add(m_pPicture);
            Controls.Add(m_pMessage);
        }

        public override Image Image
        {
            get { return RaltaDor.IceNet.Client.Studio.Resources.Images.Utils.CImageHelper.GetImage("System-ImageViewer"); }
        }

        public void ShowImage(string objectId)
        {
            try
            {
                // The stream is kept open because an image made by Image.FromStream needs its
                // stream for as long as the image lives.
                MemoryStream pContent = new MemoryStream();
                Service.FileRead(objectId, true, 0, pContent, null);
                // Rewind after the read, which leaves the position at the end.
                pContent.Position = 0;
                ShowImage(Image.FromStream(pContent));
            }
            catch (ServiceErrorException e1)
            {
                ShowMessage(Convert.ToString(e1.ServiceResult[CFaultCodes.s_ErrorMessage]));
            }
            catch (ArgumentException e2)
            {
                ShowMessage(e2.Message);
            }
        }

        public void ShowImage(Image image)
        {
            // The control owns the image it shows: the previous one is disposed once replaced, but
            // not when the same image is passed again.
            Image old = m_pPicture.Image;
            m_pPicture.Image = image;
            m_pMessage.Visible = false;
            if (old != null && old != image) old.Dispose();
        }

        private void ShowMessage(string message)
        {
            // Clears and disposes the current image; the message is set afterwards, since
            // ShowImage hides it.
            ShowImage((Image)null);
            m_pMessage.Text = message;
            m_pMessage.Visible = true;
        }
    }
}
