namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

    public partial class Worker {

        protected global::System.Web.UI.WebControls.PlaceHolder phControl;
    }
}
