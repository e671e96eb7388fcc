using System.Collections.Generic;

/// <summary>
/// Exposes the stored objects held directly as children.
/// </summary>
public interface IChildContainer
{
    List<StoredObject> Children { get; }
}
