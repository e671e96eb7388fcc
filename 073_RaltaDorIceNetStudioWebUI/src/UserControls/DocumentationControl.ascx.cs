/*
 * Backs the documentation panel of a selected object: the object is cast to IDocumentation, an
 * attribute grid is loaded for it at Init, and three buttons either stream a generated HTML zip to
 * the browser or rebuild HTML or XML output in a folder of the web application and redirect there.
 * Both publishing handlers follow the same sequence: validate PublishingPath, map it below the
 * __modeldoc root, create the folder if needed, empty its top-level files, build, then redirect to
 * the new entry file. Object must be assigned before Init runs, because Page_Init hands it to the
 * grid.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Documentation control.
    /// </summary>
    public class DocumentationControl : BaseUserControl, ICustomControl
    {
        protected IDocumentation m_pDocumentation;
        protected string m_userName;
        private const string c_docRootDir = "__modeldoc";

        protected PlaceHolder aspPlaceHolderTableAttributes;
        protected HtmlInputSubmit Submit1;
        protected HtmlInputSubmit Submit2;
        protected HtmlInputSubmit Submit3;

        #region Properties

        /// <summary>
        /// Handlers are attached before base.OnInit because that call raises Init; if they were
        /// attached afterwards, Page_Init would not run for this request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Init += new EventHandler(this.Page_Init);
            Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        public IObject Object
        {
            get { return m_pDocumentation; }
            set { m_pDocumentation = value.Cast<IDocumentation>(); }
        }

        public string UserName
        {
            get { return m_userName; }
            set { m_userName = value; }
        }

        #endregion
        #region Event handlers
        /// <summary>
        /// The grid is created anew on every request, postbacks included, and added during Init so
        /// that it is in the control tree before view state is restored; it receives whatever
        /// m_pDocumentation holds at that moment.
        /// </summary>
        protected void Page_Init(Object sender, EventArgs e)
        {
            // DynamicControlTable
            TableGridControl control = (TableGridControl)LoadControl("~/UserControls/TableGridControl.ascx");
            control.Object = m_pDocumentation;
            aspPlaceHolderTableAttributes.Controls.Add(control);
        }
        protected void Page_Load(Object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Generate and download documentation.
        /// </summary>
        public void GenDocBtn_Click(Object sender, EventArgs e)
        {
            // The whole archive is built in memory; Clear drops any page output already buffered
            // so that only the zip bytes are sent, and End stops the page from rendering anything
            // after them.
            byte[] aBytes = m_pDocumentation.BuildHtmlZip();
            Response.Clear();
            Response.AddHeader("Content-Disposition", HttpUtils.GetContentDispositionHeaderValue("attachment", "documentation.zip"));
            Response.ContentType = "application/zip";
            Response.OutputStream.Write(aBytes, 0, aBytes.Length);
            Response.End();
        }

        public void PubDocBtn_Click(Object sender, EventArgs e)
        {
            string publishingPath = m_pDocumentation.PublishingPath;
            // Only 1 to 50 letters, digits, hyphens or underscores pass, so a value such as
            // "proj_docs-1" is accepted while "../x" or any value with a slash is rejected before
            // a path is built from it.
            if (string.IsNullOrEmpty(publishingPath)
                || publishingPath.Length > 50
                || !Regex.IsMatch(publishingPath, "^[0-9a-zA-Z\\-_]*$"))
            {
                throw new ApplicationException("Invalid Publishing Path");
            }

            string sDocDir = Path.Combine(Path.Combine(Server.MapPath("~/."),
                                                                            c_docRootDir),
                                                             publishingPath);
            if (!Directory.Exists(sDocDir))
            {
                Directory.CreateDirectory(sDocDir);
            }

            // Delete old content; don´t delete directory itself because it can contain a web.config (with inheritance),
            // which should not be removed
            string[] sFiles = Directory.GetFiles(sDocDir);
            foreach (string sFile in sFiles)
            {
                // Directory.GetFiles returns full paths, so Path.Combine yields sFile unchanged;
                // only files directly in the folder are removed, and subfolders stay.
                File.Delete(Path.Combine(sDocDir, sFile));
            }

            // Generate new content
            m_pDocumentation.BuildHtml(sDocDir);

            // The literal must match c_docRootDir so that the redirect points at the folder just
            // written.
            Response.Redirect("~/__modeldoc/" + publishingPath + "/index.html");
        }

        /// <summary>
        /// Build and publish XML documentation.
        /// </summary>
        public void GenXmlDocBtn_Click(Object sender, EventArgs e)
        {
            string publishingPath = m_pDocumentation.PublishingPath;
            if (string.IsNullOrEmpty(publishingPath)
                || publishingPath.Length > 50
                || !Regex.IsMatch(publishingPath, "^[0-9a-zA-Z\\-_]*$"))
            {
                throw new ApplicationException("Invalid Publishing Path");
            }

            string sDocDir = Path.Combine(Path.Combine(Server.MapPath("~/."),
                                                                            c_docRootDir),
                                                             publishingPath);
            if (!Directory.Exists(sDocDir))
            {
                Directory.CreateDirectory(sDocDir);
            }

            // Delete old content; don´t delete directory itself because it can contain a web.config (with inheritance),
            // which should not be removed
            string[] sFiles = Directory.GetFiles(sDocDir);
            foreach (string sFile in sFiles)
            {
                File.Delete(Path.Combine(sDocDir, sFile));
            }

            // Generate new content
            m_pDocumentation.BuildXml(sDocDir);

            Response.Redirect("~/__modeldoc/" + publishingPath + "/modeldoc.xml");
        }

        #endregion
    }
}
