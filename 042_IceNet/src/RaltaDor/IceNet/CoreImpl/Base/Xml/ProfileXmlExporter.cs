/*
 * Writes chosen parties and named profiles as one Administration XML element to a writer the
 * caller passes in. Callers fill Parties and Profiles and set the flags before calling Export.
 * Export keeps the writer in a field, then writes the parties section and then the profiles
 * section, resolving each profile name through the repository. The flags add user password hash
 * and salt, per-party login-information objects keyed by ObjectKeyPrefix, and permission lists.
 * Any exception is logged and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database;
using System.Xml;
using System.Globalization;
using System.Reflection;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.UserManagement;

namespace RaltaDor.IceNet.CoreImpl.Base.Xml
{
    public class ProfileXmlExporter : IXmlAdminExporter
    {
        internal IDatabaseRepository mRepository;
        /// <summary>
        /// Set only by Export and read by every write step, so doWriteXml must not run before
        /// Export has assigned it.
        /// </summary>
        internal XmlWriter mWriter;
        internal bool mIncludeAccessControlLists;
        internal bool mIncludePasswords;
        internal string mObjectKeyPrefix;
        /// <summary>
        /// Filled by callers through Parties; the export only reads it, and an empty list leaves
        /// out the whole Parties element.
        /// </summary>
        internal List<IParty> mParties = new List<IParty>();
        /// <summary>
        /// Holds profile names rather than profile objects; each name is looked up in the
        /// repository only while the Profiles section is written.
        /// </summary>
        internal List<String> mProfiles = new List<string>();

        public ProfileXmlExporter(IDatabaseRepository pRepository)
        {
            mRepository = pRepository;
        }

        public bool IncludeAccessControlLists
        {
            get { return mIncludeAccessControlLists; }
            set { mIncludeAccessControlLists = value; }
        }

        public bool IncludePasswords
        {
            get { return mIncludePasswords; }
            set { mIncludePasswords = value; }
        }

        /// <returns>content prefix for login information</returns>
        public string ObjectKeyPrefix
        {
            get { return mObjectKeyPrefix; }
            set { mObjectKeyPrefix = value; }
        }

        public ICollection<IParty> Parties
        {
            get { return mParties; }
        }

        public ICollection<string> Profiles
        {
            get { return mProfiles; }
        }

        public void Export(XmlWriter pXml)
        {
            // The writer is not opened or closed here; the caller owns it and must close any
            // enclosing elements and the document.
            mWriter = pXml;
            doExport();
        }

        private void doExport()
        {
            try
            {
                doWriteXml();
            }
            catch (Exception ex)
            {
                Logger.Error(ex.ToString());
                // A bare throw rethrows the same exception after logging, so callers still see the
                // failure and its original stack trace.
                throw;
            }
        }

        private void doWriteXml()
        {
            mWriter.WriteStartElement("Administration");

            if (mParties.Count > 0)
            {
                mWriter.WriteStartElement("Parties");
                foreach (IParty party in mParties)
                {
                    // Anything that is neither IUser nor IGroup is written as Role, so any other
                    // IParty kind also gets that tag.
                    string tagName = party is IUser ? "User" : party is IGroup ? "Group" : "Role";
                    mWriter.WriteStartElement(tagName);
                    mWriter.WriteAttributeString("Name", party.Name);
                    mWriter.WriteAttributeString("ExternalId", party.ExternalId);
                    // Boolean.ToString gives "True" or "False", and lowering it yields "true" or
                    // "false", the usual XML boolean spelling.
                    mWriter.WriteAttributeString("Inactive", party.IsInactive.ToString().ToLower());

                    // Hash and salt are written only for users, and only when IncludePasswords is
                    // set; other party kinds never get these attributes.
                    if (party is IUser && mIncludePasswords)
                    {
                        IUser user = (IUser)party;
                        mWriter.WriteAttributeString("PasswordHash", user.PasswordHash);
                        mWriter.WriteAttributeString("PasswordSalt", user.PasswordSalt);
                    }

                    mWriter.WriteElementString("Description", party.Description);

                    // A team lists its direct members by name only; member details come from their
                    // own entries, if those parties are in the list.
                    if (party is ITeam)
                    {
                        IParty[] members = ((ITeam)party).GetMembers();
                        mWriter.WriteStartElement("Members");
                        foreach (IParty memberParty in members)
                        {
                            mWriter.WriteStartElement("Member");
                            mWriter.WriteAttributeString("Name", memberParty.Name);
                            mWriter.WriteEndElement();
                        }
                        mWriter.WriteEndElement();
                    }

                    //Write LoginInformation
                    IObject info;
                    // The lookup key is the prefix joined to the party name; for example, prefix
                    // "login." and party "admin" give "login.admin". A null or empty prefix skips
                    // the lookup entirely.
                    if (!String.IsNullOrEmpty(mObjectKeyPrefix) && mRepository.TryGetByKey<IObject>(mObjectKeyPrefix + party.Name, out info))
                    {
                        // These four calls must stay in this order, because together they open and
                        // then close the object's markup inside the current party element.
                        new XmlDataWriter(mWriter).WriteStartObjectAttributes(info, WriteObjectOptions.None);
                        new XmlDataWriter(mWriter).WriteEndObjectAttributes();
                        new XmlDataWriter(mWriter).WriteStartObjectTableAttributes(info);
                        new XmlDataWriter(mWriter).WriteEndObject();
                    }

                    if (mIncludeAccessControlLists)
                    {
                        mWriter.WriteStartElement("Permissions");

                        foreach (AuthorizationEntry e in mRepository.GetAuthorizations(party))
                        {
                            AuthorizationEntry fe = e;
                            mWriter.WriteStartElement("Permission");
                            mWriter.WriteAttributeString("Party", fe.PartyName);
                            // The invariant culture keeps the score's digits and separators the
                            // same no matter which locale the exporting machine uses.
                            mWriter.WriteAttributeString("Score", fe.Authorization.ToString(CultureInfo.InvariantCulture));
                            mWriter.WriteEndElement();
                        }

                        mWriter.WriteEndElement();
                    }

                    mWriter.WriteEndElement();
                }
                mWriter.WriteEndElement();
            }

            if (mProfiles.Count > 0)
            {
                mWriter.WriteStartElement("Profiles");
                // Select is lazy, so GetProfile runs for each name just before that profile's
                // element is written.
                foreach (IProfile profile in mProfiles.Select(GetProfile))
                {
                    mWriter.WriteStartElement("Profile");
                    mWriter.WriteAttributeString("Name", profile.Name);
                    mWriter.WriteElementString("Description", profile.Description);

                    if (mIncludeAccessControlLists)
                    {
                        mWriter.WriteStartElement("Permissions");

                        foreach (AuthorizationEntry e in mRepository.GetAuthorizations(profile.Name))
                        {
                            AuthorizationEntry fe = e;
                            mWriter.WriteStartElement("Permission");
                            mWriter.WriteAttributeString("Party", fe.PartyName);
                            mWriter.WriteAttributeString("Score", fe.Authorization.ToString(CultureInfo.InvariantCulture));
                            mWriter.WriteEndElement();
                        }

                        mWriter.WriteEndElement();
                    }

                    mWriter.WriteEndElement();
                }
                mWriter.WriteEndElement();
            }

            // Closes Administration. It is written even when both lists are empty, which then
            // yields an empty element.
            mWriter.WriteEndElement();
        }
        private static readonly ILogger Logger = qwqhmi.semqkr("ic.xm");

        private IProfile GetProfile(string name)
        {
            return mRepository.GetProfileByName(name);
        }
    }
}
