/*
 * A Windows Forms dialog for moving an item into another package under a new name, using
 * IDataService both to look the item up and to carry out the move. The constructor fetches the
 * item's info, its current package and the destination package. It fills the read-only boxes and
 * proposes a new name: the item's name relative to its old package, prefixed for the destination
 * package. The fetched info object is kept in Tag. ButtonOk_Click casts Tag back, writes the
 * edited name into it and calls the matching UpdateAndMoveTo method with the stored destination
 * id.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Resources;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using ItemType = RaltaDor.IceNet.Client.Studio.UI.ItemType;


namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Allows rename/transfer objects from other package
    /// </summary>
    public class ItemMoveSupportDialog : Form
    {
        /// <summary>
        /// Assigned in the constructor before the switch, because GetImageIndex reads it while the
        /// object-type case is still being built; ButtonOk_Click later uses it for the move.
        /// </summary>
        private IDataService m_pService;

        /// <summary>
        /// Picks the branch in ButtonOk_Click; only the object, relationship and attribute type
        /// kinds lead to a service call there.
        /// </summary>
        private ItemType m_itemType;
        private string m_itemId; //m_item ex old item
        /// <summary>
        /// Destination package id, used in the constructor to read the destination package name and
        /// in ButtonOk_Click as the move target.
        /// </summary>
        private string m_destinationId; //m_targetId ex new package

        /// <summary>
        /// The Name of the new Item. Used by DragNDrop from the CTV Control
        /// </summary>
        public string ItemName
        {
            // Reads the suggestion box live, so it reflects any edit the user made after the
            // constructor filled it.
            get
            {
                return m_pTextBoxNameSuggestion.Text;
            }
        }

        /// <summary>
        /// Disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null; // Required designer variable.
        private Label m_pLabelNameSuggestion;
        private TextBox m_pTextBoxNameSuggestion;
        private Button m_pButtonOk;
        private Button m_pButtonCancel;
        private Label m_pLabelOldPackage;
        private Label m_pLabelNewPackage;
        private TextBox m_pTextBoxOldPackage;
        private TextBox m_pTextBoxNewPackage;
        private TextBox m_pTextBoxOldName;
        private Label pLabelOldName;

        /// <summary>
        /// Main dialog constructor.
        /// </summary>
        public ItemMoveSupportDialog(IDataService pService, RaltaDor.IceNet.Client.Studio.UI.ItemType itemType, string itemId, string destinationItemId)
        {
            //
            // This call is required by the Windows Form designer.
            //
            InitializeComponent();

            //
            // Setup texts.
            //
            m_pLabelNameSuggestion.Text = RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n("General.NewName");

            //
            // Explicit constructor code goes here.
            //
            m_pService = pService;
            
            // Kept in fields because ButtonOk_Click runs long after the constructor's parameters
            // are gone.
            m_itemType = itemType;
            m_itemId = itemId;
            m_destinationId = destinationItemId;
            RaltaDor.IceNet.Client.Studio.WebProxy.AttrDefInfo attrDef;
            RaltaDor.IceNet.Client.Studio.WebProxy.RelAttrDefInfo relAttrDef;

            Bitmap pImage;
            // Every service lookup below returns false on failure, and the constructor then
            // returns at once. Boxes, title and Tag that come after that point keep their designer
            // defaults, and Tag stays unset.
            switch (itemType)
            {                
                case ItemType.ItemTypeObjectType:                    
                                                            
                    RaltaDor.IceNet.Client.Studio.WebProxy.ObjectTypeInfo objectType; 
                    if (!pService.ObjTypeGetInfo(itemId, out objectType))
                        return;
                    
                    m_pTextBoxOldName.Text = objectType.Name;

                    //Setzen des Icons
                    Int32 imageIndex = GetImageIndex(objectType.Name);
                    // A negative index means the image could not be fetched or cached, so the icon
                    // is left unchanged; otherwise the image is scaled to 16×16 and turned into an
                    // icon through GetHicon.
                    if (imageIndex >= 0)
                    {
                        pImage = new Bitmap(CImageHelper.ImageList.Images[imageIndex], 16, 16);
                        this.Icon = Icon.FromHandle(pImage.GetHicon());
                    }


                    //Setzen des Titels
                    this.Text = objectType.Name;

                    //Ermitteln des MoveSuggestions
                    String newName;


                    PackageInfo oldPackageInfo;
                    // Object types carry their own PackageId, so the old package is found with a
                    // single lookup.
                    if (!pService.PackageGetInfo(objectType.PackageId, out oldPackageInfo))
                        return;

                    PackageInfo destinationPackageInfo;
                    if (!pService.PackageGetInfo(destinationItemId, out destinationPackageInfo))
                        return;

                    // Only when the helper succeeds is the destination prefix added; on false,
                    // newName keeps whatever the helper assigned to its out parameter and is shown
                    // without the prefix.
                    if (RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemGetNameByFullName(objectType.Name, oldPackageInfo.Name, out newName))
                    {
                        //Super(!) Container-Präfix hinzufügen
                        RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemAddSuperContainerPrefix(newName, destinationPackageInfo.Name, out newName);

                    }

                    // Pre-fills the editable box; ButtonOk_Click reads the box again, so this is
                    // only a proposal.
                    m_pTextBoxNameSuggestion.Text = newName;
                    // ButtonOk_Click casts Tag back to ObjectTypeInfo, so the type stored here
                    // must match the type this case's branch there expects.
                    this.Tag = objectType;
                    //Store Values in TextBoxes
                    m_pTextBoxNewPackage.Text = destinationPackageInfo.Name;
                    m_pTextBoxOldPackage.Text = oldPackageInfo.Name;

                    break;                 

                // Same flow as the object-type case, except the icon is a fixed resource image and
                // the title uses DisplayName instead of Name.
                case ItemType.ItemTypeRelationshipType:

                    RaltaDor.IceNet.Client.Studio.WebProxy.RelTypeInfo relType;
                    if (!pService.RelTypeGetInfo(itemId, out relType))
                        return;

                    m_pTextBoxOldName.Text = relType.Name;

                    //Setzen des Icons
                    pImage = new Bitmap(CImageHelper.GetImage("System-RelationshipType"), 16, 16);
                    this.Icon = Icon.FromHandle(pImage.GetHicon());

                    //Setzen des Titels
                    this.Text = relType.DisplayName;

                    //Ermitteln des MoveSuggestions
                    String newName_2;

                    PackageInfo oldPackageInfo_2;
                    if (!pService.PackageGetInfo(relType.PackageId, out oldPackageInfo_2))
                        return;

                    PackageInfo destinationPackageInfo_2;
                    if (!pService.PackageGetInfo(destinationItemId, out destinationPackageInfo_2))
                        return;

                    if (RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemGetNameByFullName(relType.Name, oldPackageInfo_2.Name, out newName_2))
                    {
                        //Super(!) Container-Präfix hinzufügen
                        RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemAddSuperContainerPrefix(newName_2, destinationPackageInfo_2.Name, out newName_2);
                    }

                    m_pTextBoxNameSuggestion.Text = newName_2;
                    this.Tag = relType;
                    //Store Values in TextBoxes
                    m_pTextBoxNewPackage.Text = destinationPackageInfo_2.Name;
                    m_pTextBoxOldPackage.Text = oldPackageInfo_2.Name;

                    break;

                // Attribute types are not asked for a package id here; their old package is found
                // by searching every package instead.
                case ItemType.ItemTypeAttributeType:

                    RaltaDor.IceNet.Client.Studio.WebProxy.AttrTypeInfo attrType;
                    if (!pService.AttrTypeGetInfo(itemId, out attrType))
                        return;

                    m_pTextBoxOldName.Text = attrType.Name;

                    //Setzen des Icons                    
                    pImage =  new Bitmap(CImageHelper.GetImage("System-AttributeType"), 16, 16);                    
                    this.Icon = Icon.FromHandle(pImage.GetHicon());

                    //Setzen des Titels
                    this.Text = attrType.DisplayName;

                    //Ermitteln des MoveSuggestions
                    String newName_3; 

                    //Determine Package
                    PackageInfo? oldPackageInfo_3 = null;
                    // A failed package list aborts the constructor before any name suggestion is
                    // made.
                    PackageInfo[] Packages;
                    if (!pService.PackageGetList(out Packages))
                        return;

                    // Linear search that asks the service for each package's attribute types and
                    // stops at the first package containing an entry with the same Id. That costs
                    // one call per package until a match, and a single failed call aborts the
                    // whole constructor.
                    foreach (PackageInfo pckg in Packages)
                    {
                        RaltaDor.IceNet.Client.Studio.WebProxy.AttrTypeInfo[] attrTypes;
                        if (!pService.PackageGetAttrTypes(pckg.Id, out attrTypes))
                            return;

                        Boolean found = false;
                        foreach (AttrTypeInfo attr in attrTypes)
                        {
                            if (attr.Id == attrType.Id)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            oldPackageInfo_3 = pckg;
                            break;
                        }
                    }
                    // No package holds the attribute type, so no old package name is known and the
                    // suggestion, package boxes and Tag are left unset.
                    if (!oldPackageInfo_3.HasValue)
                        return;             

                    //Get PackageInfo of destinationPackage
                    PackageInfo destinationPackageInfo_3;
                    if (!pService.PackageGetInfo(destinationItemId, out destinationPackageInfo_3))
                        return;

                    if (RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemGetNameByFullName(attrType.Name, oldPackageInfo_3.Value.Name, out newName_3))
                    {
                        //Super(!) Container-Präfix hinzufügen
                        RaltaDor.IceNet.Client.Studio.Controls.Utils.ItemNameHelper.ItemAddSuperContainerPrefix(newName_3, destinationPackageInfo_3.Name, out newName_3);
                    }

                    m_pTextBoxNameSuggestion.Text = newName_3;
                    this.Tag = attrType;       
                    //Store Values in TextBoxes
                    m_pTextBoxNewPackage.Text = destinationPackageInfo_3.Name;
                    m_pTextBoxOldPackage.Text = oldPackageInfo_3.Value.Name;

                    break;

                // For relationship attribute definitions only the icon, title and Tag are set; the
                // name and package boxes stay empty, and ButtonOk_Click performs no move for this
                // kind.
                case ItemType.ItemTypeRelationshipAttrDef:

                    if (!pService.RelAttrDefGetInfo(itemId, out relAttrDef))
                        return;

                    //Setzen des Icons
                    pImage = new Bitmap(CImageHelper.GetImage("System-AttributeType"), 16, 16);
                    this.Icon = Icon.FromHandle(pImage.GetHicon());

                    //Setzen des Titels
                    this.Text = relAttrDef.DisplayName;

                    this.Tag = relAttrDef;
                    break;

                // Same as the relationship attribute definition case: icon, title and Tag only,
                // with no move on OK.
                case ItemType.ItemTypeObjAttrDef:

                    if (!pService.AttrDefGetInfo(itemId, out attrDef))
                        return;

                    //Setzen des Icons
                    pImage = new Bitmap(CImageHelper.GetImage("System-AttributeType"), 16, 16);
                    this.Icon = Icon.FromHandle(pImage.GetHicon());

                    //Setzen des Titels
                    this.Text = attrDef.DisplayName;

                    this.Tag = attrDef;
                    break;
                
            }
           
        }

        /// <summary>
        /// Gets the Index of the given ImageId in the ImageList
        /// </summary>
        private Int32 GetImageIndex(String imageId)
        {
            // Acts as a fetch-on-miss cache. A name not yet in CImageHelper is requested from the
            // service and added, then its index is returned. A null image or any exception yields
            // -1.
            try
            {
                if (!CImageHelper.Contains(imageId))
                {
                    Image pImage = null;
                    m_pService.ServiceGetImage(imageId, out pImage);
                    if (pImage == null)
                        return -1;

                    CImageHelper.AddImage(imageId, pImage);
                }

                return CImageHelper.GetIndex(imageId);
            }
            catch (Exception)
            {
                //Cannot read image from server --> show blank image
                return -1;
            }
        }

        /// <summary>
        /// Sets DialogResult to OK only after the service call returns, which closes the modal
        /// dialog. For item kinds outside the three handled ones it returns without setting
        /// DialogResult, so the dialog stays open, since the OK button has no DialogResult of its
        /// own.
        /// </summary>
        void ButtonOk_Click(object sender, EventArgs e)
        {
            try
            {
                    switch (m_itemType)
                    {
                        case ItemType.ItemTypeObjectType:

                            //Transfer and Update ObjectType 
                            RaltaDor.IceNet.Client.Studio.WebProxy.ObjectTypeInfo objectType = (RaltaDor.IceNet.Client.Studio.WebProxy.ObjectTypeInfo)this.Tag;

                            // The text box value overwrites the fetched name just before sending,
                            // so the service receives the other fields exactly as the constructor
                            // loaded them.
                            objectType.Name = m_pTextBoxNameSuggestion.Text;
                            //Transfer ObjectType (with Update) via TransferObject-Method
                            m_pService.ObjTypeUpdateAndMoveTo(objectType, m_destinationId);
                            //Rename ObjectType                             

                            break;
                        case ItemType.ItemTypeRelationshipType:

                            RaltaDor.IceNet.Client.Studio.WebProxy.RelTypeInfo relType = (RaltaDor.IceNet.Client.Studio.WebProxy.RelTypeInfo)this.Tag;

                            relType.Name = m_pTextBoxNameSuggestion.Text;
                            //Transfer RelationshipType (with Update) via TransferObject-Method
                            m_pService.RelTypeUpdateAndMoveTo(relType, m_destinationId);
                            //Rename RelationshipType                              
                            break;
                        case ItemType.ItemTypeAttributeType:

                            RaltaDor.IceNet.Client.Studio.WebProxy.AttrTypeInfo attrType = (RaltaDor.IceNet.Client.Studio.WebProxy.AttrTypeInfo)this.Tag;

                            attrType.Name = m_pTextBoxNameSuggestion.Text;
                            //Transfer AttributeType (with Update) via TransferObject-Method
                            m_pService.AttrTypeUpdateAndMoveTo(attrType, m_destinationId);
                            //Rename AttributeType                              
                            break;
                        //ObjectAttrDef and RelationshipAttrDef will be transfered with their Subtypes so we don't have to deal with them here

                        default:                        
                            return;                            
                    }

                //Close Form
                this.DialogResult = DialogResult.OK;
                
            }
            catch (RaltaDor.IceNet.Client.Studio.WebProxy.ServiceErrorException oEx)
            {
                // A service error sets Cancel, which also closes the dialog, and shows the
                // server's ErrorMessage entry from ServiceResult.
                this.DialogResult = DialogResult.Cancel;
                MessageBox.Show("Can't update item: " + oEx.ServiceResult["ErrorMessage"].ToString(), "Server error:");
            }
            catch (Exception ex)
            {
                // Any other exception also cancels the dialog and reports its message.
                this.DialogResult = DialogResult.Cancel;
                MessageBox.Show("Can't update item: " + ex.Message, "Unexpected error:");
            }
        }

        /// <summary>
        /// Load fires after the constructor, so the App icon set here replaces any item icon chosen
        /// there.
        /// </summary>
        private void ItemMoveSupportDialog_Load(object sender, EventArgs e)
        {
            RaltaDor.IceNet.Client.Studio.UI.Utils.StyleExtender.ApplyStyle(this);
            this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer-created components are released only on an explicit dispose, not on the
            // finalizer path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }            
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Forms designer support. Do not change the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pLabelNameSuggestion = new System.Windows.Forms.Label();
            this.m_pTextBoxNameSuggestion = new System.Windows.Forms.TextBox();
            this.m_pButtonOk = new System.Windows.Forms.Button();
            this.m_pButtonCancel = new System.Windows.Forms.Button();
            this.m_pLabelOldPackage = new System.Windows.Forms.Label();
            this.m_pLabelNewPackage = new System.Windows.Forms.Label();
            this.m_pTextBoxOldPackage = new System.Windows.Forms.TextBox();
            this.m_pTextBoxNewPackage = new System.Windows.Forms.TextBox();
            this.m_pTextBoxOldName = new System.Windows.Forms.TextBox();
            this.pLabelOldName = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_pLabelNameSuggestion
            // 
            this.m_pLabelNameSuggestion.AutoSize = true;
            this.m_pLabelNameSuggestion.Location = new System.Drawing.Point(12, 137);
            this.m_pLabelNameSuggestion.Name = "m_pLabelNameSuggestion";
            this.m_pLabelNameSuggestion.Size = new System.Drawing.Size(61, 13);
            this.m_pLabelNameSuggestion.TabIndex = 7;
            this.m_pLabelNameSuggestion.Text = "New name:";
            // 
            // m_pTextBoxNameSuggestion
            // 
            this.m_pTextBoxNameSuggestion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxNameSuggestion.Location = new System.Drawing.Point(15, 153);
            this.m_pTextBoxNameSuggestion.Name = "m_pTextBoxNameSuggestion";
            this.m_pTextBoxNameSuggestion.Size = new System.Drawing.Size(289, 20);
            this.m_pTextBoxNameSuggestion.TabIndex = 8;
            // 
            // m_pButtonOk
            // 
            this.m_pButtonOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonOk.Location = new System.Drawing.Point(148, 188);
            this.m_pButtonOk.Name = "m_pButtonOk";
            this.m_pButtonOk.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonOk.TabIndex = 9;
            this.m_pButtonOk.Text = "Ok";
            this.m_pButtonOk.UseVisualStyleBackColor = true;
            this.m_pButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
            // 
            // m_pButtonCancel
            // 
            this.m_pButtonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_pButtonCancel.Location = new System.Drawing.Point(229, 188);
            this.m_pButtonCancel.Name = "m_pButtonCancel";
            this.m_pButtonCancel.Size = new System.Drawing.Size(75, 23);
            this.m_pButtonCancel.TabIndex = 10;
            this.m_pButtonCancel.Text = "Cancel";
            this.m_pButtonCancel.UseVisualStyleBackColor = true;
            // 
            // m_pLabelOldPackage
            // 
            this.m_pLabelOldPackage.AutoSize = true;
            this.m_pLabelOldPackage.Location = new System.Drawing.Point(12, 9);
            this.m_pLabelOldPackage.Name = "m_pLabelOldPackage";
            this.m_pLabelOldPackage.Size = new System.Drawing.Size(100, 13);
            this.m_pLabelOldPackage.TabIndex = 1;
            this.m_pLabelOldPackage.Tag = "";
            this.m_pLabelOldPackage.Text = "Old Package Name";
            // 
            // m_pLabelNewPackage
            // 
            this.m_pLabelNewPackage.AutoSize = true;
            this.m_pLabelNewPackage.Location = new System.Drawing.Point(12, 48);
            this.m_pLabelNewPackage.Name = "m_pLabelNewPackage";
            this.m_pLabelNewPackage.Size = new System.Drawing.Size(106, 13);
            this.m_pLabelNewPackage.TabIndex = 3;
            this.m_pLabelNewPackage.Text = "New Package Name";
            // 
            // m_pTextBoxOldPackage
            // 
            this.m_pTextBoxOldPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxOldPackage.Enabled = false;
            this.m_pTextBoxOldPackage.Location = new System.Drawing.Point(15, 25);
            this.m_pTextBoxOldPackage.Name = "m_pTextBoxOldPackage";
            this.m_pTextBoxOldPackage.Size = new System.Drawing.Size(289, 20);
            this.m_pTextBoxOldPackage.TabIndex = 2;
            // 
            // m_pTextBoxNewPackage
            // 
            this.m_pTextBoxNewPackage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxNewPackage.Enabled = false;
            this.m_pTextBoxNewPackage.Location = new System.Drawing.Point(15, 64);
            this.m_pTextBoxNewPackage.Name = "m_pTextBoxNewPackage";
            this.m_pTextBoxNewPackage.Size = new System.Drawing.Size(289, 20);
            this.m_pTextBoxNewPackage.TabIndex = 4;
            // 
            // m_pTextBoxOldName
            // 
            this.m_pTextBoxOldName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_pTextBoxOldName.Enabled = false;
            this.m_pTextBoxOldName.Location = new System.Drawing.Point(15, 109);
            this.m_pTextBoxOldName.Name = "m_pTextBoxOldName";
            this.m_pTextBoxOldName.Size = new System.Drawing.Size(289, 20);
            this.m_pTextBoxOldName.TabIndex = 6;
            // 
            // pLabelOldName
            // 
            this.pLabelOldName.AutoSize = true;
            this.pLabelOldName.Location = new System.Drawing.Point(12, 93);
            this.pLabelOldName.Name = "pLabelOldName";
            this.pLabelOldName.Size = new System.Drawing.Size(54, 13);
            this.pLabelOldName.TabIndex = 5;
            this.pLabelOldName.Text = "Old Name";
            // 
            // ItemMoveSupportDialog
            // 
            this.AcceptButton = this.m_pButtonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.m_pButtonCancel;
            this.ClientSize = new System.Drawing.Size(316, 221);
            this.Controls.Add(this.pLabelOldName);
            this.Controls.Add(this.m_pTextBoxOldName);
            this.Controls.Add(this.m_pTextBoxNewPackage);
            this.Controls.Add(this.m_pTextBoxOldPackage);
            this.Controls.Add(this.m_pLabelNewPackage);
            this.Controls.Add(this.m_pLabelOldPackage);
            this.Controls.Add(this.m_pButtonCancel);
            this.Controls.Add(this.m_pButtonOk);
            this.Controls.Add(this.m_pTextBoxNameSuggestion);
            this.Controls.Add(this.m_pLabelNameSuggestion);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(2000, 260);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(200, 94);
            this.Name = "ItemMoveSupportDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "ItemMoveDialog";
            this.Load += new System.EventHandler(this.ItemMoveSupportDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
