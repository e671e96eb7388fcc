/*
 * Holds a settable user name and timestamp, exposed as IDatabaseRepository.UpdateContext.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IUpdateContext
{
    string UserName { get; set; }
    DateTime Timestamp { get; set; }
}
