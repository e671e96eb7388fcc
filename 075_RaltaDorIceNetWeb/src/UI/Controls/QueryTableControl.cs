/*
 * Renders an ASP.NET table from an IceNET repository query whose columns, selection mode and query
 * come from a QueryTableSpec, loaded from an assembly resource, an XML file path or inline XML.
 * CreateChildControls does nearly all the work. It reads sort and paging values from URL
 * parameters named with UrlPrefix, adjusts the Join, Expand or Find query specification and
 * parameters, then runs the query and usually a count query. It then writes a header row, one body
 * row per result row with an optional check box or radio button, and a paging footer with a
 * page-size drop-down. ShowRow handlers can drop rows and dynamic-cell handlers can rewrite or
 * cancel cells, while SelectedItems reads the selection controls back on postback, so it depends
 * on the child controls of the current request having been built.
 */
#region Using Directives

using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Utils;
using SortOrder = RaltaDor.IceNet.Core.Database.SortOrder;

#endregion

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// A table control for XML driven dynamic IceNET database queries.
    /// </summary>
    public class QueryTableControl : IceNetCompositeControl, INamingContainer
    {
        #region Events

        /// <summary>
        /// Event that occurs when the selected page size changes.
        /// </summary>
        public event EventHandler? SelectedPageSizeChanged
        {
            // Each event keeps its handlers in a private delegate field. CreateChildControls and
            // ddSize_SelectedIndexChanged invoke those fields directly, and test them for null to
            // decide whether any handler is attached.
            add => m_onSelectedPageSizeChanged += value;
            remove => m_onSelectedPageSizeChanged -= value;
        }

        /// <summary>
        /// Event that occurs when a row is shown.
        /// </summary>
        public event QueryTableRowEventHandler? ShowRow
        {
            // ShowRow handlers see every result row before it is rendered and can set Cancel to
            // remove that row from the result table.
            add => m_onShowRow += value;
            remove => m_onShowRow -= value;
        }

        /// <summary>
        /// Event that occurs before a dynamic cell is added to the table.
        /// </summary>
        public event QueryTableDynamicCellEventHandler? DynamicCellBeforeAdd
        {
            // Raised only for columns marked dynamic. The handler may replace the text, link URL
            // and image URL, attach script event items, or cancel the whole row.
            add => m_onDynamicCellBeforeAdd += value;
            remove => m_onDynamicCellBeforeAdd -= value;
        }

        /// <summary>
        /// Event that occurs after a dynamic cell has been added to the table.
        /// </summary>
        public event QueryTableDynamicCellRebuildEventHandler? DynamicCellAfterAdd
        {
            // Raised after the dynamic cell has been built. It passes the finished TableCell, so a
            // handler can change the cell's contents.
            add => m_onDynamicCellAfterAdd += value;
            remove => m_onDynamicCellAfterAdd -= value;
        }

        #endregion

        #region Public Fields

        /// <summary>
        /// Specification object.
        /// </summary>
        protected QueryTableSpec? m_pSpecification;

        /// <summary>
        /// Query parameters.
        /// </summary>
        protected IQueryParameters? m_pParameters;

        /// <summary>
        /// Page size.
        /// </summary>
        protected int m_pageSize = 10;

        #endregion

        #region Private Fields

        /// <summary>
        /// Becomes true once PagingOffset is assigned, even to 0. From then on the assigned offset
        /// wins over the pg_off URL parameter, both for the query and for the page links.
        /// </summary>
        private bool m_hasPagingOffset;
        private int m_pagingOffset;
        private EventHandler? m_onSelectedPageSizeChanged;
        /// <summary>
        /// Base URL for the sort, page and page-size links. When it is null, CreateChildControls
        /// fills it with the raw URL of the current request.
        /// </summary>
        private string? m_pageUrl;
        private QueryTableRowEventHandler? m_onShowRow;
        private QueryTableDynamicCellEventHandler? m_onDynamicCellBeforeAdd;
        private QueryTableDynamicCellRebuildEventHandler? m_onDynamicCellAfterAdd;
        /// <summary>
        /// When true, no count query runs and -1 is passed as the item count to
        /// HtmlUtils.CalculatePageSteps.
        /// </summary>
        protected bool m_useSimplePaging;
        /// <summary>
        /// Set as soon as any result row is iterated in CreateChildControls, and read through
        /// HasItems.
        /// </summary>
        private bool m_isHasItems;
        /// <summary>
        /// Put in front of every URL parameter name the control reads or writes (sort, sort_dir,
        /// pg_size, pg_off). For example, the prefix 'a_' gives 'a_pg_off', so tables with
        /// different prefixes read different parameters.
        /// </summary>
        private string m_urlPrefix = string.Empty;
        /// <summary>
        /// Put in front of the formatted select value to form each selection control's ID.
        /// SelectedItems removes it again by length.
        /// </summary>
        private string m_selectionClientIdPrefix = "sel_";
        private bool m_preselectFirstRadioButton = true;
        private bool m_useUrlPageSize = true;
        private bool m_sortByFirstSortableColumn = true;
        /// <summary>
        /// One build creates at most one of these lists, chosen by SelectType. SelectedItems reads
        /// whichever list is non-null, checking the check boxes first.
        /// </summary>
        protected ArrayList? m_alCheckBoxes;
        protected ArrayList? m_alRadioButtons;
        /// <summary>
        /// These are created only when the header is shown, SelectType is Check and ShowCheckAll is
        /// set. SelectedItems treats their presence as the switch into select-all mode.
        /// </summary>
        private CheckBox? m_cbSelectAll;
        private CheckBox m_cbSelectPage;
        private TextBox? m_tbSelectAll;
        /// <summary>
        /// Cache of every selectable value for the query. GetAllItems fills it the first time the
        /// select-all result is read, and it is reused after that.
        /// </summary>
        private List<string> m_allItems = null!;
        private bool m_showCheckAll;
        private TableItemStyle? m_buttonCellStyle;
        private TableItemStyle? m_cellStyle;
        private TableItemStyle? m_headerCellStyle;
        private TableItemStyle? m_rowStyle;
        private TableItemStyle? m_buttonRowStyle;
        private TableItemStyle? m_tableStyle;
        /// <summary>
        /// Style set handed to the TableBuilder when the main table is created.
        /// </summary>
        private TableBuilder.CssStyles m_cssStyles = TableBuilder.CssStyles.DataTable;
        private bool m_showHeader = true;
        private bool m_enableSelectAll = true;
        /// <summary>
        /// Passed to TableBuilder.NewRow for each body row.
        /// </summary>
        private bool m_isRowNamingContainer;
        private string? m_queryData;
        private string? m_resourceName;
        private string? m_queryFile;
        /// <summary>
        /// The only page sizes accepted from the pg_size URL parameter. They are also the options
        /// offered in the page-size drop-down.
        /// </summary>
        private static readonly int[] PageSizeOptions = { 10, 25, 50, 100 };

        #endregion

        #region Constructors

        public QueryTableControl()
        {
        }

        /// <summary>
        /// Uses a specification that has already been built, so no XML is parsed.
        /// </summary>
        public QueryTableControl(QueryTableSpec pSpecification) : this()
        {
            Specification = pSpecification;
        }

        /// <summary>
        /// Parses the specification from the embedded resource at once, passing the current
        /// Repository to QueryTableSpec.
        /// </summary>
        public QueryTableControl(Assembly pAssembly, string xmlResourceName) : this()
        {
            LoadSpecification(pAssembly, xmlResourceName);
        }

        /// <summary>
        /// Parses the specification from the XML file at once.
        /// </summary>
        public QueryTableControl(string xmlFilePath)
        {
            LoadSpecification(xmlFilePath);
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets whether to show the 'check all' selector.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowCheckAll
        {
            get => m_showCheckAll;
            set => m_showCheckAll = value;
        }

        /// <summary>
        /// Gets or sets whether to enable the 'Select All' function.
        /// </summary>
        [DefaultValue(true)]
        public bool EnableSelectAll
        {
            get => m_enableSelectAll;
            set => m_enableSelectAll = value;
        }

        /// <summary>
        /// Changing the value marks the child controls for rebuilding, so the header row appears or
        /// disappears on the next build. Setting the same value keeps the controls already built.
        /// </summary>
        public bool ShowHeader
        {
            get => m_showHeader;
            set
            {
                if (m_showHeader != value)
                    ChildControlsCreated = false;

                m_showHeader = value;
            }
        }

        [Browsable(false)]
        public TableBuilder.CssStyles CssStyles
        {
            get => m_cssStyles;
            set => m_cssStyles = value;
        }

        /// <summary>
        /// Each style is created on first access and then kept. CreateChildControls hands all six
        /// styles to the TableBuilder.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle TableStyle => m_tableStyle
            ?? (m_tableStyle = CreateStyle());

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle RowStyle => m_rowStyle
            ?? (m_rowStyle = CreateStyle());

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle CellStyle => m_cellStyle
            ?? (m_cellStyle = CreateStyle());

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle HeaderCellStyle => m_headerCellStyle
            ?? (m_headerCellStyle = CreateStyle());

        public bool IsRowNamingContainer
        {
            get => m_isRowNamingContainer;
            set => m_isRowNamingContainer = value;
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle ButtonCellStyle => m_buttonCellStyle
            ?? (m_buttonCellStyle = CreateStyle());

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public TableItemStyle ButtonRowStyle => m_buttonRowStyle
            ?? (m_buttonRowStyle = CreateStyle());

        /// <summary>
        /// If the control is already tracking view state, the new style starts tracking too.
        /// Changes made to the style after it is created are then saved in view state.
        /// </summary>
        private TableItemStyle CreateStyle()
        {
            var style = new TableItemStyle();

            if (IsTrackingViewState)
                ((IStateManager)style).TrackViewState();

            return style;
        }

        public QueryTableSpec? Specification
        {
            get => m_pSpecification;
            set => m_pSpecification = value;
        }

        /// <summary>
        /// In design mode the text is only stored. Otherwise it must be non-empty and is parsed at
        /// once into a new QueryTableSpec, so malformed XML throws from the setter.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public string? QueryData
        {
            get => m_queryData;
            set
            {
                m_queryData = value;

                if (DesignMode)
                    return;

                if (string.IsNullOrEmpty(value))
                    throw new Exception("Query is null or empty");

                var xmlDocument = new XmlDocument();
                xmlDocument.LoadXml(m_queryData ?? "");

                m_pSpecification = new QueryTableSpec(Repository, xmlDocument.DocumentElement);
            }
        }

        /// <summary>
        /// Setting the same name again does nothing. A new name resets ChildControlsCreated and
        /// loads the specification at once.
        /// </summary>
        public string? ResourceName
        {
            get => m_resourceName;
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new Exception("Resource string is null or empty");

                if (m_resourceName == null || !m_resourceName.Equals(value))
                {
                    m_resourceName = value;
                    ChildControlsCreated = false;

                    // The value is split at the first comma only, into resource name and assembly
                    // name, so the assembly part may itself contain commas. For example,
                    // 'Specs.Users.xml, My.Assembly' loads the resource Specs.Users.xml from the
                    // assembly My.Assembly.
                    var pair = m_resourceName.Split(",".ToCharArray(), 2);
                    string xmlResourceName = pair[0].Trim();
                    string assemblyName = pair[1].Trim();
                    Assembly? pAssembly = null;

                    // A value such as 'Specs.xml,' leaves an empty assembly part and throws.
                    if (!string.IsNullOrEmpty(assemblyName))
                        pAssembly = ReflectionUtils.LoadAssembly(assemblyName);
                    else
                        throw new Exception("Assembly not found:" + assemblyName);

                    LoadSpecification(pAssembly, xmlResourceName);
                }
            }
        }

        /// <summary>
        /// Reassigning the same path skips reloading. A new path resets ChildControlsCreated and
        /// parses the file at once.
        /// </summary>
        public string? QueryFile
        {
            get => m_queryFile;
            set
            {
                if (string.IsNullOrEmpty(value))
                    throw new Exception("QueryFile string is null or empty");

                if (m_queryFile == null || !m_queryFile.Equals(value))
                {
                    ChildControlsCreated = false;
                    m_queryFile = value;

                    LoadSpecification(m_queryFile);
                }
            }
        }

        /// <summary>
        /// Both overloads replace Specification but leave any cached Parameters object in place.
        /// They pass the control's Repository to the new QueryTableSpec.
        /// </summary>
        public void LoadSpecification(Assembly pAssembly, string xmlResourceName)
        {
            Specification = new QueryTableSpec(Repository, GetXmlControlSpec(pAssembly, xmlResourceName));
        }

        public void LoadSpecification(string xmlFilePath)
        {
            Specification = new QueryTableSpec(Repository, GetXmlControlSpec(xmlFilePath));
        }

        /// <summary>
        /// Base page size. During a paged build, a valid pg_size URL value overwrites m_pageSize
        /// when UseUrlPageSize is on, so this property then reports the URL value.
        /// </summary>
        [DefaultValue(25)]
        public int PageSize
        {
            get => m_pageSize;
            set
            {
                if (m_pageSize != value)
                    ChildControlsCreated = false;

                m_pageSize = value;
            }
        }

        /// <summary>
        /// Assigning any value, even the current one, sets m_hasPagingOffset, so the pg_off URL
        /// parameter is ignored from then on.
        /// </summary>
        [DefaultValue(0)]
        public int PagingOffset
        {
            get => m_pagingOffset;
            set
            {
                m_hasPagingOffset = true;

                if (m_pagingOffset != value)
                    ChildControlsCreated = false;

                m_pagingOffset = value;
            }
        }

        public string? PageUrl
        {
            get => m_pageUrl;
            set => m_pageUrl = value;
        }

        /// <summary>
        /// Gets or sets whether to use the "pg_size" URL parameter to override the page size.
        /// </summary>
        public bool UseUrlPageSize
        {
            get => m_useUrlPageSize;
            set => m_useUrlPageSize = value;
        }

        /// <summary>
        /// Gets or sets whether to use precise paging.
        /// </summary>
#pragma warning disable 612
        [DefaultValue(false)]
        [Obsolete("This property has been relevant for SQL Server 2000 only.")]
        public bool UsePrecisePaging
        {
            // Always reports true and ignores any value assigned.
            get => true;
            set { }
        }
#pragma warning restore 612

        /// <summary>
        /// Gets or sets whether to use simple paging.
        /// </summary>
        [DefaultValue(false)]
        public bool UseSimplePaging
        {
            get => m_useSimplePaging;
            set
            {
                if (m_useSimplePaging != value)
                    ChildControlsCreated = false;

                m_useSimplePaging = value;
            }
        }

        /// <summary>
        /// Gets or sets whether to apply sorting by the first sortable column.
        /// </summary>
        [DefaultValue(true)]
        public bool SortByFirstSortableColumn
        {
            get => m_sortByFirstSortableColumn;
            set
            {
                if (m_sortByFirstSortableColumn != value)
                    ChildControlsCreated = false;

                m_sortByFirstSortableColumn = value;
            }
        }

        /// <summary>
        /// Gets or sets the query parameters.
        /// </summary>
        public IQueryParameters Parameters
        {
            // Created on first read from the specification's query and cached after that. Reading
            // it before a Specification with a QuerySpec exists throws a NullReferenceException.
            get => m_pParameters ??= m_pSpecification!.QuerySpec!.GetParameters();
            set => m_pParameters = value;
        }

        /// <summary>
        /// Gets the selected item.
        /// </summary>
        [Browsable(false)]
        public string? SelectedItem => SelectedItems.Length > 0 ? SelectedItems[0] : null;

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        [Browsable(false)]
        public string[] SelectedItems
        {
            // Reads the selection controls built by the last CreateChildControls. With no
            // selection controls it returns an empty array.
            get
            {
                var result = new string[0];

                if (m_alCheckBoxes != null)
                {
                    string[] itemsOnPage;

                    // When the select-all controls exist, the hidden text box's comma-separated
                    // list decides the result. If 'Select all' is checked, the list holds values
                    // to leave out of all items; otherwise the list is the selection itself.
                    // Example: with items a, b, c and text 'b', a checked box gives a, c and an
                    // unchecked box gives b.
                    if (m_cbSelectAll != null && m_tbSelectAll != null)
                    {
                        itemsOnPage = m_tbSelectAll.Text
                            .Split(new[] { "," }, StringSplitOptions.RemoveEmptyEntries);

                        if (m_cbSelectAll.Checked)
                        {
                            // Runs the unpaged query once per control instance. GetAllItems throws
                            // when the count exceeds 1000.
                            m_allItems ??= GetAllItems();
                            return m_allItems.Except(itemsOnPage).ToArray();
                        }

                        return itemsOnPage;
                    }

                    var alSelected = new ArrayList();
                    // Each ID is the prefix plus the value, so cutting off the prefix length
                    // restores the value. With the prefix 'sel_', the ID 'sel_42' yields '42'.
                    foreach (CheckBox cb in m_alCheckBoxes)
                        if (cb.Checked)
                            alSelected.Add(cb.ID.Substring(SelectionClientIdPrefix.Length));

                    result = new string[alSelected.Count];
                    alSelected.CopyTo(result);
                }
                else if (m_alRadioButtons != null)
                {
                    var alSelected = new ArrayList();
                    // Stops at the first checked button, so the result holds at most one value.
                    foreach (RadioButton rb in m_alRadioButtons)
                    {
                        if (rb.Checked)
                        {
                            alSelected.Add(rb.ID.Substring(SelectionClientIdPrefix.Length));
                            break;
                        }
                    }

                    result = new string[alSelected.Count];
                    alSelected.CopyTo(result);
                }

                return result;
            }
        }

        /// <summary>
        /// Runs the count form of whichever of the three query kinds the specification holds and
        /// returns its Count. Any other kind gives 0. It sets IsCount on the shared specification
        /// and leaves it set.
        /// </summary>
        private int GetRowCount()
        {
            var rowCount = 0;

            if (m_pSpecification!.QuerySpec is JoinQuerySpecification)
            {
                var spec = (JoinQuerySpecification)m_pSpecification.QuerySpec;
                var par = (JoinQueryParameters)Parameters;
                spec.IsCount = true;
                rowCount = ((JoinCountQueryResult)Repository!.ExecuteQuery(spec, par)).Count;
            }
            else if (m_pSpecification.QuerySpec is ExpandQuerySpecification)
            {
                var spec = (ExpandQuerySpecification)m_pSpecification.QuerySpec;
                var par = (ExpandQueryParameters)Parameters;
                spec.IsCount = true;
                rowCount = ((ExpandCountQueryResult)Repository!.ExecuteQuery(spec, par)).Count;
            }
            else if (m_pSpecification.QuerySpec is FindQuerySpecification)
            {
                var spec = (FindQuerySpecification)m_pSpecification.QuerySpec;
                var par = (FindQueryParameters)Parameters;
                spec.IsCount = true;
                rowCount = ((FindCountQueryResult)Repository!.ExecuteQuery(spec, par)).Count;
            }

            return rowCount;
        }

        /// <summary>
        /// Collects the select value of every row matching the query, for select-all. It first
        /// checks the count against a limit of 1000. It then sets the shared specification and
        /// parameters in place to unpaged, non-count, MaxResults 0 and offset 0 before running the
        /// query, and these settings stay on them afterwards.
        /// </summary>
        private List<string> GetAllItems()
        {
            if (GetRowCount() > 1000)
                throw new ArgumentException("Over 1000 elements selected, please select fewer");

            List<string> allItems;

            if (m_pSpecification!.QuerySpec is JoinQuerySpecification)
            {
                var spec = (JoinQuerySpecification)m_pSpecification.QuerySpec;
                var par = (JoinQueryParameters)Parameters;
                spec.IsPaged = false;
                spec.IsCount = false;
                par.MaxResults = 0;
                par.PagingOffset = 0;
            }
            else if (m_pSpecification.QuerySpec is ExpandQuerySpecification)
            {
                var spec = (ExpandQuerySpecification)m_pSpecification.QuerySpec;
                var par = (ExpandQueryParameters)Parameters;
                spec.IsPaged = false;
                spec.IsCount = false;
                par.MaxResults = 0;
                par.PagingOffset = 0;
            }
            else if (m_pSpecification.QuerySpec is FindQuerySpecification)
            {
                var spec = (FindQuerySpecification)m_pSpecification.QuerySpec;
                var par = (FindQueryParameters)Parameters;
                spec.IsPaged = false;
                spec.IsCount = false;
                par.MaxResults = 0;
                par.PagingOffset = 0;
            }

            // A specification of some other kind skips the adjustment above but is still run and
            // cast to DbTable.
            var tbl = (DbTable)Repository!.ExecuteQuery(m_pSpecification.QuerySpec, Parameters);

            allItems = new List<string>();

            foreach (DbTableRow row in tbl.Rows)
            {
                // Values are collected only when SelectValueFormat is set, so without it the list
                // stays empty. Each listed field is cast to string in the same way as in the
                // body-row loop, so these values match the selection control IDs built there.
                if (m_pSpecification.SelectValueFormat != null)
                {
                    var objs = new string[m_pSpecification.SelectValueFieldIndices.Length];
                    for (var i = 0; i < objs.Length; i++)
                        objs[i] = (string)row.Items[m_pSpecification.SelectValueFieldIndices[i]];

                    // With the format '{0}-{1}' and fields holding '7' and 'x', the value is
                    // '7-x'.
                    string sValue = string.Format(m_pSpecification.SelectValueFormat, objs);
                    allItems.Add(sValue);
                }
            }

            return allItems;
        }

        /// <summary>
        /// Gets or sets whether to preselect the first radio button.
        /// </summary>
        [DefaultValue(true)]
        public bool PreselectFirstRadioButton
        {
            get => m_preselectFirstRadioButton;
            set => m_preselectFirstRadioButton = value;
        }

        /// <summary>
        /// Gets whether the table has items.
        /// </summary>
        [Browsable(false)]
        public bool HasItems => m_isHasItems;

        /// <summary>
        /// Gets or sets the selection control client ID prefix.
        /// </summary>
        [DefaultValue("sel_")]
        public string SelectionClientIdPrefix
        {
            get => m_selectionClientIdPrefix;
            set => m_selectionClientIdPrefix = value;
        }

        /// <summary>
        /// Gets or sets the URL parameter prefix.
        /// </summary>
        [DefaultValue("")]
        public string UrlPrefix
        {
            get => m_urlPrefix;
            set
            {
                // Null counts as an empty string when checking for a change, but it is stored as
                // given.
                if (!m_urlPrefix.Equals(value ?? ""))
                    ChildControlsCreated = false;

                m_urlPrefix = value!;
            }
        }

        #endregion

        #region "Page event handling methods"

        /// <summary>
        /// Writes nothing in design mode, matching CreateChildControls, which builds nothing there.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (DesignMode)
                return;

            base.Render(writer);
        }

        #endregion

        #region IServerControlTemplate Members

        /// <summary>
        /// Builds the whole table on each call. It resolves the sort column, writes the header,
        /// adjusts and runs the query, renders the body rows, and adds a paging footer when the
        /// query is paged. Along the way it changes the specification's field sort settings and the
        /// parameters' paging values, and it raises ShowRow and the dynamic-cell events.
        /// </summary>
        protected override void CreateChildControls()
        {
            if (DesignMode)
                return;

            base.CreateChildControls();

            if (Specification == null)
                throw new ApplicationException("QueryTableControl: Specification property is not set.");

            // Adds the control's embedded script to the page through the ScriptManager.
            ScriptManager.RegisterClientScriptResource(this,
                typeof(QueryTableControl), "RaltaDor.IceNet.Web.UI.Controls.QueryTableControl.js");

            // Pairs each column spec with the query spec. The wrappers supply the per-column flags
            // and field indices read below.
            var columnSpecs = new QueryTableColumnSpec.InternalSpec[Specification.Columns.Count];
            for (var i = 0; i < Specification.Columns.Count; i++)
                columnSpecs[i] = new QueryTableColumnSpec.InternalSpec(Specification.Columns[i], Specification.QuerySpec!);

            var table = new Table();
            table.Width = this.Width;
            Controls.Add(table);

            // When PageUrl is not set, links point back to the URL that was requested.
            if (m_pageUrl == null)
                m_pageUrl = Context.Request.RawUrl;

            var tableBuilder = new TableBuilder(table, m_pageUrl, m_cssStyles);
            tableBuilder.ButtonCellStyle = ButtonCellStyle;
            tableBuilder.ButtonRowStyle = ButtonRowStyle;
            tableBuilder.HeaderTableCellStyle = HeaderCellStyle;
            tableBuilder.TableCellStyle = CellStyle;
            tableBuilder.TableRowStyle = RowStyle;
            tableBuilder.TableStyle = TableStyle;
            // The sort column and sort direction are read from URL parameters whose names include
            // the prefix.
            tableBuilder.SortParameter = m_urlPrefix + "sort";
            tableBuilder.SortDirectionParameter = m_urlPrefix + "sort_dir";
            table.CssClass += " fullRowSelectTable";
            // Index of the first sortable column, or -1 if there is none.
            var firstSortableIndex = Array.FindIndex(columnSpecs, i => i.IsSortable);
            var defSortIndex = -1;

            // A URL sort value 'col_N' selects column N; for example, 'col_2' gives 2. Without
            // such a value, the first sortable column is used when SortByFirstSortableColumn is
            // set. A non-numeric suffix makes int.Parse throw.
            if (tableBuilder.GetSortBy() != null && tableBuilder.GetSortBy().StartsWith("col_"))
                defSortIndex = int.Parse(tableBuilder.GetSortBy().Substring("col_".Length));
            else if (SortByFirstSortableColumn && firstSortableIndex >= 0)
                defSortIndex = firstSortableIndex;

            var sortFieldIndex = -1;

            // The chosen index is used only when it is in range and the column is sortable, and it
            // then maps to the query field to sort on. For example, 'col_9' with five columns
            // leaves sortFieldIndex at -1, and the specification's field sort settings stay as
            // they are.
            if (0 <= defSortIndex && defSortIndex < columnSpecs.Length && columnSpecs[defSortIndex].IsSortable)
                sortFieldIndex = columnSpecs[defSortIndex].SortFieldIndex;

            if (ShowHeader)
            {
                tableBuilder.NewRow().TableSection = TableRowSection.TableHeader;

                // This extra header cell matches the selection cell that each body row gets when
                // SelectValueFormat is set, keeping the columns aligned.
                if (m_pSpecification.SelectValueFormat != null)
                {
                    var tableCell = tableBuilder.NewHeaderCell("");
                    tableCell.HorizontalAlign = HorizontalAlign.Left;

                    if (ShowCheckAll && m_pSpecification.SelectType == "Check")
                    {
                        // The check-all header holds a nested one-row table. Its first cell has
                        // the page check box and the hidden select-all text box; its second has an
                        // optional drop-down marker and the 'Select all' check box.
                        var subTable = new Table();
                        tableCell.Controls.Add(subTable);
                        var subTableBuilder = new TableBuilder(subTable, null, null);
                        subTable.CellPadding = 0;
                        subTableBuilder.NewRow();

                        subTableBuilder.NewCell();

                        m_cbSelectPage = new CheckBox();
                        m_cbSelectPage.ID = "cbpage";
                        m_cbSelectPage.InputAttributes["class"] = "cbpage";
                        subTableBuilder.CurrentCell.Controls.Add(m_cbSelectPage);

                        m_cbSelectAll = new CheckBox();
                        m_cbSelectAll.ID = "cball";
                        m_cbSelectAll.Text = TextUtils.GetResourceText("Web", "Text_SelectAll", "Select all");
                        m_cbSelectAll.InputAttributes["class"] = "cball";

                        m_tbSelectAll = new TextBox();
                        m_tbSelectAll.ID = "tbSelectAll";
                        m_tbSelectAll.CssClass = "tbSelectAll";
                        m_tbSelectAll.Style["display"] = "none";
                        subTableBuilder.CurrentCell.Controls.Add(m_tbSelectAll);

                        subTableBuilder.NewCell();

                        if (EnableSelectAll)
                            subTableBuilder.CurrentCell.Controls.Add(new LiteralControl(
                                "<div class='checkAllModeSelect ui-icon ui-icon-carat-1-s'></div>"));

                        var checkAllModeSelectArea = new HtmlGenericControl("div");
                        checkAllModeSelectArea.Attributes["class"] = "checkAllModeSelectArea";
                        checkAllModeSelectArea.Controls.Add(m_cbSelectAll);

                        subTableBuilder.CurrentCell.Controls.Add(checkAllModeSelectArea);

                        // Registers a startup call to tableRowSelector() under a fixed key and
                        // type, so it is added once per page even when several tables share the
                        // page.
                        ScriptManager.RegisterStartupScript(this, GetType(), "tableRowSelectorScript",
                            "tableRowSelector();", true);
                    }
                }

                // Sortable headers get the link key 'col_' plus the column index, which is the
                // value parsed back above. Only the active column shows an ascending or descending
                // indicator.
                var index = 0;

                foreach (QueryTableColumnSpec.InternalSpec columnSpec in columnSpecs)
                {
                    if (columnSpec.IsSortable)
                    {
                        var si = TableBuilder.SortIndicator.None;

                        if (index == defSortIndex)
                            si = tableBuilder.GetSortDirection() == SortDirection.Descending
                                ? TableBuilder.SortIndicator.Descending
                                : TableBuilder.SortIndicator.Ascending;

                        tableBuilder.NewHeaderCell(columnSpec.Caption, "col_" + index, si);
                    }
                    else
                    {
                        tableBuilder.NewHeaderCell(columnSpec.Caption);
                    }

                    index++;
                }
            }

            // itemCount stays 0 unless a paged query runs its count. Simple paging sets it to -1
            // instead.
            DbTable result = null;
            var itemCount = 0;

            // The three branches below repeat one procedure for Join, Expand and Find
            // specifications. Only the types, and which steps have their position sort turned off,
            // differ.
            if (m_pSpecification.QuerySpec is JoinQuerySpecification)
            {
                var spec = (JoinQuerySpecification)m_pSpecification.QuerySpec;
                var par = (JoinQueryParameters)Parameters;

                // The chosen column becomes the primary sort key (priority 0) in the direction
                // taken from the URL. Position-based sorting is switched off on every step of
                // every join path when a column sort is applied.
                if (sortFieldIndex >= 0)
                {
                    spec.Fields[sortFieldIndex].SortPriority = 0;
                    spec.Fields[sortFieldIndex].SortOrder = tableBuilder.GetSortDirection() == SortDirection.Descending
                        ? SortOrder.Descending
                        : SortOrder.Ascending;

                    foreach (JoinPath path in spec.Paths)
                    foreach (JoinStep step in path.Steps)
                        step.SortByPosition = false;
                }

                // Paging requires an Id field of an object item with no added steps, and the loop
                // keeps the last such field. That field becomes the second sort key (priority 1),
                // ordering rows that tie on the primary key.
                if (spec.IsPaged)
                {
                    var idIndex = -1;
                    for (var i = 0; i < spec.Fields.Count; i++)
                        if (spec.Fields[i].ItemType == JoinItemType.Object
                            && spec.Fields[i].FieldType == JoinFieldType.Id)
                            if (spec.Fields[i].AddSteps == null || spec.Fields[i].AddSteps.Count == 0)
                                idIndex = i;

                    if (idIndex == -1)
                        throw new ApplicationException("QueryTableControl: Paging can only be used with an Id field");

                    spec.Fields[idIndex].SortPriority = 1;

                    // Override the default using the parameter

                    if (m_useUrlPageSize && Page.Request[m_urlPrefix + "pg_size"] != null)
                    {
                        // pg_size is applied only when it parses and is one of PageSizeOptions:
                        // '50' sets 50, while '30' or 'abc' keeps the current size. It overwrites
                        // m_pageSize, which the footer later reads through PageSize.
                        var ps = 0;
                        if (int.TryParse(Page.Request[m_urlPrefix + "pg_size"], out ps)
                            && Array.IndexOf(PageSizeOptions, ps) >= 0)
                            m_pageSize = ps;
                    }

                    // An explicit PagingOffset wins. Otherwise pg_off is read and negative values
                    // are raised to 0, so '-20' becomes 0 and '40' starts at offset 40. A
                    // non-numeric pg_off makes int.Parse throw.
                    par.PagingOffset = 0;
                    if (!m_hasPagingOffset)
                    {
                        if (Page.Request[m_urlPrefix + "pg_off"] != null)
                            par.PagingOffset = Math.Max(0, int.Parse(Page.Request[m_urlPrefix + "pg_off"]));
                    }
                    else
                    {
                        par.PagingOffset = m_pagingOffset;
                    }

                    // MaxResults is the page size, so offset 40 with size 25 requests up to 25
                    // rows starting at offset 40.
                    par.MaxResults = m_pageSize;

                    // The page is fetched before IsCount is set. The count query then reuses the
                    // same specification and parameters, and IsCount stays set on the
                    // specification afterwards.
                    result = (DbTable)Repository.ExecuteQuery(spec, par);

                    // Simple paging skips the count query and passes -1 as the item count to the
                    // page-step calculation.
                    if (m_useSimplePaging)
                    {
                        itemCount = -1;
                    }
                    else
                    {
                        spec.IsCount = true;
                        itemCount = ((JoinCountQueryResult)Repository.ExecuteQuery(spec, par)).Count;
                    }
                }
                else
                {
                    // An unpaged specification runs once with the parameters as given and no count
                    // query.
                    result = (DbTable)Repository.ExecuteQuery(spec, par);
                }
            }
            else if (m_pSpecification.QuerySpec is ExpandQuerySpecification)
            {
                // Works like the Join branch, except that Expand steps belong directly to the
                // specification, so the position-sort reset walks spec.Steps.
                var spec = (ExpandQuerySpecification)m_pSpecification.QuerySpec;
                var par = (ExpandQueryParameters)Parameters;

                if (sortFieldIndex >= 0)
                {
                    spec.Fields[sortFieldIndex].SortPriority = 0;
                    spec.Fields[sortFieldIndex].SortOrder = tableBuilder.GetSortDirection() == SortDirection.Descending
                        ? SortOrder.Descending
                        : SortOrder.Ascending;

                    foreach (ExpandStep step in spec.Steps)
                        step.SortByPosition = false;
                }

                if (spec.IsPaged)
                {
                    var idIndex = -1;
                    for (var i = 0; i < spec.Fields.Count; i++)
                        if (spec.Fields[i].ItemType == ExpandItemType.Object
                            && spec.Fields[i].FieldType == ExpandFieldType.Id)
                            if (spec.Fields[i].AddSteps == null || spec.Fields[i].AddSteps.Count == 0)
                                idIndex = i;

                    if (idIndex == -1)
                        throw new ApplicationException("QueryTableControl: Paging can only be used with an Id field");

                    spec.Fields[idIndex].SortPriority = 1;

                    // Override the default using the parameter

                    if (m_useUrlPageSize && Page.Request[m_urlPrefix + "pg_size"] != null)
                    {
                        var ps = 0;
                        if (int.TryParse(Page.Request[m_urlPrefix + "pg_size"], out ps)
                            && Array.IndexOf(PageSizeOptions, ps) >= 0)
                            m_pageSize = ps;
                    }

                    par.PagingOffset = 0;
                    if (!m_hasPagingOffset)
                    {
                        if (Page.Request[m_urlPrefix + "pg_off"] != null)
                            par.PagingOffset = Math.Max(0, int.Parse(Page.Request[m_urlPrefix + "pg_off"]));
                    }
                    else
                    {
                        par.PagingOffset = m_pagingOffset;
                    }

                    par.MaxResults = m_pageSize;

                    result = (DbTable)Repository.ExecuteQuery(spec, par);

                    if (m_useSimplePaging)
                    {
                        itemCount = -1;
                    }
                    else
                    {
                        spec.IsCount = true;
                        itemCount = ((ExpandCountQueryResult)Repository.ExecuteQuery(spec, par)).Count;
                    }
                }
                else
                {
                    result = (DbTable)Repository.ExecuteQuery(spec, par);
                }
            }
            else if (m_pSpecification.QuerySpec is FindQuerySpecification)
            {
                // The sort field is set as in the other branches, but no step ordering is switched
                // off here.
                var spec = (FindQuerySpecification)m_pSpecification.QuerySpec;
                var par = (FindQueryParameters)Parameters;

                if (sortFieldIndex >= 0)
                {
                    spec.Fields[sortFieldIndex].SortPriority = 0;
                    spec.Fields[sortFieldIndex].SortOrder = tableBuilder.GetSortDirection() == SortDirection.Descending
                        ? SortOrder.Descending
                        : SortOrder.Ascending;
                }

                if (spec.IsPaged)
                {
                    var idIndex = -1;
                    for (var i = 0; i < spec.Fields.Count; i++)
                        if (spec.Fields[i].ItemType == FindItemType.Object
                            && spec.Fields[i].FieldType == FindFieldType.Id)
                            if (spec.Fields[i].AddSteps == null || spec.Fields[i].AddSteps.Count == 0)
                                idIndex = i;

                    if (idIndex == -1)
                        throw new ApplicationException("QueryTableControl: Paging can only be used with an Id field");

                    spec.Fields[idIndex].SortPriority = 1;

                    // Override the default using the parameter

                    if (m_useUrlPageSize && Page.Request[m_urlPrefix + "pg_size"] != null)
                    {
                        var ps = 0;
                        if (int.TryParse(Page.Request[m_urlPrefix + "pg_size"], out ps)
                            && Array.IndexOf(PageSizeOptions, ps) >= 0)
                            m_pageSize = ps;
                    }

                    par.PagingOffset = 0;
                    if (!m_hasPagingOffset)
                    {
                        if (Page.Request[m_urlPrefix + "pg_off"] != null)
                            par.PagingOffset = Math.Max(0, int.Parse(Page.Request[m_urlPrefix + "pg_off"]));
                    }
                    else
                    {
                        par.PagingOffset = m_pagingOffset;
                    }

                    par.MaxResults = m_pageSize;

                    result = (DbTable)Repository.ExecuteQuery(spec, par);

                    if (m_useSimplePaging)
                    {
                        itemCount = -1;
                    }
                    else
                    {
                        spec.IsCount = true;
                        itemCount = ((FindCountQueryResult)Repository.ExecuteQuery(spec, par)).Count;
                    }
                }
                else
                {
                    result = (DbTable)Repository.ExecuteQuery(spec, par);
                }
            }

            // Walks backwards so that RemoveAt only shifts rows already visited. For example,
            // removing row 3 of 5 leaves rows 0 to 2, which are still to come, at their indices.
            if (m_onShowRow != null)
            {
                for (var i = result.Rows.Count - 1; i >= 0; i--)
                {
                    var pe = new QueryTableRowEventArgs(result, result.Rows[i]);
                    m_onShowRow(this, pe);
                    if (pe.Cancel)
                        result.Rows.RemoveAt(i);
                }
            }

            // Fresh selection lists are created on each build, sized to the rows left after
            // ShowRow. SelectType is matched exactly against 'Check' and 'Radio'.
            if (m_pSpecification.SelectValueFormat != null && m_pSpecification.SelectType == "Check")
                m_alCheckBoxes = new ArrayList(result.Rows.Count);
            else if (m_pSpecification.SelectValueFormat != null && m_pSpecification.SelectType == "Radio")
                m_alRadioButtons = new ArrayList(result.Rows.Count);

            // Counts the rows actually kept, starting from 1 while building. A cancelled row takes
            // the count back.
            var rowIndex = 0;

            foreach (DbTableRow row in result.Rows)
            {
                rowIndex++;
                m_isHasItems = true;

                TableRow trow = tableBuilder.NewRow(m_isRowNamingContainer);
                trow.TableSection = TableRowSection.TableBody;

                CheckBox? cbSelect = null;
                RadioButton? rbSelect = null;

                // The select value is SelectValueFormat applied to the listed fields, each cast to
                // string, and it names the selection control through the prefix. For example, the
                // prefix 'sel_' and the value '42' give the ID 'sel_42'. A field that is not a
                // string makes the cast throw.
                if (m_pSpecification.SelectValueFormat != null)
                {
                    var objs = new string[m_pSpecification.SelectValueFieldIndices.Length];
                    for (var i = 0; i < objs.Length; i++)
                        objs[i] = (string)row.Items[m_pSpecification.SelectValueFieldIndices[i]];

                    string sValue = string.Format(m_pSpecification.SelectValueFormat, objs);

                    var cell = tableBuilder.NewCell();

                    if (m_pSpecification.SelectType == "Check")
                    {
                        cbSelect = new CheckBox();
                        cbSelect.ID = m_selectionClientIdPrefix + sValue;
                        // All check boxes share the prefix as their name attribute. The data-id
                        // attribute and the rowCheckBox class carry the value and role in the
                        // markup.
                        cbSelect.Attributes["name"] = m_selectionClientIdPrefix;
                        cbSelect.InputAttributes["data-id"] = sValue;
                        cbSelect.InputAttributes["class"] = "rowCheckBox";
                        cell.Controls.Add(cbSelect);
                        m_alCheckBoxes.Add(cbSelect);
                    }
                    else if (m_pSpecification.SelectType == "Radio")
                    {
                        // Radio buttons share the prefix as their group name, so only one can be
                        // checked at a time. The first kept row is checked when
                        // PreselectFirstRadioButton is true.
                        rbSelect = new RadioButton();
                        rbSelect.ID = m_selectionClientIdPrefix + sValue;
                        rbSelect.GroupName = m_selectionClientIdPrefix;
                        cell.Controls.Add(rbSelect);
                        m_alRadioButtons.Add(rbSelect);

                        if (m_preselectFirstRadioButton && rowIndex == 1)
                            rbSelect.Checked = true;
                    }
                }

                // Each column derives text, a link URL and an image URL from the row. Any part
                // that is missing stays null, and the set of non-null parts decides the kind of
                // cell built.
                for (var fieldIndex = 0; fieldIndex < columnSpecs.Length; fieldIndex++)
                {
                    var columnSpec = columnSpecs[fieldIndex];
                    string? axisText = null;

                    // A null TextFormat means the column has no text. An empty TextFormat shows
                    // the single value through '{0}'.
                    if (columnSpec.TextFormat != null)
                    {
                        IFormatProvider provider = columnSpec.InvariantCulture
                            ? CultureInfo.InvariantCulture
                            : CultureInfo.CurrentCulture;

                        if (columnSpec.TextFieldIndices.Length == 1)
                        {
                            var obj = row.Items[columnSpec.TextFieldIndices[0].First];

                            if (obj != null)
                            {
                                // Dates are shown in local time. Unless the column is invariant,
                                // strings pass through GetLocalizedText and booleans become the
                                // Yes or No text.
                                if (obj is DateTime)
                                    obj = ((DateTime)obj).ToLocalTime();
                                else if (obj is string && !columnSpec.InvariantCulture)
                                    obj = m_pSpecification.GetLocalizedText((string)obj, row,
                                        columnSpec.TextFieldIndices[0].First);
                                else if (obj is bool && !columnSpec.InvariantCulture)
                                    obj = (bool)obj
                                        ? IceNetTexts.Yes
                                        : IceNetTexts.No;

                                if (columnSpec.TextFormat != "")
                                    axisText = string.Format(provider, columnSpec.TextFormat, obj);
                                else
                                    axisText = string.Format(provider, "{0}", obj);
                            }
                        }
                        else if (columnSpec.TextFieldIndices.Length > 1)
                        {
                            // Each index pair's Second says whether a null is allowed, and one
                            // disallowed null clears valuesSet so that no text is made. Example:
                            // for fields (name, date) with date null, Second false gives no text,
                            // while Second true formats the null as empty.
                            var valuesSet = true;
                            var objs = new object?[columnSpec.TextFieldIndices.Length];
                            for (var i = 0; i < objs.Length; i++)
                            {
                                objs[i] = row.Items[columnSpec.TextFieldIndices[i].First];
                                // Once valuesSet is false, later values skip conversion, which has
                                // no effect because no text is formatted.
                                valuesSet &= objs[i] != null || columnSpec.TextFieldIndices[i].Second;
                                if (valuesSet && objs[i] is DateTime)
                                    objs[i] = ((DateTime)objs[i]).ToLocalTime();
                                else if (valuesSet && objs[i] is string && !columnSpec.InvariantCulture)
                                    objs[i] = m_pSpecification.GetLocalizedText((string)objs[i], row,
                                        columnSpec.TextFieldIndices[i].First);
                                else if (valuesSet && objs[i] is bool && !columnSpec.InvariantCulture)
                                    objs[i] = (bool)objs[i]
                                        ? IceNetTexts.Yes
                                        : IceNetTexts.No;
                            }

                            if (valuesSet)
                                axisText = string.Format(provider, columnSpec.TextFormat, objs);
                        }
                    }

                    string? navigateUrl = null;
                    string? imageUrl = null;

                    // Link URLs are always formatted with the invariant culture. Each value passes
                    // through EncodeValueForUrl, and the same null rule as for text applies.
                    if (columnSpec.UrlFormat != null)
                    {
                        if (columnSpec.UrlFieldIndices.Length == 1)
                        {
                            var obj = row.Items[columnSpec.UrlFieldIndices[0].First];
                            if (obj != null)
                                navigateUrl = string.Format(CultureInfo.InvariantCulture, columnSpec.UrlFormat,
                                    EncodeValueForUrl(obj));
                        }
                        else if (columnSpec.UrlFieldIndices.Length > 1)
                        {
                            var valuesSet = true;
                            var objs = new object?[columnSpec.UrlFieldIndices.Length];
                            for (var i = 0; i < objs.Length; i++)
                            {
                                objs[i] = row.Items[columnSpec.UrlFieldIndices[i].First];
                                valuesSet &= objs[i] != null || columnSpec.UrlFieldIndices[i].Second;
                            }

                            if (valuesSet)
                            {
                                // Values are encoded only after every required value has been
                                // found.
                                for (var i = 0; i < objs.Length; i++)
                                    objs[i] = EncodeValueForUrl(objs[i]);

                                navigateUrl = string.Format(CultureInfo.InvariantCulture, columnSpec.UrlFormat,
                                    objs);
                            }
                        }
                    }

                    // Image URLs follow the same rules as link URLs.
                    if (columnSpec.ImageUrlFormat != null)
                    {
                        if (columnSpec.ImageUrlFieldIndices.Length == 1)
                        {
                            var obj = row.Items[columnSpec.ImageUrlFieldIndices[0].First];
                            if (obj != null)
                                imageUrl = string.Format(CultureInfo.InvariantCulture, columnSpec.ImageUrlFormat,
                                    EncodeValueForUrl(obj));
                        }
                        else if (columnSpec.ImageUrlFieldIndices.Length > 1)
                        {
                            var valuesSet = true;
                            var objs = new object?[columnSpec.ImageUrlFieldIndices.Length];
                            for (var i = 0; i < objs.Length; i++)
                            {
                                objs[i] = row.Items[columnSpec.ImageUrlFieldIndices[i].First];
                                valuesSet &= objs[i] != null || columnSpec.ImageUrlFieldIndices[i].Second;
                            }

                            if (valuesSet)
                            {
                                for (var i = 0; i < objs.Length; i++)
                                    objs[i] = EncodeValueForUrl(objs[i]);

                                imageUrl = string.Format(CultureInfo.InvariantCulture, columnSpec.ImageUrlFormat,
                                    objs);
                            }
                        }
                    }

                    var cancelRow = false;
                    JavaScriptEventItemCollection? jsEventItems = null;

                    // For dynamic columns, a handler may replace the parts computed above; without
                    // a handler these columns render like static ones. Script event items taken
                    // from the handler are attached later, and only to a hyperlink.
                    if (columnSpec.IsDynamic && m_onDynamicCellBeforeAdd != null)
                    {
                        var de = new QueryTableDynamicCellEventArgs(columnSpec.DynamicColumnName, result,
                            row, fieldIndex,
                            axisText, imageUrl, navigateUrl);
                        m_onDynamicCellBeforeAdd(this, de);
                        axisText = de.Text;
                        navigateUrl = de.NavigateUrl;
                        imageUrl = de.ImageUrl;
                        cancelRow = de.CancelRow;
                        jsEventItems = de.JavaScriptEventItems;
                    }

                    if (!cancelRow)
                    {
                        HyperLink? hyper = null;
                        TableCell tcell;

                        // The cell kind follows which parts exist. Image, text and link give a
                        // linked image-text cell; image and link give a linked image; image and
                        // text give an unlinked image-text cell; an image alone gives a plain
                        // image. Without an image, text with a link gives a link, text alone gives
                        // plain text, and nothing gives an empty cell.
                        if (imageUrl != null)
                        {
                            if (axisText != null && navigateUrl != null)
                                tcell = tableBuilder.NewImageTextCell(axisText, imageUrl, navigateUrl, out hyper);
                            else if (navigateUrl != null)
                                tcell = tableBuilder.NewImageUrlCell(navigateUrl, imageUrl, out hyper);
                            else if (axisText != null)
                                tcell = tableBuilder.NewImageTextCell(axisText, imageUrl);
                            else
                                tcell = tableBuilder.NewImageCell(imageUrl);
                        }
                        else
                        {
                            if (axisText != null && navigateUrl != null)
                                tcell = tableBuilder.NewCell(axisText, navigateUrl, out hyper);
                            else if (axisText != null)
                                tcell = tableBuilder.NewCell(axisText);
                            else
                                tcell = tableBuilder.NewCell();
                        }

                        tcell.HorizontalAlign = columnSpec.Align;

                        // Script event attributes go only on the hyperlink, so they are dropped
                        // when the cell has no link.
                        if (jsEventItems != null && jsEventItems.Count > 0 && hyper != null)
                            JavaScriptEventItemAppender.Append(hyper.Attributes, jsEventItems);

                        // The after-add event receives the built cell, and it is raised only for
                        // cells whose row was not cancelled.
                        if (columnSpec.IsDynamic && m_onDynamicCellAfterAdd != null)
                        {
                            var de = new QueryTableDynamicCellRebuildEventArgs(columnSpec.DynamicColumnName, result,
                                row, fieldIndex,
                                axisText, imageUrl, navigateUrl, tcell);
                            m_onDynamicCellAfterAdd(this, de);
                        }
                    }
                    else
                    {
                        // A cancelled row is removed entirely: its selection control leaves the
                        // list, and the row, with any cells already added, leaves the table. The
                        // remaining columns are skipped and the row is not counted. For example,
                        // if row 1 with a preselected radio button is cancelled, rowIndex returns
                        // to 0, so the next row becomes row 1 and is preselected.
                        if (cbSelect != null) m_alCheckBoxes.Remove(cbSelect);
                        if (rbSelect != null) m_alRadioButtons.Remove(rbSelect);
                        tableBuilder.Table.Rows.Remove(trow);
                        rowIndex--;
                        break;
                    }
                }
            }

            // With no kept rows, a footer row shows the no-items text across as many columns as
            // the last row had cells. That last row is the header row when one was written; with
            // no row at all the span is 1.
            if (rowIndex == 0)
            {
                var colSpan = 1;
                if (tableBuilder.CurrentRow != null)
                    colSpan = tableBuilder.CurrentRow.Cells.Count;

                tableBuilder.NewRow().TableSection = TableRowSection.TableFooter;
                tableBuilder.NewCell(colSpan, WebTexts.NoItemsFound);
            }

            // The paging footer appears only when the specification is one of the three kinds and
            // is marked IsPaged.
            var usesPaging = false;

            if (m_pSpecification.QuerySpec is ExpandQuerySpecification &&
                ((ExpandQuerySpecification)m_pSpecification.QuerySpec).IsPaged
                || m_pSpecification.QuerySpec is JoinQuerySpecification &&
                ((JoinQuerySpecification)m_pSpecification.QuerySpec).IsPaged
                || m_pSpecification.QuerySpec is FindQuerySpecification &&
                ((FindQuerySpecification)m_pSpecification.QuerySpec).IsPaged)
                usesPaging = true;

            if (usesPaging)
            {
                // The offset is worked out again with the same rules as for the query, so the
                // links match the page shown.
                var currentOffset = 0;
                if (!m_hasPagingOffset)
                {
                    if (Page.Request[m_urlPrefix + "pg_off"] != null)
                        currentOffset = Math.Max(0, int.Parse(Page.Request[m_urlPrefix + "pg_off"]));
                }
                else
                {
                    currentOffset = m_pagingOffset;
                }

                // CalculatePageSteps turns the offset, page size, simple-paging flag and item
                // count into the sequence of steps rendered below. PageSize already includes any
                // pg_size override, because the query branch wrote it to m_pageSize.
                HtmlUtils.PageStep[] pageSteps = HtmlUtils.CalculatePageSteps(currentOffset,
                    PageSize, UseSimplePaging, itemCount);

                // The footer spans all data columns, plus the selection column when SelectType is
                // Check or Radio.
                var colSpan = Specification.Columns.Count;
                if (m_pSpecification.SelectType == "Check" || m_pSpecification.SelectType == "Radio")
                    colSpan++;

                tableBuilder.NewRow().TableSection = TableRowSection.TableFooter;
                TableCell pagingCell = tableBuilder.NewCell(colSpan, "");
                var phPagingCell = new PlaceHolder();
                // Each step is preceded by a non-breaking space. The current page number is bold
                // text and a separator is '...'. Every other step is a link that sets pg_off to
                // the step's offset and shows '<', '>' or the page number.
                foreach (HtmlUtils.PageStep step in pageSteps)
                {
                    phPagingCell.Controls.Add(new LiteralControl("&nbsp;"));
                    if (step.PageStepType == HtmlUtils.PageStepType.Number && step.IsCurrent)
                    {
                        Label label = new Label();
                        label.Text = Html(step.PageNumber.ToString());
                        label.Style["font-weight"] = "bold";
                        phPagingCell.Controls.Add(label);
                    }
                    else if (step.PageStepType == HtmlUtils.PageStepType.Separator)
                    {
                        Label label = new Label();
                        label.Text = Html("...");
                        phPagingCell.Controls.Add(label);
                    }
                    else
                    {
                        string txt = step.PageStepType == HtmlUtils.PageStepType.Previous
                            ? "<"
                            : step.PageStepType == HtmlUtils.PageStepType.Next
                            ? ">"
                            : step.PageNumber.ToString();
                        var hlink = new HyperLink();
                        hlink.CssClass = "ice_link";
                        hlink.Text = Html(txt);
                        hlink.NavigateUrl = UrlUtils.GetUrlWithParam(m_pageUrl, m_urlPrefix + "pg_off",
                            step.Offset.ToString());
                        phPagingCell.Controls.Add(hlink);
                    }
                }

                // The drop-down posts back when its value changes, and its handler either raises
                // SelectedPageSizeChanged or redirects with the new size. SelectedValue is set to
                // the current page size, and a size not among the list items makes that assignment
                // throw.
                var ddSize = new DropDownList();
                ddSize.ID = "pagesize";
                ddSize.AutoPostBack = true;
                ddSize.CssClass = "ice_input";
                ddSize.Style["width"] = "4em";
                foreach (var size in PageSizeOptions)
                    ddSize.Items.Add(new ListItem(size.ToString(), size.ToString()));
                ddSize.SelectedValue = m_pageSize.ToString();
                ddSize.SelectedIndexChanged += ddSize_SelectedIndexChanged;

                pagingCell.Controls.Add(HtmlUtils.CreateVerticalAlignmentTable(phPagingCell, ddSize));
            }
        }

        /// <summary>
        /// Strings made only of ASCII letters, digits and dots are returned as they are. Any other
        /// character makes the whole string URL-encoded, so 'a b' becomes 'a+b'. Values that are
        /// not strings, including null, are returned unchanged for string.Format to render.
        /// </summary>
        private object EncodeValueForUrl(object value)
        {
            if (value != null && value is string)
            {
                var s = (string)value;
                var cs = s.ToCharArray();
                foreach (var c in cs)
                    if ('0' <= c && c <= '9' || c == '.' || 'a' <= c && c <= 'z' || 'A' <= c && c <= 'Z')
                        continue;
                    else
                        return HttpUtility.UrlEncode(s);
            }

            return value;
        }

        /// <summary>
        /// Leaves page-size handling to subscribers when any are attached, passing the drop-down as
        /// the sender. Otherwise it redirects to the page URL with pg_size set to the choice and
        /// pg_off reset to 0, so choosing 50 gives pg_size=50 and pg_off=0, both named with the URL
        /// prefix.
        /// </summary>
        private void ddSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            var ddl = (DropDownList)sender;

            if (m_onSelectedPageSizeChanged != null)
                m_onSelectedPageSizeChanged(ddl, e);
            else
                Page.Response.Redirect(UrlUtils.GetUrlWithParam(
                    UrlUtils.GetUrlWithParam(m_pageUrl, m_urlPrefix + "pg_size", ddl.SelectedValue),
                    m_urlPrefix + "pg_off", "0"));
        }

        /// <summary>
        /// Reads the named manifest resource as text, parses it and returns the root element. An
        /// unknown resource name gives a null stream, which the StreamReader constructor rejects
        /// with an exception.
        /// </summary>
        protected XmlElement GetXmlControlSpec(Assembly pAssembly, string xmlResourceName)
        {
            var xmlDocument = new XmlDocument();
            using (var reader = new StreamReader(pAssembly.GetManifestResourceStream(xmlResourceName)))
            {
                string xml = reader.ReadToEnd();
                xmlDocument.LoadXml(xml);
            }

            return xmlDocument.DocumentElement;
        }

        /// <summary>
        /// Parses the XML file at the path and returns its root element.
        /// </summary>
        protected XmlElement GetXmlControlSpec(string xmlFilePath)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.Load(xmlFilePath);

            return xmlDocument.DocumentElement;
        }

        #endregion
    }
}
