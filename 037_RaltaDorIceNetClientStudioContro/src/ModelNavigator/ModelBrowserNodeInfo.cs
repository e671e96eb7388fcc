/*
 * Data for a model browser node: an untyped element payload plus a relationship direction.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
    #region Usings

    using RaltaDor.IceNet.Client.Studio.WebProxy;

    #endregion Usings

    public struct ModelBrowserNodeInfo
    {
        public object ElementData;
        public Direction RelDirection;
    }
}
