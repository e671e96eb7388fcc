/*
 * A single-method action registered through ITransactionContext.RegisterPostCommitAction.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IPostCommitAction
{
    void Execute();
}
