/*
 * Mutable value type with three public string fields, copied on assignment.
 */
namespace RaltaDor.IceNet.Web.Portal
{
    public struct PageInfo
    {
        public string Id;
        public string Name;
        public string Description;
    }
}
