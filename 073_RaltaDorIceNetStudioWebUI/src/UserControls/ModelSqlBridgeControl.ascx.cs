/*
 * Exports SQL view definitions for chosen packages as a download. The first load fills the option
 * fields with defaults. On postback, the export handler copies the form options onto a
 * SqlBridgeViewGenerator and sends its script as view.sql. Package selection is read from request
 * parameters named "pck_" plus the package id, a different prefix from the one in the package
 * list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Database.SqlBridge;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Domain.Development.XmlSchema;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    #region Class ModelSqlBridgeControl

    public class ModelSqlBridgeControl : RaltaDor.IceNet.Studio.Web.UI.BaseUserControl
    {
        protected bool m_usePackagePrefix;
        protected bool m_isOracle;

        protected System.Web.UI.HtmlControls.HtmlInputCheckBox htmlCheckBoxIncludeFolders;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox htmlCheckBoxIncludeAuditProperties;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlTextBoxViewPrefixOT;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlTextBoxViewPrefixRT;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlTextBoxViewPrefixFolders;
        protected System.Web.UI.HtmlControls.HtmlInputCheckBox htmlCheckBoxPackagePrefix;
        protected System.Web.UI.HtmlControls.HtmlInputText htmlTextBoxTablePrefix;
        protected System.Web.UI.HtmlControls.HtmlSelect htmlSelectDatabase;
        protected System.Web.UI.WebControls.Button htmlBtnExportSqlViewPackage;

        #region Web Form Designer generated code

        override protected void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
        }
        #endregion

        protected void Page_Load(object sender, System.EventArgs e)
        {
            // Defaults are set only on the first request, so values the user changed and posted
            // back are not overwritten; the audit-property checkbox is not touched here.
            if (!IsPostBack)
            {
                htmlCheckBoxIncludeFolders.Checked = false;
                // Default view prefixes: "v_ice_" for object types, "v_ice_rel_" for relation
                // types and "v_ice_fol_" for folders; the table prefix starts empty.
                htmlTextBoxViewPrefixOT.Value = "v_ice_";
                htmlTextBoxViewPrefixRT.Value = "v_ice_rel_";
                htmlTextBoxViewPrefixFolders.Value = "v_ice_fol_";
                htmlCheckBoxPackagePrefix.Checked = true;
                htmlTextBoxTablePrefix.Value = "";
            }
        }

        #region ExportSqlView

        public void ExportSqlViewBtn_Click(object sender, EventArgs e)
        {
            // Keeps each package whose "pck_" plus id parameter is present, whatever its value,
            // and adds it to the new list that is passed in.
            List<IPackage> ltSelectedPackages = CollectionUtils.Filter(
                this.Repository.GetPackages(), 
                new List<IPackage>(), 
                delegate(IPackage x) { 
                    return Request.Params["pck_" + x.Id] != null; 
                }
            );

			SqlBridgeViewGenerator pViewGenerator = new SqlBridgeViewGenerator();
            pViewGenerator.Packages.AddRange(ltSelectedPackages);
            pViewGenerator.IncludeFolders = htmlCheckBoxIncludeFolders.Checked;
            pViewGenerator.IncludeAuditProperties = htmlCheckBoxIncludeAuditProperties.Checked;
            pViewGenerator.ViewPrefixOT = htmlTextBoxViewPrefixOT.Value;
            pViewGenerator.ViewPrefixRT = htmlTextBoxViewPrefixRT.Value;
            pViewGenerator.ViewPrefixFolders = htmlTextBoxViewPrefixFolders.Value;
            pViewGenerator.TablePrefix = htmlTextBoxTablePrefix.Value;
            pViewGenerator.UsePackagePrefix = htmlCheckBoxPackagePrefix.Checked;
            // Any database choice other than the exact value "oracle" sets IsOracle to false.
            pViewGenerator.IsOracle = htmlSelectDatabase.Value == "oracle";
            string sView = pViewGenerator.GenerateView();

            // Clear drops buffered page output so the download holds only the script, and End
            // stops the page from rendering after it.
            Response.Clear();
            Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", "view.sql"));
            Response.ContentType = "text";
            Response.Write(sView);
            Response.End();
        }

        protected Dictionary<string, Object> m_dcViewNames = new Dictionary<string, object>();
        protected Dictionary<string, Object> m_dcAttrNames = new Dictionary<string, object>();

        #endregion
    }
    #endregion
}
