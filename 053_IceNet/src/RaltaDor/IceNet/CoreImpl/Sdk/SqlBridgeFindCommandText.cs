/*
 * Defines internal building blocks for compiled SqlBridge find queries: an enum with two mapping
 * values, and an interface exposing generated SQL together with its parameter map.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

internal enum SqlBridgeMappingFlags
{
    CommonTableExpressionSql = 0,
    ConstraintSql = 1
}

internal interface ICompiledSqlBridgeFindQuery
{
    string GetSql();

    QueryParameterMap CommandText
    {
        get;
    }
}
