/*
 * Extends the chart contract for organization charts: it displays one party, a set of party ids,
 * or all parties, groups, roles or users, each returning a success flag.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart
{
    using Common;
    using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
    using WebProxy;

    public interface IOrganizationChartControl : IChartControl
    {
        bool DisplayParty(string partyId);

        bool DisplayParties(string[] aPartyId);

        bool DisplayAllParties();
        
        bool DisplayAllGroups();
        
        bool DisplayAllRoles();
        
        bool DisplayAllUsers();
    }
}
