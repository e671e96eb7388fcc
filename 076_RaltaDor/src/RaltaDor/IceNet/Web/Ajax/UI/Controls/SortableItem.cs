using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    /// <summary>
    /// Item in the sortable list
    /// </summary>
    public class SortableItem : Control
    {
        #region Private properties
        private int _order;
        private string _id;
        private string _text;
        private string _image;
        private string _url;
        /// <summary>
        /// Created in CreateChildControls. Every member that uses it calls EnsureChildControls
        /// first.
        /// </summary>
        private System.Web.UI.WebControls.CheckBox _printInclude;
        private bool _readOnly;
        private bool _showDragHandle;
        private bool _showImage;
        private bool _showCheckbox;
        private bool _showLink;
        #endregion
        #region Public properties
        /// <summary>
        /// Order of the item (plainly added from ordered list)
        /// </summary>
        public int Order
        {
            get { return _order; }
            set { _order = value; }
        }

        /// <summary>
        /// ID of the item (unique!)
        /// </summary>
        public string Id
        {
            get { return _id; }
            set
            {
                // The checkbox must exist before its ID can be set. It takes the item's Id, so
                // both change together.
                EnsureChildControls();
                _id = value; _printInclude.ID = _id;
            }
        }

        /// <summary>
        /// wether the item is selected or not
        /// </summary>
        public bool Selected
        {
            // The selection is stored only in the checkbox, so it follows the checkbox's posted
            // state.
            get { EnsureChildControls(); return _printInclude.Checked; }
            set { EnsureChildControls(); _printInclude.Checked = value; }
        }

        /// <summary>
        /// Text to be displayed in the item
        /// </summary>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }

        /// <summary>
        /// Image to be displayed in the item, will be resolved relative to application path!
        /// </summary>
        public string Image
        {
            get { return _image; }
            set { _image = value; }
        }

        /// <summary>
        /// URL opened by the text in the item - URL will be resolved relatively to application path!
        /// </summary>
        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        /// <summary>
        /// Wether to set the item to read-only or not
        /// </summary>
        public bool ReadOnly
        {
            get { return _readOnly; }
            set { _readOnly = value; }
        }

        /// <summary>
        /// Wether to show the drag handle or not
        /// </summary>
        public bool ShowDragHandle
        {
            get { return _showDragHandle; }
            set { _showDragHandle = value; }
        }
        /// <summary>
        /// Wether to show the image or not
        /// </summary>
        public bool ShowImage
        {
            get { return _showImage; }
            set { _showImage = value; }
        }
        /// <summary>
        /// Wether to show the checkbox or not
        /// </summary>
        public bool ShowCheckbox
        {
            get { return _showCheckbox; }
            set { _showCheckbox = value; }
        }
        /// <summary>
        /// Wether to show the link or not
        /// </summary>
        public bool ShowLink
        {
            get { return _showLink; }
            set { _showLink = value; }
        }
        #endregion
        #region Public methods
        /// <summary>
        /// create controls in the item
        /// </summary>
        protected override void CreateChildControls()
        {
            //create checkbox
            _printInclude = new System.Web.UI.WebControls.CheckBox();
            this.Controls.Add(_printInclude);
        }

        /// <summary>
        /// Render method
        /// </summary>
        /// <param name="output">HTML output to write to</param>
        protected override void Render(HtmlTextWriter output)
        {
            // The <li> id is "f" followed by Id, which keeps it apart from the checkbox's ID. A
            // null Id gives just "f".
            output.AddAttribute(HtmlTextWriterAttribute.Id, "f" + this.Id);
            output.RenderBeginTag(HtmlTextWriterTag.Li);

            output.Write("<table border=\"0\" cellpadding=\"2\" cellspacing=\"1\" width=\"100%\"><tr style=\"background-color: #eeeeee;\">");

            //render drag handle but hide it if readonly
            if (ShowDragHandle && !ReadOnly)
            {
                output.Write("<td style=\"width: 17px;\"><span class=\"ui-icon ui-icon-arrowthick-2-n-s\"></span></td>");
            }

            //render image if set
            if (ShowImage)
            {
                output.Write("<td style=\"width: 17px;\">");
                // Image is appended to the application root with a trailing slash, so it should
                // not start with a slash. Example: root "/app" and "img/a.png" give
                // "/app/img/a.png".
                output.AddAttribute(HtmlTextWriterAttribute.Src, VirtualPathUtility.AppendTrailingSlash(VirtualPathUtility.ToAbsolute("~")) + this.Image);
                output.AddAttribute(HtmlTextWriterAttribute.Alt, "");
                output.RenderBeginTag(HtmlTextWriterTag.Img);
                output.RenderEndTag();
                output.Write("</td>");
            }

            //render checkbox if set
            if (ShowCheckbox && !ReadOnly)
            {
                output.Write("<td style=\"width: 17px;\">");
                _printInclude.RenderControl(output);
                output.Write("</td>");
            }

            //if set, render text as link
            if (ShowLink)
            {
                output.Write("<td>");
                output.AddAttribute(HtmlTextWriterAttribute.Class, "ice_link");
                // Url is resolved like Image: application root plus a slash plus Url.
                output.AddAttribute(HtmlTextWriterAttribute.Href, VirtualPathUtility.AppendTrailingSlash(VirtualPathUtility.ToAbsolute("~")) + this.Url);
                output.RenderBeginTag(HtmlTextWriterTag.A);
                // Text is HTML-encoded in both branches.
                output.Write(HttpUtility.HtmlEncode(this.Text));
                output.RenderEndTag();
                output.Write("</td>");
            }
            else //else: render plain text
            {
                output.Write("<td>");
                output.Write(HttpUtility.HtmlEncode(this.Text));
                output.Write("</td>");
            }
            // Closes the table, then the <li> opened by RenderBeginTag.
            output.Write("</tr></table>");
            output.RenderEndTag();
        }
        #endregion
    }
}
