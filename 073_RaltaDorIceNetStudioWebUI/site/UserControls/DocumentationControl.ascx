<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.DocumentationControl" %>
<asp:PlaceHolder ID="aspPlaceHolderTableAttributes" runat="server" />
<input type="submit" id="Submit1" runat="server" value="Generate documentation" onserverclick="GenDocBtn_Click" />
<input type="submit" id="Submit2" runat="server" value="Publish documentation" onserverclick="PubDocBtn_Click" />
<input type="submit" id="Submit3" runat="server" value="Generate XML documentation" onserverclick="GenXmlDocBtn_Click" />
