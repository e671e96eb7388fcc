using System;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.Catia3DXml.Web.UI.Controls
{
    /// <summary>
    /// Webcontrol for showing a 3DXml-document.
    /// </summary>
    public class Catia3DXmlPlayerControl : IceNetWebControl
    {
        /// <summary>
        /// Must be set before CreateChildControls runs; it is dereferenced there without a null
        /// check.
        /// </summary>
        private IFile m_pDocument3dxml;

        private readonly ILocalizationProvider m_pLocalizationProvider = null;

        /// <summary>
        /// Default .NET Ctor.
        /// </summary>
        public Catia3DXmlPlayerControl()
        {
            // Building children on Load makes them exist before later page events use them.
            Load += Page_Load;
        }

        /// <summary>
        /// Ctor with localization
        /// </summary>
        /// <param name="pLocalizationProvider">Class containing localized texts.</param>
        public Catia3DXmlPlayerControl(ILocalizationProvider pLocalizationProvider)
        {
            m_pLocalizationProvider = pLocalizationProvider;
            Load += Page_Load;
        }

        /// <summary>
        /// IceNet document object to import into Webcontrol.
        /// </summary>
        public IFile File
        {
            get => m_pDocument3dxml;
            set => m_pDocument3dxml = value;
        }

        private void Page_Load(object sender, EventArgs e)
        {
            EnsureChildControls();  // ensure controls are created for later data binding in CreateChildControls
        }

        /// <summary>
        /// Creates object-tag for 3DXml-document with download-link for 3DXml-plugin.
        /// </summary>
        protected override void CreateChildControls()
        {
            // get the latest content version
            long objectVersion = 0;
            // The last element is taken as the latest version, assuming ascending order from
            // GetContentVersions.
            ContentVersion[] vVersions = m_pDocument3dxml.Cast<IFile>().GetContentVersions();
            if (vVersions != null && vVersions.Length > 0) 
                objectVersion = vVersions[vVersions.Length-1].Version;

            // Unset dimensions fall back to 500px by 400px.
            string width = Width.IsEmpty ? "500px" : Width.ToString();
            // in case the height is a percentage value, we first create a table with the dimensions the user wants,
            // and then create the necessary object inside that table that updates itself automatically to the size of it's parent
            string height = Height.IsEmpty ? "400px" : Height.ToString();
            // The outer table is opened here and closed by the second closing literal at the end;
            // both must stay paired.
            Controls.Add(new LiteralControl(@"<table width='" + width + "' height='" + height + "'><tr height='95%'><td width='100%'>"));
            // The DocumentFile name "<id>_<version>.3dxml" must match the split in
            // Catia3DXmlFileHandler; with no versions it names version 0.
            string display = $@"<object type='application/x-3dxmlplugin' id='viewer' width='100%' " +
                                 $@"height='100%' style='MARGIN: 0px' " +
                                 $@"border='0'><param name='DocumentFile' value='{m_pDocument3dxml.Id}_{objectVersion}.3dxml'></object>";
            Controls.Add(new LiteralControl(display));
            // The lower 5% row holds the download links beneath the viewer.
            Controls.Add(new LiteralControl("</td></tr><tr height='5%'><td width='100%'>"));

            // link to 3dxml-plyer
            Controls.Add(new LiteralControl("<br/><table><tr><td>"));
            HyperLink link = new HyperLink()
            {
                CssClass = "ice_link",
                NavigateUrl = Catia3DXmlConfig.Settings[Repository].Catia3DXmlPlayerDownloadUrl,
                ImageUrl = "~/images/types/3dxml_folder.PNG",
                Target = "_blank"
            };
            Controls.Add(link);

            Controls.Add(new LiteralControl("</td><td>"));
            HyperLink text = new HyperLink()
            {
                CssClass = "ice_link",
                NavigateUrl = Catia3DXmlConfig.Settings[Repository].Catia3DXmlPlayerDownloadUrl,
                Text = GetText("Message.Download3dXMLPlayer", "Download 3D XML Player"),
                Target = "_blank"
            };
            Controls.Add(text);
            Controls.Add(new LiteralControl("</td></tr></table>"));
            // Closes the outer sizing table opened before the viewer object.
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
            string text = null != m_pLocalizationProvider ? m_pLocalizationProvider.L10n(key) : defaultValue;
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }

    }

}
