namespace RaltaDor.IceNet.Core.Database;

/// <summary>
/// Stored as numbers; keep existing values.
/// </summary>
public enum RepositoryMode
{
    Design = 0,
    Runtime = 1,
    // spellings of the product's tests (074)
    DESIGN_TIME = Design,
    ReadWrite = Design,
    Normal = Design,
    RUNTIME = Runtime,
    Static = Runtime,
    Readonly = Runtime,
    FasterSaveDangerous = Runtime
}
