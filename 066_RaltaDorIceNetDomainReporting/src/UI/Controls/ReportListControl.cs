/*
 * Declares an empty internal class with no members.
 */
namespace RaltaDor.IceNet.Domain.Reporting.UI.Controls
{
    class ReportListControl
    {
    }
}
