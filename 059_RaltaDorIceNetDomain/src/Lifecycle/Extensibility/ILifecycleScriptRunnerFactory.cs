namespace RaltaDor.IceNet.Domain.Lifecycle.Extensibility
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Defines a script runner factory.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Runner", Justification = "The word Runner is a clear enough description of what the method acutally does, but it is not an officially recognized word.")]
    public interface ILifecycleScriptRunnerFactory
    {
        /// <summary>
        /// Create a new lifecycle action script extension.
        /// </summary>
        /// <returns>A new instance of the lifecycle action script extension.</returns>
        ILifecycleActionExecutable CreateActionRunner();

        /// <summary>
        /// Create a new lifecycle transition requirement script extension.
        /// </summary>
        /// <returns>A new instance of the transition requirement script extension.</returns>
        ILifecycleRequirementExecutable CreateRequirementRunner();
    }
}
