/*
 * A name and value string pair, as used by IVault.GetParameters and SetParameters.
 */
namespace RaltaDor.IceNet.Core.Database;

public struct VaultParameter
{
    public string Name, Value;
}
