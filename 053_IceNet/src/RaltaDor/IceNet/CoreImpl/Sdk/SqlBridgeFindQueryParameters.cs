/*
 * Binds the runtime values of a SqlBridge find query onto a database command and writes them to a
 * diagnostic trace. InitCommand takes the specification, which must be the SDK
 * SqlBridgeFindQuerySpecification, and the compiled parameter map, then branches on the database
 * family. For Oracle and SQL Server it adds an optional row-limit parameter, one typed parameter
 * per constraint value, and, for paged non-count queries, lower and upper row bounds. Any other
 * family raises a database error. GetSqlBridgeFindConstraint maps a parameter name back to the
 * constraint that declares it, and that constraint decides how the value is converted.
 */
using System;
using System.Text;
using System.Data;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

/// <summary>
/// Internal contract that adds trace output and command binding to the query parameters;
/// SqlBridgeFindQuerySpecification.GetParameters hands out the implementing class below.
/// </summary>
internal interface ISqlBridgeFindQueryParameters : IQueryParameters
{
    void Trace(StringBuilder pDiag, IQuerySpecification pQuerySpecification, int pTraceLevel);
    void InitCommand(IDatabaseRepository pRepository, IDbCommand pCommand, ICommandFactory pCommandFactory, IQuerySpecificationImpl pQuerySpecificationImpl, string pCmdText, QueryParameterMap pCompiledSqlBridgeFindQuery);
}

/// <summary>
/// Extends the core parameters class, whose MaxResults, PagingOffset and ConstraintValues hold the
/// values that InitCommand binds.
/// </summary>
internal class SqlBridgeFindQueryParameters : global::RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeFindQueryParameters, ISqlBridgeFindQueryParameters, IQueryParameters
{
    /// <summary>
    /// Appends one line each for MaxResults and PagingOffset, then one line per constraint value in
    /// list order; pQuerySpecification and pTraceLevel are not read. A constraint value whose Value
    /// is null makes ToString throw a NullReferenceException.
    /// </summary>
    public void Trace(StringBuilder pDiag, IQuerySpecification pQuerySpecification, int pTraceLevel)
    {
        pDiag.AppendLine("MaxResults   = [" + MaxResults.ToString() + "]");
        pDiag.AppendLine("PagingOffset = [" + PagingOffset.ToString() + "]");

        foreach (SqlBridgeFindConstraintValue val in this.ConstraintValues)
        {
            pDiag.AppendLine("ConstraintValue [" + val.Name + "] = [" + val.Value.ToString() + "]");
        }
    }

    /// <summary>
    /// Appends parameters to pCommand in a fixed order: first the row limit, then the constraint
    /// values in ConstraintValues order, then the paging bounds. pCmdText is not read. The
    /// constraint's FieldType and the compiled entry's BaseValueType together pick the conversion
    /// and the ParameterType.
    /// </summary>
    public void InitCommand(IDatabaseRepository pRepository, IDbCommand pCommand, ICommandFactory pCommandFactory, IQuerySpecificationImpl pQuerySpecificationImpl, string pCmdText, QueryParameterMap pCompiledSqlBridgeFindQuery)
    {
        // The cast throws InvalidCastException unless the specification is the SDK class;
        // GetSqlBridgeFindConstraint later reads its Constraints.
        SqlBridgeFindQuerySpecification pSqlBridgeFindQuerySpecification = (SqlBridgeFindQuerySpecification)pQuerySpecificationImpl;
        // The same instance, typed as the core base class, so the property reads below go through
        // that type.
        global::RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeFindQueryParameters pSqlBridgeFindQueryParameters = this;

        // Oracle branch, where parameter names use a colon prefix. A row limit is bound only when
        // the query is neither paged nor a count, and a MaxResults of zero or less becomes 9999;
        // for example, 0 gives 9999 and 50 gives 50.
        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
            /* add parameters for the query */
            if (!pSqlBridgeFindQuerySpecification.IsPaged && !pSqlBridgeFindQuerySpecification.IsCount)
                pCommandFactory.AddInputParameter(pCommand, ":max_results", ParameterType.Int, 4, (pSqlBridgeFindQueryParameters.MaxResults > 0 ? pSqlBridgeFindQueryParameters.MaxResults : 9999));

            // Each constraint value is bound in list order. Its Name must appear both in the
            // compiled parameter map and in a constraint of the specification, otherwise database
            // error 4701 is raised.
            for (int i = 0; i < pSqlBridgeFindQueryParameters.ConstraintValues.Count; i++)
            {
                string parameterName = pSqlBridgeFindQueryParameters.ConstraintValues[i].Name;
                object parameterValue = pSqlBridgeFindQueryParameters.ConstraintValues[i].Value;

                // The compiled map entry supplies the parameter name that is bound and the
                // attribute base value type used to choose the branch below.
                if (!pCompiledSqlBridgeFindQuery.Parameters.TryGetValue(parameterName, out var otCpt))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pSqlBridgeFindQuerySpecification.Name, "SqlBridgeFindCompiledQuery.Execute(...): no parameter with name [" + parameterName + "] found.");
                }

                string parameterNameSql = ":" + (otCpt).ParameterName;
                // Finds the constraint whose Parameter0Name or Parameter1Name equals this name, so
                // a constraint that declares two parameter names is found through either one.
                SqlBridgeFindConstraint lConstraint = SqlBridgeFindQueryParameters.GetSqlBridgeFindConstraint(pSqlBridgeFindQuerySpecification, parameterName);

                // ID, name and description fields, as well as string-typed attributes, are all
                // bound as strings.
                if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjID ||
                    lConstraint.FieldType == SqlBridgeFindFieldType.ObjName ||
                    lConstraint.FieldType == SqlBridgeFindFieldType.ObjDescription ||
                    (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.String) ||
                    (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.String))
                {
                    // Converts the raw value to a string. Its length becomes the parameter size,
                    // so an empty string gets size 0.
                    string parameterValueString = QueryImplUtils.GetStringParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);

                    // For Like constraints, the command factory rewrites the value before binding,
                    // so the size reflects the rewritten string rather than the original.
                    if (lConstraint.ConstraintType == SqlBridgeFindConstraintType.Like)
                    {
                        parameterValueString = pCommandFactory.BuildLikeParameterValue(parameterValueString);
                    }

                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.String, parameterValueString.Length, parameterValueString);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Integer)
                {
                    // Integer attributes are bound as 8-byte longs.
                    long parameterValueInt = QueryImplUtils.GetLongParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Long, 8, parameterValueInt);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Bool)
                {
                    // Booleans are also bound as an 8-byte Long, using the numeric value returned
                    // by GetBoolParameter.
                    long parameterValueInt = QueryImplUtils.GetBoolParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Long, 8, parameterValueInt);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Real)
                {
                    // Real attributes are bound as 8-byte doubles.
                    double parameterValueFloat = QueryImplUtils.GetRealParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Double, 8, parameterValueFloat);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.DateTime)
                {
                    // DateTime attributes are bound as Timestamp with no range adjustment here,
                    // unlike in the SQL Server branch.
                    System.DateTime parameterValueDatetimeUtc = QueryImplUtils.GetDateTimeParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Timestamp, 8, parameterValueDatetimeUtc);
                }
                else
                {
                    // Reached for any other pairing, such as an attribute whose base value type is
                    // none of the five handled here.
                    ExceptionHelper.ThrowRuntimeError1001(null, "Invalid SqlBridgeFindConstraint.FieldType.");
                }
            }

            /* if paged, add the parameters to enclose the result set */
            if (pSqlBridgeFindQuerySpecification.IsPaged && !pSqlBridgeFindQuerySpecification.IsCount)
            {
                // Row bounds come from PagingOffset and MaxResults: with PagingOffset 20 and
                // MaxResults 10, the lower bound is 21 and the upper is 31. MaxResults is not
                // defaulted here, so 0 gives equal bounds of 21 and 21.
                pCommandFactory.AddInputParameter(pCommand, ":rownum_lower", ParameterType.Int, 4, pSqlBridgeFindQueryParameters.PagingOffset + 1);
                pCommandFactory.AddInputParameter(pCommand, ":rownum_upper", ParameterType.Int, 4, pSqlBridgeFindQueryParameters.PagingOffset + 1 + pSqlBridgeFindQueryParameters.MaxResults);
            }

        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
            /* add parameters for the query */
            if (!pSqlBridgeFindQuerySpecification.IsPaged && !pSqlBridgeFindQuerySpecification.IsCount)
                pCommandFactory.AddInputParameter(pCommand, "@max_results", ParameterType.Int, 4, (pSqlBridgeFindQueryParameters.MaxResults > 0 ? pSqlBridgeFindQueryParameters.MaxResults : 0));

            // The SQL Server branch mirrors the Oracle one with @-prefixed names, except that the
            // row limit falls back to 0 instead of 9999 when MaxResults is zero or less, and
            // DateTime values are raised to a minimum below.
            for (int i = 0; i < pSqlBridgeFindQueryParameters.ConstraintValues.Count; i++)
            {
                string parameterName = pSqlBridgeFindQueryParameters.ConstraintValues[i].Name;
                object parameterValue = pSqlBridgeFindQueryParameters.ConstraintValues[i].Value;

                // As in the Oracle branch, the name must exist in the compiled map, and the entry
                // provides the bound name and the base value type.
                if (!pCompiledSqlBridgeFindQuery.Parameters.TryGetValue(parameterName, out var otCpt))
                {
                    ExceptionHelper.ThrowDatabaseError4701(null, pSqlBridgeFindQuerySpecification.Name, "SqlBridgeFindCompiledQuery.Execute(...): no parameter with name [" + parameterName + "] found.");
                }

                string parameterNameSql = "@" + (otCpt).ParameterName;
                SqlBridgeFindConstraint lConstraint = SqlBridgeFindQueryParameters.GetSqlBridgeFindConstraint(pSqlBridgeFindQuerySpecification, parameterName);

                if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjID ||
                    lConstraint.FieldType == SqlBridgeFindFieldType.ObjName ||
                    lConstraint.FieldType == SqlBridgeFindFieldType.ObjDescription ||
                    (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.String) ||
                    (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.String))
                {
                    // Strings are converted and sized the same way as in the Oracle branch, with
                    // Like values rewritten first.
                    string parameterValueString = QueryImplUtils.GetStringParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);

                    if (lConstraint.ConstraintType == SqlBridgeFindConstraintType.Like)
                    {
                        parameterValueString = pCommandFactory.BuildLikeParameterValue(parameterValueString);
                    }

                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.String, parameterValueString.Length, parameterValueString);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Integer)
                {
                    long parameterValueInt = QueryImplUtils.GetLongParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Long, 8, parameterValueInt);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Bool)
                {
                    long parameterValueInt = QueryImplUtils.GetBoolParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Long, 8, parameterValueInt);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.Real)
                {
                    double parameterValueFloat = QueryImplUtils.GetRealParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);
                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Double, 8, parameterValueFloat);
                }
                else if (lConstraint.FieldType == SqlBridgeFindFieldType.ObjAttr && (otCpt).BaseValueType == AttrValueType.DateTime)
                {
                    // For example, DateTime.MinValue is bound as SqlDateTime.MinValue.Value, while
                    // later values pass through unchanged.
                    System.DateTime parameterValueDatetimeUtc = QueryImplUtils.GetDateTimeParameter("SqlBridgeFindQuery", pSqlBridgeFindQuerySpecification.Name, parameterName, parameterValue);

                    // values below SqlDateTime.MinValue are not supported by SQL Server
                    if (parameterValueDatetimeUtc < System.Data.SqlTypes.SqlDateTime.MinValue.Value)
                        parameterValueDatetimeUtc = System.Data.SqlTypes.SqlDateTime.MinValue.Value;

                    pCommandFactory.AddInputParameter(pCommand, (otCpt).ParameterName, ParameterType.Timestamp, 8, parameterValueDatetimeUtc);
                }
                else
                {
                    ExceptionHelper.ThrowRuntimeError1001(null, "Invalid SqlBridgeFindConstraint.FieldType.");
                }
            }

            /* if paged, add the parameters to enclose the result set */
            if (pSqlBridgeFindQuerySpecification.IsPaged && !pSqlBridgeFindQuerySpecification.IsCount)
            {
                // Same bound arithmetic as Oracle: an offset of 0 with MaxResults 25 gives bounds
                // of 1 and 26.
                pCommandFactory.AddInputParameter(pCommand, "@rownum_lower", ParameterType.Int, 4, pSqlBridgeFindQueryParameters.PagingOffset + 1);
                pCommandFactory.AddInputParameter(pCommand, "@rownum_upper", ParameterType.Int, 4, pSqlBridgeFindQueryParameters.PagingOffset + 1 + pSqlBridgeFindQueryParameters.MaxResults);
            }
        }
        else
        {
            // Any family other than Oracle and SQL Server adds no parameters and raises error
            // 4701.
            ExceptionHelper.ThrowDatabaseError4701(null, pSqlBridgeFindQuerySpecification.Name, "Database implementation not supported by SqlBridgeFindQuery.");
        }
    }

    /// <summary>
    /// Scans every constraint without stopping at a match, so when several constraints declare the
    /// same parameter name, the last one wins. No match raises error 4701.
    /// </summary>
    internal static SqlBridgeFindConstraint GetSqlBridgeFindConstraint(global::RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeFindQuerySpecification pSqlBridgeFindQuerySpecification, string pParameterName)
    {
        SqlBridgeFindConstraint? result = null;

        foreach (SqlBridgeFindConstraint constraint in pSqlBridgeFindQuerySpecification.Constraints)
        {
            if (constraint.Parameter0Name == pParameterName || constraint.Parameter1Name == pParameterName)
            {
                result = constraint;
            }
        }

        if (result == null)
        {
            ExceptionHelper.ThrowDatabaseError4701(null, pSqlBridgeFindQuerySpecification.Name, "Constraint parameter name [" + pParameterName + "] not found in specification.");
        }

        return result;
    }
}
