namespace RaltaDor.IceNet.Studio.Web.UI
{
    public partial class DefaultPage
    {
        protected UserControls_WindowFrameControl aspWindowFrameActiveUsers;
        protected global::System.Web.UI.WebControls.PlaceHolder aspPlaceHolderActiveUsers;
        protected UserControls_WindowFrameControl aspWindowFrameFavorites;
        protected BulletedTableListControl aspBulletedFavFolderTableList;
        protected BulletedTableListControl aspBulletedFavObjectTableList;
        protected UserControls_WindowFrameControl aspWindowFrameWorklist;
        protected BulletedTableListControl aspBulletedWorkTableList;
        protected UserControls_WindowFrameControl aspWindowFrameUserInfo;
        protected global::System.Web.UI.WebControls.HyperLink aspHyperLinkUserName;
        protected global::System.Web.UI.WebControls.Label aspLabelDescription;
        protected global::System.Web.UI.WebControls.Label aspLabelExternalId;
        protected global::System.Web.UI.WebControls.Label aspLabelStatus;
        protected global::System.Web.UI.WebControls.PlaceHolder aspPlaceholderMembership;
        protected UserControls_WindowFrameControl aspWindowFrameGoto;
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxFolderId;
        protected global::System.Web.UI.WebControls.LinkButton aspLinkButtonFolderId;
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxObjectId;
        protected global::System.Web.UI.WebControls.LinkButton aspLinkButtonObjectId;
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxFileContentUuid;
        protected global::System.Web.UI.WebControls.LinkButton aspLinkButtonFileContentUuid;
        protected UserControls_WindowFrameControl aspWindowFrameModel;
    }
}
