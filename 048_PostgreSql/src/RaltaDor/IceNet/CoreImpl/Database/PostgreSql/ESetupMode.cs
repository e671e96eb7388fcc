/*
 * Defines the two setup modes, creating or upgrading a database schema.
 */
namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

public enum ESetupMode : int
{
    /// <summary>
    /// Being zero, Create is the default value of any unassigned ESetupMode.
    /// </summary>
    Create = 0,
    Upgrade = 1,
}
