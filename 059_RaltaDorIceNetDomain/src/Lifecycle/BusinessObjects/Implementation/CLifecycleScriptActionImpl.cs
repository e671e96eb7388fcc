/*
 * Carries out the promote step of a lifecycle script action by handing the work to a runner chosen
 * in configuration. The nested factory is registered through ObjectImpl for the type
 * "IceNet.Lifecycle.LifecycleScriptAction" and the ILifecycleActionExecutePromote interface, and
 * it builds this class around the given base implementation. ExecutePromote reads the runner
 * factory class name from the repository's lifecycle settings and creates that factory by
 * reflection. It then passes the repository, the object being promoted, both states and this
 * action to the runner.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

////////////////////////////////////////////////////////////////////////
/// Class: CLifecycleScriptActionImpl
////////////////////////////////////////////////////////////////////////
/// <summary>
/// Lifecycle action that runs a script from a repository file.
/// </summary>
////////////////////////////////////////////////////////////////////////
public class CLifecycleScriptActionImpl : CLifecycleScriptActionImplBase, ILifecycleScriptAction, ILifecycleActionExecutePromote
/*----------------------------------------------------------------------
  Begin of manually extendable area (CLifecycleScriptActionImpl.cs)
----------------------------------------------------------------------*/
/*--------------------------------------------------------------------
  End of manually extendable area (CLifecycleScriptActionImpl.cs)
--------------------------------------------------------------------*/
{
    #region Constructor

    public CLifecycleScriptActionImpl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    #endregion

    #region ILifecycleActionExecutePromote

    //~ Object implementation ..................................................

    [ObjectImpl(ObjTypeName="IceNet.Lifecycle.LifecycleScriptAction",
      Interface=typeof(ILifecycleActionExecutePromote))]
    public class CLifecycleScriptActionExecutePromoteImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Wraps the supplied base implementation in a new CLifecycleScriptActionImpl. No state is
        /// kept between calls.
        /// </summary>
        public IObject CreateObject(IRepository pRepository,
                                    IObjectImpl pBaseImpl)
        {
            return new CLifecycleScriptActionImpl(pRepository, pBaseImpl);
        }
    }

    //~ Instance methods .......................................................

    public void ExecutePromote(ILifecycleable pLifecycleable,
                             IState pFromState,
                             IState pToState)
    {
        // Settings are looked up per repository, so each repository can name its own runner
        // factory class.
        string runnerFactory = RepositoryConfigBase<LifecycleConfig>.Settings[Repository].ScriptRunnerFactoryClassName;
        // A null or empty class name throws a configuration error before any reflection is tried.
        if (string.IsNullOrEmpty(runnerFactory))
        {
            ExceptionUtils.ThrowConfigurationError(null, "Lifecycle script runner configuration is missing.");
        }

        // A new factory instance is created on each promote. Nothing here caches it.
        ILifecycleScriptRunnerFactory sf = ReflectionUtils.CreateInstance<ILifecycleScriptRunnerFactory>(runnerFactory);
        // Cast<ILifecycleAction>() hands this same object to the runner as the action being
        // executed.
        sf.CreateActionRunner().ExecutePromote(Repository, pLifecycleable, pFromState, pToState, Cast<ILifecycleAction>());
    }
}
#endregion
