using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Repository options that are bound to a database through Initialize.
    /// </summary>
    public interface IDatabaseRepositoryOptions : vcnwfa
    {
        void Initialize(IDatabase pDatabase);
    }
}
