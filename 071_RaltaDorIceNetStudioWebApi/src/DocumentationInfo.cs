namespace RaltaDor.IceNet.Studio.Web.Api
{
  /// <summary>
  /// Structure holding information about a documentation object and its folder.
  /// </summary>
  public class DocumentationInfo
  {
    public string id { get; set; }
    public string name { get; set; }
    public string description { get; set; }
    public string folderId { get; set; }
    public string folderName { get; set; }
  }
}
