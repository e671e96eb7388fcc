/*
 * Shows object search results in a read-only flat grid with the object type name, name and
 * description. Callers empty the grid with ClearResults and add rows with InsertResults, which
 * only appends. Each row's Tag holds the object's Id, and the tree field is public so outside code
 * can reach the rows. Row icons come from a shared image cache keyed by object type id, which
 * GetImageIndex fills from the service when an id is missing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;

using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Search
{
	/// <summary>
	/// Daliy pro prohledani podle atributu
	/// </summary>
	public class ObjectSearchResultControl : UserControl
	{
        /// <summary>
        /// Used only to fetch row icons that are not yet in the shared image cache.
        /// </summary>
        private IDataService m_pService;

        /** \brief Strom
        */
        public TreeList m_pTree;
        /** \brief Sloupec pro typ objektu 
        */
        private TreeListColumn m_pColumnObjTypeName;
        /** \brief Sloupec pro jmeno objektu 
        */
        private TreeListColumn m_pColumnObjectName;
        /** \brief Sloupec pro description 
        */
        private TreeListColumn m_pColumnObjectDescription;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// konstruktor, kdy se predava parametr, ktery je typu IDataService
        /// </summary>
        public ObjectSearchResultControl(IDataService pService)
		{
            m_pService = pService;

            InitializeComponent();
            InitializeTreeControl();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

            base.Dispose(disposing);
		}

		#region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // ObjectSearchResultControl
            // 
            this.Name = "ObjectSearchResultControl";
            this.Load += new System.EventHandler(this.ObjectSearchResultControl_Load);
            this.ResumeLayout(false);

        }

        #endregion

        #region Inicializace tree control

        /// <summary>
        /// Uses single selection and shows no root lines or indicator. The three columns are added
        /// in the same order as the data arrays built in InsertResults.
        /// </summary>
        private void InitializeTreeControl()
        {
            m_pTree = TreeCreator.CreateTree();
            m_pColumnObjTypeName = new TreeListColumn();
            m_pColumnObjectName = new TreeListColumn();
            m_pColumnObjectDescription = new TreeListColumn();

            m_pTree.OptionsSelection.MultiSelect = false;
            m_pTree.Dock = DockStyle.Fill;
            TreeListOptionsView options = m_pTree.OptionsView;
            options.ShowRoot = false;
            options.ShowIndicator = false;

            m_pColumnObjTypeName.Caption = L10n("General.ObjectType");
            m_pColumnObjTypeName.VisibleIndex = 0;
            m_pColumnObjectName.Caption = L10n("General.Object");
            m_pColumnObjectName.VisibleIndex = 1;
            m_pColumnObjectDescription.Caption = L10n("General.Description");
            m_pColumnObjectDescription.VisibleIndex = 2;

            m_pTree.Columns.AddRange(new TreeListColumn[] { m_pColumnObjTypeName, m_pColumnObjectName, m_pColumnObjectDescription });

            // Event handlery.
            m_pTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(Tree_ShowingEditor);

            Controls.Add(m_pTree);

            // Zednrovani image listu
            m_pTree.SelectImageList = CImageHelper.ImageList;
        }

        #endregion

        #region Jazyková podpora na runtime

        /// <summary>
        /// Lokalizace textu.
        /// </summary>
        private void LocalizeControl()
        {
        }

        #endregion

        #region Události

        /// <summary>
        /// Ošetřuje událost ShowingEditor tree controlu.
        /// </summary>
        /// <param name="sender">Tree control který nastal událost.</param>
        /// <param name="e">Objekt obsahující data události.</param>
        private void Tree_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Every edit attempt is cancelled, so all cells are read-only.
            e.Cancel = true;
        }

        #endregion

        #region Metody

        /// <summary>
        /// Odstrani vsechny vysledky.
        /// </summary>
        public void ClearResults()
        {
            m_pTree.Nodes.Clear();
        }

        /// <summary>
        /// Vlozi vyledky.
        /// </summary>
        public void InsertResults(ObjectInfo[] aObjects)
        {
            // Appends after any existing rows, so ClearResults must be called first to replace
            // them. An empty array adds nothing.
            foreach (ObjectInfo sObject in aObjects)
            {
                object[] oData = new object[3];
                oData[0] = sObject.ObjTypeName;
                oData[1] = sObject.Name;
                oData[2] = sObject.Description;

                TreeListNode pNode = m_pTree.AppendNode(oData, null);
                // The icon is chosen by object type id; the second call finds the image that the
                // first call already cached.
                pNode.ImageIndex = GetImageIndex(sObject.ObjTypeId);
                pNode.SelectImageIndex = GetImageIndex(sObject.ObjTypeId);
                // Only the object Id is kept on the row, not the whole ObjectInfo.
                pNode.Tag = sObject.Id;
            }
        }

        /// <summary>
        /// Vraci lokalizovany retezec pro klic.
        /// </summary>
        /// <param name="textId">Klic (id).</param>
        /// <returns>Lokalizovany retezec.</returns>
        private string L10n(string textId)
        {
            return CL10nHelper.L10n(textId);
        }

        /// <summary>
        /// Returns the cached index for imageId. When that lookup throws, the image is fetched from
        /// the service, added to the cache and looked up again. If fetching or adding also throws,
        /// the index of the 'System-Object' image is returned, and nothing is cached, so a failed
        /// id is tried again on its next call.
        /// </summary>
        public int GetImageIndex(string imageId)
        {
            try
            {
                return CImageHelper.GetIndex(imageId);
            }
            catch
            {
                try
                {
                    Image pImage;
                    m_pService.ServiceGetImage(imageId, out pImage);
                    CImageHelper.AddImage(imageId, pImage);
                    return CImageHelper.GetIndex(imageId);
                }
                catch
                {
                    return CImageHelper.GetIndex("System-Object");
                }
            }
        }

        #endregion

        private void ObjectSearchResultControl_Load(object sender, EventArgs e)
        {
            // Styling is applied on Load, once the tree is already among Controls.
            StyleExtender.ApplyStyle(this);
        }
	}
}
