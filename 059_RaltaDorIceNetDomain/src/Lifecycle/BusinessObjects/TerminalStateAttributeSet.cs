namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    /// <summary>
    /// Plain attribute holder for a terminal state.
    /// </summary>
    public class TerminalStateAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
