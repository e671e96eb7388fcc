namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.info {

    public partial class info {

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Panel phFolder;
    }
}
