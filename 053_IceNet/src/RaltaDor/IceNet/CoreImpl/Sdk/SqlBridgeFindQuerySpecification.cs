/*
 * Turns a SqlBridge find specification into a compiled query. Compile requires the repository's
 * SqlBridge configuration to hold an entry for ObjTypeName, clones the specification, and has
 * SqlBridgeFindQuery generate SQL and a parameter map from the clone. Count specifications become
 * a count compiled query; all others become a find compiled query that also carries the object
 * type id and the parameter value types. GetParameters supplies the parameters object whose
 * InitCommand expects this class as its specification.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.CoreImpl.Model.Database;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

internal enum SqlBridgeFindParameterType
{
    Count = 0,
    Values = 1
}

public class SqlBridgeFindQuerySpecification : global::RaltaDor.IceNet.Core.Database.SqlBridge.SqlBridgeFindQuerySpecification, ISqlBridgeFindQuerySpecification, IQuerySpecificationImpl, IQuerySpecification
{
    public SqlBridgeFindQuerySpecification()
    {
    }

    public override ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        // Throws InvalidCastException unless the repository is the database repository.
        aqdjtv databaseRepository = (aqdjtv)pRepository;

        /* undefined sql bridge query specification */
        if (!databaseRepository.SqlBridge.Configuration.ObjTypes.TryGetValue(this.ObjTypeName, out var pSqlBridgeObjTypeConfig))
        {
            // A missing object type configuration raises configuration error 1200.
            ExceptionHelper.ThrowConfigurationError1200(null, "SQLBridge: no configuration for object type [" + this.ObjTypeName + "].");
        }

        // Both branches build from a clone, so the compiled query holds its own constraints and
        // fields, and later edits to this specification do not reach them.
        if (this.IsCount)
        {
            SqlBridgeFindQuerySpecification tempCount = (SqlBridgeFindQuerySpecification)this.Clone();

            SqlBridgeFindQuery builder = new SqlBridgeFindQuery(pRepository, tempCount, pSqlBridgeObjTypeConfig);
            string compiledSql = builder.Compile();
            return new BridgeIDbFindCountCompiledQuery(tempCount, compiledSql, builder.mParamMap);
        }
        else
        {
            SqlBridgeFindQuerySpecification tempQuery = (SqlBridgeFindQuerySpecification)this.Clone();

            SqlBridgeFindQuery builder = new SqlBridgeFindQuery(pRepository, tempQuery, pSqlBridgeObjTypeConfig);
            string compiledSql = builder.Compile();
            // Resolves the object type by name so that its Id can be passed to the compiled query.
            IObjType pObjType = pRepository.GetObjTypeByName(this.ObjTypeName);
            return new BridgeIDbFindCompiledQuery(tempQuery, compiledSql, pObjType.Id, pSqlBridgeObjTypeConfig, builder.mParamMap, builder.ParametersValueTypes);
        }
    }

    /// <summary>
    /// The returned object's InitCommand casts its specification argument back to this class.
    /// </summary>
    public override IQueryParameters GetParameters()
    {
        return new SqlBridgeFindQueryParameters();
    }

    /// <summary>
    /// Copies the flags, Name and ObjTypeName, and builds new constraint and field objects property
    /// by property. A property added to constraints or fields must also be copied here, or clones,
    /// and therefore compiled queries, will lack it.
    /// </summary>
    public ISqlBridgeFindQuerySpecification Clone()
    {
        SqlBridgeFindQuerySpecification retval = new SqlBridgeFindQuerySpecification();

        retval.IsCount = this.IsCount;
        retval.IsDistinct = this.IsDistinct;
        retval.IsPaged = this.IsPaged;
        retval.Name = this.Name;
        retval.ObjTypeName = this.ObjTypeName;

        foreach (SqlBridgeFindConstraint constraint in this.Constraints)
        {
            SqlBridgeFindConstraint copyConstraint = new SqlBridgeFindConstraint();

            copyConstraint.AttrDefDeclTypeName = constraint.AttrDefDeclTypeName;
            copyConstraint.AttrDefName = constraint.AttrDefName;
            copyConstraint.ConstraintType = constraint.ConstraintType;
            copyConstraint.FieldType = constraint.FieldType;
            copyConstraint.IsCaseIgnored = constraint.IsCaseIgnored;
            copyConstraint.Parameter0Name = constraint.Parameter0Name;
            copyConstraint.Parameter1Name = constraint.Parameter1Name;

            retval.Constraints.Add(copyConstraint);
        }

        foreach (SqlBridgeFindField field in this.Fields)
        {
            SqlBridgeFindField copyField = new SqlBridgeFindField();

            copyField.AttrDefDeclTypeName = field.AttrDefDeclTypeName;
            copyField.AttrDefName = field.AttrDefName;
            copyField.FieldType = field.FieldType;
            copyField.Name = field.Name;
            copyField.SortOrder = field.SortOrder;
            copyField.SortPriority = field.SortPriority;

            retval.Fields.Add(copyField);
        }

        return retval;
    }
}
