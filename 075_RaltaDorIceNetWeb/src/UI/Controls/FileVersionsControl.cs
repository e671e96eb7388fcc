/*
 * Lists the content versions of the file passed to the constructor as a data table. The table has
 * a Version, Description and Filename column and one row per entry from GetContentVersions, in the
 * order it returns them. The table is built in CreateChildControls and added to this control's
 * children.
 */
using System;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model;
using System.ComponentModel;
using System.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class FileVersionsControl : IceNetWebControl, INamingContainer
    {
        protected IFile m_pFile;
        protected string m_urlFormatFilename;
        protected string m_urlFormatVersion;
        protected string m_urlFormatDescription;

        public FileVersionsControl(IFile pFile) : base()
        {
            this.m_pFile = pFile;          
        }

        protected override void CreateChildControls()
        {
            Table table = new Table();
            // The table takes the control's own Width.
            table.Width = Width;
            this.Controls.Add(table);
            // The builder is given the table, the request's raw URL and the data table style; the
            // header cells must be added before the first NewRow.
            TableBuilder builder = new TableBuilder(table, this.Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            builder.NewHeaderCell("Version");
            builder.NewHeaderCell("Description");
            builder.NewHeaderCell("Filename");
            foreach (ContentVersion version in this.m_pFile.GetContentVersions())
            {
                builder.NewRow();
                // Each value passes through Html before it becomes cell text; the version number
                // is converted with ToString first.
                builder.NewCell(Html(version.Version.ToString()));
                builder.NewCell(Html(version.Description));
                builder.NewCell(Html(version.FileName));
            }
        }

    }
}
