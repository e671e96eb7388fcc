/*
 * Serves the FolderInfo object type for three interfaces, the folder info itself and its create
 * and move event handling, by wrapping the base implementation in a CFolderInfoImpl.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Folders.BusinessObjects.Implementation
{
    [ObjectImplAttribute( ObjTypeName = "IceNet.Folders.FolderInfo", Interface = typeof( IFolderInfo ))]
    [ObjectImplAttribute( ObjTypeName = "IceNet.Folders.FolderInfo", Interface = typeof( IObjectEventCreateImpl ))]
    [ObjectImplAttribute( ObjTypeName = "IceNet.Folders.FolderInfo", Interface = typeof( IObjectEventMoveImpl ))]
    public class CFolderInfoImplFactory: IObjectImplFactory
    {
        public IObject CreateObject( IRepository pRepository, IObjectImpl pBaseImpl )
        {
            // Creates a fresh wrapper on every call; nothing is cached.
            return new CFolderInfoImpl( pRepository, pBaseImpl );
        }
    }
}
