using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    /// <summary>
    /// Business object interface of the object type; its members are declared in ILifecycleScriptActionBase.
    /// </summary>
    public interface ILifecycleScriptAction : ILifecycleScriptActionBase, IObject
    {
    }
}
