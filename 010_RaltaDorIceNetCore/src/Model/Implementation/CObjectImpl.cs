namespace RaltaDor.IceNet.Core.Model.Implementation;

/// <summary>
/// Base implementation of an object (what Cast&lt;IObject&gt;() returns) with access to the
/// object's trail, the appendable blob stored with the object.
/// </summary>
public interface CObjectImpl : IObjectImpl
{
    /// <summary>
    /// Appends content to the trail without reading what is there.
    /// </summary>
    void AppendAttrValue(byte[] aContent);

    /// <summary>
    /// Empties the trail.
    /// </summary>
    void DeleteAttrValues();

    /// <summary>
    /// The whole trail; empty when nothing was written.
    /// </summary>
    byte[] GetMessagesData();
}
