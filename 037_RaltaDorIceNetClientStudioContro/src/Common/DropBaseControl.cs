using System;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml;

using System.IO;
using System.Threading;

using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;


namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    /// <summary>
    /// Note: It seems that only Microsoft Explorer 5 or higher supports drag and drop to desktop or explorer windows.
    /// </summary>
	public class DropBaseControl : BaseControl, IControl
	{
		private System.ComponentModel.Container components = null;
        private FileSystemWatcher[] m_aWatcher = null;
        private string m_ignoreFile; // for DoDragDrop(), otherwise Watcher_Changed will be called, after drop
        private bool m_finished;

        /// <summary>
        /// Parameterless constructor creates no watchers, so a control built this way never reacts
        /// to a drop.
        /// </summary>
        public DropBaseControl()
		{
			InitializeComponent();
		}

        public DropBaseControl(IDataService pService, IMainForm pMainForm, string id, string title)
            : base(pService, pMainForm, id, title)
        {
            InitializeComponent();

            // One watcher per logical drive is started here and stays active for the control's
            // lifetime; a drop to any drive raises Watcher_Changed.
            CreateWatchers();
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
				if(m_aWatcher != null)
				{
					foreach (FileSystemWatcher watcher in m_aWatcher)
					{
						watcher.EnableRaisingEvents = false;
						watcher.Dispose();
					}
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{ 
			components = new System.ComponentModel.Container();
		}
		#endregion


        private void CreateWatchers()
        {
            ArrayList a = new ArrayList();

            // Drives that cannot be watched (for example an empty removable drive) throw and are
            // skipped, so the array may be shorter than the drive list or empty.
            foreach (string drive in Directory.GetLogicalDrives())
            {
                try
                {
                    FileSystemWatcher watcher = new FileSystemWatcher(drive, "SmartDrop.icenet");
                    watcher.IncludeSubdirectories = true;
                    watcher.NotifyFilter =
                        NotifyFilters.CreationTime |
                        NotifyFilters.LastWrite;
                    watcher.Changed += new FileSystemEventHandler(Watcher_Changed);
                    watcher.EnableRaisingEvents = true;
                    a.Add(watcher);
                }
                catch
                {
                }
            }

            m_aWatcher = new FileSystemWatcher[a.Count];
            a.CopyTo(m_aWatcher);
        }
        
        /// <summary>
        /// The marker file only lists ids; the actual documents are fetched after Explorer copies
        /// the marker to the drop target and a watcher sees it appear there.
        /// </summary>
        protected void DoDragDrop(string[] aFileIds, object[] aBaseData)
        {
            m_finished = false;

            // If TMP is not set the path becomes relative to the root of the current drive.
            string tempFolder = System.Environment.GetEnvironmentVariables()["TMP"]?.ToString();

            string fileName = tempFolder + "\\SmartDrop.icenet";

            // Set before Save so the change event raised by writing the marker in the temp folder
            // is already ignored.
            m_ignoreFile = fileName.ToLower();

            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("DroppedFiles");
            doc.AppendChild(root);

            foreach (string id in aFileIds)
            {
                XmlElement file = doc.CreateElement("File");
                root.AppendChild(file);
                file.SetAttribute("Id", id);
            }

            doc.Save(fileName); //actually creates the file

            m_ignoreFile = fileName;

            IDataObject data = new DataObject();
            data.SetData(DataFormats.FileDrop, new string[] { fileName });

            if (aBaseData != null)
            {
                foreach (object obj in aBaseData)
                {
                    data.SetData(obj);
                }
            }


            // Blocks until the drop completes; Explorer's copy of the marker happens during this
            // call.
            DoDragDrop(data, DragDropEffects.Copy);

            //The temp file must not be deleted before the drop operation is finished (Copy operation done 
            //by Explorer). If this happens the Watcher_Changed function fails
            FileInfo fi = new FileInfo(fileName);
            // Only after the drop returns, so Explorer can still read the marker while copying it.
            fi.Delete();
        }

        private void Watcher_Changed(object sender, FileSystemEventArgs e)
        {
            try
            {
                // m_finished stops later change events, such as a second notification for the same
                // copy, from downloading twice until the next drag resets it.
                if (m_finished)
                {
                    //already done
                    return;
                }

                //get full path 
                FileInfo fi = new FileInfo(e.FullPath.ToLower());
                // The ignored path is compared case-insensitively, so the temp folder copy is
                // skipped however the watcher cases the path.
                if (m_ignoreFile == null)
                {
                    //no drag was started by this control
                    return;
                }
                FileInfo fi2 = new FileInfo(m_ignoreFile.ToLower());

                if (fi.FullName == fi2.FullName)
                {
                    //Ignore this changes, which are caused during DragDrop from a lower pane
                    return;
                }

                //Changes are raised to early, so content doesnt contain full file-name
                Thread.Sleep(100);

                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                // With no resolver, external entities or DTDs in the marker are not fetched.
                doc.Load(e.FullPath);


                // Assumes every child of DroppedFiles is an element; any other node type makes the
                // cast fail and ends in the error handler.
                string[] aFileIds = new string[doc["DroppedFiles"].ChildNodes.Count];

                for (int i = 0; i < doc["DroppedFiles"].ChildNodes.Count; i++)
                {
                    aFileIds[i] = ((XmlElement)doc["DroppedFiles"].ChildNodes[i]).GetAttribute("Id");
                }

                FileInfo fiTemp = new FileInfo(e.FullPath);
                // Deleting the dropped copy removes the marker from the target folder, leaving
                // only the downloaded documents.
                fiTemp.Delete(); //to ignore changes only once!

                DirectoryInfo dstDir = new DirectoryInfo(Path.GetDirectoryName(e.FullPath));
                Invoke(new MethodInvoker(delegate { DownloadFiles(aFileIds, dstDir); }));

                m_finished = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Unexpected error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Set even on failure so the same drop does not raise repeated error dialogs.
                m_finished = true;

                //dont know about output of DownloadFiles, so delete anyway
                if (File.Exists(e.FullPath))
                {
                    try
                    {
                        File.Delete(e.FullPath); //to ignore changes only once!
                    }
                    catch
                    {
                    }
                }

            }
        }

        private void DownloadFiles(string[] aFileIds, DirectoryInfo pDstDir)
        {
            //Move file in background, and close temporary file afterwards, otherwise the drop cant be done.
            //Note: It seems that this file is locked for some milliseconds after read access. The Explorer
            //      cant access it then so long. 
            Studio.Controls.Dialogs.MultiFileTransferDialog dlg = new Studio.Controls.Dialogs.MultiFileTransferDialog(Service);

            try
            {
                foreach (string id in aFileIds)
                {
                    dlg.Files.Add(id, pDstDir);
                }

                dlg.Show();

                // The dialog is closed in finally whether Download succeeds or throws.
                dlg.TopLevel = true;
                dlg.Download();
            }
            catch
            {
                throw;
            }
            finally
            {
                dlg.Close();
            }
        }

	}
}
