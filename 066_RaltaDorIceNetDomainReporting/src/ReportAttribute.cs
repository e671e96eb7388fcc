/*
 * Marks a Report subclass for discovery by ReportHelper. Because AllowMultiple is true, one class
 * can register under several names. ReportHelper creates a separate instance per attribute, and
 * Name becomes that instance's registry key. Display name and description are used only when the
 * reporting config has no entry with that name.
 */
using System;

namespace RaltaDor.IceNet.Domain.Reporting
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class ReportAttribute : Attribute
    {
        private string m_name;
        private string m_displayName;
        private string m_description;

        public ReportAttribute()
        {
        }

        public ReportAttribute(string name, string displayName, string description)
        {
            m_name = name;
            m_displayName = displayName;
            m_description = description;
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string DisplayName
        {
            get { return m_displayName; }
            set { m_displayName = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }
    }
}
