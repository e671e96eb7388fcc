/*
 * A dialog that lets the user check packages from an IDataService, set view prefixes and a
 * database server, and write the SQL bridge views script the service returns to a chosen file. The
 * constructor fills the path combo from a recent-paths text file, and the Load handler fills the
 * package list, pre-checking the ids given to the constructor. Generate runs validation, stores
 * the path in the recent list, then GenerateViews sends the checked package names to the service
 * and passes the script to SaveToFile, which asks CanWrite before writing. While this runs, GuiOff
 * disables the controls and shows a log box that Log writes to, and GuiOn restores them in a
 * finally block. Two buttons widen the checked set by asking the service for related packages
 * until a pass checks nothing new.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
  /// <summary>
  /// Setting DialogResult closes the modal form: OK is set only after the service call and
  /// SaveToFile return without throwing, and Cancel is set by the Cancel button.
  /// </summary>
  public class SqlBridgeViewsGenerateDialog : Form
  {
    /// <summary>
    /// Used for the package list, the dependency lookups and view generation; the service-taking
    /// constructor rejects null, while the parameterless one leaves it null.
    /// </summary>
    private IDataService m_pService;

    /// <summary>
    /// Chains to the service constructor, so the list and the recent paths exist before the id is
    /// added; LoadPackageList later checks the package whose Id matches.
    /// </summary>
    public SqlBridgeViewsGenerateDialog(IDataService pService, string packageId) : this(pService)
    {
      selectedPackagesId.Add(packageId);
    }
    /// <summary>
    /// Keeps the caller's list reference in place of the empty default list; its ids are matched
    /// against PackageInfo.Id when the list loads.
    /// </summary>
    public SqlBridgeViewsGenerateDialog(IDataService pService, List<string> packagesId) : this(pService)
    {
      selectedPackagesId = packagesId;
    }

    /// <summary>
    /// Text file under the configuration path with one output path per line, newest first and at
    /// most 10 lines; read by the constructor and rewritten by AddToRecentList.
    /// </summary>
    internal readonly string recentFolder = Path.Combine(ConfigurationHelper.ConfigurationPath, "SqlBridgeViewsExportDialog.txt");
    /// <summary>
    /// Package ids to pre-check when the list loads; compared by exact string match with
    /// PackageInfo.Id.
    /// </summary>
    private List<String> selectedPackagesId = new List<String>();

    #region Con-/Destructor
    /// <summary>
    /// Throws ArgumentException for a null service, then loads each line of the recent-paths file
    /// as a combo item.
    /// </summary>
    public SqlBridgeViewsGenerateDialog(IDataService pService)
    {
      this.m_pService = pService;
      if(pService == null)
      {
        throw new ArgumentException("Service should not be null", "pService");
      }

      InitializeComponent();
      if (File.Exists(recentFolder))
      {
        foreach (string fileName in File.ReadAllLines(recentFolder))
        {
          this.m_ComboBoxFolderName.Items.Add(fileName);
        }
      }
    }

    /// <summary>
    /// Leaves m_pService null, so any service call made later throws; LoadPackageList catches that
    /// and reports it.
    /// </summary>
    public SqlBridgeViewsGenerateDialog()
    {
      InitializeComponent();
    }
    #endregion
    #region Events
    /// <summary>
    /// Starts from the current combo text and only writes the accepted path back; nothing is
    /// created on disk here.
    /// </summary>
    private void btnBrowseFolder_Click(object sender, EventArgs e)
    {
      SaveFileDialog dlg = new SaveFileDialog();
      dlg.FileName = this.m_ComboBoxFolderName.Text;
      dlg.Filter = "MS SQL files (*.sql)|*.sql|All files (*.*)|*.*";

      if (dlg.ShowDialog() == DialogResult.OK)
      {
        this.m_ComboBoxFolderName.Text = dlg.FileName;
      }
    }

    private void btnCancel_Click(object sender, EventArgs e)
    {
      DialogResult = DialogResult.Cancel;
    }

    /// <summary>
    /// Validation may already create the target folder, and the path enters the recent list before
    /// generation, so both persist even when generation fails.
    /// </summary>
    private void btnOk_Click(object sender, EventArgs e)
    {
      if (!InputDataValidation())
      {
        return;
      }

      AddToRecentList();

      GenerateViews();
    }

    /// <summary>
    /// Does the exporting work.
    /// </summary>
    private void GenerateViews()
    {
      // save current list size and row
      int oldLvwPackagesHeight = this.lvwPackages.Height;

      // The height is saved before GuiOff shrinks the list, so the finally block can restore it
      // after success or failure.
      try
      {
        // disable GUI for the moment
        GuiOff();

        string sqlBridgeContent;
        List<string> packagesName = new List<string>();
        // Each item's Tag holds the PackageInfo set in LoadPackageList; names, not ids, go to the
        // service, in the list's current order.
        foreach (ListViewItem lvi in lvwPackages.Items)
        {
          if (lvi.Checked)
          {
            PackageInfo pPackageInfo = (PackageInfo)lvi.Tag;
            packagesName.Add(pPackageInfo.Name);
          }
        }
        // The arguments are the object-type view prefix, the relationship-type prefix, the
        // package-prefix flag, the table prefix and the combo text "MS SQL Server" or "Oracle";
        // the script comes back through the out parameter.
        this.m_pService.SqlBridgeGenerateViews(packagesName.ToArray(),
          this.tbxObjTypePrefix.Text,
          this.tbxRelTypePrefix.Text,
          this.ckbxPackagePrefix.Checked,
          this.tbxTablePrefix.Text,
          this.combxDatabaseServer.Text,
          out sqlBridgeContent);

        SaveToFile(sqlBridgeContent);
        MessageBox.Show("Successfuly generated sql bridge views.", "Generate Sql bridge views.", MessageBoxButtons.OK, MessageBoxIcon.Information);

        // indicate success
        DialogResult = DialogResult.OK;
      }
      catch (Exception ex)
      {
        // Errors from the service or the file write are reported here; DialogResult stays unset,
        // so the dialog remains open for another try.
        GUIExceptionHelper.ManageException(this, "Error generating Sql bridge views", ex);
      }
      finally
      {
        // enable GUI
        GuiOn(oldLvwPackagesHeight);
      }
    }

    /// <summary>
    /// Writes the script to the path in the combo, logging each step in the log box; CanWrite
    /// decides whether an existing file may be replaced.
    /// </summary>
    private void SaveToFile(string sqlBridgeViews)
    {
      string strFileName = this.m_ComboBoxFolderName.Text;
      Log(string.Format("Generate sql bridge views [{0}]...", strFileName));

      // UTF-8 keeps every character of the names, as the web site's download of the same script.
      UTF8Encoding encoding = new UTF8Encoding();
      // Encoding.GetBytes adds no byte order mark, so the file holds only the encoded script.
      byte[] baData = encoding.GetBytes(sqlBridgeViews);

      bool cancel;
      // On Cancel it returns before the writing message is logged and before anything touches the
      // file.
      bool canWrite = CanWrite(strFileName, out cancel);
      if (cancel)
      {
        return;
      }

      Log(string.Format("  writing to [{0}]...", strFileName));
      if (canWrite)
      {
        // FileMode.Create truncates an existing file; FileShare.None makes the open fail if
        // another handle holds the file, and that exception reaches the catch in GenerateViews.
        FileStream file = new FileStream(strFileName, FileMode.Create, FileAccess.Write, FileShare.None);
        file.Write(baData, 0, baData.Length);
        file.Close();
        Log(string.Format("  wrote to [{0}]...", strFileName));
      }
      else
      {
        Log(string.Format("  File [{0}] exists. Colud not be overwritten.", strFileName));
        return;
      }

      return;
    }

    /// <summary>
    /// Moves the chosen path to the front: with [a, b, c] on file and b chosen, Remove and Insert
    /// give [b, a, c], and an eleventh entry is cut by RemoveRange.
    /// </summary>
    private void AddToRecentList()
    {
      string strFileName = this.m_ComboBoxFolderName.Text;
      List<string> values = new List<string>(File.Exists(recentFolder) ? File.ReadAllLines(recentFolder) : new string[] { });
      values.Remove(strFileName);
      values.Insert(0, strFileName);
      if (values.Count > 10)
      {
        values.RemoveRange(10, values.Count - 10);
      }

      File.WriteAllLines(recentFolder, values.ToArray());
    }

    /// <summary>
    /// Validates the user input.
    /// </summary>
    /// <returns><c>true</c> if valid</returns>
    private bool InputDataValidation()
    {
      string strFileName = this.m_ComboBoxFolderName.Text;

      // Only an empty or null path is rejected here; the path's other parts are checked by the
      // directory test below.
      if (string.IsNullOrEmpty(strFileName))
      {
        MessageBox.Show("Please enter filename!", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      // The scan only needs one checked item; it does not stop early, so all items are visited.
      bool anyChecked = false;
      foreach (ListViewItem lvi in lvwPackages.Items)
      {
        if (lvi.Checked)
        {
          anyChecked = true;
        }
      }

      if (!anyChecked)
      {
        MessageBox.Show("Please select any package to export!", CL10nHelper.L10n("General.Note"), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return false;
      }

      // If the folder is missing the user may create it now, before generation; answering No
      // aborts, and a created folder stays even if generation fails later.
      string strPath = Path.GetDirectoryName(strFileName);
      if (!Directory.Exists(strPath))
      {
        DialogResult result = MessageBox.Show("Folder " + strPath + " does not exist. Do you want to create this folder?", "Folder does not exist.", MessageBoxButtons.YesNo);
        if (result == DialogResult.Yes)
        {
          // create folder
          Directory.CreateDirectory(strPath);
        }
        else
        {
          return false;
        }
      }

      return true;
    }

    /// <summary>
    /// Dialog specific initialization.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SqlBridgeViewsExportDialog_Load(object sender, EventArgs e)
    {
      // The style is applied before the list loads; LoadPackageList may close the form when the
      // service reports failure.
      StyleExtender.ApplyStyle(this);

      this.Icon = RaltaDor.IceNet.Client.Studio.Controls.Properties.Resources.App;

      LoadPackageList();

      // Selects "MS SQL Server", the first item added in InitializeComponent, so the server text
      // sent to the service starts non-empty.
      this.combxDatabaseServer.SelectedIndex = 0;
    }

    /// <summary>
    /// Writing rights for the given path?
    /// </summary>
    /// <param name="fileName"></param>
    /// <param name="cancel"></param>
    /// <returns></returns>
    private bool CanWrite(string fileName, out bool cancel)
    {
      cancel = false;
      bool bCanWrite = true;

      // A missing file gives true without a prompt; an existing file prompts when overwrite is
      // off, or when it is on and the file is read-only, and otherwise gives true.
      FileInfo fi = new FileInfo(fileName);
      if (fi.Exists)
      {
        // file exists
        if (!this.chkOverride.Checked)
        {
          // attribute for override is set off
          bCanWrite = false;

          // Yes gives true, No gives false with cancel false, and Cancel gives false with cancel
          // true so SaveToFile stops without logging a refusal.
          DialogResult dr = MessageBox.Show(
                                            Path.GetFileName(fileName) + " package exists in this directory. Would you like to overwrite this file anyway?",
                                            CL10nHelper.L10n("General.Note"),
                                            MessageBoxButtons.YesNoCancel,
                                            MessageBoxIcon.Warning);
          // Clearing IsReadOnly changes the file's attribute on disk at once, before the write,
          // and it stays cleared if the write then fails.
          if (dr == DialogResult.Yes)
          {
            // yes, overwrite
            bCanWrite = true;

            // set file write protection off
            fi.IsReadOnly = false;
          }
          else if (dr == DialogResult.No)
          {
            // no, do not overwrite
            bCanWrite = false;
          }
          else if (dr == DialogResult.Cancel)
          {
            // cancel export
            cancel = true;
            return false;
          }
        }
        else
        {
          // attribute for overwite is set on
          if (fi.IsReadOnly)
          {
            // file is write protected
            DialogResult dr = MessageBox.Show(
                                              Path.GetFileName(fileName) + " package is write protected. Would you like to overwrite this file anyway?",
                                              CL10nHelper.L10n("General.Note"),
                                              MessageBoxButtons.YesNoCancel,
                                              MessageBoxIcon.Warning);
            // Same Yes/No/Cancel handling as the prompt for an unchecked overwrite option, reached
            // only for read-only files.
            if (dr == DialogResult.Yes)
            {
              // yes, overwrite
              bCanWrite = true;

              // set file write protection off
              fi.IsReadOnly = false;
            }
            else if (dr == DialogResult.No)
            {
              // no, do not overwrite
              bCanWrite = false;
            }
            else if (dr == DialogResult.Cancel)
            {
              // cancel export
              cancel = true;
              return false;
            }
          }
          else
          {
            // file is not write protected
            bCanWrite = true;
          }
        }
      }

      return bCanWrite;
    }

    /// <summary>
    /// Switches the GUI on again.
    /// </summary>
    /// <param name="oldHeight"></param>
    private void GuiOn(int oldHeight)
    {
      // Restores the height saved by GenerateViews and hides the log again; the log text stays
      // until the next GuiOff clears it.
      this.lvwPackages.Height = oldHeight;
      this.tbxLog.Visible = false;
      this.m_ComboBoxFolderName.Enabled = true;
      this.btnBrowseFile.Enabled = true;
      this.lvwPackages.Enabled = true;
      this.gbxOptions.Enabled = true;
      this.btnOk.Enabled = true;
      this.btnCancel.Enabled = true;
      this.btnSelect.Enabled = true;
      this.btnUnselect.Enabled = true;
    }

    /// <summary>
    /// Switches the GUI off.
    /// </summary>
    private void GuiOff()
    {
      // The shrunken list leaves room for the log box at y 178 in the same group box; Cancel is
      // disabled too, so the dialog cannot be closed through it mid-run.
      this.lvwPackages.Height = 112;
      this.tbxLog.Visible = true;
      this.tbxLog.Clear();
      this.m_ComboBoxFolderName.Enabled = false;
      this.btnBrowseFile.Enabled = false;
      this.lvwPackages.Enabled = false;
      this.gbxOptions.Enabled = false;
      this.btnOk.Enabled = false;
      this.btnCancel.Enabled = false;
      this.btnSelect.Enabled = false;
      this.btnUnselect.Enabled = false;
    }

    /// <summary>
    /// Sends output to the output window.
    /// </summary>
    /// <param name="message">The String to be sent.</param>
    private void Log(string message)
    {
      // Add line to window and let window scroll to the newly added line
      this.tbxLog.Text += message + Environment.NewLine;
      // Placing the caret at the end before ScrollToCaret keeps the newest line in view.
      this.tbxLog.Select(this.tbxLog.Text.Length, 0);
      this.tbxLog.ScrollToCaret();
      // prevent exceptions for List callbacks
      Application.DoEvents();
    }

    /// <summary>
    /// Generates the unique file name out of Context information.
    /// </summary>
    /// <param name="pPackageInfo"></param>
    /// <returns></returns>
    private string GenUniqueFileName(PackageInfo pPackageInfo)
    {
      string str = Path.Combine(this.m_ComboBoxFolderName.Text, pPackageInfo.Name);

      string strExtNorm = ".icemodel";
      string strExtZip = ".zip";

      // look which files exist
      string strFileNameNorm = str + strExtNorm;
      string strFileNameZip = str + strExtZip;

      int j = 0;
      while (System.IO.File.Exists(strFileNameNorm) || System.IO.File.Exists(strFileNameZip))
      {
        j++;
        strFileNameNorm = str + "[" + j.ToString() + "]" + strExtNorm;
        strFileNameZip = str + "[" + j.ToString() + "]" + strExtZip;
      }

      return strFileNameNorm;
    }

    private void LoadPackageList()
    {
      // Both views share CImageHelper.ImageList, so GetIndex below gives the package icon's index
      // in that list.
      this.lvwPackages.SmallImageList = CImageHelper.ImageList;
      this.lvwPackages.LargeImageList = CImageHelper.ImageList;

      try
      {
        PackageInfo[] pacInfoList;
        // A false result shows an error and closes the dialog; an exception is reported while the
        // dialog stays open with whatever items were added.
        if (this.m_pService.PackageGetList(out pacInfoList))
        {
          this.lvwPackages.BeginUpdate();

          foreach (PackageInfo pacInfo in pacInfoList)
          {
            ListViewItem itemPackage = new ListViewItem(pacInfo.DisplayName);
            itemPackage.SubItems.Add(pacInfo.Description);
            itemPackage.ImageIndex = CImageHelper.GetIndex("System-Package");
            itemPackage.Tag = pacInfo;
            // Pre-checks packages whose Id was passed to a constructor; ids without a matching
            // package are ignored.
            if(selectedPackagesId.Contains(pacInfo.Id))
            {
              itemPackage.Checked = true;
            }
            this.lvwPackages.Items.Add(itemPackage);
          }

          this.lvwPackages.EndUpdate();
        }
        else
        {
          MessageBox.Show(this, "Error loading packages", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
          this.Close();
        }
      }
      catch (Exception ex)
      {
        GUIExceptionHelper.ManageException(this, "Error loading packages", ex);
      }
    }

    /// <summary>
    /// Only the first column sorts: None or Descending becomes Ascending, Ascending becomes
    /// Descending, and ListView compares item text.
    /// </summary>
    private void lvwPackages_ColumnClick(object sender, ColumnClickEventArgs e)
    {
      this.lvwPackages.BeginUpdate();
      if (e.Column == 0)
      {
        if (this.lvwPackages.Sorting == SortOrder.None || this.lvwPackages.Sorting == SortOrder.Descending)
          this.lvwPackages.Sorting = SortOrder.Ascending;
        else
          this.lvwPackages.Sorting = SortOrder.Descending;
        this.lvwPackages.Sort();
      }
      this.lvwPackages.EndUpdate();
    }

    private void btnSelect_Click(object sender, EventArgs e)
    {
      foreach (ListViewItem lvi in this.lvwPackages.Items)
      {
        lvi.Checked = true;
      }
    }

    private void btnUnselect_Click(object sender, EventArgs e)
    {
      foreach (ListViewItem lvi in this.lvwPackages.Items)
      {
        lvi.Checked = false;
      }
    }

    /// <summary>
    /// Checks every package the checked ones depend on, recursively: with A checked, A needing B
    /// and B needing C, pass one checks B, pass two checks C, and pass three checks nothing and
    /// stops.
    /// </summary>
    private void buttonDependentPackages_Click(object sender, EventArgs e)
    {
      List<string> newSelectedPackages = new List<string>();
      List<string> selectedPackages = new List<string>();
      bool anyNewChecked;
      do
      {
        anyNewChecked = false;
        foreach (ListViewItem lvi in this.lvwPackages.Items)
        {
          if (lvi.Checked)
          {
            var pacInfo = (PackageInfo)lvi.Tag;
            selectedPackages.Add(pacInfo.Name);
            PackageInfo[] pacInfoList;
            // Called once for every checked item in every pass; the names it returns are collected
            // without duplicates.
            this.m_pService.PackageGetDependencies(pacInfo.Id, out pacInfoList);
            foreach (var item in pacInfoList)
            {
              if (!newSelectedPackages.Contains(item.Name))
              {
                newSelectedPackages.Add(item.Name);
              }
            }
          }
        }

        // selectedPackages keeps growing across passes, so names checked in earlier passes are
        // removed from the pending list. The loop ends when a pass checks no further package.
        foreach (var item in selectedPackages)
        {
          newSelectedPackages.Remove(item);
        }

        // this is not yet supported (PackageGetDependencies does not return Core package)
        // it seems _Core_ has an Id >= 100
        newSelectedPackages.Remove("Core");
        // some template packages break the algorithm
        newSelectedPackages.Remove("Respository");

        // anyNewChecked is set only for an item that was unchecked, so each repeated pass adds at
        // least one item and the loop ends within the list's size.
        foreach (ListViewItem lvi in this.lvwPackages.Items)
        {
          var pacInfo = (PackageInfo)lvi.Tag;
          if (newSelectedPackages.Contains(pacInfo.Name))
          {
            if (!lvi.Checked)
            {
              anyNewChecked = true;
            }
            lvi.Checked = true;
          }
        }

      } while (anyNewChecked);

      this.lvwPackages.Refresh();
      MessageBox.Show("Done!", "Done!"); 
    }

    /// <summary>
    /// button click event
    /// select all dependent packages
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void buttonSelectDependend_Click(object sender, EventArgs e)
    {
      // Same fixed-point loop as buttonDependentPackages_Click, but it follows
      // PackageGetDependendPackages and excludes no names besides those already selected.
      List<string> newDependentPackages = new List<string>();
      List<string> selectedPackages = new List<string>();
      bool anyNewChecked;
      do
      {
        anyNewChecked = false;
        foreach (ListViewItem lvi in this.lvwPackages.Items)
        {
          if (lvi.Checked)
          {
            var pacInfo = (PackageInfo)lvi.Tag;
            selectedPackages.Add(pacInfo.Name);
            PackageInfo[] pacInfoList;
            // Results are merged by name, so a package reached from several checked packages is
            // added once.
            this.m_pService.PackageGetDependendPackages(pacInfo.Id, out pacInfoList);
            foreach (var item in pacInfoList)
            {
              if (!newDependentPackages.Contains(item.Name))
              {
                newDependentPackages.Add(item.Name);
              }
            }
          }
        }

        foreach (var item in selectedPackages)
        {
          newDependentPackages.Remove(item);
        }

        // Packages named in the results but not shown in the list are skipped; only visible items
        // can be checked.
        foreach (ListViewItem lvi in this.lvwPackages.Items)
        {
          var pacInfo = (PackageInfo)lvi.Tag;

          if (newDependentPackages.Contains(pacInfo.Name))
          {
            if (!lvi.Checked)
            {
              anyNewChecked = true;
            }
            lvi.Checked = true;
          }
        }

      } while (anyNewChecked);

      this.lvwPackages.Refresh();
      MessageBox.Show("Done!", "Done!");
    }
    #endregion

    #region Windows.Forms Designer
    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Label lblDesc;
    private System.Windows.Forms.Label lblFile;
    private System.Windows.Forms.Button btnBrowseFile;
    private System.Windows.Forms.GroupBox gbxOptions;
    /// <summary>
    /// When checked, CanWrite replaces an existing writable file without asking, but still asks for
    /// a read-only one.
    /// </summary>
    private System.Windows.Forms.CheckBox chkOverride;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.Button btnOk;
    /// <summary>
    /// Holds the full output file path, not only a folder; its items are the recent paths.
    /// </summary>
    private System.Windows.Forms.ComboBox m_ComboBoxFolderName;
    private System.Windows.Forms.Label lblPackages;
    private System.Windows.Forms.GroupBox groupBoxPackages;
    private System.Windows.Forms.Button btnSelect;
    private System.Windows.Forms.Button btnUnselect;
    /// <summary>
    /// Check boxes select the packages; each item's Tag holds its PackageInfo.
    /// </summary>
    private System.Windows.Forms.ListView lvwPackages;
    private System.Windows.Forms.ColumnHeader columnHeader1;
    private System.Windows.Forms.ColumnHeader columnHeader2;
    private System.Windows.Forms.TextBox tbxLog;
    private System.Windows.Forms.Button buttonSelectDependencies;
    private System.Windows.Forms.Button buttonSelectDependend;
    private System.Windows.Forms.Label lblObjTypePrefix;
    private System.Windows.Forms.TextBox tbxObjTypePrefix;
    private System.Windows.Forms.GroupBox gbxSettings;
    private System.Windows.Forms.TableLayoutPanel tableLayoutSettings;
    private System.Windows.Forms.Panel panelSettingsLeft;
    private System.Windows.Forms.Panel panelSettingsRight;
    private System.Windows.Forms.Label lblRelTypePrefix;
    private System.Windows.Forms.TextBox tbxRelTypePrefix;
    private System.Windows.Forms.Label lblSettings;
    private System.Windows.Forms.Label lblTablePrefix;
    private System.Windows.Forms.TextBox tbxTablePrefix;
    /// <summary>
    /// Its state is passed as a flag to SqlBridgeGenerateViews; it starts checked.
    /// </summary>
    private System.Windows.Forms.CheckBox ckbxPackagePrefix;
    private System.Windows.Forms.Label lblDatabaseServer;
    /// <summary>
    /// DropDownList style limits the text to the two items, "MS SQL Server" and "Oracle".
    /// </summary>
    private System.Windows.Forms.ComboBox combxDatabaseServer;

    /// <summary>
    /// base.Dispose also disposes the child controls; components is never assigned in
    /// InitializeComponent, so the first branch is skipped.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// Wires "..." to btnBrowseFolder_Click, "select dependencies" to
    /// buttonDependentPackages_Click, "select dependend" to buttonSelectDependend_Click and Load to
    /// SqlBridgeViewsExportDialog_Load; it sets the prefixes "v_ice_" and "v_ice_rel_" and leaves
    /// overwrite unchecked.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblDesc = new System.Windows.Forms.Label();
      this.lblFile = new System.Windows.Forms.Label();
      this.btnBrowseFile = new System.Windows.Forms.Button();
      this.gbxOptions = new System.Windows.Forms.GroupBox();
      this.chkOverride = new System.Windows.Forms.CheckBox();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnOk = new System.Windows.Forms.Button();
      this.m_ComboBoxFolderName = new System.Windows.Forms.ComboBox();
      this.lblPackages = new System.Windows.Forms.Label();
      this.groupBoxPackages = new System.Windows.Forms.GroupBox();
      this.buttonSelectDependend = new System.Windows.Forms.Button();
      this.buttonSelectDependencies = new System.Windows.Forms.Button();
      this.btnSelect = new System.Windows.Forms.Button();
      this.btnUnselect = new System.Windows.Forms.Button();
      this.lvwPackages = new System.Windows.Forms.ListView();
      this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
      this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
      this.tbxLog = new System.Windows.Forms.TextBox();
      this.lblObjTypePrefix = new System.Windows.Forms.Label();
      this.tbxObjTypePrefix = new System.Windows.Forms.TextBox();
      this.gbxSettings = new System.Windows.Forms.GroupBox();
      this.tableLayoutSettings = new System.Windows.Forms.TableLayoutPanel();
      this.panelSettingsLeft = new System.Windows.Forms.Panel();
      this.lblTablePrefix = new System.Windows.Forms.Label();
      this.tbxTablePrefix = new System.Windows.Forms.TextBox();
      this.panelSettingsRight = new System.Windows.Forms.Panel();
      this.combxDatabaseServer = new System.Windows.Forms.ComboBox();
      this.ckbxPackagePrefix = new System.Windows.Forms.CheckBox();
      this.lblDatabaseServer = new System.Windows.Forms.Label();
      this.lblRelTypePrefix = new System.Windows.Forms.Label();
      this.tbxRelTypePrefix = new System.Windows.Forms.TextBox();
      this.lblSettings = new System.Windows.Forms.Label();
      this.gbxOptions.SuspendLayout();
      this.groupBoxPackages.SuspendLayout();
      this.gbxSettings.SuspendLayout();
      this.tableLayoutSettings.SuspendLayout();
      this.panelSettingsLeft.SuspendLayout();
      this.panelSettingsRight.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblDesc
      // 
      this.lblDesc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.lblDesc.Location = new System.Drawing.Point(1, 6);
      this.lblDesc.Name = "lblDesc";
      this.lblDesc.Size = new System.Drawing.Size(681, 24);
      this.lblDesc.TabIndex = 0;
      this.lblDesc.Text = "Select packages to generate SQL bridge views and choose the destination folder in" +
    " your file system. Adjust settings if necessary.";
      // 
      // lblFile
      // 
      this.lblFile.AutoSize = true;
      this.lblFile.Location = new System.Drawing.Point(1, 40);
      this.lblFile.Name = "lblFile";
      this.lblFile.Size = new System.Drawing.Size(23, 13);
      this.lblFile.TabIndex = 1;
      this.lblFile.Text = "File";
      // 
      // btnBrowseFile
      // 
      this.btnBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnBrowseFile.Location = new System.Drawing.Point(653, 36);
      this.btnBrowseFile.Name = "btnBrowseFile";
      this.btnBrowseFile.Size = new System.Drawing.Size(29, 22);
      this.btnBrowseFile.TabIndex = 3;
      this.btnBrowseFile.Text = "...";
      this.btnBrowseFile.UseVisualStyleBackColor = true;
      this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFolder_Click);
      // 
      // gbxOptions
      // 
      this.gbxOptions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.gbxOptions.Controls.Add(this.chkOverride);
      this.gbxOptions.Location = new System.Drawing.Point(61, 475);
      this.gbxOptions.Name = "gbxOptions";
      this.gbxOptions.Size = new System.Drawing.Size(621, 48);
      this.gbxOptions.TabIndex = 6;
      this.gbxOptions.TabStop = false;
      this.gbxOptions.Text = "Options";
      // 
      // chkOverride
      // 
      this.chkOverride.AutoSize = true;
      this.chkOverride.Location = new System.Drawing.Point(20, 19);
      this.chkOverride.Name = "chkOverride";
      this.chkOverride.Size = new System.Drawing.Size(120, 17);
      this.chkOverride.TabIndex = 0;
      this.chkOverride.Text = "overwite existing file";
      this.chkOverride.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.Location = new System.Drawing.Point(607, 529);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 7;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      // 
      // btnOk
      // 
      this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnOk.Location = new System.Drawing.Point(526, 529);
      this.btnOk.Name = "btnOk";
      this.btnOk.Size = new System.Drawing.Size(75, 23);
      this.btnOk.TabIndex = 8;
      this.btnOk.Text = "Generate";
      this.btnOk.UseVisualStyleBackColor = true;
      this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
      // 
      // m_ComboBoxFolderName
      // 
      this.m_ComboBoxFolderName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.m_ComboBoxFolderName.FormattingEnabled = true;
      this.m_ComboBoxFolderName.Location = new System.Drawing.Point(61, 37);
      this.m_ComboBoxFolderName.Name = "m_ComboBoxFolderName";
      this.m_ComboBoxFolderName.Size = new System.Drawing.Size(586, 21);
      this.m_ComboBoxFolderName.TabIndex = 13;
      // 
      // lblPackages
      // 
      this.lblPackages.AutoSize = true;
      this.lblPackages.Location = new System.Drawing.Point(1, 72);
      this.lblPackages.Name = "lblPackages";
      this.lblPackages.Size = new System.Drawing.Size(55, 13);
      this.lblPackages.TabIndex = 4;
      this.lblPackages.Text = "Packages";
      // 
      // groupBoxPackages
      // 
      this.groupBoxPackages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.groupBoxPackages.Controls.Add(this.buttonSelectDependend);
      this.groupBoxPackages.Controls.Add(this.buttonSelectDependencies);
      this.groupBoxPackages.Controls.Add(this.btnSelect);
      this.groupBoxPackages.Controls.Add(this.btnUnselect);
      this.groupBoxPackages.Controls.Add(this.lvwPackages);
      this.groupBoxPackages.Controls.Add(this.tbxLog);
      this.groupBoxPackages.Location = new System.Drawing.Point(61, 60);
      this.groupBoxPackages.Name = "groupBoxPackages";
      this.groupBoxPackages.Size = new System.Drawing.Size(621, 289);
      this.groupBoxPackages.TabIndex = 15;
      this.groupBoxPackages.TabStop = false;
      // 
      // buttonSelectDependend
      // 
      this.buttonSelectDependend.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSelectDependend.Location = new System.Drawing.Point(494, 127);
      this.buttonSelectDependend.Name = "buttonSelectDependend";
      this.buttonSelectDependend.Size = new System.Drawing.Size(121, 23);
      this.buttonSelectDependend.TabIndex = 20;
      this.buttonSelectDependend.Text = "select dependend";
      this.buttonSelectDependend.UseVisualStyleBackColor = true;
      this.buttonSelectDependend.Click += new System.EventHandler(this.buttonSelectDependend_Click);
      // 
      // buttonSelectDependencies
      // 
      this.buttonSelectDependencies.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.buttonSelectDependencies.Location = new System.Drawing.Point(494, 98);
      this.buttonSelectDependencies.Name = "buttonSelectDependencies";
      this.buttonSelectDependencies.Size = new System.Drawing.Size(121, 23);
      this.buttonSelectDependencies.TabIndex = 19;
      this.buttonSelectDependencies.Text = "select dependencies";
      this.buttonSelectDependencies.UseVisualStyleBackColor = true;
      this.buttonSelectDependencies.Click += new System.EventHandler(this.buttonDependentPackages_Click);
      // 
      // btnSelect
      // 
      this.btnSelect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnSelect.Location = new System.Drawing.Point(494, 21);
      this.btnSelect.Name = "btnSelect";
      this.btnSelect.Size = new System.Drawing.Size(121, 23);
      this.btnSelect.TabIndex = 17;
      this.btnSelect.Text = "select all";
      this.btnSelect.UseVisualStyleBackColor = true;
      this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
      // 
      // btnUnselect
      // 
      this.btnUnselect.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btnUnselect.Location = new System.Drawing.Point(494, 50);
      this.btnUnselect.Name = "btnUnselect";
      this.btnUnselect.Size = new System.Drawing.Size(121, 23);
      this.btnUnselect.TabIndex = 16;
      this.btnUnselect.Text = "unselect all";
      this.btnUnselect.UseVisualStyleBackColor = true;
      this.btnUnselect.Click += new System.EventHandler(this.btnUnselect_Click);
      // 
      // lvwPackages
      // 
      this.lvwPackages.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.lvwPackages.CheckBoxes = true;
      this.lvwPackages.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1,
            this.columnHeader2});
      this.lvwPackages.Location = new System.Drawing.Point(6, 12);
      this.lvwPackages.Name = "lvwPackages";
      this.lvwPackages.Size = new System.Drawing.Size(482, 268);
      this.lvwPackages.TabIndex = 15;
      this.lvwPackages.UseCompatibleStateImageBehavior = false;
      this.lvwPackages.View = System.Windows.Forms.View.Details;
      // 
      // columnHeader1
      // 
      this.columnHeader1.Text = "Name";
      this.columnHeader1.Width = 150;
      // 
      // columnHeader2
      // 
      this.columnHeader2.Text = "Description";
      this.columnHeader2.Width = 100;
      // 
      // tbxLog
      // 
      this.tbxLog.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                    | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxLog.Location = new System.Drawing.Point(6, 178);
      this.tbxLog.Multiline = true;
      this.tbxLog.Name = "tbxLog";
      this.tbxLog.ReadOnly = true;
      this.tbxLog.Size = new System.Drawing.Size(482, 102);
      this.tbxLog.TabIndex = 18;
      // 
      // lblObjTypePrefix
      // 
      this.lblObjTypePrefix.Location = new System.Drawing.Point(3, 5);
      this.lblObjTypePrefix.Name = "lblObjTypePrefix";
      this.lblObjTypePrefix.Size = new System.Drawing.Size(142, 13);
      this.lblObjTypePrefix.TabIndex = 0;
      this.lblObjTypePrefix.Text = "View Prefix (Object Types):";
      // 
      // tbxObjTypePrefix
      // 
      this.tbxObjTypePrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxObjTypePrefix.Location = new System.Drawing.Point(3, 22);
      this.tbxObjTypePrefix.Name = "tbxObjTypePrefix";
      this.tbxObjTypePrefix.Size = new System.Drawing.Size(295, 20);
      this.tbxObjTypePrefix.TabIndex = 18;
      this.tbxObjTypePrefix.Text = "v_ice_";
      // 
      // gbxSettings
      // 
      this.gbxSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.gbxSettings.Controls.Add(this.tableLayoutSettings);
      this.gbxSettings.Location = new System.Drawing.Point(61, 355);
      this.gbxSettings.Name = "gbxSettings";
      this.gbxSettings.Padding = new System.Windows.Forms.Padding(3, 0, 3, 3);
      this.gbxSettings.Size = new System.Drawing.Size(621, 114);
      this.gbxSettings.TabIndex = 19;
      this.gbxSettings.TabStop = false;
      // 
      // tableLayoutSettings
      // 
      this.tableLayoutSettings.ColumnCount = 2;
      this.tableLayoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutSettings.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutSettings.Controls.Add(this.panelSettingsLeft, 0, 0);
      this.tableLayoutSettings.Controls.Add(this.panelSettingsRight, 1, 0);
      this.tableLayoutSettings.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutSettings.Location = new System.Drawing.Point(3, 13);
      this.tableLayoutSettings.Name = "tableLayoutSettings";
      this.tableLayoutSettings.RowCount = 1;
      this.tableLayoutSettings.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutSettings.Size = new System.Drawing.Size(615, 98);
      this.tableLayoutSettings.TabIndex = 0;
      // 
      // panelSettingsLeft
      // 
      this.panelSettingsLeft.Controls.Add(this.lblTablePrefix);
      this.panelSettingsLeft.Controls.Add(this.tbxTablePrefix);
      this.panelSettingsLeft.Controls.Add(this.lblObjTypePrefix);
      this.panelSettingsLeft.Controls.Add(this.tbxObjTypePrefix);
      this.panelSettingsLeft.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelSettingsLeft.Location = new System.Drawing.Point(3, 3);
      this.panelSettingsLeft.Name = "panelSettingsLeft";
      this.panelSettingsLeft.Size = new System.Drawing.Size(301, 92);
      this.panelSettingsLeft.TabIndex = 0;
      // 
      // lblTablePrefix
      // 
      this.lblTablePrefix.Location = new System.Drawing.Point(3, 44);
      this.lblTablePrefix.Name = "lblTablePrefix";
      this.lblTablePrefix.Size = new System.Drawing.Size(142, 13);
      this.lblTablePrefix.TabIndex = 19;
      this.lblTablePrefix.Text = "Table Prefix:";
      // 
      // tbxTablePrefix
      // 
      this.tbxTablePrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxTablePrefix.Location = new System.Drawing.Point(3, 61);
      this.tbxTablePrefix.Name = "tbxTablePrefix";
      this.tbxTablePrefix.Size = new System.Drawing.Size(295, 20);
      this.tbxTablePrefix.TabIndex = 20;
      // 
      // panelSettingsRight
      // 
      this.panelSettingsRight.Controls.Add(this.combxDatabaseServer);
      this.panelSettingsRight.Controls.Add(this.ckbxPackagePrefix);
      this.panelSettingsRight.Controls.Add(this.lblDatabaseServer);
      this.panelSettingsRight.Controls.Add(this.lblRelTypePrefix);
      this.panelSettingsRight.Controls.Add(this.tbxRelTypePrefix);
      this.panelSettingsRight.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelSettingsRight.Location = new System.Drawing.Point(310, 3);
      this.panelSettingsRight.Name = "panelSettingsRight";
      this.panelSettingsRight.Size = new System.Drawing.Size(302, 92);
      this.panelSettingsRight.TabIndex = 0;
      // 
      // combxDatabaseServer
      // 
      this.combxDatabaseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.combxDatabaseServer.DisplayMember = "MS SQL Server";
      this.combxDatabaseServer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
      this.combxDatabaseServer.FormattingEnabled = true;
      this.combxDatabaseServer.Items.AddRange(new object[] {
            "MS SQL Server",
            "Oracle"});
      this.combxDatabaseServer.Location = new System.Drawing.Point(3, 61);
      this.combxDatabaseServer.Name = "combxDatabaseServer";
      this.combxDatabaseServer.Size = new System.Drawing.Size(171, 21);
      this.combxDatabaseServer.TabIndex = 22;
      // 
      // ckbxPackagePrefix
      // 
      this.ckbxPackagePrefix.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.ckbxPackagePrefix.AutoSize = true;
      this.ckbxPackagePrefix.Checked = true;
      this.ckbxPackagePrefix.CheckState = System.Windows.Forms.CheckState.Checked;
      this.ckbxPackagePrefix.Location = new System.Drawing.Point(192, 63);
      this.ckbxPackagePrefix.Name = "ckbxPackagePrefix";
      this.ckbxPackagePrefix.Size = new System.Drawing.Size(98, 17);
      this.ckbxPackagePrefix.TabIndex = 5;
      this.ckbxPackagePrefix.Text = "Package Prefix";
      this.ckbxPackagePrefix.UseVisualStyleBackColor = true;
      // 
      // lblDatabaseServer
      // 
      this.lblDatabaseServer.AutoSize = true;
      this.lblDatabaseServer.Location = new System.Drawing.Point(3, 44);
      this.lblDatabaseServer.Name = "lblDatabaseServer";
      this.lblDatabaseServer.Size = new System.Drawing.Size(90, 13);
      this.lblDatabaseServer.TabIndex = 21;
      this.lblDatabaseServer.Text = "Database Server:";
      // 
      // lblRelTypePrefix
      // 
      this.lblRelTypePrefix.AutoSize = true;
      this.lblRelTypePrefix.Location = new System.Drawing.Point(3, 5);
      this.lblRelTypePrefix.Name = "lblRelTypePrefix";
      this.lblRelTypePrefix.Size = new System.Drawing.Size(161, 13);
      this.lblRelTypePrefix.TabIndex = 19;
      this.lblRelTypePrefix.Text = "View Prefix (Relationship Types):\t";
      // 
      // tbxRelTypePrefix
      // 
      this.tbxRelTypePrefix.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                    | System.Windows.Forms.AnchorStyles.Right)));
      this.tbxRelTypePrefix.Location = new System.Drawing.Point(3, 22);
      this.tbxRelTypePrefix.Name = "tbxRelTypePrefix";
      this.tbxRelTypePrefix.Size = new System.Drawing.Size(296, 20);
      this.tbxRelTypePrefix.TabIndex = 20;
      this.tbxRelTypePrefix.Text = "v_ice_rel_";
      // 
      // lblSettings
      // 
      this.lblSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.lblSettings.AutoSize = true;
      this.lblSettings.Location = new System.Drawing.Point(1, 368);
      this.lblSettings.Name = "lblSettings";
      this.lblSettings.Size = new System.Drawing.Size(45, 13);
      this.lblSettings.TabIndex = 20;
      this.lblSettings.Text = "Settings";
      // 
      // SqlBridgeViewsGenerateDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ClientSize = new System.Drawing.Size(689, 564);
      this.Controls.Add(this.lblSettings);
      this.Controls.Add(this.gbxSettings);
      this.Controls.Add(this.groupBoxPackages);
      this.Controls.Add(this.m_ComboBoxFolderName);
      this.Controls.Add(this.btnOk);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.gbxOptions);
      this.Controls.Add(this.lblPackages);
      this.Controls.Add(this.btnBrowseFile);
      this.Controls.Add(this.lblFile);
      this.Controls.Add(this.lblDesc);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
      this.MinimumSize = new System.Drawing.Size(520, 510);
      this.Name = "SqlBridgeViewsGenerateDialog";
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Generate Sql Bridge Views";
      this.Load += new System.EventHandler(this.SqlBridgeViewsExportDialog_Load);
      this.gbxOptions.ResumeLayout(false);
      this.gbxOptions.PerformLayout();
      this.groupBoxPackages.ResumeLayout(false);
      this.groupBoxPackages.PerformLayout();
      this.gbxSettings.ResumeLayout(false);
      this.tableLayoutSettings.ResumeLayout(false);
      this.panelSettingsLeft.ResumeLayout(false);
      this.panelSettingsLeft.PerformLayout();
      this.panelSettingsRight.ResumeLayout(false);
      this.panelSettingsRight.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
