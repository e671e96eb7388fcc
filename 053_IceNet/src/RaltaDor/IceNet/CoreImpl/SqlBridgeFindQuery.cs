/*
 * Builds the SQL text for a find query over an object type's SQL view, along with the parameter
 * bindings the caller needs to run it. The constructor fixes the database family once, and Compile
 * then emits either a COUNT(*) query, a capped plain SELECT or a paged SELECT. The SQL syntax
 * differs between Oracle (rownum, ':' placeholders) and the other family (SET ROWCOUNT,
 * ROW_NUMBER(), '@' placeholders). Each constraint becomes one WHERE/AND line through
 * BuildConstraintSql, using placeholders named cp_{constraint}_{0|1}. Compile also fills mParamMap
 * and ParametersValueTypes, so read them only after Compile has run.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

#nullable enable
#pragma warning disable CS8072, CS1998, CS0168, CS8600, CS8604, CS8618, CS8625

namespace RaltaDor.IceNet.CoreImpl
{
   /// <summary>
   /// Compiles one SqlBridgeFindQuerySpecification into a single SQL string. Selected columns get
   /// the aliases fd_{fieldIndex}, or fd_{fieldIndex}_id{n} for multi-part IDs, and a reader of the
   /// results has to rely on those names.
   /// </summary>
   public class SqlBridgeFindQuery
   {
      /// <summary>
      /// Repository used for the database family and to look up attribute definitions by type name
      /// and attribute name.
      /// </summary>
      internal IDatabaseRepository mDatabase;

      /// <summary>
      /// Fields, constraints and flags (count, distinct, paged) that drive every branch of Compile.
      /// </summary>
      internal SqlBridgeFindQuerySpecification mSpecification;

      /// <summary>
      /// Supplies the view name used in FROM and the number of ID columns for ObjID fields.
      /// </summary>
      internal ObjTypeConfig mObjTypeConfig;

      /// <summary>
      /// Set only in the constructor. It picks the placeholder prefix, the row-limit syntax and the
      /// paging layout.
      /// </summary>
      internal bool mIsOracleDatabase = false;

      /// <summary>
      /// Filled by Compile. It maps each non-empty spec parameter name to the SQL placeholder
      /// cp_{i}_0 or cp_{i}_1 and that constraint's value type.
      /// </summary>
      internal QueryParameterMap mParamMap = new QueryParameterMap();

      /// <summary>
      /// One entry per spec field, in field order, appended by Compile. A second Compile call
      /// appends another full set after the first.
      /// </summary>
      internal List<AttrValueType> ParametersValueTypes = new List<AttrValueType>();
      private static readonly ILogger logger = qwqhmi.semqkr("ic.db.qy");

      /// <summary>
      /// The only check here is the database family; the spec is not validated until Compile runs.
      /// </summary>
      public SqlBridgeFindQuery(IDatabaseRepository pRepository, SqlBridgeFindQuerySpecification pSpecification, ObjTypeConfig pObjTypeConfig)
      {
         mDatabase = pRepository;
         mSpecification = pSpecification;
         mObjTypeConfig = pObjTypeConfig;

         if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
            mIsOracleDatabase = true;
      }

      /// <summary>
      /// Builds the SQL in clause order: SELECT list, FROM, constraints, paging wrapper or ORDER
      /// BY, then row-limit reset. It then records parameter bindings and value types. The returned
      /// text uses '\n' line breaks only.
      /// </summary>
      public string Compile()
      {
         // Paging needs a deterministic row order, so a paged spec must have at least one field
         // with SortPriority >= 0.
         if (mSpecification.IsPaged)
         {
            if (!mSpecification.Fields.Exists(x => x.SortPriority >= 0))
               ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, "SqlBridgeFindQuery: For paging support at least one field with SortPriority >= 0 is required.");
         }

         StringBuilder sb = new StringBuilder();
         // An empty string here leaves a double space in "SELECT  COUNT(*)", which the SQL
         // ignores.
         string distinct_clause = mSpecification.IsDistinct ? "DISTINCT" : "";

         // In count mode no field list, paging wrapper, ORDER BY or row limit is emitted. Only
         // FROM and the constraints follow.
         if (mSpecification.IsCount)
         {
            sb.AppendLine($"SELECT {distinct_clause} COUNT(*)");
         }
         else
         {
            // For an unpaged non-Oracle query, the @max_results parameter caps the row count. It
            // is reset by "SET ROWCOUNT 0" at the end of the batch.
            if (!mIsOracleDatabase && !mSpecification.IsPaged)
            {
               sb.AppendLine("SET ROWCOUNT @max_results");
               sb.AppendLine();
            }

            // Paged queries open a derived table here. The closing parenthesis and alias tmp_rs
            // are appended after the constraints.
            if (mSpecification.IsPaged)
            {
               // Oracle uses two levels: the innermost SELECT is ordered, the middle level numbers
               // its rows with rownum as r, and the outer level filters on r.
               if (mIsOracleDatabase)
               {
                  sb.AppendLine($"SELECT *");
                  sb.AppendLine($"FROM ( SELECT tmp_rs.*,");
                  sb.AppendLine($"              rownum r");
                  sb.AppendLine($"       FROM ( SELECT {distinct_clause}");
               }
               else
               {
                  sb.AppendLine($"SELECT *");
                  sb.AppendLine($"FROM ( SELECT {distinct_clause}");
               }
            }
            else
            {
               sb.AppendLine($"SELECT {distinct_clause}");
            }

            // Holds each field's source column so the non-Oracle ROW_NUMBER() ORDER BY can refer
            // to real columns and not the fd_ aliases defined in the same SELECT.
            string[] src_clauses = new string[mSpecification.Fields.Count];

            for (int i = 0; i < mSpecification.Fields.Count; i++)
            {
               // The last field gets no trailing comma. For a non-Oracle paged query the
               // ROW_NUMBER column then starts with its own comma line.
               string comma = (i != mSpecification.Fields.Count - 1) ? "," : "";

               if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjID)
               {
                  src_clauses[i] = "o.ID";
               }
               else if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjName)
               {
                  src_clauses[i] = "o.NAME";
               }
               else if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjDescription)
               {
                  src_clauses[i] = "o.DESCRIPTION";
               }
               else if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjAttr)
               {
                  // Attribute columns are named after the attribute definition, upper-cased, e.g.
                  // AttrDefName "size" gives o.SIZE.
                  src_clauses[i] = $"o.{mSpecification.Fields[i].AttrDefName.ToUpper()}";
               }
               else
               {
                  ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, "Field specification mismatch.");
               }

               // Multi-part IDs expand into one column per part. With NumberOfIdFields = 3 at
               // field index 0 this emits o.ID1 AS fd_0_id1, o.ID2 AS fd_0_id2 and o.ID3 AS
               // fd_0_id3.
               if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjID && (mObjTypeConfig.NumberOfIdFields > 1))
               {
                  for (int j = 0; j < mObjTypeConfig.NumberOfIdFields; j++)
                  {
                     // Every part except the last gets a comma. The last part takes the field's
                     // own separator, which is empty when this is the last field.
                     sb.AppendLine($"        {src_clauses[i]}{(j + 1).ToString()} AS fd_{i}_id{(j + 1).ToString()}{((j == mObjTypeConfig.NumberOfIdFields - 1) ? comma : ",")}");
                  }
               }
               else
               {
                  sb.AppendLine($"        {src_clauses[i]} AS fd_{i}{comma}");
               }
            }

            // Non-Oracle paging numbers the rows inside the derived table with ROW_NUMBER(),
            // ordered by the sort fields' source columns.
            if (mSpecification.IsPaged && !mIsOracleDatabase)
            {
               List<int> order_by_field_indices = new List<int>();
               for (int i = 0; i < mSpecification.Fields.Count; i++)
               {
                  if (mSpecification.Fields[i].SortPriority >= 0)
                     order_by_field_indices.Add(i);
               }
               // Sort fields are ordered by ascending SortPriority. For example, priorities
               // {field0: 2, field2: 0} give the order field2 then field0.
               order_by_field_indices.Sort((x, y) => mSpecification.Fields[x].SortPriority.CompareTo(mSpecification.Fields[y].SortPriority));

               string create_rowcount_order_by_spec = "";

               for (int pass = 0; pass < order_by_field_indices.Count; pass++)
               {
                  SqlBridgeFindField fld = mSpecification.Fields[order_by_field_indices[pass]];
                  // Uses the source column, e.g. o.NAME, because the fd_ alias cannot be
                  // referenced inside the same SELECT's window function.
                  string order_by_spec = src_clauses[order_by_field_indices[pass]];
                  create_rowcount_order_by_spec += ((pass > 0) ? ", " : "") + $"{order_by_spec}{ ((fld.SortOrder == SortOrder.Ascending) ? " ASC" : " DESC")}";
               }

               sb.AppendLine($"        ,");
               sb.AppendLine($"        ROW_NUMBER() OVER (ORDER BY {create_rowcount_order_by_spec}) as r");
            }
         }

         // Every query reads from the object type's SQL view, aliased as o. All column references
         // above depend on that alias.
         string objtypesqlview = mObjTypeConfig.SqlViewName;

         sb.AppendLine($"FROM {objtypesqlview} o");

         // Constraints are joined by AND. The first one opens the WHERE clause, and the index in
         // the placeholder names matches the parameter-map loop below.
         for (int cnstr_index = 0; cnstr_index < mSpecification.Constraints.Count; cnstr_index++)
         {
            SqlBridgeFindConstraint cnstr = mSpecification.Constraints[cnstr_index];

            if (cnstr.FieldType == SqlBridgeFindFieldType.ObjID)
            {
               ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, "SQLBridge Find Query: Constraint with FieldType ID is not supported.");
            }

            // Defaults cover ObjAttr, whose column and type are resolved from the attribute
            // definition below.
            string fd_sql = "";
            AttrValueType attr_type = AttrValueType.String;

            switch (cnstr.FieldType)
            {
               case SqlBridgeFindFieldType.ObjID:
                  attr_type = AttrValueType.Integer;
                  fd_sql = "o.ID";
                  break;
               case SqlBridgeFindFieldType.ObjName:
                  attr_type = AttrValueType.String;
                  fd_sql = "o.NAME";
                  break;
               case SqlBridgeFindFieldType.ObjDescription:
                  attr_type = AttrValueType.String;
                  fd_sql = "o.DESCRIPTION";
                  break;
               case SqlBridgeFindFieldType.ObjAttr:
                  break;
               default:
                  throw ExceptionHelper.CreateDatabaseError4700(null, mSpecification.Name, "pConstraint.FieldType mismatch: " + cnstr.FieldType.ToString());
            }

            if (cnstr.FieldType == SqlBridgeFindFieldType.ObjAttr)
            {
               // Resolves the attribute through its declaring type name. Its value type selects
               // which comparison branch BuildConstraintSql uses.
               IAttrDef attr_def = mDatabase.GetObjTypeByName(cnstr.AttrDefDeclTypeName).GetAttrDefByName(cnstr.AttrDefName);
               attr_type = attr_def.AttrType.ValueType;
               fd_sql = $"o.{attr_def.Name}";
            }

            // Both placeholder names are always passed. BuildConstraintSql uses the second only
            // for IsBetween.
            string constr_stmt = BuildConstraintSql(fd_sql, cnstr.ConstraintType, cnstr.IsCaseIgnored, attr_type, $"cp_{cnstr_index}_0", $"cp_{cnstr_index}_1");

            sb.AppendLine($"{(cnstr_index == 0 ? "WHERE" : "AND")} {constr_stmt}");
         }

         // Paged queries close the derived table(s) here. The ORDER BY at this level refers to fd_
         // aliases.
         if (!mSpecification.IsCount && mSpecification.IsPaged)
         {
            List<int> order_by_field_indices = new List<int>();
            for (int i = 0; i < mSpecification.Fields.Count; i++)
            {
               if (mSpecification.Fields[i].SortPriority >= 0)
                  order_by_field_indices.Add(i);
            }
            order_by_field_indices.Sort((x, y) => mSpecification.Fields[x].SortPriority.CompareTo(mSpecification.Fields[y].SortPriority));

            string create_rowcount_order_by_spec = "";

            for (int pass = 0; pass < order_by_field_indices.Count; pass++)
            {
               SqlBridgeFindField fld = mSpecification.Fields[order_by_field_indices[pass]];

               if (fld.FieldType == SqlBridgeFindFieldType.ObjID)
               {
                  ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, "SQLBridge Find Query: Order by ID fields is not supported.");
               }

               // Here the alias is correct, since ORDER BY on the outer projection can refer to
               // select-list aliases, e.g. "fd_1 DESC".
               string order_by_spec = $"fd_{order_by_field_indices[pass]}";
               create_rowcount_order_by_spec += ((pass > 0) ? ", " : "") + $"{order_by_spec}{(fld.SortOrder == SortOrder.Ascending ? " ASC" : " DESC")}";
            }

            // Oracle keeps rows with rownum < :rownum_upper and r >= :rownum_lower, so the lower
            // bound is inclusive and the upper bound exclusive. With lower 11 and upper 21 that
            // yields rows 11 to 20.
            if (mIsOracleDatabase)
            {
               sb.AppendLine($"ORDER BY {create_rowcount_order_by_spec} ) tmp_rs");
               sb.AppendLine($"WHERE rownum < :rownum_upper )");
               sb.AppendLine($"WHERE r >= :rownum_lower");
            }
            else
            {
               // Non-Oracle uses BETWEEN, so both bounds are inclusive. With lower 11 and upper 20
               // that yields rows 11 to 20, kept in ROW_NUMBER order.
               sb.AppendLine($") AS tmp_rs");
               sb.AppendLine($"WHERE r BETWEEN @rownum_lower AND @rownum_upper");
               sb.AppendLine($"ORDER BY r");
            }
         }

         // Unpaged Oracle queries cap rows by adding rownum <= :max_results as one more condition,
         // opening WHERE when there are no constraints.
         if (!mSpecification.IsCount && !mSpecification.IsPaged && mIsOracleDatabase)
         {
            sb.AppendLine($"{(mSpecification.Constraints.Count == 0 ? "WHERE" : "AND")} rownum <= :max_results");
         }

         // Unpaged, non-count queries sort by fd_ aliases when any field has SortPriority >= 0.
         // Otherwise no ORDER BY is emitted.
         if (!mSpecification.IsCount && !mSpecification.IsPaged)
         {
            List<int> order_by_field_indices = new List<int>();
            for (int i = 0; i < mSpecification.Fields.Count; i++)
            {
               if (mSpecification.Fields[i].SortPriority >= 0)
                  order_by_field_indices.Add(i);
            }

            if (order_by_field_indices.Count > 0)
            {
               order_by_field_indices.Sort((x, y) => mSpecification.Fields[x].SortPriority.CompareTo(mSpecification.Fields[y].SortPriority));

               string order_by_spec = "";

               for (int pass = 0; pass < order_by_field_indices.Count; pass++)
               {
                  SqlBridgeFindField fld = mSpecification.Fields[order_by_field_indices[pass]];

                  if (fld.FieldType == SqlBridgeFindFieldType.ObjID)
                  {
                     ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, "SQLBridge Find Query: Order by ID fields is not supported.");
                  }

                  order_by_spec += ((pass > 0) ? ", " : "") + $"fd_{order_by_field_indices[pass]}{ ((fld.SortOrder == SortOrder.Ascending) ? " ASC" : " DESC")}";
               }

               sb.AppendLine($"ORDER BY {order_by_spec}");
            }
         }

         // Resets the row cap set by "SET ROWCOUNT @max_results" at the top, so later statements
         // on the connection are not limited.
         if (!mSpecification.IsCount && !mSpecification.IsPaged && !mIsOracleDatabase)
         {
            sb.AppendLine();
            sb.AppendLine("SET ROWCOUNT 0");
         }

         // Add constraint parameters to map:
         for (int i = 0; i < mSpecification.Constraints.Count; i++)
         {
            // The placeholder index i matches cnstr_index in the WHERE loop, so cp_{i}_0 here
            // names the same parameter used in the SQL.
            SqlBridgeFindConstraint cnstr = mSpecification.Constraints[i];
            AttrValueType attr_type = AttrValueType.String;

            if (cnstr.FieldType == SqlBridgeFindFieldType.ObjID || cnstr.FieldType == SqlBridgeFindFieldType.ObjName || cnstr.FieldType == SqlBridgeFindFieldType.ObjDescription)
            {
               attr_type = AttrValueType.String;
            }
            else if (cnstr.FieldType == SqlBridgeFindFieldType.ObjAttr)
            {
               attr_type = mDatabase.GetObjTypeByName(cnstr.AttrDefDeclTypeName).GetAttrDefByName(cnstr.AttrDefName).AttrType.ValueType;
            }

            // A constraint whose parameter names are empty or null adds no map entries. A repeated
            // name overwrites the earlier entry.
            string param0_name = mSpecification.Constraints[i].Parameter0Name;
            string param1_name = mSpecification.Constraints[i].Parameter1Name;

            if (!string.IsNullOrEmpty(param0_name))
               mParamMap.Parameters[param0_name] = new QueryParameterMap.Entry($"cp_{i}_0", attr_type);
            if (!string.IsNullOrEmpty(param1_name))
               mParamMap.Parameters[param1_name] = new QueryParameterMap.Entry($"cp_{i}_1", attr_type);
         }

         // Records one value type per selected field, in field order. ID, name and description
         // fields count as String.
         for (int i = 0; i < mSpecification.Fields.Count; i++)
         {
            AttrValueType attr_type = AttrValueType.String;

            if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjID || mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjName || mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjDescription)
            {
               attr_type = AttrValueType.String;
            }
            else if (mSpecification.Fields[i].FieldType == SqlBridgeFindFieldType.ObjAttr)
            {
               attr_type = mDatabase.GetObjTypeByName(mSpecification.Fields[i].AttrDefDeclTypeName).GetAttrDefByName(mSpecification.Fields[i].AttrDefName).AttrType.ValueType;
            }

            // A multi-part ID field still adds only one entry, even though it produces several
            // result columns.
            ParametersValueTypes.Add(attr_type);
         }

         // AppendLine can emit "\r\n", so removing '\r' leaves '\n'-only line breaks whatever the
         // platform.
         string sql_command = sb.ToString().Replace("\r", "");
         logger.Debug($"Compiled SqlBridgeFindQuery; SQL:\n\n{sql_command}");

         return sql_command;
      }

      /// <summary>
      /// Doubles single quotes for embedding in an SQL string literal, e.g. O'Hara becomes O''Hara.
      /// </summary>
      internal string EscapeQuotes(string pValue)
      {
         return pValue.Replace("'", "''");
      }

      /// <summary>
      /// Returns one comparison for a column, chosen by value type and constraint type together.
      /// Each result ends with a space, and unsupported pairs are reported through
      /// ThrowDatabaseError4700.
      /// </summary>
      internal string BuildConstraintSql(string pFieldClause, SqlBridgeFindConstraintType pConstraintType, bool pIsCaseIgnored, AttrValueType pAttrValueType, string pParameter0Name, string pParameter1Name)
      {
         string constraint_sql = "";

         // The placeholder prefix must match Compile's own syntax: ':' for Oracle and '@' for the
         // other family.
         string pn = mIsOracleDatabase ? ":" : "@";
         string nchar = "N";

         // Case-insensitive matching is applied only to Oracle String columns, and only the column
         // is wrapped. For example, o.NAME with Like gives "UPPER(o.NAME) LIKE :cp_2_0 ESCAPE N'|'
         // ", so the caller's value has to be upper-case already.
         bool needs_upper = (mIsOracleDatabase && pAttrValueType == AttrValueType.String) && pIsCaseIgnored;
         if (needs_upper) pFieldClause = $"UPPER({pFieldClause})";

         // SubTypeOf matches rows whose integer column is any subtype id listed in t_objtype_cache
         // for the given object type id. In the chain below, '|' is the LIKE escape character, and
         // IsBetween checks both bounds inclusively with >= and <=.
         if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.SubTypeOf)
         {
            constraint_sql = $"{pFieldClause} IN ( SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = {pn}{pParameter0Name} ) ";
         }
         else if (pAttrValueType == AttrValueType.Enum && pConstraintType == SqlBridgeFindConstraintType.Equal)
            constraint_sql = $"{pFieldClause} = {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Bool && pConstraintType == SqlBridgeFindConstraintType.Equal)
            constraint_sql = $"{pFieldClause} = {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Bool && pConstraintType == SqlBridgeFindConstraintType.NotEqual)
            constraint_sql = $"{pFieldClause} != {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.String && pConstraintType == SqlBridgeFindConstraintType.Equal)
            constraint_sql = $"{pFieldClause} = {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.String && pConstraintType == SqlBridgeFindConstraintType.NotEqual)
            constraint_sql = $"{pFieldClause} != {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.String && pConstraintType == SqlBridgeFindConstraintType.Like)
            constraint_sql = $"{pFieldClause} LIKE {pn}{pParameter0Name} ESCAPE {nchar}'|' ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.Equal)
            constraint_sql = $"{pFieldClause} = {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.NotEqual)
            constraint_sql = $"{pFieldClause} != {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.IsLessThan)
            constraint_sql = $"{pFieldClause} < {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.IsLessThanOrEqual)
            constraint_sql = $"{pFieldClause} <= {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.IsGreaterThan)
            constraint_sql = $"{pFieldClause} > {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.IsGreaterThanOrEqual)
            constraint_sql = $"{pFieldClause} >= {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Integer && pConstraintType == SqlBridgeFindConstraintType.IsBetween)
            constraint_sql = $"{pFieldClause} >= {pn}{pParameter0Name} AND {pFieldClause} <= {pn}{pParameter1Name} ";
         else if (pAttrValueType == AttrValueType.Real && pConstraintType == SqlBridgeFindConstraintType.IsLessThan)
            constraint_sql = $"{pFieldClause} < {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Real && pConstraintType == SqlBridgeFindConstraintType.IsGreaterThan)
            constraint_sql = $"{pFieldClause} > {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.Real && pConstraintType == SqlBridgeFindConstraintType.IsBetween)
            constraint_sql = $"{pFieldClause} >= {pn}{pParameter0Name} AND {pFieldClause} <= {pn}{pParameter1Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.Equal)
            constraint_sql = $"{pFieldClause} = {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.NotEqual)
            constraint_sql = $"{pFieldClause} != {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.IsLessThan)
            constraint_sql = $"{pFieldClause} < {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.IsLessThanOrEqual)
            constraint_sql = $"{pFieldClause} <= {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.IsGreaterThan)
            constraint_sql = $"{pFieldClause} > {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.IsGreaterThanOrEqual)
            constraint_sql = $"{pFieldClause} >= {pn}{pParameter0Name} ";
         else if (pAttrValueType == AttrValueType.DateTime && pConstraintType == SqlBridgeFindConstraintType.IsBetween)
            constraint_sql = $"{pFieldClause} >= {pn}{pParameter0Name} AND {pFieldClause} <= {pn}{pParameter1Name} ";
         else
            ExceptionHelper.ThrowDatabaseError4700(null, mSpecification.Name, $"BuildConstraintSql: no match for [{pAttrValueType.ToString()}] and [{pConstraintType.ToString()}].");

         // An empty string is returned only when no branch matched.
         return constraint_sql;
      }
   }
}
