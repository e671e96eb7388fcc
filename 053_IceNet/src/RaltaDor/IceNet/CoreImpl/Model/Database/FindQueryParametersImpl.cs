/*
 * Binds the runtime values of a find query to a prepared database command for Oracle, PostgreSQL
 * or SQL Server, and renders the same values as an indented text dump. SetParameterValues first
 * validates the values against the query specification through checkQuerySpec. It then adds the
 * fixed parameters (object type, folder, user, row limits), one parameter per constraint and per
 * SQL parameter, and finally recurses into the parameter objects of the subqueries. Row-limit
 * placeholders of the form ${...} in the command text are replaced or removed in place, so the
 * command must hold the compiled text of this same specification. Subqueries share the one command
 * and keep their parameter names apart through a prefix that grows at each nesting level.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Parameter values for one find query; nested queries keep their own parameter objects in
    /// SubqueryParameters, keyed by the subquery name that QueryImplUtils.GetName returns.
    /// </summary>
    class FindQueryParametersImpl : FindQueryParameters, IQueryParametersImpl, IQueryParameters
    {
        private static readonly ILogger sLog = qwqhmi.semqkr("ic.db.qy");

        #region Vtable: IQueryParameters

        /// <summary>
        /// Appends one line per scalar value, then one line per constraint value, then recurses
        /// into each set-constraint subquery one indent level deeper, wrapping it in braces. iSpec
        /// must be the FindQuerySpecification these values belong to, because subquery parameter
        /// objects are found by the names of its constraints.
        /// </summary>
        public void Dump(StringBuilder rDumpBuf, IQuerySpecification iSpec, int iIndent)
        {
            rDumpBuf.AppendLine(IndentString(iIndent) + "ObjTypeId     = [" + ObjTypeId + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "UserName      = [" + UserName + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "MinAuthLevel  = [" + MinAuthLevel.ToString() + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "SkipAuthCheck = [" + SkipAuthCheck.ToString() + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "FolderId      = [" + FolderId + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "MaxFolderLevel= [" + MaxFolderLevel.ToString() + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "MaxResults    = [" + MaxResults.ToString() + "]");
            rDumpBuf.AppendLine(IndentString(iIndent) + "PagingOffset  = [" + PagingOffset.ToString() + "]");

            // The cast assumes ConstraintValues is backed by a List; values are printed in list
            // order through QueryImplUtils.FormatSet.
            foreach (FindConstraintValue ConstValue in (List<FindConstraintValue>)this.ConstraintValues)
            {
                rDumpBuf.AppendLine(IndentString(iIndent) + "ConstraintValue [" + ConstValue.Name + "] = [" + QueryImplUtils.FormatSet(ConstValue.Value) + "]");
            }

            // Only constraints that QueryImplUtils.IsSetConstraint accepts are dumped with a
            // subquery block. SetParameterValues, by contrast, recurses for any constraint whose
            // Subquery is not null.
            foreach (FindConstraint Constr in ((FindQuerySpecification)iSpec).Constraints)
            {
                if (QueryImplUtils.IsSetConstraint(Constr))
                {
                    // The subquery name is the key into SubqueryParameters; a subquery without an
                    // entry there makes the dictionary lookup fail.
                    string subqName = QueryImplUtils.GetName(Constr.Subquery);
                    rDumpBuf.AppendLine(IndentString(iIndent) + "Subquery = [" + subqName + "]");
                    rDumpBuf.AppendLine(IndentString(iIndent) + "{");
                    ((IQueryParametersImpl)SubqueryParameters[subqName]).Dump(rDumpBuf, Constr.Subquery, iIndent+1);
                    rDumpBuf.AppendLine(IndentString(iIndent) + "}");
                }
            }
        }

        /// <summary>
        /// Returns four spaces per level, for example 2 gives eight spaces and 0 gives an empty
        /// string; a negative level makes PadLeft throw.
        /// </summary>
        internal static string IndentString(int iIndent)
        {
            return "".PadLeft(4 * iIndent);
        }

        /// <summary>
        /// iPrefix is empty for the top query and becomes "0_", "1_" and so on for subqueries, for
        /// example ":0_objtypeid" on Oracle. iCompiledQuery maps every constraint and SQL parameter
        /// name to its bound name and value type and is shared by all nesting levels. Parameters
        /// are added to iDbCmd in a fixed order: fixed values, then constraints, then SQL
        /// parameters, then paging, then subqueries.
        /// </summary>
        public void SetParameterValues(IDatabaseRepository iDatabase, IDbCommand iDbCmd, ICommandFactory iCmdFactory,
                                       IQuerySpecificationImpl iQuerySpec, string iPrefix, QueryParameterMap iCompiledQuery)
        {
            QueryParameterMap pCompiledQuery = iCompiledQuery;
            FindQuerySpecification pQuerySpec = (FindQuerySpecification)iQuerySpec;
            string pPre  = iPrefix;
            FindQueryParameters pParams = this;
            // The flags pick the dialect for the text placeholders, and pParamPrefix is the bind
            // marker put in front of every name built here: ":" for Oracle, "@" for the other two.
            bool bOracle = false, bPgSql = false, bMsSql = false;
            string pParamPrefix = null;
            if (iDatabase.Database.DatabaseFamily == DatabaseFamily.Oracle)
            {
                bOracle = true; pParamPrefix = ":";
            }
            else if (iDatabase.Database.DatabaseFamily == DatabaseFamily.Postgres)
            {
                bPgSql = true; pParamPrefix = "@";
            }
            else if (iDatabase.Database.DatabaseFamily == DatabaseFamily.SqlServer)
            {
                bMsSql = true; pParamPrefix = "@";
            }
            else
                ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "Database implementation not supported by FindQuery.");

            // Konsistenzcheck der Query-Spezifikation

            checkQuerySpec(pQuerySpec);

            // Stufe 1: Parameter

            int iUserId = -1;

            // The user is resolved only when authorization or qualification checks are on;
            // otherwise iUserId stays -1. The lookup runs even when SkipAuthCheck is set, although
            // the user ID is then never bound.
            if (pQuerySpec.CheckAuthorization || pQuerySpec.CheckQualifications.Count > 0)
            {
                IParty userParty = iDatabase.GetPartyByName(this.UserName);
                // The party ID is a string and must parse as an integer ID, because it is bound as
                // a 4-byte Int below.
                if (!DatabaseImplUtil.TryParseId(userParty.Id, out iUserId))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "User ID [" + userParty.Id + "] is not valid.");
                }
            }

            // An object type ID is bound only for a dynamic-type specification without
            // ObjTypeName; checkQuerySpec has already required ObjTypeId to be non-empty in that
            // case.
            if (String.IsNullOrEmpty(pQuerySpec.ObjTypeName))
            {
                int iObjTypeId;
                if (!DatabaseImplUtil.TryParseId(pParams.ObjTypeId, out iObjTypeId))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindQuery parameter error: ObjType ID is not valid.");
                }

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + pPre + "objtypeid",
                    ParameterType.Int, 4, iObjTypeId);
            }

            // All three folder ranges need the folder ID; checkQuerySpec has already rejected an
            // empty FolderId for them.
            if ((pQuerySpec.Range == FindRange.Folder) ||
                (pQuerySpec.Range == FindRange.ChildFolders) ||
                (pQuerySpec.Range == FindRange.FolderTree))
            {
                int iFolderId;
                if (!DatabaseImplUtil.TryParseId(pParams.FolderId, out iFolderId))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindQuery parameter error: Folder ID is not valid.");
                }

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + pPre + "folderid",
                    ParameterType.Int, 4, iFolderId);
            }

            // FolderTree also binds the depth limit. On SQL Server its name carries no nesting
            // prefix, so it is "@max_level" at every level, while the other databases use the
            // prefixed name, for example ":0_max_level".
            if (pQuerySpec.Range == FindRange.FolderTree)
            {
                string subcheckPre = bMsSql ? "" : pPre;
                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + subcheckPre + "max_level",
                    ParameterType.Int, 4, pParams.MaxFolderLevel);
            }

            // SkipAuthCheck suppresses binding of the user and level parameters even when the
            // specification asks for checks, so the compiled text is expected to leave them out in
            // that case.
            if (!this.SkipAuthCheck)
            {
                if (pQuerySpec.CheckAuthorization || pQuerySpec.CheckQualifications.Count > 0)
                {
                    iCmdFactory.AddInputParameter(iDbCmd,
                        pParamPrefix + pPre + "userid",
                        ParameterType.Int, 4, iUserId);
                }

                if (pQuerySpec.CheckAuthorization)
                {
                    iCmdFactory.AddInputParameter(iDbCmd,
                        pParamPrefix + pPre + "minauthlevel",
                        ParameterType.Int, 4, pParams.MinAuthLevel);
                }
            }

            if (!pQuerySpec.IsPaged && !pQuerySpec.IsCount)
            {
                if (pParams.MaxResults > 0)
                {
                    if (bOracle)
                    {
                        iDbCmd.CommandText = iDbCmd.CommandText.Replace("${oracle_first_rows_hint}", 
                            "/*+ FIRST_ROWS(" + pParams.MaxResults.ToString() + ") */");
                        iDbCmd.CommandText = iDbCmd.CommandText.Replace("${fetch_first_rows_only}", "FETCH FIRST :max_results ROWS ONLY");
                    }
                    else if (bPgSql)
                    {
                        iDbCmd.CommandText = iDbCmd.CommandText.Replace("${fetch_first_rows_only}", "FETCH FIRST @max_results ROWS ONLY");
                    }
                    else if (bMsSql)
                    {
                        iDbCmd.CommandText = iDbCmd.CommandText.Replace("${sql_top}", "TOP (@max_results)");
                    }

                    // max_results carries no nesting prefix, so the name is the same at every
                    // level of subqueries.
                    iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + "max_results",
                    ParameterType.Int, 4, pParams.MaxResults);
                }
                else if (bOracle)
                {
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${oracle_first_rows_hint}", "");
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${fetch_first_rows_only}", "");
                }
                else if (bPgSql)
                {
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${fetch_first_rows_only}", "");
                }
                else if (bMsSql)
                {
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${sql_top}", "");
                }
            }

            // Stufe 2: Hauptquery und Subqueries

            // Stufe 2.1: Parameter für alle Constraint-Prädikate

            List<Tuple<FindConstraint, string, QueryParameterMap.Entry>> constrParams = new List<Tuple<FindConstraint, string, QueryParameterMap.Entry>>();

            // The first pass resolves the compiled entry of every value-bearing constraint, so a
            // missing entry fails before any constraint value is bound. Between contributes two
            // tuples, for Parameter0Name and Parameter1Name. Other constraint types, such as
            // Symbol, In and IsExcludedFromSet, bind nothing here.
            foreach (FindConstraint constr in pQuerySpec.Constraints)
            {
                if (constr.ConstraintType == FindConstraintType.Equal ||
                    constr.ConstraintType == FindConstraintType.NotEqual ||
                    constr.ConstraintType == FindConstraintType.Like ||
                    constr.ConstraintType == FindConstraintType.TypeOf ||
                    constr.ConstraintType == FindConstraintType.Greater ||
                    constr.ConstraintType == FindConstraintType.GreaterOrEqual ||
                    constr.ConstraintType == FindConstraintType.Less ||
                    constr.ConstraintType == FindConstraintType.LessOrEqual ||
                    constr.ConstraintType == FindConstraintType.InSet ||
                    constr.ConstraintType == FindConstraintType.Between)
                {
                    string paramName = constr.Parameter0Name;

                    QueryParameterMap.Entry paramEntry;
                    if (!pCompiledQuery.Parameters.TryGetValue(paramName, out paramEntry))
                    {
                        ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                    }
                    constrParams.Add(Tuple.Create(constr, paramName, paramEntry));
                }

                if (constr.ConstraintType == FindConstraintType.Between)
                {
                    string paramName = constr.Parameter1Name;

                    QueryParameterMap.Entry paramEntry;
                    if (!pCompiledQuery.Parameters.TryGetValue(paramName, out paramEntry))
                    {
                        ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                    }
                    constrParams.Add(Tuple.Create(constr, paramName, paramEntry));
                }
            }

            // The second pass binds each resolved parameter. The SQL type is chosen from the
            // constraint's field type and, for Attribute fields, from the compiled entry's
            // BaseValueType.
            foreach (Tuple<FindConstraint, string, QueryParameterMap.Entry> tuple in constrParams)
            {
                string paramName1 = tuple.Item2;
                FindConstraint constr = tuple.Item1;
                QueryParameterMap.Entry paramEntry = tuple.Item3;

                // The first value with a matching name is used, and names compare
                // case-sensitively.
                FindConstraintValue constrValue = pParams.ConstraintValues.Find(delegate (FindConstraintValue x) {
                    return x.Name == paramName1;
                });

                if (constrValue == null)
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName1 + "] found.");
                }

                object paramValue = constrValue.Value;

                // ID-like fields are bound as 4-byte integers, or as an integer set for InSet. The
                // QueryImplUtils helpers convert the supplied object and name Parameter0Name in
                // their messages, even for the upper bound of a Between.
                if ((constr.FieldType == FindFieldType.FolderParentId) ||
                    (constr.FieldType == FindFieldType.Id) ||
                    (constr.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId) ||
                    (constr.FieldType == FindFieldType.FileContentId) ||
                    (constr.FieldType == FindFieldType.FileContentVaultId) ||
                    (constr.FieldType == FindFieldType.ObjectQualifiedPartyId) ||
                    (constr.FieldType == FindFieldType.FolderId) ||
                    (constr.FieldType == FindFieldType.TypeId))
                {
                    if (constr.ConstraintType == FindConstraintType.InSet)
                    {
                        int[] ints = QueryImplUtils.GetIdArrayParameter("FindQuery", pQuerySpec.Name, constr.Parameter0Name, paramValue, true);

                        iCmdFactory.AddInputSetParameter(pQuerySpec.Name, iDbCmd, paramEntry.ParameterName, ints);
                    }
                    else
                    {
                        int iValue = QueryImplUtils.GetIdParameter("FindQuery", pQuerySpec.Name, constr.Parameter0Name, paramValue);

                        iCmdFactory.AddInputParameter(iDbCmd,
                            paramEntry.ParameterName,
                            ParameterType.Int, 4, iValue);
                    }
                }
                else if ((constr.FieldType == FindFieldType.Key) ||
                         (constr.FieldType == FindFieldType.FolderName) ||
                         (constr.FieldType == FindFieldType.Name) ||
                         (constr.FieldType == FindFieldType.FileName) ||
                         (constr.FieldType == FindFieldType.CreatedBy) ||
                         (constr.FieldType == FindFieldType.ChangedBy) ||
                         (constr.FieldType == FindFieldType.LockedBy) ||
                         (constr.FieldType == FindFieldType.TypeName) ||
                         (constr.FieldType == FindFieldType.TypeDisplayName) ||
                         (constr.FieldType == FindFieldType.Description) ||
                         (constr.FieldType == FindFieldType.FileUuid) ||
                         (constr.FieldType == FindFieldType.FileContentHash) ||
                         ((constr.FieldType == FindFieldType.Attribute) && (
                            (paramEntry.BaseValueType == AttrValueType.String) ||
                            (paramEntry.BaseValueType == AttrValueType.Enum))))
                {
                    // Text-like fields and String or Enum attributes. InSet values become a string
                    // set whose element type comes from QueryImplUtils.GetParameterType.
                    if (constr.ConstraintType == FindConstraintType.InSet)
                    {
                        string[] paramVals = QueryImplUtils.GetStringArrayParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue, true);

                        ParameterType paramType = QueryImplUtils.GetParameterType(constr, paramEntry.BaseValueType);
                        bool useArrayWrapper = false; // FindConstraint carries no case flag

                        iCmdFactory.AddInputSetParameter(pQuerySpec.Name, iDbCmd, paramEntry.ParameterName,
                            paramType, useArrayWrapper, paramVals);
                    }
                    else
                    {
                        // A single string value is bound with its own length as the parameter
                        // size; for Like, that length is taken after the value has been converted.
                        string strVal = QueryImplUtils.GetStringParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                        // Like values pass through the command factory, which produces the
                        // dialect's pattern form before binding.
                        if (constr.ConstraintType == FindConstraintType.Like)
                        {
                            // prepare for STRING_PATTERN like match
                            strVal = iCmdFactory.BuildLikeParameterValue(strVal);
                        }

                        iCmdFactory.AddInputParameter(iDbCmd,
                            paramEntry.ParameterName,
                            ParameterType.String, strVal.Length, strVal);
                    }
                }
                else if ((constr.FieldType == FindFieldType.Attribute) && (paramEntry.BaseValueType == AttrValueType.Integer))
                {
                    // Integer attributes are widened to a 64-bit long and bound with size 8.
                    long iValue = QueryImplUtils.GetLongParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if ((constr.FieldType == FindFieldType.FileVersion) ||
                         (constr.FieldType == FindFieldType.FileContentSize) ||
                         (constr.FieldType == FindFieldType.PositionFrom) ||
                         (constr.FieldType == FindFieldType.PositionTo) ||
                         ((constr.FieldType == FindFieldType.Attribute) && (paramEntry.BaseValueType == AttrValueType.Bool)))
                {
                    // Bool attributes are converted by GetBoolParameter and bound as a long, like
                    // the numeric file and position fields, so the column type on the database
                    // side is numeric.
                    long iValue = paramEntry.BaseValueType == AttrValueType.Bool ? QueryImplUtils.GetBoolParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue)
                        : QueryImplUtils.GetLongParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if ((constr.FieldType == FindFieldType.Attribute) && (paramEntry.BaseValueType == AttrValueType.Real))
                {
                    // Real attributes are bound as 8-byte doubles.
                    double dValue = QueryImplUtils.GetRealParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Double, 8, dValue);
                }
                else if ((constr.FieldType == FindFieldType.CreatedOn) ||
                         (constr.FieldType == FindFieldType.ChangedOn) ||
                         (constr.FieldType == FindFieldType.LockedOn) ||
                         ((constr.FieldType == FindFieldType.Attribute) && (paramEntry.BaseValueType == AttrValueType.DateTime)))
                {
                    // Date fields and DateTime attributes are bound as timestamps. On SQL Server
                    // any value earlier than SqlDateTime.MinValue is raised to that bound, so for
                    // example DateTime.MinValue is still a valid datetime parameter there.
                    DateTime dtVal = QueryImplUtils.GetDateTimeParameter("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    // Workaround for MsSQL date field range
                    if (bMsSql && (dtVal < SqlDateTime.MinValue))
                        dtVal = SqlDateTime.MinValue.Value;

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Timestamp, 8, dtVal);
                }
                else
                {
                    // A field type not matched above, or an Attribute with some other value type,
                    // ends binding with a runtime error.
                    ExceptionHelper.ThrowRuntimeError1001(null, "Invalid FindConstraint.FieldType.");
                }
            }

            // Stufe 2.2: Parameter für alle QueryParameters

            foreach (FindSqlParameter sParam in pQuerySpec.SqlParameters)
            {
                // SQL parameters need both a compiled entry and a value of the same name in
                // ConstraintValues. Their type depends only on the entry's BaseValueType, with the
                // same mappings as for attribute constraints.
                string paramName = sParam.Name;

                QueryParameterMap.Entry paramEntry;
                if (!pCompiledQuery.Parameters.TryGetValue(paramName, out paramEntry))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                }

                FindConstraintValue constrValue = pParams.ConstraintValues.Find(delegate (FindConstraintValue x) {
                    return x.Name == paramName;
                });

                if (constrValue == null)
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                }

                object paramValue = constrValue.Value;

                if ((paramEntry.BaseValueType == AttrValueType.String) ||
                    (paramEntry.BaseValueType == AttrValueType.Enum))
                {
                    // String and Enum values are bound with their length as size; no Like
                    // conversion applies here.
                    string strVal = QueryImplUtils.GetStringParameter("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.String, strVal.Length, strVal);
                }
                else if (paramEntry.BaseValueType == AttrValueType.Integer)
                {
                    long iValue = QueryImplUtils.GetLongParameter("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.Bool)
                {
                    // Booleans are bound as a long here as well, matching the attribute constraint
                    // case.
                    long iValue = QueryImplUtils.GetBoolParameter("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.Real)
                {
                    double dValue = QueryImplUtils.GetRealParameter("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Double, 8, dValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.DateTime)
                {
                    // Same SQL Server clamp as for constraint dates.
                    DateTime dtVal = QueryImplUtils.GetDateTimeParameter("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    // Workaround for MsSQL date field range
                    if (bMsSql && (dtVal < SqlDateTime.MinValue))
                        dtVal = SqlDateTime.MinValue.Value;

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Timestamp, 8, dtVal);
                }
                else
                {
                    ExceptionHelper.ThrowRuntimeError1001(null, "Invalid sParamEntry.BaseValueType.");
                }
            }

            // Stufe 2.3: Paging-Parameter

            if (pQuerySpec.IsPaged && !pQuerySpec.IsCount)
            {
                // For a paged result query, MaxResults is the page size, and checkQuerySpec has
                // required it to be greater than zero. Oracle also gets the first-rows hint sized
                // to one page. pg_offset and pg_rows carry no nesting prefix.
                if (bOracle)
                {
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${oracle_first_rows_hint}",
                        "/*+ FIRST_ROWS(" + pParams.MaxResults.ToString() + ") */");
                }

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + "pg_offset",
                    ParameterType.Int, 4, pParams.PagingOffset);

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + "pg_rows",
                    ParameterType.Int, 4, pParams.MaxResults);
            }

            // Stufe 2.4: Subqueries

            if (bOracle && iDbCmd.CommandText.StartsWith("DECLARE", StringComparison.OrdinalIgnoreCase))
            {
                // An Oracle command written as a PL/SQL block returns its rows through an output
                // cursor parameter, which is added before the subquery parameters.
                iCmdFactory.AddOutputCursorParameter(iDbCmd, ":io_cursor");
            }

            // The index counts only constraints that carry a subquery, so the second subquery gets
            // "1_" even if other constraints lie between them. Nested prefixes accumulate, for
            // example "0_1_".
            int iSubqueryIndex = 0;
            foreach (FindConstraint constr in pQuerySpec.Constraints)
            {
                if (constr.Subquery != null)
                {
                    string subqName = QueryImplUtils.GetName(constr.Subquery);
                    ((IQueryParametersImpl)SubqueryParameters[subqName]).SetParameterValues(
                        iDatabase, iDbCmd, iCmdFactory, (IQuerySpecificationImpl)constr.Subquery, iPrefix + iSubqueryIndex.ToString() + "_", pCompiledQuery);
                    iSubqueryIndex++;
                }
            }
        }

        /// <summary>
        /// Checks that every value needed by the specification is present before anything is bound.
        /// Dynamic types need ObjTypeId, checks need UserName, folder ranges need FolderId, paged
        /// results need a positive MaxResults, and each constraint except Symbol, In and
        /// IsExcludedFromSet needs its named values.
        /// </summary>
        private void checkQuerySpec(FindQuerySpecification iQuerySpec)
        {
            if (String.IsNullOrEmpty(iQuerySpec.ObjTypeName) && String.IsNullOrEmpty(this.ObjTypeId))
            {
                ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "ObjTypeId parameter must not be empty while FindQuerySpecification.ObjTypeName is not set (dynamic type).");
            }

            if (iQuerySpec.CheckAuthorization || iQuerySpec.CheckQualifications.Count > 0)
            {
                if (String.IsNullOrEmpty(this.UserName))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "UserName parameter must not be empty while CheckAuthorization or CheckQualifications is enabled.");
                }
            }

            if (iQuerySpec.Range == FindRange.Folder ||
                iQuerySpec.Range == FindRange.ChildFolders ||
                iQuerySpec.Range == FindRange.FolderTree)
            {
                if (String.IsNullOrEmpty(this.FolderId))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "FolderId parameter must not be empty while Range = " + iQuerySpec.Range.ToString() + ".");
                }
            }

            // Count queries are exempt because paging parameters are bound only when IsCount is
            // false.
            if (iQuerySpec.IsPaged && !iQuerySpec.IsCount)
            {
                if (this.MaxResults <= 0)
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "MaxResults parameter must be greater than zero while Paging is enabled.");
                }
            }

            foreach (FindConstraint Constr in iQuerySpec.Constraints)
            {
                if (Constr.ConstraintType != FindConstraintType.Symbol && 
                    Constr.ConstraintType != FindConstraintType.In &&
                    Constr.ConstraintType != FindConstraintType.IsExcludedFromSet)
                {
                    // Between needs both bound values; every other value-bearing constraint needs
                    // only Parameter0Name. A missing value fails here rather than at binding,
                    // where the message is less specific.
                    if (Constr.ConstraintType == FindConstraintType.Between)
                    {
                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter0Name;
                        }) == null)
                        {
                            ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter0Name + "]: value is missing.");
                        }

                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter1Name;
                        }) == null)
                        {
                            ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter1Name + "]: value is missing.");
                        }
                    }
                    else
                    {
                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter0Name;
                        }) == null)
                        {
                            ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter0Name + "]: value is missing.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the constraint that uses iParamName as either parameter name. The loop does not
        /// stop early, so when several constraints match, the last one in specification order is
        /// returned. No match raises a database error naming the parameter.
        /// </summary>
        internal static FindConstraint GetConstraintFromParamName(FindQuerySpecification iQuerySpec, string iParamName)
        {
            FindConstraint constraint = null;

            // find constraint in query spec and check if valid
            foreach (FindConstraint Constr in iQuerySpec.Constraints)
            {
                if (Constr.Parameter0Name == iParamName || Constr.Parameter1Name == iParamName)
                {
                    constraint = Constr;
                }
            }

            if (constraint == null)
            {
                ExceptionHelper.ThrowDatabaseError4701(null, iQuerySpec.Name, "Constraint parameter name [" + iParamName + "] not found in specification.");
            }

            return constraint;
        }
        #endregion
    }
}
