/*
 * Builds a folder tree around one folder. CreateChildControls walks from Folder up through its
 * parents to ExpectedRootFolder, or to a folder with Id "0". It then renders downward from the top
 * of that path. At each level it shows the folder and all of its children, and it descends only
 * into the child that lies on the path. Each node gets a placeholder keyed by folder Id, so a
 * child's controls are nested inside its parent's node. Display lets handlers change or cancel a
 * node before it is built. When PopupMenuManager is set, every node link gets a context menu whose
 * commands surface through PopupMenuCommandExecute.
 */
using System;
using System.Collections.Generic;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Ajax.UI.Extenders;
using System.Collections;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  public class FolderTreeWithContextMenuControl : IceNetWebControl
  {

    /// <summary>
    /// The folder to show. CreateChildControls throws if it is null, and its node is the one drawn
    /// with the open-folder icon.
    /// </summary>
    protected IFolder m_pFolder;
    /// <summary>
    /// Stops the upward walk when a folder with this Id is reached. When it is null, the walk runs
    /// until a folder with Id "0".
    /// </summary>
    protected IFolder m_pExpectedRootFolder;
    /// <summary>
    /// Format string whose {0} receives the URL-encoded folder Id. When it is null, every node gets
    /// an empty URL.
    /// </summary>
    protected string m_urlFormatString;

    /// <summary>
    /// Maps a folder Id to the placeholder inside that folder's node where its child nodes go. It
    /// is recreated on each CreateChildControls.
    /// </summary>
    private Dictionary<string, PlaceHolder> pPlaceHolders;

    public FolderTreePopupMenuBuilder PopupMenuManager;

    public event FolderTreePopupMenuCommandEventHandler PopupMenuCommandExecute;

    /// <summary>
    /// Relays a command from any node's extender to subscribers. It passes the extender's ArgValue
    /// (the folder Id) and the command, and does nothing when there are none.
    /// </summary>
    private void OnPopupMenuCommandExecute(object sender, PopupMenuCommandEventArgs e) {
      if (PopupMenuCommandExecute != null) {
        FolderTreePopupMenuCommandEventArgs pFolderTreePopupMenuCommandEventArgs = new FolderTreePopupMenuCommandEventArgs(e.ArgValue, e.Command);
        PopupMenuCommandExecute(this, pFolderTreePopupMenuCommandEventArgs);
      }
    }


    /// <summary>
    /// One popup panel shared by every node's PopupMenuExtender, which refers to it by ClientID.
    /// </summary>
    public Control m_pPopupControl = null;


    public FolderTreeWithContextMenuControl() {
      this.Load += new EventHandler(Page_Load);
    }



    protected void Page_Load(object sender, EventArgs e)
    {
      EnsureChildControls();
    }

    /// <summary>
    /// Raised once per node before its controls are built; a handler may alter the arguments or set
    /// Cancel.
    /// </summary>
    public event RaltaDor.IceNet.Web.UI.Controls.FolderTreeDisplayEventHandler Display;

    public IFolder Folder
    {
      get { return m_pFolder; }
      set { m_pFolder = value; }
    }


    public IFolder ExpectedRootFolder
    {
      get { return m_pExpectedRootFolder; }
      set { m_pExpectedRootFolder = value; }
    }

    public string UrlFormatString
    {
      get { return m_urlFormatString; }
      set { m_urlFormatString = value; }
    }

    /// <summary>
    /// Create Controls
    /// </summary>
    protected override void CreateChildControls()
    {
      base.CreateChildControls();

      if (m_pFolder == null)
      {
        throw new ApplicationException("FolderTreeControl error: Folder property not initialized");
      }

      m_pPopupControl = PopupMenuExtender.BuildEmptyPopup();
      m_pPopupControl.Controls.Add(new LiteralControl("Hallo"));
      this.Controls.Add(m_pPopupControl);

      pPlaceHolders = new Dictionary<string, PlaceHolder>();

      ArrayList pFolders = new ArrayList();
      IFolder pFolder = m_pFolder;
      // For example, with Folder C, whose parent B has parent A with Id "0", the loop adds C and B
      // and stops at A. A is then appended, giving [C, B, A].
      while ((m_pExpectedRootFolder == null || pFolder.Id != m_pExpectedRootFolder.Id) && pFolder.Id != "0")
      {
        pFolders.Add(pFolder);

        pFolder = pFolder.ParentFolder;
      }
      pFolders.Add(pFolder);

      string openFolerImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.folderopen.gif");
      string folerImageUrl = this.Page.ClientScript.GetWebResourceUrl(typeof(IceNetWebControl), "RaltaDor.IceNet.Web.UI.Images.folder.gif");

      // Rendering starts at index Count - 2, so the top folder of the path is not drawn itself. In
      // the example that is B, the child of A. A list of one means Folder itself is the top.
      if (pFolders.Count >= 2)
      {
        CreateControls(pFolders, pFolders.Count - 2, openFolerImageUrl, folerImageUrl);
      }
      else
      {
        // ROOT FOLDER
        PlaceHolder pSubnodesPlaceHolder;
        // The top-level case gets a single "(Root Level)" node with no link. Its subnode
        // placeholder is not used.
        WebControl pFolderControls = CreateControls(openFolerImageUrl, "(Root Level)", null, out pSubnodesPlaceHolder);
        this.Controls.Add(pFolderControls);
      }
    }

    /// <summary>
    /// Returns a div holding a one-row table: an icon cell, then a text cell with the link. Below
    /// the table comes the placeholder for child nodes, returned through the out parameter. The
    /// element IDs are built as "tc_" and "l_" plus FolderId, so folder Ids should be unique within
    /// one tree.
    /// </summary>
    protected virtual WebControl CreateControls(RaltaDor.IceNet.Web.UI.Controls.FolderTreeDisplayEventArgs pFolderTreeDisplayEventArgs, out PlaceHolder pSubnodesPlaceHolder)
    {
      string href = pFolderTreeDisplayEventArgs.LinkEnabled ? pFolderTreeDisplayEventArgs.NavigateUrl : null;

      string imageUrl = pFolderTreeDisplayEventArgs.ImageUrl;
      string text = pFolderTreeDisplayEventArgs.Text;

      /* --------------------------------------> HTML <--------------------------------------
      <div class="ice_foldertree">
        <table class="ice_foldertree">
          <tr>
            <td class="ice_foldertree">
              <img class="ice_icon" src="'" + imageUrl + "'" />
            </td>
            <td class="ice_foldertree">
              [if href != null]
              <a href="'" + href + "'">
                text
              </a>
              [else]
                text
              [endif]
            </td>
          </tr>
        </table>
      </div>
      ------------------------------------------------------------------------------------*/
      WebControl pControl = new WebControl(HtmlTextWriterTag.Div);
      {
        pControl.Attributes["class"] = "ice_foldertree";

        IceNetTable pTable = new IceNetTable("ice_foldertree");
        pTable.ID = "tc_" + pFolderTreeDisplayEventArgs.FolderId;
        pControl.Controls.Add(pTable);

        TableRow pTableRow = new TableRow();
        pTable.Rows.Add(pTableRow);

        IceNetTableCell pImageTableCell = new IceNetTableCell("ice_foldertree");
        pTableRow.Cells.Add(pImageTableCell);

        IceNetImage pIceNetImage = new IceNetImage(imageUrl);
        pIceNetImage.CssClass = "ice_icon";
        pImageTableCell.Controls.Add(pIceNetImage);

        IceNetTableCell pTextTableCell = new IceNetTableCell("ice_foldertree");
        pTableRow.Cells.Add(pTextTableCell);

        HyperLink pHyperLink;
        if (href != null)
        {
          pHyperLink = new IceNetHyperLink(href, text);
        }
        else
        {
          // With linking disabled, a HyperLink without a URL still carries the ID, name and
          // context-menu wiring below.
          pHyperLink = new HyperLink() { Text = HttpUtility.HtmlEncode(text) };
        }
        pHyperLink.ID = "l_" + pFolderTreeDisplayEventArgs.FolderId;
        pHyperLink.Attributes.Add("name", pFolderTreeDisplayEventArgs.FolderId);
        // Suppresses the browser's own context menu on the link.
        pHyperLink.Attributes["oncontextmenu"] = "return false;";
        pTextTableCell.Controls.Add(pHyperLink);

        // Each extender targets this node's link, opens the shared popup panel, and sends the
        // folder Id as ArgValue with each command.
        if (PopupMenuManager != null)
        {
          PopupMenuExtender pContextMenuExtender = new PopupMenuExtender();
          pContextMenuExtender.TargetControlID = pHyperLink.ClientID;
          pContextMenuExtender.PopupMenuManagerIdentifier = PopupMenuManager.GetResponsBuilderIdentifier();
          pContextMenuExtender.PopupPanelId = m_pPopupControl.ClientID;
          pContextMenuExtender.ArgValue = pFolderTreeDisplayEventArgs.FolderId;
          pContextMenuExtender.PopupMenuCommand += OnPopupMenuCommandExecute;

          pTextTableCell.Controls.Add(pContextMenuExtender);
        }

        pSubnodesPlaceHolder = new PlaceHolder();
        pControl.Controls.Add(pSubnodesPlaceHolder);
      }

      return pControl;
    }

    /// <summary>
    /// Used only for the top-level node. It sets no element IDs and attaches no context menu. When
    /// href is null, the text is placed directly in the cell's Text instead of in a link.
    /// </summary>
    protected virtual WebControl CreateControls(string imageUrl, string text, string href, out PlaceHolder pSubnodesPlaceHolder)
    {
      /* --------------------------------------> HTML <--------------------------------------
      <div class="ice_foldertree">
        <table class="ice_foldertree">
          <tr>
            <td class="ice_foldertree">
              <img class="ice_icon" src="'" + imageUrl + "'" />
            </td>
            <td class="ice_foldertree">
              [if href != null]
              <a href="'" + href + "'">
                text
              </a>
              [else]
                text
              [endif]
            </td>
          </tr>
        </table>
      </div>
      ------------------------------------------------------------------------------------*/
      WebControl pControl = new WebControl(HtmlTextWriterTag.Div);
      {
        pControl.Attributes["class"] = "ice_foldertree";

        IceNetTable pTable = new IceNetTable("ice_foldertree");
        pControl.Controls.Add(pTable);

        TableRow pTableRow = new TableRow();
        pTable.Rows.Add(pTableRow);

        IceNetTableCell pImageTableCell = new IceNetTableCell("ice_foldertree");
        pTableRow.Cells.Add(pImageTableCell);

        IceNetImage pIceNetImage = new IceNetImage(imageUrl);
        pIceNetImage.CssClass = "ice_icon";
        pImageTableCell.Controls.Add(pIceNetImage);

        IceNetTableCell pTextTableCell = new IceNetTableCell("ice_foldertree");
        pTableRow.Cells.Add(pTextTableCell);

        if (href != null)
        {
          IceNetHyperLink pHyperLink = new IceNetHyperLink(href, text);
          pTextTableCell.Controls.Add(pHyperLink);
        }
        else
        {
          pTextTableCell.Text = text;
        }

        pSubnodesPlaceHolder = new PlaceHolder();
        pControl.Controls.Add(pSubnodesPlaceHolder);
      }

      return pControl;
    }

    /// <summary>
    /// i indexes pFolders, which runs from Folder (index 0) upward. Index i - 1 is the next folder
    /// down the path, so at i = 0 every child becomes a plain node. Both this comparison and the
    /// one against Folder use == on the interface type, which is reference equality. Descent
    /// therefore happens only when GetChildFolders returns the same object that is in pFolders.
    /// </summary>
    private void CreateControls(ArrayList pFolders, int i, string openFolerImageUrl, string folerImageUrl) {
      IFolder pFolder = (IFolder)pFolders[i];
      IFolder pPreviousFolder = i >= 1 ? (IFolder)pFolders[i - 1] : null;

      // FOLDER HODE
      if (pFolder == m_pFolder)
      {
        CreateFolderNode(pFolder, openFolerImageUrl);
      }
      else
      {
        CreateFolderNode(pFolder, folerImageUrl);
      }

      foreach (IFolder pSubFolder in pFolder.GetChildFolders())
      {
        if (pSubFolder == pPreviousFolder)
          CreateControls(pFolders, i - 1, openFolerImageUrl, folerImageUrl);
        else
          CreateFolderNode(pSubFolder, folerImageUrl);
      }
    }

    /// <summary>
    /// Arguments carry the Id, whether this is Folder (compared by Id), the name, the icon, linking
    /// enabled, and the formatted URL.
    /// </summary>
    private void CreateFolderNode(IFolder pFolder, string imageUrl)
    {
      FolderTreeDisplayEventArgs pFolderTreeDisplayEventArgs = new FolderTreeDisplayEventArgs(
        pFolder.Id,
        pFolder.Id == m_pFolder.Id,
        pFolder.Name,
        imageUrl,
        true,
        m_urlFormatString != null ? string.Format(m_urlFormatString, HttpUtility.UrlEncode(pFolder.Id)) : ""
        );

      if (Display != null)
      {
        Display(this, pFolderTreeDisplayEventArgs);
      }

      // A cancelled folder registers no placeholder, so its child nodes end up at the top level of
      // this control instead of nested.
      if (pFolderTreeDisplayEventArgs.Cancel)
        return;

      PlaceHolder pSubnodesPlaceHolder;
      WebControl pFolderControls = CreateControls(pFolderTreeDisplayEventArgs, out pSubnodesPlaceHolder );

      // Registered before attaching, so this folder's children, which are always built after it,
      // find it.
      pPlaceHolders[pFolder.Id] = pSubnodesPlaceHolder;

      // The first node drawn has a parent (the top of the path) with no placeholder, so it goes
      // directly into this control.
      if (pFolder.ParentFolder != null && pPlaceHolders.ContainsKey(pFolder.ParentFolder.Id))
      {
        pPlaceHolders[pFolder.ParentFolder.Id].Controls.Add(pFolderControls);
      }
      else
      {
        this.Controls.Add(pFolderControls);
      }
    }
  }
}
