namespace RaltaDor.IceNet.Core.Model;

// Access to the trail of an object: a blob stored with the object that grows by appending
// (audit trail entries, notification messages). The object returned by Cast<IObject>() (the base
// implementation of the object) offers these views of it.

/// <summary>
/// The trail of an object as the audit trail's retrace content.
/// </summary>
public interface IBaseObject
{
    /// <summary>
    /// Starts an empty trail; content written before is dropped.
    /// </summary>
    void RetraceCreate();

    /// <summary>
    /// Appends audit trail content to the trail.
    /// </summary>
    void RetraceUpdateAuditTrailContent(byte[] aXmlContent);

    /// <summary>
    /// The whole trail; empty when nothing was written.
    /// </summary>
    byte[] RetraceReadAuditTrailContent();
}

/// <summary>
/// The trail of an object as one blob.
/// </summary>
public interface IBlobObject
{
    /// <summary>
    /// Replaces the trail with the given content.
    /// </summary>
    void SetBlob(byte[] aContent);

    /// <summary>
    /// The whole trail; empty when nothing was written.
    /// </summary>
    byte[] GetBlob();
}
