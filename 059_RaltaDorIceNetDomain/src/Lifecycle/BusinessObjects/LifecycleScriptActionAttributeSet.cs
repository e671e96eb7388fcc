/*
 * Plain field container with Id, Name, Description and Extension strings plus the
 * IsExtensionAssigned flag, with no logic.
 */
namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    public class LifecycleScriptActionAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
        public string Extension;
        public bool IsExtensionAssigned;
    }
}
