/*
 * Control contract for showing an array of annotation target infos as search results.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Annotations
{
    public interface IAnnotationTargetsSearchResultControl : UI.IControl
    {
        void ShowItemInfos(AnnotationTargetInfo[] aAnnotationTargetInfos);
    }
}
