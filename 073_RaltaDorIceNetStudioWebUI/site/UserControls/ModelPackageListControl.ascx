<%@ Control Language="C#" AutoEventWireup="false" Inherits="RaltaDor.IceNet.Studio.Web.UI.UserControls.ModelPackageListControl" %>
<div class="ice_section"><input type="submit" id="htmlBtnDeletePackage" runat="server" value="Delete Package" onserverclick="DelPackageBtn_Click" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnExportPackages" runat="server" value="Export Packages" onserverclick="ExportPackagesBtn_Click" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnGenerateXsdSchema" runat="server" value="Generate Xsd Schema" onserverclick="GenerateXsdSchemaBtn_Click" /></div>
<div class="ice_section"><input type="text" id="PackageName" runat="server" /></div>
<div class="ice_section"><input type="text" id="PackageDispName" runat="server" /></div>
<div class="ice_section"><textarea id="PackageDescr" runat="server" rows="3" cols="40"></textarea></div>
<div class="ice_section"><input type="text" id="PackageVersion" runat="server" /></div>
<div class="ice_section"><input type="submit" id="htmlBtnCreatePackage" runat="server" value="Create Package" onserverclick="CreatePackageBtn_Click" /></div>
