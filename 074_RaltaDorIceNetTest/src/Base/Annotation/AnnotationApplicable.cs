namespace RaltaDor.IceNet.Test.Base.Annotation
{
    /// <summary>
    /// The model items an annotation type can be applied to, as the annotationApplyableTo policy names them.
    /// </summary>
    public static class AnnotationApplicable
    {
        public const string RelType = "RelType";
    }
}
