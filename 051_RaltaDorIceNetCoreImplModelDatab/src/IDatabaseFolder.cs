/*
 * Extends the folder contract with refresh, adding and removing sub-folders, and a link back to
 * its database repository.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    public interface IDatabaseFolder : IFolder
    {
        void Refresh();

        void AddSubFolder(IDatabaseFolder pFolder);

        void RemoveSubFolder(IDatabaseFolder pFolder);

        IDatabaseRepositoryImpl DatabaseRepository { get; }
    }
}
