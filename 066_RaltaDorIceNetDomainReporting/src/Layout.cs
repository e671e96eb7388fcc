/*
 * Holds the descriptive data of one report layout: its name, description, layout type, result MIME
 * type and XSL file path. The fields are internal, so only code in this assembly sets them, and
 * outside code reads them through get-only properties that return the stored values unchanged.
 */
using System;
using System.Data.Common;
using System.Web;
using System.IO;
using System.Security.Principal;

using Core=RaltaDor.IceNet.Core;
using Database=RaltaDor.IceNet.Core.Database;
using Sdk=RaltaDor.IceNet.Sdk;
using Web=RaltaDor.IceNet.Web;
using Ajax=RaltaDor.IceNet.Web.Ajax;
using IceNetWeb=RaltaDor.IceNet.Web;

using Messaging=RaltaDor.IceNet.Domain.Messaging;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class Layout
    {

        // Variables
        internal string m_name;
        internal string m_description;
        internal LayoutType m_type;
        internal string m_resultType;			// File MimeType
        internal string m_xslFilePath;

        public string Name
        {
            get { return m_name; }
        }
        public string Description
        {
            get { return m_description; }
        }
        public LayoutType Type
        {
            get { return m_type; }
        }
        public string ResultType
        {
            get { return m_resultType; }
        }
        /// <summary>
        /// Each string property returns null until code in this assembly assigns its field.
        /// </summary>
        public string XslFilePath
        {
            get { return m_xslFilePath; }
        }
    }
}
