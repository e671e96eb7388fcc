/*
 * Shows the table-stored attribute values of one repository object in a GridView. GetDataTable
 * turns the object's template row into typed DataTable columns and its value rows into DataTable
 * rows. Page_Load rebuilds the grid columns from that table on every request and binds it. Object
 * must be set before Load, as the attributes control does when it loads this control during its
 * Init.
 */
namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Studio.Web.UI.Components;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Web;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Web;
    using System.Web.Security;
    using System.Web.UI;
    using System.Web.UI.HtmlControls;
    using System.Web.UI.WebControls;
    using System.Web.UI.WebControls.WebParts;
    using System.Data.OleDb;

    public class TableGridControl : BaseUserControl
    {
        protected IObject m_pObject;
        protected string m_userId;
        
        protected System.Web.UI.WebControls.GridView aspDataGrid;
        protected System.Web.UI.WebControls.Button Button2;
        protected System.Web.UI.WebControls.FileUpload aspFileUpload;
        protected System.Web.UI.WebControls.Button Button3;        

        #region Accessors

        // --- Object ---
        public RaltaDor.IceNet.Core.Model.IObject Object
        {
            get
            {
                return m_pObject;
            }
            set
            {
                m_pObject = value;
            }
        }

        // --- UserId ---
        public string UserId
        {
            get
            {
                return m_userId;
            }
            set
            {
                m_userId = value;
            }
        }

        #endregion

        protected override void OnInit(System.EventArgs e)
        {
            Init += new System.EventHandler(this.Page_Init);
            Load += new System.EventHandler(this.Page_Load);
            base.OnInit(e);
        }

        protected void Page_Init(object sender, System.EventArgs e)
        {
        }

        protected void Page_Load(object sender, System.EventArgs e)
        {
            DataTable dt = GetDataTable();
            // A table with no rows gets one empty row, because a GridView with no data renders no
            // header and the column captions would not appear.
            if (dt.Rows.Count == 0)
            {
                dt.Rows.Add(dt.NewRow());
            }

            // Create DataColumns
            aspDataGrid.Columns.Clear();
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                BoundField column = new BoundField();
                // The field is the attribute definition id, matching the DataColumn names created
                // in GetDataTable, while the header shows its display name.
                column.DataField = dt.Columns[i].ColumnName;
                column.HeaderText = dt.Columns[i].Caption;

                aspDataGrid.Columns.Add(column);
            }

            // Bind DataGrid
            aspDataGrid.DataSource = dt.DefaultView;
            aspDataGrid.DataBind();
        }

        protected void ButtonExcel_Click(object sender, EventArgs e)
        {            
        }

        protected void ButtonExcelUpload_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Reads the template row once for the column layout and then one AttrValue array per table
        /// row. Each DataColumn is named by the attribute definition id and typed from its value
        /// type: Bool to bool, Integer to Int64, Real to Double, DateTime to DateTime, and any
        /// other type to string.
        /// </summary>
        public DataTable GetDataTable()
        {
            AttrValue[] attributeTemplate = Object.GetTableAttrTemplateRow();
            List<AttrValue[]> aList = Object.GetTableAttrValues();

            DataTable dTab = new DataTable();

            // Create Columns
            foreach (AttrValue value in attributeTemplate)
            {
                DataColumn dCol = dTab.Columns.Add(value.AttrDef.Id);
                dCol.Caption = value.AttrDef.DisplayName;
                switch (value.AttrDef.AttrType.ValueType)
                {
                    case AttrValueType.Bool:
                        dCol.DataType = typeof(bool);
                        break;
                    case AttrValueType.Integer:
                        dCol.DataType = typeof(Int64);
                        break;
                    case AttrValueType.Real:
                        dCol.DataType = typeof(Double);
                        break;
                    case AttrValueType.DateTime:
                        dCol.DataType = typeof(DateTime);
                        break;
                    default:
                        dCol.DataType = typeof(string);
                        break;
                }
            }

            // Create Rows
            foreach (AttrValue[] avs in aList)
            {
                // The row array is sized by the template, so cells beyond a row's own values stay
                // null.
                object[] values = new object[attributeTemplate.Length];
                for (int i = 0; i < avs.Length; i++)
                {
                    AttrValue av = avs[i];
                    // Unassigned values stay null, while an assigned value that is null becomes
                    // the type's default: false for Bool, 0 for Integer and Real,
                    // DateTime.MinValue for DateTime and an empty string otherwise.
                    if (av.IsValueAssigned)
                    {
                        switch (av.AttrDef.AttrType.ValueType)
                        {
                            case AttrValueType.Bool:
                                values[i] = av.Value ?? false;
                                break;
                            case AttrValueType.Integer:
                                values[i] = av.Value ?? (Int64)0;
                                break;
                            case AttrValueType.Real:
                                values[i] = av.Value ?? (Double)0;
                                break;
                            case AttrValueType.DateTime:
                                values[i] = av.Value ?? DateTime.MinValue;
                                break;
                            default:
                                values[i] = av.Value ?? "";
                                break;
                        }
                    }
                }
                // Values are added by position, so the i-th value of each row must belong to the
                // i-th template column.
                dTab.Rows.Add(values);

            }
            return dTab;
        }

    }
}
