/*
 * Builds and handles an ASP.NET page that edits the display name and order priority of attribute
 * groups for one object type, chosen by the "otid" request parameter. The constructor hooks
 * Page_Init and Page_Load on the host page. Page_Init builds every control: an editable groups
 * table and supertype and subtype link tables. It keeps the name and priority text boxes in two
 * dictionaries keyed by group object type name. Page_Load fills those boxes on the first request,
 * and ButtonSubmit_Click reads them back, saves changed groups in a repository transaction and
 * redirects to the same URL.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax;
using RaltaDor.IceNet.Web.Utils;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.AttributeGrouping.Web.UI
{
    /// <summary>
    /// Not a page itself: it attaches to an IceNetWebPage and renders into the container passed in,
    /// so it has no markup of its own.
    /// </summary>
    public class AttributeGroupingConfigPageController
    {
        #region Members

        private IceNetWebPage m_pPage;
        private System.Web.UI.Control m_pGuiContainer;

        /// <summary>
        /// Both keys are passed unchanged to AttributeGroupingConfigManager, which uses them to
        /// locate the stored configuration.
        /// </summary>
        private string m_agConfigObjectKey;
        private string m_agConfigFolderKey;
        /// <summary>
        /// Resolved from "otid" in Page_Init; the three tables and the save step all work on this
        /// type.
        /// </summary>
        private IObjType m_pObjType;

        private AttributeGroupingConfigManager m_pManager;

        #region Controls

        private Label aspLabelTitle;
        private Table aspTableAttrDefs;
        private Button aspButtonSubmit;

        private Label aspLabelSupertypes;
        private Table aspTableSupertypes;

        private Label aspLabelSubtypes;
        private Table aspTableSubtypes;

        #endregion //Controls

        /// <summary>
        /// Keyed by group ObjTypeName and filled only in Page_Init. Page_Load and
        /// ButtonSubmit_Click index them with names fetched again from the manager, so each fetch
        /// must return the same groups or the lookup throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, TextBox> m_dcGroupNameTextBoxes;
        private Dictionary<string, TextBox> m_dcPriorityTextBoxes;

        #endregion //Members

        #region Constructor

        /// <summary>
        /// Only event handlers are registered here. The instance must be created before the page
        /// raises Init, or Page_Init never runs and the later handlers find null fields.
        /// </summary>
        public AttributeGroupingConfigPageController(IceNetWebPage pPage, System.Web.UI.Control pGuiContainer, string agConfigObjectKey, string agConfigFolderKey)
        {
            this.m_pPage = pPage;
            this.m_pGuiContainer = pGuiContainer;

            this.m_agConfigObjectKey = agConfigObjectKey;
            this.m_agConfigFolderKey = agConfigFolderKey;

            this.m_pPage.Init += new EventHandler(this.Page_Init);
            this.m_pPage.Load += new EventHandler(this.Page_Load);
        }

        #endregion //Constructor

        #region Properties

        private IDatabaseRepository Repository
        {
            get { return m_pPage.Repository; }
        }

        #endregion  //Properties

        #region Methods

        private string Url(string s)
        {
            return IceNetWebPage.Url(s);
        }

        private string Html(string s)
        {
            return HttpUtility.HtmlEncode(s);
        }

        /// <summary>
        /// Control creation.
        /// </summary>
        private void Page_Init(Object sender, EventArgs e)
        {
            // With no otid, the browser is sent to the same URL with the id of "Core.Object"
            // added. Response.Redirect(string) ends the response, so the lines below never run
            // without an otid.
            if (m_pPage.Request.Params["otid"] == null)
            {
                m_pPage.Response.Redirect(UrlUtils.GetUrlWithParam(
                    m_pPage.Request, "otid", this.Url(Repository.GetObjTypeByName("Core.Object").Id)));
            }

            this.m_pObjType = Repository.GetObjTypeById(m_pPage.Request.Params["otid"]);
            m_pManager = new AttributeGroupingConfigManager(m_pPage.Repository, m_agConfigObjectKey, m_agConfigFolderKey);

            #region UI
            aspLabelTitle = new Label();
            m_pGuiContainer.Controls.Add(aspLabelTitle);
            aspLabelTitle.CssClass = "ice_text_title";

            aspTableAttrDefs = new Table();
            m_pGuiContainer.Controls.Add(aspTableAttrDefs);

            // Footnotes for the superscript markers that are appended to the name and priority
            // header cells below.
            m_pGuiContainer.Controls.Add(new LiteralControl("<sup>(1)</sup>Leave blank in order to display object type display name<br />"));
            m_pGuiContainer.Controls.Add(new LiteralControl("<sup>(2)</sup>Value less than zero will hide the attribute group<br />"));

            // Created here in Init, not later, so that ASP.NET can match the posted form to this
            // button and raise its Click event after Load.
            aspButtonSubmit = new Button();
            m_pGuiContainer.Controls.Add(aspButtonSubmit);
            aspButtonSubmit.CssClass = "ice_input";

            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));
            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));

            aspLabelSupertypes = new Label();
            m_pGuiContainer.Controls.Add(aspLabelSupertypes);
            aspLabelSupertypes.CssClass = "ice_text_title";

            aspTableSupertypes = new Table();
            m_pGuiContainer.Controls.Add(aspTableSupertypes);

            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));

            aspLabelSubtypes = new Label();
            m_pGuiContainer.Controls.Add(aspLabelSubtypes);
            aspLabelSubtypes.CssClass = "ice_text_title";

            aspTableSubtypes = new Table();
            m_pGuiContainer.Controls.Add(aspTableSubtypes);

            m_pGuiContainer.Controls.Add(new LiteralControl("<br />"));
            
            this.aspButtonSubmit.Text = WebTexts.Save;
            this.aspLabelTitle.Text = Html(Domain.Resources.SR.AttributeGrouping_AttributeGroupConfigurationForObjType(this.m_pObjType.Name));
            this.aspLabelSupertypes.Text = Sdk.IceNetTexts.Supertypes;
            this.aspLabelSubtypes.Text = Sdk.IceNetTexts.Subtypes;

            this.aspButtonSubmit.Click += new EventHandler(this.ButtonSubmit_Click);

            m_dcGroupNameTextBoxes = new Dictionary<string, TextBox>();
            m_dcPriorityTextBoxes = new Dictionary<string, TextBox>();

            TableBuilder tb1 = new TableBuilder(this.aspTableAttrDefs, m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            tb1.NewHeaderCell(Domain.Resources.SR.AttributeGrouping_GroupName).Text += "<sup>(1)</sup>";
            tb1.NewHeaderCell(Domain.Resources.SR.AttributeGrouping_GroupObjTypeName);
            tb1.NewHeaderCell(Domain.Resources.SR.AttributeGrouping_OrderPriority).Text += "<sup>(2)</sup>";
            tb1.NewHeaderCell(Domain.Resources.SR.AttributeGrouping_EffectiveGroupName);
            tb1.NewHeaderCell(Domain.Resources.SR.AttributeGrouping_EffectiveOrderPriority);

            // Stored groups (false) become the editable rows. They are sorted by OrderPriority
            // with null counted as 0, so priorities 5, null, -1 give the order -1, null, 5.
            // Array.Sort keeps no fixed order among equal keys.
            GroupConfig[] grpsOfPt = m_pManager.GetGroupsForObjType(m_pObjType, false);
            //Make sure the groups are in correct order..
            Array.Sort(grpsOfPt, delegate(GroupConfig pGr1, GroupConfig pGr2)
	        {
                return (pGr1.OrderPriority ?? 0).CompareTo(pGr2.OrderPriority ?? 0);
	        });
            
            // Effective groups (true) feed the two read-only columns. If two share an ObjTypeName,
            // the later one wins in the dictionary.
            GroupConfig[] effGrpsOfPt = m_pManager.GetGroupsForObjType(m_pObjType, true);
            Dictionary<string, GroupConfig> dcEffGroupsByObjTypeName = new Dictionary<string, GroupConfig>();

            foreach (GroupConfig grEff in effGrpsOfPt)
            {
                dcEffGroupsByObjTypeName[grEff.ObjTypeName] = grEff;
            }
            
            if (grpsOfPt.Length != 0)
            {
                foreach (GroupConfig gr in grpsOfPt)
                {
                    tb1.NewRow();
                    TableCell tc1 = tb1.NewCell();

                    TableCell tc2 = tb1.NewCell(gr.ObjTypeName);
                    TableCell tc3 = tb1.NewCell();
                    // This lookup needs an effective group for every stored group's ObjTypeName;
                    // otherwise the indexer throws.
                    tb1.NewCell(dcEffGroupsByObjTypeName[gr.ObjTypeName].DisplayName);
                    tb1.NewCell(dcEffGroupsByObjTypeName[gr.ObjTypeName].OrderPriority.ToString());

                    // The ID prefix plus the group's ObjTypeName gives each box a distinct ID,
                    // which the validator below refers to and which lets posted values be restored
                    // into the right box.
                    TextBox tbName = new IceNetTextBox("agname_" + gr.ObjTypeName);
                    m_dcGroupNameTextBoxes[gr.ObjTypeName] = tbName;
                    tc1.Controls.Add(tbName);

                    TextBox tbPriority = new IceNetTextBox("agprio_" + gr.ObjTypeName);
                    m_dcPriorityTextBoxes[gr.ObjTypeName] = tbPriority;
                    tc3.Controls.Add(tbPriority);

                    //RegularExpressionValidator for tbPriority
                    RegularExpressionValidator regex = new RegularExpressionValidator();
                    regex.ControlToValidate = tbPriority.ID;
                    regex.CssClass = "ice_text_error";
                    regex.ErrorMessage = "<br />Value has to be numeric.";
                    // A RegularExpressionValidator must match the whole value, so "12" and "-3"
                    // pass and "1.5" fails. It does not check empty input, so a blank box passes
                    // and later becomes a null priority.
                    regex.ValidationExpression = "-?[0-9]*"; //Negative or positive (optional) integer
                    regex.Display = ValidatorDisplay.Dynamic;
                    tc3.Controls.Add(regex);
                }
            }
            else
            {
                tb1.NewRow();

                //Display message when there are no attributes
                TableCell tc1 = tb1.NewCell("- no attributes -");
                tc1.Style[HtmlTextWriterStyle.TextAlign] = "center";
                tc1.Font.Italic = true;
                // One italic, centered cell across all five header columns stands in for the data
                // rows.
                tc1.ColumnSpan = 5;
            }

            TableBuilder tb2 = new TableBuilder(this.aspTableSupertypes, m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            tb2.NewHeaderCell(Sdk.IceNetTexts.ObjType);
            tb2.NewHeaderCell(Sdk.IceNetTexts.DisplayName);
            tb2.NewHeaderCell(Sdk.IceNetTexts.Package);

            // Sorted by name. Each link reloads this page with the supertype's id as otid, so the
            // user can move through the type hierarchy.
            IObjType[] supertypes = m_pObjType.GetSupertypes();
            Array.Sort(supertypes, delegate(IObjType x, IObjType y)
            {
                return x.Name.CompareTo(y.Name);
            });

            foreach (IObjType supertype in supertypes)
            {
                tb2.NewRow();
                TableCell tc = tb2.NewCell();
                tb2.NewCell(ModelUtils.GetDisplayName(supertype));
                tb2.NewCell(supertype.Package.Name);
                tc.Controls.Add(new IceNetHyperLink(UrlUtils.GetUrlWithParam(
                    m_pPage.Request, "otid", supertype.Id), supertype.Name));
            }

            if (supertypes.Length == 0)
            {
                tb2.NewRow();
                // One cell spanning the three columns replaces the empty list.
                tb2.NewCell(3, WebTexts.NoItemsFound);
            }

            TableBuilder tb3 = new TableBuilder(this.aspTableSubtypes, m_pPage.Request.RawUrl, TableBuilder.CssStyles.DataTable);
            tb3.NewHeaderCell(Sdk.IceNetTexts.ObjType);
            tb3.NewHeaderCell(Sdk.IceNetTexts.DisplayName);
            tb3.NewHeaderCell(Sdk.IceNetTexts.Package);

            // Built the same way as the supertypes table, from the subtypes.
            IObjType[] subtypes = m_pObjType.GetSubtypes();
            Array.Sort(subtypes, delegate(IObjType x, IObjType y)
            {
                return x.Name.CompareTo(y.Name);
            });

            foreach (IObjType subtype in subtypes)
            {
                tb3.NewRow();
                TableCell tc = tb3.NewCell();
                tb3.NewCell(ModelUtils.GetDisplayName(subtype));
                tb3.NewCell(subtype.Package.Name);
                tc.Controls.Add(new IceNetHyperLink(UrlUtils.GetUrlWithParam(
                    m_pPage.Request, "otid", subtype.Id), subtype.Name));
            }

            if (subtypes.Length == 0)
            {
                tb3.NewRow();
                tb3.NewCell(3, WebTexts.NoItemsFound);
            }

            #endregion //UI
        }

        /// <summary>
        /// Fill controls with the stored group configuration.
        /// </summary>
        private void Page_Load(Object sender, EventArgs e)
        {
            // Runs only on the first GET. On a postback the boxes already hold the posted values,
            // and filling them again would overwrite the user's edits. A null OrderPriority shows
            // as an empty box.
            if (!m_pPage.IsPostBack)
            {
                GroupConfig[] grpsOfPt = m_pManager.GetGroupsForObjType(m_pObjType, false);
                foreach (GroupConfig gr in grpsOfPt)
                {
                    m_dcGroupNameTextBoxes[gr.ObjTypeName].Text = gr.DisplayName;
                    m_dcPriorityTextBoxes[gr.ObjTypeName].Text = gr.OrderPriority.ToString();
                }
            }
        }

        /// <summary>
        /// Submit changes
        /// </summary>
        private void ButtonSubmit_Click(Object sender, EventArgs e)
        {
            // IsValid includes the priority validators. On failure nothing is saved, and the page
            // renders again with the error messages.
            if (!m_pPage.IsValid)
            {
                return;
            }

            GroupConfig[] grpsOfPt = m_pManager.GetGroupsForObjType(m_pObjType, false);

            List<GroupConfig> pEditedGroups = new List<GroupConfig>();
            foreach (GroupConfig gr in grpsOfPt)
            {
                string groupName = m_dcGroupNameTextBoxes[gr.ObjTypeName].Text;
                // A blank box gives null and "-2" gives -2. Text that passed the validator is
                // converted with Convert.ToInt32.
                int? groupPriority = m_dcPriorityTextBoxes[gr.ObjTypeName].Text == "" ? null : 
                    Convert.ToInt32(m_dcPriorityTextBoxes[gr.ObjTypeName].Text);
                // Only rows whose name or priority differ from the stored values are collected.
                // For example, editing one priority out of three rows yields a single edited
                // group.
                if ((groupName != gr.DisplayName) || (groupPriority != gr.OrderPriority))
                {
                    gr.DisplayName = groupName;
                    gr.OrderPriority = groupPriority;
                    pEditedGroups.Add(gr);
                }
            }
            // Every change to the manager's Configuration and the Save call run in one repository
            // transaction. Save runs even when no group was edited.
            Repository.ExecuteTransaction(delegate()
            {
                foreach (GroupConfig pEditedGroup in pEditedGroups)
                {
                    // A listed group may have no entry under this type's name yet. The type entry
                    // is then created first, and the group is either updated in place or appended.
                    if (!m_pManager.Configuration.ContainsKey(m_pObjType.Name))
                    {
                        m_pManager.Configuration.Add(m_pObjType.Name, new ObjTypeConfig(m_pObjType.Name));
                    }
                    GroupConfig pTargetGroup;
                    if (m_pManager.Configuration[m_pObjType.Name].ContainsGroup(pEditedGroup.ObjTypeName))
                    {
                        pTargetGroup = m_pManager.Configuration[m_pObjType.Name].GetGroupByObjTypeName(pEditedGroup.ObjTypeName);
                        pTargetGroup.DisplayName = pEditedGroup.DisplayName;
                        pTargetGroup.OrderPriority = pEditedGroup.OrderPriority;
                    }
                    else
                    {
                        pTargetGroup = new GroupConfig(pEditedGroup.ObjTypeName, pEditedGroup.DisplayName, pEditedGroup.OrderPriority);
                        m_pManager.Configuration[m_pObjType.Name].Groups.Add(pTargetGroup);
                    }
                }
                m_pManager.Save(); 
            });

            // Redirecting to the same URL turns the POST into a GET, so Page_Load shows the saved
            // values and a browser refresh does not submit again.
            m_pPage.Response.Redirect(m_pPage.Request.RawUrl);
        }

        #endregion //Methods
    }
}
