namespace RaltaDor.IceNet.Core.Model;

public interface IAnnotation : IObject
{
    /// <summary>
    /// Get-only; this interface offers no way to retarget or move an annotation.
    /// </summary>
    IAnnotationTarget AnnotationTarget { get; }
    IPackage Package { get; }
}
