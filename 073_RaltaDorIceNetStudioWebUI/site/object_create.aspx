<%@ Page Language="C#" AutoEventWireup="false" MasterPageFile="~/MasterPage.master" Inherits="RaltaDor.IceNet.Studio.Web.UI.BasePage" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Database" %>
<%@ Import Namespace="RaltaDor.IceNet.Core.Model" %>
<%-- Creates an object of a chosen type in a folder (?fid=). Linked from the pages' code (the item list), which has no
     class of its own for it. --%>
<script runat="server">
    protected IFolder m_pFolder;

    protected override void OnInit(EventArgs e)
    {
        m_pFolder = Repository.GetFolder(Request["fid"]);
        SelectedMainTab = "Data";
        base.OnInit(e);
        if (!IsPostBack)
        {
            IObjType[] objTypes = Repository.GetObjTypes();
            Array.Sort(objTypes, (x, y) => x.Name.CompareTo(y.Name));
            foreach (IObjType objType in objTypes)
                if (!objType.IsAbstract)
                    aspObjType.Items.Add(new ListItem(objType.DisplayName + " (" + objType.Name + ")", objType.Id));
        }
    }

    void CreateBtn_Click(object sender, EventArgs e)
    {
        CheckAuthorization(m_pFolder, AuthorizationLevel.Write);
        string objectId = null;
        Repository.ExecuteTransaction(() => objectId = Repository.GetObjTypeById(aspObjType.SelectedValue).CreateObject(m_pFolder, aspName.Text, aspDescription.Text).Id);
        Response.Redirect("object_details.aspx?oid=" + Url(objectId));
    }
</script>
<asp:Content ID="Body" ContentPlaceHolderID="aspContentPlaceHolderBody" runat="server">
    <p class="ice_text_title">New object in <%= Html(m_pFolder.Name) %></p>
    <table class="ice_details">
        <tr><td>Type</td><td><asp:DropDownList ID="aspObjType" runat="server" /></td></tr>
        <tr><td>Name</td><td><asp:TextBox ID="aspName" runat="server" /></td></tr>
        <tr><td>Description</td><td><asp:TextBox ID="aspDescription" runat="server" TextMode="MultiLine" /></td></tr>
        <tr><td></td><td><asp:Button ID="aspCreate" runat="server" Text="Create" OnClick="CreateBtn_Click" /></td></tr>
    </table>
</asp:Content>
