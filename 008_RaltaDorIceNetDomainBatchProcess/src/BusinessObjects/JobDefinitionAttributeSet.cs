using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
  /// <summary>
  /// A JobDefinition attributes container.
  /// GetAttributes() of <see cref="IJobDefinition"/> populates this instance, SetAttributes() sets them.
  /// </summary>
  public class JobDefinitionAttributeSet
  {
    //
    // members
    //
    public String Id;
    public String Name;
    public String Description;

    /// <summary>
    /// Each value below is paired with an Is...Assigned flag, which lets an unset attribute be told
    /// apart from a default value such as 0 or null.
    /// </summary>
    public Int64 JobPriority;
    public bool IsJobPriorityAssigned;

    public String ApplicationData;
    public bool IsApplicationDataAssigned;

    public String SerializedData;
    public bool IsSerializedDataAssigned;
  }
}
