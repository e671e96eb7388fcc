/*
 * A transaction context that also offers CommitAndContinue on top of Commit and Rollback.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IDivisibleTransactionContext : ITransactionContext
{
    void CommitAndContinue();
}
