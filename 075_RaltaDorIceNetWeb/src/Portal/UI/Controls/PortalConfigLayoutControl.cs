/*
 * Lets a user reorder the portlets of one portal page in two list boxes, with Small portlets on
 * the left and Big ones on the right. CreateChildControls registers the embedded client script,
 * adds a hidden portletsids field, fills both lists from the page's portlets and adds a save
 * button. On Load the up, down and save buttons get client onclick handlers. On a postback the
 * comma-separated ids in portletsids are passed to OrderPortlets. The save button's server click
 * then raises SubmitButtonClicked and redirects.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.Resources;
using RaltaDor.IceNet.Web.UI;
using System;
using System.ComponentModel.Design;
using System.IO;
using System.Linq;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PortalConfigLayoutControl : IceNetWebControl, INamingContainer
    {
        /// <summary>
        /// Created in the constructor from Repository; it is used both to read the page's portlets
        /// and to store the new order.
        /// </summary>
        private PortalDatabase data;
        /// <summary>
        /// Left list, holding portlets configured as Small; its client ID is passed to the client
        /// move and submit functions.
        /// </summary>
        private ListBox MySelect;
        /// <summary>
        /// Right list, holding portlets configured as Big.
        /// </summary>
        private ListBox MySelect2;
        private ImageButton UpBtn;
        private ImageButton DownBtn;
        private ImageButton UpBtn2;
        private ImageButton DownBtn2;
		private Button SubmitBtn;
		/// <summary>
		/// Optional button from the hosting control. If it is set before Load, it gets the same
		/// client submit script as SubmitBtn.
		/// </summary>
		public Button ExtraSubmitLayoutButton = null;
        private const int ColumnCount = 5;

		/// <summary>
		/// Client handler built in Load that passes the hidden field, the form and both lists to
		/// doSubmit; it stays null until Load has run.
		/// </summary>
		public string OnClickJavaScript;

        /// <summary>
        /// Must be set before child controls are created, because both CreateChildControls and the
        /// postback save in Load read its Id.
        /// </summary>
        private PageInfo portletsPageInfo;
        public PageInfo PortletsPageInfo
        {
            get { return portletsPageInfo; }
            set { portletsPageInfo = value; }
        }

        /// <summary>
        /// Redirect target after saving; when it is null the control redirects back to the current
        /// raw URL.
        /// </summary>
        private string _BackUrl;
        public string BackUrl
        {
            get { return _BackUrl; }
            set { _BackUrl = value; }
        }

        public PortalConfigLayoutControl()
		{
			data = new PortalDatabase(Repository);

			this.Load += new EventHandler(PortalConfigLayoutControl_Load);
		}

		/// <summary>
		/// Private backing event: the public SubmitButtonClicked forwards add and remove to it, and
		/// SubmitBtn_Redirect raises it.
		/// </summary>
		private event ButtonClickedEventHandler SubmitButtonClickedEvent;
		public event ButtonClickedEventHandler SubmitButtonClicked
		{
			add { SubmitButtonClickedEvent += value; }
			remove { SubmitButtonClickedEvent -= value; }
		}

		private void PortalConfigLayoutControl_Load(object sender, EventArgs e)
		{
			// Load dereferences the list boxes and buttons, which only exist once
			// CreateChildControls has run; without this call they would still be null here.
			this.EnsureChildControls();
		
			// Each up or down button calls the client move function with its own list's client ID,
			// so reordering happens in the browser.
			DownBtn.Attributes.Add("onclick", "javascript:return moveDown(" + MySelect.ClientID + ")");
			UpBtn.Attributes.Add("onclick", "javascript:return moveUp(" + MySelect.ClientID + ")");
			DownBtn2.Attributes.Add("onclick", "javascript:return moveDown(" + MySelect2.ClientID + ")");
			UpBtn2.Attributes.Add("onclick", "javascript:return moveUp(" + MySelect2.ClientID + ")");

			// portletsids is passed as a bare name, which works because the hidden input is
			// written with that fixed id rather than a naming-container ID.
			OnClickJavaScript = "javascript:doSubmit(portletsids," + Page.Form.ClientID + "," + MySelect.ClientID + ","+ MySelect2.ClientID + ")";

			SubmitBtn.Attributes.Add("onclick", OnClickJavaScript);
			// Attached in Load rather than at creation; ASP.NET raises postback click events after
			// Load, so the handler still fires.
			SubmitBtn.Click += new EventHandler(SubmitBtn_Redirect);
			if (ExtraSubmitLayoutButton != null)
			{ 
				ExtraSubmitLayoutButton.Attributes.Add("onclick", OnClickJavaScript);
			}

			// The order is saved here in Load, before the click event is raised, so subscribers
			// and the redirect come after the store. A missing or empty field saves nothing.
			if (Page.IsPostBack)
			{
				string sIds = Page.Request["portletsids"];
				if (!string.IsNullOrEmpty(sIds))
				{
					string[] ids = new string[0];
					// Example: "12,7,3" becomes {"12","7","3"} and is handed to OrderPortlets in
					// that order; the ids are not trimmed or checked here.
					ids = sIds.Split(',');
					data.OrderPortlets(portletsPageInfo.Id, ids);
				}
			}
		}

		protected override void CreateChildControls()
        {
            string script = "RaltaDor.IceNet.Web.Portal.UI.Controls.PortalConfigLayoutControl_script.txt";
            // With a ScriptManager on the page, the embedded script is registered as a script
            // reference by resource name and assembly. Otherwise the resource text is read and
            // emitted as a client script block.
            if (ScriptManager.GetCurrent(this.Page) != null) 
			{ 
                RegisterScript(new ScriptReference(script, typeof(PortalConfigLayoutControl).Assembly.FullName));
            }
            else 
            {
				// The key replaces dots with underscores; the final true makes ASP.NET wrap the
				// text in script tags.
				using (StreamReader reader = new
					StreamReader(typeof(PortalConfigLayoutControl).Assembly.GetManifestResourceStream(script)))
					Page.ClientScript.RegisterClientScriptBlock(this.GetType(),
					script.Replace(".", "_") + "_client_script",
					reader.ReadToEnd(), true);
			}

			// Written as a literal so its id and name stay exactly portletsids. A server control
			// inside this naming container would get a prefixed ID.
			Controls.Add(new LiteralControl("<input type=\"hidden\" id=\"portletsids\" name=\"portletsids\" value=\"\">"));

			Table t = new Table();
            TableRow tr;
            TableCell td;

			tr = new TableRow();
            t.Controls.Add(tr);
            td = new TableCell();
            tr.Controls.Add(td);
            // Table_Left and Table_Right create MySelect and MySelect2, so they must run before
            // the loop below fills them.
            td.Controls.Add(Table_Left());

			td = new TableCell();
			tr.Controls.Add(td);
			td.Controls.Add(Table_Right());

			// Items keep the order in which GetPortletsByPage returns them.
			foreach (PortletInfo pi in data.GetPortletsByPage(portletsPageInfo.Id))
			{
				ConfigUiPortlet uiPortlet;
				// Portlets whose Name is not in PortletsDictionary are not listed. Of the listed
				// types only Big and Small are placed; any other type is skipped.
				if (RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.TryGetValue(pi.Name, out uiPortlet))
				{
					ListItem li = new ListItem(pi.DisplayName, pi.Id);
					switch (uiPortlet.PortletType)
					{
						case ConfigUiPortletType.Big:
							MySelect2.Items.Add(li);
							break;
						case ConfigUiPortletType.Small:
							MySelect.Items.Add(li);
							break;
					}
				}
			}

			this.Controls.Add(t);

			// Created after the table so it renders below it; its onclick and its Click handler
			// are attached in Load.
			SubmitBtn = new Button();
			SubmitBtn.Text = WebTexts.Save;
			SubmitBtn.CssClass = "ice_input";
			this.Controls.Add(SubmitBtn);
		}

		/// <summary>
		/// Builds the left column: MySelect in one cell, and up and down image buttons in a
		/// 30%-wide, middle-aligned cell, with images from embedded web resources.
		/// </summary>
		private Table Table_Left()
		{
			TableRow tr;
			TableCell td;

			MySelect = new ListBox();
			MySelect.CssClass = "ice_input";
			MySelect.ID = "mySelect";
			Table t = new Table();
			tr = new TableRow();
			t.Controls.Add(tr);
			td = new TableCell();
			tr.Controls.Add(td);
			td.Controls.Add(MySelect);

			td = new TableCell();
			td.VerticalAlign = VerticalAlign.Middle;
			td.Width = Unit.Percentage(30);
			tr.Controls.Add(td);
			UpBtn = new ImageButton();
			UpBtn.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigLayoutControl), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_up.png");
			td.Controls.Add(UpBtn);
			td.Controls.Add(new LiteralControl("<br/>"));
			DownBtn = new ImageButton();
			DownBtn.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigLayoutControl), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_down.png");
			td.Controls.Add(DownBtn);

			return t;
		}

		/// <summary>
		/// Mirror of Table_Left for MySelect2, UpBtn2 and DownBtn2; the ID mySelect2 keeps the two
		/// lists' client IDs distinct.
		/// </summary>
		private Table Table_Right()
		{
			TableRow tr;
			TableCell td;

			MySelect2 = new ListBox();
			MySelect2.CssClass = "ice_input";
			MySelect2.ID = "mySelect2";
			Table t = new Table();
			tr = new TableRow();
			t.Controls.Add(tr);
			td = new TableCell();
			tr.Controls.Add(td);
			td.Controls.Add(MySelect2);

			td = new TableCell();
			td.VerticalAlign = VerticalAlign.Middle;
			td.Width = Unit.Percentage(30);
			tr.Controls.Add(td);
			UpBtn2 = new ImageButton();
			UpBtn2.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigLayoutControl), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_up.png");
			td.Controls.Add(UpBtn2);
			td.Controls.Add(new LiteralControl("<br/>"));
			DownBtn2 = new ImageButton();
			DownBtn2.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(PortalConfigLayoutControl), "RaltaDor.IceNet.Web.Portal.UI.Images.layout_down.png");
			td.Controls.Add(DownBtn2);

			return t;
		}

		/// <summary>
		/// Raises SubmitButtonClicked before redirecting so that subscribers run first. The
		/// redirect reloads BackUrl or the same URL, which then shows the order stored in Load.
		/// </summary>
		private void SubmitBtn_Redirect(object sender, EventArgs e)
		{
			if (SubmitButtonClickedEvent != null)
			{
				SubmitButtonClickedEvent(this, new ItemEventArgs());
			}

			if (_BackUrl != null)
			{
				this.Page.Response.Redirect(_BackUrl);
			}
			else
			{
				this.Page.Response.Redirect(this.Page.Request.RawUrl);
			}
		}

		#region BtnEvenets

		/// <summary>
		/// Server-side counterparts of the client move buttons; each moves the selected item of one
		/// list by one position.
		/// </summary>
		public void SubmitBtn_Up(object sender, System.EventArgs e)
        {
            MoveUp(MySelect);
        }

        public void SubmitBtn_Down(object sender, System.EventArgs e)
        {
            MoveDown(MySelect);
        }

        public void SubmitBtn_Up2(object sender, System.EventArgs e)
        {
            MoveUp(MySelect2);
        }

        public void SubmitBtn_Down2(object sender, System.EventArgs e)
        {
            MoveDown(MySelect2);
        }


        /// <summary>
        /// Swaps the selected item with the next one by exchanging Text and Value, then moves the
        /// selection along. Example: A,B,C with index 0 selected becomes B,A,C with index 1
        /// selected. With no selection (-1), or with the last item selected, nothing changes.
        /// </summary>
        private void MoveDown(ListBox lb)
        {
            int i = lb.SelectedIndex;

            if (   lb.SelectedIndex >= 0
                && lb.SelectedIndex < lb.Items.Count - 1)
            {
                // zuerst Daten Indexveränderungswürdiger Items zwischen speichern

                string val = lb.Items[i].Value;
                string txt = lb.Items[i].Text;

                // hier erst den Wert mit seinem nachfolger an der stelle "i" tauschen 

                lb.Items[i].Text = lb.Items[i + 1].Text;
                lb.Items[i].Value = lb.Items[i + 1].Value;
                // Clearing Selected here before setting it on i+1 keeps two items from being
                // selected at once.
                lb.Items[i].Selected = false;

                // zum schluss den Wert des Listitems an der stelle "i" an die stelle "i+1"
                //  zuweisen 

                lb.Items[i + 1].Text = txt;
                lb.Items[i + 1].Value = val;

                lb.Items[i + 1].Selected = true;

            }

        }

        /// <summary>
        /// Same swap as MoveDown, but with the previous item; nothing happens when nothing is
        /// selected or when the first item is selected.
        /// </summary>
        private void MoveUp(ListBox lb)
        {
            int i = lb.SelectedIndex;

            if (   lb.SelectedIndex > 0
                && lb.SelectedIndex < lb.Items.Count)
            {
                // zuerst Daten Indexveränderungswürdiger Items zwischen speichern

                string val = lb.Items[i].Value;
                string txt = lb.Items[i].Text;

                lb.Items[i].Text = lb.Items[i - 1].Text;
                lb.Items[i].Value = lb.Items[i - 1].Value;
                lb.Items[i].Selected = false;

                lb.Items[i - 1].Text = txt;
                lb.Items[i - 1].Value = val;

                lb.Items[i - 1].Selected = true;

            }

        }
        #endregion
        #region BUTTONS
        /// <summary>
        /// Collects all ids of MySelect first, then those of MySelect2, and stores them. Example:
        /// left {a,b} and right {c} give [a,b,c].
        /// </summary>
        public void SubmitBtn_Click(object sender, System.EventArgs e)
        {
            string[] portletIds = new string[MySelect.Items.Count + MySelect2.Items.Count];
            for (int i = 0; i < MySelect.Items.Count; i++)
            {
                portletIds[i] = MySelect.Items[i].Value;
            }
            for (int i = 0; i < MySelect2.Items.Count; i++)
            {
                portletIds[i + MySelect.Items.Count] = MySelect2.Items[i].Value;
            }
            data.OrderPortlets(portletsPageInfo.Id, portletIds);
        }
        #endregion


    }
}
