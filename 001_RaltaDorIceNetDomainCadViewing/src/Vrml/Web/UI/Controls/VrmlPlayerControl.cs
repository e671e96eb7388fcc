using System;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Vrml.Web.UI.Controls
{
    /// <summary>
    /// Webcontrol for showing a wrl-document.
    /// </summary>
    public class VrmlPlayerControl : IceNetWebControl
    {
        /// <summary>
        /// Must be set before CreateChildControls runs, since it is dereferenced there without a
        /// null check.
        /// </summary>
        private IFile m_pDocumentWrl;

        private readonly ILocalizationProvider m_pLocalizationProvider = null;

        /// <summary>
        /// Default .NET Ctor.
        /// </summary>
        public VrmlPlayerControl()
        {
            // Building children on Load makes them exist before later page events use them.
            Load += Page_Load;
        }

        /// <summary>
        /// Ctor with localization
        /// </summary>
        /// <param name="pLocalizationProvider">Class containing localized texts.</param>
        public VrmlPlayerControl(ILocalizationProvider pLocalizationProvider)
        {
            m_pLocalizationProvider = pLocalizationProvider;
            Load += Page_Load;
        }

        #region Properties
        /// <summary>
        /// IceNet document object to import into Webcontrol.
        /// </summary>
        public IFile File
        {
            get => m_pDocumentWrl;
            set => m_pDocumentWrl = value;
        }
        #endregion

        #region Events
        private void Page_Load(object sender, EventArgs e)
        {
            EnsureChildControls();  // ensure controls are created for later data binding in CreateChildControls
        }
        #endregion

        #region Implementation of the Webcontrol-Framework
        /// <summary>
        /// Creates embed-tag for wrl-document with download-link for VRML-plugin.
        /// </summary>
        protected override void CreateChildControls()
        {
            // get the latest content version
            long objectVersion = 0;
            // The last element is taken as the latest version, which assumes GetContentVersions
            // returns versions in ascending order.
            ContentVersion[] vVersions = m_pDocumentWrl.Cast<IFile>().GetContentVersions();
            if (vVersions != null && vVersions.Length > 0) 
                objectVersion = vVersions[vVersions.Length-1].Version;

            // The src name "<id>_<version>.wrl" must match the split done in VrmlFileHandler; with
            // no versions it points at version 0, which the handler will not find.
            string vrml        = @"<EMBED src=""" + m_pDocumentWrl.Id + "_" + objectVersion.ToString() + @".wrl""" +
                                 @"WIDTH=""100%"" HEIGHT=""500"" border=""0""" +
                                 @"TYPE=""model/vrml""" +
                                 @"TravelSpeed=""4"" VRML_SPLASHSCREEN=""FALSE"" VRML_BACKGROUND_COLOR=""#FFFFFF"" />";
            Controls.Add(new LiteralControl(vrml));

            // link to vrml-plyer
            Controls.Add(new LiteralControl("<br/><table><tr><td>"));
            // Image and text link share the same configured address so both lead to the plugin
            // download.
            HyperLink link = new HyperLink()
            {
                CssClass = "ice_link",
                NavigateUrl = VrmlConfig.Settings[Repository].VrmlPlayerDownloadUrl,
                ImageUrl = "~/images/types/3dxml_folder.PNG",
                Target = "_blank"
            };
            Controls.Add(link);

            Controls.Add(new LiteralControl("</td><td>"));
            HyperLink text = new HyperLink()
            {
                CssClass = "ice_link",
                NavigateUrl = VrmlConfig.Settings[Repository].VrmlPlayerDownloadUrl,
                Text = GetText("Message.DownloadVRMLPlayer", "Download VRML Plugin"),
                Target = "_blank"
            };
            Controls.Add(text);
            Controls.Add(new LiteralControl("</td></tr></table>"));
        }
        /// <summary>
        /// Get a localized text for a given key.
        /// </summary>
        /// <param name="key">String key for localized text.</param>
        /// <param name="defaultValue">String with default return.</param>
        /// <returns>String with the localized text.</returns>
        protected string GetText(string key, string defaultValue)
        {
            // An empty or null localized text falls back to the default, so a missing key still
            // shows readable text.
            string text = null != m_pLocalizationProvider ? m_pLocalizationProvider.L10n(key) : defaultValue;
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }
        #endregion
    }
}
