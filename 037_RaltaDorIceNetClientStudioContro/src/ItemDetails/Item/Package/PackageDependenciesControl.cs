/*
 * Lists the packages that the current package depends on in a tree inside a panel. UpdateContent
 * asks the data service for the dependencies, clears the tree, fills it with the result and
 * records the height the content needs. The tree is created and placed in the panel only by the
 * constructor that takes a service.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.ItemDetails.Item.Package
{
    /// <summary>
    /// Zeigt eine Liste an Packages an, von denen das aktuelle Package abhängig ist.    
    /// </summary>
    [ItemDetailsContent(ItemType = ItemType.Package, Caching = true, MaximumHeight = 200, Priority = 1)]
    // ReSharper disable once InconsistentNaming
    public class PackageDependenciesControl : ContentBase, IContent
    {
        // ReSharper disable once InconsistentNaming
        private TreeControl m_pTreePackageDependencies;
        private IContainer components;
        private Panel m_pPanelPackageDependencies;
        /// <summary>
        /// -1 means not yet loaded; it is set only after a successful UpdateContent.
        /// </summary>
        private int m_heightRequired = -1;

        /// <summary>
        /// Konstruktor.
        /// Bindet die Inhalte an Kontrollelemente.
        /// </summary>
        /// <param name="pService"></param>
        /// <param name="packageId"></param>
        /// <param name="itemType"></param>
        public PackageDependenciesControl(IDataService pService, string packageId, ItemType itemType)
            : base(pService, packageId, itemType)
        {
            // InitializeComponent creates the panel that the tree takes its starting size from.
            InitializeComponent();
            Dock = DockStyle.Fill;
            // The tree's height limit comes from the MaximumHeight value returned by GetAttributes
            // for this item type.
            m_pTreePackageDependencies = new TreeControl(Service, this.GetAttributes(ItemType).MaximumHeight);
            m_pTreePackageDependencies.Size = m_pPanelPackageDependencies.Size;
            m_pPanelPackageDependencies.Controls.Add(m_pTreePackageDependencies);
        }

        /// <summary>
        /// IceNet-Designer benoetigt eine Instanz.
        /// Die Methode wird aufgerufen, wenn kein Designer vorhanden ist!
        /// </summary>
        public PackageDependenciesControl()
        {
            // Only the panel is built here; the tree and its service are not created.
            InitializeComponent();
        }

        #region IContent members

        /// <summary>
        /// Returns false when the service call or DisplayPackages fails, and also when any
        /// exception is thrown, since the catch is empty.
        /// </summary>
        public bool UpdateContent()
        {            
            try
            {
                this.SuspendLayout();

                PackageInfo[] packageInfos;
                if (!Service.PackageGetDependencies(ItemId, out packageInfos))
                    return false;

                // Old nodes are removed first so each refresh shows only the current dependency
                // list.
                m_pTreePackageDependencies.ClearNodes();
                
                if (!m_pTreePackageDependencies.DisplayPackages(packageInfos))
                {                    
                    return false;
                }

                // Adds the tree's growth beyond the panel to the control height; with control 30
                // and panel 24 and a tree of 100, 30 + 100 - 24 = 106.
                m_heightRequired = Height + m_pTreePackageDependencies.Height - m_pPanelPackageDependencies.Height;
                return true;
            }
            catch
            {
            }
            finally
            {
                // Resumes layout on every path, including the early returns.
                this.ResumeLayout();
            }
            return false;
        }

        /// <summary>
        /// Gibt die benötigte Höhe zurück.
        /// </summary>
        public int HeightRequired
        {
            get
            {
                return m_heightRequired;
            }
        }
        /// <summary>
        /// Gibt den Titel der Content zurück.
        /// </summary>
        public string Title
        {
            get
            {
                return CL10nHelper.L10n("ItemDetails.PackageDependencies");
            }
        }

        #endregion

        #region Designer

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The panel is anchored on all four sides, so it follows the control as it is stretched
        /// from its minimum size of 280 by 30.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_pPanelPackageDependencies = new Panel();
            this.SuspendLayout();
            // 
            // m_pPanelPackageDependencies
            // 
            this.m_pPanelPackageDependencies.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.m_pPanelPackageDependencies.Location = new Point(3, 3);
            this.m_pPanelPackageDependencies.Name = "m_pPanelPackageDependencies";
            this.m_pPanelPackageDependencies.Size = new Size(274, 24);
            this.m_pPanelPackageDependencies.TabIndex = 5;
            // 
            // PackageDependenciesControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.None;
            this.Controls.Add(this.m_pPanelPackageDependencies);
            this.MinimumSize = new Size(280, 30);
            this.Name = "PackageDependenciesControl";
            this.Size = new Size(280, 30);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
