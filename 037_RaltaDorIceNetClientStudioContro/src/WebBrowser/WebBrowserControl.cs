/*
 * Wraps a WebBrowser, docked to fill a bordered panel, as a studio control with navigation methods
 * that ignore any failure. The static helper unpacks a zipped report from a byte array into a new
 * temporary folder, registered with FoldersCleaner, and skips entries whose resolved path falls
 * outside that folder. It then opens Report.html from that folder in a new tabbed document. The
 * browser field exists only after InitializeComponent runs, so the constructor must call it before
 * any navigation.
 */
#region Using directives

using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using ICSharpCode.SharpZipLib.Zip;

using RaltaDor.IceNet.Client.Studio.Controls.Common;
using RaltaDor.IceNet.Client.Studio.Resources.Images.Utils;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Configuration;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.WebProxy.Utils;

#endregion//Using directives

namespace RaltaDor.IceNet.Client.Studio.Controls.WebBrowser
{
  public class WebBrowserControl : BaseControl, IWebBrowserControl
  {

    #region Members
    private System.ComponentModel.Container components;

    #endregion//Members


    #region Constructor & destructor
    public WebBrowserControl(IDataService pService, RaltaDor.IceNet.Client.Studio.UI.IMainForm pMainForm, string id, string title)
      :base(pService, pMainForm, id, title)
    {
      InitializeComponent();
    }


    #endregion//Constructor & destructor

    #region Public Methods

    /// <summary>
    /// Each navigation method catches every exception, so a bad URL or a failed call leaves the
    /// browser unchanged and reports nothing to the caller.
    /// </summary>
    public void NavigateTo(string urlOrPath)
    {
      try
      {
        m_pWebBrowser.Navigate(urlOrPath);
      }
      catch { }
    }

    public void NavigateBack()
    {
      try
      {
        m_pWebBrowser.GoBack();
      }
      catch { }
    }

    public void NavigateForward()
    {
      try
      {
        m_pWebBrowser.GoForward();
      }
      catch { }
    }

    public void NavigateHome()
    {
      try
      {
        m_pWebBrowser.GoHome();
      }
      catch { }
    }

    public void RefreshBrowser()
    {
      try
      {
        m_pWebBrowser.Refresh();
      }
      catch { }
    }

    public override Image Image
    {
      get
      {
        return CImageHelper.GetImage("System-WebBrowser");
      }
    }

    #endregion //Public Methods


    #region Dispose

    /// <summary>
    /// Dispose Method
    /// </summary>
    protected override void Dispose( bool disposing )
    {
      // The components container is released only on explicit disposal, while base.Dispose runs in
      // both cases.
      if( disposing )
      {
        if (components != null) 
        {
          components.Dispose();
        }
      }
      base.Dispose( disposing );
    }

    #endregion//Dispose

    #region Static Methods

    /// <summary>
    /// The title serves as both id and title of the new control, and the archive is expected to
    /// hold Report.html at its root.
    /// </summary>
    public static void ShowZippedHtml(byte[] aBinaryReport, string title)
    {
      IWebBrowserControl oWebBrw = new WebBrowserControl(ControlsConfig.Settings.DataService, ControlsConfig.Settings.MainFrame, title, title);
      
      // The GUID suffix gives every call its own folder, so reports opened earlier are not
      // overwritten.
      string sReportLocation = Path.Combine(Path.GetTempPath(), "icedevreport_" + Guid.NewGuid().ToString());
      FoldersCleaner.RegisterDir(Directory.CreateDirectory(sReportLocation));
      string sReportRoot = Path.GetFullPath(sReportLocation);
      // The trailing separator keeps the prefix test below from accepting a sibling folder, e.g.
      // root "...icedevreport_x\" rejects "...icedevreport_x2\a.html".
      if (!sReportRoot.EndsWith(Path.DirectorySeparatorChar.ToString()))
      {
        sReportRoot += Path.DirectorySeparatorChar;
      }

      using (MemoryStream msZippedReport = new MemoryStream(aBinaryReport))
      {
        using (ZipInputStream z = new ZipInputStream(msZippedReport))
        {
          ZipEntry item = z.GetNextEntry();
          while (item != null)
          {
            string fileName = item.Name;
            string filePath = Path.GetFullPath(Path.Combine(sReportLocation, fileName));
            // An entry name containing ".." that resolves outside the report folder is skipped
            // rather than written.
            if (!filePath.StartsWith(sReportRoot, StringComparison.OrdinalIgnoreCase))
            {
              item = z.GetNextEntry();
              continue;
            }

            if (item.IsDirectory)
            {
              Directory.CreateDirectory(filePath);
              item = z.GetNextEntry();
              continue;
            }
            // Parent folders are created here because an archive may list a file without a
            // separate entry for its folder.
            Directory.CreateDirectory(Path.GetDirectoryName(filePath));

            int iFileSize = (int)item.Size;
            MemoryStream writer = new MemoryStream();
            
            int size = 0;
            byte[] bufferArr = new byte[4096];
            // Read returns 0 at the end of the current entry, so the whole entry is buffered in
            // memory before the file is written.
            while ((size = z.Read(bufferArr, 0, bufferArr.Length)) > 0)
            {
              writer.Write(bufferArr, 0, size);
            }

            byte[] unzippedReport = writer.ToArray();
            
            using (FileStream stream = File.Create(filePath))
            {
              stream.Write(unzippedReport, 0, unzippedReport.Length);
            }
            item = z.GetNextEntry();
          }
        }
      }
      
      // The report is opened from the folder path as built, not the full path, with a forward
      // slash appended.
      oWebBrw.NavigateTo(sReportLocation + "/" + "Report.html");
      ControlsConfig.Settings.MainFrame.DisplayControl(oWebBrw, DisplayStyle.TabbedDocument);
    }
    #endregion

    #region Designer generated code


    /// <summary>
    /// Layout is suspended while the browser is placed inside the 3D-bordered panel and both are
    /// sized to 320 by 312.
    /// </summary>
    private void InitializeComponent()
    {
      System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(WebBrowserControl));
      m_pnlBrowser = new Panel();
      m_pnlBrowser.SuspendLayout();
      SuspendLayout();
      m_pWebBrowser = new System.Windows.Forms.WebBrowser();
      m_pWebBrowser.Dock = DockStyle.Fill;

      m_pnlBrowser.BorderStyle = BorderStyle.Fixed3D;
      m_pnlBrowser.Controls.Add(m_pWebBrowser);
            m_pnlBrowser.Dock = DockStyle.Fill;
      m_pnlBrowser.Location = new System.Drawing.Point(0, 0);
      m_pnlBrowser.Name = "m_pnlBrowser";
      m_pnlBrowser.Size = new System.Drawing.Size(320, 312);
      m_pnlBrowser.TabIndex = 4;
            Controls.Add(m_pnlBrowser);
      Name = "WebBrowserControl";
      Size = new System.Drawing.Size(320, 312);
      m_pnlBrowser.ResumeLayout(false);
      ResumeLayout(false);
    }
    #endregion

   

    private System.Windows.Forms.Panel m_pnlBrowser;
    private System.Windows.Forms.WebBrowser m_pWebBrowser;
   
  }
}
