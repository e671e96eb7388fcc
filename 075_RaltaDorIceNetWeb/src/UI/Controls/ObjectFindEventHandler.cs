/*
 * Declares the handler signature for events that carry an ObjectFindEventArgs.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public delegate void ObjectFindEventHandler(object sender, ObjectFindEventArgs e);
}
