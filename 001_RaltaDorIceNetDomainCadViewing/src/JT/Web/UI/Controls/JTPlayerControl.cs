/*
 * Renders a JT file inside an ActiveX viewer object on a page, with a browser check, a link to
 * download the viewer, and a delayed script that opens the file. All markup is built in
 * CreateChildControls, which the Load handler forces through EnsureChildControls, so File must be
 * assigned before the page's Load event. The script points the viewer at a URL of the form
 * id_version.jt beside the current page, and the JT file handler serves that URL. The version used
 * is the last entry of the file's content versions.
 */
using System;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Cad.Viewing.JT.Web.UI.Controls
{
    /// <summary>
    /// Webcontrol for showing a JT-document.
    /// </summary>
    public class JTPlayerControl : IceNetWebControl
    {
        /// <summary>
        /// Set through File and read when the child controls are built; it must be non-null by then
        /// because its versions and Id are read.
        /// </summary>
        private IFile m_pDocumentJT;

        /// <summary>
        /// Stays null with the parameterless constructor, and then GetText returns the given
        /// default texts.
        /// </summary>
        private readonly ILocalizationProvider m_pLocalizationProvider = null;

        /// <summary>
        /// Default .NET Ctor.
        /// </summary>
        public JTPlayerControl()
        {
            // Hooking Load means the child controls are built during page load rather than later
            // on demand.
            Load += Page_Load;
        }

        /// <summary>
        /// Ctor with localization
        /// </summary>
        /// <param name="pLocalizationProvider">Class containing localized texts.</param>
        public JTPlayerControl(ILocalizationProvider pLocalizationProvider)
        {
            // Kept so that GetText can look up localized texts for the error message and the
            // download link.
            m_pLocalizationProvider = pLocalizationProvider;
            Load += Page_Load;
        }

        #region Properties
        /// <summary>
        /// IceNet document object to import into Webcontrol.
        /// </summary>
        public IFile File
        {
            get => m_pDocumentJT;
            set => m_pDocumentJT = value;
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
        /// Creates embed-tag for JT-document with download-link for JT-plugin.
        /// </summary>
        protected override void CreateChildControls()
        {
            // get the latest content version
            long objectVersion = 0;
            // The last entry is taken as the latest version. With a null or empty array the
            // version stays 0, which gives a name like abc_0.jt.
            ContentVersion[] vVersions = m_pDocumentJT.Cast<IFile>().GetContentVersions();
            if (vVersions != null && vVersions.Length > 0)
                objectVersion = vVersions[vVersions.Length - 1].Version;

            // Unset sizes fall back to 100% wide and 500px high, and set values are written
            // through Unit.ToString, e.g. 300px.
            string width = Width.IsEmpty ? "100%" : Width.ToString();
            string height = Height.IsEmpty ? "500px" : Height.ToString();

            // The id jtViewer is looked up by both scripts below, so it must stay the same in all
            // three places.
            string jtAx        = @"<OBJECT ID=""jtViewer"" CLASSID=""clsid:AD0DEF5C-DEC1-4950-AC57-1533F90C6BAD"" BORDER=""0"" " +
                                 @"WIDTH=""" + width + @""" " +
                                 @"HEIGHT=""" + height + @""" " +
                                 @"TYPE=""application/oleobject"" >  The ActiveXControl 'Jt2Go' is not installed.</OBJECT>";
            Controls.Add(new LiteralControl(jtAx));

            // Outside the browser named in the script it writes a not-supported note. Otherwise,
            // if the viewer element has no object, it hides the element and writes the localized
            // message inside a single-quoted script string.
            string availableJTAx = @"<script type=""text/javascript"">                                                                                  
 nav = navigator.appName;                                                                                          
 if (nav != 'Microsoft Internet Explorer'){                                                                        
        document.write('<br><div class=""text"">Your Navigator does not support ActiveX</div>')                    
 }                                                                                                                 
 else {                                                                                                            
    var activxControl = document.all(""jtViewer"");                                                                
    if (""undefined"" != typeof(activxControl) &&  null != activxControl.object)                                   
    {                                                                                                              
        // The control is installed                                                                                
    }                                                                                                              
    else                                                                                                           
    {                                                                                                              
        activxControl.style.display = ""none"";                                                                    
        document.write('<br/><div class=""ice_error"">" + GetText("Message.JTActiveXControlNotInstalled", "The ActiveXControl Jt2Go is not installed.") + @"</div><br/>'); 
    }                                                                                                              
 }                                                                                                                 
</script>                                                                                                          
";
            Controls.Add(new LiteralControl(availableJTAx));

            // link to jt-plyer
            Controls.Add(new LiteralControl("<br/><table><tr><td>"));
            // The link opens the download address configured per repository in JTConfig in a new
            // window.
            HyperLink text = new HyperLink()
            {
                CssClass = "ice_link",
                NavigateUrl = JTConfig.Settings[Repository].JTPlayerDownloadUrl,
                Text = GetText("Message.DownloadJTPlayer", "Download JT2Go Plugin"),
                Target = "_blank"
            };
            Controls.Add(text);
            Controls.Add(new LiteralControl("</td></tr></table>\n"));

            string objectUrl = Page.Request.Url.GetLeftPart(UriPartial.Path).Remove(Page.Request.Url.GetLeftPart(UriPartial.Path).LastIndexOf("/")) + "/" + File.Id + "_" + objectVersion.ToString() + ".jt";
            // Open is called on the viewer through setTimeout 100 ms after the script runs rather
            // than inline. The CDATA markers keep the script body valid if the page is parsed as
            // XHTML.
            string jtLoaderScript = @"<script type=""text/javascript"">                          
//<![CDATA[                                                
function DoOpen (url)                                      
{                                                          
   document.getElementById('jtViewer').Open(url);          
}                                                          
window.setTimeout(""DoOpen('" + objectUrl + @"')"", 100);   
//]]>                                                      
</script>                                                  
";
            Controls.Add(new LiteralControl(jtLoaderScript));
        }

        /// <summary>
        /// Get a localized text for a given key.
        /// </summary>
        /// <param name="key">String key for localized text.</param>
        /// <param name="defaultValue">String with default return.</param>
        /// <returns>String with the localized text.</returns>
        protected string GetText(string key, string defaultValue)
        {
            // With no provider the default is used directly, and a provider answer that is null or
            // empty also falls back to the default.
            string text = null != m_pLocalizationProvider ? m_pLocalizationProvider.L10n(key) : defaultValue;
            return string.IsNullOrEmpty(text) ? defaultValue : text;
        }
        #endregion
    }
}
