/*
 * Declares two event handler delegate types that take a sender and typed event arguments.
 */
namespace RaltaDor.IceNet.Web.UI
{
    public delegate void AttrValueEventHandler(object sender, AttrValueEventArgs e);

    public delegate void AttrValueControlEventHandler(object sender, AttrValueControlEventArgs e);

}
