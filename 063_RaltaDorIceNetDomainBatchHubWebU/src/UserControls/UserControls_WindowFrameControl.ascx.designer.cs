namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.UserControls {

    public partial class UserControls_WindowFrameControl {

        protected global::System.Web.UI.WebControls.Image aspImageTitleIcon;

        protected global::System.Web.UI.WebControls.Label aspLabelTitle;

        protected global::System.Web.UI.WebControls.PlaceHolder aspPlaceHolderContent;
    }
}
