using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.UI.Menus;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    /// <summary>
    /// Base of the Studio panels: the data service and the main form they work with, their id and
    /// title (shown on the tab or panel), image and the tool strips the shell enables for them.
    /// </summary>
    public class BaseControl : UserControl, IControl
    {
        private string m_title;
        private readonly GuiAccess m_pGuiAccess = new GuiAccess();

        public BaseControl()
        {
        }

        /// <summary>
        /// The localized text of a text id (Resources.Texts.Common).
        /// </summary>
        public static string L10n(string textId)
        {
            return RaltaDor.IceNet.Client.Studio.Resources.Texts.CL10nHelper.L10n(textId);
        }

        public BaseControl(IDataService pService, IMainForm pMainForm, string id, string title)
        {
            Service = pService;
            MainForm = pMainForm;
            m_title = title;
            Id = id;
            PreLoadData(pService, pMainForm, title);
        }

        /// <summary>
        /// Hook called by the constructor after the service, main form, id and title are set, for
        /// panels that load data before they are shown (the user administration browser loads
        /// lazily instead and overrides it with nothing).
        /// </summary>
        public virtual void PreLoadData(IDataService pService, IMainForm pMainForm, string title)
        {
        }

        public IDataService Service { get; set; }
        public IMainForm MainForm { get; set; }
        public string Id { get; set; }

        public virtual string Title
        {
            get { return m_title; }
            set
            {
                m_title = value;
                OnTitleChanged();
            }
        }

        public virtual Image Image
        {
            get { return null; }
        }

        public GuiAccess GuiAccess
        {
            get { return m_pGuiAccess; }
        }

        public event EventHandler TitleChanged;
        public event EventHandler ContentChanged;
        public event MenuRequestEventHandler MenuRequested;

        protected virtual void OnTitleChanged()
        {
            TitleChanged?.Invoke(this, EventArgs.Empty);
        }

        protected virtual void OnContentChanged()
        {
            ContentChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Asks the shell for the menu items of an item and adds them to the context menu.
        /// </summary>
        protected void RequestToolStripMenuItems(ContextMenuStrip pContextMenuStrip, ItemType itemType, string itemId)
        {
            if (MenuRequested != null)
            {
                MenuRequestEventArgs e = new MenuRequestEventArgs(itemType, itemId);
                MenuRequested(this, e);
                if (e.ToolStripMenuItems != null)
                    pContextMenuStrip.Items.AddRange(e.ToolStripMenuItems);
            }
        }
    }
}
