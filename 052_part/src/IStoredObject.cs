namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

/// <summary>
/// Marks the objects held by the in-process repository.
/// </summary>
public interface IStoredObject
{
}
