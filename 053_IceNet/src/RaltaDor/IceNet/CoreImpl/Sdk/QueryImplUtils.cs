/*
 * Helpers that turn expand, join and find query specifications into SQL and check their inputs.
 * GetName, GetNumberOfFields and the subquery walkers test the runtime type of a specification in
 * a fixed order, Expand, Join, then Find, and act on the concrete class. The SQL builders produce
 * text fragments. The T-SQL prolog copies each array parameter into a table variable. The Oracle
 * block wraps a caller's query in an anonymous PL/SQL block that copies bound arrays into
 * collections and opens a cursor. The Get*Parameter methods check a loosely typed object value and
 * report any mismatch through qwqhkm.gpnwhb, naming the type, method and parameter. The class
 * keeps no mutable state; its only field is a logger.
 */
using System.Globalization;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

///<summary>Provides various utility functions for queries.</summary>
internal static class QueryImplUtils
{

    ///<summary>Returns the name of the specified QuerySpecification.</summary>
    internal static string GetName(IQuerySpecification query)
    {
        // The type tests run in a fixed order, and `is` is false for null. A null query, or any
        // other IQuerySpecification implementation, therefore reaches the throw below.
        if (query is ExpandQuerySpecification)
        {
            return ((ExpandQuerySpecification)query).Name;
        }
        if (query is JoinQuerySpecification)
        {
            return ((JoinQuerySpecification)query).Name;
        }
        if (query is FindQuerySpecification)
        {
            return ((FindQuerySpecification)query).Name;
        }
        throw qwqhkm.gpnvze(null, "QueryImplUtils.GetName(): Query type not supported.");
    }

    ///<summary>Returns the number of fields of the specified QuerySpecification.</summary>
    internal static int GetNumberOfFields(IQuerySpecification query)
    {
        // Uses the same type dispatch as GetName: null or an unknown specification type ends in
        // the throw, and a known type returns the Count of its own Fields collection.
        if (query is ExpandQuerySpecification)
        {
            return ((ExpandQuerySpecification)query).Fields.Count;
        }
        if (query is JoinQuerySpecification)
        {
            return ((JoinQuerySpecification)query).Fields.Count;
        }
        if (query is FindQuerySpecification)
        {
            return ((FindQuerySpecification)query).Fields.Count;
        }
        throw qwqhkm.gpnvze(null, "QueryImplUtils.GetNumberOfFields(): Query type not supported.");
    }

    /// <summary>
    /// A set constraint is one that tests membership in the result of a subquery. The
    /// HasDatabaseAccess and RemoveDatabaseAccess walkers repeat these same two-value tests inline
    /// to decide which constraints carry a subquery worth visiting.
    /// </summary>
    internal static bool IsSetConstraint(ExpandConstraint c)
    {
        return c.ConstraintType == ExpandConstraintType.IsIncludedInSet || c.ConstraintType == ExpandConstraintType.IsExcludedFromSet;
    }

    internal static bool IsSetConstraint(JoinConstraint c)
    {
        return c.ConstraintType == JoinConstraintType.IsIncludedInSet || c.ConstraintType == JoinConstraintType.IsExcludedFromSet;
    }

    internal static bool IsSetConstraint(FindConstraint c)
    {
        // Find constraints name the inclusion case In, while expand and join constraints use
        // IsIncludedInSet; the exclusion case has the same name in all three.
        return c.ConstraintType == FindConstraintType.In || c.ConstraintType == FindConstraintType.IsExcludedFromSet;
    }

    /// <summary>
    /// Renders a set value as text. A string[] is joined as is, so {"a","b"} gives "a, b". An int[]
    /// such as {1,-2} gives "1, -2". Any other object falls back to its ToString, so a long[]
    /// yields its type name, and a null set raises NullReferenceException at that call.
    /// </summary>
    internal static string FormatSet(object set)
    {
        if (set is string[])
        {
            return string.Join(", ", (string[])set);
        }
        if (set is int[])
        {
            // Each int is converted with the invariant culture, so the digits and minus sign do
            // not depend on the thread's current culture.
            return string.Join(", ", qwqhkh.ktywhk<int, string, List<string>>((int[])set, new List<string>(), item => item.ToString(CultureInfo.InvariantCulture)).ToArray());
        }
        return set.ToString();
    }

    ///<summary>Builds the database specific SQL code to declare temporary variables for array parameters.</summary>
    internal static string BuildArrayParamPrologSql(List<StoredProcParam> arrayParams)
    {
        // Emits, for each array parameter in list order, a T-SQL DECLARE of a table variable
        // followed by an INSERT that copies c_value rows from the parameter of the same name. An
        // empty list yields an empty string.
        var sb = new StringBuilder();
        foreach (var param in arrayParams)
        {
            // The empty initial value never reaches the SQL, because every branch below either
            // assigns a type name or throws.
            string tableType = "";
            // Int maps to ttp_int whatever IsCaseSensitive says. String and NString each pick a
            // case-sensitive or a plain table type, and any other ParameterType, such as Long,
            // Double or Blob, falls through to the throw.
            if ((param.ParameterType == ParameterType.Int))
            {
                tableType = "ttp_int";
            }
            else if ((param.ParameterType == ParameterType.String) && param.IsCaseSensitive)
            {
                tableType = "ttp_varchar_cs";
            }
            else if ((param.ParameterType == ParameterType.String) && !param.IsCaseSensitive)
            {
                tableType = "ttp_varchar";
            }
            else if ((param.ParameterType == ParameterType.NString) && param.IsCaseSensitive)
            {
                tableType = "ttp_nvarchar_cs";
            }
            else if ((param.ParameterType == ParameterType.NString) && !param.IsCaseSensitive)
            {
                tableType = "ttp_nvarchar";
            }
            else
            {
                // As on the other failure paths, this result is thrown, so no DECLARE is emitted
                // without a type.
                throw qwqhkm.gpnvze(null, "BuildArrayParamPrologSql error: Invalid ParameterType/IsCaseSensitive combination.");
            }
            // Example: Name "ids" with ParameterType.Int gives "DECLARE @t_set_ids ttp_int", a
            // newline, "INSERT INTO @t_set_ids (c_value) SELECT (c_value) FROM @ids", and a blank
            // line so the next parameter's statements start apart.
            string sql = "DECLARE @t_set_" + param.Name + " " + tableType + "\n" + "INSERT INTO @t_set_" + param.Name + " (c_value) SELECT (c_value) FROM @" + param.Name + "\n\n";
            // The replacement runs on the finished text, so a "~" in the name becomes Prefix in
            // both the table variable and the source parameter. With Name "~ids" and Prefix "p1_",
            // both become ...p1_ids. The fixed SQL text holds no "~", so only the name is
            // affected.
            sql = sql.Replace("~", param.Prefix);
            sb.Append(sql);
        }
        return sb.ToString();
    }

    ///<summary>Builds the database specific prolog code to copy array parameters in a local variable.</summary>
    internal static string BuildOracleArrayParamBlock(string sql, List<StoredProcParam> arrayParams)
    {
        // Builds an anonymous PL/SQL block in three parts: a DECLARE section, a BEGIN section that
        // copies every bound array into a nested-table collection, and an OPEN of :io_cursor for
        // the caller's sql. Array parameters therefore reach that query as ttp_* collections.
        var sb = new StringBuilder();
        // The three associative array types (INDEX BY BINARY_INTEGER) are the local shapes that
        // the bound :name arrays are assigned into, and they are declared once for all parameters.
        sb.Append("DECLARE\n    TYPE aat_int      IS TABLE OF NUMBER(9, 0)   INDEX BY BINARY_INTEGER;\n    TYPE aat_varchar  IS TABLE OF VARCHAR2(256)  INDEX BY BINARY_INTEGER;\n    TYPE aat_nvarchar IS TABLE OF NVARCHAR2(256) INDEX BY BINARY_INTEGER;\n");

        // All declarations must be written before BEGIN, so this first pass over the parameters
        // only declares. Unlike the T-SQL prolog, IsCaseSensitive is not consulted here.
        foreach (var param in arrayParams)
        {
            // The "~" to Prefix substitution is applied to the name before it is used, so the
            // local variable names and the :name bind variable all carry the prefix.
            string name = param.Name.Replace("~", param.Prefix);
            if (param.ParameterType == ParameterType.Int)
            {
                // Each parameter gets two locals: l_array_<name>, initialised from the bind
                // variable, and l_table_<name>, an empty ttp_* collection that the copy loop
                // fills.
                sb.Append("    l_array_" + name + " aat_int := :" + name + ";\n    l_table_" + name + " ttp_int := ttp_int();\n");
            }
            else if ((param.ParameterType == ParameterType.String))
            {
                sb.Append("    l_array_" + name + " aat_varchar := :" + name + ";\n    l_table_" + name + " ttp_varchar := ttp_varchar();\n");
            }
            else if ((param.ParameterType == ParameterType.NString))
            {
                sb.Append("    l_array_" + name + " aat_nvarchar := :" + name + ";\n    l_table_" + name + " ttp_nvarchar := ttp_nvarchar();\n");
            }
        }
        sb.Append("BEGIN\n");

        foreach (var param in arrayParams)
        {
            string name = param.Name.Replace("~", param.Prefix);
            // The copy is skipped when the array is empty or its element at index 1 is NULL, which
            // leaves the collection empty. Otherwise EXTEND sizes the collection to COUNT, and the
            // loop assigns the elements at the same indexes. This assumes the bound array is
            // indexed contiguously from 1.
            sb.Append("    IF l_array_" + name + ".COUNT > 0 AND NOT l_array_" + name + "(1) IS NULL THEN\n        l_table_" + name + ".EXTEND(l_array_" + name + ".COUNT);\n        FOR i IN l_array_" + name + ".FIRST .. l_array_" + name + ".LAST LOOP\n            l_table_" + name + "(i) := l_array_" + name + "(i);\n        END LOOP;\n    END IF;\n");
        }

        // The caller's sql becomes the query of the io_cursor bind variable and can reference the
        // filled l_table_* collections declared above.
        sb.Append("    OPEN :io_cursor FOR\n");
        // A semicolon is appended here, so the supplied sql must not end with its own terminator.
        sb.Append(sql + ";\n");
        sb.Append("END;\n");

        return sb.ToString();
    }

    ///<summary>Lookups the index structure with the same qualifications in the list of available index structures.</summary>
    internal static QualificationJoin FindIndex(List<QualificationJoin> indexes, string[] qualificationNames)
    {
        // Linear search that returns the first index whose Qualifications match element by element
        // and in the same order. {"a","b"} does not match {"b","a"}. If nothing matches, the
        // result is null.
        foreach (var index in indexes)
        {
            if (index.Qualifications.SequenceEqual(qualificationNames))
            {
                return index;
            }
        }

        return null;
    }

    ///<summary>Returns the index-structure metadata for the index-join field.</summary>
    internal static QualificationJoin GetIndexInfo(IDatabaseRepository dbRepository, FindFieldType fieldType, string[] qualificationNames, bool isCaseSensitive = false)
    {
        // Creates a fresh QualificationJoin each time rather than looking one up; FindIndex is the
        // lookup over existing ones.
        var index = new QualificationJoin();
        index.Qualifications = qualificationNames;
        // QlassJoinedInner simply stores the isCaseSensitive argument, which defaults to false.
        index.QlassJoinedInner = isCaseSensitive;
        // WithMemberCache is set only for the EffectiveObjectQualifiedPartyId field type; every
        // other field type leaves it false.
        index.WithMemberCache = (fieldType == FindFieldType.EffectiveObjectQualifiedPartyId);
        // Built from the same names, so a null or empty qualificationNames throws inside
        // BuildQualificationComparison before Key is assigned.
        index.QualificationSql = BuildQualificationComparison(dbRepository, qualificationNames);
        index.Key = qwqhkh.ktywii(qualificationNames);

        return index;
    }

    ///<summary>Builds the index structure comparision for the query.</summary>
    internal static string BuildQualificationComparison(IDatabaseRepository dbRepository, string[] qualificationNames)
    {
        // An empty list has no valid SQL comparison (an empty IN list), so null and empty input
        // are both rejected up front.
        if (qualificationNames == null || qualificationNames.Length == 0)
        {
            throw qwqhkm.gpnvze(null, "BuildQualificationComparison: input must not be null or empty.");
        }

        // Each name is resolved to its Id through the repository, and the Id is written into the
        // SQL as literal text. If names resolve to 17 and 23, one name gives "= 17" and both give
        // "IN (17,23)", in input order with no spaces.
        if (qualificationNames.Length == 1)
        {
            return "= " + dbRepository.GetQualificationByName(qualificationNames[0]).Id;
        }

        return "IN (" + string.Join(",", ((IEnumerable<string>)(qualificationNames)).Select(name => dbRepository.GetQualificationByName(name).Id)) + ")";
    }

    ///<summary>Returns the SQL equivalent of the supplied aggregation value.</summary>
    internal static string GetSqlAggregation(Aggregation function)
    {
        // Maps each Aggregation value to the name of the SQL function. Any value outside the five
        // handled cases reaches the default branch and throws.
        string sql;
        switch (function)
        {
            case Aggregation.Count:
                sql = "COUNT";
                break;
            case Aggregation.Sum:
                sql = "SUM";
                break;
            case Aggregation.Max:
                sql = "MAX";
                break;
            case Aggregation.Min:
                sql = "MIN";
                break;
            case Aggregation.Avg:
                sql = "AVG";
                break;

            default:
                throw qwqhkm.gpnvze(null, "GetSqlAggregation: invalid value.");
        }
        return sql;
    }

    ///<summary>Replaces f_id with object references.</summary>
    internal static void ResolveObjectRecords(IDatabaseRepository dbRepository, DbTable tbl)
    {
        // Rewrites the table in place, row by row and cell by cell. Every cell holding an
        // ObjectRecord is replaced with the object that GetObject returns for it, and all other
        // cells are left unchanged.
        for (int i = 0; i < tbl.Rows.Count; i++)
        {
            DbTableRow row = tbl.Rows[i];
            for (int j = 0; j < row.Items.Length; j++)
            {
                if (row.Items[j] is ObjectRecord)
                {
                    // The repository is cast to aqdjtv through object. A repository that does not
                    // implement aqdjtv raises InvalidCastException here.
                    row.Items[j] = ((aqdjtv)(object)dbRepository).GetObject((ObjectRecord)(row.Items[j]));
                }
            }
        }
    }

    /// <summary>
    /// Expects a string[] whose elements each parse through qwqhki.cwibet into an int, kept at the
    /// same position, so {"5","7"} gives [5, 7]. Problems are reported through qwqhkm.gpnwhb with
    /// the type, method and parameter names.
    /// </summary>
    internal static int[] GetIdArrayParameter(string typeName, string methodName, string parameterName, object value, bool mustBeUnique)
    {
        if ((value == null) || !(value is string[]))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid ID array.");
        }

        string[] stringArray = (string[])(value);

        var array = new int[stringArray.Length];

        for (int i = 0; i < stringArray.Length; i++)
        {
            int id;
            if (!qwqhki.cwibet(stringArray[i], out id))
            {
                qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] contains an invalid ID.");
            }
            array[i] = id;
        }

        // The uniqueness check runs only when mustBeUnique is set, and only after every element
        // has been parsed, so it compares the parsed ints.
        if (mustBeUnique && (qwqhkh.ktywig<int>(array)))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] contains duplicates.");
        }

        return array;
    }

    /// <summary>
    /// Single-value form of GetIdArrayParameter: the value must be a string, and it is parsed
    /// through the same qwqhki.cwibet call.
    /// </summary>
    internal static int GetIdParameter(string typeName, string methodName, string parameterName, object value)
    {
        if ((value == null) || !(value is string))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid ID.");
        }
        int id;
        if (!qwqhki.cwibet((string)(value), out id))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid ID.");
        }
        return id;
    }

    /// <summary>
    /// Accepts only a string[]. Only null elements are reported, so empty or whitespace strings
    /// pass. The array is returned as the same instance, not copied.
    /// </summary>
    internal static string[] GetStringArrayParameter(string typeName, string methodName, string parameterName, object value, bool mustBeUnique)
    {
        if ((value == null) || !(value is string[]))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid String array.");
        }

        string[] stringArray = (string[])(value);

        for (int i = 0; i < stringArray.Length; i++)
        {
            if (stringArray[i] == null)
            {
                qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] contains an invalid String value.");
            }
        }

        if (mustBeUnique && (qwqhkh.ktywig<string>(stringArray)))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] contains duplicates.");
        }

        return stringArray;
    }

    /// <summary>
    /// Only null and non-string values are reported; an empty string is returned unchanged.
    /// </summary>
    internal static string GetStringParameter(string typeName, string methodName, string parameterName, object value)
    {
        if ((value == null) || !(value is string))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid String value.");
        }
        return ((string)(value));
    }

    /// <summary>
    /// Accepts int[] or long[]. An int[] is widened into a new long[] element by element, so {1,2}
    /// becomes {1L,2L}, while a long[] is returned as the same instance. Arrays of any other
    /// element type are reported.
    /// </summary>
    internal static long[] GetLongArrayParameter(string typeName, string methodName, string parameterName, object value, bool mustBeUnique)
    {
        long[] array = null;
        if ((value != null) && (value is int[]))
        {
            int[] intArray = (int[])(value);
            array = new long[intArray.Length];
            for (int i = 0; i < intArray.Length; i++)
            {
                array[i] = intArray[i];
            }
        }
        else if ((value != null) && (value is long[]))
        {
            array = (long[])(value);
        }
        else
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid Integer (64bit) array.");
        }

        if (mustBeUnique && (qwqhkh.ktywig<long>(array)))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] contains duplicates.");
        }

        return array;
    }

    /// <summary>
    /// Encodes the flag as a long, 0 for false and 1 for true. This matches GetParameterType, which
    /// binds Bool attributes as ParameterType.Long.
    /// </summary>
    internal static long GetBoolParameter(string typeName, string methodName, string parameterName, object value)
    {
        if ((value == null) || !(value is bool))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid Bool value.");
        }
        if (((bool)(value)) == false)
        {
            return 0;
        }
        else
        {
            // true
            return 1;
        }
    }

    /// <summary>
    /// The `is` tests match the exact boxed type, so only int and long are accepted. A boxed short,
    /// uint or decimal is reported even when its value would fit.
    /// </summary>
    internal static long GetLongParameter(string typeName, string methodName, string parameterName, object value)
    {
        long result = 0;
        if ((value != null) && (value is int))
        {
            result = (int)(value);
        }
        else if ((value != null) && (value is long))
        {
            result = (long)(value);
        }
        else
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid Integer (64bit) value.");
        }
        return result;
    }

    /// <summary>
    /// Accepts boxed float, double or decimal and widens each to double. Conversion can change the
    /// exact value: 0.1f becomes about 0.100000001, and a decimal keeps only the precision a double
    /// can hold. Integer types are not accepted.
    /// </summary>
    internal static double GetRealParameter(string typeName, string methodName, string parameterName, object value)
    {
        double result = 0;
        if ((value != null) && (value is float))
        {
            result = (float)(value);
        }
        else if ((value != null) && (value is double))
        {
            result = (double)(value);
        }
        else if ((value != null) && (value is decimal))
        {
            result = (double)((decimal)value);
        }
        else
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid Real value.");
        }
        return result;
    }

    internal static DateTime GetDateTimeParameter(string typeName, string methodName, string parameterName, object value)
    {
        if ((value == null) || !(value is DateTime))
        {
            qwqhkm.gpnwhb(null, methodName, typeName + " parameter [Name=" + parameterName + "] is not a valid DateTime value.");
        }

        // Once the value is confirmed to be a DateTime, it is passed through qwqhkk.pypmtc before
        // being returned.
        return qwqhkk.pypmtc((DateTime)(value));
    }

    ///<summary>Returns the parameter type of the find (constraint) subquery type in combination with model attribute value type.</summary>
    internal static ParameterType GetParameterType(FindConstraint constraint, AttrValueType valueType)
    {
        // Each built-in field type maps to a fixed parameter type, and valueType is consulted only
        // for Attribute fields. Date fields map to Blob, the same as DateTime attributes, and
        // Integer and Bool attributes both map to Long, matching GetLongParameter and
        // GetBoolParameter.
        var parameterType = ParameterType.NString;

        switch (constraint.FieldType)
        {
            case FindFieldType.FolderId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.Name:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.TypeName:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.Id:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.LockedBy:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.TypeDisplayName:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.FolderName:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.CreatedOn:
                parameterType = ParameterType.Blob;
                break;
            case FindFieldType.FileName:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.ChangedOn:
                parameterType = ParameterType.Blob;
                break;
            case FindFieldType.FileUuid:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.LockedOn:
                parameterType = ParameterType.Blob;
                break;
            case FindFieldType.FolderParentId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.CreatedBy:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.FileContentId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.FileContentVaultId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.TypeId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.FileVersion:
                parameterType = ParameterType.Long;
                break;
            case FindFieldType.ChangedBy:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.PositionFrom:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.PositionTo:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.FileContentHash:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.FileContentSize:
                parameterType = ParameterType.Long;
                break;
            case FindFieldType.Key:
                parameterType = ParameterType.String;
                break;
            case FindFieldType.Description:
                parameterType = ParameterType.NString;
                break;
            case FindFieldType.ObjectQualifiedPartyId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.EffectiveObjectQualifiedPartyId:
                parameterType = ParameterType.Int;
                break;
            case FindFieldType.Attribute:

                switch (valueType)
                {
                    case AttrValueType.String:
                    case AttrValueType.Enum:
                        parameterType = ParameterType.NString;
                        break;
                    case AttrValueType.Integer:
                    case AttrValueType.Bool:
                        parameterType = ParameterType.Long;
                        break;
                    case AttrValueType.Real:
                        parameterType = ParameterType.Double;
                        break;
                    case AttrValueType.DateTime:
                        parameterType = ParameterType.Blob;
                        break;
                    default:
                        qwqhkm.gpnvzf(null, "QueryImplUtils.GetParameterType: invalid attribute value type.");
                        break;
                }
                break;

            default:
                qwqhkm.gpnvzf(null, "QueryImplUtils.GetParameterType: invalid constraint field type.");
                break;
        }

        return parameterType;
    }

    ///<summary>Returns the parameter type of the join (constraint) subquery type in combination with model attribute value type.</summary>
    internal static ParameterType GetParameterType(JoinConstraint constraint, AttrValueType valueType)
    {
        // Same scheme as the find overload, applied to JoinFieldType. Field types that do not
        // appear below, and attribute value types not listed, go to qwqhkm.gpnvzf.
        var parameterType = ParameterType.NString;

        switch (constraint.FieldType)
        {
            case JoinFieldType.FolderId:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.Name:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.ObjTypeName:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.Id:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.LockedByLogin:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.ObjTypeDisplayName:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.FolderName:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.CreatedOn:
                parameterType = ParameterType.Blob;
                break;
            case JoinFieldType.ContentFilename:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.ModifiedOn:
                parameterType = ParameterType.Blob;
                break;
            case JoinFieldType.ContentUuid:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.LockedOn:
                parameterType = ParameterType.Blob;
                break;
            case JoinFieldType.FolderParentId:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.CreatedByLogin:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.ContentId:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.ContentVaultId:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.TypeId:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.ContentVersion:
                parameterType = ParameterType.Long;
                break;
            case JoinFieldType.ModifiedByLogin:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.Position:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.PositionAlt:
                parameterType = ParameterType.Int;
                break;
            case JoinFieldType.ContentChecksum:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.ContentSize:
                parameterType = ParameterType.Long;
                break;
            case JoinFieldType.Alias:
                parameterType = ParameterType.String;
                break;
            case JoinFieldType.Description:
                parameterType = ParameterType.NString;
                break;
            case JoinFieldType.Attribute:

                switch (valueType)
                {
                    case AttrValueType.String:
                    case AttrValueType.Enum:
                        parameterType = ParameterType.NString;
                        break;
                    case AttrValueType.Integer:
                    case AttrValueType.Bool:
                        parameterType = ParameterType.Long;
                        break;
                    case AttrValueType.Real:
                        parameterType = ParameterType.Double;
                        break;
                    case AttrValueType.DateTime:
                        parameterType = ParameterType.Blob;
                        break;
                    default:
                        qwqhkm.gpnvzf(null, "QueryImplUtils.GetParameterType: invalid attribute value type.");
                        break;
                }
                break;

            default:
                qwqhkm.gpnvzf(null, "QueryImplUtils.GetParameterType: invalid constraint field type.");
                break;
        }

        return parameterType;
    }

    ///<summary>Returns true if the specified FindQuerySpecification (or any subquery recursively) contains databse access.</summary>
    internal static bool HasDatabaseAccess(FindQuerySpecification query)
    {
        // Returns true at the first sign of database access: the query itself checks authorization
        // or qualifications. Otherwise only the subqueries of set constraints (In and
        // IsExcludedFromSet) are searched, and the Subquery of any other constraint type is never
        // inspected.
        if (query.CheckAuthorization || query.CheckQualifications.Any())
        {
            return true;
        }

        // The search stops at the first subquery that reports access, so later constraints are not
        // visited.
        foreach (FindConstraint c in query.Constraints)
        {
            if ((c.ConstraintType == FindConstraintType.In) || (c.ConstraintType == FindConstraintType.IsExcludedFromSet))
            {
                if (SubqueryHasDatabaseAccess(c.Subquery))
                {
                    return true;
                }
            }
        }

        return false;
    }

    ///<summary>Returns true if the specified ExpandQuerySpecification (or any subquery recursively) contains databse access.</summary>
    internal static bool HasDatabaseAccess(ExpandQuerySpecification query)
    {
        // Same rule as the find overload, but the set constraints sit one level deeper, inside
        // each expand step.
        if (query.CheckAuthorization || query.CheckQualifications.Any())
        {
            return true;
        }

        foreach (ExpandStep s in query.Steps)
        {
            foreach (ExpandConstraint c in s.Constraints)
            {
                if ((c.ConstraintType == ExpandConstraintType.IsIncludedInSet) || (c.ConstraintType == ExpandConstraintType.IsExcludedFromSet))
                {
                    if (SubqueryHasDatabaseAccess(c.Subquery))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    ///<summary>Returns true if the specified JoinQuerySpecification (or any subquery recursively) contains databse access.</summary>
    internal static bool HasDatabaseAccess(JoinQuerySpecification query)
    {
        // Same rule as the find overload, with set constraints nested two levels deep, under each
        // path and each step.
        if (query.CheckAuthorization || query.CheckQualifications.Any())
        {
            return true;
        }

        foreach (JoinPath p in query.Paths)
        {
            foreach (JoinStep s in p.Steps)
            {
                foreach (JoinConstraint c in s.Constraints)
                {
                    if ((c.ConstraintType == JoinConstraintType.IsIncludedInSet) || (c.ConstraintType == JoinConstraintType.IsExcludedFromSet))
                    {
                        if (SubqueryHasDatabaseAccess(c.Subquery))
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Routes a subquery to the matching HasDatabaseAccess overload, which in turn calls back here
    /// for its own set constraints. A null subquery or an unknown type returns false. The recursion
    /// expects the subqueries to form a tree; one that referred back to an enclosing query would
    /// recurse without end.
    /// </summary>
    private static bool SubqueryHasDatabaseAccess(IQuerySpecification query)
    {
        if (query is FindQuerySpecification)
        {
            if (HasDatabaseAccess((FindQuerySpecification)query))
            {
                return true;
            }
        }
        else if (query is ExpandQuerySpecification)
        {
            if (HasDatabaseAccess((ExpandQuerySpecification)query))
            {
                return true;
            }
        }
        else if (query is JoinQuerySpecification)
        {
            if (HasDatabaseAccess((JoinQuerySpecification)query))
            {
                return true;
            }
        }
        return false;
    }

    ///<summary>Removes database access from the specified FindQuerySpecification (or any subquery recursively).</summary>
    internal static void RemoveDatabaseAccess(FindQuerySpecification query)
    {
        // Mutates the query in place. It walks exactly the constraints that HasDatabaseAccess
        // inspects, so for an unchanged query, HasDatabaseAccess returns false afterwards.
        if (query.CheckAuthorization)
        {
            query.CheckAuthorization = false;
        }
        // CheckQualifications is cleared rather than replaced, so any other holder of the same
        // collection sees it empty too.
        if (query.CheckQualifications.Any())
        {
            query.CheckQualifications.Clear();
        }

        foreach (FindConstraint c in query.Constraints)
        {
            if ((c.ConstraintType == FindConstraintType.In) || (c.ConstraintType == FindConstraintType.IsExcludedFromSet))
            {
                RemoveSubqueryDatabaseAccess(c.Subquery);
            }
        }
    }

    ///<summary>Removes database access from the specified ExpandQuerySpecification (or any subquery recursively).</summary>
    internal static void RemoveDatabaseAccess(ExpandQuerySpecification query)
    {
        // Expand counterpart: clears the query's own checks, then descends through the set
        // constraints of every step.
        if (query.CheckAuthorization)
        {
            query.CheckAuthorization = false;
        }
        if (query.CheckQualifications.Any())
        {
            query.CheckQualifications.Clear();
        }

        foreach (ExpandStep s in query.Steps)
        {
            foreach (ExpandConstraint c in s.Constraints)
            {
                if ((c.ConstraintType == ExpandConstraintType.IsIncludedInSet) || (c.ConstraintType == ExpandConstraintType.IsExcludedFromSet))
                {
                    RemoveSubqueryDatabaseAccess(c.Subquery);
                }
            }
        }
    }

    ///<summary>Removes database access from the specified JoinQuerySpecification (or any subquery recursively).</summary>
    internal static void RemoveDatabaseAccess(JoinQuerySpecification query)
    {
        // Join counterpart: clears the query's own checks, then descends through the set
        // constraints of every step on every path.
        if (query.CheckAuthorization)
        {
            query.CheckAuthorization = false;
        }
        if (query.CheckQualifications.Any())
        {
            query.CheckQualifications.Clear();
        }

        foreach (JoinPath p in query.Paths)
        {
            foreach (JoinStep s in p.Steps)
            {
                foreach (JoinConstraint c in s.Constraints)
                {
                    if ((c.ConstraintType == JoinConstraintType.IsIncludedInSet) || (c.ConstraintType == JoinConstraintType.IsExcludedFromSet))
                    {
                        RemoveSubqueryDatabaseAccess(c.Subquery);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Mirrors SubqueryHasDatabaseAccess: each known specification type goes to its
    /// RemoveDatabaseAccess overload, and null or unknown types are left untouched.
    /// </summary>
    private static void RemoveSubqueryDatabaseAccess(IQuerySpecification query)
    {
        if (query is FindQuerySpecification)
        {
            RemoveDatabaseAccess((FindQuerySpecification)query);
            return;
        }

        if (query is ExpandQuerySpecification)
        {
            RemoveDatabaseAccess((ExpandQuerySpecification)query);
            return;
        }

        if (query is JoinQuerySpecification)
        {
            RemoveDatabaseAccess((JoinQuerySpecification)query);
        }
    }

    /// <summary>
    /// Any SortOrder other than Ascending is treated as descending. SQL Server places NULLs first
    /// when ascending and last when descending. Adding NULLS FIRST and NULLS LAST for Oracle and
    /// Postgres gives them the same placement, so results order alike across database families.
    /// </summary>
    internal static string GetSqlSortOrder(DatabaseFamily dbFamily, string methodName, SortOrder sortOrder)
    {
        string value = "";

        if (dbFamily == DatabaseFamily.SqlServer)
        {
            if (sortOrder != SortOrder.Ascending)
            {
                return "DESC";
            }
            else
            {
                return "ASC";
            }
        }
        else if ((dbFamily == DatabaseFamily.Oracle) || (dbFamily == DatabaseFamily.Postgres))
        {
            if (sortOrder != SortOrder.Ascending)
            {
                return "DESC NULLS LAST";
            }
            else
            {
                return "ASC NULLS FIRST";
            }
        }
        else
        {
            // Other database families are reported through qwqhkm.gpnwhb, using the caller's
            // methodName.
            qwqhkm.gpnwhb(null, methodName, "Database implementation not supported.");
        }
        return value;
    }

    /// <summary>
    /// Created once when the type is initialised and shared by all callers; the category string is
    /// passed to qwqhmi.semqkr as is.
    /// </summary>
    private static readonly ILogger Logger = qwqhmi.semqkr("ic.db.qy");
}
