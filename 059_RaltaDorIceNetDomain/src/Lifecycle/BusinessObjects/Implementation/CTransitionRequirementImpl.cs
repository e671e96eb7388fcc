using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;

/// <summary>
/// Represents a base for all transition requirements.
/// </summary>
public class CTransitionRequirementImpl : CTransitionRequirementImplBase, ITransitionRequirement
{
    /// <summary>
    /// Creates implementation for given repository and implementation base on <see cref="CObjectImplBase"/>.
    /// </summary>
    /// <param name="pRepository">Repository context</param>
    /// <param name="pObject">Implementation base</param>
    public CTransitionRequirementImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
    {

    }

    /// <summary>
    /// Verifies that the transition requirement is met.
    /// </summary>
    /// <param name="pLifecycleable">Object to verify. Must implements <see cref="ILifecycleable"/></param>
    /// <param name="pFromState">From state</param>
    /// <param name="pToState">To state</param>
    /// <returns>True if the transition requirement is met.</returns> 
    public bool VerifyRequirement(ILifecycleable pLifecycleable, IState pFromState, IState pToState)
    {
        // As returns null when this object has no execute-verify implementation, for example a
        // plain requirement with no program behind it.
        var executeVerify = As<ITransitionRequirementExecuteVerify>();
        if (executeVerify == null)
        {
            // A requirement that cannot be evaluated raises an error instead of counting as met or
            // failed.
            LifecycleUtils.ThrowTransitionRequirementDoesNotImplementExecuteVerify(null, Id, Name);
        }

        // The concrete implementation decides; for a program requirement it runs the configured
        // program.
        return executeVerify.VerifyRequirement(pLifecycleable, pFromState, pToState);
    }
}
