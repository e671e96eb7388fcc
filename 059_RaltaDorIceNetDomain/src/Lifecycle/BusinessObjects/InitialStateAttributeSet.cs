/*
 * Plain field container for an Id, Name and Description string, with no behaviour.
 */
namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    public class InitialStateAttributeSet
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
