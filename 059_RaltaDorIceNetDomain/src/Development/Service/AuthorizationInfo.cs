/*
 * Plain data structs and enums for parties, policies, profiles and qualifications in the
 * development service namespace, and a second namespace adds the item kinds that the platform
 * authorization calls take. None of these types holds any logic.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Members take the values 0 to 5 in declaration order, so reordering them changes any integer
    /// value already stored or sent.
    /// </summary>
    public enum PartyRole
    {
        All,
        Users,
        Roles,
        Groups,
        Super,
        Sub
    }

    public enum PartyType
    {
        User,
        Group,
        Role
    }

    public struct PartyInfo
    {
        public string Id;
        public string Name;
        public PartyType PartyType;
        public bool IsInactive;
        public string Description;
        public string ExternalId;
        /// <summary>
        /// LastActiveOn is a DateTime while the created and changed fields below are strings, so a
        /// default instance holds DateTime.MinValue here but null there.
        /// </summary>
        public System.DateTime LastActiveOn;
        public string CreatedBy;
        public string CreatedOn;
        public string ChangedBy;
        public string ChangedOn;
    }

    public struct PolicyClassInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    public struct PolicyInfo
    {
        public string Id;
        public string Name;
        public string Description;
        public PolicyClassInfo PolicyClass;
    }

    public struct ProfileInfo
    {
        public string Id;
        public string Name;
        public string Description;
    }

    public struct QualificationInfo
    {
        public string Id;
        public string Name;
        public string DisplayName;
        public string Description;
    }

    /// <summary>
    /// Each assignment pairs one party with one qualification and carries the ID and the names of
    /// both sides.
    /// </summary>
    public struct QualificationAssignmentInfo
    {
        public PartyType PartyType;
        public string PartyId;
        public string PartyName;
        public string QualificationId;
        public string QualificationName;
        public string QualificationDisplayName;
    }
}

namespace RaltaDor.IceNet.Domain.Platform.Service
{
    using System.ComponentModel;

    [Description("Represents a authorizable item type.")]
    public enum AuthorizationItemType
    {
        Profile,
        Party,
        Package,
        Folder,
        Policy,
        Object
    }
}
