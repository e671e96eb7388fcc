using NUnit.Framework;

namespace BatchHubWeb.Tests
{
    public partial class BatchHubSitesTests
    {
        SiteHost ui;
    }
}
