<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.AdminDbStatsControl" %>
<div class="ice_section"><span id="htmlRepositoryMode" runat="server"></span></div>
<div class="ice_section"><span id="htmlDatabaseTime" runat="server"></span></div>
<div class="ice_section"><span id="htmlAppServerTime" runat="server"></span></div>
<div class="ice_section"><span id="htmlRuntimeTimestamp" runat="server"></span></div>
<div class="ice_section"><span id="htmlModelTimestamp" runat="server"></span></div>
<div class="ice_section"><span id="htmlConfigTimestamp" runat="server"></span></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonDesign" runat="server" /></div>
<div class="ice_section"><asp:RadioButton ID="aspRadioButtonRuntime" runat="server" /></div>
<div class="ice_section"><span id="htmlFolderCount" runat="server"></span></div>
<div class="ice_section"><span id="htmlObjectCount" runat="server"></span></div>
<div class="ice_section"><span id="htmlRelCount" runat="server"></span></div>
<div class="ice_section"><span id="htmlAttrValueCount" runat="server"></span></div>
<div class="ice_section"><asp:Table ID="aspTableDbParams" runat="server" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Save Repository Mode" OnClick="SaveRepositoryModeBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Reset Config Timestamp" OnClick="ResetConfigTimestampBtn_Click" /></div>
<div class="ice_section"><asp:Button runat="server" Text="Reset Common Cache" OnClick="ResetCommonCacheBtn_Click" /></div>
