/*
 * Shows the annotation objects of one package in a tree and lets the user create or delete them,
 * either through the two links or by dropping an object type onto the tree. UpdateContent reads
 * the annotations from the data service, reloads the tree and then records the height the content
 * needs. Creating by link, creating by drop and the drop path all reopen AnnotationCreateDialog
 * and call UpdateContent only when the dialog returns OK. Deleting is handed to AnnotationObjectUI
 * together with the tree, this control and the service. The tree, the drag handlers and
 * annotationUi are set up only by the constructor that takes a service.
 */
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Annotation;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.DragDrop;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
    /// <summary>
    /// Enthaelt alle direkten PackageAnnotationObjects
    /// Die direkten Kinder einer Package sind nur die PackageAnnotationObjects, die nicht weiter bearbeitet werden.
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.Package, Collapsed = true, Caching = true, MaximumHeight = 300, Priority = 5)]
    public class PackageAnnotationObjects : ContentBase, IContent
    {
        // ReSharper disable once InconsistentNaming
        private PackageAnnotationObjectsTreeControl m_pTreeAnnotations;
        /// <summary>
        /// Helper for deleting annotations; created with this control as owner and the same
        /// service, so the delete action works against the same data source as the tree.
        /// </summary>
        private readonly AnnotationObjectUI annotationUi;
        private IContainer components;
        private Panel m_pPanelPackageAnnotationObjects;
        private LinkLabel linkLabelDelete;
        private LinkLabel linkLabelCreate;
        /// <summary>
        /// Stays at -1 until UpdateContent succeeds; HeightRequired returns this value, so callers
        /// see -1 before the first successful load.
        /// </summary>
        private int m_heightRequired = -1;


        /// <summary>
        /// Konstruktor.
        /// Bindet die Inhalte an Kontrollelemente.
        /// </summary>
        /// <param name="pService"></param>
        /// <param name="packageId"></param>
        /// <param name="itemType"></param>
        public PackageAnnotationObjects(IDataService pService, string packageId, ItemType itemType) : base(pService, packageId, itemType)
        {
            // Must run first: the panel that the tree is sized to and added to only exists after
            // InitializeComponent.
            InitializeComponent();
            Dock = DockStyle.Fill;
            // The tree gets the MaximumHeight value from GetAttributes and starts with the panel's
            // size before it is placed inside the panel.
            this.m_pTreeAnnotations = new PackageAnnotationObjectsTreeControl(this.Service, this.GetAttributes(itemType).MaximumHeight);
            this.m_pTreeAnnotations.Size = this.m_pPanelPackageAnnotationObjects.Size;
            this.m_pPanelPackageAnnotationObjects.Controls.Add(this.m_pTreeAnnotations);
            // Both the node and the empty-space variants of DragOver and DragDrop are wired, so a
            // drop is handled whether or not it lands on a tree node.
            CTreeEventManager eventManager = new CTreeEventManager(this.m_pTreeAnnotations);
            eventManager.DragOver += new TreeNodeDragEventHandler(this.Tree_DragOver);
            eventManager.DragOverEmptySpace += new TreeNodeDragEventHandler(this.Tree_DragOver);
            eventManager.DragDrop += new TreeNodeDragEventHandler(this.Tree_DragDrop);
            eventManager.DragDropEmptySpace += new TreeNodeDragEventHandler(this.Tree_DragDrop);
            annotationUi = new AnnotationObjectUI
                 {
                     Owner = this,
                     Service = this.Service,
                 };
        }

        /// <summary>
        /// IceNet-Designer benoetigt eine Instanz.
        /// Die Methode wird aufgerufen, wenn kein Designer vorhanden ist!
        /// </summary>
        public PackageAnnotationObjects()
        {
            // Builds only the designer controls; the tree, the drag handlers and annotationUi are
            // not created on this path.
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// Gibt die benötigte Höhe zurück.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                return m_heightRequired;
            }
        }

        #endregion

        #region IContent members

        public string Title
        {
            get
            {
                return CL10nHelper.L10n("ItemDetails.PackageAnnotationObjects");
            }
        }

        /// <summary>
        /// Returns true only when the service call and DisplayAnnotations both succeed; a false
        /// result from either, or any exception, gives false.
        /// </summary>
        public bool UpdateContent()
        {        
            try
            {
                this.SuspendLayout();

                AnnotationInfo[] annotationObjects;
                if (!Service.PackageGetAnnotationObjects(ItemId, out annotationObjects))
                {
                    return false;
                }      
          
                //Annotationen im Baum anzeigen          
                this.m_pTreeAnnotations.BeginUnboundLoad();
                // Clearing inside Begin/EndUnboundLoad empties the tree before DisplayAnnotations
                // adds the fresh set, so repeated calls after create or delete do not stack old
                // nodes.
                this.m_pTreeAnnotations.ClearNodes();
                this.m_pTreeAnnotations.EndUnboundLoad();
               
                if (!this.m_pTreeAnnotations.DisplayAnnotations(annotationObjects))
                {
                    return false;
                }

                // The control's height plus whatever the tree grew beyond the panel; with the
                // designer sizes (control 102, panel 71) and a tree 150 high, 102 + 150 - 71 =
                // 181.
                m_heightRequired = Height + m_pTreeAnnotations.Height - m_pPanelPackageAnnotationObjects.Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                // Runs on every exit, including the early returns and the swallowed exception, so
                // layout is never left suspended.
                this.ResumeLayout();
            }
            return false;
        }

        #endregion

        #region Event-Handler

        private void linkLabelCreate_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The dialog is opened for this package with AnnotationTargetType.ObjType and no
            // preselected object type.
            AnnotationCreateDialog annotationCreateDialog = new AnnotationCreateDialog(this.Service, this.ItemId, null, AnnotationTargetType.ObjType);

            if (annotationCreateDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            // Reloads the tree only after a confirmed dialog; Cancel leaves the displayed list as
            // it is.
            UpdateContent();
        }

        private void linkLabelDelete_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Passes the tree so AnnotationObjectUI can work on its nodes, and this control as
            // owner.
            annotationUi.DeleteAnnotations(m_pTreeAnnotations, this, this.Service);
        }
       
        /// <summary>
        /// EventHandler für das Verschieben des "Drag and Drop" Elementes
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Tree_DragOver(object sender, TreeNodeDragEventArgs e) => e.Effect = DragDropEffects.All;
       
        /// <summary>
        /// Accepts only a single dragged item of ItemType.ObjectType; a missing payload or any
        /// other item type is ignored without feedback.
        /// </summary>
        private void Tree_DragDrop(object sender, TreeNodeDragEventArgs e)
        {
            CDragSingleItemData singleItemData = (CDragSingleItemData)e.Data.GetData(typeof(CDragSingleItemData));
            if (singleItemData == null || singleItemData.ItemType != ItemType.ObjectType)
            {
                return;
            }

            // The payload's ItemStructure is cast directly to ObjectTypeInfo and handed on to open
            // the create dialog.
            ObjectTypeInfo objectTypeInfo = (ObjectTypeInfo)singleItemData.ItemStructure;
            UserActionDragDrop(objectTypeInfo);
        }

        /// <summary>
        /// UserAction Drag and Drop
        /// </summary>
        /// <param name="sObjTypeInfo"></param>
        private void UserActionDragDrop(ObjectTypeInfo sObjTypeInfo)
        {
            try
            {
                // Unlike the Create link, this dialog targets AnnotationTargetType.ObjectType and
                // comes with the dropped object type already set.
                var annotationCreateDialog = new AnnotationCreateDialog(Service, ItemId, null, AnnotationTargetType.ObjectType)
                                                 {
                                                     AnnotationObjType = sObjTypeInfo
                                                 };

                if (annotationCreateDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                UpdateContent();
            }
            catch (Exception ex)
            {
                // Any exception while creating is shown as a localized error text followed by the
                // exception message.
                MessageBox.Show(CL10nHelper.L10n("ErrorMsg.CannotCreateAnnotation") + ": " + ex.Message, CL10nHelper.L10n("General.Error"));
                return;
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            // components is only disposed when it was assigned; InitializeComponent here does not
            // assign it.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is anchored on all sides so it resizes with the control, while both links are
        /// anchored bottom-right and stay below it; their texts are fixed strings.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelPackageAnnotationObjects = new Panel();
            this.linkLabelDelete = new LinkLabel();
            this.linkLabelCreate = new LinkLabel();
            this.SuspendLayout();
            // 
            // m_pPanelPackageAnnotationObjects
            // 
            this.m_pPanelPackageAnnotationObjects.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pPanelPackageAnnotationObjects.Location = new Point(3, 3);
            this.m_pPanelPackageAnnotationObjects.Name = "m_pPanelPackageAnnotationObjects";
            this.m_pPanelPackageAnnotationObjects.Size = new Size(257, 71);
            this.m_pPanelPackageAnnotationObjects.TabIndex = 0;
            // 
            // linkLabelDelete
            // 
            this.linkLabelDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.linkLabelDelete.AutoSize = true;
            this.linkLabelDelete.Location = new Point(213, 77);
            this.linkLabelDelete.Name = "linkLabelDelete";
            this.linkLabelDelete.Size = new Size(47, 16);
            this.linkLabelDelete.TabIndex = 1;
            this.linkLabelDelete.TabStop = true;
            this.linkLabelDelete.Text = "Delete";
            this.linkLabelDelete.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelDelete_LinkClicked);
            // 
            // linkLabelCreate
            // 
            this.linkLabelCreate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.linkLabelCreate.AutoSize = true;
            this.linkLabelCreate.Location = new Point(160, 77);
            this.linkLabelCreate.Name = "linkLabelCreate";
            this.linkLabelCreate.Size = new Size(47, 16);
            this.linkLabelCreate.TabIndex = 2;
            this.linkLabelCreate.TabStop = true;
            this.linkLabelCreate.Text = "Create";
            this.linkLabelCreate.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkLabelCreate_LinkClicked);
            // 
            // PackageAnnotationObjects
            // 
            this.AutoScaleDimensions = new SizeF(8F, 16F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.linkLabelCreate);
            this.Controls.Add(this.linkLabelDelete);
            this.Controls.Add(this.m_pPanelPackageAnnotationObjects);
            this.Name = "PackageAnnotationObjects";
            this.Size = new Size(263, 102);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
