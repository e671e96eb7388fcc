/*
 * Renders a help icon whose click opens a context help page in a popup window. Subject is matched
 * by exact string equality against the help subjects in WebConfig.Settings.Help.Subjects, and the
 * matching subject's GetUrl turns ContextString into the page address. The ContextString,
 * ImageUrl, ErrorImageUrl and ShowToolTip setters clear ChildControlsCreated, so the next
 * EnsureChildControls rebuilds the icon from the new values. When help is disabled in
 * configuration, the icon renders with no click handler and no tooltip. In debug mode,
 * administrators see a separate error icon when the target page file does not exist.
 */
using RaltaDor.IceNet.Sdk.Implementation;
using System.Web;
using System.IO;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class ContextHelpControl : IceNetWebControl
    {
        /// <summary>
        /// Defaults to "default", the same value the single-argument constructor passes on.
        /// </summary>
        private string _subject = "default";
        private string _imageUrl;
        private string _errorImageUrl;
        private string _contextstring;
        private bool _showToolTip = true;

        public string Subject
        {
            get
            {
                return _subject;
            }

            set
            {
                _subject = value;
            }
        }

        public string ContextString
        {
            get
            {
                return _contextstring;
            }

            set
            {
                _contextstring = value;
                // Clearing this flag makes the next EnsureChildControls call CreateChildControls
                // again, so the image carries the new value.
                ChildControlsCreated = false;
            }
        }

        public string ImageUrl
        {
            get
            {
                return _imageUrl;
            }

            set
            {
                _imageUrl = value;
                ChildControlsCreated = false;
            }
        }

        public string ErrorImageUrl
        {
            get
            {
                return _errorImageUrl;
            }

            set
            {
                _errorImageUrl = value;
                ChildControlsCreated = false;
            }
        }

        public bool ShowToolTip
        {
            get
            {
                return _showToolTip;
            }

            set
            {
                _showToolTip = value;
                ChildControlsCreated = false;
            }
        }

        public ContextHelpControl()
        {
        }

        public ContextHelpControl(string contextString)
            : this("default", contextString)
        {
        }

        /// <summary>
        /// Assigns the fields directly, so the setters' ChildControlsCreated reset does not run
        /// during construction.
        /// </summary>
        public ContextHelpControl(string subject, string contextString)
            : this()
        {
            _subject = subject;
            _contextstring = contextString;
        }

        protected override void CreateChildControls()
        {
            // Clearing first means a rebuild after a property change does not leave the previous
            // image in Controls.
            Controls.Clear();
            // In the designer the control returns here with no children, so nothing is rendered.
            if (DesignMode == true)
            {
                return;
            }
            // An empty or null ImageUrl falls back to the help.gif resource embedded in
            // IceNetWebControl's assembly; ErrorImageUrl below falls back to nohelp.gif the same
            // way.
            if (string.IsNullOrEmpty(ImageUrl))
            {
                ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.help.gif");
            }
            if (string.IsNullOrEmpty(ErrorImageUrl))
            {
                ErrorImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.nohelp.gif");
            }
            // Subject and context go out as data attributes in every path, including when help is
            // disabled or the subject is unknown.
            IceNetImage image = new IceNetImage(ImageUrl);
            image.Style.Add("cursor", "help");
            image.Attributes.Add("data-help-subject", Subject);
            image.Attributes.Add("data-help-context", ContextString);
           
            if (WebConfig.Settings.Help.IsEnabled)
            {
                // Find returns the first subject whose SubjectName equals Subject, or null when
                // none matches.
                WebConfig.HelpSubjectConfig helpSubject = WebConfig.Settings.Help.Subjects.Find(delegate (WebConfig.HelpSubjectConfig item) { return item.SubjectName == this.Subject; });
                if (helpSubject != null)
                {
                    if (ShowToolTip)
                    {
                        ToolTip = "Online Help \"" + ContextString + "\"";
                    }
                    // ResolveUrl turns an application-relative address into a client path; both
                    // the popup script and the MapPath check below use this resolved form.
                    string contextHelpUrl = this.ResolveUrl(helpSubject.GetUrl(ContextString));

                    // The missing-page check touches the file system, so it runs only in debug
                    // mode and only for users who pass HasAuthorization("System.All", AuthorizationLevel.Administration); others
                    // always get the normal icon.
                    if (WebConfig.Settings.Help.IsDebug && HasAuthorization("System.All", AuthorizationLevel.Administration) && !File.Exists(HttpContext.Current.Server.MapPath(contextHelpUrl)))
                    {
                        // This tooltip overrides the earlier one and is set even when ShowToolTip
                        // is false.
                        image.ImageUrl = ErrorImageUrl;
                        ToolTip = (string.Format("Onlinehelp page \"" + contextHelpUrl + "\" not found for contextstring: \"" + ContextString + "\""));
                    }
                    JavaScriptEventItem eventItem = new JavaScriptEventItem();
                    eventItem.Event = JavaScriptEvent.onClick;
                    WebConfig.HelpConfigOptionsWindow window = WebConfig.Settings.Help.Options.Window;
                    // Builds a window.open call from the configured window options, for example
                    // Top 10, Left 20, Width 600 and Height 400 give 'top=10, left=20,
                    // scrollbars=yes, resizable=yes,width=600,height=400'; because the window name
                    // is fixed, repeated clicks reuse the same named window.
                    eventItem.JavaScriptCode = "helpwindow = window.open('" + contextHelpUrl + "', '" + window.Name + "', " +
                        "'top=" + window.Top.ToString() + ", left=" + window.Left.ToString() +
                        ", scrollbars=yes, resizable=yes,width=" + window.Width.ToString() + ",height=" + window.Height.ToString() + "');\n" +
                        "helpwindow.focus();";
                    image.Attributes.Add(JavaScriptEvent.onClick.ToString(), eventItem.JavaScriptCode);
                }
                else
                {
                    // An unknown subject gives a plain icon with no click handler; only the
                    // tooltip reports the missing configuration.
                    if (ShowToolTip)
                    {
                        ToolTip = "Online Help Subject [Name=" + Subject + "] not found in configuration.";
                    }
                }
            }
            // The image is added in every path that gets past the design-mode check.
            Controls.Add(image);
        }

    }
}
