/*
 * Holds a display name paired with an integer value, both set by the constructor.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    public struct AclCustomAuthLevel
    {
        public string DisplayName;
        public int Value;

        public AclCustomAuthLevel(string displayName, int value)
        {
            DisplayName = displayName;
            Value = value;
        }
    }
}
