namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    /// <summary>
    /// Plain attribute holder for a state.
    /// </summary>
    public class StateAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
