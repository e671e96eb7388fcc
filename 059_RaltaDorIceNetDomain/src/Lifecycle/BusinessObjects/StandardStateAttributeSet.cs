namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    /// <summary>
    /// Plain attribute holder for a standard state.
    /// </summary>
    public class StandardStateAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
