/*
 * Builds an editable grid of search conditions for one object type and turns it into attribute
 * queries. SetObjType fills one row per locally stored attribute definition and keeps the
 * definition, its attribute type and any enum values in the row's Tag. The editor events then let
 * the user pick a query operator and enter one or two values per row. CheckValues validates the
 * numeric rows, and GetAttrQueryInfo reads every row back into a QueryInfo, skipping rows left
 * blank. The eight QueryTypeItem instances are shared by the combo list and the cells, so an
 * operator cell holds one of these objects.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

using DevExpress;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Columns;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using RaltaDor.IceNet.Client.Studio.Controls.Dialogs;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;
using RaltaDor.IceNet.Client.Studio.UI.Utils;
using RaltaDor.IceNet.Client.Studio.Controls.Common.Tree;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Client.Studio.Controls.Search
{
	/// <summary>
	/// Daliy pro prohledani podle atributu
	/// </summary>
	public partial class ObjectSearchParameterControl : UserControl
	{
        /// <summary>
        /// Service queried on every SetObjType and GetAttrQueryInfo call for attribute definitions,
        /// attribute types, enum values and declaring type names.
        /// </summary>
        private IDataService m_pService;

        /// <summary>
        /// Operator items offered in the query type combo. Each pairs an AttrQueryType with display
        /// text that QueryTypeItem returns from ToString, so the combo and the cell show that text.
        /// The same instances are stored in cells, so GetAttrQueryInfo can cast a cell value back
        /// to QueryTypeItem.
        /// </summary>
        private QueryTypeItem m_pQueryTypeEqual;
        private QueryTypeItem m_pQueryTypeLike;
        private QueryTypeItem m_pQueryTypeApprox;
        private QueryTypeItem m_pQueryTypeBetween;
        private QueryTypeItem m_pQueryTypeLessEqual;
        private QueryTypeItem m_pQueryTypeLess;
        private QueryTypeItem m_pQueryTypeGreaterEqual;
        private QueryTypeItem m_pQueryTypeGreater;

        /** \brief Strom
        */
        private TreeList m_pTree;
        /** \brief Sloupec pro jmeno atributu
        */
        private TreeListColumn m_pColumnAttrDefName;
        /** \brief Sloupec pro typ dotazu
        */
        private TreeListColumn m_pColumnQueryType;
        /** \brief Sloupec pro hodnotu
        */
        private TreeListColumn m_pColumnValue0;
        /** \brief Sloupec pro hodnotu
        */
        private TreeListColumn m_pColumnValue1;
        /** \brief Sloupec pro jednotuku
        */
        private TreeListColumn m_pColumnUom;
        /** \brief Editacni polozka pro typ dotazu
        */
        private RepositoryItemComboBox m_pComboBoxEdit;
        /** \brief Editacni polozka pro datum
        */
        private RepositoryItemButtonEdit m_xtButtonEdit;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// konstruktor, kdy se predava parametr, ktery je typu IDataService
        /// </summary>
        public ObjectSearchParameterControl(IDataService pService)
		{
            m_pService = pService;

            // Created once per control: three items use localized captions through L10n, and the
            // equal and comparison operators use plain symbols.
            m_pQueryTypeEqual = new QueryTypeItem(AttrQueryType.EQUAL, "=");
            m_pQueryTypeLike = new QueryTypeItem(AttrQueryType.LIKE, L10n("QueryType.Pattern"));
            m_pQueryTypeApprox = new QueryTypeItem(AttrQueryType.APPROX, L10n("QueryType.Approximately"));
            m_pQueryTypeBetween = new QueryTypeItem(AttrQueryType.BETWEEN, L10n("QueryType.Between"));
            m_pQueryTypeLessEqual = new QueryTypeItem(AttrQueryType.LESS_EQUAL, "<=");
            m_pQueryTypeLess = new QueryTypeItem(AttrQueryType.LESS, "<");
            m_pQueryTypeGreaterEqual = new QueryTypeItem(AttrQueryType.GREATER_EQUAL, ">=");
            m_pQueryTypeGreater = new QueryTypeItem(AttrQueryType.GREATER, ">");

            // InitializeComponent attaches the Load handler first; InitializeTreeControl then
            // builds the grid and adds it to Controls.
            InitializeComponent();
            InitializeTreeControl();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}

            base.Dispose(disposing);
		}

		#region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // ObjectSearchParameterControl
            // 
            Name = "ObjectSearchParameterControl";
            Size = new Size(240, 272);
            Load += new EventHandler(ObjectSearchParameterControl_Load);
            ResumeLayout(false);

        }

        #endregion

        #region Inicializace tree control

        /// <summary>
        /// Creates the grid through TreeCreator, lays out five columns and wires the editor events.
        /// The column order here (name, operator, first value, second value, unit) matches the
        /// five-element row arrays built in SetObjType.
        /// </summary>
        private void InitializeTreeControl()
        {
            m_pTree = TreeCreator.CreateTree();
            m_pColumnAttrDefName = new TreeListColumn();
            m_pColumnQueryType = new TreeListColumn();
            m_pColumnValue0 = new TreeListColumn();
            m_pColumnValue1 = new TreeListColumn();
            m_pColumnUom = new TreeListColumn();
            m_pComboBoxEdit = new RepositoryItemComboBox();
            m_xtButtonEdit = new RepositoryItemButtonEdit();

            // Single selection lets CheckValues mark exactly one offending row. Rows are appended
            // only at top level, so the grid shows a flat list without root lines or the row
            // indicator.
            m_pTree.OptionsSelection.MultiSelect = false;
            m_pTree.Dock = DockStyle.Fill;
            TreeListOptionsView options = m_pTree.OptionsView;
            options.ShowIndicator = false;
            options.ShowRoot = false;

            m_pColumnAttrDefName.Caption = L10n("Column.AttrName");
            m_pColumnAttrDefName.VisibleIndex = 0;
            // The operator column has no caption, and both value columns share the same localized
            // caption. The second value column is read only for BETWEEN queries, in CheckValues
            // and in GetAttrQueryInfo.
            m_pColumnQueryType.Caption = "";
            m_pColumnQueryType.VisibleIndex = 1;
            m_pColumnValue0.Caption = L10n("General.Value");
            m_pColumnValue0.VisibleIndex = 2;
            m_pColumnValue1.Caption = L10n("General.Value");
            m_pColumnValue1.VisibleIndex = 3;
            m_pColumnUom.Caption = L10n("General.Uom");
            m_pColumnUom.VisibleIndex = 4;

            m_pComboBoxEdit.BorderStyle = BorderStyles.NoBorder;
            // Neither editor accepts typing: the operator must come from the combo list, and a
            // date can be set only through the picker button.
            m_pComboBoxEdit.TextEditStyle = TextEditStyles.DisableTextEditor;
            m_xtButtonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

            m_pTree.Columns.AddRange(new TreeListColumn[] { m_pColumnAttrDefName, m_pColumnQueryType, m_pColumnValue0, m_pColumnValue1, m_pColumnUom });
            // The repository items are registered with the tree here; they are attached to
            // individual cells only in Tree_CustomNodeCellEdit.
            m_pTree.RepositoryItems.AddRange(new RepositoryItem[] { m_pComboBoxEdit, m_xtButtonEdit });

            // Event
            m_pTree.ShowingEditor += new System.ComponentModel.CancelEventHandler(Tree_ShowingEditor);
            // ShowingEditor decides which cells are editable and CustomNodeCellEdit decides which
            // editor each cell uses. Enter on the combo rebuilds its list for the focused row just
            // before it is used.
            m_pTree.CustomNodeCellEdit += new GetCustomNodeCellEditEventHandler(Tree_CustomNodeCellEdit);
            m_pTree.CellValueChanged += new CellValueChangedEventHandler(Tree_CellValueChanged);
            m_pComboBoxEdit.Enter += new System.EventHandler(ComboBoxEdit_Enter);
            m_xtButtonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonEdit_ButtonClick);

            Controls.Add(m_pTree);
		}

        #endregion

        #region Jazyková podpora na runtime

        /// <summary>
        /// Lokalizace textu.
        /// </summary>
        private void LocalizeControl()
        {
        }

        #endregion

        #region Events

        /// <summary>
        /// Obsluha udalosti kdy se stiskne tlacitko pro editaci datumu.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Button pressed event arguments.</param>
        private void ButtonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // A new dialog is created on each click. It starts from the cell's current date only
            // when the cell already holds a DateTime, because a fresh row holds an empty string
            // there.
            DateTimePickerDialog pDlg = new DateTimePickerDialog();

            // Get the focused column.
            TreeListColumn col = m_pTree.FocusedColumn;
            // Copy the column value.
            if (m_pTree.FocusedNode[col] is DateTime)
                pDlg.Value = (DateTime)m_pTree.FocusedNode[col];

            // The cell is written only on OK, and it then holds a DateTime instead of a string.
            // GetAttrQueryInfo tests for exactly this to decide whether a date was entered.
            if (pDlg.ShowDialog() == DialogResult.OK)
                m_pTree.FocusedNode[col] = pDlg.Value;
        }

        /// <summary>
        /// Obsluha udalosti kdy se vstoupi do ComboBoxu.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void ComboBoxEdit_Enter(object sender, EventArgs e)
        {
            // sender is the in-place combo editor. Its item list is cleared and rebuilt on every
            // entry so the choices match the focused row's attribute type.
            ComboBoxEdit pComboBox = (ComboBoxEdit)sender;
            
            if (m_pTree.FocusedColumn == m_pColumnQueryType)
            {
                ParamTreeNodeData pData = (ParamTreeNodeData)m_pTree.FocusedNode.Tag;
                pComboBox.Properties.Items.Clear();
                // Operators depend on the value type. Text and enum get equal or pattern; integer
                // and date get equal, between and the four comparisons. Real numbers get equal,
                // approximately, between, less and greater, with no less-or-equal or
                // greater-or-equal. Bool gets equal only, and any other value type leaves the list
                // empty.
                if (pData.AttrType.ValueType == AttrValueType.TEXT || pData.AttrType.ValueType == AttrValueType.ENUM)
                {
                    pComboBox.Properties.Items.Add(m_pQueryTypeEqual);
                    pComboBox.Properties.Items.Add(m_pQueryTypeLike);

                }
                else if (pData.AttrType.ValueType == AttrValueType.INT || pData.AttrType.ValueType == AttrValueType.DATETIME)
                {
                    pComboBox.Properties.Items.Add(m_pQueryTypeEqual);
                    pComboBox.Properties.Items.Add(m_pQueryTypeBetween);
                    pComboBox.Properties.Items.Add(m_pQueryTypeLessEqual);
                    pComboBox.Properties.Items.Add(m_pQueryTypeLess);
                    pComboBox.Properties.Items.Add(m_pQueryTypeGreaterEqual);
                    pComboBox.Properties.Items.Add(m_pQueryTypeGreater);
                }
                else if (pData.AttrType.ValueType == AttrValueType.REAL)
                {
                    pComboBox.Properties.Items.Add(m_pQueryTypeEqual);
                    pComboBox.Properties.Items.Add(m_pQueryTypeApprox);
                    pComboBox.Properties.Items.Add(m_pQueryTypeBetween);
                    pComboBox.Properties.Items.Add(m_pQueryTypeLess);
                    pComboBox.Properties.Items.Add(m_pQueryTypeGreater);
                }
                else if (pData.AttrType.ValueType == AttrValueType.BOOL)
                {
                    pComboBox.Properties.Items.Add(m_pQueryTypeEqual);
                }
            }
            else if (m_pTree.FocusedColumn == m_pColumnValue0)
            {
                ParamTreeNodeData pData = (ParamTreeNodeData)m_pTree.FocusedNode.Tag;
                pComboBox.Properties.Items.Clear();
                // In the first value column an asterisk is offered first. GetAttrQueryInfo treats
                // '*' like a blank cell, so choosing it drops the condition for enum and bool
                // rows.
                pComboBox.Properties.Items.Add("*");

                if (pData.AttrType.ValueType == AttrValueType.BOOL)
                {
                    // Bool rows offer the localized Yes and No texts. GetAttrQueryInfo compares
                    // against the same L10n key to turn them into 'true' or 'false'.
                    pComboBox.Properties.Items.Add(L10n("Bool.Yes"));
                    pComboBox.Properties.Items.Add(L10n("Bool.No"));
                }
                else
                {
                    // Other rows list the enum values that SetObjType loaded for enum attribute
                    // types.
                    foreach (string sValue in pData.EnumValues)
                        pComboBox.Properties.Items.Add(sValue);
                }
            }
        }

        /// <summary>
        /// Obsluha udalosti kdy je zmenena hodnota nodu.
        /// </summary>
        /// <param name="sender">Event sender object.</param>
        /// <param name="e">Event arguments.</param>
        /// <summary>
        /// Only the query type and the values are edited; the attribute definition and the unit
        /// are shown only.
        /// </summary>
        private void Tree_ShowingEditor(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TreeListColumn col = m_pTree.FocusedColumn;
            // Editing is also refused when no row has focus, for example in an empty grid before
            // SetObjType has run.
            e.Cancel = m_pTree.FocusedNode == null || col == m_pColumnAttrDefName || col == m_pColumnUom;
        }

        /// <summary>
        /// The query type is chosen from the combo list; a date value is set through the date
        /// button (the picker dialog), other values are typed.
        /// </summary>
        private void Tree_CustomNodeCellEdit(object sender, GetCustomNodeCellEditEventArgs e)
        {
            // Value cells get the date button only when the row's Tag is a ParamTreeNodeData of
            // DATETIME type. Every other value cell keeps the grid's default editor, so typed
            // values stay strings.
            if (e.Column == m_pColumnQueryType)
            {
                e.RepositoryItem = m_pComboBoxEdit;
            }
            else if ((e.Column == m_pColumnValue0 || e.Column == m_pColumnValue1) && e.Node.Tag is ParamTreeNodeData
                     && ((ParamTreeNodeData)e.Node.Tag).AttrType.ValueType == AttrValueType.DATETIME)
            {
                e.RepositoryItem = m_xtButtonEdit;
            }
        }

        private void Tree_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
        }

        #endregion

        #region Metody

        /// <summary>
        /// Replaces all rows with one row per attribute definition of objTypeId whose storage type
        /// is LOCAL; other definitions get no row. Each row starts with the equal operator, empty
        /// strings in both value cells and the attribute type's unit. Its Tag keeps the definition,
        /// the attribute type and, for enum types, the enum values.
        /// </summary>
        public void SetObjType(string objTypeId)
        {
            AttrDefInfo[] aAttrDefInfos;
            ObjectTypeInfo[] aSubTypes;
            ObjectTypeInfo[] aSupTypes;
            // Only the attribute definitions from this call are used here; the sub- and super-type
            // outputs are ignored.
            m_pService.ObjTypeGetDetails(objTypeId, true, out aSubTypes, out aSupTypes, out aAttrDefInfos);

            m_pTree.Nodes.Clear();
            foreach (AttrDefInfo pAttrDefInfo in aAttrDefInfos)
            {
                AttrTypeInfo pAttrTypeInfo;
                // The attribute type is fetched before the storage check, so one service call is
                // made per definition, including definitions that get no row.
                m_pService.AttrTypeGetInfo(pAttrDefInfo.AttrTypeId, out pAttrTypeInfo);

                if (pAttrDefInfo.StorageType == AttrStorageType.LOCAL)
                {
                    object[] oData = new object[5];
                    oData[0] = pAttrDefInfo.Name;
                    oData[1] = m_pQueryTypeEqual;
                    // Value cells start as empty strings. CheckValues and GetAttrQueryInfo skip
                    // untouched rows by their Trim() == "" test, and in date rows the string means
                    // no date has been picked yet.
                    oData[2] = "";
                    oData[3] = "";
                    oData[4] = pAttrTypeInfo.Uom;
                    ParamTreeNodeData pNodeData = new ParamTreeNodeData();
                    pNodeData.AttrDef = pAttrDefInfo;
                    pNodeData.AttrType = pAttrTypeInfo;

                    if (pAttrTypeInfo.ValueType == AttrValueType.ENUM)
                    {
                        // The enum values are written straight into the node data's field through
                        // the out parameter, and they feed the value combo list.
                        m_pService.AttrTypeGetEnumValues(pAttrTypeInfo.Id, out pNodeData.EnumValues);
                    }

                    // The data array follows the column order set in InitializeTreeControl. The
                    // node data becomes the row's Tag, which the handlers and methods cast back to
                    // ParamTreeNodeData.
                    m_pTree.AppendNode(oData, null, pNodeData);
                }
            }
        }

        /// <summary>
        /// Validates the integer and real rows and returns false at the first bad one, after
        /// selecting that row and showing an error box. Text, enum, bool and date rows are not
        /// checked. A row with a blank first value is skipped entirely, and the second value is
        /// checked only for BETWEEN. For example, an integer row with '12', BETWEEN and 'x' fails
        /// on the second value.
        /// </summary>
        public bool CheckValues()
        {
            foreach (TreeListNode pNode in m_pTree.Nodes)
            {
                ParamTreeNodeData pData = (ParamTreeNodeData)pNode.Tag;

                // Only INT and REAL pass this filter; any other value type falls through without
                // checks.
                if (pData.AttrType.ValueType != AttrValueType.ENUM && pData.AttrType.ValueType != AttrValueType.TEXT && pData.AttrType.ValueType != AttrValueType.BOOL && pData.AttrType.ValueType != AttrValueType.DATETIME)
                {
                    if (pData.AttrType.ValueType == AttrValueType.INT)
                    {
                        AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                        string fromValue = (string)pNode[m_pColumnValue0];
                        string toValue = (string)pNode[m_pColumnValue1];

                        if (fromValue.Trim() != "")
                        {
                            // The first value must parse: '12' passes, while '1.5' or
                            // '3000000000', which is beyond int range, fails.
                            if (!CheckInteger(fromValue))
                            {
                                // The selection is reset to just this row so the user can see
                                // which condition is wrong.
                                m_pTree.Selection.Clear();
                                m_pTree.Selection.Add(pNode);
                                MessageBox.Show("Wrong integer number format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            if (queryType == AttrQueryType.BETWEEN && !CheckInteger(toValue))
                            {
                                m_pTree.Selection.Clear();
                                m_pTree.Selection.Add(pNode);
                                MessageBox.Show("Wrong integer number format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }
                    else if (pData.AttrType.ValueType == AttrValueType.REAL)
                    {
                        AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                        string fromValue = (string)pNode[m_pColumnValue0];
                        string toValue = (string)pNode[m_pColumnValue1];

                        if (fromValue.Trim() != "")
                        {
                            // Real values are parsed with the invariant culture, so '3.5' passes
                            // and 'abc' fails.
                            if (!CheckReal(fromValue))
                            {
                                m_pTree.Selection.Clear();
                                m_pTree.Selection.Add(pNode);
                                MessageBox.Show("Wrong real number format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }

                            if (queryType == AttrQueryType.BETWEEN && !CheckReal(toValue))
                            {
                                m_pTree.Selection.Clear();
                                m_pTree.Selection.Add(pNode);
                                MessageBox.Show("Wrong real number format", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return false;
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Returns whether text parses as an int under the current culture. Any exception from
        /// int.Parse, including format and overflow errors, gives false.
        /// </summary>
        private bool CheckInteger(string text)
        {
            bool success = true;

            try
            {
                int.Parse(text);
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Works like CheckInteger but parses a double with the invariant culture. GetAttrQueryInfo
        /// sends the typed text unchanged, so the string checked here is the string sent.
        /// </summary>
        private bool CheckReal(string text)
        {
            bool success = true;

            try
            {
                double.Parse(text, CultureInfo.InvariantCulture);
            }
            catch
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Builds one QueryAttrValueInfo per row that holds a condition, in row order, and replaces
        /// sQueryInfo.AttrQueries with them; other fields of sQueryInfo are not touched. Each entry
        /// names the attribute definition and the object type that declares it. With no filled rows
        /// the result is an empty array, not null. Numbers are copied as typed, because validating
        /// them is left to CheckValues.
        /// </summary>
        public void GetAttrQueryInfo(ref WebProxy.QueryInfo sQueryInfo)
        {
            ArrayList pQueryInfos = new ArrayList();

            foreach (TreeListNode pNode in m_pTree.Nodes)
            {
                ParamTreeNodeData pData = (ParamTreeNodeData)pNode.Tag;

                ObjectTypeInfo pDeclObjTypeInfo;
                // The declaring type is looked up for every row, including rows that add no
                // condition.
                m_pService.ObjTypeGetInfo(pData.AttrDef.ObjTypeId, out pDeclObjTypeInfo);

                // Enum rows always query with EQUAL, whatever the operator cell shows; a blank
                // value or '*' means no condition.
                if (pData.AttrType.ValueType == AttrValueType.ENUM)
                {
                    string sEnumValue = (string)pNode[m_pColumnValue0];
                    if (sEnumValue.Trim() != "" && sEnumValue.Trim() != "*")
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = AttrQueryType.EQUAL;
                        sQueryAttrValue.AttrValues = new string[] { sEnumValue };
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
                else if (pData.AttrType.ValueType == AttrValueType.BOOL)
                {
                    string sEnumValue = (string)pNode[m_pColumnValue0];
                    if (sEnumValue.Trim() != "" && sEnumValue.Trim() != "*")
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = AttrQueryType.EQUAL;
                        // The localized Yes text becomes 'true'; anything else that reaches this
                        // point, such as the localized No, becomes 'false'.
                        sQueryAttrValue.AttrValues = new string[] { sEnumValue == L10n("Bool.Yes") ? "true" : "false" };
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
                else if (pData.AttrType.ValueType == AttrValueType.TEXT)
                {
                    AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                    string fromValue = (string)pNode[m_pColumnValue0];

                    // Text rows send the chosen operator with the value as typed, untrimmed; only
                    // an all-blank value is skipped.
                    if (fromValue.Trim() != "")
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = queryType;
                        sQueryAttrValue.AttrValues = new string[] { fromValue };
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
                else if (pData.AttrType.ValueType == AttrValueType.DATETIME)
                {
                    AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                    // A date row counts as filled only after the picker has replaced the initial
                    // empty string with a DateTime.
                    if (!(pNode[m_pColumnValue0] is string))
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = queryType;

                        DateTime fromValue = (DateTime)pNode[m_pColumnValue0];
                        // BETWEEN sends two UTC-serialized dates only if the second cell also
                        // holds a DateTime. If the second cell is still the empty string, only the
                        // first date is sent, and the query type stays BETWEEN.
                        if (sQueryAttrValue.QueryType == AttrQueryType.BETWEEN && !(pNode[m_pColumnValue1] is string))
                        {
                            DateTime toValue = (DateTime)pNode[m_pColumnValue1];

                            sQueryAttrValue.AttrValues = new string[] { DateTimeUtils.SerializeUtc(fromValue), DateTimeUtils.SerializeUtc(toValue) };
                        }
                        else
                        {
                            sQueryAttrValue.AttrValues = new string[] { DateTimeUtils.SerializeUtc(fromValue) };
                        }
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
                else if (pData.AttrType.ValueType == AttrValueType.INT)
                {
                    AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                    string fromValue = (string)pNode[m_pColumnValue0];
                    string toValue = (string)pNode[m_pColumnValue1];

                    if (fromValue.Trim() != "")
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = queryType;

                        // For BETWEEN both typed strings are sent, so '5' and '10' give AttrValues
                        // {'5', '10'}; other operators send only the first value.
                        if (sQueryAttrValue.QueryType == AttrQueryType.BETWEEN)
                        {
                            sQueryAttrValue.AttrValues = new string[] { fromValue, toValue };
                        }
                        else
                        {
                            sQueryAttrValue.AttrValues = new string[] { fromValue };
                        }
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
                else if (pData.AttrType.ValueType == AttrValueType.REAL)
                {
                    // Real rows follow the same rule as integer rows, sending the strings as
                    // typed.
                    AttrQueryType queryType = ((QueryTypeItem)pNode[m_pColumnQueryType]).QueryType;
                    string fromValue = (string)pNode[m_pColumnValue0];
                    string toValue = (string)pNode[m_pColumnValue1];

                    if (fromValue.Trim() != "")
                    {
                        WebProxy.QueryAttrValueInfo sQueryAttrValue = new WebProxy.QueryAttrValueInfo();
                        sQueryAttrValue.AttrDefName = pData.AttrDef.Name;
                        sQueryAttrValue.AttrDefDeclTypeName = pDeclObjTypeInfo.Name;
                        sQueryAttrValue.QueryType = queryType;

                        if (sQueryAttrValue.QueryType == AttrQueryType.BETWEEN)
                        {
                            sQueryAttrValue.AttrValues = new string[] { fromValue, toValue };
                        }
                        else
                        {
                            sQueryAttrValue.AttrValues = new string[] { fromValue };
                        }
                        pQueryInfos.Add(sQueryAttrValue);
                    }
                }
            }

            // The ArrayList is copied into a typed array sized to its count.
            sQueryInfo.AttrQueries = new QueryAttrValueInfo[pQueryInfos.Count];
            pQueryInfos.CopyTo(sQueryInfo.AttrQueries);
        }

        /// <summary>
        /// Vraci lokalizovany retezec pro klic.
        /// </summary>
        /// <param name="textId">Klic (id).</param>
        /// <returns>Lokalizovany retezec.</returns>
        private string L10n(string textId)
        {
            // Every localized text in this control comes through here, including the Yes text that
            // GetAttrQueryInfo compares bool values against.
            return CL10nHelper.L10n(textId);
        }

        #endregion

        private void ObjectSearchParameterControl_Load(object sender, EventArgs e)
        {
            // Styling is applied on Load, after the constructor has added the tree to Controls.
            StyleExtender.ApplyStyle(this);
        }
	}
}
