/*
 * Customises how BatchHub query results are shown in a query table, by handling the base control's
 * event that fires after a dynamic cell is added. A column named ProgressCombined with non-empty
 * text becomes an HTML progress bar. For a column with exactly one text field, the code looks up
 * that field's attribute definition through the find or expand query specification. Progress,
 * priority, job status and completion status values read from the database row are then turned
 * into a progress bar or localized text. Repository lookups use the per-request repository from
 * BatchHubRepositoryProvider.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Security;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.BatchHub.Web.Internal;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Controls
{
   public class BatchHubQueryTableControl : QueryTableControl
   {
      public BatchHubQueryTableControl( string xmlFilePath )
         : base( xmlFilePath )
      {
         // Hooking the handler here lets cells the base control adds dynamically be rewritten
         // after they are added; without it cells keep the base rendering.
         base.DynamicCellAfterAdd += this.QueryTableControl_DynamicCellAfterAdd;
      }

      [DebuggerHidden]
      public override RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
      {
         // Resolved through the provider stored in the current HTTP request, so reading this
         // outside a request throws ApplicationException.
         get { return BatchHubRepositoryProvider.Current.Repository; }
      }

      [DebuggerHidden]
      public override string IceNetUserName
      {
         // A fixed name, the same whatever user made the request.
         get { return "Administrator"; }
      }

      /// <summary>
      /// The ProgressCombined branch does not return, so the attribute-based formatting below can
      /// still run for the same cell and replace what it added.
      /// </summary>
      private void QueryTableControl_DynamicCellAfterAdd( object sender, QueryTableDynamicCellRebuildEventArgs e )
      {
         // add HTML5 <progress> element
         if( e.Name == "ProgressCombined" )
         {
            // Null or empty text leaves the cell as the base built it; text 42 gives value="42"
            // and title="42%", both escaped for the attribute.
            if( String.IsNullOrEmpty( e.Text ) == false )
            {
               e.Cell.Controls.Clear();
               e.Cell.Controls.Add(
                  new LiteralControl( "<progress style=\"width:10em\" value=\"" + SecurityElement.Escape( e.Text )
                                         + "\" max=\"100\" title=\"" + SecurityElement.Escape( e.Text ) + "%\"></progress>" ) );
            }
         }

         // Only columns backed by exactly one text field are mapped back to a query field; other
         // columns keep their default rendering.
         QueryTableColumnSpec colSpec = Specification.Columns[ e.ColumnIndex ];
         if( colSpec.TextFields.Length == 1 )
         {
            // pos stays -1 and attrDef null when the query is neither a find nor an expand, or the
            // field name is not found, and that skips all formatting below.
            int pos = -1;
            IAttrDef attrDef = null;
            if( Specification.QuerySpec is FindQuerySpecification )
            {
               FindQuerySpecification findQS = (FindQuerySpecification) Specification.QuerySpec;
               // pos is also used to index e.DbRow, so the value is read from the row at the same
               // position as the field in the query's field list.
               pos = findQS.Fields.FindIndex( f => f.Name == colSpec.TextFields[ 0 ].First );
               if(pos >= 0)
               {
                  FindField field = findQS.Fields[pos];
                  // Only attribute fields name a declaring type and an attribute definition that
                  // can be resolved through the repository.
                  if( field != null && field.FieldType == FindFieldType.Attribute )
                  {
                     attrDef =
                        Repository.GetObjTypeByName( field.AttrDefDeclTypeName ).GetAttrDefByName( field.AttrDefName );
                  }
               }
            }
            else if(Specification.QuerySpec is ExpandQuerySpecification)
            {
               ExpandQuerySpecification expandQS = (ExpandQuerySpecification) Specification.QuerySpec;
               pos = expandQS.Fields.FindIndex( f => f.Name == colSpec.TextFields[ 0 ].First );
               if(pos >= 0)
               {
                  ExpandField field = expandQS.Fields[pos];
                  // Only AttrValue fields carry an attribute definition; other expand field types
                  // leave attrDef null.
                  if( field != null && field.FieldType == ExpandFieldType.AttrValue )
                  {
                     attrDef =
                        Repository.GetObjTypeByName( field.AttrDefDeclTypeName ).GetAttrDefByName( field.AttrDefName );
                  }
               }
            }

            if( attrDef != null )
            {
               // The attribute's type name selects the rendering; other types keep the cell
               // unchanged.
               if( attrDef.AttrType.Name == "IceNet.BatchHub.Progress" )
               {
                  // A null value in the row leaves the cell as already rendered.
                  if( e.DbRow[ pos ] != null )
                  {
                     // Formatting with invariant culture keeps a dot decimal separator in the
                     // value attribute, so 37.5 is written as "37.5" and not "37,5"; the title
                     // still uses the cell's display text.
                     double progress = (double) e.DbRow[pos];
                     e.Cell.Controls.Clear();
                     e.Cell.Controls.Add(
                        new LiteralControl( "<progress style=\"width:10em\" value=\"" + SecurityElement.Escape( progress.ToString( CultureInfo.InvariantCulture ) )
                                            + "\" max=\"100\" title=\"" + SecurityElement.Escape( e.Text ) + "%\"></progress>" ) );
                  }
               }
               else if( attrDef.AttrType.Name == "IceNet.BatchHub.JobPriority" )
               {
                  if( e.DbRow[ pos ] != null )
                  {
                     e.Cell.Controls.Clear();
                     // Priority is stored as a long, with 0 to 4 mapping from very low to very
                     // high; any other value sets no text after the controls are cleared.
                     long priority = (long) e.DbRow[ pos ];
                     switch( priority )
                     {
                        case 0:
                           e.Cell.Text = Engine.Resources.SR.T_PriorityVeryLow;
                           break;
                        case 1:
                           e.Cell.Text = Engine.Resources.SR.T_PriorityLow;
                           break;
                        case 2:
                           e.Cell.Text = Engine.Resources.SR.T_PriorityNormal;
                           break;
                        case 3:
                           e.Cell.Text = Engine.Resources.SR.T_PriorityHigh;
                           break;
                        case 4:
                           e.Cell.Text = Engine.Resources.SR.T_PriorityVeryHigh;
                           break;
                     }
                  }
               }
               else if( attrDef.AttrType.Name == "IceNet.BatchHub.JobStatus" )
               {
                  if( e.DbRow[ pos ] != null )
                  {
                     e.Cell.Controls.Clear();
                     // Status strings other than the four listed set no text after the controls
                     // are cleared.
                     String status = (String) e.DbRow[ pos ];
                     if(status == "Inactive")
                     {
                        e.Cell.Text = Engine.Resources.SR.T_StatusInactive;
                     }
                     else if(status == "Waiting")
                     {
                        e.Cell.Text = Engine.Resources.SR.T_StatusWaiting;
                     }
                     else if(status == "Processing")
                     {
                        e.Cell.Text = Engine.Resources.SR.T_StatusProcessing;
                     }
                     else if(status == "Completed")
                     {
                        e.Cell.Text = Engine.Resources.SR.T_StatusCompleted;
                     }
                  }
               }
               else if( attrDef.AttrType.Name == "IceNet.BatchHub.JobCompletionStatus" )
               {
                  if( e.DbRow[ pos ] != null )
                  {
                     e.Cell.Controls.Clear();
                     // Completion status strings other than Success, Warning and Error set no text
                     // after the controls are cleared.
                     String status = (String) e.DbRow[ pos ];
                     if( status == "Success" )
                     {
                        e.Cell.Text = Engine.Resources.SR.T_CompletionStatusSuccess;
                     }
                     else if( status == "Warning" )
                     {
                        e.Cell.Text = Engine.Resources.SR.T_CompletionStatusWarning;
                     }
                     else if( status == "Error" )
                     {
                        e.Cell.Text = Engine.Resources.SR.T_CompletionStatusError;
                     }
                  }
               }
            }
         }
      }
   }
}
