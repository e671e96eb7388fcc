namespace RaltaDor.IceNet.Core.Model.File;

/// <summary>
/// Gives the bytes of a file's latest content version in one piece.
/// </summary>
public interface IContentStorage
{
    /// <summary>
    /// The content of the latest version, or null when the file has no version.
    /// </summary>
    byte[] Content { get; }
}

/// <summary>
/// Administrative access to a file's content.
/// </summary>
public interface IFileAdmin
{
    /// <summary>
    /// Points the latest version at other, already stored content; description and file name of
    /// the version stay as they are.
    /// </summary>
    void SetContent(string contentUuid);
}
