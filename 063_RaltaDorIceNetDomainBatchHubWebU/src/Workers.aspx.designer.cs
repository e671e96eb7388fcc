namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

    public partial class Workers {

        protected global::System.Web.UI.WebControls.PlaceHolder phControl;
    }
}
