/*
 * Declares the handler delegate for events that carry BeforeDeleteEventEventArgs.
 */
namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    public delegate void BeforeDeleteEventEventHandler(object sender, BeforeDeleteEventEventArgs e);
}
