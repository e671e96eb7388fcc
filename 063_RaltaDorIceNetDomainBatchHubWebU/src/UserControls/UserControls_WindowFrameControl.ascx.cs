/*
 * Wraps page content in a titled frame. During Init, markup placed inside the control's Content
 * element is moved into the frame's body placeholder, and the icon URL is pushed into the title
 * image. Title reads and writes the title label's text directly.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.UserControls {

    public partial class UserControls_WindowFrameControl : UserControl {

        private PlaceHolder m_pContent = new PlaceHolder();

        [PersistenceMode(PersistenceMode.InnerProperty)]
        public PlaceHolder Content {
            get { return m_pContent; }
            set { m_pContent = value; }
        }

        public string Title {
            get { return aspLabelTitle.Text; }
            set { aspLabelTitle.Text = value; }
        }

        public string IconUrl { get; set; }

        protected override void OnInit(EventArgs e) {
            // The handlers are attached before base.OnInit raises Init, so Page_Init still runs in
            // this same Init phase. Attaching them afterwards would miss the event.
            this.Init += Page_Init;
            this.Load += Page_Load;
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e) {
            if (Content != null) {
                aspPlaceHolderContent.Controls.Add(Content);
            }
            aspImageTitleIcon.ImageUrl = IconUrl;
        }

        protected void Page_Load(object sender, EventArgs e) {
        }
    }
}
