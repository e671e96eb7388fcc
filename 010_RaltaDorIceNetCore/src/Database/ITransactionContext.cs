/*
 * A disposable transaction handle with Commit and Rollback that also registers pre- and
 * post-commit actions.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface ITransactionContext : IDisposable
{
    void Commit();
    void Rollback();

    void RegisterPreCommitAction(IPreCommitAction pAction);
    void RegisterPostCommitAction(IPostCommitAction pAction);
}
