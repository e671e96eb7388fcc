/*
 * A ListViewItem that carries one repository object's fields in fixed sub-item columns and can
 * rebuild a LocalObjectInfo from them. Both constructors write the same column layout, and every
 * property reads or writes one column by its index.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.FileRepository
{
    public class CFileItem : ListViewItem
    {

        private LocalObjectInfo m_sLocalObjectInfo;
        /// <summary>
        /// Builds a new object from the current column texts on every read, and the backing field
        /// is overwritten each time. Version text "3" becomes 3; text set through the Version
        /// setter that is not numeric makes Convert.ToInt32 throw.
        /// </summary>
        public LocalObjectInfo LocalObjectInfo
        {
            get 
            {
                m_sLocalObjectInfo = new LocalObjectInfo();
                m_sLocalObjectInfo.FileName = this.FileName;
                m_sLocalObjectInfo.Id = this.ObjectId;
                m_sLocalObjectInfo.TimeStamp = this.TimeStamp;
                m_sLocalObjectInfo.Version = Convert.ToInt32(this.Version);
                m_sLocalObjectInfo.ObjectName = this.ObjectName;

                return m_sLocalObjectInfo;
            }
        }


        /// <summary>
        /// SubItems[0] of a ListViewItem is its Text, so the first Add lands at index 1. The Add
        /// order here must match the indexes used by the properties; name is stored again at index
        /// 6 for ObjectName.
        /// </summary>
        public CFileItem(string name, string fileName, string version, string permissions, string id, string timeStamp)
        {
	        this.Text = name;
	        this.SubItems.Add(fileName);
	        this.SubItems.Add(version);
	        this.SubItems.Add(permissions);
	        this.SubItems.Add(id);
	        this.SubItems.Add(timeStamp);
	        this.SubItems.Add(name);
        }

        /// <summary>
        /// Same column layout as the string constructor, with the numeric Version and the
        /// Permissions enum turned into text through ToString.
        /// </summary>
        public CFileItem(LocalObjectInfo pInfo)
        {
	        this.Text = pInfo.ObjectName;
	        this.SubItems.Add(pInfo.FileName);
	        this.SubItems.Add(pInfo.Version.ToString());
	        this.SubItems.Add(pInfo.Permissions.ToString());
	        this.SubItems.Add(pInfo.Id);
	        this.SubItems.Add(pInfo.TimeStamp);
	        this.SubItems.Add(pInfo.ObjectName);
        }

        public string Name
        {
            get { return this.Text; }
        }

        public string FileName
        {
	        get { return this.SubItems[1].Text; }
        }

        public string Version
        {
	        get { return this.SubItems[2].Text; }
	        set { this.SubItems[2].Text = value; }
        }

        public string Permissions
        {
	        get { return this.SubItems[3].Text; }
	        set { this.SubItems[3].Text = value; }
        }

        public string ObjectId
        {
	        get { return this.SubItems[4].Text; }
        }

        public string TimeStamp
        {
	        get { return this.SubItems[5].Text; }
        }

        public string ObjectName
        {
	        get { return this.SubItems[6].Text; }
        }
    }
}
