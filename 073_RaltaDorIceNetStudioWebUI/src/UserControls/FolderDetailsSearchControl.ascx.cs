/*
 * Keeps the folder a search panel works on and wires Init and Load to handlers that do nothing, so
 * this class performs no request handling of its own.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Studio.Web.UI.Components;
using System;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Folder search control.
    /// </summary>
    public class FolderDetailsSearchControl : BaseUserControl
    {
        protected IFolder m_pFolder;

        #region Properties

        /// <summary>
        /// Handlers are attached before base.OnInit, which raises Init, so Page_Init still runs for
        /// this request.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            Init += new EventHandler(this.Page_Init);
            Load += new EventHandler(this.Page_Load);

            base.OnInit(e);
        }

        public IFolder Folder
        {
            get { return m_pFolder; }
            set { m_pFolder = value; }
        }

        #endregion

        #region Event handlers
        protected void Page_Init(Object sender, EventArgs e)
        {
        }
        protected void Page_Load(Object sender, EventArgs e)
        {
        }
        #endregion
    }
}
