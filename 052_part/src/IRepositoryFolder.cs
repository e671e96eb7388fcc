/*
 * Extends IFolder so that a folder also exposes an IRepository instance.
 */
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.InProc;

public interface IRepositoryFolder : IFolder
{
    IRepository Repository { get; }
}
