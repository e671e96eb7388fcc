/*
 * Event delegate carrying AttributeTypeEventArgs in the usual sender-and-args handler shape.
 */
#region Usings

using RaltaDor.IceNet.Client.Studio.WebProxy;

#endregion Usings

namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void AttributeTypeEventHandler(object sender,
        AttributeTypeEventArgs e);
}
