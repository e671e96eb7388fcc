<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ClipboardControl" %>
<div id="htmlCurrentItems" runat="server"></div>
<input type="submit" name="clipbd_clear_cmd" value="Clear clipboard" />
