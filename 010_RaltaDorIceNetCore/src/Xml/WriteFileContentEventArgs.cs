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

  public WriteFileContentEventArgs(XmlWriter pXmlWriter, IFile pFile, ContentVersion sContentVersion)
  {
    XmlWriter = pXmlWriter;
    File = pFile;
    ContentVersion = sContentVersion;
  }
}
