/*
 * Builds and runs an object search page for one repository object type. Page_Init reads the "otid"
 * request value and adds a row of filter controls for each attribute definition of that type,
 * keeping the controls in per-kind tables keyed by attribute id. Page_Load fills the fixed name,
 * description and type selectors on the first request, and on every request hides the second value
 * box of each range filter whose comparator is not "between". FindQuickBtn_Click turns the
 * submitted form into a find specification and its parameters, runs it through either the SQL
 * bridge or the object store depending on the type's storage, and writes the hits as an HTML
 * table. Changing the type selector redirects with a new "otid", so the attribute controls are
 * rebuilt for that type.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Collections;
using System.Globalization;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Studio.Web.UI
{
    /// <summary>
    /// Search form for repository objects. All per-request state lives in the fields below.
    /// Page_Init fills them before postback data is loaded, and the click handler reads them
    /// afterwards.
    /// </summary>
    public class FindPage : BasePage
    {
        /// <summary>
        /// Object type resolved from the request "otid" in Page_Init. Its attribute definitions
        /// decide which filter controls exist, and its name and storage type decide how the query
        /// runs.
        /// </summary>
        protected IObjType m_pObjType;

        /// <summary>
        /// Enum and Bool attributes, keyed by attribute id, mapping to a single DropDownList whose
        /// first item "*" means no filter.
        /// </summary>
        protected Hashtable m_aAttrEnumListBoxes = new Hashtable();
        /// <summary>
        /// String-like attributes (every value type not handled by another branch), keyed by
        /// attribute id, mapping to object[2] { comparator DropDownList, value TextBox }.
        /// </summary>
        protected Hashtable m_aAttrTextCtrls = new Hashtable();
        /// <summary>
        /// Integer, Real and DateTime attributes, keyed by attribute id, each mapping to object[3]
        /// { comparator DropDownList, first value TextBox, second value TextBox }. The second box
        /// is read only when the comparator is "between".
        /// </summary>
        protected Hashtable m_aAttrIntegerCtrls = new Hashtable();
        protected Hashtable m_aAttrRealCtrls = new Hashtable();
        protected Hashtable m_aAttrDateTimeCtrls = new Hashtable();

        /// <summary>
        /// Query specification and parameters built by ExtractSearchParameters_New and consumed
        /// right after by FindQuickBtn_Click within the same postback.
        /// </summary>
        protected FindQuerySpecification m_pFindSpec2;
        protected FindQueryParameters m_pParams2;

        /// <summary>
        /// Hidden fields carrying the folder id ("fid") and object type id across postbacks. They
        /// are filled from the request only on the first GET.
        /// </summary>
        protected HtmlInputHidden htmlFolderId;
        protected HtmlInputHidden htmlObjTypeId;
        protected Panel htmlBreadCrumbContainer;
        protected UserControls.BreadCrumbControl htmlBreadCrumb;
        protected Label aspLabelObjectType;
        protected DropDownList htmlObjTypeList;
        protected Label aspLabelObjectName;
        protected DropDownList htmlNameQueryType;
        protected HtmlInputText htmlNamePattern;
        protected Label aspLabelObjectDescr;
        protected DropDownList htmlDescrQueryType;
        protected HtmlInputText htmlDescrPattern;
        /// <summary>
        /// Container into which Page_Init writes the attribute filter table as literal markup
        /// interleaved with live controls.
        /// </summary>
        protected HtmlGenericControl htmlAttrControls;
        protected TextBox aspTextBoxMaxResults;
        /// <summary>
        /// Receives the result table built by FindQuickBtn_Click. It stays empty unless the search
        /// button was clicked on this request.
        /// </summary>
        protected HtmlGenericControl htmlFindResults;



        /// <summary>
        /// Attaches the handlers before base.OnInit, because base.OnInit is what raises the Init
        /// event. Attaching Page_Init after that call would miss this request's Init.
        /// </summary>
        protected override void OnInit(EventArgs e)
        {
            this.Init += new System.EventHandler(Page_Init);
            this.Load += new System.EventHandler(Page_Load);

            base.OnInit(e);
        }

        /// <summary>
        /// Runs at Init so the dynamically created controls already exist, with the same IDs as on
        /// the previous request, when ASP.NET restores view state and posted values into them.
        /// Created any later, they would come back empty and the click handler would read no filter
        /// input.
        /// </summary>
        private void Page_Init(object sender, System.EventArgs e)
        {
            // create controls for search form attributes at Init time,
            // because they will be referencend after postback from JavaScript
            // WebForms and UserControls are constructed and loaded before the page

            m_pObjType = Repository.GetObjTypeById(GetObjTypeIdFromRequest());

            // shared attributes are sorted by objTypeId (alias objTypeName), then by attrDefId
            IAttrDef[] aAttrDefs = m_pObjType.GetAttrDefs(true);

            // Stays false when every attribute is Enum or Bool, or when there are none. In that
            // case the enum drop-downs are later shrunk to auto width, because no range or text
            // row shares the table.
            bool bAttrControlCreated = false;

            // Six columns: label, separator, comparator, first value, "," separator, second value.
            // Rows that need fewer cells span the rest, so the column structure stays aligned.
            htmlAttrControls.Controls.Add(new LiteralControl("<table>"));
            htmlAttrControls.Controls.Add(new LiteralControl("<colgroup><col width=\"18%\"><col width=\"2%\"><col width=\"18%\"><col width=\"30%\"><col width=\"2%\"><col width=\"30%\"></colgroup>"));
            foreach (IAttrDef attr in aAttrDefs)
            {
                htmlAttrControls.Controls.Add(new LiteralControl("<tr>"));
                htmlAttrControls.Controls.Add(new LiteralControl("<td><span>" + Html(attr.Name) + "</span></td>"));
                htmlAttrControls.Controls.Add(new LiteralControl("<td class='pdtTabSepCell' ></td>"));

                // Enum and Bool share one branch: a single drop-down spanning the four value
                // columns, with no comparator, because the constraint built from it is always
                // Equal.
                if (attr.AttrType.ValueType == AttrValueType.Enum ||
                    attr.AttrType.ValueType == AttrValueType.Bool)
                {
                    htmlAttrControls.Controls.Add(new LiteralControl("<td colspan=\"4\">"));

                    DropDownList attrEnumList = new DropDownList();
                    htmlAttrControls.Controls.Add(attrEnumList);
                    m_aAttrEnumListBoxes[attr.Id] = attrEnumList;
                    // The ID is derived only from the attribute id, which keeps it stable between
                    // requests so posted values map back to the same control. For example,
                    // attribute "42" gets an ID built from "attr_q_enum_42".
                    attrEnumList.ID = Url("attr_q_enum_" + attr.Id);
                    attrEnumList.Style["width"] = "100%";
                    // "*" is always the first item and therefore the default selection.
                    // ExtractSearchParameters_New skips any list still on "*".
                    attrEnumList.Items.Add(new ListItem("*", "*"));
                    if (attr.AttrType.ValueType == AttrValueType.Enum)
                    {
                        string[] aValues = attr.AttrType.GetEnumValues();
                        foreach (string value in aValues)
                        {
                            attrEnumList.Items.Add(new ListItem(value, value));
                        }
                    }
                    else
                    {
                        // Bool values are offered as the literal strings "false" and "true", which
                        // the search later turns into a bool with bool.Parse.
                        attrEnumList.Items.Add(new ListItem("false", "false"));
                        attrEnumList.Items.Add(new ListItem("true", "true"));
                    }

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));
                }
                else if (attr.AttrType.ValueType == AttrValueType.Integer)
                {
                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    // Comparator item values ("equal", "between", "less", "less_equal", "greater",
                    // "greater_equal") are the exact strings matched by the switch in
                    // ExtractSearchParameters_New. Renaming one here without changing the switch
                    // makes the search throw "ConstraintType mimatch".
                    DropDownList attrIntegerComp = new DropDownList();
                    htmlAttrControls.Controls.Add(attrIntegerComp);
                    attrIntegerComp.ID = Url("attr_qt_int_" + attr.Id);
                    attrIntegerComp.Style["width"] = "100%";
                    attrIntegerComp.Items.Add(new ListItem("=", "equal"));
                    attrIntegerComp.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.Between, "between"));
                    attrIntegerComp.Items.Add(new ListItem("<", "less"));
                    attrIntegerComp.Items.Add(new ListItem("<=", "less_equal"));
                    attrIntegerComp.Items.Add(new ListItem(">", "greater"));
                    attrIntegerComp.Items.Add(new ListItem(">=", "greater_equal"));

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    // First value box, used as the sole operand or as the lower bound when
                    // "between" is chosen.
                    TextBox attrInteger1 = new TextBox();
                    attrInteger1.Columns = 25;
                    htmlAttrControls.Controls.Add(attrInteger1);
                    attrInteger1.ID = Url("attr_q1_int_" + attr.Id);
                    attrInteger1.Style["width"] = "100%";

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("<span>,</span>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    // Second value box, used only as the upper bound for "between". Page_Load
                    // hides it for any other comparator.
                    TextBox attrInteger2 = new TextBox();
                    attrInteger2.Columns = 25;
                    htmlAttrControls.Controls.Add(attrInteger2);
                    attrInteger2.ID = Url("attr_q2_int_" + attr.Id);
                    attrInteger2.Style["width"] = "100%";

                    // ClientID is read after the boxes are added to the page tree and given their
                    // IDs, so it holds the rendered element ids that the client-side script needs
                    // to find the boxes.
                    string sAttrInteger1Id = attrInteger1.ClientID, sAttrInteger2Id = attrInteger2.ClientID;
                    // On the client, switching the comparator calls adaptSearchFields with the
                    // kind, the new comparator value and both box ids. This lets the page toggle
                    // the second box without a postback.
                    attrIntegerComp.Attributes["onchange"] = "javascript:adaptSearchFields('integer', this.options[this.selectedIndex].value, '" + sAttrInteger1Id + "', '" + sAttrInteger2Id + "')";

                    // Slot order is fixed: [0] comparator, [1] first value, [2] second value.
                    // Page_Load and ExtractSearchParameters_New cast by these positions.
                    m_aAttrIntegerCtrls[attr.Id] = new object[3] {
                        attrIntegerComp,
                        attrInteger1,
                        attrInteger2
                    };

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    bAttrControlCreated = true;
                }
                else if (attr.AttrType.ValueType == AttrValueType.Real)
                {
                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    // Real offers only "between", "less" and "greater". Its default is therefore
                    // "between" (the first item), unlike Integer and DateTime, whose default is
                    // "equal".
                    DropDownList attrRealComp = new DropDownList();
                    htmlAttrControls.Controls.Add(attrRealComp);
                    attrRealComp.ID = Url("attr_qt_real_" + attr.Id);
                    attrRealComp.Style["width"] = "100%";
                    attrRealComp.Items.Add(new ListItem("between", "between"));
                    attrRealComp.Items.Add(new ListItem("<", "less"));
                    attrRealComp.Items.Add(new ListItem(">", "greater"));

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));


                    TextBox attrReal1 = new TextBox();
                    attrReal1.Columns = 25;
                    htmlAttrControls.Controls.Add(attrReal1);
                    attrReal1.ID = Url("attr_q1_real_" + attr.Id);
                    attrReal1.Style["width"] = "100%";

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("<span>,</span>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    TextBox attrReal2 = new TextBox();
                    attrReal2.Columns = 25;
                    htmlAttrControls.Controls.Add(attrReal2);
                    attrReal2.ID = Url("attr_q2_real_" + attr.Id);
                    attrReal2.Style["width"] = "100%";

                    string sAttrReal1Id = attrReal1.ClientID, sAttrReal2Id = attrReal2.ClientID;
                    attrRealComp.Attributes["onchange"] = "javascript:adaptSearchFields('real', this.options[this.selectedIndex].value, '" + sAttrReal1Id + "', '" + sAttrReal2Id + "')";

                    m_aAttrRealCtrls[attr.Id] = new object[3] {
                        attrRealComp,
                        attrReal1,
                        attrReal2
                    };

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    bAttrControlCreated = true;
                }
                else if (attr.AttrType.ValueType == AttrValueType.DateTime)
                {
                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    // DateTime mirrors the Integer comparator set. Its values are parsed later by
                    // DateTimeUtils.ParseLocal rather than long.Parse.
                    DropDownList attrDateTimeComp = new DropDownList();
                    htmlAttrControls.Controls.Add(attrDateTimeComp);
                    attrDateTimeComp.ID = Url("attr_qt_date_" + attr.Id);
                    attrDateTimeComp.Style["width"] = "100%";
                    attrDateTimeComp.Items.Add(new ListItem("=", "equal"));
                    attrDateTimeComp.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.Between, "between"));
                    attrDateTimeComp.Items.Add(new ListItem("<", "less"));
                    attrDateTimeComp.Items.Add(new ListItem("<=", "less_equal"));
                    attrDateTimeComp.Items.Add(new ListItem(">", "greater"));
                    attrDateTimeComp.Items.Add(new ListItem(">=", "greater_equal"));

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));


                    TextBox attrDateTime1 = new TextBox();
                    attrDateTime1.Columns = 25;
                    htmlAttrControls.Controls.Add(attrDateTime1);
                    attrDateTime1.ID = Url("attr_q1_date_" + attr.Id);
                    attrDateTime1.Style["width"] = "100%";

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("<span>,</span>"));
                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    TextBox attrDateTime2 = new TextBox();
                    attrDateTime2.Columns = 25;
                    htmlAttrControls.Controls.Add(attrDateTime2);
                    attrDateTime2.ID = Url("attr_q2_date_" + attr.Id);
                    attrDateTime2.Style["width"] = "100%";

                    string sAttrDateTime1Id = attrDateTime1.ClientID, sAttrDateTime2Id = attrDateTime2.ClientID;
                    attrDateTimeComp.Attributes["onchange"] = "javascript:adaptSearchFields('datetime', this.options[this.selectedIndex].value, '" + sAttrDateTime1Id + "', '" + sAttrDateTime2Id + "')";

                    m_aAttrDateTimeCtrls[attr.Id] = new object[3] {
                        attrDateTimeComp,
                        attrDateTime1,
                        attrDateTime2
                    };

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    bAttrControlCreated = true;
                }
                else
                {
                    // Fallback for every other value type. The attribute is searched as text,
                    // either by exact match or by pattern.
                    htmlAttrControls.Controls.Add(new LiteralControl("<td>"));

                    DropDownList attrTextComp = new DropDownList();
                    htmlAttrControls.Controls.Add(attrTextComp);
                    attrTextComp.ID = Url("attr_qt_string_" + attr.Id);
                    attrTextComp.Style["width"] = "100%";
                    attrTextComp.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchExact, "equal"));
                    attrTextComp.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchPattern, "like"));

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    htmlAttrControls.Controls.Add(new LiteralControl("<td colspan = \"3\">"));

                    // The first ID assignment is replaced by the Url-derived ID a few lines below,
                    // before any state is loaded into the box.
                    TextBox attrText = new TextBox();
                    attrText.ID = attr.Id;
                    attrText.Columns = 50;
                    htmlAttrControls.Controls.Add(attrText);
                    attrText.ID = Url("attr_q_string_" + attr.Id);
                    attrText.Style["width"] = "100%";

                    // Text entries hold two slots: [0] comparator ("equal" or "like"), [1] value
                    // box.
                    m_aAttrTextCtrls[attr.Id] = new object[2] {
                        attrTextComp,
                        attrText
                    };

                    htmlAttrControls.Controls.Add(new LiteralControl("</td>"));

                    bAttrControlCreated = true;
                }

                htmlAttrControls.Controls.Add(new LiteralControl("</tr>"));
            }
            htmlAttrControls.Controls.Add(new LiteralControl("</table>"));

            // Here bAttrControlCreated is false. This is the case where only enum or bool
            // drop-downs exist, and their full-width style is dropped so each list sizes to its
            // content.
            if (!bAttrControlCreated)
            {
                foreach (DropDownList attrListBox in m_aAttrEnumListBoxes.Values)
                {
                    attrListBox.Style["width"] = "auto";
                }
            }
        }

        /// <summary>
        /// Runs after Init and after posted values have been restored into the dynamic controls.
        /// Because of that, the comparator selections read below reflect what the user chose before
        /// submitting.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            // Initial values are set only on the first GET. On postback, view state keeps the
            // user's choices and they must not be overwritten.
            if (!IsPostBack)
            {
                htmlFolderId.Value = Request["fid"];
                htmlObjTypeId.Value = GetObjTypeIdFromRequest();

                // Default result limit. ExtractSearchParameters_New falls back to the same 100
                // when this box does not parse as an int.
                aspTextBoxMaxResults.Text = "100";

                htmlNameQueryType.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchExact, "equal"));
                htmlNameQueryType.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchPattern, "like"));

                htmlDescrQueryType.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchExact, "equal"));
                htmlDescrQueryType.Items.Add(new ListItem(RaltaDor.IceNet.Web.WebTexts.MatchPattern, "like"));
            }

            // hide those search fields which were not in use due to last selected query types before postback
            foreach (string attrId in m_aAttrIntegerCtrls.Keys)
            {
                // SelectedItem is the posted choice on postback and the first item on the first
                // request. With first items "equal" for Integer, this hides the second box on an
                // initial load.
                string sQueryType = ((DropDownList)((object[])m_aAttrIntegerCtrls[attrId])[0]).SelectedItem.Value;
                TextBox attrInt2 = (TextBox)((object[])m_aAttrIntegerCtrls[attrId])[2];

                if (sQueryType != "between")
                {
                    attrInt2.Style.Add("display", "none");
                }
            }
            foreach (string attrId in m_aAttrRealCtrls.Keys)
            {
                // The Real comparator's first item is "between", so on an initial load the second
                // Real box stays visible, while the Integer and DateTime ones are hidden.
                string sQueryType = ((DropDownList)((object[])m_aAttrRealCtrls[attrId])[0]).SelectedItem.Value;
                TextBox attrInt2 = (TextBox)((object[])m_aAttrRealCtrls[attrId])[2];

                if (sQueryType != "between")
                {
                    attrInt2.Style.Add("display", "none");
                }
            }
            foreach (string attrId in m_aAttrDateTimeCtrls.Keys)
            {
                // The result here is server-rendered visibility only. The onchange script added in
                // Page_Init handles later changes in the browser.
                string sQueryType = ((DropDownList)((object[])m_aAttrDateTimeCtrls[attrId])[0]).SelectedItem.Value;
                TextBox attrInt2 = (TextBox)((object[])m_aAttrDateTimeCtrls[attrId])[2];

                if (sQueryType != "between")
                {
                    attrInt2.Style.Add("display", "none");
                }
            }

            // process for GET and POST
            if (htmlFolderId.Value != "")
            {
                IFolder targetFolder = this.Repository.GetFolder(htmlFolderId.Value);
                htmlBreadCrumb.TheFolder = targetFolder;
            }
            else
            {
                htmlBreadCrumbContainer.Controls.Clear();
            }

            // fill target object type select only for first request, do not change the filled list and do not do click-events back
            // to not loose the chosen target object type at postback
            if (!IsPostBack)
            {
                IObjType[] coll = this.Repository.GetObjTypes();
                // Sorts by Name with string.CompareTo, so the list order follows culture-aware
                // name comparison, not ids.
                Array.Sort(coll, delegate(IObjType x, IObjType y) { return x.Name.CompareTo(y.Name); });

                int index = 0;
                foreach (IObjType item in coll)
                {
                    // Each entry shows "Name (Id)" and posts the id. The entry whose id matches
                    // the hidden otid becomes selected, and if none matches the default first
                    // selection is kept.
                    htmlObjTypeList.Items.Add(new ListItem(item.Name + " (" + item.Id + ")", item.Id));
                    if (item.Id == htmlObjTypeId.Value)
                    {
                        htmlObjTypeList.SelectedIndex = index;
                    }
                    index++;
                }
            }
        }



        /// <summary>
        /// Request["otid"] looks up query string, form, cookies and server variables in turn. When
        /// none holds the key, the result is the string "0", never null.
        /// </summary>
        private string GetObjTypeIdFromRequest()
        {
            if (Request["otid"] != null)
            {
                return Request["otid"];
            }
            return "0";
        }



        // dispatching event handlers (wired in browser HTML)

        public void ObjTypeList_Change(Object sender, EventArgs e)
        {
            // Redirects instead of rebuilding in place, because the attribute controls are created
            // in Page_Init from the request "otid". Only a new request with the new id produces
            // the matching form. The folder id is carried along so the breadcrumb and search range
            // are preserved.
            Response.Redirect("find.aspx" +
                "?fid=" + Url(htmlFolderId.Value) +
                "&otid=" + Url(htmlObjTypeList.SelectedItem.Value));
        }

        /// <summary>
        /// Translates the posted form into m_pFindSpec2 and m_pParams2. It must run after postback
        /// data is loaded, which is why it is called from the click handler. Each non-empty filter
        /// adds one constraint to the spec plus one or two named values to the parameters, and the
        /// names must match.
        /// </summary>
        private void ExtractSearchParameters_New()
        {
            bool bCheckAuthorization = false;
            // If CheckAuthorization throws, the exception is swallowed and the flag stays false.
            // Only a user who passes the global read check gets a search that skips per-object
            // authorization.
            try
            {
                CheckAuthorization("System.All", AuthorizationLevel.Read);
                bCheckAuthorization = true;
            }
            catch { }

            int nMaxResults = 100;
            // A non-numeric or empty max-results box leaves the default of 100 in place instead of
            // failing the search.
            try
            {
                nMaxResults = int.Parse(aspTextBoxMaxResults.Text);
            }
            catch { }

            // create query specification

            m_pFindSpec2 = IceNetSdk.CreateFindQuerySpecification();

            m_pFindSpec2.ObjTypeName = m_pObjType.Name;
            // IsExactType false lets the search cover objects of the chosen type's subtypes as
            // well as the type itself.
            m_pFindSpec2.IsExactType = false;
            // Inverted on purpose: per-object authorization is requested only when the global
            // "System.All" read check did not succeed.
            m_pFindSpec2.CheckAuthorization = !bCheckAuthorization;
            // A search started from the root folder runs globally. Any other folder id, including
            // an empty one, gives FolderTree.
            m_pFindSpec2.Range = Repository.RootFolder.Id == htmlFolderId.Value? FindRange.Global : FindRange.FolderTree;

            // These four output fields define the column order the result rendering relies on:
            // type display name, id, name, description, at positions 0 to 3.
            FindField fieldTypeName = new FindField();
            fieldTypeName.Name = "TypeDisplayName";
            fieldTypeName.ItemType = FindItemType.Object;
            fieldTypeName.FieldType = FindFieldType.TypeDisplayName;
            m_pFindSpec2.Fields.Add(fieldTypeName);

            FindField fieldId = new FindField();
            fieldId.Name = "Id";
            fieldId.ItemType = FindItemType.Object;
            fieldId.FieldType = FindFieldType.Id;
            m_pFindSpec2.Fields.Add(fieldId);

            FindField fieldName = new FindField();
            fieldName.Name = "Name";
            fieldName.ItemType = FindItemType.Object;
            fieldName.FieldType = FindFieldType.Name;
            m_pFindSpec2.Fields.Add(fieldName);

            FindField fieldDescr = new FindField();
            fieldDescr.Name = "Description";
            fieldDescr.ItemType = FindItemType.Object;
            fieldDescr.FieldType = FindFieldType.Description;
            m_pFindSpec2.Fields.Add(fieldDescr);

            // create ordinary parameters

            m_pParams2 = (FindQueryParameters)m_pFindSpec2.GetParameters();

            m_pParams2.FolderId = htmlFolderId.Value;
            m_pParams2.UserName = this.IceNetUserName;
            m_pParams2.MinAuthLevel = AuthorizationLevel.Read;
            m_pParams2.MaxResults = nMaxResults;

            // extract parameters and insert query constraints

            string sNameQueryType = htmlNameQueryType.SelectedItem.Value;
            string sName = htmlNamePattern.Value;
            // A blank or whitespace-only pattern adds no constraint. A non-blank one is passed
            // untrimmed, so leading and trailing spaces take part in the match.
            if (sName != null && sName.Trim() != "")
            {
                FindConstraint nameConstraint = new FindConstraint();
                nameConstraint.ItemType = FindItemType.Object;
                nameConstraint.FieldType = FindFieldType.Name;
                // Parameter0Name links the constraint to the value added with the same name just
                // below. The two strings must stay identical.
                nameConstraint.Parameter0Name = "name";
                // Any selector value other than "equal" is treated as a pattern match.
                nameConstraint.ConstraintType = (sNameQueryType == "equal"? FindConstraintType.Equal : FindConstraintType.Like);
                m_pFindSpec2.Constraints.Add(nameConstraint);
                m_pParams2.ConstraintValues.Add(new FindConstraintValue("name", sName));
            }

            string sDescrQueryType = htmlDescrQueryType.SelectedItem.Value;
            string sDescr = htmlDescrPattern.Value;
            if (sDescr != null && sDescr.Trim() != "")
            {
                FindConstraint descrConstraint = new FindConstraint();
                descrConstraint.ItemType = FindItemType.Object;
                descrConstraint.FieldType = FindFieldType.Description;
                descrConstraint.Parameter0Name = "description";
                descrConstraint.ConstraintType = (sDescrQueryType == "equal" ? FindConstraintType.Equal : FindConstraintType.Like);
                m_pFindSpec2.Constraints.Add(descrConstraint);
                m_pParams2.ConstraintValues.Add(new FindConstraintValue("description", sDescr));
            }

            // Rebuilt here instead of kept from Page_Init. The dictionary lets each control-table
            // key (an attribute id) be mapped back to its definition, whose declaring type name
            // and attribute name identify it in the query.
            IAttrDef[] aAttrDefs = m_pObjType.GetAttrDefs(true);

            Dictionary<string, IAttrDef> htAttrDefs = new Dictionary<string, IAttrDef>();

            foreach (IAttrDef attrDef in aAttrDefs)
            {
                htAttrDefs[attrDef.Id] = attrDef;
            }

            foreach (string attrId in m_aAttrEnumListBoxes.Keys)
            {
                string sItemValue = ((DropDownList)m_aAttrEnumListBoxes[attrId]).SelectedItem.Value;

                // The default "*" item, or an empty value, means the user left this attribute
                // unrestricted.
                if (sItemValue.Trim() != "" && sItemValue.Trim() != "*")
                {
                    FindConstraint constraint = new FindConstraint();
                    constraint.ItemType = FindItemType.Object;
                    constraint.FieldType = FindFieldType.Attr;
                    constraint.AttrDefDeclTypeName = htAttrDefs[attrId].ObjType.Name;
                    constraint.AttrDefName = htAttrDefs[attrId].Name;
                    // Value names are built from the attribute id. For example, attribute id "42"
                    // yields "attr_42_0", and range constraints also get "attr_42_1".
                    constraint.Parameter0Name = "attr_" + htAttrDefs[attrId].Id + "_0";
                    constraint.ConstraintType = FindConstraintType.Equal;
                    m_pFindSpec2.Constraints.Add(constraint);
                    // Bool attributes send a real bool (bool.Parse("true") gives true), while enum
                    // attributes send the selected string as is.
                    object objValue = htAttrDefs[attrId].AttrType.ValueType == AttrValueType.Bool ? bool.Parse(sItemValue) : sItemValue;
                    m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, objValue));
                }
            }

            foreach (string attrId in m_aAttrTextCtrls.Keys)
            {
                string sQueryType = ((DropDownList)((object[])m_aAttrTextCtrls[attrId])[0]).SelectedItem.Value;
                string sInputValue = ((TextBox)((object[])m_aAttrTextCtrls[attrId])[1]).Text;

                // A blank text box adds no constraint, whichever comparator is chosen.
                if (sInputValue.Trim() != "")
                {
                    FindConstraint constraint = new FindConstraint();
                    constraint.ItemType = FindItemType.Object;
                    constraint.FieldType = FindFieldType.Attr;
                    constraint.AttrDefDeclTypeName = htAttrDefs[attrId].ObjType.Name;
                    constraint.AttrDefName = htAttrDefs[attrId].Name;
                    constraint.Parameter0Name = "attr_" + htAttrDefs[attrId].Id + "_0";
                    constraint.ConstraintType = (sQueryType == "equal"? FindConstraintType.Equal : FindConstraintType.Like);
                    m_pFindSpec2.Constraints.Add(constraint);
                    m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, sInputValue));
                }
            }

            foreach (string attrId in m_aAttrIntegerCtrls.Keys)
            {
                string sComp = ((DropDownList)((object[])m_aAttrIntegerCtrls[attrId])[0]).SelectedItem.Value;
                string sInputValue1 = ((TextBox)((object[])m_aAttrIntegerCtrls[attrId])[1]).Text;
                string sInputValue2 = ((TextBox)((object[])m_aAttrIntegerCtrls[attrId])[2]).Text;

                // Only the first box gates the constraint. If it is empty, the comparator and
                // second box are ignored for this attribute.
                if (sInputValue1.Trim() != "")
                {
                    FindConstraint constraint = new FindConstraint();
                    constraint.ItemType = FindItemType.Object;
                    constraint.FieldType = FindFieldType.Attr;
                    constraint.AttrDefDeclTypeName = htAttrDefs[attrId].ObjType.Name;
                    constraint.AttrDefName = htAttrDefs[attrId].Name;
                    constraint.Parameter0Name = "attr_" + htAttrDefs[attrId].Id + "_0";
                    // Parameter1Name is set for every comparator, but a value under that name is
                    // added only for Between.
                    constraint.Parameter1Name = "attr_" + htAttrDefs[attrId].Id + "_1";
                    switch (sComp)
                    {
                        case "equal":
                            constraint.ConstraintType = FindConstraintType.Equal;
                            break;
                        case "between":
                            constraint.ConstraintType = FindConstraintType.Between;
                            break;
                        case "less":
                            constraint.ConstraintType = FindConstraintType.Less;
                            break;
                        case "less_equal":
                            constraint.ConstraintType = FindConstraintType.LessOrEqual;
                            break;
                        case "greater":
                            constraint.ConstraintType = FindConstraintType.Greater;
                            break;
                        case "greater_equal":
                            constraint.ConstraintType = FindConstraintType.GreaterOrEqual;
                            break;
                        default:
                            // Reached only when the posted comparator value is not one of the
                            // strings added to the list in Page_Init.
                            throw new ApplicationException("ConstraintType mimatch");
                    }
                    m_pFindSpec2.Constraints.Add(constraint);
                    // long.Parse uses the server's current culture and throws on non-numeric text.
                    // Nothing in this method catches that. With "between", "10" and "20" become
                    // values 10 and 20 under "attr_id_0" and "attr_id_1".
                    m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, long.Parse(sInputValue1)));
                    if (constraint.ConstraintType == FindConstraintType.Between)
                    {
                        m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter1Name, long.Parse(sInputValue2)));
                    }
                }
            }

            foreach (string attrId in m_aAttrRealCtrls.Keys)
            {
                string sComp = ((DropDownList)((object[])m_aAttrRealCtrls[attrId])[0]).SelectedItem.Value;
                string sInputValue1 = ((TextBox)((object[])m_aAttrRealCtrls[attrId])[1]).Text;
                string sInputValue2 = ((TextBox)((object[])m_aAttrRealCtrls[attrId])[2]).Text;

                if (sInputValue1.Trim() != "")
                {
                    FindConstraint constraint = new FindConstraint();
                    constraint.ItemType = FindItemType.Object;
                    constraint.FieldType = FindFieldType.Attr;
                    constraint.AttrDefDeclTypeName = htAttrDefs[attrId].ObjType.Name;
                    constraint.AttrDefName = htAttrDefs[attrId].Name;
                    constraint.Parameter0Name = "attr_" + htAttrDefs[attrId].Id + "_0";
                    constraint.Parameter1Name = "attr_" + htAttrDefs[attrId].Id + "_1";
                    // Real accepts only the three comparators offered in its list. Any other
                    // posted value reaches the default and throws.
                    switch (sComp)
                    {
                        case "between":
                            constraint.ConstraintType = FindConstraintType.Between;
                            break;
                        case "less":
                            constraint.ConstraintType = FindConstraintType.Less;
                            break;
                        case "greater":
                            constraint.ConstraintType = FindConstraintType.Greater;
                            break;
                        default:
                            throw new ApplicationException("ConstraintType mimatch");
                    }
                    m_pFindSpec2.Constraints.Add(constraint);
                    // Parsed with the invariant culture, so "2.5" means two and a half whatever
                    // the server or browser locale.
                    m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, double.Parse(sInputValue1, CultureInfo.InvariantCulture)));
                    if (constraint.ConstraintType == FindConstraintType.Between)
                    {
                        m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter1Name, double.Parse(sInputValue2, CultureInfo.InvariantCulture)));
                    }
                }
            }

            foreach (string attrId in m_aAttrDateTimeCtrls.Keys)
            {
                string sComp = ((DropDownList)((object[])m_aAttrDateTimeCtrls[attrId])[0]).SelectedItem.Value;
                string sInputValue1 = ((TextBox)((object[])m_aAttrDateTimeCtrls[attrId])[1]).Text;
                string sInputValue2 = ((TextBox)((object[])m_aAttrDateTimeCtrls[attrId])[2]).Text;

                if (sInputValue1.Trim() != "")
                {
                    FindConstraint constraint = new FindConstraint();
                    constraint.ItemType = FindItemType.Object;
                    constraint.FieldType = FindFieldType.Attr;
                    constraint.AttrDefDeclTypeName = htAttrDefs[attrId].ObjType.Name;
                    constraint.AttrDefName = htAttrDefs[attrId].Name;
                    constraint.Parameter0Name = "attr_" + htAttrDefs[attrId].Id + "_0";
                    constraint.Parameter1Name = "attr_" + htAttrDefs[attrId].Id + "_1";
                    switch (sComp)
                    {
                        case "equal":
                            constraint.ConstraintType = FindConstraintType.Equal;
                            break;
                        case "between":
                            constraint.ConstraintType = FindConstraintType.Between;
                            break;
                        case "less":
                            constraint.ConstraintType = FindConstraintType.Less;
                            break;
                        case "less_equal":
                            constraint.ConstraintType = FindConstraintType.LessOrEqual;
                            break;
                        case "greater":
                            constraint.ConstraintType = FindConstraintType.Greater;
                            break;
                        case "greater_equal":
                            constraint.ConstraintType = FindConstraintType.GreaterOrEqual;
                            break;
                        default:
                            throw new ApplicationException("ConstraintType mimatch");
                    }
                    m_pFindSpec2.Constraints.Add(constraint);
                    // Date text is converted by DateTimeUtils.ParseLocal. Both bounds go through
                    // the same conversion, so they are read the same way.
                    m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, DateTimeUtils.ParseLocal(sInputValue1)));
                    if (constraint.ConstraintType == FindConstraintType.Between)
                    {
                        m_pParams2.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter1Name, DateTimeUtils.ParseLocal(sInputValue2)));
                    }
                }
            }
        }



        // FindQuickBtn

        public void FindQuickBtn_Click(Object sender, EventArgs e)
        {
            // Rebuilds the query from the current form on every click. Both the spec and
            // parameters are replaced, so nothing carries over from an earlier search.
            ExtractSearchParameters_New();

            // direct query:

            DbTable table = null;

            // SQL-stored types are queried through the SQL bridge, whose spec is built by copying
            // the object-store spec. Every other storage runs m_pFindSpec2 directly.
            if (this.Repository.GetStorageType(m_pObjType) == ObjectStorageType.SQLDatabase)
            {
                SqlBridgeFindQuerySpecification sqlBridgeSpec = IceNetSdk.CreateSqlBridgeFindQuerySpecification();

                // Only these flags and the type name are copied into the bridge spec. Range,
                // exact-type and authorization settings are set only on m_pFindSpec2.
                sqlBridgeSpec.IsCount = m_pFindSpec2.IsCount;
                sqlBridgeSpec.IsDistinct = m_pFindSpec2.IsDistinct;
                sqlBridgeSpec.IsPaged = m_pFindSpec2.IsPaged;
                sqlBridgeSpec.ObjTypeName = m_pFindSpec2.ObjTypeName;
                foreach (FindConstraint constraint in m_pFindSpec2.Constraints)
                {
                    SqlBridgeFindConstraint sqlBridgeConstraint = new SqlBridgeFindConstraint();
                    // Field and constraint kinds are mapped with ConvertEnum between the two enum
                    // types, so each kind used here needs a counterpart in the SqlBridge enums.
                    sqlBridgeConstraint.FieldType = Sdk.Utils.CollectionUtils.ConvertEnum<FindFieldType, SqlBridgeFindFieldType>(constraint.FieldType);
                    sqlBridgeConstraint.AttrDefDeclTypeName = constraint.AttrDefDeclTypeName;
                    sqlBridgeConstraint.AttrDefName = constraint.AttrDefName;
                    sqlBridgeConstraint.ConstraintType = Sdk.Utils.CollectionUtils.ConvertEnum<FindConstraintType, SqlBridgeFindConstraintType>(constraint.ConstraintType);
                    sqlBridgeConstraint.Parameter0Name = constraint.Parameter0Name;
                    sqlBridgeConstraint.Parameter1Name = constraint.Parameter1Name;
                    sqlBridgeSpec.Constraints.Add(sqlBridgeConstraint);
                }
                foreach (FindField field in m_pFindSpec2.Fields)
                {
                    // TypeDisplayName is not passed to the bridge. The bridge query therefore
                    // returns id, name and description, and the type name is added back below.
                    if (field.FieldType == FindFieldType.Id ||
                        field.FieldType == FindFieldType.Name ||
                        field.FieldType == FindFieldType.Description ||
                        field.FieldType == FindFieldType.Attr)
                    {
                        SqlBridgeFindField sqlBridgefield = new SqlBridgeFindField();
                        sqlBridgefield.Name = field.Name;
                        sqlBridgefield.FieldType = Sdk.Utils.CollectionUtils.ConvertEnum<FindFieldType, SqlBridgeFindFieldType>(field.FieldType);
                        sqlBridgefield.AttrDefDeclTypeName = field.AttrDefDeclTypeName;
                        sqlBridgefield.AttrDefName = field.AttrDefName;
                        sqlBridgefield.SortOrder = field.SortOrder;
                        sqlBridgefield.SortPriority = field.SortPriority;
                        sqlBridgeSpec.Fields.Add(sqlBridgefield);
                    }
                }

                // The bridge receives the limit, the paging offset and the named constraint
                // values. Names are copied unchanged, so they still match the Parameter0Name and
                // Parameter1Name values on the bridge constraints.
                SqlBridgeFindQueryParameters sqlBridgeParams = (SqlBridgeFindQueryParameters)sqlBridgeSpec.GetParameters();
                sqlBridgeParams.MaxResults = m_pParams2.MaxResults;
                sqlBridgeParams.PagingOffset = m_pParams2.PagingOffset;
                foreach (FindConstraintValue constraintValue in m_pParams2.ConstraintValues)
                {
                    sqlBridgeParams.ConstraintValues.Add(new SqlBridgeFindConstraintValue(constraintValue.Name, constraintValue.Value));
                }

                DbTable sqlBridgeTable = (DbTable)Repository.ExecuteQuery(sqlBridgeSpec, sqlBridgeParams);

                // Rebuilds a four-column table shaped like the object-store result, so the
                // rendering loop below handles both paths the same way.
                DbTableColumn[] columns = new DbTableColumn[4] {
                    new DbTableColumn("Object Type", AttrValueType.String),
                    new DbTableColumn("Object Id", AttrValueType.String),
                    new DbTableColumn("Object Name", AttrValueType.String),
                    new DbTableColumn("Object Description", AttrValueType.String)
                };
                table = new DbTable(columns);

                foreach (DbTableRow row in sqlBridgeTable.Rows)
                {
                    // Bridge rows are read as [0] id, [1] name, [2] description, following the
                    // filtered field order. The chosen type's display name is prepended to each
                    // row, so every hit shows the chosen type's display name.
                    object[] objects = new object[4] {
                        m_pObjType.DisplayName,
                        row.Items[0],
                        row.Items[1],
                        row.Items[2]
                    };
                    table.Rows.Add(new DbTableRow(objects));
                }
            }
            else
            {
                // The object-store result is cast to DbTable and read in the field order set in
                // ExtractSearchParameters_New.
                table = (DbTable)Repository.ExecuteQuery(m_pFindSpec2, m_pParams2);
            }

            htmlFindResults.Controls.Add(new LiteralControl("<table>"));

            foreach (DbTableRow row in table.Rows)
            {
                // Each item is cast to string. Column positions follow the field order: type
                // display name, id, name, description.
                string sTypeDisplayName = (string)row.Items[0];
                string sId = (string)row.Items[1];
                string sName = (string)row.Items[2];
                string sDescr = (string)row.Items[3];

                htmlFindResults.Controls.Add(new LiteralControl("<tr>"));

                htmlFindResults.Controls.Add(new LiteralControl("<td><span>" + Html(sTypeDisplayName) + "</span></td>"));
                // Each hit links to its details page by id. The id goes through Url and the
                // visible texts through Html before being placed into the markup.
                htmlFindResults.Controls.Add(new LiteralControl("<td><a href=\"object_details.aspx?oid=" + Url(sId) + "\"><b>" + Html(sName) + "</b></a></td>"));
                htmlFindResults.Controls.Add(new LiteralControl("<td><span>" + Html(sDescr) + "</span></td>"));

                htmlFindResults.Controls.Add(new LiteralControl("</tr>"));
            }

            htmlFindResults.Controls.Add(new LiteralControl("</table>"));

        }
    }
}
