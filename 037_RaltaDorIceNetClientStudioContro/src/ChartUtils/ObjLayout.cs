/*
 * Object layout directions; Top is zero, so default(ObjLayout) is Top.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ChartUtils
{
    public enum ObjLayout
    {
        Top,
        Bottom,
        Left,
        Right
    }
}
