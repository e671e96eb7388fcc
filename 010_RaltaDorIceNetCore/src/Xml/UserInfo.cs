/*
 * Party info for a user, adding password hash and salt strings.
 */
namespace RaltaDor.IceNet.Core.Xml;

public class UserInfo : PartyInfo {

  public string PasswordHash;
  public string PasswordSalt;

  public UserInfo() {}
}
