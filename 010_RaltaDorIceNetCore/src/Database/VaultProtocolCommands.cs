/*
 * String constants naming the vault protocol commands, with AllCommands listing all eleven in
 * declaration order.
 */
namespace RaltaDor.IceNet.Core.Database;

public static class VaultProtocolCommands {
  public const string Create = "create";
  public const string CreateStart = "create-start";
  public const string CreateContinue = "create-continue";
  public const string CreateComplete = "create-complete";
  public const string CreateCancel = "create-cancel";
  public const string Append = "append";
  public const string Delete = "delete";
  public const string Read = "read";
  public const string ReadPart = "readpart";
  public const string GetSize = "getsize";
  public const string List = "list";

  /// <summary>
  /// This array is built once from the constants. A new constant appears here only if it is added
  /// by hand, and the elements can still be overwritten because only the reference is readonly.
  /// </summary>
  public static readonly string[] AllCommands = new[] {
    Create,
    CreateStart,
    CreateContinue,
    CreateComplete,
    CreateCancel,
    Append,
    Delete,
    Read,
    ReadPart,
    GetSize,
    List
  };
}
