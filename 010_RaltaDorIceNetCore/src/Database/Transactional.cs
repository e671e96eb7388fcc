/*
 * Parameterless void callback that ExecuteTransaction runs as the body of a transaction.
 */
namespace RaltaDor.IceNet.Core.Database;

public delegate void Transactional();
