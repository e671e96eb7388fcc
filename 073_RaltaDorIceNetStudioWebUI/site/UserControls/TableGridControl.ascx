<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.TableGridControl" %>
<asp:GridView ID="aspDataGrid" runat="server" />
<asp:Button ID="Button2" runat="server" Text="Excel" OnClick="ButtonExcel_Click" />
<asp:FileUpload ID="aspFileUpload" runat="server" />
<asp:Button ID="Button3" runat="server" Text="Excel upload" OnClick="ButtonExcelUpload_Click" />
