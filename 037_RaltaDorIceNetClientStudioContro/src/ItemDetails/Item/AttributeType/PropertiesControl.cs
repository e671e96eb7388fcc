/*
 * Shows an attribute type's properties in text boxes and writes edits back through the data
 * service. UpdateContent loads the record and fills the boxes. It then searches the packages for
 * one that lists this type to fill the package link, and keeps the loaded record in m_sBackup.
 * Each editable box saves its own field on Leave, while Save or Ctrl+S sends all editable fields
 * at once. Every save path builds the update from m_sBackup and replaces m_sBackup only when the
 * service reports success, so the edit handlers rely on UpdateContent having filled it first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.AttributeType
{
  [ItemDetailsContent(ItemType = ItemType.AttributeType, Collapsed = false, Priority = 0)]
  public class PropertiesControl : ContentBase, IContent
  {
    /// <summary>
    /// Last record known to match the server, set by UpdateContent and replaced after each
    /// successful AttrTypeUpdate; saves start from it, so fields the user can't edit, such as Id
    /// and ValueType, keep their loaded values.
    /// </summary>
    private AttrTypeInfo m_sBackup;
    private IContainer components;
    private Label m_pLabelID;
    private TextBox m_pTextBoxID;
    private Label m_pLabelName;
    private TextBox m_pTextBoxName;
    private Label m_pLabelDisplayName;
    private TextBox m_pTextBoxDisplayName;
    private Label m_pLabelDescription;
    private TextBox m_pTextBoxDescription;
    private Label m_pLabelValueType;
    private TextBox m_pTextBoxValueType;
    private Label m_pLabelUOM;
    private TextBox m_pTextBoxUOM;
    private Label m_pLabelRangeSpecification;
    private TextBox m_pTextBoxRangeSpecification;
    private Label m_pLabelPackage;
    private LinkLabel m_pTaskItemPackage;
    private Button m_pButtonSubmit;
    /// <summary>
    /// Stays -1 until UpdateContent succeeds, then holds the control's Height at that moment;
    /// HeightRequired returns it unchanged.
    /// </summary>
    private int m_heightRequired = -1;

    /// <summary>
    /// Replaces the designer's fixed English label texts with localized ones, each followed by a
    /// colon.
    /// </summary>
    public PropertiesControl(IDataService pService, string attributeTypeId, ItemType itemType)
      : base(pService, attributeTypeId, itemType)
    {
      InitializeComponent();

      Dock = DockStyle.Fill;

      m_pLabelID.Text = CL10nHelper.L10n("General.Id") + ":";
      m_pLabelName.Text = CL10nHelper.L10n("General.Name") + ":";
      m_pLabelDisplayName.Text = CL10nHelper.L10n("General.DisplayName") + ":";
      m_pLabelDescription.Text = CL10nHelper.L10n("General.Description") + ":";
      m_pLabelValueType.Text = CL10nHelper.L10n("General.ValueType") + ":";
      m_pLabelUOM.Text = CL10nHelper.L10n("General.Uom") + ":";
      m_pLabelRangeSpecification.Text = CL10nHelper.L10n("General.RangeSpecification") + ":";
      m_pLabelPackage.Text = CL10nHelper.L10n("General.Package") + ":";
    }

    /// <summary>
    /// Ctrl+S runs the same save as the Save button; returning true marks the key as handled so it
    /// goes no further, while every other key falls through to the base handling.
    /// </summary>
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if(keyData == (Keys.Control | Keys.S))
      {
        ButtonSubmit_Click(null, EventArgs.Empty);
        return true;
      }

      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Builds only the layout: no service or item id is passed and the labels keep the designer
    /// texts.
    /// </summary>
    public PropertiesControl()
    {
      InitializeComponent();
    }

    /// <summary>
    /// Returns false on any false from the service or any exception, and layout is resumed in every
    /// case; boxes filled before a failure keep their new values while m_sBackup keeps its old one.
    /// </summary>
    public bool UpdateContent()
    {
      try
      {
        SuspendLayout();

        AttrTypeInfo sAttributeType;
        if(!Service.AttrTypeGetInfo(ItemId, out sAttributeType))
          return false;

        m_pTextBoxID.Text = sAttributeType.Id;
        m_pTextBoxName.Text = sAttributeType.Name;
        m_pTextBoxDisplayName.Text = sAttributeType.DisplayName;
        m_pTextBoxDescription.Text = sAttributeType.Description;
        m_pTextBoxValueType.Text = sAttributeType.ValueType.ToString();
        m_pTextBoxUOM.Text = sAttributeType.Uom;
        m_pTextBoxRangeSpecification.Text = sAttributeType.RangeSpec;

        // Find Package for Attribute Type
        PackageInfo[] aPackages;
        if(!Service.PackageGetList(out aPackages))
          return false;

        // For each package the full attribute type list is fetched and scanned by Id, and the
        // first package containing the type wins; if none does, the link keeps its previous text
        // and Tag.
        foreach(PackageInfo sPackage in aPackages)
        {
          AttrTypeInfo[] aAttributeTypes;
          if(!Service.PackageGetAttrTypes(sPackage.Id, out aAttributeTypes))
            return false;

          bool bFound = false;
          foreach(AttrTypeInfo sAttributeType2 in aAttributeTypes)
          {
            if(sAttributeType2.Id == sAttributeType.Id)
            {
              bFound = true;
              break;
            }
          }

          if(bFound)
          {
            m_pTaskItemPackage.Text = sPackage.DisplayName;
            // Removing before adding keeps a single handler attached when UpdateContent runs more
            // than once; Tag carries the package id that the click handler reads back.
            m_pTaskItemPackage.LinkClicked -= m_pTaskItemPackage_LinkClicked;
            m_pTaskItemPackage.LinkClicked += m_pTaskItemPackage_LinkClicked;
            m_pTaskItemPackage.Tag = sPackage.Id;
            break;
          }
        }

        m_sBackup = sAttributeType;

        m_heightRequired = Height;

        return true;
      }
      catch { }
      finally
      {
        ResumeLayout();
      }

      return false;
    }

    /// <summary>
    /// Only a left click opens the package, as a new ElementPackage details control for the id in
    /// Tag, shown embedded in the main frame; both come from ControlsConfig settings rather than
    /// this control's Service.
    /// </summary>
    private void m_pTaskItemPackage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
    {
      if(e.Button == MouseButtons.Left)
      {
        string TaskItemPackageId = m_pTaskItemPackage.Tag as string;

        IItemDetailsControl pDetailsControl = new ItemDetailsControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, typeof(ItemDetailsControl).Name, TaskItemPackageId, ItemType.ElementPackage, TaskItemPackageId);
        ControlsConfig.Settings.MainFrame.DisplayControl(pDetailsControl, DisplayStyle.EmbeddedControl);
      }
    }

    public int HeightRequired
    {
      get { return m_heightRequired; }
    }

    public string Title
    {
      get { return CL10nHelper.L10n("ItemDetails.Properties"); }
    }

    /// <summary>
    /// Saves only when the name differs from m_sBackup. If the service returns false, m_sBackup is
    /// kept and the box keeps the typed text. If the call throws, the box is reset to the saved
    /// name. The four Leave handlers below follow the same pattern for their own field.
    /// </summary>
    private void TextBoxName_Leave(object sender, EventArgs e)
    {
      TextBox pTextBoxName = sender as TextBox;

      try
      {
        if(pTextBoxName.Text != m_sBackup.Name)
        {
          AttrTypeInfo sAttributeType = m_sBackup;
          sAttributeType.Name = pTextBoxName.Text;

          if(Service.AttrTypeUpdate(sAttributeType))
            m_sBackup = sAttributeType;
        }
      }
      catch
      {
        pTextBoxName.Text = m_sBackup.Name;
      }
    }

    private void TextBoxDisplayName_Leave(object sender, EventArgs e)
    {
      TextBox pTextBoxDisplayName = sender as TextBox;

      try
      {
        if(pTextBoxDisplayName.Text != m_sBackup.DisplayName)
        {
          AttrTypeInfo sAttributeType = m_sBackup;
          sAttributeType.DisplayName = pTextBoxDisplayName.Text;

          if(Service.AttrTypeUpdate(sAttributeType))
            m_sBackup = sAttributeType;
        }
      }
      catch
      {
        pTextBoxDisplayName.Text = m_sBackup.DisplayName;
      }
    }

    private void TextBoxDescription_Leave(object sender, EventArgs e)
    {
      TextBox pTextBoxDescription = sender as TextBox;

      try
      {
        if(pTextBoxDescription.Text != m_sBackup.Description)
        {
          AttrTypeInfo sAttributeType = m_sBackup;
          sAttributeType.Description = pTextBoxDescription.Text;

          if(Service.AttrTypeUpdate(sAttributeType))
            m_sBackup = sAttributeType;
        }
      }
      catch
      {
        pTextBoxDescription.Text = m_sBackup.Description;
      }
    }

    private void TextBoxRangeSpecification_Leave(object sender, EventArgs e)
    {
      TextBox pTextBoxRangeSpecification = sender as TextBox;

      try
      {
        if(pTextBoxRangeSpecification.Text != m_sBackup.RangeSpec)
        {
          AttrTypeInfo sAttributeType = m_sBackup;
          sAttributeType.RangeSpec = pTextBoxRangeSpecification.Text;

          if(Service.AttrTypeUpdate(sAttributeType))
            m_sBackup = sAttributeType;
        }
      }
      catch
      {
        pTextBoxRangeSpecification.Text = m_sBackup.RangeSpec;
      }
    }

    private void TextBoxUOM_Leave(object sender, EventArgs e)
    {
      TextBox pTextBoxUOM = sender as TextBox;

      try
      {
        if(pTextBoxUOM.Text != m_sBackup.Uom)
        {
          AttrTypeInfo sAttributeType = m_sBackup;
          sAttributeType.Uom = pTextBoxUOM.Text;

          if(Service.AttrTypeUpdate(sAttributeType))
            m_sBackup = sAttributeType;
        }
      }
      catch
      {
        pTextBoxUOM.Text = m_sBackup.Uom;
      }
    }

    /// <summary>
    /// Sends all five editable fields in one update built on m_sBackup, changed or not. The button
    /// is disabled for the call and re-enabled in finally, also on the Ctrl+S path where sender is
    /// null.
    /// </summary>
    private void ButtonSubmit_Click(object sender, EventArgs e)
    {
      try
      {
        m_pButtonSubmit.Enabled = false;

        AttrTypeInfo sAttributeType = m_sBackup;
        sAttributeType.Name = m_pTextBoxName.Text;
        sAttributeType.DisplayName = m_pTextBoxDisplayName.Text;
        sAttributeType.Description = m_pTextBoxDescription.Text;
        sAttributeType.RangeSpec = m_pTextBoxRangeSpecification.Text;
        sAttributeType.Uom = m_pTextBoxUOM.Text;

        if(Service.AttrTypeUpdate(sAttributeType))
          m_sBackup = sAttributeType;
      }
      catch(Exception exc)
      {
        // An exception is reported, then reverts all boxes, which discards every unsaved edit.
        MessageBox.Show("Can't update attribute type: " + exc.Message, "Server error:");
        m_pTextBoxName.Text = m_sBackup.Name;
        m_pTextBoxDisplayName.Text = m_sBackup.DisplayName;
        m_pTextBoxDescription.Text = m_sBackup.Description;
        m_pTextBoxRangeSpecification.Text = m_sBackup.RangeSpec;
        m_pTextBoxUOM.Text = m_sBackup.Uom;
      }
      finally
      {
        m_pButtonSubmit.Enabled = true;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if(disposing && components != null)
        components.Dispose();

      base.Dispose(disposing);
    }

    /// <summary>
    /// The ID box is read-only and the value type box disabled, so only name, display name,
    /// description, UOM and range specification are editable, and only those have Leave handlers.
    /// </summary>
    private void InitializeComponent()
    {
      m_pLabelID = new Label();
      m_pTextBoxID = new TextBox();
      m_pLabelName = new Label();
      m_pTextBoxName = new TextBox();
      m_pLabelDisplayName = new Label();
      m_pTextBoxDisplayName = new TextBox();
      m_pLabelDescription = new Label();
      m_pTextBoxDescription = new TextBox();
      m_pLabelValueType = new Label();
      m_pTextBoxValueType = new TextBox();
      m_pLabelUOM = new Label();
      m_pTextBoxUOM = new TextBox();
      m_pLabelRangeSpecification = new Label();
      m_pTextBoxRangeSpecification = new TextBox();
      m_pLabelPackage = new Label();
      m_pTaskItemPackage = new LinkLabel();
      m_pButtonSubmit = new Button();
      SuspendLayout();
      //
      // m_pLabelID
      //
      m_pLabelID.AutoSize = true;
      m_pLabelID.Location = new Point(3, 15);
      m_pLabelID.Name = "m_pLabelID";
      m_pLabelID.Size = new Size(21, 13);
      m_pLabelID.TabIndex = 0;
      m_pLabelID.Text = "ID:";
      //
      // m_pTextBoxID
      //
      m_pTextBoxID.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxID.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Italic, GraphicsUnit.Point, ((byte)(0)));
      m_pTextBoxID.Location = new Point(109, 12);
      m_pTextBoxID.Name = "m_pTextBoxID";
      m_pTextBoxID.ReadOnly = true;
      m_pTextBoxID.Size = new Size(158, 22);
      m_pTextBoxID.TabIndex = 1;
      //
      // m_pLabelName
      //
      m_pLabelName.AutoSize = true;
      m_pLabelName.Location = new Point(3, 41);
      m_pLabelName.Name = "m_pLabelName";
      m_pLabelName.Size = new Size(38, 13);
      m_pLabelName.TabIndex = 2;
      m_pLabelName.Text = "Name:";
      //
      // m_pTextBoxName
      //
      m_pTextBoxName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxName.Location = new Point(109, 38);
      m_pTextBoxName.Name = "m_pTextBoxName";
      m_pTextBoxName.Size = new Size(158, 20);
      m_pTextBoxName.TabIndex = 3;
      m_pTextBoxName.Leave += new EventHandler(TextBoxName_Leave);
      //
      // m_pLabelDisplayName
      //
      m_pLabelDisplayName.AutoSize = true;
      m_pLabelDisplayName.Location = new Point(3, 67);
      m_pLabelDisplayName.Name = "m_pLabelDisplayName";
      m_pLabelDisplayName.Size = new Size(72, 13);
      m_pLabelDisplayName.TabIndex = 4;
      m_pLabelDisplayName.Text = "DisplayName:";
      //
      // m_pTextBoxDisplayName
      //
      m_pTextBoxDisplayName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxDisplayName.Location = new Point(109, 64);
      m_pTextBoxDisplayName.Name = "m_pTextBoxDisplayName";
      m_pTextBoxDisplayName.Size = new Size(158, 20);
      m_pTextBoxDisplayName.TabIndex = 5;
      m_pTextBoxDisplayName.Leave += new EventHandler(TextBoxDisplayName_Leave);
      //
      // m_pLabelDescription
      //
      m_pLabelDescription.AutoSize = true;
      m_pLabelDescription.Location = new Point(3, 93);
      m_pLabelDescription.Name = "m_pLabelDescription";
      m_pLabelDescription.Size = new Size(63, 13);
      m_pLabelDescription.TabIndex = 6;
      m_pLabelDescription.Text = "Description:";
      //
      // m_pTextBoxDescription
      //
      m_pTextBoxDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxDescription.Location = new Point(109, 90);
      m_pTextBoxDescription.Multiline = true;
      m_pTextBoxDescription.Name = "m_pTextBoxDescription";
      m_pTextBoxDescription.Size = new Size(158, 54);
      m_pTextBoxDescription.TabIndex = 7;
      m_pTextBoxDescription.Leave += new EventHandler(TextBoxDescription_Leave);
      //
      // m_pLabelValueType
      //
      m_pLabelValueType.AutoSize = true;
      m_pLabelValueType.Location = new Point(3, 152);
      m_pLabelValueType.Margin = new Padding(2, 0, 2, 0);
      m_pLabelValueType.Name = "m_pLabelValueType";
      m_pLabelValueType.Size = new Size(60, 13);
      m_pLabelValueType.TabIndex = 8;
      m_pLabelValueType.Text = "Value type:";
      //
      // m_pTextBoxValueType
      //
      m_pTextBoxValueType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxValueType.Enabled = false;
      m_pTextBoxValueType.Location = new Point(109, 150);
      m_pTextBoxValueType.Margin = new Padding(2);
      m_pTextBoxValueType.Name = "m_pTextBoxValueType";
      m_pTextBoxValueType.Size = new Size(158, 20);
      m_pTextBoxValueType.TabIndex = 9;
      //
      // m_pLabelUOM
      //
      m_pLabelUOM.AutoSize = true;
      m_pLabelUOM.Location = new Point(3, 176);
      m_pLabelUOM.Margin = new Padding(2, 0, 2, 0);
      m_pLabelUOM.Name = "m_pLabelUOM";
      m_pLabelUOM.Size = new Size(35, 13);
      m_pLabelUOM.TabIndex = 10;
      m_pLabelUOM.Text = "UOM:";
      //
      // m_pTextBoxUOM
      //
      m_pTextBoxUOM.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxUOM.Location = new Point(109, 174);
      m_pTextBoxUOM.Margin = new Padding(2);
      m_pTextBoxUOM.Name = "m_pTextBoxUOM";
      m_pTextBoxUOM.Size = new Size(158, 20);
      m_pTextBoxUOM.TabIndex = 11;
      m_pTextBoxUOM.Leave += new EventHandler(TextBoxUOM_Leave);
      //
      // m_pLabelRangeSpecification
      //
      m_pLabelRangeSpecification.AutoSize = true;
      m_pLabelRangeSpecification.Location = new Point(3, 199);
      m_pLabelRangeSpecification.Margin = new Padding(2, 0, 2, 0);
      m_pLabelRangeSpecification.Name = "m_pLabelRangeSpecification";
      m_pLabelRangeSpecification.Size = new Size(104, 13);
      m_pLabelRangeSpecification.TabIndex = 12;
      m_pLabelRangeSpecification.Text = "Range specification:";
      //
      // m_pTextBoxRangeSpecification
      //
      m_pTextBoxRangeSpecification.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
      m_pTextBoxRangeSpecification.Location = new Point(109, 197);
      m_pTextBoxRangeSpecification.Margin = new Padding(2);
      m_pTextBoxRangeSpecification.Name = "m_pTextBoxRangeSpecification";
      m_pTextBoxRangeSpecification.Size = new Size(158, 20);
      m_pTextBoxRangeSpecification.TabIndex = 13;
      m_pTextBoxRangeSpecification.Leave += new EventHandler(TextBoxRangeSpecification_Leave);
      //
      // m_pLabelPackage
      //
      m_pLabelPackage.AutoSize = true;
      m_pLabelPackage.Location = new Point(3, 222);
      m_pLabelPackage.Name = "m_pLabelPackage";
      m_pLabelPackage.Size = new Size(53, 13);
      m_pLabelPackage.TabIndex = 14;
      m_pLabelPackage.Text = "Package:";
      //
      // m_pTaskItemPackage
      //
      m_pTaskItemPackage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
      m_pTaskItemPackage.AutoSize = true;
      m_pTaskItemPackage.ImageAlign = ContentAlignment.MiddleLeft;
      m_pTaskItemPackage.Location = new Point(106, 222);
      m_pTaskItemPackage.Name = "m_pTaskItemPackage";
      m_pTaskItemPackage.Size = new Size(50, 13);
      m_pTaskItemPackage.TabIndex = 15;
      m_pTaskItemPackage.TabStop = true;
      m_pTaskItemPackage.Text = "Package";
      //
      // m_pButtonSubmit
      //
      m_pButtonSubmit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      m_pButtonSubmit.Location = new Point(192, 217);
      m_pButtonSubmit.Name = "m_pButtonSubmit";
      m_pButtonSubmit.Size = new Size(75, 23);
      m_pButtonSubmit.TabIndex = 16;
      m_pButtonSubmit.Text = "Save";
      m_pButtonSubmit.UseVisualStyleBackColor = true;
      m_pButtonSubmit.Click += new EventHandler(ButtonSubmit_Click);
      //
      // PropertiesControl
      //
      AutoScaleMode = AutoScaleMode.None;
      Controls.Add(m_pButtonSubmit);
      Controls.Add(m_pTaskItemPackage);
      Controls.Add(m_pLabelPackage);
      Controls.Add(m_pTextBoxRangeSpecification);
      Controls.Add(m_pLabelRangeSpecification);
      Controls.Add(m_pTextBoxUOM);
      Controls.Add(m_pLabelUOM);
      Controls.Add(m_pTextBoxValueType);
      Controls.Add(m_pLabelValueType);
      Controls.Add(m_pTextBoxDescription);
      Controls.Add(m_pLabelDescription);
      Controls.Add(m_pTextBoxDisplayName);
      Controls.Add(m_pLabelDisplayName);
      Controls.Add(m_pTextBoxName);
      Controls.Add(m_pLabelName);
      Controls.Add(m_pTextBoxID);
      Controls.Add(m_pLabelID);
      MinimumSize = new Size(270, 239);
      Name = "PropertiesControl";
      Size = new Size(270, 239);
      ResumeLayout(false);
      PerformLayout();
    }
  }
}
