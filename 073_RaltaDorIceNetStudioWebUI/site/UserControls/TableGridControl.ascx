<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.TableGridControl" %>
<div class="ice_section"><asp:GridView ID="aspDataGrid" runat="server" /></div>
<div class="ice_section"><asp:Button ID="Button2" runat="server" Text="Button2" /></div>
<div class="ice_section"><asp:FileUpload ID="aspFileUpload" runat="server" /></div>
<div class="ice_section"><asp:Button ID="Button3" runat="server" Text="Button3" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Excel" OnClick="ButtonExcel_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Excel Upload" OnClick="ButtonExcelUpload_Click" /></div>
