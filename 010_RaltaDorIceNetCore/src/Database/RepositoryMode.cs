/*
 * Two modes, Design (0) and Runtime (1); an unset value reads as Design.
 */
namespace RaltaDor.IceNet.Core.Database;

public enum RepositoryMode
{
    Design = 0,
    Runtime = 1
}
