/*
 * Renders a subject and body form with an optional Save button, and reports the click through
 * SubmitButtonClicked. Values assigned before the child controls exist are buffered and copied in
 * when the controls are built. Child controls are forced into existence during Load.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using WebControls = System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Subscription.Web.UI.Controls
{
    public class NoteControl : IceNetWebControl, INamingContainer
    {
        /// <summary>
        /// Read only inside InitNoteEntry, so it must be set before child controls are created. In
        /// read-only mode, Literals replace the text boxes and no button row is built.
        /// </summary>
        public bool ReadOnly = false;
        public string ButtonCaption = null;

        ITextControl m_tbxTitle;
        ITextControl m_tbxContent;
        WebControls.Table m_tblObject;
        /// <summary>
        /// Buffers for Title and Content set before the controls exist; InitNoteEntry copies
        /// non-null values into the new controls.
        /// </summary>
        string m_title;
        string m_content;

        /// <summary>
        /// Visible line count of the multi-line body box; like ReadOnly, it is read only at build
        /// time.
        /// </summary>
        public int ContentTextBoxRows = 10;

        /// <summary>
        /// The table is created here so Table is usable before the rows are built; the rows are
        /// added in InitNoteEntry.
        /// </summary>
        public NoteControl()
        {
            m_tblObject = new WebControls.Table();
            this.Load += new EventHandler(Page_Load);
        }

        public WebControls.Table Table { get { return m_tblObject; } }

        public string Title
        {
            // Needs child controls: before CreateChildControls, m_tbxTitle is null.
            get
            {
                return m_tbxTitle.Text;
            }
            
            // Writes through to the control once it exists; otherwise the value waits in m_title.
            set
            {
                if (m_tbxTitle != null)
                {
                    m_tbxTitle.Text = value;
                }
                else
                {
                    m_title = value;
                }
            }
        }
        /// <summary>
        /// Same buffering as Title, using m_content.
        /// </summary>
        public string Content
        {
            get
            {
                return m_tbxContent.Text;
            }
            set
            {
                if (m_tbxContent != null)
                {
                    m_tbxContent.Text = value;
                }
                else
                {
                    m_content = value;
                }
            }
        }

        /// <summary>
        /// Raised only by the Save button, which exists only when ReadOnly is false.
        /// </summary>
        public event ButtonClickedEventHandler SubmitButtonClicked;

        /// <summary>
        /// Forces the rows to exist by Load, so later page code can read Title and Content.
        /// </summary>
        void Page_Load(object sender, EventArgs e)
        {
            EnsureChildControls();
        }

        /// <summary>
        /// Builds the form directly, without calling the base implementation first.
        /// </summary>
        protected override void CreateChildControls()
        {
            InitNoteEntry();
        }

        /// <summary>
        /// Adds the subject row, the body row and, when editable, a button row spanning three
        /// columns, then adds the table to this control.
        /// </summary>
        void InitNoteEntry()
        {
            m_tblObject.Width = this.Width;
            m_tblObject.CssClass = "ice_details";

            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pCell.Controls.Add(new IceNetLabel(SR.Subscription_EmailSubject));
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                if (!ReadOnly)
                {
                    m_tbxTitle = new WebControls.TextBox();
                    ((WebControls.TextBox)m_tbxTitle).CssClass = "ice_input";
                    ((WebControls.TextBox)m_tbxTitle).Style["width"] = "40em";
                    pCell.Controls.Add((WebControls.TextBox)m_tbxTitle);
                }
                else
                {
                    // In read-only mode, encoding makes the stored subject appear as text instead
                    // of markup.
                    m_tbxTitle = new WebControls.Literal();
                    ((WebControls.Literal)m_tbxTitle).Mode = LiteralMode.Encode;
                    pCell.Controls.Add((WebControls.Literal)m_tbxTitle);
                }
                // Only non-null buffered values are applied, so an unset Title leaves the control
                // empty.
                if (m_title != null)
                {
                    m_tbxTitle.Text = m_title;
                }
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
                m_tblObject.Controls.Add(pRow);
            }
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                pCell.Controls.Add(new IceNetLabel(SR.Subscription_EmailContent));
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details";
                if (!ReadOnly)
                {
                    m_tbxContent = new WebControls.TextBox();
                    ((WebControls.TextBox)m_tbxContent).Rows = ContentTextBoxRows;
                    ((WebControls.TextBox)m_tbxContent).TextMode = TextBoxMode.MultiLine;
                    ((WebControls.TextBox)m_tbxContent).Style["width"] = "40em";
                    ((WebControls.TextBox)m_tbxContent).CssClass = "ice_input";
                    pCell.Controls.Add((WebControls.TextBox)m_tbxContent);
                }
                else
                {
                    m_tbxContent = new WebControls.Literal();
                    ((WebControls.Literal)m_tbxContent).Mode = LiteralMode.Encode;
                    pCell.Controls.Add((WebControls.Literal)m_tbxContent);
                }
                if (m_content != null)
                {
                    m_tbxContent.Text = m_content;
                }
                pRow.Controls.Add(pCell);
                pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pRow.Controls.Add(pCell);
                m_tblObject.Controls.Add(pRow);
            }
            if (!ReadOnly)
            {
                WebControls.TableRow pRow = new WebControls.TableRow();
                WebControls.TableCell pCell = new WebControls.TableCell();
                pCell.CssClass = "ice_details_lastcolumn";
                pCell.ColumnSpan = 3;
                WebControls.Button pButton = new WebControls.Button();
                // A null ButtonCaption falls back to the shared Save text.
                if (ButtonCaption == null)
                {
                    pButton.Text = WebTexts.Save;
                }
                else
                {
                    pButton.Text = ButtonCaption;
                }
                pButton.CssClass = "ice_input";
                pButton.Click += new EventHandler(Submit_Click);
                pCell.Controls.Add(pButton);
                pRow.Controls.Add(pCell);

                m_tblObject.Controls.Add(pRow);
            }
            Controls.Add(m_tblObject);
            return;
        }
        /// <summary>
        /// Does nothing when no handler is attached; validity is not checked here.
        /// </summary>
        void Submit_Click(object sender, EventArgs e)
        {
            if (SubmitButtonClicked != null)
            {
                SubmitButtonClicked(this, new ItemEventArgs());
            }
        }
    }
}
