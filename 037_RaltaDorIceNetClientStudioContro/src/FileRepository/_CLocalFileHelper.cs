/*
 * Keeps a table of local object records in memory, keyed by Id, and mirrors it to an XML file
 * whose root holds one "Object" element per record. The constructor opens or creates the file and
 * then calls Load to fill the table. Each change made through AppendLocalObjectInfo,
 * RemoveLocalObjectInfo or ChangeLocalObjectInfo rewrites the whole file through Save.
 * GetUniqueFileName checks the table's FileName values to suggest a name not yet in use.
 */
using ICSharpCode.SharpZipLib.Zip;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.FileRepository
{
    public class _CLocalFileHelper
    {
        private System.Xml.XmlDocument m_pDoc;
        private System.Xml.XmlElement m_pRoot;
        /// <summary>
        /// Public, so callers that edit it directly must call Save themselves, or their changes
        /// never reach the file.
        /// </summary>
        public Hashtable m_pLocalObjects = new Hashtable();
        private string m_FileName = "";

        /// <summary>
        /// A missing file is created with an empty root and saved at once, so the Load call below
        /// always finds a document element.
        /// </summary>
        public _CLocalFileHelper(string path)
        {
            if (path != "")
            {
                m_pDoc = new System.Xml.XmlDocument();
                m_FileName = path;
                if (System.IO.File.Exists(path) == true)
                {
                    m_pDoc.Load(path);
                }
                else
                {
                    m_pRoot = m_pDoc.CreateElement("LocalObjectInfo");
                    m_pDoc.AppendChild(m_pRoot);
                    m_pDoc.Save(path);
                }
            }
            Load();
        }
        public void Save()
        {
            // An empty path gives no document and no file, so the table is kept in memory only.
            if (m_pDoc == null)
            {
                return;
            }
            // RemoveAll clears the root's children and attributes, and the loop rewrites the whole
            // table; element order follows Hashtable enumeration, which is not fixed.
            m_pRoot.RemoveAll();
            foreach (LocalObjectInfo sInfo in m_pLocalObjects.Values)
            {
                System.Xml.XmlElement pInfo = m_pDoc.CreateElement("Object");
                pInfo.SetAttribute("Id", sInfo.Id);
                pInfo.SetAttribute("ObjectName", sInfo.ObjectName);
                pInfo.SetAttribute("FileName", sInfo.FileName);
                pInfo.SetAttribute("Version", sInfo.Version.ToString());
                pInfo.SetAttribute("TimeStamp", sInfo.TimeStamp);
                pInfo.SetAttribute("Permissions", sInfo.Permissions.ToString());
                m_pRoot.AppendChild(pInfo);
            }
            m_pDoc.Save(m_FileName);
        }
        public void Load()
        {
            // An empty path gives no document, so there is nothing to load.
            if (m_pDoc == null)
            {
                return;
            }
            m_pRoot = m_pDoc.DocumentElement;
            for (int i = 0; i < m_pRoot.ChildNodes.Count; i++)
            {
                System.Xml.XmlNode pNode = m_pRoot.ChildNodes[i];
                if (pNode.NodeType == System.Xml.XmlNodeType.Element)
                {
                    System.Xml.XmlElement pInfo = (System.Xml.XmlElement)pNode;
                    LocalObjectInfo sInfo = new LocalObjectInfo();
                    sInfo.Id = pInfo.GetAttribute("Id");
                    sInfo.ObjectName = pInfo.GetAttribute("ObjectName");
                    sInfo.FileName = pInfo.GetAttribute("FileName");
                    // GetAttribute returns an empty string for a missing attribute, so a record
                    // without a number here (or without a Permissions name below) throws a
                    // FormatException or ArgumentException, and records read before it stay in the
                    // table.
                    sInfo.Version = int.Parse(pInfo.GetAttribute("Version"));
                    sInfo.TimeStamp = pInfo.GetAttribute("TimeStamp");
                    sInfo.Permissions = (LocalObjectInfoPermissions)Enum.Parse(typeof(LocalObjectInfoPermissions), pInfo.GetAttribute("Permissions"));
                    // When an Id appears twice in the file, the first record wins.
                    if (m_pLocalObjects.Contains(sInfo.Id) == false)
                    {
                        m_pLocalObjects.Add(sInfo.Id, sInfo);
                    }
                }
            }
        }
        public void AppendLocalObjectInfo(LocalObjectInfo sInfo)
        {
            // Hashtable.Add throws on an Id already present, and Save is then skipped.
            m_pLocalObjects.Add(sInfo.Id, sInfo);
            Save();
        }
        public void RemoveLocalObjectInfo(string Id)
        {
            // An Id that is not present is ignored, yet the file is still rewritten.
            m_pLocalObjects.Remove(Id);
            Save();
        }
        /// <summary>
        /// Tries objName first, then prefix_1.ext, prefix_2.ext and so on until no record's
        /// FileName matches, compared case-sensitively; for example, with "report.txt" taken, the
        /// result is "report_1.txt". An empty table returns objName unchanged.
        /// </summary>
        public string GetUniqueFileName(string objName)
        {
            string res = objName;
            int count = 0;
            string tmp = GetRight(objName, ".");
            string prefix = objName.Replace("." + tmp, "");

            if (m_pLocalObjects.Count != 0)
            {
                bool same = true;
                do
                {
                    same = true;
                    string newName = "";
                    if (count == 0)
                    {
                        newName = objName;
                    }
                    else
                    {
                        newName = prefix + "_" + count + "." + tmp;
                    }
                    foreach (LocalObjectInfo sInfo in m_pLocalObjects.Values)
                    {
                        if (sInfo.FileName == newName)
                        {
                            same = false;
                        }
                        // On the pass where no entry matches, every entry sets res, so it ends as
                        // that free candidate.
                        if (same)
                            res = newName;
                    }
                    count++;
                }
                while (same == false);
            }
            return res;
        }
        /// <summary>
        /// Returns the text after the last occurrence of the one-character ch, or an empty string
        /// when ch is absent or is the final character.
        /// </summary>
        private string GetRight(string content, string ch)
        {
            string res = "";

            for (int i = content.Length - 1; i >= 0; i--)
            {
                if (content.Substring(i, 1) == ch)
                {
                    res = content.Substring(i + 1, content.Length - i - 1);
                    return res;
                }
            }
            return res;
        }
        public LocalObjectInfo GetLocalObjectInfo(string Id)
        {
            // An unknown Id yields a fresh default instance rather than null.
            LocalObjectInfo pRes = new LocalObjectInfo();
            if (m_pLocalObjects.Contains(Id))
            {
                pRes = (LocalObjectInfo)m_pLocalObjects[Id];
            }
            return pRes;
        }
        public void ChangeLocalObjectInfo(LocalObjectInfo sInfo)
        {
            // Only existing Ids are replaced; an unknown record is not added, though Save still
            // runs.
            if (m_pLocalObjects.Contains(sInfo.Id))
            {
                m_pLocalObjects.Remove(sInfo.Id);
                m_pLocalObjects.Add(sInfo.Id, sInfo);
            }
            Save();
        }
    }
}
