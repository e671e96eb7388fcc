/*
 * A profile with a fixed Id, an editable Name and Description, and Destroy.
 */
namespace RaltaDor.IceNet.Core.Database;

public interface IProfile  
{
    string Id { get; }

    string Name { get; set; }
    string Description { get; set; }

    void Destroy();
}
