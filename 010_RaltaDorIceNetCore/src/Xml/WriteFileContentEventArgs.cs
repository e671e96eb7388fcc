using System;
using System.Xml;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Core.Xml;

/// <summary>
/// Event data for writing one file version to XML; all three fields are public and can be replaced
/// by handlers.
/// </summary>
public class WriteFileContentEventArgs : EventArgs
{
  public XmlWriter XmlWriter;
  public IFile File;
  public ContentVersion ContentVersion;
  /// <summary>
  /// Tells the handlers that follow whether the content still has to be written; a handler that
  /// writes the content itself (or leaves it out on purpose) sets it to false. The data exporter
  /// writes no content of its own.
  /// </summary>
  public bool WriteStream = true;

  public WriteFileContentEventArgs(XmlWriter pXmlWriter, IFile pFile, ContentVersion sContentVersion)
  {
    XmlWriter = pXmlWriter;
    File = pFile;
    ContentVersion = sContentVersion;
  }
}
