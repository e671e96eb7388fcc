namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

    public partial class Queues {

        protected global::System.Web.UI.WebControls.PlaceHolder phControl;
    }
}
