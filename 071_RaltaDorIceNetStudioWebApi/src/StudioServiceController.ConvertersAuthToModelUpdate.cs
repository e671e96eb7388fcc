/*
 * Translates between the wire types used by this REST controller and the matching domain types in
 * RaltaDor.IceNet.Domain.Development.Service, one direction per method. The ToCore methods turn
 * incoming wire objects into domain objects, and the ToWS methods turn domain objects back into
 * wire objects. Record converters build a fresh target and copy each field through a scalar
 * converter. Enum converters match members by name in an if/else chain and throw ArgumentException
 * on anything unmatched. Array and list converters walk the input by index, hand each element to
 * the record converter and turn a null collection into an empty one. The methods keep no state of
 * their own, so they can be called in any order and nest freely.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using Formatting = Newtonsoft.Json.Formatting;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using JsonSerializerSettings = Newtonsoft.Json.JsonSerializerSettings;
using JsonTextReader = Newtonsoft.Json.JsonTextReader;
using JsonTextWriter = Newtonsoft.Json.JsonTextWriter;
using ReferenceLoopHandling = Newtonsoft.Json.ReferenceLoopHandling;
using IceNetApiController = RaltaDor.IceNet.Web.Rest.IceNetApiController;
using System.Web;
using RaltaDor.IceNet.Web.Rest;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Web;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json.Linq;


namespace RaltaDor.IceNet.Studio.Web.Api
{
public partial class StudioServiceController : IceNetApiController
{
    
    
    //convert methods...
    //AuthAssignmentInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] Convert_ToCore_Array_AuthAssignmentInfo(AuthAssignmentInfo[] input)
    {
        // The null test has to come first because input.Length below would throw on a null array.
        // An empty but non-null array skips the loop and also yields a zero-length result, so both
        // cases end the same way.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[0];
        }
        // Every array converter maps element by element in input order, so index i of the result
        // matches index i of the input; a null input gives an empty array, never null, and the
        // caller cannot tell the two apart afterwards.
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            // Convert_ToCore_AuthAssignmentInfo is applied to each element as it stands, so any
            // null handling for a single element rests with that converter and not with this loop.
            result.Add(Convert_ToCore_AuthAssignmentInfo(input[i]));
        }
        // ToArray copies the buffered List into a new array sized to its count, so the result
        // always has exactly input.Length elements. For a three-element input, indices 0, 1 and 2
        // are converted and the array has length three.
        return result.ToArray();
    }
    
    /// <summary>
    /// Mirror of the ToCore array converter above. Domain elements become wire elements one by one,
    /// in the same order, through Convert_ToWS_AuthAssignmentInfo.
    /// </summary>
    private AuthAssignmentInfo[] Convert_ToWS_Array_AuthAssignmentInfo(RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] input)
    {
        // A null domain array becomes an empty wire array here, so the wire object receives a
        // zero-length array in this field rather than null.
        if((input == null)) {
            return new AuthAssignmentInfo[0];
        }
        System.Collections.Generic.List<AuthAssignmentInfo> result = new System.Collections.Generic.List<AuthAssignmentInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            // Each domain element is passed on unchanged, so whether a null element throws or
            // passes through is decided inside Convert_ToWS_AuthAssignmentInfo.
            result.Add(Convert_ToWS_AuthAssignmentInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //AuthLevelInfo
    private RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo Convert_ToCore_AuthLevelInfo(AuthLevelInfo input)
    {
        // No null check is made here, so a null input throws NullReferenceException. The
        // FileContent converters, by contrast, return null for null input.
        RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo result = new RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo();
        // Only name and authorization are copied, and any other member of either type keeps its
        // default. The wire side uses lower-case fields and the domain side Pascal-case
        // properties, and each pair is bound by hand here.
        result.Name = this.Convert_ToCore_String(input.name);
        // The authorization number passes through the identity Int32 converter, so a wire value of
        // 3 is 3 in the domain object. No range check is applied.
        result.Authorization = this.Convert_ToCore_Int32(input.authorization);
        return result;
    }
    
    /// <summary>
    /// Reverse of Convert_ToCore_AuthLevelInfo, covering the same two fields. There is no guard, so
    /// a null domain object throws NullReferenceException at input.Name.
    /// </summary>
    private AuthLevelInfo Convert_ToWS_AuthLevelInfo(RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo input)
    {
        AuthLevelInfo result = new AuthLevelInfo();
        result.name = this.Convert_ToWS_String(input.Name);
        result.authorization = this.Convert_ToWS_Int32(input.Authorization);
        return result;
    }
    
    //AuthLevelInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] Convert_ToCore_Array_AuthLevelInfo(AuthLevelInfo[] input)
    {
        // Only the array itself may be null here. Convert_ToCore_AuthLevelInfo has no null guard,
        // so a null element inside a non-null array throws and the whole conversion fails with no
        // partial result.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_AuthLevelInfo(input[i]));
        }
        return result.ToArray();
    }
    
    /// <summary>
    /// Outgoing form of the AuthLevelInfo array. Order and length are kept, and a null element
    /// throws in Convert_ToWS_AuthLevelInfo for the same reason as in the incoming direction.
    /// </summary>
    private AuthLevelInfo[] Convert_ToWS_Array_AuthLevelInfo(RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] input)
    {
        if((input == null)) {
            return new AuthLevelInfo[0];
        }
        System.Collections.Generic.List<AuthLevelInfo> result = new System.Collections.Generic.List<AuthLevelInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_AuthLevelInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //AuthorizedItemType
    private RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType Convert_ToCore_AuthorizedItemType(AuthorizedItemType input)
    {
        // Each enum value is matched by name to its counterpart in the other type. Any value
        // without a branch here, whether a new member or an out-of-range integer, throws
        // ArgumentException. When a member is added to either enum, this converter and its reverse
        // must both be extended.
        if ((input == AuthorizedItemType.Object)) {
            // The first matching branch returns at once. For Folder the chain tests Object, then
            // Folder, and returns after two comparisons, so the order of branches does not change
            // the result.
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object;
        } else if ((input == AuthorizedItemType.Folder)) {
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder;
        } else if ((input == AuthorizedItemType.Package)) {
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package;
        } else if ((input == AuthorizedItemType.Party)) {
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party;
        } else if ((input == AuthorizedItemType.Policy)) {
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy;
        } else if ((input == AuthorizedItemType.Profile)) {
            return RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile;
        } else {
        // Every enum converter here throws with the same fixed message and the parameter name
        // "input". The message text alone therefore does not say which enum failed, but the stack
        // trace does.
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    /// <summary>
    /// This is the reverse of the mapping above, and the two have to be kept in step. A member
    /// mapped in one direction only would convert one way and fail on the way back.
    /// </summary>
    private AuthorizedItemType Convert_ToWS_AuthorizedItemType(RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType input)
    {
        // The comparisons use enum values directly. A domain value cast from an integer outside
        // the six named members fails every test and reaches the throw.
        if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Object)) {
            return AuthorizedItemType.Object;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Folder)) {
            return AuthorizedItemType.Folder;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Package)) {
            return AuthorizedItemType.Package;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Party)) {
            return AuthorizedItemType.Party;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Policy)) {
            return AuthorizedItemType.Policy;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.AuthorizedItemType.Profile)) {
            return AuthorizedItemType.Profile;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    //Boolean
    private bool Convert_ToCore_Boolean(bool input)
    {
        // Returns its argument unchanged. Record converters call these identity methods for bool,
        // byte, int and long fields in the same way they call the real converters for other field
        // types.
        return input;
    }
    
    private bool Convert_ToWS_Boolean(bool input)
    {
        return input;
    }
    
    //Byte
    private byte Convert_ToCore_Byte(byte input)
    {
        // Identity mapping. A byte needs no translation between the wire and domain sides.
        return input;
    }
    
    private byte Convert_ToWS_Byte(byte input)
    {
        return input;
    }
    
    //Binary
    private byte[] Convert_ToCore_Binary(string input)
    {
        // Both null and "" decode to an empty array, so a caller cannot tell a missing payload
        // from an empty one once it has been converted.
        if (String.IsNullOrEmpty(input))
        {
            // A new zero-length array is allocated on each call, so two empty results are separate
            // instances and never the same object.
            return new byte[0];
        }
        else
        {
            // Input that is not valid Base64 makes Convert.FromBase64String throw a
            // FormatException, and nothing here catches it.
            return Convert.FromBase64String(input);
        }
    }

    /// <summary>
    /// Encodes bytes as standard Base64 text. For the three bytes 1, 2, 3 the result is "AQID", and
    /// Convert_ToCore_Binary decodes that back to the same three bytes.
    /// </summary>
    private string Convert_ToWS_Binary(byte[] input)
    {
        // A null array is sent as "", which reads back as an empty array. A null byte array
        // therefore comes back as zero length rather than null after a round trip.
        if (input == null)
        {
            return "";
        }
        else
        {
            // The output has 4 * ceil(n / 3) characters. A 4-byte array becomes 8 characters, two
            // of them '=' padding, and an empty array becomes "".
            return Convert.ToBase64String(input);
        }
    }

    //Cardinality
    private RaltaDor.IceNet.Domain.Development.Service.Cardinality Convert_ToCore_Cardinality(Cardinality input)
    {
        // C1, C0_1, C0_n and C1_n are mapped by name only. Their underlying numeric values are
        // never compared, so reordering either enum does not change the mapping.
        if ((input == Cardinality.Aggregation)) {
            return RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation;
        } else if ((input == Cardinality.C1)) {
            return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1;
        } else if ((input == Cardinality.C0_1)) {
            return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1;
        } else if ((input == Cardinality.C0_n)) {
            return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n;
        } else if ((input == Cardinality.C1_n)) {
            return RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n;
        } else {
        // Reached for any Cardinality outside the five named members. The exception stops the
        // conversion of the whole object that holds this field.
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    /// <summary>
    /// Reverse map for the five cardinalities. It tests them in the same order as the ToCore chain,
    /// with Aggregation first, and throws on anything else.
    /// </summary>
    private Cardinality Convert_ToWS_Cardinality(RaltaDor.IceNet.Domain.Development.Service.Cardinality input)
    {
        if ((input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.Aggregation)) {
            return Cardinality.Aggregation;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1)) {
            return Cardinality.C1;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_1)) {
            return Cardinality.C0_1;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C0_n)) {
            return Cardinality.C0_n;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.Cardinality.C1_n)) {
            return Cardinality.C1_n;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    //ContentVersionInfo
    private RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo Convert_ToCore_ContentVersionInfo(ContentVersionInfo input)
    {
        // A null record throws NullReferenceException here. Each field is copied one to one. The
        // dates are carried as strings and are not parsed, so their format passes through
        // unchanged.
        RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo result = new RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo();
        // Version and Size are long values that pass through the Int64 identity converter
        // unchanged, so a size of 1048576 stays 1048576.
        result.Version = this.Convert_ToCore_Int64(input.version);
        result.Description = this.Convert_ToCore_String(input.description);
        result.FileName = this.Convert_ToCore_String(input.fileName);
        result.VaultName = this.Convert_ToCore_String(input.vaultName);
        result.CreatedBy = this.Convert_ToCore_String(input.createdBy);
        // CreatedOn and ChangedOn are strings on both sides. The DateTime Kind handling used for
        // the filter dates never touches them.
        result.CreatedOn = this.Convert_ToCore_String(input.createdOn);
        result.ChangedBy = this.Convert_ToCore_String(input.changedBy);
        result.ChangedOn = this.Convert_ToCore_String(input.changedOn);
        result.Uuid = this.Convert_ToCore_String(input.uuid);
        result.Size = this.Convert_ToCore_Int64(input.size);
        result.Hash = this.Convert_ToCore_String(input.hash);
        return result;
    }
    
    /// <summary>
    /// Reverse of the converter above, over the same eleven members. There is no guard, so a null
    /// domain record throws at input.Version.
    /// </summary>
    private ContentVersionInfo Convert_ToWS_ContentVersionInfo(RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo input)
    {
        ContentVersionInfo result = new ContentVersionInfo();
        result.version = this.Convert_ToWS_Int64(input.Version);
        result.description = this.Convert_ToWS_String(input.Description);
        result.fileName = this.Convert_ToWS_String(input.FileName);
        result.vaultName = this.Convert_ToWS_String(input.VaultName);
        result.createdBy = this.Convert_ToWS_String(input.CreatedBy);
        result.createdOn = this.Convert_ToWS_String(input.CreatedOn);
        result.changedBy = this.Convert_ToWS_String(input.ChangedBy);
        result.changedOn = this.Convert_ToWS_String(input.ChangedOn);
        result.uuid = this.Convert_ToWS_String(input.Uuid);
        result.size = this.Convert_ToWS_Int64(input.Size);
        result.hash = this.Convert_ToWS_String(input.Hash);
        return result;
    }
    
    //ContentVersionInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] Convert_ToCore_Array_ContentVersionInfo(ContentVersionInfo[] input)
    {
        // Every element of a non-null array must itself be non-null, because
        // Convert_ToCore_ContentVersionInfo dereferences its input without checking it.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_ContentVersionInfo(input[i]));
        }
        return result.ToArray();
    }
    
    /// <summary>
    /// Outgoing array of version records. A null array becomes an empty one, while a null element
    /// throws in Convert_ToWS_ContentVersionInfo.
    /// </summary>
    private ContentVersionInfo[] Convert_ToWS_Array_ContentVersionInfo(RaltaDor.IceNet.Domain.Development.Service.ContentVersionInfo[] input)
    {
        if((input == null)) {
            return new ContentVersionInfo[0];
        }
        System.Collections.Generic.List<ContentVersionInfo> result = new System.Collections.Generic.List<ContentVersionInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_ContentVersionInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //DateTime
    private System.DateTime Convert_ToCore_DateTime(System.DateTime input)
    {
        // Values coming in keep whatever Kind they were parsed with, so the two directions are not
        // symmetric. A value sent out and then read back may return with a different Kind than the
        // one it started with.
        return input;
    }
    
    /// <summary>
    /// Works together with Convert_ToCore_DateTime. A wire date that was read as Local goes back
    /// out labelled Utc with the same clock reading.
    /// </summary>
    private System.DateTime Convert_ToWS_DateTime(System.DateTime input)
    {
        // Values going out are always marked as UTC, but the ticks are left unchanged. A local
        // 14:00 is sent as 14:00 UTC and is not shifted. Any time zone conversion has to be done
        // before this call.
        return DateTime.SpecifyKind(input, System.DateTimeKind.Utc);
    }
    
    //KeyValuePair<String,String>[]
    private System.Collections.Generic.Dictionary<string,string> Convert_ToCore_Dictionary_String_String(KeyValuePair_String_String[] input)
    {
        // A new dictionary is created before the null check, so a null list yields an empty
        // dictionary rather than null.
        System.Collections.Generic.Dictionary<string,string> result = new System.Collections.Generic.Dictionary<string,string>();
        // When this null branch is taken, it returns the dictionary created just above. A null
        // list and an empty list therefore give the same empty dictionary.
        if((input == null)) {
            return result;
        }
        // Keys are compared after passing through Convert_ToCore_String. Two wire keys that
        // convert to the same string count as duplicates, even if they differed before conversion.
        foreach (KeyValuePair_String_String item in input)
        {
            // Dictionary.Add throws ArgumentException on a repeated key and ArgumentNullException
            // on a null key, so a list with duplicate or null keys fails the whole conversion
            // rather than keeping the last value.
            result.Add(Convert_ToCore_String(item.key), Convert_ToCore_String(item.value));
        }
        return result;
    }
    
    /// <summary>
    /// Flattens the dictionary into an array of key/value records, one per entry. A dictionary with
    /// two entries yields a two-element array.
    /// </summary>
    private KeyValuePair_String_String[] Convert_ToWS_Dictionary_String_String(System.Collections.Generic.Dictionary<string,string> input)
    {
        // The list is created before the null test, so a null dictionary goes through the same
        // ToArray call and comes out as an empty array.
        List<KeyValuePair_String_String> result = new List<KeyValuePair_String_String>();
        if((input == null)) {
            return result.ToArray();
        }
        // The order of the output follows the dictionary's enumeration order, which callers should
        // not rely on.
        foreach (KeyValuePair<string,string> entry in input)
        {
            // A fresh record is created for each entry, and both fields are set before it is
            // added. No record is shared between two entries.
            KeyValuePair_String_String item = new KeyValuePair_String_String();
            item.key = Convert_ToWS_String(entry.Key);
            item.value = Convert_ToWS_String(entry.Value);
            result.Add(item);
        }
        return result.ToArray();
    }
    
    //Direction
    private RaltaDor.IceNet.Domain.Development.Service.Direction Convert_ToCore_Direction(Direction input)
    {
        // Only From and To are accepted; any other value, including default-valued casts from
        // unknown integers, throws.
        if ((input == Direction.From)) {
            return RaltaDor.IceNet.Domain.Development.Service.Direction.From;
        } else if ((input == Direction.To)) {
            return RaltaDor.IceNet.Domain.Development.Service.Direction.To;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    /// <summary>
    /// Reverse of the two-member mapping. Any domain Direction other than From or To throws, just
    /// as unknown wire values do.
    /// </summary>
    private Direction Convert_ToWS_Direction(RaltaDor.IceNet.Domain.Development.Service.Direction input)
    {
        if ((input == RaltaDor.IceNet.Domain.Development.Service.Direction.From)) {
            return Direction.From;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.Direction.To)) {
            return Direction.To;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    //DocumentableItemType
    private RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType Convert_ToCore_DocumentableItemType(DocumentableItemType input)
    {
        // The six names checked here are the same six checked in the reverse method below, in the
        // same order. A value outside them throws ArgumentException.
        if ((input == DocumentableItemType.Package)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package;
        } else if ((input == DocumentableItemType.AttrType)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType;
        } else if ((input == DocumentableItemType.ObjType)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType;
        } else if ((input == DocumentableItemType.RelType)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType;
        } else if ((input == DocumentableItemType.ObjAttrDef)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef;
        } else if ((input == DocumentableItemType.RelAttrDef)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef;
        } else {
        // Reached for any DocumentableItemType outside the six branches. The value is not passed
        // through as a raw number.
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    private DocumentableItemType Convert_ToWS_DocumentableItemType(RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType input)
    {
        if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.Package)) {
            return DocumentableItemType.Package;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.AttrType)) {
            return DocumentableItemType.AttrType;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjType)) {
            return DocumentableItemType.ObjType;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelType)) {
            return DocumentableItemType.RelType;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.ObjAttrDef)) {
            return DocumentableItemType.ObjAttrDef;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentableItemType.RelAttrDef)) {
            return DocumentableItemType.RelAttrDef;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    //DocumentationInfo
    private RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo Convert_ToCore_DocumentationInfo(DocumentationInfo input)
    {
        // There is no null guard, so a null record throws NullReferenceException at input.id. All
        // five fields are strings copied through Convert_ToCore_String.
        RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo result = new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo();
        result.Id = this.Convert_ToCore_String(input.id);
        result.Name = this.Convert_ToCore_String(input.name);
        result.Description = this.Convert_ToCore_String(input.description);
        result.FolderId = this.Convert_ToCore_String(input.folderId);
        result.FolderName = this.Convert_ToCore_String(input.folderName);
        return result;
    }
    
    /// <summary>
    /// Mirrors the ToCore form for the same five string fields, again without a null check on the
    /// domain record.
    /// </summary>
    private DocumentationInfo Convert_ToWS_DocumentationInfo(RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo input)
    {
        DocumentationInfo result = new DocumentationInfo();
        result.id = this.Convert_ToWS_String(input.Id);
        result.name = this.Convert_ToWS_String(input.Name);
        result.description = this.Convert_ToWS_String(input.Description);
        result.folderId = this.Convert_ToWS_String(input.FolderId);
        result.folderName = this.Convert_ToWS_String(input.FolderName);
        return result;
    }
    
    //DocumentationInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] Convert_ToCore_Array_DocumentationInfo(DocumentationInfo[] input)
    {
        // A null array becomes empty. A null element throws inside
        // Convert_ToCore_DocumentationInfo, which reads its fields without checking the record.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_DocumentationInfo(input[i]));
        }
        return result.ToArray();
    }
    
    private DocumentationInfo[] Convert_ToWS_Array_DocumentationInfo(RaltaDor.IceNet.Domain.Development.Service.DocumentationInfo[] input)
    {
        if((input == null)) {
            return new DocumentationInfo[0];
        }
        System.Collections.Generic.List<DocumentationInfo> result = new System.Collections.Generic.List<DocumentationInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_DocumentationInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //DocumentionFormat
    private RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat Convert_ToCore_DocumentionFormat(DocumentionFormat input)
    {
        // Only Html and XslFo are mapped, and any other format value throws ArgumentException.
        if ((input == DocumentionFormat.Html)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html;
        } else if ((input == DocumentionFormat.XslFo)) {
            return RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    /// <summary>
    /// Reverse of the two-format mapping. A domain format other than Html or XslFo throws rather
    /// than being sent.
    /// </summary>
    private DocumentionFormat Convert_ToWS_DocumentionFormat(RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat input)
    {
        if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.Html)) {
            return DocumentionFormat.Html;
        } else if ((input == RaltaDor.IceNet.Domain.Development.Service.DocumentionFormat.XslFo)) {
            return DocumentionFormat.XslFo;
        } else {
        throw new System.ArgumentException("Unexpected value!", "input");
        }
    }
    
    //FileContentFilterInfo
    private RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo Convert_ToCore_FileContentFilterInfo(FileContentFilterInfo input)
    {
        // A null filter stays null rather than becoming an all-false filter, so callers can tell
        // "no filter" apart from "filter with nothing enabled".
        if((input == null)) {
            return null;
        }
        // The target is created only after the null check, so a null wire filter never produces a
        // half-filled domain filter.
        RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo result = new RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo();
        // Each filterX flag is copied independently of its value field. A value such as olderThan
        // is carried even when its flag is false, and it is up to the consumer to honour the flag.
        result.FilterOlderThan = this.Convert_ToCore_Boolean(input.filterOlderThan);
        // OlderThan and NewerThan go through the DateTime converters, so the Kind difference
        // between the two directions applies to them.
        result.OlderThan = this.Convert_ToCore_DateTime(input.olderThan);
        result.FilterNewerThan = this.Convert_ToCore_Boolean(input.filterNewerThan);
        result.NewerThan = this.Convert_ToCore_DateTime(input.newerThan);
        result.FilterHashEquals = this.Convert_ToCore_Boolean(input.filterHashEquals);
        result.HashEquals = this.Convert_ToCore_String(input.hashEquals);
        result.FilterHashStartsWith = this.Convert_ToCore_Boolean(input.filterHashStartsWith);
        result.HashStartsWith = this.Convert_ToCore_String(input.hashStartsWith);
        // FilterUnreferenced is the one flag with no value field copied beside it. Its meaning
        // rests on the flag alone.
        result.FilterUnreferenced = this.Convert_ToCore_Boolean(input.filterUnreferenced);
        result.FilterUuidGreaterThan = this.Convert_ToCore_Boolean(input.filterUuidGreaterThan);
        result.UuidGreaterThan = this.Convert_ToCore_String(input.uuidGreaterThan);
        result.FilterUuidUuidStartsWith = this.Convert_ToCore_Boolean(input.filterUuidUuidStartsWith);
        result.UuidStartsWith = this.Convert_ToCore_String(input.uuidStartsWith);
        return result;
    }
    
    private FileContentFilterInfo Convert_ToWS_FileContentFilterInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentFilterInfo input)
    {
        // ReferenceEquals is used so that any overloaded == on the domain type cannot affect the
        // null test.
        if(ReferenceEquals(input, null)) {
            return null;
        }
        // Builds the wire filter from the same thirteen fields, in the same order, as the ToCore
        // converter. Adding a filter field means adding it in both methods.
        FileContentFilterInfo result = new FileContentFilterInfo();
        result.filterOlderThan = this.Convert_ToWS_Boolean(input.FilterOlderThan);
        // OlderThan and NewerThan go out with Kind set to Utc. A domain value of Local 09:30 is
        // written as 09:30 Utc, with no shift.
        result.olderThan = this.Convert_ToWS_DateTime(input.OlderThan);
        result.filterNewerThan = this.Convert_ToWS_Boolean(input.FilterNewerThan);
        result.newerThan = this.Convert_ToWS_DateTime(input.NewerThan);
        result.filterHashEquals = this.Convert_ToWS_Boolean(input.FilterHashEquals);
        result.hashEquals = this.Convert_ToWS_String(input.HashEquals);
        result.filterHashStartsWith = this.Convert_ToWS_Boolean(input.FilterHashStartsWith);
        result.hashStartsWith = this.Convert_ToWS_String(input.HashStartsWith);
        // The unreferenced flag is copied on its own, matching the incoming direction, where it
        // also has no value field.
        result.filterUnreferenced = this.Convert_ToWS_Boolean(input.FilterUnreferenced);
        result.filterUuidGreaterThan = this.Convert_ToWS_Boolean(input.FilterUuidGreaterThan);
        result.uuidGreaterThan = this.Convert_ToWS_String(input.UuidGreaterThan);
        result.filterUuidUuidStartsWith = this.Convert_ToWS_Boolean(input.FilterUuidUuidStartsWith);
        result.uuidStartsWith = this.Convert_ToWS_String(input.UuidStartsWith);
        return result;
    }
    
    //FileContentInfo
    private RaltaDor.IceNet.Domain.Development.Service.FileContentInfo Convert_ToCore_FileContentInfo(FileContentInfo input)
    {
        // A null record maps to null, so arrays and lists built from it may contain null elements
        // in the same positions.
        if((input == null)) {
            return null;
        }
        // Eight fields are copied: identity, storage location, size, hash and the four audit
        // strings. Fewer fields than ContentVersionInfo, which also carries version, description
        // and file name.
        RaltaDor.IceNet.Domain.Development.Service.FileContentInfo result = new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo();
        result.Uuid = this.Convert_ToCore_String(input.uuid);
        result.VaultName = this.Convert_ToCore_String(input.vaultName);
        result.Size = this.Convert_ToCore_Int64(input.size);
        result.Hash = this.Convert_ToCore_String(input.hash);
        result.CreatedBy = this.Convert_ToCore_String(input.createdBy);
        result.CreatedOn = this.Convert_ToCore_String(input.createdOn);
        result.ChangedBy = this.Convert_ToCore_String(input.changedBy);
        result.ChangedOn = this.Convert_ToCore_String(input.changedOn);
        return result;
    }
    
    /// <summary>
    /// A null domain record maps to a null wire record, the same rule as the ToCore direction. A
    /// round trip therefore keeps null as null.
    /// </summary>
    private FileContentInfo Convert_ToWS_FileContentInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentInfo input)
    {
        if(ReferenceEquals(input, null)) {
            return null;
        }
        FileContentInfo result = new FileContentInfo();
        result.uuid = this.Convert_ToWS_String(input.Uuid);
        result.vaultName = this.Convert_ToWS_String(input.VaultName);
        result.size = this.Convert_ToWS_Int64(input.Size);
        result.hash = this.Convert_ToWS_String(input.Hash);
        result.createdBy = this.Convert_ToWS_String(input.CreatedBy);
        result.createdOn = this.Convert_ToWS_String(input.CreatedOn);
        result.changedBy = this.Convert_ToWS_String(input.ChangedBy);
        result.changedOn = this.Convert_ToWS_String(input.ChangedOn);
        return result;
    }
    
    //FileContentInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] Convert_ToCore_Array_FileContentInfo(FileContentInfo[] input)
    {
        // The element converter passes null through, so a null slot in the input stays null in the
        // result. For input [a, null, b] the result has length three with null at index 1.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_FileContentInfo(input[i]));
        }
        return result.ToArray();
    }
    
    /// <summary>
    /// Outgoing form with the same null-slot rule. Nulls inside the array survive at their original
    /// positions.
    /// </summary>
    private FileContentInfo[] Convert_ToWS_Array_FileContentInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentInfo[] input)
    {
        if((input == null)) {
            return new FileContentInfo[0];
        }
        System.Collections.Generic.List<FileContentInfo> result = new System.Collections.Generic.List<FileContentInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_FileContentInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //FileContentUsageInfo
    private RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo Convert_ToCore_FileContentUsageInfo(FileContentUsageInfo input)
    {
        // Only the outer usage record is checked for null. Its nested file and version fields are
        // handed to their own converters.
        if((input == null)) {
            return null;
        }
        RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo result = new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo();
        // Nested records are converted through their own converters. ContentVersionInfo has no
        // null guard, so a usage record with a null version throws NullReferenceException.
        result.File = this.Convert_ToCore_ObjectInfoEx(input.file);
        result.Version = this.Convert_ToCore_ContentVersionInfo(input.version);
        return result;
    }
    
    /// <summary>
    /// A non-null usage record with a null Version throws in Convert_ToWS_ContentVersionInfo,
    /// because only the outer object is guarded here.
    /// </summary>
    private FileContentUsageInfo Convert_ToWS_FileContentUsageInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo input)
    {
        if(ReferenceEquals(input, null)) {
            return null;
        }
        FileContentUsageInfo result = new FileContentUsageInfo();
        result.file = this.Convert_ToWS_ObjectInfoEx(input.File);
        result.version = this.Convert_ToWS_ContentVersionInfo(input.Version);
        return result;
    }
    
    //FileContentUsageInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] Convert_ToCore_Array_FileContentUsageInfo(FileContentUsageInfo[] input)
    {
        // A null usage record inside the array stays null at the same index, because
        // Convert_ToCore_FileContentUsageInfo returns null for it.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_FileContentUsageInfo(input[i]));
        }
        return result.ToArray();
    }
    
    private FileContentUsageInfo[] Convert_ToWS_Array_FileContentUsageInfo(RaltaDor.IceNet.Domain.Development.Service.FileContentUsageInfo[] input)
    {
        if((input == null)) {
            return new FileContentUsageInfo[0];
        }
        System.Collections.Generic.List<FileContentUsageInfo> result = new System.Collections.Generic.List<FileContentUsageInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_FileContentUsageInfo(input[i]));
        }
        return result.ToArray();
    }
    
    //FolderInfoEx
    private RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx Convert_ToCore_FolderInfoEx(FolderInfoEx input)
    {
        // No null guard is present, and a null folder throws NullReferenceException, as it does in
        // the array converter that calls this one.
        RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx result = new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx();
        result.Id = this.Convert_ToCore_String(input.id);
        result.Name = this.Convert_ToCore_String(input.name);
        result.Description = this.Convert_ToCore_String(input.description);
        result.CreatedBy = this.Convert_ToCore_String(input.createdBy);
        result.CreatedOn = this.Convert_ToCore_String(input.createdOn);
        result.ChangedBy = this.Convert_ToCore_String(input.changedBy);
        result.ChangedOn = this.Convert_ToCore_String(input.changedOn);
        return result;
    }
    
    /// <summary>
    /// Reverse of Convert_ToCore_FolderInfoEx over the same seven string fields. There is no guard,
    /// so a null domain folder throws at input.Id.
    /// </summary>
    private FolderInfoEx Convert_ToWS_FolderInfoEx(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx input)
    {
        FolderInfoEx result = new FolderInfoEx();
        result.id = this.Convert_ToWS_String(input.Id);
        result.name = this.Convert_ToWS_String(input.Name);
        result.description = this.Convert_ToWS_String(input.Description);
        result.createdBy = this.Convert_ToWS_String(input.CreatedBy);
        result.createdOn = this.Convert_ToWS_String(input.CreatedOn);
        result.changedBy = this.Convert_ToWS_String(input.ChangedBy);
        result.changedOn = this.Convert_ToWS_String(input.ChangedOn);
        return result;
    }
    
    //FolderInfoEx[]
    private RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] Convert_ToCore_Array_FolderInfoEx(FolderInfoEx[] input)
    {
        // The array may be null, but its elements may not, because Convert_ToCore_FolderInfoEx
        // reads each one without checking it.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_FolderInfoEx(input[i]));
        }
        return result.ToArray();
    }
    
    /// <summary>
    /// Outgoing folder array, with a null array giving an empty one. Element order and count are
    /// kept.
    /// </summary>
    private FolderInfoEx[] Convert_ToWS_Array_FolderInfoEx(RaltaDor.IceNet.Domain.Development.Service.FolderInfoEx[] input)
    {
        if((input == null)) {
            return new FolderInfoEx[0];
        }
        System.Collections.Generic.List<FolderInfoEx> result = new System.Collections.Generic.List<FolderInfoEx>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToWS_FolderInfoEx(input[i]));
        }
        return result.ToArray();
    }
    
    //Int32
    private int Convert_ToCore_Int32(int input)
    {
        // Identity mapping for Int32, used by the level and authorization fields.
        return input;
    }
    
    private int Convert_ToWS_Int32(int input)
    {
        return input;
    }
    
    //Int64
    private long Convert_ToCore_Int64(long input)
    {
        // Identity mapping for Int64, used by the Version and Size fields. Values keep their full
        // 64-bit range.
        return input;
    }
    
    private long Convert_ToWS_Int64(long input)
    {
        return input;
    }
    
    //Int64[]
    private long[] Convert_ToCore_Array_Int64(long[] input)
    {
        // The same array instance is returned rather than a copy, so the caller and the result
        // share storage and changes to one show in the other.
        if((input == null)) {
            return new long[0];
        }
        return input;
    }
    
    /// <summary>
    /// The same rule holds in the outgoing direction. A non-null array is returned as the same
    /// instance, and only null is replaced by a new empty array.
    /// </summary>
    private long[] Convert_ToWS_Array_Int64(long[] input)
    {
        if((input == null)) {
            return new long[0];
        }
        return input;
    }
    
    //List<FileContentInfo>
    private System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> Convert_ToCore_List_FileContentInfo(System.Collections.Generic.List<FileContentInfo> input)
    {
        // A null list gives a new empty list. The list form keeps the List type, while the array
        // converters return arrays.
        if((input == null)) {
            return new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo>();
        // input.Count is read on each pass, and the list is indexed directly. For three entries,
        // indexes 0 to 2 are converted in order and the result keeps that order.
        for (int i = 0; (i < input.Count); i = (i + 1))
        {
            result.Add(Convert_ToCore_FileContentInfo(input[i]));
        }
        return result;
    }
    
    /// <summary>
    /// Reverse list converter. A null element comes back from Convert_ToWS_FileContentInfo as null,
    /// so the output list holds nulls wherever the input did.
    /// </summary>
    private System.Collections.Generic.List<FileContentInfo> Convert_ToWS_List_FileContentInfo(System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.FileContentInfo> input)
    {
        if((input == null)) {
            return new System.Collections.Generic.List<FileContentInfo>();
        }
        System.Collections.Generic.List<FileContentInfo> result = new System.Collections.Generic.List<FileContentInfo>();
        for (int i = 0; (i < input.Count); i = (i + 1))
        {
            result.Add(Convert_ToWS_FileContentInfo(input[i]));
        }
        return result;
    }
    
    //ModelUpdateReportLineInfo
    private RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo Convert_ToCore_ModelUpdateReportLineInfo(ModelUpdateReportLineInfo input)
    {
        // A null report line throws NullReferenceException. Level and IsHighlighted are copied as
        // they are, and no range is enforced on Level.
        RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo result = new RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo();
        result.Level = this.Convert_ToCore_Int32(input.level);
        result.IsHighlighted = this.Convert_ToCore_Boolean(input.isHighlighted);
        result.Text = this.Convert_ToCore_String(input.text);
        return result;
    }
    
    /// <summary>
    /// Reverse of the report-line converter for the same three fields. A null domain line throws at
    /// input.Level.
    /// </summary>
    private ModelUpdateReportLineInfo Convert_ToWS_ModelUpdateReportLineInfo(RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo input)
    {
        ModelUpdateReportLineInfo result = new ModelUpdateReportLineInfo();
        result.level = this.Convert_ToWS_Int32(input.Level);
        result.isHighlighted = this.Convert_ToWS_Boolean(input.IsHighlighted);
        result.text = this.Convert_ToWS_String(input.Text);
        return result;
    }
    
    //ModelUpdateReportLineInfo[]
    private RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[] Convert_ToCore_Array_ModelUpdateReportLineInfo(ModelUpdateReportLineInfo[] input)
    {
        // A null line inside a non-null array throws from
        // Convert_ToCore_ModelUpdateReportLineInfo. That stops the conversion, and no partial
        // array is returned.
        if((input == null)) {
            return new RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo[0];
        }
        System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo> result = new System.Collections.Generic.List<RaltaDor.IceNet.Domain.Development.Service.ModelUpdateReportLineInfo>();
        for (int i = 0; (i < input.Length); i = (i + 1))
        {
            result.Add(Convert_ToCore_ModelUpdateReportLineInfo(input[i]));
        }
        // The result holds one report line per input line in the same order, so a line's index in
        // the report is the same on both sides.
        return result.ToArray();
    }
}
}
