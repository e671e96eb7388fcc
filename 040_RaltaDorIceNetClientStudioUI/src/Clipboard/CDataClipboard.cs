using System;
using System.Xml.Serialization;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.UI.Clipboard
{
    /// <summary>
    /// What the receiver of clipboard data does with it: copy or move folders and objects, or show
    /// the objects (e.g. in a chart).
    /// </summary>
    public enum ClipboardAction
    {
        Copy,
        Cut,
        ObjectAction
    }

    /// <summary>
    /// Folders and objects put on the clipboard, with the service (URL) they come from.
    /// </summary>
    [Serializable]
    public class CDataClipboardObject
    {
        public ClipboardAction m_Action;
        public string ServiceUrl;
        public FolderInfo[] FolderInfo;
        public ObjectInfo[] ObjectInfo;

        public CDataClipboardObject()
        {
        }

        public CDataClipboardObject(ClipboardAction action, string serviceUrl, FolderInfo[] aFolderInfo, ObjectInfo[] aObjectInfo)
        {
            m_Action = action;
            ServiceUrl = serviceUrl;
            FolderInfo = aFolderInfo;
            ObjectInfo = aObjectInfo;
        }
    }

    /// <summary>
    /// Puts Studio items on the system clipboard (as XML in an own format) and reads them back;
    /// items of another service (URL) are not taken.
    /// </summary>
    public class CDataClipboard
    {
        public const string ClipboardFormat = "RaltaDor.IceNet.Client.Studio.DataClipboard";

        public void SetSelectedToClipboard(CDataClipboardObject pObject)
        {
            using (System.IO.StringWriter writer = new System.IO.StringWriter())
            {
                new XmlSerializer(typeof(CDataClipboardObject)).Serialize(writer, pObject);
                System.Windows.Forms.Clipboard.SetData(ClipboardFormat, writer.ToString());
            }
        }

        public bool CheckForData()
        {
            return System.Windows.Forms.Clipboard.ContainsData(ClipboardFormat);
        }

        public bool GetSelectedFromClipboard(string serviceUrl, out CDataClipboardObject pObject)
        {
            pObject = null;
            string xml = System.Windows.Forms.Clipboard.GetData(ClipboardFormat) as string;
            if (string.IsNullOrEmpty(xml))
                return false;
            using (System.IO.StringReader reader = new System.IO.StringReader(xml))
            {
                CDataClipboardObject pRead = (CDataClipboardObject)new XmlSerializer(typeof(CDataClipboardObject)).Deserialize(reader);
                if (pRead.ServiceUrl != serviceUrl)
                    return false;
                pObject = pRead;
            }
            return true;
        }
    }
}
