/*
 * Contract for showing an image either by object id or from an Image instance.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ImageViewer
{
    #region Usings

    using System.Drawing;
    using UI;

    #endregion Usings

    public interface IImageViewerControl : IControl
    {
        void ShowImage(string objectId);

        void ShowImage(Image image);
    }
}
