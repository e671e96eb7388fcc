namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    /// <summary>
    /// Plain attribute holder for a transition.
    /// </summary>
    public class TransitionAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
