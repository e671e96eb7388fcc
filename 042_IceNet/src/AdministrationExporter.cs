/*
 * Writes selected parties and profiles from a database repository as one Administration XML
 * element. Callers fill the Parties and Profiles collections and set the flags first, then call
 * Export with an already open XmlWriter. Export keeps that writer in a field, and ExportCore walks
 * both lists in insertion order, reading names, descriptions, members and authorizations from the
 * repository as it goes. Any exception is logged and then rethrown unchanged.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.CoreImpl.Base;

/// <summary>
/// An exporter that exports administrative configuration.
/// </summary>
public class AdministrationExporter : IXmlAdminExporter
{
    /// <summary>
    /// Used only by ExportSafely to record an exception's full text before it is rethrown.
    /// </summary>
    private static readonly ILogger logger = qwqhmi.semqkr("ic.xm");

    /// <summary>
    /// Set once by the constructor; it supplies profiles, keyed objects and authorizations during
    /// export.
    /// </summary>
    internal IDatabaseRepository repository;
    /// <summary>
    /// Holds the writer passed to the latest Export call so the private methods can share it
    /// without a parameter.
    /// </summary>
    internal XmlWriter           xmlWriter;

    /// <summary>
    /// Filled by callers through the Parties property. Items are exported in the order they were
    /// added, and the Parties section is written only if the list is not empty.
    /// </summary>
    internal List<IParty>  partyList = new List<IParty>();
    /// <summary>
    /// Holds profile names rather than objects. Each name is resolved through the repository only
    /// while the Profiles section is being written.
    /// </summary>
    internal List<string>  profileList = new List<string>();
    internal bool          accessControlFlag;
    internal bool          passwordFlag;
    /// <summary>
    /// A null or empty value turns off the keyed object lookup for every party.
    /// </summary>
    internal string        keyPrefix;

    /// <summary>
    /// Creates a new exporter.
    /// </summary>
    public AdministrationExporter(IDatabaseRepository pRepository)
    {
        this.repository = pRepository;
    }

    /// <summary>
    /// Defines whether to include access control lists in the exported workspaces.
    /// </summary>
    public bool IncludeAccessControlLists
    {
        get { return accessControlFlag; }
        set { accessControlFlag = value; }
    }

    /// <summary>
    /// Defines whether to include passwords in the export. May be dangerous, so use with care!
    /// </summary>
    public bool IncludePasswords
    {
        get { return passwordFlag; }
        set { passwordFlag = value; }
    }

    /// <summary>
    /// An prefix for the object key to evaluate the object with the same name as the party. Can be <code>null</code>.
    /// </summary>
    public string ObjectKeyPrefix
    {
        get { return keyPrefix; }
        set { keyPrefix = value; }
    }

    /// <summary>
    /// Parties to export.
    /// </summary>
    public ICollection<IParty> Parties
    {
        get { return partyList; }
    }

    /// <summary>
    /// Profiles to export.
    /// </summary>
    public ICollection<string> Profiles
    {
        get { return profileList; }
    }

    /// <summary>
    /// Description of the export format.
    /// 
    /// <para>
    /// <code>
    /// 
    /// &lt;Administration>
    ///     &lt;Parties>
    ///         &lt;User Name="xy/JaneDoe" ExternalId="asdkjh" Inactive="true">
    ///             &lt;Description>This is a description&lt;/Description>
    ///             &lt;Permissions>
    ///                 &lt;Permission Party="abc/xyz/Superuser" Score="80"/>
    ///                 &lt;Permission Party="abc/xyz/Manufacturing" Score="60"/>
    ///             &lt;/Permissions>
    ///         &lt;/User>
    ///         &lt;Group Name="Developers" ExternalId="8923as99">
    ///             &lt;Description>This is a group&lt;/Description>
    ///             &lt;Permissions>
    ///                 &lt;Permission Party="abc" Score="60"/>
    ///                 &lt;Permission Party="xyz" Score="20"/>
    ///             &lt;/Permissions>
    ///             &lt;Members>
    ///                 &lt;Member Name="abc"/>
    ///                 &lt;Member Name="xyz"/>
    ///             &lt;/Members>
    ///         &lt;/Group>
    ///     &lt;/Parties>
    ///     &lt;Profiles>
    ///         &lt;Profile Name="Engineering">
    ///             &lt;Description>This is a profile&lt;/Description>
    ///             &lt;Permissions>
    ///                 &lt;Permission Party="abc/xyz/Superuser" Score="80"/>
    ///                 &lt;Permission Party="abc/xyz/Manufacturing" Score="60"/>
    ///             &lt;/Permissions>
    ///         &lt;/Profile>
    ///     &lt;/Profiles>
    /// &lt;/Administration>
    /// 
    /// </code>
    /// </para>
    /// </summary>
    public void Export(XmlWriter pXml)
    {
        // Calling Export again replaces the stored writer, so a single instance should run one
        // export at a time.
        this.xmlWriter = pXml;
        ExportSafely();
    }

    private void ExportSafely()
    {
        try
        {
            ExportCore();
        }
        catch (Exception exc)
        {
            logger.Error(exc.ToString());
            // The bare throw rethrows the same exception with its original stack trace after
            // logging.
            throw;
        }
    }

    private void ExportCore()
    {
        // The root element is always written, so with both lists empty the output is just an empty
        // Administration element.
        xmlWriter.WriteStartElement("Administration");

        if (partyList.Count > 0)
        {
            xmlWriter.WriteStartElement("Parties");

            foreach (IParty party in partyList)
            {
                // The checks run in order. A party that implements both IUser and IGroup is
                // written as User, and anything that is neither is written as Role.
                var elementName = party is IUser ? "User" : party is IGroup ? "Group" : "Role";
                xmlWriter.WriteStartElement(elementName);

                xmlWriter.WriteAttributeString("Name", party.Name);
                xmlWriter.WriteAttributeString("ExternalId", party.ExternalId);
                // bool.ToString gives "True" or "False", which is lowered to "true" or "false".
                xmlWriter.WriteAttributeString("Inactive", party.IsInactive.ToString().ToLower());

                // The password attributes must be written before Description, because XmlWriter
                // accepts attributes only before an element's content.
                if (party is IUser && passwordFlag)
                {
                    var user = (IUser) party;
                    xmlWriter.WriteAttributeString("PasswordHash", user.PasswordHash);
                    xmlWriter.WriteAttributeString("PasswordSalt", user.PasswordSalt);
                }

                xmlWriter.WriteElementString("Description", party.Description);

                // The Members element is written for any ITeam, even one with no members, and it
                // comes before Permissions.
                if (party is ITeam)
                {
                    var team = (ITeam) party;
                    var members = team.GetMembers();

                    xmlWriter.WriteStartElement("Members");

                    foreach (var member in members)
                    {
                        xmlWriter.WriteStartElement("Member");
                        xmlWriter.WriteAttributeString("Name", member.Name);
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                }

                if (!string.IsNullOrEmpty(keyPrefix))
                {
                    var obj = default(IObject);
                    // The key is the prefix joined to the party name, so prefix "obj." and party
                    // "Developers" look up "obj.Developers". If no object matches, nothing is
                    // written.
                    if (repository.TryGetByKey(keyPrefix + party.Name, out obj))
                    {
                        // The four calls each use a new XmlDataWriter on the same underlying
                        // writer, so their start/end order must stay as shown to keep the elements
                        // balanced.
                        new XmlDataWriter(xmlWriter).WriteStartObjectAttributes(obj, WriteObjectOptions.None);
                        new XmlDataWriter(xmlWriter).WriteEndObjectAttributes();
                        new XmlDataWriter(xmlWriter).WriteStartObjectTableAttributes(obj);
                        new XmlDataWriter(xmlWriter).WriteEndObject();
                    }
                }

                if (accessControlFlag)
                {
                    xmlWriter.WriteStartElement("Permissions");

                    foreach (var authorization in repository.GetAuthorizations(party))
                    {
                        xmlWriter.WriteStartElement("Permission");
                        xmlWriter.WriteAttributeString("Party", authorization.PartyName);
                        // Formatting with the invariant culture keeps the Score text the same
                        // whatever the current culture is.
                        xmlWriter.WriteAttributeString("Score", authorization.Authorization.ToString(CultureInfo.InvariantCulture));
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        if (profileList.Count > 0)
        {
            xmlWriter.WriteStartElement("Profiles");

            // Select is lazy, so each profile is fetched from the repository just before its
            // element is written.
            foreach (var profile in profileList.Select(profileName => repository.GetProfileByName(profileName)))
            {
                xmlWriter.WriteStartElement("Profile");
                xmlWriter.WriteAttributeString("Name", profile.Name);
                xmlWriter.WriteElementString("Description", profile.Description);

                if (accessControlFlag)
                {
                    xmlWriter.WriteStartElement("Permissions");

                    // Profile authorizations are looked up by the profile's name, while party
                    // authorizations are looked up by the party object.
                    foreach (var authorization in repository.GetAuthorizations(profile.Name))
                    {
                        xmlWriter.WriteStartElement("Permission");
                        xmlWriter.WriteAttributeString("Party", authorization.PartyName);
                        xmlWriter.WriteAttributeString("Score", authorization.Authorization.ToString(CultureInfo.InvariantCulture));
                        xmlWriter.WriteEndElement();
                    }

                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement();
            }

            xmlWriter.WriteEndElement();
        }

        // Closes the Administration element opened at the start.
        xmlWriter.WriteEndElement();
    }
}
