/// <summary>
/// Combines a transaction context with disposal and accepts pre-commit action registrations.
/// </summary>
public interface ITransactionScope : RaltaDor.IceNet.Core.Database.ITransactionContext , System.IDisposable
{

	void RegisterPreCommit( RaltaDor.IceNet.Core.Database.IPreCommitAction
            dAction );

}
