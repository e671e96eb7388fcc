namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a folder, with its creation and change stamps.
  /// </summary>
  public class FolderInfoEx
  {
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string createdBy { get; set; }
    public string createdOn { get; set; }
    public string changedBy { get; set; }
    public string changedOn { get; set; }
  }
}
