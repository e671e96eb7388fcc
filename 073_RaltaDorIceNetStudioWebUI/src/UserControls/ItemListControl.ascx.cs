/*
 * Renders one pane of a two-pane folder browser as a table: an optional ".." row for the parent,
 * then the child folders, then the folder's objects, each row with a checkbox whose value tags it
 * as folder or object. Folder and OppositeFolder must be set before Load. Every folder link and
 * the expander link carry both panes' ids to commander.aspx, so moving in one pane keeps the other
 * pane in place. Page_Load sets the header links and calls RenderFolder, RenderObject and
 * RenderMoreExpander, which append rows to aspTable and collect the checkboxes. With no folder,
 * only a gray placeholder is shown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	#region Class ItemListControl

	public class ItemListControl : RaltaDor.IceNet.Studio.Web.UI.BaseUserControl
	{
        public IFolder Folder
        {
            get { return m_pFolder; }
            set { m_pFolder = value; }
        }

        /// <summary>
        /// Only its Id is read, in every folder link and in the expander link, so it must be
        /// non-null whenever Folder is set and at least one such row gets drawn.
        /// </summary>
        public IFolder OppositeFolder
        {
            get { return m_pOppositeFolder; }
            set { m_pOppositeFolder = value; }
        }

        /// <summary>
        /// Null until Page_Load runs with a non-null Folder, because the list is created there and
        /// nowhere else.
        /// </summary>
        public List<CheckBox> CheckBoxes
        {
            get { return m_ltCheckBoxes; }
        }

        /// <summary>
        /// Picks the query parameter for this pane's folder id from the lowercased enum name, so
        /// Left gives fid_left, and the other pane's id goes into fid_right.
        /// </summary>
        public ItemListSituation Situation = ItemListSituation.Left; 

        /// <summary>
        /// When true, GetObjects gets -1 instead of 101 and the loop below renders every returned
        /// object with no expander row.
        /// </summary>
        public bool More = false;

		protected IFolder m_pFolder;
		protected IFolder m_pOppositeFolder;
		private List<CheckBox> m_ltCheckBoxes;

		protected System.Web.UI.WebControls.PlaceHolder aspErrorMessage;
		protected System.Web.UI.WebControls.Label aspLabelName;
		protected System.Web.UI.WebControls.CheckBox aspCheckBoxSelectAll;
		protected System.Web.UI.WebControls.HyperLink aspLinkFolderDetails;
		protected System.Web.UI.WebControls.HyperLink aspLinkObjectCreate;
		protected System.Web.UI.WebControls.HyperLink aspLinkFolderCreate;
		protected System.Web.UI.WebControls.Table aspTable;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(this.Page_Init);
			this.Load += new System.EventHandler(this.Page_Load);
			base.OnInit(e);
		}
		private void Page_Init(object sender, System.EventArgs e)
		{
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// The method returns here before m_ltCheckBoxes is created, so CheckBoxes stays null
			// for this case.
			if (m_pFolder == null) {
				Table htmlTable1 = new Table();
				TableRow htmlRow1 = new TableRow();
				htmlTable1.Rows.Add(htmlRow1);
				
				TableCell htmlCell1;
				htmlRow1.Cells.Add(htmlCell1 = new TableCell());
				// The first cell stays empty so the icon lines up under the icon column, which is
				// the second cell of each row in RenderFolder.
				htmlRow1.Cells.Add(htmlCell1 = new TableCell());
				Image htmlImage1 = new Image();
				htmlImage1.ImageUrl = "~/images/folder_sqb.gif";
				htmlImage1.AlternateText = "Folder";
				htmlCell1.Controls.Add(htmlImage1);
				htmlRow1.Cells.Add(htmlCell1 = new TableCell());
				htmlCell1.Controls.Add(new LiteralControl("<span style='color:gray'>&nbsp;<b>SQLBridge</b> (External Storage)</span>"));

				aspErrorMessage.Controls.Add(htmlTable1);
				return;
			}

			// Must exist before any Render call, since each of them adds its row checkbox to this
			// list.
			m_ltCheckBoxes = new List<CheckBox>();

			IFolder pFolder = m_pFolder;

			ArrayList aPath = new ArrayList();
			aPath.Add(pFolder);

			aspLabelName.Text = Html(pFolder.Name);
			// Each row checkbox gets this.ID as its CssClass, the same value passed to the script
			// here, so that value links the select-all box to the row boxes of this pane.
			aspCheckBoxSelectAll.Attributes.Add("onclick", "return CheckAllBoxes('" + this.ID + "', checked);");
			aspLinkFolderDetails.NavigateUrl = "~/folder_details.aspx?fid=" + Url(m_pFolder.Id);
			aspLinkFolderCreate.NavigateUrl = "~/folder_create.aspx?fid=" + Url(m_pFolder.Id);
			aspLinkObjectCreate.NavigateUrl = "~/object_create.aspx?fid=" + Url(m_pFolder.Id);

			// The parent row is labelled ".." and drawn with the open-folder icon; a folder with
			// no parent gets no such row.
			if (pFolder == m_pFolder)	
				if(pFolder.ParentFolder != null)
					RenderFolder(pFolder.ParentFolder, "..", true);

			// Asking for 101 objects instead of 100 shows whether more exist: if 101 come back,
			// indexes 0 to 99 are drawn and index 100 becomes the expander, but if exactly 100
			// come back, there is no expander.
			int nLimit = this.More?-1:(100 + 1);
			IFolder[] aFolders = pFolder.GetChildFolders();
			IObject[] aObjects = pFolder.GetObjects(nLimit);

			// Child folders are never limited and always come before the objects.
			foreach (IFolder pChild in aFolders){
				RenderFolder(pChild, null, false);
			}
			for (int i = 0; i < aObjects.Length; i++) 
			{
				// With More false, only index 100 is swapped for the expander; for example, 101
				// objects give 100 object rows plus one "more" row.
				if (i != 100 || this.More)
					RenderObject(aObjects[i], false);
				else
					RenderMoreExpander();
			}
		}

		/// <summary>
		/// Adds a row with a checkbox, a folder icon link and a name link with a tooltip. A null or
		/// empty forceName falls back to the folder's own name.
		/// </summary>
		private void RenderFolder(IFolder pFolder, string forceName, bool highlight) 
		{
			string situation = this.Situation.ToString().ToLower();
			string queryIdName = "fid_" + situation;
			string oppQueryIdName = "fid_" + (this.Situation == ItemListSituation.Left?"right":"left");

			if (String.IsNullOrEmpty(forceName))
				forceName = pFolder.Name;

			TableRow htmlRow1 = new TableRow();
			aspTable.Rows.Add(htmlRow1);

			TableCell htmlCell3;
			htmlRow1.Cells.Add(htmlCell3 = new TableCell());
			CheckBox htmlCheckBox1 = new CheckBox();
			htmlCheckBox1.CssClass = this.ID;
			// The "f" prefix here and "o" in RenderObject tell folders from objects in posted
			// values, e.g. folder id 42 posts "f42".
			htmlCheckBox1.InputAttributes["value"] = "f" + pFolder.Id;
			m_ltCheckBoxes.Add(htmlCheckBox1);
			htmlCell3.Controls.Add(htmlCheckBox1);
			
			htmlRow1.Cells.Add(htmlCell3 = new TableCell());
			HyperLink htmlLinkF1 = new HyperLink();
			htmlLinkF1.NavigateUrl = "~/commander.aspx?" + queryIdName + "=" + Url(pFolder.Id) + "&" + oppQueryIdName + "=" + Url(m_pOppositeFolder.Id);
			htmlLinkF1.ImageUrl = "~/images/" + (highlight?"folderopen":"folder") + ".gif";
			htmlCell3.Controls.Add(htmlLinkF1);
			
			htmlRow1.Cells.Add(htmlCell3 = new TableCell());
			HyperLink htmlLinkF2 = new HyperLink();
			htmlLinkF2.NavigateUrl = "~/commander.aspx?" + queryIdName + "=" + Url(pFolder.Id) + "&" + oppQueryIdName + "=" + Url(m_pOppositeFolder.Id);
			htmlLinkF2.Text = Html(forceName);
			htmlCell3.Controls.Add(htmlLinkF2);

			// The tooltip goes into the same cell as the name link, after it.
			htmlCell3.Controls.Add(GetTooltip(pFolder));
		}
		/// <summary>
		/// Adds four cells: checkbox, icon link and name link to object_details.aspx, the tooltip
		/// after the name, and the object type's display name.
		/// </summary>
		private void RenderObject(IObject pObject, bool highlight) 
		{
			TableRow htmlRow2 = new TableRow();
			aspTable.Rows.Add(htmlRow2);
			TableCell htmlCell4;
			htmlRow2.Cells.Add(htmlCell4 = new TableCell());
			CheckBox htmlCheckBox2 = new CheckBox();
			htmlCheckBox2.CssClass = this.ID;
			htmlCheckBox2.InputAttributes["value"] = "o" + pObject.Id;
			m_ltCheckBoxes.Add(htmlCheckBox2);
			htmlCell4.Controls.Add(htmlCheckBox2);

			htmlRow2.Cells.Add(htmlCell4 = new TableCell());
			HyperLink htmlLinkO1 = new HyperLink();
			htmlLinkO1.NavigateUrl = "~/object_details.aspx?oid=" + Url(pObject.Id);
			htmlLinkO1.ImageUrl = "~/images/" + (highlight?"object_highlight":"object") + ".gif";
			htmlCell4.Controls.Add(htmlLinkO1);

			htmlRow2.Cells.Add(htmlCell4 = new TableCell());
			HyperLink htmlLinkO2 = new HyperLink();
			htmlLinkO2.NavigateUrl = "~/object_details.aspx?oid=" + Url(pObject.Id);
			htmlLinkO2.Text = Html(pObject.Name);
			htmlCell4.Controls.Add(htmlLinkO2);
			htmlCell4.Controls.Add(GetTooltip(pObject));

			htmlRow2.Cells.Add(htmlCell4 = new TableCell());
			Label htmlLabelT = new Label();
			htmlLabelT.Text = Html(pObject.ObjType.DisplayName);
			htmlCell4.Controls.Add(htmlLabelT);
		}

		/// <summary>
		/// Tooltip lines are Type, Description, Created and Changed, where each date is joined to
		/// its user with a space.
		/// </summary>
		private LiteralControl GetTooltip(IObject pObject) 
		{
			Dictionary<string, string> dcDescriptions = new Dictionary<string, string>();
			dcDescriptions.Add(WebTexts.Type, pObject.ObjType.DisplayName);
			dcDescriptions.Add(IceNetTexts.Description, pObject.Description);
			dcDescriptions.Add(IceNetTexts.Created, pObject.CreatedOn.ToString() + " " + pObject.CreatedBy);
			dcDescriptions.Add(IceNetTexts.Changed, pObject.ChangedOn.ToString() + " " + pObject.ChangedBy);
			return GetTooltip(dcDescriptions);
		}

		/// <summary>
		/// Same as the object tooltip but without a Type line.
		/// </summary>
		private LiteralControl GetTooltip(IFolder pFolder) 
		{
			Dictionary<string, string> dcDescriptions = new Dictionary<string, string>();
			dcDescriptions.Add(IceNetTexts.Description, pFolder.Description);
			dcDescriptions.Add(IceNetTexts.Created, pFolder.CreatedOn.ToString() + " " + pFolder.CreatedBy);
			dcDescriptions.Add(IceNetTexts.Changed, pFolder.ChangedOn.ToString() + " " + pFolder.ChangedBy);
			return GetTooltip(dcDescriptions);
		}

		/// <summary>
		/// Each entry becomes one line, "Key: Value", HTML-encoded as a whole, so only the div and
		/// br tags are raw markup.
		/// </summary>
		private LiteralControl GetTooltip(Dictionary<string, string> dcDescriptions) 
		{
			LiteralControl pLiteral = new LiteralControl("<div class='tooltip'>");
			foreach (KeyValuePair<string, string> pValue in dcDescriptions)
				pLiteral.Text += Html(pValue.Key + ": " + pValue.Value) + "<br/>";
			pLiteral.Text += "</div>";
			return pLiteral;
		}

		/// <summary>
		/// Drawn in place of the 101st object; the link sets more=1 and passes both panes' folder
		/// ids, so both panes keep their place.
		/// </summary>
		private void RenderMoreExpander() 
		{
			TableRow pRow = new TableRow();
			aspTable.Rows.Add(pRow);

			TableCell pCell;
			// This row has only two cells and the icon sits in the first column where checkboxes
			// go, so the expander row can never be selected.
			pRow.Cells.Add(pCell = new TableCell());
			Image htmlImage2 = new Image();
			htmlImage2.ImageUrl = "~/images/object.gif";
			htmlImage2.AlternateText = IceNet.Sdk.IceNetTexts.Object;
			pCell.Controls.Add(htmlImage2);

			pRow.Cells.Add(pCell = new TableCell());
			HyperLink htmlLink6 = new HyperLink();
			string oppQueryIdName = "fid_" + (this.Situation == ItemListSituation.Left?"right":"left");
			// Unlike folder links, this points at m_pFolder itself, so following it reloads the
			// same folder with more=1.
			htmlLink6.NavigateUrl = "~/commander.aspx?more=1&fid_" + this.Situation.ToString().ToLower() + "=" + Url(m_pFolder.Id) + "&" + oppQueryIdName + "=" + Url(m_pOppositeFolder.Id);
			htmlLink6.Text = WebTexts.More;
			pCell.Controls.Add(htmlLink6);
		}
	}

	#endregion
}
