namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

  public partial class Queue {

    protected global::System.Web.UI.WebControls.PlaceHolder phControl;
  }
}
