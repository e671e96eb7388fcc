/*
 * A single name and value pair, both held as strings.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public struct ReportParam
    {
        public string Name;
        public string Value;
    }
}
