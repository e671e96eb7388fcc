/*
 * Event data naming a check-in action and the content version involved, both readonly after
 * construction.
 */
namespace RaltaDor.IceNet.Core.Model.File;

public class FileCheckinEventArgs
{
  public readonly FileCheckinAction CheckinAction;
  public readonly ContentVersion ContentVersion;

  public FileCheckinEventArgs(FileCheckinAction action, ContentVersion version)
  {
    this.CheckinAction = action;
    this.ContentVersion = version;
  }
}
