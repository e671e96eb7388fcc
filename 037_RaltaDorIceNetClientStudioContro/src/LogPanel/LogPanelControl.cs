using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.LogPanel
{
    /// <summary>
    /// Represents the log panel.
    /// </summary>
    public class LogPanelControl : BaseControl, ILogPanelControl
	{
		private System.ComponentModel.Container components;
        private Panel panel1;
        private ListBox listBoxMessages;
        private CheckBox checkBoxShowServerErrors;
        private Panel panel2;

        /// <summary>
        /// Constructs the log panel.
        /// </summary>
        /// <param name="pService">IceNet data service object</param>
        /// <param name="pMainForm">IceNet main form object</param>
        /// <param name="id">The OMS id of the view</param>
        /// <param name="title">The caption of the control at the tab</param>
        public LogPanelControl(IDataService pService, IMainForm pMainForm, string id, string title) 
            : base(pService, pMainForm, id, title)
        {
            //
            // Required by WinForms designer
            //
            InitializeComponent();

            // The context menu is built on each right-button release instead of being assigned
            // once.
            listBoxMessages.MouseUp += new MouseEventHandler(listBoxMessages_MouseUp);

            // add event handlers
            Service.Log+=new LogEventHandler(Log);
            // Both handlers are attached to the service and are detached again in Dispose.
            Service.ServiceError+=new ServiceErrorEventHandler(ShowServiceError);
		}

        /// <summary>
        /// Handles clicks on listBoxMessages listbox.
        /// </summary>
        /// <param name="sender">control that sent the event</param>
        /// <param name="e">mouse event arguments</param>
        private void listBoxMessages_MouseUp(object sender, MouseEventArgs e)
        {
            // show context menu
            if (e.Button == MouseButtons.Right)
            {
                // A new ContextMenuStrip is created on every right click and never disposed here.
                ContextMenuStrip cxtMenu = new ContextMenuStrip();
                cxtMenu.ImageList = CImageHelper.ImageList;
                ToolStripMenuItem item = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.Clear"));
                item.ImageIndex = CImageHelper.GetIndex("Chart-Clear");
                item.Click+=new EventHandler(CxtMenu_Clear);
                cxtMenu.Items.Add(item);
                cxtMenu.Items.Add(new ToolStripSeparator());
                item = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.CopyToClipboard"));
                item.ImageIndex = CImageHelper.GetIndex("MainMenu-CopyPicture");
                item.Click+=new EventHandler(CxtMenu_CopyToClipboard);
                cxtMenu.Items.Add(item);
                item = new ToolStripMenuItem(CL10nHelper.L10n("ContextMenu.SaveAsFile"));
                item.ImageIndex = CImageHelper.GetIndex("MainMenu-SaveAs");
                item.Click+=new EventHandler(CxtMenu_SaveAsFile);
                cxtMenu.Items.Add(item);
                // The menu always has items at this point, so the check never prevents showing it.
                if (cxtMenu.Items.Count > 0)
                    cxtMenu.Show(this.PointToScreen(new Point(e.X, e.Y)));
            }
        }

        /// <summary>
        /// Frees managed and unmanaged resources.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			// Designer components are disposed and the service subscriptions are removed here.
			if(disposing)
			{
				Service.Log-=new LogEventHandler(Log);
				Service.ServiceError-=new ServiceErrorEventHandler(ShowServiceError);
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// Required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
		private void InitializeComponent()
        {
            this.panel1 = new System.Windows.Forms.Panel();
            this.listBoxMessages = new System.Windows.Forms.ListBox();
            this.panel2 = new System.Windows.Forms.Panel();
            this.checkBoxShowServerErrors = new System.Windows.Forms.CheckBox();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.listBoxMessages);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(392, 392);
            this.panel1.TabIndex = 0;
            // 
            // listBoxMessages
            // 
            this.listBoxMessages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listBoxMessages.HorizontalScrollbar = true;
            this.listBoxMessages.Location = new System.Drawing.Point(0, 0);
            this.listBoxMessages.Name = "listBoxMessages";
            this.listBoxMessages.Size = new System.Drawing.Size(392, 381);
            this.listBoxMessages.TabIndex = 1;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.checkBoxShowServerErrors);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 392);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(392, 24);
            this.panel2.TabIndex = 1;
            // 
            // checkBoxShowServerErrors
            // 
            this.checkBoxShowServerErrors.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.checkBoxShowServerErrors.Location = new System.Drawing.Point(8, 0);
            this.checkBoxShowServerErrors.Name = "checkBoxShowServerErrors";
            this.checkBoxShowServerErrors.Size = new System.Drawing.Size(272, 24);
            this.checkBoxShowServerErrors.TabIndex = 0;
            this.checkBoxShowServerErrors.Text = "Show server error messages";
            // 
            // LogPanelControl
            // 
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panel2);
            this.Name = "LogPanelControl";
            this.Size = new System.Drawing.Size(392, 416);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Gets the icon that identifies the log panel.
        /// </summary>
        public override Image Image
        {
            get
            {
                return CImageHelper.GetImage("System-LogPanel");
            }
        }

        /// <summary>
        /// Gets whether the control allows to be closed.
        /// </summary>
        public bool CanClose()
        {
	        return true;
        }

        /// <summary>
        /// Handling of service log messages.
        /// </summary>
        /// <param name="sender">Object that initiated the service log message</param>
        /// <param name="e">Log message event arguments, which contains the log message</param>
        public void Log(object sender, LogEventArgs e)
        {
            // Each message also goes to the trace listeners, so it is kept there even after the
            // list is cleared.
            Trace.WriteLine(e.Message);

            // add log message to message list
            listBoxMessages.Items.Add(e.Message);
            // Selecting the newest entry scrolls the list so the latest message stays visible.
            listBoxMessages.SelectedIndex = listBoxMessages.Items.Count - 1;
        }

        /// <summary>
        /// Handling of service errors.
        /// </summary>
        /// <param name="sender">Object that initiated the service error</param>
        /// <param name="e">Service error event arguments, which contains the service error</param>
        public void ShowServiceError(object sender, ServiceErrorEventArgs e)
        {
            // The error dialog is modal and appears only while the checkbox is ticked; unchecked
            // errors are dropped, not logged to the list.
            if (checkBoxShowServerErrors.Checked)
            {
                ShowServiceErrorDialog dlg = new ShowServiceErrorDialog();
                dlg.FillFormFields(e.ServiceResultValues);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Handles clicks on 'Clear' menu item.
        /// </summary>
        /// <param name="sender">menu item that sent the event</param>
        /// <param name="e">event arguments</param>
        private void CxtMenu_Clear(object sender, System.EventArgs e)
        {
            listBoxMessages.Items.Clear();
        }

        /// <summary>
        /// Gets CR/LF as a char string.
        /// </summary>
        public static string CRLF
        {
            get
            {
                // Characters 13 and 10 are carriage return and line feed, the Windows line break
                // used between messages in copied and saved text.
                return ((char)13).ToString() + ((char)10).ToString();
            }
        }

        /// <summary>
        /// Gets all text from listBoxMessages as one string.
        /// </summary>
        private string GetTextFromListBox()
        {
            // CopyTo into a string array requires every item to be a string; Log only adds
            // e.Message, so that holds for items added there.
            string[] msgs = new string[listBoxMessages.Items.Count];
            listBoxMessages.Items.CopyTo(msgs, 0);
            // An empty list gives an empty string, which Clipboard.SetText rejects with an
            // ArgumentException.
            return string.Join(CRLF, msgs);
        }

        /// <summary>
        /// Copies listbox contents to clipboard.
        /// </summary>
        /// <param name="sender">menu item that sent the event</param>
        /// <param name="e">event arguments</param>
        private void CxtMenu_CopyToClipboard(object sender, System.EventArgs e)
        {
            string text = GetTextFromListBox();
            if (text.Length > 0)
                Clipboard.SetText(text);
        }
        
        /// <summary>
        /// Saves listbox contents to a file.
        /// </summary>
        /// <param name="sender">menu item that sent the event</param>
        /// <param name="e">event arguments</param>
        private void CxtMenu_SaveAsFile(object sender, System.EventArgs e)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "Text files (*.txt)|*.txt|All files (*.*)|*.*" ;
            dialog.FilterIndex = 1 ;
            dialog.RestoreDirectory = true ;
            
            if(dialog.ShowDialog() == DialogResult.OK)
            {
                Stream sstream;
                // The file is opened for writing through the dialog's own OpenFile call, which
                // uses the chosen file name.
                if((sstream = dialog.OpenFile()) != null)
                {
                    StreamWriter txtWrite = new StreamWriter(sstream);
                    txtWrite.Write(GetTextFromListBox()) ;
                    txtWrite.Flush();
                    // Closing the stream after Flush makes sure the writer's buffered text reaches
                    // the file before it is released.
                    sstream.Close();
                }
            }
        }
    }
}
