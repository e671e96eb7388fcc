/*
 * Renders one list item that holds a clickable image and a text label. The link is either a plain
 * hyperlink to a fixed URL or a postback link button that passes its click to a handler from the
 * caller. The constructor used decides which inner control exists, and the other field stays null.
 * SetOnClientClickScript checks the two fields in that order and attaches the script to whichever
 * one was built.
 */
using RaltaDor.IceNet.Web.UI.Controls;
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls {

    public class ImageLinkButton : WebControl {

        private Image m_pImage;
        private LinkButton m_pLinkButton;
        private IceNetHyperLink m_pHyperLink;

        #region Properties

        /// <summary>
        /// Renders the outer tag as li so that the control sits correctly inside the ul that
        /// ImageLinkButtonBar produces.
        /// </summary>
        protected override HtmlTextWriterTag TagKey {
            get { return HtmlTextWriterTag.Li; }
        }

        public string Text { get; private set; }

        public string ImageUrl { get; private set; }

        public string NavigateUrl { get; private set; }

        public EventHandler Action { get; private set; }

        #endregion

        public ImageLinkButton(string text, string imageUrl, string navigateUrl) {

            Text = text;
            ImageUrl = imageUrl;
            NavigateUrl = navigateUrl;

            m_pHyperLink = new IceNetHyperLink();
            m_pHyperLink.CssClass = "ice_link";
            m_pHyperLink.NavigateUrl = NavigateUrl;
            Controls.Add(m_pHyperLink);

            m_pImage = new Image();
            m_pImage.ImageUrl = imageUrl;
            m_pHyperLink.Controls.Add(m_pImage);

            m_pHyperLink.Controls.Add(new IceNetLabel(Text));
        }

        /// <summary>
        /// In this postback variant, Click only fires if the control is rebuilt on each request
        /// early enough in the page lifecycle, as the pages here do in Page_Init.
        /// </summary>
        public ImageLinkButton(string text, string imageUrl, EventHandler action) {

            Text = text;
            ImageUrl = imageUrl;
            Action = action;

            m_pLinkButton = new LinkButton();
            m_pLinkButton.CssClass = "ice_link";
            m_pLinkButton.Click += LinkButton_Click;
            Controls.Add(m_pLinkButton);

            m_pImage = new Image();
            m_pImage.ImageUrl = imageUrl;
            m_pLinkButton.Controls.Add(m_pImage);

            m_pLinkButton.Controls.Add(new IceNetLabel(Text));
        }

        public void SetOnClientClickScript(string script) {
            if (m_pLinkButton != null) {
                m_pLinkButton.OnClientClick = script;
            } else if (m_pHyperLink != null) {
                m_pHyperLink.Attributes.Add("onclick", script);
            }
        }

        /// <summary>
        /// Raises the click again with this control as sender, so handlers receive the
        /// ImageLinkButton rather than the inner LinkButton. A null Action is ignored.
        /// </summary>
        private void LinkButton_Click(object sender, EventArgs e) {
            if (Action != null) {
                Action(this, e);
            }
        }

    }
}
