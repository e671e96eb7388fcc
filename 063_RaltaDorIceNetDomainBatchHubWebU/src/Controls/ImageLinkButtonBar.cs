/*
 * Renders an unordered list of ImageLinkButton items. Each Add overload builds a button, keeps it
 * in m_items and appends it as a child, so the buttons render in the order they were added.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.Controls {

    public class ImageLinkButtonBar : WebControl {

        private List<ImageLinkButton> m_items;

        protected override HtmlTextWriterTag TagKey {
            get { return HtmlTextWriterTag.Ul; }
        }

        public ImageLinkButtonBar() {
            CssClass = "image-link-bar";
            m_items = new List<ImageLinkButton>();
        }

        /// <summary>
        /// Returns the new button so the caller can still attach client-side script through
        /// SetOnClientClickScript.
        /// </summary>
        public ImageLinkButton Add(string text, string imageUrl, EventHandler action) {
            var button = new ImageLinkButton(text, imageUrl, action);
            m_items.Add(button);
            Controls.Add(button);
            return button;
        }

        public ImageLinkButton Add(string text, string imageUrl, string navigateUrl) {
            var button = new ImageLinkButton(text, imageUrl, navigateUrl);
            m_items.Add(button);
            Controls.Add(button);
            return button;
        }
    }
}
