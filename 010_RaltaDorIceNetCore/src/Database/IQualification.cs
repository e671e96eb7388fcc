/*
 * A qualification with a fixed Id, editable names and description, and Destroy.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IQualification
{
    string Id { get; }

    string Name { get; set; }
    string DisplayName { get; set; }
    string Description { get; set; }

    void Destroy();
}
