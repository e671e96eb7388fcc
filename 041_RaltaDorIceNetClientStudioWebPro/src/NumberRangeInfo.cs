/*
 * Describes a number range: its identity plus long bounds MinValue and MaxValue.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    public struct NumberRangeInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
        public long MinValue;
        public long MaxValue;
    }
}
