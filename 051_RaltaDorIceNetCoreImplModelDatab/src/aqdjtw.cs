using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Implementation registry handed to the repository (053's ObjectImplContext); cettgm drops the
    /// cached registry of the database so the next lookup rebuilds it.
    /// </summary>
    public interface aqdjtw : IObjectImplRegistry
    {
        void cettgm(IDatabase pDatabase);
    }
}
