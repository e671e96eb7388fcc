/*
 * Four sync modes, valued 0 to 3 in declaration order.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public enum SyncMode
    {
        AddNothing,
        Complete,
        AddToComplete,
        Complex
    }
}
