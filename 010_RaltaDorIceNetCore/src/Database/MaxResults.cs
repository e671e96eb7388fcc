/*
 * Holds Unlimited, equal to 0, as a named constant instead of a bare zero.
 */
namespace RaltaDor.IceNet.Core.Database;

public static class MaxResults
{
    public const int Unlimited = 0;
}
