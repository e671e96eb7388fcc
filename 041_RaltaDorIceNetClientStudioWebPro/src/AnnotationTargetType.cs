namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    /// <summary>
    /// Kinds of model item an annotation can be attached to.
    /// </summary>
    public enum AnnotationTargetType
    {
        Package,
        AttrType,
        ObjType,
        RelType,
        ObjAttrDef,
        RelAttrDef
    }
}
