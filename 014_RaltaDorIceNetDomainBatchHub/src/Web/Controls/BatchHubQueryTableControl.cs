/*
 * Query table control that reads through the per-request BatchHub repository and rewrites each
 * dynamic cell after it is added. A column named ProgressCombined becomes an HTML progress bar
 * built from the cell text. For other columns it looks up the column's single text field in the
 * find or expand query specification, resolves that field's attribute definition through the
 * repository, and uses the same field index to read the raw row value. The attribute type then
 * selects the rendering: a progress bar, or localized text for job priority, status and completion
 * status.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Controls
{
	/// <summary>
	///		Represents the ASP.NET server control that supports display of query results.
	/// </summary>
	/// <remarks>
	///		The control is data bound to the result of a query/SEE specification given 
	///		in the constructor.
	///		The XML file path needs to be set to display the query/expand result properly.
	///
	///		The <see cref="QueryTableControl" /> is databound and refreshes itself, when the <see cref="Repository" />
	///		is set (instance is created) the first time.
	/// </remarks>
	public class BatchHubQueryTableControl : QueryTableControl
	{
		/// <summary>
		/// Subscribing in the constructor routes every dynamic cell of this control through the
		/// handler below.
		/// </summary>
		public BatchHubQueryTableControl(string xmlFilePath) : base(xmlFilePath)
		{
			DynamicCellAfterAdd += QueryTableControl_DynamicCellAfterAdd;
		}

        /// <summary>
        /// Resolves through the provider stored in the current HttpContext, so every call within
        /// one request gets the same repository instance.
        /// </summary>
        public override IDatabaseRepository Repository => Web.Internal.BatchHubRepositoryProvider.Current.Repository;

        public override string IceNetUserName => "Administrator";

        void QueryTableControl_DynamicCellAfterAdd(object sender, QueryTableDynamicCellRebuildEventArgs e)
		{
            // The cell text itself serves as the progress value, so empty text keeps the default
            // cell. The text is XML-escaped before going into the value and title attributes.
            if (e.Name == "ProgressCombined")
            {
                if (!string.IsNullOrEmpty(e.Text))
                {
                    e.Cell.Controls.Clear();
                    e.Cell.Controls.Add(new LiteralControl("<progress style=\"width:10em\" value=\"" + System.Security.SecurityElement.Escape(e.Text) + "\" max=\"100\" title=\"" + System.Security.SecurityElement.Escape(e.Text) + "%\"></progress>"));
                }
            }
            // Only columns bound to exactly one text field get typed rendering; other columns keep
            // their default output.
            var columnSpec = Specification.Columns[e.ColumnIndex];
            if (columnSpec.TextFields.Length == 1)
            {
                int index = -1;
                IAttrDef attrDef = null;
                if (Specification.QuerySpec is FindQuerySpecification)
                {
                    var querySpec = (FindQuerySpecification)Specification.QuerySpec;
                    // The position found here is later used as the column index into e.DbRow,
                    // which relies on the row columns lining up with the specification's field
                    // list.
                    index = querySpec.Fields.FindIndex(f => f.Name == columnSpec.TextFields[0].First);
                    if (index >= 0)
                    {
                        var field = querySpec.Fields[index];
                        // Only attribute fields resolve a definition; other field types leave
                        // attrDef null, so no typed rendering happens.
                        if (field != null && field.FieldType == FindFieldType.Attr)
                            attrDef = Repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                    }
                } else if (Specification.QuerySpec is ExpandQuerySpecification)
                {
                    var expandSpec = (ExpandQuerySpecification)Specification.QuerySpec;
                    index = expandSpec.Fields.FindIndex(f => f.Name == columnSpec.TextFields[0].First);
                    if (index >= 0)
                    {
                        var field = expandSpec.Fields[index];
                        if (field != null && field.FieldType == ExpandFieldType.Attribute)
                            attrDef = Repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                    }
                }
                if (attrDef != null)
                {
                    if (attrDef.AttrType.Name == "IceNet.BatchHub.Progress")
                    {
                        if (e.DbRow[index] != null)
                        {
                            // The raw value must be a double; it is formatted with the invariant
                            // culture, so 42.5 becomes "42.5" whatever the server locale. The
                            // title uses the already formatted cell text.
                            var value = (double)e.DbRow[index];
                            e.Cell.Controls.Clear();
                            e.Cell.Controls.Add(new LiteralControl("<progress style=\"width:10em\" value=\"" + System.Security.SecurityElement.Escape(value.ToString(System.Globalization.CultureInfo.InvariantCulture)) + "\" max=\"100\" title=\"" + System.Security.SecurityElement.Escape(e.Text) + "%\"></progress>"));
                        }
                    } else if (attrDef.AttrType.Name == "IceNet.BatchHub.JobPriority")
                    {
                        if (e.DbRow[index] != null)
                        {
                            e.Cell.Controls.Clear();
                            // Priority is stored as a long and compared with the five
                            // BatchJobPriority members; a value matching none of them leaves Text
                            // unassigned after the controls are cleared.
                            switch ((long) e.DbRow[index])
                            {
                                case (long)Engine.Service.BatchJobPriority.VeryLow:
                                    e.Cell.Text = Engine.Resources.SR.T_PriorityVeryLow;
                                    break;
                                case (long)Engine.Service.BatchJobPriority.Low:
                                    e.Cell.Text = Engine.Resources.SR.T_PriorityLow;
                                    break;
                                case (long)Engine.Service.BatchJobPriority.Normal:
                                    e.Cell.Text = Engine.Resources.SR.T_PriorityNormal;
                                    break;
                                case (long)Engine.Service.BatchJobPriority.High:
                                    e.Cell.Text = Engine.Resources.SR.T_PriorityHigh;
                                    break;
                                case (long)Engine.Service.BatchJobPriority.VeryHigh:
                                    e.Cell.Text = Engine.Resources.SR.T_PriorityVeryHigh;
                                    break;
                            }
                        }
                    }
                    else if (attrDef.AttrType.Name == "IceNet.BatchHub.JobStatus")
                    {
                        if (e.DbRow[index] != null)
                        {
                            e.Cell.Controls.Clear();
                            // Status matching is exact and case-sensitive against the four literal
                            // names; any other string gets no localized text.
                            switch ((string)e.DbRow[index])
                            {
                                case "Inactive":
                                    e.Cell.Text = Engine.Resources.SR.T_StatusInactive;
                                    break;
                                case "Waiting":
                                    e.Cell.Text = Engine.Resources.SR.T_StatusWaiting;
                                    break;
                                case "Processing":
                                    e.Cell.Text = Engine.Resources.SR.T_StatusProcessing;
                                    break;
                                case "Completed":
                                    e.Cell.Text = Engine.Resources.SR.T_StatusCompleted;
                                    break;
                            }
                        }
                    }
                    else if (attrDef.AttrType.Name == "IceNet.BatchHub.JobCompletionStatus")
                    {
                        if (e.DbRow[index] != null)
                        {
                            e.Cell.Controls.Clear();
                            // The three completion values map to localized resource text; matching
                            // is exact and case-sensitive.
                            switch ((string)e.DbRow[index])
                            {
                                case "Success":
                                    e.Cell.Text = Engine.Resources.SR.T_CompletionStatusSuccess;
                                    break;
                                case "Warning":
                                    e.Cell.Text = Engine.Resources.SR.T_CompletionStatusWarning;
                                    break;
                                case "Error":
                                    e.Cell.Text = Engine.Resources.SR.T_CompletionStatusError;
                                    break;
                            }
                        }
                    }
                }
            }
        }
    }
}
