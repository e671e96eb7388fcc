/*
 * A single-method action registered through ITransactionContext.RegisterPreCommitAction.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IPreCommitAction
{
    void Execute();
}
