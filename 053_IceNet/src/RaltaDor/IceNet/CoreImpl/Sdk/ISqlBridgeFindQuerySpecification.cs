/*
 * Declares a query specification contract for SqlBridge find queries that adds the ability to copy
 * itself.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.CoreImpl.Sdk;

public interface ISqlBridgeFindQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
{
    ISqlBridgeFindQuerySpecification Clone();
}
