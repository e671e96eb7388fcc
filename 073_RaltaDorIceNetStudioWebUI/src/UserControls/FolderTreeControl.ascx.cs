/*
 * Renders a folder's place in the tree as HTML table rows. It shows the path from the root down to
 * the current folder, the siblings of each folder on that path, and the children of the current
 * folder. Page_Load collects the ancestor chain, RenderFolders walks it recursively from the root,
 * and RenderFolder emits one indented row per folder, highlighting the current one. Without a
 * folder, a single external-storage placeholder row is shown instead.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;

using System;
using System.Collections;

using System.Web.UI;
using System.Web.UI.HtmlControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public class FolderTreeControl : BaseUserControl
	{
            /// <summary>
            /// Current folder, set through TheFolder before Load; null selects the placeholder row.
            /// </summary>
            protected IFolder m_pFolder = null;

            protected HtmlGenericControl htmlFolderHierarchy = null;


            //-------------------------------
            // METHODS
            //-------------------------------
            
            #region Web Form Designer generated code
            override protected void OnInit(EventArgs e)
            {
                Init += new System.EventHandler(this.Page_Init);
                this.Load += new System.EventHandler(this.Page_Load);

                base.OnInit(e);
            }
            #endregion


            private void Page_Init(object sender, System.EventArgs e)
            {
            }
            
            private void Page_Load(object sender, System.EventArgs e)
            {
                if(m_pFolder == null)
                {
                    // Depth 0 makes the spacer image 0 pixels wide.
                    int depth = 0;	// Don't show a nested folder notation

                    htmlFolderHierarchy.Controls.Add(new LiteralControl("    <table cellpadding='0' cellspacing='0'>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("      <tr>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("          <img src='images/1.gif' height='1' alt='' width='" + ( depth*15 ).ToString() + "'/>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("          <img src='images/folder_sqb.gif' alt=''/>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("          <span style='color:gray'>&nbsp;<b>SQLBridge</b> (External Storage)</span>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("      </tr>"));
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("    </table>"));
                }
                else
                {
                    // Array List
                    IFolder pParentFolder = m_pFolder;
                    // Filled from the current folder upward, so index 0 is the current folder and
                    // the last index is the root. For root R > A > B with B current, the list is
                    // [B, A, R].
                    ArrayList pFolderList = new ArrayList();
                    
                    while(pParentFolder.ParentFolder != null)
                    {
                        pFolderList.Add(pParentFolder);
                        pParentFolder = pParentFolder.ParentFolder;
                    }
                    // The loop stops at the root without adding it, so the root is added here and
                    // the list always holds at least one folder.
                    pFolderList.Add(pParentFolder);
                    
                    // Array List/Folders erzeugt, nun die Anzeige
                    if(pFolderList.Count >= 1)
                    {
                        htmlFolderHierarchy.Controls.Add(new LiteralControl("<table>"));
                        // Rendering starts at the root, which is the last index.
                        this.RenderFolders(pFolderList, (pFolderList.Count-1));
                        htmlFolderHierarchy.Controls.Add(new LiteralControl("</table>"));
                    }
                }
            }
            
            public IFolder TheFolder
            {
                get { return m_pFolder;}
                set { m_pFolder = value;}
            }

            /// <summary>
            /// Renders folderList[i] at depth Count-i-1, then each of its children. The child that
            /// is the next folder on the path, folderList[i-1], recurses with i-1; other children
            /// render at depth Count-i as plain rows. Tracing [B, A, R]: i=2 renders R at depth 0,
            /// and the recursion reaches A at 1 and B at 2, highlighted. At i=0 there is no next
            /// folder, so all of B's children render at depth 3.
            /// </summary>
            private void RenderFolders(ArrayList folderList, int i)
            {
                IFolder pFolder = (IFolder)folderList[i];
                IFolder pFolder2 = (i >= 1) ? (IFolder)folderList[(i-1)] : null;
                
                // Only the current folder is highlighted.
                if(pFolder == m_pFolder)
                {
                    RenderFolder(pFolder, (folderList.Count - i - 1), true);
                }
                else
                {
                    RenderFolder(pFolder, (folderList.Count - i - 1), false);
                }

                IFolder[] subFolders = pFolder.GetChildFolders();
                foreach(IFolder pFolder_3 in subFolders)
                {
                    if(pFolder_3 == pFolder2)
                    {
                        RenderFolders(folderList, (i-1));
                    }
                    else
                    {
                        RenderFolder(pFolder_3, (folderList.Count-i), false);
                    }
                }
            }

            /// <summary>
            /// Emits one table row holding a spacer 15 pixels wide per depth level, a folder icon
            /// (the open one when highlighted), and a link to the folder details page. The id is
            /// URL-encoded, the name is passed through Html, and the highlighted name is bold.
            /// </summary>
            private void RenderFolder(IFolder pFolder, int depth, Boolean highlight)
            {
                htmlFolderHierarchy.Controls.Add(new LiteralControl("<tr>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("  <td valign='middle'>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("    <table cellpadding='0' cellspacing='0'>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("      <tr>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("          <img src='images/1.gif' alt='' height='1' width='" + (depth * 15).ToString() + "'/>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("          <img alt='' src='images/" + (highlight ? "folderopen" : "folder") + ".gif'/>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        <td valign='middle'>"));
                if(highlight)
                {
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("&nbsp;<a href='folder_details.aspx?fid=" + System.Web.HttpUtility.UrlEncode(pFolder.Id) + "'><b>" + Html(pFolder.Name) + "</b></a>"));
                }
                else
                {
                    htmlFolderHierarchy.Controls.Add(new LiteralControl("&nbsp;<a href='folder_details.aspx?fid=" + System.Web.HttpUtility.UrlEncode(pFolder.Id) + "'>" + Html(pFolder.Name) + "</a>"));
                }
                htmlFolderHierarchy.Controls.Add(new LiteralControl("        </td>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("      </tr>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("    </table>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("  </td>"));
                htmlFolderHierarchy.Controls.Add(new LiteralControl("</tr>"));
            }
        }
}
