using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Schema;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Binds the runtime values of a find query to a prepared command. The same instance also fills
    /// every nested sub-search, using the parameter set kept for it under the sub-search name.
    /// </summary>
    class FindQueryParametersImpl : FindQueryParameters, IQueryParametersImpl, IQueryParameters
    {
        private static readonly ILogger sLog = LogFactory.CreateLogger("ic.db.qy");

        #region Vtable: IQueryParameters

        /// <summary>
        /// Writes one line per parameter, then recurses into each sub-search with one more indent
        /// level, four spaces per level.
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

            // The constraint values are cast to List; a different collection type would throw
            // here.
            foreach (FindConstraintValue ConstValue in (List<FindConstraintValue>)this.ConstraintValues)
            {
                rDumpBuf.AppendLine(IndentString(iIndent) + "ConstraintValue [" + ConstValue.Name + "] = [" + Common.ExceptionString(ConstValue.Value) + "]");
            }

            foreach (FindConstraint Constr in ((FindQuerySpecification)iSpec).Constraints)
            {
                if (Common.IsConstraintForSubquery(Constr))
                {
                    string subqName = Common.GetSubqueryName(Constr.Subquery);
                    rDumpBuf.AppendLine(IndentString(iIndent) + "Subquery = [" + subqName + "]");
                    rDumpBuf.AppendLine(IndentString(iIndent) + "{");
                    ((IQueryParametersImpl)SubqueryParameters[subqName]).Dump(rDumpBuf, Constr.Subquery, iIndent+1);
                    rDumpBuf.AppendLine(IndentString(iIndent) + "}");
                }
            }
        }

        internal static string IndentString(int iIndent)
        {
            // An indent of 2 gives 8 spaces.
            return "".PadLeft(4 * iIndent);
        }

        public void SetParameterValues(IDatabaseRepository iDatabase, IDbCommand iDbCmd, ICommandFactory iCmdFactory,
                                       IQuerySpecificationImpl iQuerySpec, string iPrefix, FindCompiledQuery iCompiledQuery)
        {
            FindCompiledQuery pCompiledQuery = iCompiledQuery;
            FindQuerySpecificationImpl pQuerySpec = (FindQuerySpecificationImpl)iQuerySpec;
            string pPre  = iPrefix;
            FindQueryParameters pParams = this;
            bool bOracle = false, bPgSql = false, bMsSql = false;
            string pParamPrefix = null;
            // The placeholder prefix depends on the database family: ":" for Oracle and "@" for
            // PostgreSQL and SQL Server. Any other family is rejected before anything is bound.
            if (iDatabase.Database.DatabaseFamily == DatabaseFamily.Oracle)
            {
                bOracle = true; pParamPrefix = ":";
            }
            else if (iDatabase.Database.DatabaseFamily == DatabaseFamily.PostgreSql)
            {
                bPgSql = true; pParamPrefix = "@";
            }
            else if (iDatabase.Database.DatabaseFamily == DatabaseFamily.MsSql)
            {
                bMsSql = true; pParamPrefix = "@";
            }
            else
                ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "Database implementation not supported by FindQuery.");

            // Konsistenzcheck der Query-Spezifikation

            checkQuerySpec(pQuerySpec);

            // Stufe 1: Parameter

            int iUserId = -1;

            // The user is looked up whenever authorization or qualification checks are configured,
            // even with SkipAuthCheck set. The lookup therefore still requires a known user name.
            if (pQuerySpec.CheckAuthorization || pQuerySpec.CheckQualifications.Count > 0)
            {
                // checkQuerySpec has already rejected an empty UserName in this case. The lookup
                // itself may still fail for a name that does not exist.
                IParty userParty = iDatabase.GetPartyByName(this.UserName);
                if (!IdHelper.ConvertIdToInt32(userParty.Id, out iUserId))
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "User ID [" + userParty.Id + "] is not valid.");
                }
            }

            // The object type id is bound only when the specification leaves the type open. A
            // fixed ObjTypeName needs no parameter.
            if (String.IsNullOrEmpty(pQuerySpec.ObjTypeName))
            {
                int iObjTypeId;
                if (!IdHelper.ConvertIdToInt32(pParams.ObjTypeId, out iObjTypeId))
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindQuery parameter error: ObjType ID is not valid.");
                }

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + pPre + "objtypeid",
                    ParameterType.Int, 4, iObjTypeId);
            }

            if ((pQuerySpec.Range == FindRange.ObjectOnly) ||
                (pQuerySpec.Range == FindRange.FolderContent) ||
                (pQuerySpec.Range == FindRange.FolderTree))
            {
                int iFolderId;
                if (!IdHelper.ConvertIdToInt32(pParams.FolderId, out iFolderId))
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindQuery parameter error: Folder ID is not valid.");
                }

                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + pPre + "folderid",
                    ParameterType.Int, 4, iFolderId);
            }

            if (pQuerySpec.Range == FindRange.FolderTree)
            {
                // On SQL Server the folder tree level is bound without the sub-search prefix, so
                // every nesting level shares one max_level parameter. Elsewhere each level gets
                // its own prefixed name, for example "0_max_level" for the first sub-search.
                string subcheckPre = bMsSql ? "" : pPre;
                iCmdFactory.AddInputParameter(iDbCmd,
                    pParamPrefix + subcheckPre + "max_level",
                    ParameterType.Int, 4, pParams.MaxFolderLevel);
            }

            // SkipAuthCheck only suppresses binding the user and level parameters. The command
            // text is left unchanged.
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

            // The row limit only applies to plain, unpaged result lists. Count queries keep their
            // placeholders unchanged, and paged queries fill them further down.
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

                    // The max_results name carries no prefix, so it is the same parameter for the
                    // main query and every sub-search. A nested call with a positive limit adds a
                    // second parameter under the same name.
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

            List<Tuple<FindConstraint, string, FindCompiledQuery.ParamEntry>> constrParams = new List<Tuple<FindConstraint, string, FindCompiledQuery.ParamEntry>>();

            foreach (FindConstraint constr in pQuerySpec.Constraints)
            {
                if (constr.ConstraintType == FindConstraintType.Equal ||
                    constr.ConstraintType == FindConstraintType.NotEqual ||
                    constr.ConstraintType == FindConstraintType.Like ||
                    constr.ConstraintType == FindConstraintType.NotLike ||
                    constr.ConstraintType == FindConstraintType.Greater ||
                    constr.ConstraintType == FindConstraintType.GreaterEqual ||
                    constr.ConstraintType == FindConstraintType.Less ||
                    constr.ConstraintType == FindConstraintType.LessEqual ||
                    constr.ConstraintType == FindConstraintType.In ||
                    constr.ConstraintType == FindConstraintType.Between)
                {
                    string paramName = constr.Parameter0Name;

                    FindCompiledQuery.ParamEntry paramEntry;
                    if (!pCompiledQuery.DBParameters.TryGetValue(paramName, out paramEntry))
                    {
                        ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                    }
                    constrParams.Add(Tuple.Create(constr, paramName, paramEntry));
                }

                // Between is also in the list above, so it adds two entries: one for the lower
                // bound (Parameter0Name) and one for the upper bound (Parameter1Name).
                if (constr.ConstraintType == FindConstraintType.Between)
                {
                    string paramName = constr.Parameter1Name;

                    FindCompiledQuery.ParamEntry paramEntry;
                    if (!pCompiledQuery.DBParameters.TryGetValue(paramName, out paramEntry))
                    {
                        ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                    }
                    constrParams.Add(Tuple.Create(constr, paramName, paramEntry));
                }
            }

            // The values are bound in a second pass. Every constraint must first resolve to a
            // compiled parameter, so a missing one fails before any constraint value is added to
            // the command.
            foreach (Tuple<FindConstraint, string, FindCompiledQuery.ParamEntry> tuple in constrParams)
            {
                string paramName1 = tuple.Item2;
                FindConstraint constr = tuple.Item1;
                FindCompiledQuery.ParamEntry paramEntry = tuple.Item3;

                // Values are matched by name with a linear search. If the same name appears more
                // than once, only the first value in the list is used.
                FindConstraintValue constrValue = ((List<FindConstraintValue>)pParams.ConstraintValues).Find(delegate (FindConstraintValue x) {
                    return x.Name == paramName1;
                });

                if (constrValue == null)
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName1 + "] found.");
                }

                object paramValue = constrValue.Value;

                if ((constr.FieldType == FindFieldType.Integer) ||
                    (constr.FieldType == FindFieldType.ObjectId) ||
                    (constr.FieldType == FindFieldType.UserId) ||
                    (constr.FieldType == FindFieldType.RevNumber) ||
                    (constr.FieldType == FindFieldType.WfStateId) ||
                    (constr.FieldType == FindFieldType.VersionId) ||
                    (constr.FieldType == FindFieldType.FolderId) ||
                    (constr.FieldType == FindFieldType.ObjectTypeId))
                {
                    // For integer-like fields, an In constraint binds the whole value set as one
                    // set parameter. Every other comparison binds a single 32-bit integer.
                    if (constr.ConstraintType == FindConstraintType.In)
                    {
                        // Integer In sets are always read from the Parameter0Name value, even
                        // though the lookup above used paramName1.
                        int[] ints = Common.ToInt32Set("FindQuery", pQuerySpec.Name, constr.Parameter0Name, paramValue, true);

                        iCmdFactory.AddInputSetParameter(pQuerySpec.Name, iDbCmd, paramEntry.ParameterName, ints);
                    }
                    else
                    {
                        int iValue = Common.ToInt32("FindQuery", pQuerySpec.Name, constr.Parameter0Name, paramValue);

                        iCmdFactory.AddInputParameter(iDbCmd,
                            paramEntry.ParameterName,
                            ParameterType.Int, 4, iValue);
                    }
                }
                else if ((constr.FieldType == FindFieldType.ClassificationCode) ||
                         (constr.FieldType == FindFieldType.FolderName) ||
                         (constr.FieldType == FindFieldType.ObjectName) ||
                         (constr.FieldType == FindFieldType.RevComments) ||
                         (constr.FieldType == FindFieldType.UserName) ||
                         (constr.FieldType == FindFieldType.WfStateName) ||
                         (constr.FieldType == FindFieldType.VersionName) ||
                         (constr.FieldType == FindFieldType.ObjectTypeName) ||
                         (constr.FieldType == FindFieldType.FolderPath) ||
                         (constr.FieldType == FindFieldType.ObjectDescription) ||
                         (constr.FieldType == FindFieldType.VersionDescription) ||
                         (constr.FieldType == FindFieldType.LifecycleStateName) ||
                         ((constr.FieldType == FindFieldType.AttributeValue) && (
                            (paramEntry.BaseValueType == AttrValueType.IceString) ||
                            (paramEntry.BaseValueType == AttrValueType.IceInternational))))
                {
                    if (constr.ConstraintType == FindConstraintType.In)
                    {
                        string[] paramVals = Common.ToStringSet("FindQuery", pQuerySpec.Name, paramName1, paramValue, true);

                        // String In sets take their parameter type and array wrapping from the
                        // constraint, so that the command factory can bind them as one collection.
                        ParameterType paramType = Common.GetParameterType(constr, paramEntry.BaseValueType);
                        bool useArrayWrapper = Common.UseArrayWrapper(constr);

                        iCmdFactory.AddInputSetParameter(pQuerySpec.Name, iDbCmd, paramEntry.ParameterName,
                            paramType, useArrayWrapper, paramVals);
                    }
                    else
                    {
                        string strVal = Common.ToString("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                        if (constr.ConstraintType == FindConstraintType.Like)
                        {
                            // prepare for STRING_PATTERN like match
                            strVal = iCmdFactory.BuildLikeParameterValue(strVal);
                        }

                        // The declared size equals the actual string length, so an empty string is
                        // bound with size 0.
                        iCmdFactory.AddInputParameter(iDbCmd,
                            paramEntry.ParameterName,
                            ParameterType.String, strVal.Length, strVal);
                    }
                }
                else if ((constr.FieldType == FindFieldType.AttributeValue) && (paramEntry.BaseValueType == AttrValueType.IceInt))
                {
                    long iValue = Common.ToInt64("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if ((constr.FieldType == FindFieldType.CreationAuthorID) ||
                         (constr.FieldType == FindFieldType.ModifyAuthorID) ||
                         (constr.FieldType == FindFieldType.ObjectCreatorId) ||
                         (constr.FieldType == FindFieldType.ObjectVersionCreatorId) ||
                         ((constr.FieldType == FindFieldType.AttributeValue) && (paramEntry.BaseValueType == AttrValueType.InternalRef)))
                {
                    long iValue = Common.ToReferenceId("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if ((constr.FieldType == FindFieldType.AttributeValue) && (paramEntry.BaseValueType == AttrValueType.IceFloat))
                {
                    double dValue = Common.ToDouble("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Double, 8, dValue);
                }
                else if ((constr.FieldType == FindFieldType.CreationTimestamp) ||
                         (constr.FieldType == FindFieldType.ModifyTimestamp) ||
                         (constr.FieldType == FindFieldType.LifecycleTimestamp) ||
                         ((constr.FieldType == FindFieldType.AttributeValue) && (paramEntry.BaseValueType == AttrValueType.IceDateTime)))
                {
                    DateTime dtVal = Common.ToDateTime("FindQuery", pQuerySpec.Name, paramName1, paramValue);

                    // Workaround for MsSQL date field range
                    if (bMsSql && (dtVal < SqlDateTime.MinValue))
                        dtVal = SqlDateTime.MinValue.Value;

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.DateTime, 8, dtVal);
                }
                else
                {
                    // Field types not listed above stop the whole binding. This includes attribute
                    // values whose base type is not covered.
                    ExceptionHelper.LogAndThrow(null, "Invalid FindConstraint.FieldType.");
                }
            }

            // Stufe 2.2: Parameter für alle QueryParameters

            foreach (FindSqlParameter sParam in pQuerySpec.SqlParameters)
            {
                string paramName = sParam.Name;

                FindCompiledQuery.ParamEntry paramEntry;
                if (!pCompiledQuery.DBParameters.TryGetValue(paramName, out paramEntry))
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                }

                FindConstraintValue constrValue = ((List<FindConstraintValue>)pParams.ConstraintValues).Find(delegate (FindConstraintValue x) {
                    return x.Name == paramName;
                });

                if (constrValue == null)
                {
                    ExceptionHelper.LogAndThrowException(null, pQuerySpec.Name, "FindCompiledQuery.Execute(...): no parameter with name [" + paramName + "] found.");
                }

                object paramValue = constrValue.Value;

                if ((paramEntry.BaseValueType == AttrValueType.IceString) ||
                    (paramEntry.BaseValueType == AttrValueType.IceInternational))
                {
                    string strVal = Common.ToString("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.String, strVal.Length, strVal);
                }
                else if (paramEntry.BaseValueType == AttrValueType.IceInt)
                {
                    long iValue = Common.ToInt64("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.InternalRef)
                {
                    long iValue = Common.ToReferenceId("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Long, 8, iValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.IceFloat)
                {
                    double dValue = Common.ToDouble("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.Double, 8, dValue);
                }
                else if (paramEntry.BaseValueType == AttrValueType.IceDateTime)
                {
                    DateTime dtVal = Common.ToDateTime("FindQuery", pQuerySpec.Name, paramName, paramValue);

                    // Workaround for MsSQL date field range
                    if (bMsSql && (dtVal < SqlDateTime.MinValue))
                        dtVal = SqlDateTime.MinValue.Value;

                    iCmdFactory.AddInputParameter(iDbCmd,
                        paramEntry.ParameterName,
                        ParameterType.DateTime, 8, dtVal);
                }
                else
                {
                    ExceptionHelper.LogAndThrow(null, "Invalid sParamEntry.BaseValueType.");
                }
            }

            // Stufe 2.3: Paging-Parameter

            if (pQuerySpec.IsPaged && !pQuerySpec.IsCount)
            {
                if (bOracle)
                {
                    iDbCmd.CommandText = iDbCmd.CommandText.Replace("${oracle_first_rows_hint}",
                        "/*+ FIRST_ROWS(" + pParams.MaxResults.ToString() + ") */");
                }

                // pg_offset and pg_rows are bound without the sub-search prefix, so every nesting
                // level refers to the same two parameters.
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
                iCmdFactory.AddOutputCursorParameter(iDbCmd, ":io_cursor");
            }

            // The index counts only constraints that have a sub-search. With prefix "" the second
            // sub-search receives "1_", and its own first sub-search receives "1_0_". This must
            // match the names used when the query was compiled.
            int iSubqueryIndex = 0;
            foreach (FindConstraint constr in pQuerySpec.Constraints)
            {
                if (constr.Subquery != null)
                {
                    string subqName = Common.GetSubqueryName(constr.Subquery);
                    ((IQueryParametersImpl)SubqueryParameters[subqName]).SetParameterValues(
                        iDatabase, iDbCmd, iCmdFactory, (IQuerySpecificationImpl)constr.Subquery, iPrefix + iSubqueryIndex.ToString() + "_", pCompiledQuery);
                    iSubqueryIndex++;
                }
            }
        }

        /// <summary>
        /// Checks, before anything is bound, that every input the specification requires is
        /// present. IsNull, True and False constraints need no value, and Between needs two.
        /// </summary>
        private void checkQuerySpec(FindQuerySpecification iQuerySpec)
        {
            if (String.IsNullOrEmpty(iQuerySpec.ObjTypeName) && String.IsNullOrEmpty(this.ObjTypeId))
            {
                ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "ObjTypeId parameter must not be empty while FindQuerySpecification.ObjTypeName is not set (dynamic type).");
            }

            if (iQuerySpec.CheckAuthorization || iQuerySpec.CheckQualifications.Count > 0)
            {
                if (String.IsNullOrEmpty(this.UserName))
                {
                    ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "UserName parameter must not be empty while CheckAuthorization or CheckQualifications is enabled.");
                }
            }

            if (iQuerySpec.Range == FindRange.ObjectOnly ||
                iQuerySpec.Range == FindRange.FolderContent ||
                iQuerySpec.Range == FindRange.FolderTree)
            {
                if (String.IsNullOrEmpty(this.FolderId))
                {
                    ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "FolderId parameter must not be empty while Range = " + iQuerySpec.Range.ToString() + ".");
                }
            }

            if (iQuerySpec.IsPaged && !iQuerySpec.IsCount)
            {
                if (this.MaxResults <= 0)
                {
                    ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "MaxResults parameter must be greater than zero while Paging is enabled.");
                }
            }

            foreach (FindConstraint Constr in iQuerySpec.Constraints)
            {
                if (Constr.ConstraintType != FindConstraintType.IsNull && 
                    Constr.ConstraintType != FindConstraintType.True &&
                    Constr.ConstraintType != FindConstraintType.False)
                {
                    if (Constr.ConstraintType == FindConstraintType.Between)
                    {
                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter0Name;
                        }) == null)
                        {
                            ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter0Name + "]: value is missing.");
                        }

                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter1Name;
                        }) == null)
                        {
                            ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter1Name + "]: value is missing.");
                        }
                    }
                    else
                    {
                        if (((List<FindConstraintValue>)this.ConstraintValues).Find(delegate (FindConstraintValue x) {
                            return x.Name == Constr.Parameter0Name;
                        }) == null)
                        {
                            ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "Constraint parameter [Name=" + Constr.Parameter0Name + "]: value is missing.");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// If several constraints use the same parameter name, the last match in the constraint
        /// list is the one returned.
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
                ExceptionHelper.LogAndThrowException(null, iQuerySpec.Name, "Constraint parameter name [" + iParamName + "] not found in specification.");
            }

            return constraint;
        }
        #endregion
    }
}
