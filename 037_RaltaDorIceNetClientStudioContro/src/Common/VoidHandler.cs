/*
 * Parameterless delegate with no return value, for plain callbacks.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Common
{
    public delegate void VoidHandler();
}
