/*
 * Builds and throws the engine's BatchHubEngineException values so that each failure carries a
 * fixed message, a numeric code and the values quoted in that message. Every helper passes the
 * caller's inner exception through unchanged and, after the code, repeats the message's variable
 * parts as separate arguments. Codes are grouped by subject: 7101 internal, 7110 deadlock, 7120
 * vault, 7130–7133 queues, 7140–7141 workers, 7150–7154 jobs and 7160–7163 job status transitions.
 */
using RaltaDor.IceNet.Domain.BatchHub.Engine.Service;
using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;

/// <summary>
/// New errors should take an unused code inside the matching subject range.
/// </summary>
public static class BatchHubEngineExceptionUtils
{
    /// <summary>
    /// Returns the exception instead of throwing it, so a caller can write `throw
    /// CreateInternalError(...)` and the compiler then treats that path as ending. The message is
    /// given twice: wrapped in the text and as the raw argument.
    /// </summary>
    public static BatchHubEngineException CreateInternalError(Exception innerException, string message)
        => new BatchHubEngineException($"BatchHub internal error: {message}", innerException,
                                       7101, message);

    /// <summary>
    /// The Throw helpers are void methods, so code after a call is still reachable to the compiler
    /// and may need its own return or throw.
    /// </summary>
    public static void ThrowInternalError(Exception innerException, string message) => throw CreateInternalError(innerException, message);

    /// <summary>
    /// Takes no argument besides the inner exception, so its message never varies.
    /// </summary>
    public static void ThrowDeadlock(Exception innerException)
        => throw new BatchHubEngineException("BatchHub transaction deadlock.", innerException,
                                             7110);

    /// <summary>
    /// The method name passed in appears both in brackets in the text and as the code's argument.
    /// </summary>
    public static void ThrowMethodSupportedForHttpVaultOnly(Exception innerException, string methodName)
        => throw new BatchHubEngineException($"Method [{methodName}] is supported for HTTP/S Vaults only.", innerException,
                                             7120, methodName);


    /// <summary>
    /// Codes 7130–7133 all take the queue name first; the two property errors add the property name
    /// after it.
    /// </summary>
    public static void ThrowQueueNameNotFound(Exception innerException, string queueName)
        => throw new BatchHubEngineException($"BatchQueue [Name={queueName}] not found.", innerException,
                                             7130, queueName);

    public static void ThrowQueueNameDeleteNotEmpty(Exception innerException, string queueName)
        => throw new BatchHubEngineException($"Queue [Name={queueName}] is not empty and cannot be deleted. Use the 'purge' command before.", innerException,
                                             7131, queueName);

    public static void ThrowQueueNamePropertyNameNotFound(Exception innerException, string queueName, string propertyName)
        => throw new BatchHubEngineException($"Queue [Name={queueName}] Property [Name={propertyName}] not found.", innerException,
                                             7132, queueName, propertyName);

    public static void ThrowQueueNamePropertyNameInvalidValueFormat(Exception innerException, string queueName, string propertyName)
        => throw new BatchHubEngineException($"Queue [Name={queueName}] Property [Name={propertyName}] invalid value format.", innerException,
                                             7133, queueName, propertyName);

    /// <summary>
    /// Worker errors 7140 and 7141 take only the worker name.
    /// </summary>
    public static void ThrowWorkerNameNotFound(Exception innerException, string workerName)
        => throw new BatchHubEngineException($"BatchWorker [Name={workerName}] not found.", innerException,
                                             7140, workerName);

    public static void ThrowWorkerNameAlreadyExists(Exception innerException, string workerName)
        => throw new BatchHubEngineException($"BatchWorker [Name={workerName}] already exists.", innerException,
                                             7141, workerName);

    public static void ThrowJobIdNotFound(Exception innerException, string jobId)
        => throw new BatchHubEngineException($"BatchJob [ID={jobId}] not found.", innerException,
                                             7150, jobId);

    public static void ThrowJobFilterError(Exception innerException, string message)
        => throw new BatchHubEngineException($"BatchJob filter error: {message}", innerException,
                                             7151, message);

    /// <summary>
    /// The status enum is passed as its name through ToString, e.g. a value named Failed gives the
    /// argument "Failed".
    /// </summary>
    public static void ThrowJobInvalidCompletionStatus(Exception innerException, BatchJobCompletionStatus status)
        => throw new BatchHubEngineException($"BatchJob invalid completion status [{status}].", innerException,
                                             7152, status.ToString());

    /// <summary>
    /// Takes no value, so neither the text nor the arguments name the lane that was rejected.
    /// </summary>
    public static void ThrowJobInvalidLane(Exception innerException)
        => throw new BatchHubEngineException($"Invalid lane. Lanes must be identified by non-negative numbers.", innerException,
                                             7153);

    /// <summary>
    /// Takes no value, so the error cannot say which of ContentUuid or Content was at fault.
    /// </summary>
    public static void ThrowJobInvalidAttachmentCreateInfo(Exception innerException)
        => throw new BatchHubEngineException("BatchJobAttachmentCreateInfo must contain either non-empty ContentUuid or Content.",
                                             innerException,
                                             7154);

    /// <summary>
    /// The status is a string here rather than an enum and is inserted unchanged into both the text
    /// and the arguments.
    /// </summary>
    public static void ThrowJobCannotSubmitAlreadySubmitted(Exception innerException, string jobId, string status)
        => throw new BatchHubEngineException($"Job [ID={jobId}] cannot be submitted because it has already been submitted and is now in status [{status}].", innerException,
                                             7160, jobId, status);

    public static void ThrowJobCannotResubmitDueToStatus(Exception innerException, string jobId, string status)
        => throw new BatchHubEngineException($"Job [ID={jobId}] cannot be resubmitted because of status [{status}].", innerException,
                                             7161, jobId, status);

    public static void ThrowJobCannotDeactivateDueToStatus(Exception innerException, string jobId, string status)
        => throw new BatchHubEngineException($"Job [ID={jobId}] cannot be deactivated because of status [{status}].", innerException,
                                             7162, jobId, status);

    /// <summary>
    /// The argument order after the code is job id, actual status, then assumed status, the same
    /// order as in the message.
    /// </summary>
    public static void ThrowJobCannotDeleteWrongStatusAssumption(Exception innerException, string jobId, string statusActual, string statusAssumed)
        => throw new BatchHubEngineException($"Job [ID={jobId}] cannot be deleted because the actual status [{statusActual}] does not match the assumed status [{statusAssumed}].", innerException,
                                             7163, jobId, statusActual, statusAssumed);
}
