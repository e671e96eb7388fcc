/*
 * Binds the runtime values of a join query to a database command, and writes an indented text dump
 * of the same values. SetParameterValues picks a placeholder character from the database family
 * and validates the values through CheckValues. It then adds anchor, user, row-limit, constraint,
 * free SQL and paging parameters, rewriting ${...} markers in the command text, and recurses into
 * the parameter objects of set-constraint subqueries with a longer name prefix. Dump walks the
 * paths in the same order and recurses one indent level deeper. Both need AnchorParameters to line
 * up index by index with the specification's Paths, and SubqueryParameters to be keyed by the name
 * from QueryImplUtils.GetName.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.Core.Sdk
{
/// <summary>
/// Holds the values for one join query and turns them into command parameters; the parameter
/// objects of nested subqueries are reached through SubqueryParameters and handled only through
/// IQueryParametersImpl.
/// </summary>
internal class JoinQueryParametersImpl : JoinQueryParameters, IQueryParametersImpl
{
    /// <summary>
    /// IQueryParametersImpl.Dump implementation.
    /// </summary>
    public void Dump(StringBuilder builder, IQuerySpecification specification, Int32 indentLevel)
    {
        // The specification must be a JoinQuerySpecification with one path per anchor
        // parameter, because Paths[i] is read for every anchor index.
        JoinQuerySpecification s = (JoinQuerySpecification)specification;

        // primitive parameters:
        for (Int32 i = 0; i < AnchorParameters.Count; i++)
        {
            // An anchor that is not a set prints its single ObjectId; a set anchor prints its
            // whole id list instead.
            if (s.Paths[i].AnchorType != JoinAnchorType.Set)
                builder.AppendLine(Indent(indentLevel) + "Anchor Object " + i.ToString() + " Id = [" + AnchorParameters[i].ObjectId + "]");
            else
            {
                // Builds a comma-separated list, so ids 3, 7 and 9 print as "[3, 7, 9]" and an
                // empty set prints as "[]".
                String oi = "";
                for (Int32 j = 0; j < AnchorParameters[i].ObjectSetIds.Count; j++)
                    oi = oi + (j > 0 ? ", " : "") + AnchorParameters[i].ObjectSetIds[j];
                builder.AppendLine(Indent(indentLevel) + "Anchor Object Set " + i.ToString() + " = [" + oi + "]");
            }
        }
        // These scalar settings are printed whether or not authorization or paging is used by the
        // specification.
        builder.AppendLine(Indent(indentLevel) + "UserName      = [" + UserName + "]");
        builder.AppendLine(Indent(indentLevel) + "MinAuthLevel  = [" + MinAuthLevel + "]");
        builder.AppendLine(Indent(indentLevel) + "SkipAuthCheck = [" + SkipAuthCheck + "]");
        builder.AppendLine(Indent(indentLevel) + "MaxResults    = [" + MaxResults.ToString() + "]");
        builder.AppendLine(Indent(indentLevel) + "PagingOffset  = [" + PagingOffset.ToString() + "]");

        // constraint parameters:
        foreach (JoinConstraintValue constraintValue in ConstraintValues)
            builder.AppendLine(Indent(indentLevel) + "ConstraintValue [" + constraintValue.Name + "] = [" + QueryImplUtils.FormatSet(constraintValue.Value) + "]");

        // subquery parameters:
        foreach (JoinPath p in ((JoinQuerySpecification)specification).Paths)
        {
            // The walk visits paths, steps and constraints in the same order as
            // SetParameterValues, so nested subqueries appear in the order they are bound.
            foreach (JoinStep st in p.Steps)
            {
                // Only set constraints carry a subquery; its dump sits between braces and one
                // level deeper, so each nesting adds four spaces.
                foreach (JoinConstraint pc in st.Constraints)
                {
                    if (QueryImplUtils.IsSetConstraint(pc))
                    {
                        String s0 = QueryImplUtils.GetName(pc.Subquery);
                        builder.AppendLine(Indent(indentLevel) + "Subquery = [" + s0 + "]");
                        builder.AppendLine(Indent(indentLevel) + "{");
                        ((IQueryParametersImpl)SubqueryParameters[s0]).Dump(builder, pc.Subquery, indentLevel + 1);
                        builder.AppendLine(Indent(indentLevel) + "}");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns four spaces per level, e.g. level 2 gives eight spaces and level 0 an empty string;
    /// a negative level makes PadLeft throw ArgumentOutOfRangeException.
    /// </summary>
    internal static String Indent(Int32 level)
    {
        return String.Empty.PadLeft(4 * level);
    }

    /// <summary>
    /// IQueryParametersImpl.SetParameterValues implementation.
    /// IQueryParametersImpl contains all parameters required to execute the query.
    /// Add parameters to command using factory functions and the parameters used in the ICommand.CommandText referenced in the ICompiledQuery.
    /// </summary>
    public void SetParameterValues(IDatabaseRepository repository, IDbCommand command, ICommandFactory factory, IQuerySpecificationImpl specification, String prefix, QueryParameterMap compiledQuery)
    {
        JoinQuerySpecification qScpf = (JoinQuerySpecification)specification;
        // The prefix keeps parameter names unique across nesting; a subquery at index 0 under
        // prefix P is bound with prefix P0_, so its first anchor becomes P0_anchor_0.
        String pd = prefix; // query / subquery parameter name prefix
        JoinQueryParameters qPara = this;

        // prepare custom sql command (used to access constraint parameters values):
        bool isOracle = false; bool isMySql = false; bool isMsSql = false;
        // pch is the placeholder character put in front of every parameter name: ":" for Oracle,
        // "@" for Postgres and SQL Server.
        String pch = null;
        if (repository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
            isOracle = true;
            pch = ":";            
        }
        else if (repository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
            // Postgres sets isMySql, so it takes the FETCH FIRST branches of the row-limit
            // rewriting below.
            isMySql = true;
            pch = "@";
        }
        else if (repository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
            isMsSql = true;
            pch = "@";
        }
        else
        {
            // Any other database family is rejected before any parameter is added to the command.
            ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "Database implementation not supported by JoinQuery.");
        }

        // Content checks (only if this function is the entry point for query execution):
        CheckValues(qScpf);

        // Authorization/Qualification, user id:
        Int32 userId = -1;
        // The user id is only resolved when authorization or qualification checks are on, which is
        // also when CheckValues has already demanded a non-empty UserName; it is resolved even if
        // SkipAuthCheck later keeps it from being bound.
        if (qScpf.CheckAuthorization || qScpf.CheckQualifications.Count > 0) // if autorization check is enabled
        {
            IParty userParty = repository.GetPartyByName(UserName);
            if (!DatabaseImplUtil.TryParseId(userParty.Id, out userId))
                ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "User ID [" + userParty.Id + "] is not valid.");
        }

        // Constraint 0 id (anchor)
        for (Int32 i = 0; i < qScpf.Paths.Count; i++)
        {
            if (qScpf.Paths[i].AnchorType != JoinAnchorType.Set)
            {
                // Names the anchor by prefix and path index; on Oracle with an empty prefix, path
                // 1 becomes ":anchor_1".
                String qpn0 = pch + pd + "anchor_" + i.ToString();
                Int32 itmp0;
                if (!DatabaseImplUtil.TryParseId(qPara.AnchorParameters[i].ObjectId, out itmp0))
                    ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinQuery parameter error: AnchorParameters[i].ObjectId is not valid.");
                // Non-set anchors must parse as an id and are bound as a 4-byte integer.
                factory.AddInputParameter(command, qpn0, ParameterType.Int, 4, itmp0);
            }
            else
            {
                // An empty anchor set is rejected; otherwise the ids are turned into an Int32
                // array and bound as one set parameter under the same anchor_i name.
                if (qPara.AnchorParameters[i].ObjectSetIds.Count == 0)
                    ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "Join Query: empty Anchor Object Set is not allowed.");
                else
                {
                    String qpna = pch + pd + "anchor_" + i.ToString();
                    Int32[] ss = QueryImplUtils.GetIdArrayParameter("JoinQuery", qScpf.Name, qpna, qPara.AnchorParameters[i].ObjectSetIds.ToArray(), true);
                    factory.AddInputSetParameter(qScpf.Name, command, qpna, ss);
                }
            }
        }

        // check authorization/qualification, minimum authorization level
        if (!SkipAuthCheck)
        {
            // userid is bound when either kind of check is on, minauthlevel only for the explicit
            // authorization check; SkipAuthCheck suppresses both.
            if (qScpf.CheckAuthorization || qScpf.CheckQualifications.Count > 0)
            {
                factory.AddInputParameter(command, pch + pd + "userid", ParameterType.Int, 4, userId);
            }
            if (qScpf.CheckAuthorization) // explicit Authorization check
            {
                factory.AddInputParameter(command, pch + pd + "minauthlevel", ParameterType.Int, 4, qPara.MinAuthLevel);
            }
        }

        // paging & maximum results
        if (!qScpf.IsPaged && !qScpf.IsCount)
        {
            if (qPara.MaxResults > 0)
            {
                // this is the only query statement modification:
                if (isOracle)
                {
                    command.CommandText = command.CommandText.Replace("${oracle_first_rows_hint}", "/*+ FIRST_ROWS(" + qPara.MaxResults + ") */");
                    command.CommandText = command.CommandText.Replace("${fetch_first_rows_only}", "FETCH FIRST :max_results ROWS ONLY");
                }
                else if (isMySql)
                {
                    command.CommandText = command.CommandText.Replace("${fetch_first_rows_only}", "FETCH FIRST @max_results ROWS ONLY");
                }
                else if (isMsSql)
                {
                    command.CommandText = command.CommandText.Replace("${sql_top}", "TOP (@max_results)");
                }

                // Unlike the anchor and user parameters, max_results carries only the placeholder
                // character and no prefix.
                factory.AddInputParameter(command, pch + "max_results", ParameterType.Int, 4, qPara.MaxResults);
            }
            else
            {
                // With MaxResults zero or below, the markers are replaced by empty strings, so no
                // literal ${...} text reaches the database and no limit applies.
                if (isOracle)
                {
                    command.CommandText = command.CommandText.Replace("${oracle_first_rows_hint}", "");
                    command.CommandText = command.CommandText.Replace("${fetch_first_rows_only}", "");
                }
                else if (isMySql)
                {
                    command.CommandText = command.CommandText.Replace("${fetch_first_rows_only}", "");
                }
                else if (isMsSql)
                {
                    command.CommandText = command.CommandText.Replace("${sql_top}", "");
                }
            }
        }

        // query constraint parameters
        var cpe = new List<Tuple<JoinConstraint, String, QueryParameterMap.Entry>>();

        // First pass: collects a (constraint, parameter name, compiled entry) triple for each
        // value-carrying constraint, failing at once if the compiled query has no entry of that
        // name. Constraint types outside the list, such as set inclusion, add nothing here.
        foreach (JoinPath p in qScpf.Paths)
        {
            foreach (JoinStep st in p.Steps)
            {
                foreach (JoinConstraint c in st.Constraints)
                {
                    if (c.ConstraintType == JoinConstraintType.Equal ||
                        c.ConstraintType == JoinConstraintType.NotEqual ||
                        c.ConstraintType == JoinConstraintType.ValueIsLike ||
                        c.ConstraintType == JoinConstraintType.TypeOf ||
                        c.ConstraintType == JoinConstraintType.GreaterThan ||
                        c.ConstraintType == JoinConstraintType.GreaterThanOrEqual ||
                        c.ConstraintType == JoinConstraintType.LessThan ||
                        c.ConstraintType == JoinConstraintType.LessThanOrEqual ||
                        c.ConstraintType == JoinConstraintType.InSet ||
                        c.ConstraintType == JoinConstraintType.Range)
                    {
                        String pn0 = c.Parameter0Name;
                        if (!compiledQuery.Parameters.TryGetValue(pn0, out QueryParameterMap.Entry ucpp0))
                        {
                            ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinCompiledQuery.Execute(...): no parameter with name [" + pn0 + "] found.");
                        }
                        cpe.Add(Tuple.Create(c, pn0, ucpp0));
                    }

                    // A Range constraint adds a second triple for its upper bound, so it binds two
                    // parameters in all.
                    if (c.ConstraintType == JoinConstraintType.Range)
                    {
                        String pn1 = c.Parameter1Name;
                        if (!compiledQuery.Parameters.TryGetValue(pn1, out QueryParameterMap.Entry ucpp1))
                        {
                            ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinCompiledQuery.Execute(...): no parameter with name [" + pn1 + "] found.");
                        }
                        cpe.Add(Tuple.Create(c, pn1, ucpp1));
                    }
                }
            }
        }

        // Second pass: each collected name is matched to the first ConstraintValues entry with
        // that name, converted by field type and compiled base value type, and bound under the
        // compiled entry's ParameterName.
        foreach (var entry in cpe)
        {
            JoinConstraint c = entry.Item1;
            String pn = entry.Item2;
            var ucpp = entry.Item3;

            JoinConstraintValue cval = qPara.ConstraintValues.Find(vv => vv.Name == pn);
            if (cval == null)
            {
                ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinCompiledQuery.Execute(...): no parameter with name [" + pn + "] found.");
            }
            Object cvalVal = cval.Value;

            // Id-like fields are bound as 4-byte integers; InSet on such a field binds an Int32
            // array as one set parameter.
            if (c.FieldType == JoinFieldType.Id || c.FieldType == JoinFieldType.FolderId || c.FieldType == JoinFieldType.FolderParentId || c.FieldType == JoinFieldType.TypeId || c.FieldType == JoinFieldType.ContentId || c.FieldType == JoinFieldType.ContentVaultId)
            {
                if (c.ConstraintType == JoinConstraintType.InSet)
                {
                    Int32[] ids = QueryImplUtils.GetIdArrayParameter("JoinQuery", qScpf.Name, c.Parameter0Name, cvalVal, true);
                    factory.AddInputSetParameter(qScpf.Name, command, ucpp.ParameterName, ids);
                }
                else
                {
                    Int32 itmp0 = QueryImplUtils.GetIdParameter("JoinQuery", qScpf.Name, c.Parameter0Name, cvalVal);
                    factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.Int, 4, itmp0);
                }
            }
            // if BaseType is string type:
            else if (c.FieldType == JoinFieldType.Alias || c.FieldType == JoinFieldType.ContentFilename || c.FieldType == JoinFieldType.ContentUuid ||
                c.FieldType == JoinFieldType.ContentChecksum || c.FieldType == JoinFieldType.ObjTypeDisplayName ||
                c.FieldType == JoinFieldType.Name || c.FieldType == JoinFieldType.Description ||
                c.FieldType == JoinFieldType.ObjTypeName || c.FieldType == JoinFieldType.CreatedByLogin || 
                c.FieldType == JoinFieldType.ModifiedByLogin || c.FieldType == JoinFieldType.LockedByLogin ||
                c.FieldType == JoinFieldType.FolderName ||
                (c.FieldType == JoinFieldType.Attribute &&
                (ucpp.BaseValueType == AttrValueType.String || c.FieldType == JoinFieldType.Attribute && ucpp.BaseValueType == AttrValueType.Enum)))
            {
                // String fields, and attributes whose compiled base type is String or Enum, bind
                // text; InSet passes a string array together with a parameter type from
                // QueryImplUtils.GetParameterType.
                if (c.ConstraintType == JoinConstraintType.InSet)
                {
                    String[] svalues = QueryImplUtils.GetStringArrayParameter("JoinQuery", qScpf.Name, pn, cvalVal, true);
                    ParameterType pts = QueryImplUtils.GetParameterType(c, ucpp.BaseValueType);
                    Boolean aext = false;
                    factory.AddInputSetParameter(qScpf.Name, command, ucpp.ParameterName, pts, aext, svalues);
                }
                else
                {
                    String svalue = QueryImplUtils.GetStringParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                    // LIKE values are rewritten by factory.BuildLikeParameterValue first, and the
                    // declared size is the length of the rewritten string.
                    if (c.ConstraintType == JoinConstraintType.ValueIsLike)
                        svalue = factory.BuildLikeParameterValue(svalue);
                    factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.String, svalue.Length, svalue);
                }
            }
            // if BaseType is int or id type:
            else if (c.FieldType == JoinFieldType.Attribute && ucpp.BaseValueType == AttrValueType.Integer)
            {
                // Integer attributes are read as Int64 and bound as 8-byte Long.
                Int64 itmp0 = QueryImplUtils.GetLongParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.Long, 8, itmp0);
            }
            // if BaseType is id type:
            else if (c.FieldType == JoinFieldType.Attribute && ucpp.BaseValueType == AttrValueType.Bool ||
                    c.FieldType == JoinFieldType.Position || c.FieldType == JoinFieldType.PositionAlt ||
                    c.FieldType == JoinFieldType.ContentVersion || c.FieldType == JoinFieldType.ContentSize)
            {
                // Bool attributes are converted with GetBoolParameter into an Int64; Position,
                // PositionAlt, ContentVersion and ContentSize use GetLongParameter unless their
                // compiled entry's base type is Bool. Both are bound as 8-byte Long.
                Int64 itmp0 = ucpp.BaseValueType == AttrValueType.Bool ? QueryImplUtils.GetBoolParameter("JoinQuery", qScpf.Name, pn, cvalVal) : QueryImplUtils.GetLongParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.Long, 8, itmp0);
            }
            // if BaseType is double type:
            else if (c.FieldType == JoinFieldType.Attribute && ucpp.BaseValueType == AttrValueType.Real)
            {
                // Real attributes are bound as 8-byte Double.
                Double dtmp0 = QueryImplUtils.GetRealParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.Double, 8, dtmp0);
            }
            // if BaseType is date type:
            else if (c.FieldType == JoinFieldType.CreatedOn || c.FieldType == JoinFieldType.ModifiedOn ||
                c.FieldType == JoinFieldType.LockedOn ||
                c.FieldType == JoinFieldType.Attribute && ucpp.BaseValueType == AttrValueType.DateTime)
            {
                // On SQL Server, dates below SqlDateTime.MinValue are raised to it, because
                // datetime there cannot hold smaller values; DateTime.MinValue, for instance, is
                // sent as SqlDateTime.MinValue.Value.
                DateTime ddtmp0 = QueryImplUtils.GetDateTimeParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                if (isMsSql && ddtmp0 < SqlDateTime.MinValue.Value)
                    ddtmp0 = SqlDateTime.MinValue.Value;
                factory.AddInputParameter(command, ucpp.ParameterName, ParameterType.Timestamp, 8, ddtmp0);
            }
            else
            {
                // Any field type and base type pair not matched above is reported as a runtime
                // error instead of being bound.
                ExceptionHelper.ThrowRuntimeError1001(null, "Invalid JoinConstraint.FieldType.");
            }
        }

        // Free SQL parameters declared on the specification need both a compiled entry and a value
        // of the same name; they are typed only by the compiled entry's BaseValueType.
        foreach (JoinSqlParameter sqlParameter in qScpf.SqlParameters)
        {
            String pn = sqlParameter.Name;
            if (!compiledQuery.Parameters.TryGetValue(pn, out QueryParameterMap.Entry sParamEntry))
            {
                ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinCompiledQuery.Execute(...): no parameter with name [" + pn + "] found.");
            }
            JoinConstraintValue cval = qPara.ConstraintValues.Find(vv => vv.Name == pn);
            if (cval == null)
            {
                ExceptionHelper.ThrowDatabaseError4701(null, qScpf.Name, "JoinCompiledQuery.Execute(...): no parameter with name [" + pn + "] found.");
            }
            Object cvalVal = cval.Value;

            // if BaseType is string type: Attribute (string and blob), AttributeRefName, Name, Modification, ObjectRefName
            if (sParamEntry.BaseValueType == AttrValueType.String || sParamEntry.BaseValueType == AttrValueType.Enum)
            {
                String svalue = QueryImplUtils.GetStringParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                // always TexT for type String
                factory.AddInputParameter(command, sParamEntry.ParameterName, ParameterType.String, svalue.Length, svalue);
            }
            // if BaseType is int type: Attribute (integer), AttributeSetElement.NextLevelObjectId, ObjectSetManager IDs and NextLevelObjectId
            else if (sParamEntry.BaseValueType == AttrValueType.Integer)
            {
                Int64 itmp0 = QueryImplUtils.GetLongParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                // always BigInt for type Integer
                factory.AddInputParameter(command, sParamEntry.ParameterName, ParameterType.Long, 8, itmp0);
            }
            // if BaseType is id type: Attribute (AttrObjectRef), AttributeRefId, ObjectRefNameWithAttribute, AttributeSetElement.ObjectRefIdNextLevelObject, AttributeSetElement.ObjectRefName, ObjectReferenceNameWith...
            else if (sParamEntry.BaseValueType == AttrValueType.Bool)
            {
                // Bool values go through GetBoolParameter and are bound as 8-byte Long, like
                // integers.
                Int64 itmp0 = QueryImplUtils.GetBoolParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                // always BigInt for type AttrObjectRef
                factory.AddInputParameter(command, sParamEntry.ParameterName, ParameterType.Long, 8, itmp0);
            }
            // if BaseType is double type: Attribute (double)
            else if (sParamEntry.BaseValueType == AttrValueType.Real)
            {
                Double dtmp0 = QueryImplUtils.GetRealParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                // always Double for type Double
                factory.AddInputParameter(command, sParamEntry.ParameterName, ParameterType.Double, 8, dtmp0);
            }
            // if BaseType is date type: Attribute (DateTime), Modification
            else if (sParamEntry.BaseValueType == AttrValueType.DateTime)
            {
                DateTime dtmp0 = QueryImplUtils.GetDateTimeParameter("JoinQuery", qScpf.Name, pn, cvalVal);
                // Same SQL Server lower-bound clamp as for date constraints above.
                if (isMsSql && dtmp0 < SqlDateTime.MinValue.Value)
                    dtmp0 = SqlDateTime.MinValue.Value;
                factory.AddInputParameter(command, sParamEntry.ParameterName, ParameterType.Timestamp, 8, dtmp0);
            }
            else
            {
                // Base types other than String, Enum, Integer, Bool, Real and DateTime are
                // reported as runtime errors.
                ExceptionHelper.ThrowRuntimeError1001(null, "Invalid sParamEntry.BaseValueType.");
            }
        }

        // Paging [Note: It may be necessary to bind the parameters in separate calls with Oracle]
        if (qScpf.IsPaged && !qScpf.IsCount)
        {
            // this is the only query statement modification:
            if (isOracle)
            {
                // For paged Oracle queries, the first-rows hint uses MaxResults as the page size;
                // the FETCH marker is not touched in this block.
                command.CommandText = command.CommandText.Replace("${oracle_first_rows_hint}", "/*+ FIRST_ROWS(" + qPara.MaxResults + ") */");
            }

            // Paging parameters, like max_results, carry no prefix; offset comes from PagingOffset
            // and row count from MaxResults, which CheckValues has required to be above zero.
            factory.AddInputParameter(command, pch + "pg_offset", ParameterType.Int, 4, qPara.PagingOffset);
            factory.AddInputParameter(command, pch + "pg_rows", ParameterType.Int, 4, qPara.MaxResults);
        }

        // An Oracle command text starting with DECLARE is a PL/SQL block, and its rows come back
        // through the :io_cursor output cursor.
        if (isOracle && command.CommandText.StartsWith("DECLARE", StringComparison.OrdinalIgnoreCase))
        {
            // PL/SQL with return cursor
            factory.AddOutputCursorParameter(command, ":io_cursor");
        }

        // subquery parameters
        Int32 sqIndex = 0;
        // sqIndex counts set constraints across all paths in walk order, so with an empty prefix
        // the first two subqueries get "0_" and "1_". Each subquery binds into the same command
        // and compiled query.
        foreach (JoinPath p in qScpf.Paths)
        {
            foreach (JoinStep st in p.Steps)
            {
                foreach (JoinConstraint pc in st.Constraints)
                {
                    if (QueryImplUtils.IsSetConstraint(pc))
                    {
                        String s0 = QueryImplUtils.GetName(pc.Subquery);
                        ((IQueryParametersImpl)SubqueryParameters[s0]).SetParameterValues(repository, command, factory, (IQuerySpecificationImpl)pc.Subquery, prefix + sqIndex.ToString() + "_", compiledQuery);
                        sqIndex++;
                    }
                }
            }
        }
    }

    /// <summary>
    /// IQueryParametersImpl.CheckValuesForUnexpectedQueryReturn implementation
    /// </summary>
    private void CheckValues(JoinQuerySpecification specification)
    {
        // Authorization/qualification: user name
        if (specification.CheckAuthorization || specification.CheckQualifications.Count > 0)
        {
            // Authorization and qualification checks need a user name to look up the party, so an
            // empty name is rejected here before any binding.
            if (String.IsNullOrEmpty(UserName))
            {
                ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "UserName parameter must not be empty while CheckAuthorization or CheckQualifications is enabled.");
            }
        }

        // Matching counts guard the AnchorParameters[i] lookups that SetParameterValues and Dump
        // perform for every path.
        if (specification.Paths.Count != AnchorParameters.Count)
            ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "Number of " + nameof(AnchorParameters) + " does not match number of paths.");

        // Paging needs a positive page size, because MaxResults becomes pg_rows.
        if (specification.IsPaged && !specification.IsCount)
        {
            if (MaxResults <= 0)
                ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "MaxResults parameter must be greater than zero while Paging is enabled.");
        }

        // Every constraint except Symbol, IsIncludedInSet and IsExcludedFromSet must have a value
        // by name in ConstraintValues.
        foreach (JoinPath p in specification.Paths)
        {
            foreach (JoinStep st in p.Steps)
            {
                foreach (JoinConstraint c in st.Constraints)
                {
                    // skip constraints that use no text values
                    if (c.ConstraintType != JoinConstraintType.Symbol && c.ConstraintType != JoinConstraintType.IsIncludedInSet && c.ConstraintType != JoinConstraintType.IsExcludedFromSet)
                    {
                        // A Range needs both its lower and its upper value; each missing one is
                        // reported under its own parameter name.
                        if (c.ConstraintType == JoinConstraintType.Range)
                        {
                            if (ConstraintValues.Find(vvv => vvv.Name == c.Parameter0Name) == null)
                                ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "Constraint parameter [Name=" + c.Parameter0Name + "]: value is missing.");
                            if (ConstraintValues.Find(vvv => vvv.Name == c.Parameter1Name) == null)
                                ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "Constraint parameter [Name=" + c.Parameter1Name + "]: value is missing.");
                        }
                        else if (ConstraintValues.Find(vvv => vvv.Name == c.Parameter0Name) == null)
                            ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "Constraint parameter [Name=" + c.Parameter0Name + "]: value is missing.");
                    }
                }
            }
        }
    }

    /// <summary>
    /// Looks up a constraint by either of its parameter names across all paths and steps, and
    /// reports an error through ExceptionHelper when none matches.
    /// </summary>
    internal static JoinConstraint FindConstraint(JoinQuerySpecification specification, String parameterName)
    {
        JoinConstraint c = null;
        foreach (JoinPath p in specification.Paths)
        {
            foreach (JoinStep st in p.Steps)
            {
                foreach (JoinConstraint pc in st.Constraints)
                {
                    // The search does not stop at a match, so when several constraints share a
                    // name, the last one in path, step, constraint order is returned.
                    if (pc.Parameter0Name == parameterName || pc.Parameter1Name == parameterName)
                        c = pc; // no break
                }
            }
        }
        if (c == null)
        {
            ExceptionHelper.ThrowDatabaseError4701(null, specification.Name, "Constraint parameter name [" + parameterName + "] not found in specification.");
        }
        return c;
    }

    private static readonly ILogger Log = qwqhmi.semqkr("ic.db.qy");
}
}
