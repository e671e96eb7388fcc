/*
 * Keeps a local workfolder for each service connection under the user's local application data,
 * split by the assembly's major version. A mapping file, workfolders.xml, links connection names
 * to randomly numbered folder names. Each workfolder holds contents.xml, whose root element lists
 * one Object element per repository object. The constructor prepares folders and documents; later
 * reads use the in-memory document, while each public change edits it and then rewrites
 * contents.xml.
 */
using System.IO;
using System;
using System.Xml;
using RaltaDor.IceNet.Client.Studio.WebProxy;

namespace RaltaDor.IceNet.Client.Studio.Controls.FileRepository
{
    public class CLocalFileHelper
    {
        private IDataService m_pService = null;
        private string m_workfolderPath = null;
        private XmlDocument m_xdWorkfolder;
        private XmlElement m_xeRoot = null;

        private XmlDocument m_xdMapping;
        private string m_mappingFileName;

        #region Constructors

        public CLocalFileHelper(IDataService pService)
        {
            m_pService = pService;

            // The main directory must exist before the mapping file is loaded or created inside
            // it.
            CreateMainWorkfoldersDirectory();

            m_mappingFileName = Path.Combine(GetMainWorkfoldersPath(), "workfolders.xml");
            m_xdMapping = GetMappingFile();

            // Looks up the folder for this connection name; on no match a new folder is created
            // and recorded, which also saves the mapping file.
            if ((m_workfolderPath = GetWorkfolder(m_pService.ConnectionName)) == null)
                m_workfolderPath = AddWorkfolder(m_pService.ConnectionName);


            m_xdWorkfolder = GetWorkfolderContents(m_workfolderPath);
            // The root element is cached here, and every content lookup and edit goes through it.
            // If a loaded contents.xml has no LocalObjectInfo root, this is null.
            m_xeRoot = m_xdWorkfolder["LocalObjectInfo"];
        }

        #endregion

        #region public properties

        public string WorkfolderPath
        {
            get
            {
                return m_workfolderPath;
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// On a missing file, an empty document with just the root is written to disk at once, so
        /// the file exists from the first use.
        /// </summary>
        private XmlDocument GetWorkfolderContents(string workfolderPath)
        {
            string path = Path.Combine(workfolderPath, "contents.xml");
            XmlDocument xdWorkfolderContents = new XmlDocument();
            if (File.Exists(path))
            { // Falls die Datei bereits existiert...
                xdWorkfolderContents.Load(path);
            }
            else
            { // ...ansonsten wird die Datei komplett neu angelegt...
                XmlElement root = xdWorkfolderContents.CreateElement("LocalObjectInfo");
                xdWorkfolderContents.AppendChild(root);
                xdWorkfolderContents.Save(path);
            }

            return xdWorkfolderContents;
        }

        /// <summary>
        /// Works as add-or-replace: an element with the same Id is reused, otherwise a new one is
        /// appended. All attributes are rewritten; Locked is stored as "True" or "False" by
        /// bool.ToString.
        /// </summary>
        private void AddContent(LocalObjectInfo pInfo)
        {
            XmlElement xeContent = GetContent(pInfo.Id);
            if (xeContent == null) 
            { // ...falls das Element noch nicht vorhanden ist...
                xeContent = m_xdWorkfolder.CreateElement("Object");
                m_xeRoot.AppendChild(xeContent);
            }
            xeContent.SetAttribute("Id", pInfo.Id);
            xeContent.SetAttribute("ObjectName", pInfo.ObjectName);
            xeContent.SetAttribute("FileName", pInfo.FileName);
            xeContent.SetAttribute("Version", pInfo.Version.ToString());
            xeContent.SetAttribute("TimeStamp", pInfo.TimeStamp);
            xeContent.SetAttribute("Permissions", pInfo.Permissions.ToString());
            xeContent.SetAttribute("Locked", pInfo.Locked.ToString());
            xeContent.SetAttribute("LockedBy", pInfo.LockedBy);
        }

        private void RemoveContent(string id)
        {
            XmlElement xeContent = GetContent(id);
            if (xeContent != null) 
            {
                m_xeRoot.RemoveChild(xeContent);
            }
        }

        /// <summary>
        /// Linear scan that returns the first element whose Id matches, or null when none does or
        /// the list is empty.
        /// </summary>
        private XmlElement GetContent(string id)
        {
            foreach (XmlElement e in m_xeRoot.ChildNodes)
            {
                if (e.GetAttribute("Id") == id)
                {
                    return e;
                }
            }
            return null;
        }
		
        #endregion

        #region public methods

        public RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo[] GetLocalObjectInfos()
        {
	        // The array has one slot per child node of the root, in document order.
	        RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo[] pInfos = new RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo[m_xeRoot.ChildNodes.Count];
	        for (int i = 0; i < pInfos.Length; i++)
	        {
		        pInfos[i] = GetLocalObjectInfo(m_xeRoot.ChildNodes[i] as XmlElement);
	        }

	        return pInfos;
        }

        public RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo GetLocalObjectInfo(string id)
        {
            XmlElement xeContent = GetContent(id);
            if (xeContent!=null)
            {
                return GetLocalObjectInfo(xeContent);
            }
            // An unknown id yields a default LocalObjectInfo rather than null;
            // GetLocalObjectInfoExists tells the two cases apart.
            return new RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo();
        }

        private RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo GetLocalObjectInfo(XmlElement xeContent)
        {

            // Version must hold an integer and Permissions a name of the enum as ToString wrote
            // it, or parsing throws. A missing or empty Locked attribute reads as false.
            return new RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo
            {
                Id = xeContent.GetAttribute("Id"),
                ObjectName = xeContent.GetAttribute("ObjectName"),
                FileName = xeContent.GetAttribute("FileName"),
                Version = int.Parse(xeContent.GetAttribute("Version")),
                TimeStamp = xeContent.GetAttribute("TimeStamp"),
                Permissions = (LocalObjectInfoPermissions)Enum.Parse(typeof(LocalObjectInfoPermissions), xeContent.GetAttribute("Permissions")),
                Locked = (!string.IsNullOrEmpty(xeContent.GetAttribute("Locked")))? bool.Parse(xeContent.GetAttribute("Locked")) : false,
                LockedBy = xeContent.GetAttribute("LockedBy"),
            };

        }

        public bool GetLocalObjectInfoExists(string id)
        {
            if (GetContent(id) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Records the connection under a fresh random folder name, creates that directory and
        /// saves the mapping file only after both attributes are set. Returns the full path of the
        /// folder.
        /// </summary>
        private string AddWorkfolder(string connection)
        {
	        XmlElement xeWorkfolder = m_xdMapping.CreateElement("Workfolder");
	        m_xdMapping["Workfolders"].AppendChild(xeWorkfolder);
	        string name = GetUniqueWorkfolderName();
	        string path = Path.Combine(GetMainWorkfoldersPath(), name);
	        Directory.CreateDirectory(path);
                        
	        xeWorkfolder.SetAttribute("Name", name);
	        xeWorkfolder.SetAttribute("Connection", connection);

	        m_xdMapping.Save(m_mappingFileName);

	        return path;
        }

        /// <summary>
        /// Returns the full path for the first Workfolder element whose Connection matches, or
        /// null.
        /// </summary>
        private string GetWorkfolder(string connection)
        {
	        foreach (XmlElement e in m_xdMapping["Workfolders"].ChildNodes)
	        {
		        if (e.GetAttribute("Connection") == connection)
		        {
                    return Path.Combine(GetMainWorkfoldersPath(), e.GetAttribute("Name"));
		        }
	        }

	        return null;
        }

        private XmlDocument GetMappingFile()
        {
	        XmlDocument mappingDocument = new XmlDocument();
	        if (File.Exists(m_mappingFileName))
	        {
		        mappingDocument.Load(m_mappingFileName);
	        }
	        else
	        {
		        XmlElement root = mappingDocument.CreateElement("Workfolders");
		        mappingDocument.AppendChild(root);
		        mappingDocument.Save(m_mappingFileName);
	        }

	        return mappingDocument;
        }

        private string GetMainWorkfoldersPath()
        {
            // For an assembly with major version 3 this ends in Workspaces\V3, so each major
            // version keeps its own workspaces and mapping file.
            return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "RaltaDor", "ice.NET", "Studio", "Workspaces"), "V" + this.GetType().Assembly.GetName().Version.Major.ToString());
        }

        private string GetUniqueWorkfolderName()
        {
	        string unique;
	        do
	        {
		        // Random.Next excludes its upper bound, giving a seven-digit number from 1000000
		        // to 9999998; draws repeat while a directory with that name already exists.
		        unique = new Random().Next(1000000, 9999999).ToString();
	        } while (Directory.Exists(Path.Combine(GetMainWorkfoldersPath(), unique)));

	        return unique;
        }

        private void CreateMainWorkfoldersDirectory()
        {
	        string path = GetMainWorkfoldersPath();
	        if (!Directory.Exists(path))
		        Directory.CreateDirectory(path);
        }

        /// <summary>
        /// Writes only contents.xml; the mapping file is saved separately in AddWorkfolder.
        /// </summary>
        private void Save()
        {
            m_xdWorkfolder.Save(Path.Combine(m_workfolderPath, "contents.xml"));
        }

        /// <summary>
        /// Updates an existing entry in place or appends a new one, then persists the whole
        /// document.
        /// </summary>
        public void AppendLocalObjectInfo(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sInfo)
        {
	        AddContent(sInfo);
            Save();
        }

        public void RemoveLocalObjectInfo(string id)
        {
	        RemoveContent(id);
	        Save();
        }

        /// <summary>
        /// Tries the name as given, then inserts a counter before the extension: if "report.docx"
        /// exists, "report[1].docx" is tried, then "report[2].docx". Only files on disk in the
        /// workfolder are checked, not entries in contents.xml.
        /// </summary>
        public string GetUniqueFileName(string objName)
        {
	        int i = 0;
            string unique;
	        do
	        {
		        if (i == 0)
		        {
			        unique = objName;
		        }
                else
		        {
			        unique = Path.GetFileNameWithoutExtension(objName) + "[" + i.ToString() + "]" + Path.GetExtension(objName);
		        }

		        i++;
	        } while (File.Exists(Path.Combine(WorkfolderPath, unique)));

	        return unique;
        }

        /// <summary>
        /// Removing first and then adding places the entry at the end of the list, unlike
        /// AppendLocalObjectInfo, which keeps an existing entry's position.
        /// </summary>
        public void ChangeLocalObjectInfo(RaltaDor.IceNet.Client.Studio.WebProxy.LocalObjectInfo sInfo)
        {
	        RemoveContent(sInfo.Id);
	        AddContent(sInfo);

	        Save();
        }

        #endregion
    }
}
