/*
 * Declares two classes that have no fields or methods.
 */
namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    public class WorkerStatusJob
    {

    }

    public class WorkerStatusResult
    {
    }
}
