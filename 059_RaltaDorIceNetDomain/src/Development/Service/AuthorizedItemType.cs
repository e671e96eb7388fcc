using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Authorized item types
    /// </summary>
    public enum AuthorizedItemType
    {
        /// <summary>Corresponds to AMO_OBJECT authorized-item-type enum value.</summary>
        Object,
        /// <summary>Corresponds to AMO_FOLDER authorized-item-type enum value.</summary>
        Folder,
        /// <summary>Corresponds to AMO_PACKAGE authorized-item-type enum value.</summary>
        Package,
        /// <summary>Corresponds to AMO_INDIVIDUAL/AMO_ORGANIZATION authorized-item-type enum value.</summary>
        Party,
        /// <summary>Corresponds to AMO_POLICY authorized-item-type enum value.</summary>
        Policy,
        /// <summary>Corresponds to AMO_PROFILE authorized-item-type enum value.</summary>
        Profile,
        /// <summary>System item (a system permission given by its id), as AuthAdd/AuthRemove take it.</summary>
        System
    }
}
