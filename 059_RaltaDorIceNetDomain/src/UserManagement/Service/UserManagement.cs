using System;
using System.Collections.Generic;
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;



namespace RaltaDor.IceNet.Domain.UserManagement.Service {

/// <summary>A user attribute table column definition.</summary> 
[Description("A user attribute table column definition.")]
public class UserManagementUserAttributeTableColumnInfo {
/// <summary>The attribute name.</summary> 
[Description("The attribute name.")]
public string Name { get; set; }

/// <summary>The attribute display name.</summary> 
[Description("The attribute display name.")]
public string DisplayName { get; set; }

/// <summary>The attribute description.</summary> 
[Description("The attribute description.")]
public string Description { get; set; }

/// <summary>The value type.</summary> 
[Description("The value type.")]
public AttrValueType ValueType { get; set; }

/// <summary>The possible enum values.</summary> 
[Description("The possible enum values.")]
public UserManagementEnumValueInfo[] EnumValues { get; set; }

/// <summary>Indicates that the attribute may hold a confidential value that should not be displayed without security measures.</summary> 
[Description("Indicates that the attribute may hold a confidential value that should not be displayed without security measures.")]
public bool IsConfidential { get; set; }
}

/// <summary>A user attribute table row.</summary> 
[Description("A user attribute table row.")]
public class UserManagementUserAttributeTableRowInfo {
/// <summary>The possible enum values.</summary> 
[Description("The possible enum values.")]
public UserManagementUserAttributeTableValueInfo[] Values { get; set; }
}

/// <summary>A user attribute value.</summary> 
[Description("A user attribute value.")]
public class UserManagementUserAttributeTableValueInfo {
/// <summary>Indicates if a value is assigned. If set to false, the attribute has no value assigned.</summary> 
[Description("Indicates if a value is assigned. If set to false, the attribute has no value assigned.")]
public bool IsValueAssigned { get; set; }

/// <summary>The serialized value.</summary> 
[Description("The serialized value.")]
public string Value { get; set; }

/// <summary>The string/enum value.</summary> 
[Description("The string/enum value.")]
public string StringValue { get; set; }

/// <summary>The boolean value.</summary> 
[Description("The boolean value.")]
public bool BoolValue { get; set; }

/// <summary>The integer value.</summary> 
[Description("The integer value.")]
public long IntegerValue { get; set; }

/// <summary>The real value.</summary> 
[Description("The real value.")]
public double RealValue { get; set; }

/// <summary>The date/time value.</summary> 
[Description("The date/time value.")]
public DateTime DateTimeValue { get; set; }
}

/// <summary>Sorting requirement entry.</summary> 
[Description("Sorting requirement entry.")]
public class UserManagementPartyQuerySortInfo {
/// <summary>The field to be sorted by.</summary> 
[Description("The field to be sorted by.")]
public UserManagementPartyQueryFieldType FieldType { get; set; }

/// <summary>The sort order.</summary> 
[Description("The sort order.")]
public SortOrder Order { get; set; }
}

/// <summary>Filter criteria to retrieve a list of parties.</summary> 
[Description("Filter criteria to retrieve a list of parties.")]
public class UserManagementPartyQueryFilterInfo {
/// <summary>The kind of query.</summary> 
[Description("The kind of query.")]
public UserManagementPartyQueryKind QueryKind { get; set; }

/// <summary>The base party ID. Relevant for QueryKind = Members or QueryKind = Memberships.</summary> 
[Description("The base party ID. Relevant for QueryKind = Members or QueryKind = Memberships.")]
public string BasePartyId { get; set; }

/// <summary>Filter active/inactive users. The selection is controlled by the InactivityFlag value.</summary> 
[Description("Filter active/inactive users. The selection is controlled by the InactivityFlag value.")]
public bool FilterActive { get; set; }

/// <summary>The value that controls the filter selection if the FilterActive flag is set.</summary> 
[Description("The value that controls the filter selection if the FilterActive flag is set.")]
public bool InactivityFlag { get; set; }

/// <summary>Filter by display text of the party. This filter is applied after the database query and leads to increased database load.</summary> 
[Description("Filter by display text of the party. This filter is applied after the database query and leads to increased database load.")]
public bool FilterDisplayText { get; set; }

/// <summary>The text fragment to filter against the display text of the party if the FilterDisplayText flag is set.</summary> 
[Description("The text fragment to filter against the display text of the party if the FilterDisplayText flag is set.")]
public string DisplayTextFragment { get; set; }

/// <summary>The sorting requirements in prioritzed order.</summary> 
[Description("The sorting requirements in prioritzed order.")]
public UserManagementPartyQuerySortInfo[] Sorting { get; set; }

/// <summary>The start index of the result sequence.</summary> 
[Description("The start index of the result sequence.")]
public int Offset { get; set; }

/// <summary>The maximum number of results.</summary> 
[Description("The maximum number of results.")]
public int MaxResults { get; set; }
}

/// <summary>Sorting requirement entry.</summary> 
[Description("Sorting requirement entry.")]
public class UserManagementPartySelectionSortInfo {
/// <summary>The field to be sorted by.</summary> 
[Description("The field to be sorted by.")]
public UserManagementPartySelectionFieldType FieldType { get; set; }

/// <summary>The sort order.</summary> 
[Description("The sort order.")]
public SortOrder Order { get; set; }
}

/// <summary>Filter criteria to quickly retrieve a list of parties, e.g. to support auto-complete.</summary> 
[Description("Filter criteria to quickly retrieve a list of parties, e.g. to support auto-complete.")]
public class UserManagementPartySelectionFilterInfo {
/// <summary>The query role.</summary> 
[Description("The query role.")]
public UserManagementPartyQueryKind QueryKind { get; set; }

/// <summary>Filter against the display text of the party.</summary> 
[Description("Filter against the display text of the party.")]
public bool FilterText { get; set; }

/// <summary>The text fragment to filter against the display text of the party.</summary> 
[Description("The text fragment to filter against the display text of the party.")]
public string Text { get; set; }

/// <summary>Filter out inactive parties.</summary> 
[Description("Filter out inactive parties.")]
public bool FilterActive { get; set; }

/// <summary>Names of parties that should be excluded from the result list.</summary> 
[Description("Names of parties that should be excluded from the result list.")]
public string[] ExcludeNames { get; set; }

/// <summary>Names of parties that qualify to be included in the result list.</summary> 
[Description("Names of parties that qualify to be included in the result list.")]
public string[] IncludeNames { get; set; }

/// <summary>The sorting requirements in prioritzed order.</summary> 
[Description("The sorting requirements in prioritzed order.")]
public UserManagementPartySelectionSortInfo[] Sorting { get; set; }

/// <summary>The start index of the result sequence.</summary> 
[Description("The start index of the result sequence.")]
public int Offset { get; set; }

/// <summary>The maximum number of results.</summary> 
[Description("The maximum number of results.")]
public int MaxResults { get; set; }
}

/// <summary>A reduced set of party information for quick retrieval, e.g. to support auto-complete.</summary> 
[Description("A reduced set of party information for quick retrieval, e.g. to support auto-complete.")]
public class UserManagementPartySelectionInfo {
/// <summary>The ID of the party.</summary> 
[Description("The ID of the party.")]
public string Id { get; set; }

/// <summary>The name of the party.</summary> 
[Description("The name of the party.")]
public string Name { get; set; }

/// <summary>The display text of the party.</summary> 
[Description("The display text of the party.")]
public string DisplayText { get; set; }

/// <summary>The type of the party.</summary> 
[Description("The type of the party.")]
public UserManagementPartyType PartyType { get; set; }

/// <summary>Specifies whether the party is built-in and cannot be renamed or deleted.</summary> 
[Description("Specifies whether the party is built-in and cannot be renamed or deleted.")]
public bool IsBuiltIn { get; set; }

/// <summary>Marks the user as inactive.</summary> 
[Description("Marks the user as inactive.")]
public bool IsInactive { get; set; }
}

/// <summary>A cached user attribute value.</summary> 
[Description("A cached user attribute value.")]
public class UserManagementUserAttributeValueCacheInfo {
/// <summary>The value type.</summary> 
[Description("The value type.")]
public AttrValueType ValueType { get; set; }

/// <summary>Indicates if a value is assigned. If set to false, the attribute has no value assigned.</summary> 
[Description("Indicates if a value is assigned. If set to false, the attribute has no value assigned.")]
public bool IsValueAssigned { get; set; }

/// <summary>The serialized value.</summary> 
[Description("The serialized value.")]
public string Value { get; set; }
}

/// <summary>The user information that is available as cached data.</summary> 
[Description("The user information that is available as cached data.")]
public class UserManagementUserCachedInfo {
/// <summary>The user ID.</summary> 
[Description("The user ID.")]
public string Id { get; set; }

/// <summary>The user name.</summary> 
[Description("The user name.")]
public string Name { get; set; }

/// <summary>The user description.</summary> 
[Description("The user description.")]
public string Description { get; set; }

/// <summary>The external ID.</summary> 
[Description("The external ID.")]
public string ExternalId { get; set; }

/// <summary>Determines if a password is stored in the system.</summary> 
[Description("Determines if a password is stored in the system.")]
public bool HasPassword { get; set; }

/// <summary>The first name.</summary> 
[Description("The first name.")]
public string FirstName { get; set; }

/// <summary>The last name.</summary> 
[Description("The last name.")]
public string LastName { get; set; }

/// <summary>The email address.</summary> 
[Description("The email address.")]
public string EmailAddress { get; set; }

/// <summary>The phone number.</summary> 
[Description("The phone number.")]
public string PhoneNumber { get; set; }

/// <summary>The mobile phone number.</summary> 
[Description("The mobile phone number.")]
public string MobilePhoneNumber { get; set; }

/// <summary>The department name.</summary> 
[Description("The department name.")]
public string Department { get; set; }

/// <summary>The company name.</summary> 
[Description("The company name.")]
public string Company { get; set; }

/// <summary>The user timezone ID.</summary> 
[Description("The user timezone ID.")]
public string Timezone { get; set; }

/// <summary>The user language code.</summary> 
[Description("The user language code.")]
public string Language { get; set; }

/// <summary>Application-specific user attributes. Dictionary keys conform to the &lt;subject&gt;.&lt;name&gt; naming pattern.</summary> 
[Description("Application-specific user attributes. Dictionary keys conform to the <subject>.<name> naming pattern.")]
public Dictionary<string,UserManagementUserAttributeValueCacheInfo> UserAttributes { get; set; }

/// <summary>Application-specific user attributes. Dictionary keys conform to the &lt;subject&gt;.&lt;name&gt; naming pattern.</summary> 
[Description("Application-specific user attributes. Dictionary keys conform to the <subject>.<name> naming pattern.")]
public Dictionary<string,UserManagementUserAttributeValueCacheInfo> UserSettings { get; set; }
}

/// <summary>User Management API configuration.</summary>
public class UserManagementConfigInfo
{
    /// <summary>The user display text format.</summary>
    [Description("The user display text format.")]
    public string UserDisplayTextFormat { get; set; }
    /// <summary>The team display text format.</summary>
    [Description("The team display text format.")]
    public string TeamDisplayTextFormat { get; set; }
    /// <summary>The default language (two-letter ISO code).</summary>
    [Description("The default language (two-letter ISO code).")]
    public string DefaultLanguage { get; set; }
    /// <summary>The default timezone (Windows timezone ID).</summary>
    [Description("The default timezone (Windows timezone ID).")]
    public string DefaultTimezone { get; set; }
}

}
