/*
 * A dialog that shows which authorization levels and qualifications are assigned to one item, and
 * lets the user add or remove them for users, teams and groups through the data service. The
 * constructor loads the combined list of levels and qualifications into the combo box, then
 * ShowItemDetails fills both list views. While filling them it builds three lists that pair each
 * service record with the row that shows it. The click handlers use those pairs to map selected
 * rows back to records, call the service, and then refresh both this dialog and the parent
 * IAuthControl. m_aLevels and the combo box items share their indices.
 */
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Authorization;
using RaltaDor.IceNet.Client.Studio.UI.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
 /// <summary>
 /// A dialog with whom the user can manage permissions.
 /// </summary>
 public class AuthSetDialog : System.Windows.Forms.Form
 {
     #region Private members

     /// <summary>
     /// Lists every party the service returns; rows selected here are the targets of Add.
     /// </summary>
     private System.Windows.Forms.ListView listView2;
     /// <summary>
     /// Lists the authorization and qualification records already assigned to the item; rows
     /// selected here are the targets of Remove.
     /// </summary>
     private System.Windows.Forms.ListView listView1;
     private System.Windows.Forms.ColumnHeader Groups;

     private System.Windows.Forms.Button Remove;
     private System.Windows.Forms.GroupBox groupBox1;
     private System.Windows.Forms.Label label2;
     private System.Windows.Forms.Label label3;
     private System.Windows.Forms.ColumnHeader Users2;
     private System.Windows.Forms.ColumnHeader Rights2;

     private System.Windows.Forms.Button Add;
     private System.Windows.Forms.Button Close2;

     /// <summary>
     /// Id of the item being edited, passed with every service call.
     /// </summary>
     private string ItemId = "";
     private RaltaDor.IceNet.Client.Studio.WebProxy.IDataService m_pService;
     private RaltaDor.IceNet.Client.Studio.Controls.Authorization.IAuthControl m_pParent;
     private RaltaDor.IceNet.Client.Studio.WebProxy.AuthItemType m_ItemType;

     private List<SelectedParty> aSelectedParties = new List<SelectedParty>();           //Recs: the assigned to an object authorization records: role/user/team --> right
     private List<SelectedQualification> aSelectedQualifications = new List<SelectedQualification>();           //Recs: the assigned to an object qualifications: role/user/team --> qualification
     private List<AvailableParty> aAllParties = new List<AvailableParty>();    //The items, that can be seen by the user

     private CheckBox checkBoxSubAdd;
     private CheckBox checkBoxSubDel;
     private Panel panel1;
     private Panel panel2;
     private Button m_bButtonApplyRecursively;
     private ComboBox m_cbRights;                  //All possible authorization levels
     /// <summary>
     /// Holds profile levels first, then one entry per qualification with Authorization 0, so index
     /// i here matches combo box item i.
     /// </summary>
     private AuthLevelInfo[] m_aLevels;                  //All possible authorization levels
     #endregion

     /// <summary>
     /// The combo box shows Text through ToString, and Add_Click uses Tag to decide whether the
     /// selected entry is a profile level or a qualification.
     /// </summary>
     public class ComboboxItem
     {
         public string Text { get; set; }
         public string Tag { get; set; } //Profile or Qualification

         public override string ToString()
         {
             return Text;
         }
     }

     /// <summary>
     /// m_pService must be set before InitializeRightsLevels and ShowItemDetails, which both call
     /// it. Levels are loaded first because ShowItemDetails looks up level names in m_aLevels.
     /// </summary>
     public AuthSetDialog(RaltaDor.IceNet.Client.Studio.WebProxy.AuthItemType itemType, string itemId, RaltaDor.IceNet.Client.Studio.WebProxy.IDataService pService, RaltaDor.IceNet.Client.Studio.Controls.Authorization.IAuthControl pParent, string FormTitle)
     {
         m_pService = pService;
         InitializeComponent();

         // The substructure options are offered only for Folder items and are hidden for every other
         // item type.
         if (itemType != AuthItemType.Folder)
         {
             checkBoxSubAdd.Visible = false;
             checkBoxSubDel.Visible = false;
             m_bButtonApplyRecursively.Visible = false;
         }
         this.ItemId = itemId;
         this.m_pParent = pParent;

         this.m_ItemType = itemType;

         this.listView1.SmallImageList = CImageHelper.ImageList;
         this.listView2.SmallImageList = CImageHelper.ImageList;

       // Must run before ShowItemDetails, which resolves each record's level through m_aLevels.
       this.InitializeRightsLevels();

       //Show item details
       this.ShowItemDetails(itemId, m_ItemType);
       this.Text = FormTitle;
     }


     //Show permissions applied to an object and permissions available for application (populates this.listView1 and this.listView2)
     public void ShowItemDetails(string itemId, RaltaDor.IceNet.Client.Studio.WebProxy.AuthItemType itemType)
     {
         // Rebuilds the views and pair lists from scratch on each call, so repeated refreshes
         // leave no duplicate rows. If a service call throws, the later sections are not filled
         // and a message box reports the error.
         try
         {
             m_ItemType = itemType;
             listView1.Items.Clear();
             listView2.Items.Clear();

             //Collect items that are assigned to the object --> listView1
             AuthRecord[] authRecords = null;
             m_pService.AuthGetList(this.m_ItemType, itemId, out authRecords);

             aSelectedParties.Clear();
             if (authRecords != null)
             {
                 string level = "";
                 foreach (AuthRecord r in authRecords)
                 {
                     System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                     level = GetAuthorizationLevelDescription(r.Authorization);

                     // The icon follows the party type; any type other than Group or Team gets the
                     // user icon.
                     if (r.PartyType == PartyType.Group)
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-Role");
                     }
                     else if (r.PartyType == PartyType.Team)
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-Group");
                     }
                     else
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-User");
                     }

                     item.Text = r.PartyName;
                     // The second column holds the level name, or "None" if no known level
                     // matches.
                     item.SubItems.Add(level);
                     listView1.Items.Add(item);

                     // Keeps the record together with its row so Remove_Click can find the record
                     // from a selected row.
                     SelectedParty selectedParty = new SelectedParty();
                     selectedParty.authRecord = r;
                     selectedParty.listItem = item;

                     aSelectedParties.Add(selectedParty);
                 }
             }

             //Collect qualifications that are assigned to the object --> listView1
             QualificationRecord[] qualificationRecords = null;
             m_pService.QualificationGetList(this.m_ItemType, itemId, out qualificationRecords);

             aSelectedQualifications.Clear();
             if (qualificationRecords != null)
             {
                 foreach (QualificationRecord qr in qualificationRecords)
                 {
                     System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                     if (qr.PartyType == PartyType.Group)
                         item.ImageIndex = CImageHelper.GetIndex("System-Role");
                     else if (qr.PartyType == PartyType.Team)
                         item.ImageIndex = CImageHelper.GetIndex("System-Group");
                     else
                         item.ImageIndex = CImageHelper.GetIndex("System-User");

                     item.Text = qr.PartyName;
                     // Qualification rows use the same column as permissions, showing the
                     // qualification name instead of a level.
                     item.SubItems.Add(qr.Qualification);
                     listView1.Items.Add(item);

                     SelectedQualification selectedQualification = new SelectedQualification();
                     selectedQualification.qualificationRecord = qr;
                     selectedQualification.listItem = item;

                     aSelectedQualifications.Add(selectedQualification);
                 }
             }

             //Collect the parties --> listView2
             PartyInfo[] pParties = null;
             // Fetches the parties with PartyRole.Undefined; each one becomes a row in listView2
             // and an AvailableParty entry.
             m_pService.PartyGetList(PartyRole.Undefined, "no mather", out pParties);

             aAllParties.Clear();
             if (pParties != null)
             {
                 foreach (PartyInfo partyInfo in pParties)
                 {
                     System.Windows.Forms.ListViewItem item = new System.Windows.Forms.ListViewItem();
                     item.Text = partyInfo.Name;
                     if (partyInfo.PartyType == PartyType.Group)
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-Role");
                     }
                     else if (partyInfo.PartyType == PartyType.Team)
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-Group");
                     }
                     else
                     {
                         item.ImageIndex = CImageHelper.GetIndex("System-User");
                     }
                     listView2.Items.Add(item);

                     AvailableParty availableParty = new AvailableParty();
                     availableParty.partyInfo = partyInfo;
                     availableParty.listItem = item;

                     aAllParties.Add(availableParty);
                 }
             }
         }
         catch (ServiceErrorException fe)
         {
             // Server failures carry their text in the "ErrorMessage" entry of ServiceResult.
             string pszMsg = fe.ServiceResult["ErrorMessage"].ToString();
             MessageBox.Show("Can't show authorizations: " + (pszMsg),
                 "Server error:");
         }
         catch (Exception fe)
         {
             MessageBox.Show("Can't show authorizations: " + (fe.Message),
                 "Unexpected error:");
         }
     }


     #region Designer

     /// <summary>
     /// Builds the layout. Close2 is both the CancelButton and a Cancel-result button, so it closes
     /// the dialog.
     /// </summary>
     private void InitializeComponent()
     {
         this.listView2 = new System.Windows.Forms.ListView();
         this.Groups = new System.Windows.Forms.ColumnHeader();
         this.listView1 = new System.Windows.Forms.ListView();
         this.Users2 = new System.Windows.Forms.ColumnHeader();
         this.Rights2 = new System.Windows.Forms.ColumnHeader();
         this.Add = new System.Windows.Forms.Button();
         this.Remove = new System.Windows.Forms.Button();
         this.groupBox1 = new System.Windows.Forms.GroupBox();
         this.m_cbRights = new System.Windows.Forms.ComboBox();
         this.label2 = new System.Windows.Forms.Label();
         this.label3 = new System.Windows.Forms.Label();
         this.Close2 = new System.Windows.Forms.Button();
         this.checkBoxSubAdd = new System.Windows.Forms.CheckBox();
         this.checkBoxSubDel = new System.Windows.Forms.CheckBox();
         this.panel1 = new System.Windows.Forms.Panel();
         this.panel2 = new System.Windows.Forms.Panel();
         this.m_bButtonApplyRecursively = new System.Windows.Forms.Button();
         this.groupBox1.SuspendLayout();
         this.panel1.SuspendLayout();
         this.panel2.SuspendLayout();
         this.SuspendLayout();
         // 
         // listView2
         // 
         this.listView2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.listView2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Groups});
         this.listView2.FullRowSelect = true;
         this.listView2.HideSelection = false;
         this.listView2.Location = new System.Drawing.Point(8, 33);
         this.listView2.Name = "listView2";
         this.listView2.Size = new System.Drawing.Size(281, 241);
         this.listView2.Sorting = System.Windows.Forms.SortOrder.Ascending;
         this.listView2.TabIndex = 4;
         this.listView2.UseCompatibleStateImageBehavior = false;
         this.listView2.View = System.Windows.Forms.View.Details;
         // 
         // Groups
         // 
         this.Groups.Text = "Groups/Users";
         this.Groups.Width = 227;
         // 
         // listView1
         // 
         this.listView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.listView1.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.Users2,
            this.Rights2});
         this.listView1.FullRowSelect = true;
         this.listView1.HideSelection = false;
         this.listView1.Location = new System.Drawing.Point(8, 31);
         this.listView1.Name = "listView1";
         this.listView1.Size = new System.Drawing.Size(482, 139);
         this.listView1.Sorting = System.Windows.Forms.SortOrder.Ascending;
         this.listView1.TabIndex = 3;
         this.listView1.UseCompatibleStateImageBehavior = false;
         this.listView1.View = System.Windows.Forms.View.Details;
         // 
         // Users2
         // 
         this.Users2.Text = "Groups/Users";
         this.Users2.Width = 221;
         // 
         // Rights2
         // 
         this.Rights2.Text = "Permissions";
         this.Rights2.Width = 248;
         // 
         // Add
         // 
         this.Add.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.Add.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.Add.Location = new System.Drawing.Point(294, 250);
         this.Add.Name = "Add";
         this.Add.Size = new System.Drawing.Size(196, 24);
         this.Add.TabIndex = 6;
         this.Add.Text = "Add";
         this.Add.Click += new System.EventHandler(this.Add_Click);
         // 
         // Remove
         // 
         this.Remove.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.Remove.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.Remove.Location = new System.Drawing.Point(8, 177);
         this.Remove.Name = "Remove";
         this.Remove.Size = new System.Drawing.Size(129, 24);
         this.Remove.TabIndex = 7;
         this.Remove.Text = "Remove";
         this.Remove.Click += new System.EventHandler(this.Remove_Click);
         // 
         // groupBox1
         // 
         this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.groupBox1.Controls.Add(this.m_cbRights);
         this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
         this.groupBox1.Location = new System.Drawing.Point(294, 33);
         this.groupBox1.Name = "groupBox1";
         this.groupBox1.Size = new System.Drawing.Size(196, 211);
         this.groupBox1.TabIndex = 8;
         this.groupBox1.TabStop = false;
         this.groupBox1.Text = "Permisson";
         // 
         // m_cbRights
         // 
         this.m_cbRights.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.m_cbRights.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
         this.m_cbRights.FormattingEnabled = true;
         this.m_cbRights.ImeMode = System.Windows.Forms.ImeMode.NoControl;
         this.m_cbRights.Location = new System.Drawing.Point(5, 18);
         this.m_cbRights.Name = "m_cbRights";
         this.m_cbRights.Size = new System.Drawing.Size(186, 21);
         this.m_cbRights.TabIndex = 1;
         // 
         // label2
         // 
         this.label2.Location = new System.Drawing.Point(5, 11);
         this.label2.Name = "label2";
         this.label2.Size = new System.Drawing.Size(87, 16);
         this.label2.TabIndex = 9;
         this.label2.Text = "Users/Teams";
         // 
         // label3
         // 
         this.label3.Location = new System.Drawing.Point(8, 12);
         this.label3.Name = "label3";
         this.label3.Size = new System.Drawing.Size(140, 16);
         this.label3.TabIndex = 9;
         this.label3.Text = "Permissions set:";
         // 
         // Close2
         // 
         this.Close2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.Close2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
         this.Close2.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.Close2.Location = new System.Drawing.Point(414, 516);
         this.Close2.Name = "Close2";
         this.Close2.Size = new System.Drawing.Size(91, 22);
         this.Close2.TabIndex = 0;
         this.Close2.Text = "Close";
         // 
         // checkBoxSubAdd
         // 
         this.checkBoxSubAdd.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
         this.checkBoxSubAdd.Location = new System.Drawing.Point(294, 3);
         this.checkBoxSubAdd.Name = "checkBoxSubAdd";
         this.checkBoxSubAdd.Size = new System.Drawing.Size(196, 24);
         this.checkBoxSubAdd.TabIndex = 10;
         this.checkBoxSubAdd.Text = "Apply to substructure";
         // 
         // checkBoxSubDel
         // 
         this.checkBoxSubDel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
         this.checkBoxSubDel.Location = new System.Drawing.Point(143, 177);
         this.checkBoxSubDel.Name = "checkBoxSubDel";
         this.checkBoxSubDel.Size = new System.Drawing.Size(130, 19);
         this.checkBoxSubDel.TabIndex = 11;
         this.checkBoxSubDel.Text = "Apply to substructure";
         // 
         // panel1
         // 
         this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panel1.Controls.Add(this.label3);
         this.panel1.Controls.Add(this.checkBoxSubDel);
         this.panel1.Controls.Add(this.listView1);
         this.panel1.Controls.Add(this.Remove);
         this.panel1.Location = new System.Drawing.Point(8, 11);
         this.panel1.Name = "panel1";
         this.panel1.Size = new System.Drawing.Size(497, 210);
         this.panel1.TabIndex = 12;
         // 
         // panel2
         // 
         this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
         this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
         this.panel2.Controls.Add(this.label2);
         this.panel2.Controls.Add(this.listView2);
         this.panel2.Controls.Add(this.checkBoxSubAdd);
         this.panel2.Controls.Add(this.Add);
         this.panel2.Controls.Add(this.groupBox1);
         this.panel2.Location = new System.Drawing.Point(8, 227);
         this.panel2.Name = "panel2";
         this.panel2.Size = new System.Drawing.Size(497, 283);
         this.panel2.TabIndex = 13;
         // 
         // m_bButtonApplyRecursively
         // 
         this.m_bButtonApplyRecursively.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
         this.m_bButtonApplyRecursively.FlatStyle = System.Windows.Forms.FlatStyle.System;
         this.m_bButtonApplyRecursively.Location = new System.Drawing.Point(280, 516);
         this.m_bButtonApplyRecursively.Name = "m_bButtonApplyRecursively";
         this.m_bButtonApplyRecursively.Size = new System.Drawing.Size(128, 24);
         this.m_bButtonApplyRecursively.TabIndex = 14;
         this.m_bButtonApplyRecursively.Text = "Set to substructure";
         this.m_bButtonApplyRecursively.Click += new System.EventHandler(this.m_bButtonApplyRecursively_Click);
         // 
         // AuthSetDialog
         // 
         this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
         this.CancelButton = this.Close2;
         this.ClientSize = new System.Drawing.Size(514, 544);
         this.Controls.Add(this.m_bButtonApplyRecursively);
         this.Controls.Add(this.panel1);
         this.Controls.Add(this.panel2);
         this.Controls.Add(this.Close2);
         this.MaximizeBox = false;
         this.MinimizeBox = false;
         this.Name = "AuthSetDialog";
         this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
         this.Text = "Set Permissions";
         this.Load += new System.EventHandler(this.AuthSetDialog_Load);
         this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.AuthSetDialog_KeyDown);
         this.groupBox1.ResumeLayout(false);
         this.panel1.ResumeLayout(false);
         this.panel2.ResumeLayout(false);
         this.ResumeLayout(false);
     }
     #endregion

     #region Authorization Levels

     //Get access levels from the server and initialize the control with them
     private void InitializeRightsLevels()
     {
       AuthLevelInfo[] authLevelInfos;
       QualificationInfo[] qualificationInfos;

       // The second call runs only if the first returns true. If either returns false, neither the
       // combo box nor m_aLevels is filled.
       if (m_pService.AuthGetLevels(out authLevelInfos) && m_pService.QualificationGetList(out qualificationInfos))
       {
         // One slot per profile level plus one per qualification, matching the number of combo box
         // items added below.
         this.m_aLevels = new AuthLevelInfo[authLevelInfos.Length + qualificationInfos.Length];
         for (int i = 0; i < authLevelInfos.Length; i++)
         {
           this.m_aLevels[i] = authLevelInfos[i];

           ComboboxItem cbItem = new ComboboxItem();
           cbItem.Text = authLevelInfos[i].Name;
           cbItem.Tag = "Profile";

           this.m_cbRights.Items.Add(cbItem);

         }
         // Continues the shared index after the profile levels. With 2 levels and 1 qualification,
         // the qualification fills index 2, reading qualificationInfos[0].
         for (int i = authLevelInfos.Length; i < authLevelInfos.Length + qualificationInfos.Length; i++)
         {
           this.m_aLevels[i].Name = qualificationInfos[i - authLevelInfos.Length].Name;
           // A qualification carries no numeric level; 0 marks it in the array.
           this.m_aLevels[i].Authorization = 0;

           ComboboxItem cbItem = new ComboboxItem();
           cbItem.Text = qualificationInfos[i - authLevelInfos.Length].Name;
           cbItem.Tag = "Qualification";

           this.m_cbRights.Items.Add(cbItem);
         }

         // Preselects the first entry so Add has a selection as soon as the combo box is filled.
         if (this.m_aLevels.Length > 0)
         {
           this.m_cbRights.SelectedIndex = 0;
         }
       }
     }

     /// <summary>
     /// Linear search that returns the first name whose Authorization matches. With m_aLevels
     /// [Read/1, Write/2, Q/0]: 2 gives "Write", 0 gives "Q", and 5 gives "None".
     /// </summary>
     public string GetAuthorizationLevelDescription(int authorization)
     {
         foreach (AuthLevelInfo aLevel in m_aLevels)
         {
             if (aLevel.Authorization == authorization)
             {
                 return aLevel.Name;
             }
         }
         return "None";
     }

     //Get an selected authorization level
     public int GetAuthorizationLevel()
     {
       // Relies on the combo box index matching the m_aLevels index.
       int nSel = m_cbRights.SelectedIndex;
       return this.m_aLevels[nSel].Authorization;
     }


     /// <summary>
     /// Reads the name at the selected index. Add_Click calls this only for Qualification entries,
     /// which store the qualification name there.
     /// </summary>
     public string GetQualificationName()
     {
       int nSel = this.m_cbRights.SelectedIndex;
       return this.m_aLevels[nSel].Name;
     }

     #endregion

     /// <summary>
     /// The Tag of the selected entry picks the service call. After either call, this dialog and
     /// the parent reload from the service so both show the new state.
     /// </summary>
     private void Add_Click(object sender, EventArgs e)
     {
         if (((ComboboxItem)this.m_cbRights.SelectedItem).Tag == "Qualification")
         {
             string qLevel = this.GetQualificationName();
             this.UserActionAddQualification(qLevel);
             this.ShowItemDetails(ItemId, this.m_ItemType);
             this.m_pParent.ShowItemDetails(ItemId, this.m_ItemType);
         }
         else if (((ComboboxItem)this.m_cbRights.SelectedItem).Tag == "Profile")
         {
             int level = this.GetAuthorizationLevel();

             this.UserActionAddAuth(level);
             this.ShowItemDetails(ItemId, this.m_ItemType);
             this.m_pParent.ShowItemDetails(ItemId, this.m_ItemType);
         }
     }

     /// <summary>
     /// Matches by reference to the row object, not by text, so parties with the same name stay
     /// distinct. Returns -1 when no pair holds the row.
     /// </summary>
     private int GetAvailablePartyPosition(ListViewItem selItem)
     {
         int position = 0;
         foreach (AvailableParty p in aAllParties)
         {
             if (p.listItem == selItem)
             {
                 return position;
             }
             position++;
         }

         return -1;
     }

     private void UserActionAddAuth(int authorLevel)
     {
         try
         {
             // When checked, the service is asked to add the authorization to the substructure as
             // well.
             bool bSvctree = checkBoxSubAdd != null && checkBoxSubAdd.Checked;
             foreach (ListViewItem lItem in listView2.SelectedItems)
             {
                 int position = GetAvailablePartyPosition(lItem);
                 PartyInfo partyInfo = aAllParties[position].partyInfo;

                 // One AuthAdd call per selected party, all at the same level. A failure stops the
                 // loop, leaving earlier additions in place.
                 this.m_pService.AuthAdd(this.m_ItemType, this.ItemId, partyInfo.Id, authorLevel, bSvctree);
             }
         }
         catch (ServiceErrorException fe)
         {
             string pszMsg = fe.ServiceResult["ErrorMessage"].ToString();
             MessageBox.Show("Can't add authorizations: " + (pszMsg),
                 "Server error:");
         }
         catch (Exception fe)
         {
             MessageBox.Show("Can't add authorizations: " + (fe.Message),
                 "Unexpected error:");
         }
     }

     private void UserActionAddQualification(string qualificationName)
     {
         try
         {
             bool bSubstructure = checkBoxSubAdd != null && checkBoxSubAdd.Checked;
             foreach (ListViewItem lItem in listView2.SelectedItems)
             {
                 int position = GetAvailablePartyPosition(lItem);
                 PartyInfo partyInfo = aAllParties[position].partyInfo;

                 // Qualifications are assigned by party name, while authorizations use the party
                 // Id.
                 this.m_pService.QualificationSetAssignment(qualificationName, this.m_ItemType, this.ItemId, partyInfo.Name, bSubstructure);
             }
         }
         catch (ServiceErrorException fe)
         {
             string pszMsg = fe.ServiceResult["ErrorMessage"].ToString();
             MessageBox.Show("Can't add qualifications: " + (pszMsg),
                 "Server error:");
         }
         catch (Exception fe)
         {
             MessageBox.Show("Can't add qualifications: " + (fe.Message),
                 "Unexpected error:");
         }
     }

     /// <summary>
     /// Reference lookup in the authorization pairs; -1 means the row is not an authorization row.
     /// </summary>
     private int GetSelectedPartyPosition(ListViewItem selItem)
     {
         int position = 0;
         foreach (SelectedParty p in aSelectedParties)
         {
             if (p.listItem == selItem)
             {
                 return position;
             }
             position++;
         }
         return -1;
     }

     /// <summary>
     /// Reference lookup in the qualification pairs, used when the row is not an authorization row.
     /// </summary>
     private int GetSelectedQualificationPosition(ListViewItem selItem)
     {
         int position = 0;
         foreach (SelectedQualification q in aSelectedQualifications)
         {
             if (q.listItem == selItem)
             {
                 return position;
             }
             position++;
         }
         return -1;
     }

     /// <summary>
     /// Each selected row is removed through the service and then taken out of both the pair list
     /// and the view, without reloading this dialog.
     /// </summary>
     private void Remove_Click(object sender, EventArgs e)
     {
         try
         {
             bool bSvctree = checkBoxSubDel != null && checkBoxSubDel.Checked;
             foreach (ListViewItem lItem in listView1.SelectedItems)
             {
                 // A row missing from aSelectedParties is taken to be a qualification row.
                 int position = GetSelectedPartyPosition(lItem);
                  //If the selected item is a qualification
                 if (position == -1)
                 {
                     position = GetSelectedQualificationPosition(lItem);
                     SelectedQualification q = aSelectedQualifications[position];
                     QualificationRecord record = q.qualificationRecord;

                     // Removal is keyed by qualification name and party name taken from the stored
                     // record.
                     m_pService.QualificationRemoveAssignment(record.Qualification, m_ItemType, ItemId,
                         record.PartyName, bSvctree);

                     aSelectedQualifications.Remove(q);
                     listView1.Items.Remove(lItem);
                     // The parent is refreshed after each removal; any error during that refresh
                     // is swallowed so the remaining rows are still processed.
                     try { this.m_pParent.ShowItemDetails(ItemId, this.m_ItemType); }
                     catch { }
                     continue;
                }
                 SelectedParty p = aSelectedParties[position];
                 AuthRecord record2 = p.authRecord;

                 // Authorizations are removed by party Id; the level is not needed.
                 this.m_pService.AuthRemove(this.m_ItemType, this.ItemId, record2.PartyId, bSvctree);
                 aSelectedParties.Remove(p);
                 listView1.Items.Remove(lItem);

                 try { this.m_pParent.ShowItemDetails(ItemId, this.m_ItemType); }
                 catch { }
             }
         }
         catch (ServiceErrorException fe)
         {
             string pszMsg = fe.ServiceResult["ErrorMessage"].ToString();
             MessageBox.Show("Can't remove authorizations: " + (pszMsg),
                 "Server error:");
         }
         catch (Exception fe)
         {
             MessageBox.Show("Can't remove authorizations: " + (fe.Message),
                 "Unexpected error:");
         }
     }

     /// <summary>
     /// Closes the dialog when Escape is pressed while the form itself receives the key.
     /// </summary>
     private void AuthSetDialog_KeyDown(object sender, KeyEventArgs e)
     {
         if (e.KeyCode == Keys.Escape)
             Close();
     }

     private void AuthSetDialog_Load(object sender, EventArgs e)
     {
        // Styling and the icon are applied on Load rather than in the constructor.
        this.ApplyStyle();
        this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;
     }

    private void m_bButtonApplyRecursively_Click(object sender, EventArgs e)
    {
       try
       {
        // Asks the service to apply the item's authorizations to its substructure. This dialog is
        // not reloaded afterwards.
        m_pService.AuthApplyToSubstructure(this.m_ItemType, this.ItemId);
       }
       catch (ServiceErrorException fe)
       {
          string pszMsg = fe.ServiceResult["ErrorMessage"].ToString();
          MessageBox.Show("Can't upply authorizations: " + (pszMsg),
                          "Server error:");
       }
    }

    /// <summary>
    /// Pairs an assigned authorization record with the listView1 row that shows it.
    /// </summary>
    class SelectedParty
    {
        public AuthRecord authRecord;
        public ListViewItem listItem;
    }

    /// <summary>
    /// Pairs an assigned qualification record with the listView1 row that shows it.
    /// </summary>
    class SelectedQualification
    {
        public QualificationRecord qualificationRecord;
        public ListViewItem listItem;
    }

    /// <summary>
    /// Pairs a party from the service with its listView2 row.
    /// </summary>
    class AvailableParty
    {
        public PartyInfo partyInfo;
        public ListViewItem listItem;
    }
}
}
