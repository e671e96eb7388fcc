using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.Lifecycle.Extensibility;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;

/// <summary>
/// Represents a requirement for a transition implemented by a program executed through IExecutable interface.
/// </summary>
public class CTransitionProgramRequirementImpl : CTransitionProgramRequirementImplBase, ITransitionProgramRequirement, ITransitionRequirementExecuteVerify
{
    /// <summary>
    /// Creates a new instance of the <see cref="CTransitionProgramRequirementImpl" /> using the specified repository and object implementation provider.
    /// </summary>
    /// <param name="pRepository">
    /// Repository context for type resolution and communication with the underlying storage.
    /// </param>
    /// <param name="pObject">
    /// Base for implementation this BOx instance.
    /// </param>
    public CTransitionProgramRequirementImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
    {

    }

    /// <summary>
    /// Executes program that verifies the transition requirement.
    /// </summary>
    /// <param name="pLifecycleable"></param>
    /// <param name="pFromState"></param>
    /// <param name="pToState"></param>
    /// <returns>True if requirement is met.</returns>
    public bool VerifyRequirement(ILifecycleable pLifecycleable, IState pFromState, IState pToState)
    {
        // Resolved from ProgramName on each call, so a changed ProgramName takes effect at the
        // next verification.
        var executable = ProgramName.CreateInstance<ILifecycleRequirementExecutable>();

        // The program's result is returned unchanged; it alone decides whether this requirement is
        // met. It also receives this requirement as ITransitionRequirement.
        return executable.VerifyRequirement(Repository, pLifecycleable, pFromState, pToState, Cast<ITransitionRequirement>());
    }

    /// <summary>
    /// Factory creating the execute-verify implementation of this object type.
    /// </summary>
    [ObjectImplAttribute(ObjTypeName = "IceNet.Lifecycle.TransitionProgramRequirement", Interface = typeof(ITransitionRequirementExecuteVerify))]
    public class CTransitionProgramRequirementExecuteVerifyImplFactory : IObjectImplFactory
    {
        /// <summary>
        /// Creates an instance of an object based on the provided repository and object implementation context.
        /// </summary>
        /// <param name="pRepository">
        /// The repository context responsible for resolving and managing the object.
        /// </param>
        /// <param name="pBaseImpl">
        /// The base implementation of the object, providing the runtime context for its behavior.
        /// </param>
        /// <returns>
        /// The instantiated object as an <see cref="IObject"/>.
        /// </returns>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            // The attribute binds this factory to the program-requirement object type and to
            // ITransitionRequirementExecuteVerify. That is the interface
            // CTransitionRequirementImpl.VerifyRequirement asks for through As.
            return new CTransitionProgramRequirementImpl(pRepository, pBaseImpl);
        }
    }
}
