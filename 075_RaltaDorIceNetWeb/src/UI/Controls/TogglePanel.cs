/*
 * A WebForms control that renders a div holding a clickable header and a collapsible content
 * panel. The collapse behaviour runs in the browser through a jQuery startup script. The
 * constructor creates the content Panel as the only child. CreateChildControls, which is forced at
 * Load, applies the CSS classes and padding, inserts the header at index 0 and registers the
 * script. The script takes the first child div as the header, adds a toggle icon depending on
 * ToggleIndicatorPosition, and on each click slides the next sibling (the content) open or closed.
 * PreRender can also register jQuery and jQuery UI through the hosting IceNetWebPage.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// ParseChildren with "Content" sends markup placed between the control's tags into the Content
    /// property, and therefore into the content panel.
    /// </summary>
    [ParseChildren(true, "Content")]
    public class TogglePanel : WebControl, INamingContainer
    {
        #region variables
        private string mHeaderText;
        private CssStyles mStyle;
        private bool mCollapsed;
        private Position mToggleIndicatorPosition;
        private Unit mPadding;
        private Unit mHeaderPadding;

        /// <summary>
        /// Created in the constructor, not in CreateChildControls, so the markup parser and
        /// constructors can add controls to it before the child controls are built.
        /// </summary>
        private Panel panContent;

        #endregion

        #region properties

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.InnerDefaultProperty)]
        public ControlCollection Content
        {
            // Returns the content panel's own collection, so anything added here renders inside
            // the collapsible div.
            get { return panContent.Controls; }
        }

        public string HeaderText
        {
            get { return mHeaderText; }
            set { mHeaderText = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [PersistenceMode(PersistenceMode.EncodedInnerDefaultProperty)]
        public new CssStyles Style
        {
            get { return mStyle; }
            set { mStyle = value; }
        }

        /// <summary>
        /// True by default. It decides the initial icon, whether the header starts with the active
        /// class, and whether the content starts hidden.
        /// </summary>
        public bool Collapsed
        {
            get { return mCollapsed; }
            set { mCollapsed = value; }
        }

        public Position ToggleIndicatorPosition
        {
            get { return mToggleIndicatorPosition; }
            set { mToggleIndicatorPosition = value; }
        }

        public Unit Padding
        {
            get { return mPadding; }
            set { mPadding = value; }
        }

        public Unit HeaderPadding
        {
            get { return mHeaderPadding; }
            set { mHeaderPadding = value; }
        }

        #endregion // properties

        #region base class overrides for WebControl

        /// <summary>
        /// The outer element is a div; its ClientID is the id the startup script selects.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get { return HtmlTextWriterTag.Div; }
        }

        #endregion

        #region c'tors

        public TogglePanel()
        {
            // Defaults: no toggle icon, the DarkBlue class set, and collapsed.
            ToggleIndicatorPosition = Position.None;
            Style = CssStyles.DarkBlue;
            Collapsed = true;
            this.PreRender += new EventHandler(TogglePanel_PreRender);
            this.Load += new EventHandler(TogglePanel_Load);
            // Until BuildHeader runs, the content panel is the only child, and therefore index 0.
            panContent = new Panel();
            this.Controls.Add(panContent);
        }

        public TogglePanel(Control content, string header)
            : this()
        {
            this.HeaderText = header;
            // The given control goes into the content panel, not straight into the TogglePanel.
            panContent.Controls.Add(content);
        }

        public TogglePanel(Control content, string header, CssStyles style)
            : this(content, header)
        {
            this.Style = style;
        }

        public TogglePanel(Control content, string header, CssStyles style, Position indicatorPosition)
            : this(content, header, style)
        {
            this.ToggleIndicatorPosition = indicatorPosition;
        }

        public TogglePanel(Control content, string header, CssStyles style, Position indicatorPosition, bool collapsed)
            : this(content, header, style, indicatorPosition)
        {
            this.Collapsed = collapsed;
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Children are built at Load, so property changes made after Load do not reach the
        /// rendered classes or the script.
        /// </summary>
        void TogglePanel_Load(object sender, EventArgs e)
        {
            EnsureChildControls();
        }

        /// <summary>
        /// Only runs when the config flag is set, and the casts then require the hosting page to be
        /// an IceNetWebPage.
        /// </summary>
        void TogglePanel_PreRender(object sender, EventArgs e)
        {
            if (WebConfig.Settings.UserInterface.Controls.RegisterJQuery)
            {
                ((IceNetWebPage)Page).RegisterJQueryScript();
                ((IceNetWebPage)Page).RegisterJQueryUiScript();
            }
        }

        #endregion

        #region protected methods (virtual overrides)

        protected override void CreateChildControls()
        {
            // Light sets no ContentCss, so with it the content panel's CssClass is null.
            CssClass = this.Style.PanelCss;
            panContent.CssClass = Style.ContentCss;

            // One Padding value goes on all four sides; for example 5px gives each side "5px".
            if (Padding != Unit.Empty)
            {
                panContent.Style[HtmlTextWriterStyle.PaddingTop] = Padding.ToString();
                panContent.Style[HtmlTextWriterStyle.PaddingRight] = Padding.ToString();
                panContent.Style[HtmlTextWriterStyle.PaddingBottom] = Padding.ToString();
                panContent.Style[HtmlTextWriterStyle.PaddingLeft] = Padding.ToString();
            }

            // The header is inserted at index 0, so it becomes the first child div that the script
            // selects, and .next() then reaches the content panel.
            Panel panHeader = BuildHeader();

            // Left icons point east while collapsed and south while open; Right and FarRight icons
            // point south while collapsed and north while open. Each click swaps the pair.
            string defaultIndicatorClass = Collapsed ? "ui-icon ui-icon-triangle-1-e" : "ui-icon ui-icon-triangle-1-s";
            string rightIndicatorClass = Collapsed ? "ui-icon ui-icon-triangle-1-s" : "ui-icon ui-icon-triangle-1-n";

            // The key includes ClientID so that each panel on a page registers its own script, and
            // the final true adds the script tags. For example, with Collapsed and Left, the icon
            // is prepended, the content starts hidden, and a click swaps the icon, toggles
            // HeaderCssActive and slides the content open.
            ScriptManager.RegisterStartupScript(this, GetType(), "togglePanel" + ClientID,
                "jQuery(function() { " +
                "jQuery('#" + ClientID + "').children('div:first')" +
                (ToggleIndicatorPosition == Position.Left ? ".prepend('<span class=\"ui-icon " + defaultIndicatorClass + "\" style=\"display: inline-block; vertical-align: top;\"></span>')" : "") +
                (ToggleIndicatorPosition == Position.Right ? ".append('<span class=\"ui-icon " + rightIndicatorClass + "\" style=\"display: inline-block; vertical-align: middle;\"></span>')" : "") +
                (ToggleIndicatorPosition == Position.FarRight ? ".append('<span class=\"ui-icon " + rightIndicatorClass + "\" style=\"display: inline-block; vertical-align: middle; float:right; zoom:1; *display:inline;\"></span>')" : "") +
                ".click(function () {" +
                "    jQuery(this)" +
                (ToggleIndicatorPosition == Position.Left ? "    .find('> .ui-icon').toggleClass('ui-icon-triangle-1-e ui-icon-triangle-1-s').end()" : "") +
                (ToggleIndicatorPosition == Position.Right || ToggleIndicatorPosition == Position.FarRight ? "    .find('> .ui-icon').toggleClass('ui-icon-triangle-1-s ui-icon-triangle-1-n').end()" : "") +
                "    .toggleClass('" + Style.HeaderCssActive + "')" +
                "    .next().slideToggle();" +
                "    return false;" +
                "})" +
                (!Collapsed ? ".addClass('" + Style.HeaderCssActive + "')" : "") +
                ".hover(function () { jQuery(this).addClass('" + Style.HeaderCssHover + "'); }, function() { jQuery(this).removeClass('" + Style.HeaderCssHover + "'); })" +
                ".next()" + (Collapsed ? ".hide();" : ";") +
                "});", true);
        }

        #endregion

        #region privates

        /// <summary>
        /// Builds the header div with optional padding and a HyperLink showing HeaderText; the
        /// script's click handler returns false.
        /// </summary>
        private Panel BuildHeader()
        {
            Panel panHeader = new Panel();
            panHeader.CssClass = Style.HeaderCss;

            // As with Padding, one HeaderPadding value is applied to all four sides of the header
            // div.
            if (HeaderPadding != Unit.Empty)
            {
                panHeader.Style[HtmlTextWriterStyle.PaddingTop] = HeaderPadding.ToString();
                panHeader.Style[HtmlTextWriterStyle.PaddingRight] = HeaderPadding.ToString();
                panHeader.Style[HtmlTextWriterStyle.PaddingBottom] = HeaderPadding.ToString();
                panHeader.Style[HtmlTextWriterStyle.PaddingLeft] = HeaderPadding.ToString();
            }

            Controls.AddAt(0, panHeader);

            HyperLink togglePanelLink = new HyperLink();
            togglePanelLink.Text = HeaderText;

            panHeader.Controls.Add(togglePanelLink);
            return panHeader;
        }
        #endregion

        #region sub-classes
        /// <summary>
        /// Holds the class names for the panel's parts; CreateChildControls and the startup script
        /// read them each time they run.
        /// </summary>
        public class CssStyles
        {
            private string _panelCss;
            private string _contentCss;
            private string _headerCss;
            private string _headerActive;
            private string _headerHover;

            public string PanelCss
            {
                get { return _panelCss; }
                set { _panelCss = value; }
            }

            public string ContentCss
            {
                get { return _contentCss; }
                set { _contentCss = value; }
            }

            public string HeaderCss
            {
                get { return _headerCss; }
                set { _headerCss = value; }
            }

            public string HeaderCssActive
            {
                get { return _headerActive; }
                set { _headerActive = value; }
            }

            public string HeaderCssHover
            {
                get { return _headerHover; }
                set { _headerHover = value; }
            }

            /// <summary>
            /// Each read returns a new object, so changing the returned instance never changes the
            /// preset.
            /// </summary>
            public static CssStyles DarkBlue
            {
                get
                {
                    return new CssStyles
                    {
                        PanelCss = "ice_togglePanel_darkBlue",
                        ContentCss = "ui-widget-content ice_togglePanel_darkBlue_Content",
                        HeaderCss = "ui-state-default ice_togglePanel_darkBlue_Header",
                        HeaderCssActive = "ui-state-active ui-state-focus ice_togglePanel_darkBlueHeader_Selected",
                        HeaderCssHover = "ui-state-hover"
                    };
                }
            }

            /// <summary>
            /// Sets only the panel and header classes. The other three stay null, so the content
            /// panel gets no class and the script's active and hover class names come out as empty
            /// strings.
            /// </summary>
            public static CssStyles Light
            {
                get
                {
                    return new CssStyles
                    {
                        PanelCss = "ice_togglePanel_light",
                        HeaderCss = "ice_text_title ice_togglePanel_light_Header"
                    };
                }
            }
        }
        #endregion
    }
}
