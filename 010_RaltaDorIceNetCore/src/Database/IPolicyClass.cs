/*
 * A named policy class that can be renamed, described and destroyed, and that lists its policies.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IPolicyClass
{
    string Id { get; }

    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }

    void Destroy();

    IPolicy[] GetPolicies(); 
}
