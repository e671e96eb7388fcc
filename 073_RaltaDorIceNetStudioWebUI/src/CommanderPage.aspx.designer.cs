namespace RaltaDor.IceNet.Studio.Web.UI
{
    public partial class CommanderPage
    {
        protected global::RaltaDor.IceNet.Studio.Web.UI.UserControls.BreadCrumbControl htmlBreadCrumbLeft;
        protected global::RaltaDor.IceNet.Studio.Web.UI.UserControls.ItemListControl htmlItemListLeft;
        protected global::RaltaDor.IceNet.Studio.Web.UI.UserControls.BreadCrumbControl htmlBreadCrumbRight;
        protected global::RaltaDor.IceNet.Studio.Web.UI.UserControls.ItemListControl htmlItemListRight;
        protected global::System.Web.UI.WebControls.Button htmlBtnDelete;
        protected global::System.Web.UI.WebControls.Button htmlBtnCopy;
        protected global::System.Web.UI.WebControls.Button htmlBtnMove;
        protected global::System.Web.UI.WebControls.Button htmlBtnConnect;
    }
}
