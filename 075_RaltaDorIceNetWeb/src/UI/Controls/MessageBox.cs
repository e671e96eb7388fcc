/*
 * An ASP.NET server control that shows a titled message in a table with a chosen set of buttons
 * and raises ButtonClicked when one of them is pressed. Every constructor builds the four buttons
 * through InitializeComponents and passes them to a MessageBoxLocalization, which writes their
 * captions. CreateChildControls then adds to the table only the buttons that the Buttons value
 * asks for. A click goes through a private handler to OnButtonClicked, which calls the subscribers
 * with a MessageBoxResultEventArgs holding OK, Yes, No or Cancel.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.Utils;
namespace RaltaDor.IceNet.Web.UI.Controls
{
	public delegate void MessageBoxResultEventHandler(object sender, MessageBoxResultEventArgs e);
	public class MessageBox : System.Web.UI.Control, INamingContainer
	{
		private MessageBoxResultEventHandler mButtonClicked;
		public event MessageBoxResultEventHandler ButtonClicked {
			add {
                MessageBoxResultEventHandler current;MessageBoxResultEventHandler original;current = this.mButtonClicked;
				// Lock-free add: it combines the handler with a snapshot of the field and stores
				// the result only if the field still equals that snapshot, retrying when another
				// thread changed it in the meantime.
				do {original = current;MessageBoxResultEventHandler combined = (MessageBoxResultEventHandler)System.Delegate.Combine(original, value);current = System.Threading.Interlocked.CompareExchange<MessageBoxResultEventHandler>(ref this.mButtonClicked, combined, original);} while (current != (object)original);
			} remove {
                MessageBoxResultEventHandler current;MessageBoxResultEventHandler original;current = this.mButtonClicked;
				// Same compare-exchange loop as add, but it removes the handler from the snapshot
				// before swapping.
				do {original = current;MessageBoxResultEventHandler reduced = (MessageBoxResultEventHandler)System.Delegate.Remove(original, value);current = System.Threading.Interlocked.CompareExchange<MessageBoxResultEventHandler>(ref this.mButtonClicked, reduced, original);} while (current != (object)original);
			}
		}
		public MessageBox()
		{
			InitializeComponents();
		}
		public MessageBox(string pTitle, string pText)
		{
			InitializeComponents();
			mTitle = pTitle;
			mText = pText;
		}
		public MessageBox(string pTitle, string pText, MessageBoxButtons pButtons)
		{
			InitializeComponents();
			mTitle = pTitle;
			mText = pText;
			mButtons = pButtons;
		}
		protected override void OnInit(System.EventArgs pE)
		{
			base.OnInit(pE);
			Init += new System.EventHandler(RegisterControls);
		}
		/// <summary>
		/// Calls EnsureChildControls so the table and its buttons are built if they have not been
		/// built yet.
		/// </summary>
		private void RegisterControls(object pSender, System.EventArgs pE)
		{
			EnsureChildControls();
		}
		private string mTitle;
		public string Title
		{
			get { return mTitle; }
			set { mTitle = value; }
		}
		private string mText;
		public string Text
		{
			get { return mText; }
			set { mText = value; }
		}
		private bool mUseHtmlText = false;
		public bool UseHtmlText
		{
			get { return mUseHtmlText; }
			set { mUseHtmlText = value; }
		}
		private MessageBoxButtons mButtons;
		public MessageBoxButtons Buttons
		{
			get { return mButtons; }
			set { mButtons = value; }
		}
		private Button mButtonOk;
		private Button mButtonYes;
		private Button mButtonNo;
		private Button mButtonCancel;
		private MessageBoxLocalization mLocalization;
		public MessageBoxLocalization Localization
		{
			get { return mLocalization; }
		}
		private Unit mWidth;
		public Unit Width
		{
			get { return mWidth; }
			set { mWidth = value; }
		}
		/// <summary>
		/// Creates the buttons and wires their click handlers once per instance. The fixed IDs stay
		/// unique per message box because the control is an INamingContainer. The localization
		/// object is created last because it needs all four buttons to set their captions.
		/// </summary>
		protected void InitializeComponents()
		{
			mButtonOk = new Button();
			mButtonOk.CssClass = "ice_input";
			mButtonOk.Click += new System.EventHandler(ButtonOk_Click);
			mButtonOk.ID = "aspBtnOk";
			mButtonYes = new Button();
			mButtonYes.CssClass = "ice_input";
			mButtonYes.Click += new System.EventHandler(ButtonYes_Click);
			mButtonYes.ID = "aspBtnYes";
			mButtonNo = new Button();
			mButtonNo.CssClass = "ice_input";
			mButtonNo.Click += new System.EventHandler(ButtonNo_Click);
			mButtonNo.ID = "aspBtnNo";
			mButtonCancel = new Button();
			mButtonCancel.CssClass = "ice_input";
			mButtonCancel.Click += new System.EventHandler(ButtonCancel_Click);
			mButtonCancel.ID = "aspBtnCancel";
			mLocalization = new MessageBoxLocalization(mButtonOk, mButtonYes, mButtonNo, mButtonCancel);
		}
		protected override void CreateChildControls()
		{
			// A null Title or Text adds only a placeholder label and skips Controls.Clear. An
			// empty string passes this check and renders normally.
			if (Title == null || Text == null)
			{
				Label lbl = new Label();
				lbl.Text = StringUtils.Html("[Title and/or Text not set. Control cannot be initialized.]");
				Controls.Add(lbl);
			}
			else
			{
				Controls.Clear();
				Table tbl = new Table();
				// Width is copied to the table only when it has been set, so an unset Width leaves
				// the table's own width alone.
				if (Width != Unit.Empty)
				{
					tbl.Width = Width;
				}
				TableBuilder tb = new TableBuilder(tbl, "", TableBuilder.CssStyles.DataTable);
				tb.NewRow();
				TableHeaderCell header = tb.NewHeaderCell(Title);
				header.Style["text-align"] = "left";
				header.ID = "MessageBoxHeaderCell";
				tb.NewRow();
				// The conditional binds before the +. With UseHtmlText the raw Text is inserted
				// with no trailing breaks. Otherwise the text is encoded by StringUtils.Html and
				// followed by two line breaks.
				tb.NewCell().Controls.Add(new LiteralControl(UseHtmlText ? Text : StringUtils.Html(Text) + "<br /><br />"));
				tb.NewRow();
				TableCell buttonCell = tb.NewCell(TableBuilder.CellStyle.Button);
				buttonCell.Style["text-align"] = "justify";
                // The buttons are added in the fixed order OK, Yes, No, Cancel. For example,
                // YesNoCancel adds Yes, No and Cancel, while OKCancel adds OK and Cancel. A
                // Buttons value outside these four cases adds no buttons.
                if (Buttons == MessageBoxButtons.OK || Buttons == MessageBoxButtons.OKCancel)
				{
					buttonCell.Controls.Add(mButtonOk);
				}
				if (Buttons == MessageBoxButtons.YesNo || Buttons == MessageBoxButtons.YesNoCancel)
				{
					buttonCell.Controls.Add(mButtonYes);
				}
				if (Buttons == MessageBoxButtons.YesNo || Buttons == MessageBoxButtons.YesNoCancel)
				{
					buttonCell.Controls.Add(mButtonNo);
				}
				if (Buttons == MessageBoxButtons.OKCancel || Buttons == MessageBoxButtons.YesNoCancel)
				{
					buttonCell.Controls.Add(mButtonCancel);
				}
				Controls.Add(tbl);
			}
			base.CreateChildControls();
		}
		private void ButtonOk_Click(object pSender, System.EventArgs pE)
		{
			OnButtonClicked(MessageBoxResult.OK);
		}
		private void ButtonYes_Click(object pSender, System.EventArgs pE)
		{
			OnButtonClicked(MessageBoxResult.Yes);
		}
		private void ButtonNo_Click(object pSender, System.EventArgs pE)
		{
			OnButtonClicked(MessageBoxResult.No);
		}
		private void ButtonCancel_Click(object pSender, System.EventArgs pE)
		{
			OnButtonClicked(MessageBoxResult.Cancel);
		}
		/// <summary>
		/// Wraps the result in event args with this control as sender. It does nothing when there
		/// are no subscribers.
		/// </summary>
		private void OnButtonClicked(MessageBoxResult pResult)
		{
			if (mButtonClicked != null) {
				mButtonClicked(this, new MessageBoxResultEventArgs(pResult));
			}
		}
	}
	/// <summary>
	/// Holds one caption per button and pushes each new caption into its button. A null button only
	/// stores the text.
	/// </summary>
	public class MessageBoxLocalization
	{
		private Button mOKButton;
		private Button mYesButton;
		private Button mNoButton;
		private Button mCancelButton;
		private string mOKButtonText = WebTexts.OK;
		private string mYesButtonText = Sdk.IceNetTexts.Yes;
		private string mNoButtonText = Sdk.IceNetTexts.No;
		private string mCancelButtonText = WebTexts.Cancel;
		public MessageBoxLocalization(Button pOKButton, Button pYesButton, Button pNoButton, Button pCancelButton)
		{
			mOKButton = pOKButton;
			mYesButton = pYesButton;
			mNoButton = pNoButton;
			mCancelButton = pCancelButton;

			// Assigning through the setters rather than the fields writes the default captions
			// onto the buttons right away.
			OK = mOKButtonText;
			Yes = mYesButtonText;
			No = mNoButtonText;
			Cancel = mCancelButtonText;
		}
		public string OK
		{
			get { return mOKButtonText; }
			set {
				mOKButtonText = value;
				if (mOKButton != null)
				{
					mOKButton.Text = mOKButtonText;
				}
			}
		}
		public string Yes
		{
			get { return mYesButtonText; }
			set {
				mYesButtonText = value;
				if (mYesButton != null)
				{
					mYesButton.Text = mYesButtonText;
				}
			}
		}
		public string No
		{
			get { return mNoButtonText; }
			set {
				mNoButtonText = value;
				if (mNoButton != null)
				{
					// Uses value directly, which is the same string just stored in mNoButtonText.
					mNoButton.Text = value;
				}
			}
		}
		public string Cancel
		{
			get { return mCancelButtonText; }
			set {
				mCancelButtonText = value;
				if (mCancelButton != null)
				{
					mCancelButton.Text = value;
				}
			}
		}
	}
	/// <summary>
	/// Read-only event data that reports which button was pressed. It does not derive from
	/// EventArgs.
	/// </summary>
	public class MessageBoxResultEventArgs
	{
		private MessageBoxResult mResult;
		public MessageBoxResultEventArgs(MessageBoxResult pResult)
		{
			mResult = pResult;
		}
		public MessageBoxResult Result
		{
			get { return mResult; }
		}
	}
}
