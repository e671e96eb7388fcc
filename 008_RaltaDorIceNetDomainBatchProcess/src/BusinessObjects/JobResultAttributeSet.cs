using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
  /// <summary>
  /// A JobResult attributes container.
  /// GetAttributes() of <see cref="IJobResult"/> populates this instance, SetAttributes() sets them.
  /// </summary>
  public class JobResultAttributeSet
  {
    //
    // members
    //
    public String Id;
    public String Name;
    public String Description;

    /// <summary>
    /// Every attribute in this set is stored as a string and carries its own assigned flag, so an
    /// unset value is distinct from an empty one.
    /// </summary>
    public String CorrelationId;
    public bool IsCorrelationIdAssigned;

    public String JobStatus;
    public bool IsJobStatusAssigned;

    public String CompletionStatus;
    public bool IsCompletionStatusAssigned;

    public String ApplicationData;
    public bool IsApplicationDataAssigned;

    public String SerializedData;
    public bool IsSerializedDataAssigned;
  }
}
