using System;
using System.Collections;
using System.ComponentModel;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// Arguments of the Log event of IDataService: the kind and the text of one service message.
    /// </summary>
    public class LogEventArgs : EventArgs
    {
        public LogEventArgs(LogMsgType msgType, string msg)
        {
            MessageType = msgType;
            Message = msg;
        }

        public LogMsgType MessageType { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// Arguments of the ServiceError event: the result table of the failed call ("Ok", "ErrorMessage", ...).
    /// </summary>
    public class ServiceErrorEventArgs : EventArgs
    {
        public ServiceErrorEventArgs(Hashtable serviceResultValues)
        {
            ServiceResultValues = serviceResultValues;
        }

        public Hashtable ServiceResultValues { get; private set; }
    }

    /// <summary>
    /// Thrown when a service call fails; ServiceResult holds the result table of the call.
    /// </summary>
    public class ServiceErrorException : ApplicationException
    {
        public ServiceErrorException(string message, Hashtable serviceResult)
            : base(message)
        {
            ServiceResult = serviceResult;
        }

        public Hashtable ServiceResult { get; private set; }
    }

    /// <summary>
    /// Progress of a content transfer: the part done so far of the total, and an optional text; a handler
    /// sets Cancel to stop the transfer.
    /// </summary>
    public class ContentTransferEventArgs : CancelEventArgs
    {
        public ContentTransferEventArgs(long progress, long progressTotal)
            : this(progress, progressTotal, null)
        {
        }

        public ContentTransferEventArgs(long progress, long progressTotal, string message)
        {
            Progress = progress;
            ProgressTotal = progressTotal;
            Message = message;
        }

        public long Progress { get; private set; }
        public long ProgressTotal { get; private set; }
        public string Message { get; private set; }
    }

    /// <summary>
    /// Asks whether a package dependency from the dependent to the depending package may be created;
    /// a handler sets Cancel to decline it.
    /// </summary>
    public class RequestPackageDependencyEventArgs : CancelEventArgs
    {
        public RequestPackageDependencyEventArgs(string dependentPackageName, string dependingPackageName)
        {
            DependentPackageName = dependentPackageName;
            DependingPackageName = dependingPackageName;
        }

        public string DependentPackageName { get; private set; }
        public string DependingPackageName { get; private set; }
    }
}
