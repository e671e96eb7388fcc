/*
 * Gives two permission levels; View, value 0, is the default.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public enum LocalObjectInfoPermissions
    {
        View,
        Edit
    }
}
