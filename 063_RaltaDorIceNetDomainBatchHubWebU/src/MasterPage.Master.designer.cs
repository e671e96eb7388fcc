namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI {

  public partial class MasterPage {

    protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

    protected global::System.Web.UI.HtmlControls.HtmlForm form1;

    protected global::System.Web.UI.ScriptManager scriptManager;

    protected global::RaltaDor.IceNet.Web.UI.Controls.PageHeader pageHeader;

    protected global::System.Web.UI.WebControls.ContentPlaceHolder contentPlaceHolderMain;

    protected global::RaltaDor.IceNet.Web.UI.Controls.PageFooter pageFooter;
  }
}
