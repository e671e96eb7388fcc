<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model.File" %>
<%@ Import Namespace="RaltaDor.IceNet.Studio.Web.UI.UserControls" %>
<%-- An object (?oid=): its attributes, relationships, keys and policy, and the content of a file object. Linked from
     the pages' code (UrlManager.GetObjectDetailUrl and others), which has no class of its own for it. The parts are
     user controls that read their object when they start, so each gets it before it joins the page. --%>
<script runat="server">
    protected IObject m_pObject;

    protected override void OnInit(EventArgs e)
    {
        m_pObject = Repository.GetObject(Request["oid"]);
        var breadCrumb = (BreadCrumbControl)LoadControl("UserControls/BreadCrumbControl.ascx");
        breadCrumb.TheObject = m_pObject;
        htmlBreadCrumb.Controls.Add(breadCrumb);
        if (m_pObject is IFile)
        {
            var content = (ContentControl)LoadControl("UserControls/ContentControl.ascx");
            content.Object = m_pObject;
            content.File = (IFile)m_pObject;
            htmlContent.Controls.Add(content);
        }
        var attributes = (ObjectDetailsAttributesControl)LoadControl("UserControls/ObjectDetailsAttributesControl.ascx");
        attributes.Object = m_pObject;
        htmlAttributes.Controls.Add(attributes);
        var relationships = (ObjectDetailsRelationshipsControl)LoadControl("UserControls/ObjectDetailsRelationshipsControl.ascx");
        relationships.Object = m_pObject;
        htmlRelationships.Controls.Add(relationships);
        var cnc = (ObjectDetailsCncControl)LoadControl("UserControls/ObjectDetailsCncControl.ascx");
        cnc.Object = m_pObject;
        htmlRelationships.Controls.Add(cnc);
        var keys = (ObjectDetailsKeysControl)LoadControl("UserControls/ObjectDetailsKeysControl.ascx");
        keys.Object = m_pObject;
        htmlKeys.Controls.Add(keys);
        var policy = (ObjectDetailsPolicyControl)LoadControl("UserControls/ObjectDetailsPolicyControl.ascx");
        policy.Object = m_pObject;
        htmlPolicy.Controls.Add(policy);
        SelectedMainTab = "Data";
        base.OnInit(e);
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <asp:PlaceHolder ID="htmlBreadCrumb" runat="server" />
    <p class="ice_text_title"><%= Html(m_pObject.Name) %> (<%= Html(m_pObject.ObjType.DisplayName) %>)</p>
    <p class="ice_text_std"><%= Html(m_pObject.Description) %></p>
    <asp:PlaceHolder ID="htmlContent" runat="server" />
    <p class="ice_text_subtitle">Attributes</p>
    <asp:PlaceHolder ID="htmlAttributes" runat="server" />
    <p class="ice_text_subtitle">Relationships</p>
    <asp:PlaceHolder ID="htmlRelationships" runat="server" />
    <p class="ice_text_subtitle">Keys</p>
    <asp:PlaceHolder ID="htmlKeys" runat="server" />
    <p class="ice_text_subtitle">Policy</p>
    <asp:PlaceHolder ID="htmlPolicy" runat="server" />
</asp:Content>
