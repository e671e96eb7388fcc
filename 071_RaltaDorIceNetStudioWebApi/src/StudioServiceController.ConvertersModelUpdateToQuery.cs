/*
 * Translates data records, enum values and arrays between two parallel type families: the
 * unqualified types and their counterparts under the Core alias. Conversion goes in both
 * directions, and each record type has a single-item converter plus array converters. The
 * single-item converters copy each field through a per-type helper such as Convert_ToCore_String
 * or Convert_ToWS_Int64, and hand nested records to the matching converter for that record type.
 * The array converters turn a null array into an empty one and otherwise convert the elements one
 * at a time, in order. Only the PackageInfo converters run a check on each field before copying
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Http;
using System.ComponentModel.DataAnnotations;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Domain.Development.Service;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Studio.Web.Api {
  // Inside the namespace, so that it wins over the namespace RaltaDor.IceNet.Core.
  using Core = RaltaDor.IceNet.Domain.Development.Service;

  public partial class StudioServiceController : IceNetApiController {
    /// <summary>
    /// Converts an array of Core report lines element by element, passing each one to
    /// Convert_ToWS_ModelUpdateReportLineInfo, so the result has the same length and order as the
    /// input.
    /// </summary>
    private ModelUpdateReportLineInfo[] Convert_ToWS_Array_ModelUpdateReportLineInfo(Core.ModelUpdateReportLineInfo[] input) {
      // A null input and an empty input both produce a zero-length array, so the caller cannot
      // tell the two cases apart. For example, both null and new Core.ModelUpdateReportLineInfo[0]
      // give a result whose Length is 0.
      if (input == null) {
        // Leere Liste zurückgeben
        return new ModelUpdateReportLineInfo[0];
      }

      // The list starts empty and receives exactly one converted element per input element. For an
      // input of length 3 it ends with 3 items, which ToArray then copies into a new array.
      List<ModelUpdateReportLineInfo> output = new List<ModelUpdateReportLineInfo>();

      // The index walks from 0 up to Length - 1, so element i of the result comes from element i
      // of the input. A null element is passed on unchanged to the single-item converter.
      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_ModelUpdateReportLineInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Builds a Core number range from the six fields of the input. MinValue and MaxValue go
    /// through the Int64 helper, and the four text fields go through the string helper. The input
    /// is read without a null check, so it must not be null.
    /// </summary>
    private Core.NumberRangeInfo Convert_ToCore_NumberRangeInfo(NumberRangeInfo input) {
      return new Core.NumberRangeInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        DisplayName = Convert_ToCore_String(input.displayName),
        Description = Convert_ToCore_String(input.description),
        MinValue = Convert_ToCore_Int64(input.minValue),
        MaxValue = Convert_ToCore_Int64(input.maxValue)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_NumberRangeInfo. It fills a new object one field at a time, and
    /// the input must not be null because its properties are read directly.
    /// </summary>
    private NumberRangeInfo Convert_ToWS_NumberRangeInfo(Core.NumberRangeInfo input) {
      NumberRangeInfo output = new NumberRangeInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.displayName = Convert_ToWS_String(input.DisplayName);
      output.description = Convert_ToWS_String(input.Description);
      output.minValue = Convert_ToWS_Int64(input.MinValue);
      output.maxValue = Convert_ToWS_Int64(input.MaxValue);

      return output;
    }

    /// <summary>
    /// Array form of Convert_ToCore_NumberRangeInfo. A null array becomes a zero-length Core array,
    /// and any other array is converted element by element in the same order.
    /// </summary>
    private Core.NumberRangeInfo[] Convert_ToCore_Array_NumberRangeInfo(NumberRangeInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.NumberRangeInfo[0];
      }

      List<Core.NumberRangeInfo> output = new List<Core.NumberRangeInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_NumberRangeInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Array form of Convert_ToWS_NumberRangeInfo. It follows the same rules: a null array becomes
    /// an empty array, and the elements are converted in order.
    /// </summary>
    private NumberRangeInfo[] Convert_ToWS_Array_NumberRangeInfo(Core.NumberRangeInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new NumberRangeInfo[0];
      }

      List<NumberRangeInfo> output = new List<NumberRangeInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_NumberRangeInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Nests two conversions. ObjInfo goes through the single ObjectInfoEx converter, which reads
    /// its argument without a null check. AttrValues goes through the array converter for attribute
    /// values.
    /// </summary>
    private Core.ObjectDetail Convert_ToCore_ObjectDetail(ObjectDetail input) {
      return new Core.ObjectDetail {
        ObjInfo = Convert_ToCore_ObjectInfoEx(input.objInfo),
        AttrValues = Convert_ToCore_Array_AttrValueInfo(input.attrValues)
      };
    }

    /// <summary>
    /// Mirror of Convert_ToCore_ObjectDetail. The nested object info is converted first, then the
    /// attribute values array.
    /// </summary>
    private ObjectDetail Convert_ToWS_ObjectDetail(Core.ObjectDetail input) {
      ObjectDetail output = new ObjectDetail();
      output.objInfo = Convert_ToWS_ObjectInfoEx(input.ObjInfo);
      output.attrValues = Convert_ToWS_Array_AttrValueInfo(input.AttrValues);

      return output;
    }

    /// <summary>
    /// Copies fourteen fields. CreatedOn, ChangedOn and LockedOn are text fields here, so they go
    /// through the string helper and not a DateTime helper. IsFile is the only field converted as a
    /// Boolean.
    /// </summary>
    private Core.ObjectInfoEx Convert_ToCore_ObjectInfoEx(ObjectInfoEx input) {
      return new Core.ObjectInfoEx {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        Description = Convert_ToCore_String(input.description),
        ObjTypeId = Convert_ToCore_String(input.objTypeId),
        ObjTypeName = Convert_ToCore_String(input.objTypeName),
        ObjTypeDisplayName = Convert_ToCore_String(input.objTypeDisplayName),
        FolderId = Convert_ToCore_String(input.folderId),
        CreatedBy = Convert_ToCore_String(input.createdBy),
        CreatedOn = Convert_ToCore_String(input.createdOn),
        ChangedBy = Convert_ToCore_String(input.changedBy),
        ChangedOn = Convert_ToCore_String(input.changedOn),
        LockedBy = Convert_ToCore_String(input.lockedBy),
        LockedOn = Convert_ToCore_String(input.lockedOn),
        IsFile = Convert_ToCore_Boolean(input.isFile)
      };
    }

    /// <summary>
    /// Field-for-field reverse of Convert_ToCore_ObjectInfoEx. The fields are assigned in the same
    /// order as in the Core direction, which makes it easy to check that a field added to one side
    /// also appears on the other.
    /// </summary>
    private ObjectInfoEx Convert_ToWS_ObjectInfoEx(Core.ObjectInfoEx input) {
      ObjectInfoEx output = new ObjectInfoEx();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.description = Convert_ToWS_String(input.Description);
      output.objTypeId = Convert_ToWS_String(input.ObjTypeId);
      output.objTypeName = Convert_ToWS_String(input.ObjTypeName);
      output.objTypeDisplayName = Convert_ToWS_String(input.ObjTypeDisplayName);
      output.folderId = Convert_ToWS_String(input.FolderId);
      output.createdBy = Convert_ToWS_String(input.CreatedBy);
      // The timestamp fields stay strings on this side too, so no date parsing or formatting
      // happens in this converter.
      output.createdOn = Convert_ToWS_String(input.CreatedOn);
      output.changedBy = Convert_ToWS_String(input.ChangedBy);
      output.changedOn = Convert_ToWS_String(input.ChangedOn);
      output.lockedBy = Convert_ToWS_String(input.LockedBy);
      output.lockedOn = Convert_ToWS_String(input.LockedOn);
      output.isFile = Convert_ToWS_Boolean(input.IsFile);

      return output;
    }

    /// <summary>
    /// Converts a service-side array of object infos. A null array yields zero elements, and
    /// otherwise each element is converted in index order.
    /// </summary>
    private Core.ObjectInfoEx[] Convert_ToCore_Array_ObjectInfoEx(ObjectInfoEx[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.ObjectInfoEx[0];
      }

      List<Core.ObjectInfoEx> output = new List<Core.ObjectInfoEx>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_ObjectInfoEx(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form of the object info converter. A null array gives an empty result,
    /// and the element order is kept.
    /// </summary>
    private ObjectInfoEx[] Convert_ToWS_Array_ObjectInfoEx(Core.ObjectInfoEx[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new ObjectInfoEx[0];
      }

      List<ObjectInfoEx> output = new List<ObjectInfoEx>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_ObjectInfoEx(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Converts a type description with three parts. The type's own info is converted singly, its
    /// SuperTypes through the ObjTypeInfo array converter, and its attribute definitions through
    /// the AttrDefInfo array converter. A null SuperTypes array therefore arrives on the Core side
    /// as an empty array.
    /// </summary>
    private Core.ObjTypeDetails Convert_ToCore_ObjTypeDetails(ObjTypeDetails input) {
      return new Core.ObjTypeDetails {
        ObjTypeInfo = Convert_ToCore_ObjTypeInfo(input.objTypeInfo),
        SuperTypes = Convert_ToCore_Array_ObjTypeInfo(input.superTypes),
        AttrDefsInfo = Convert_ToCore_Array_AttrDefInfo(input.attrDefsInfo)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_ObjTypeDetails. The array converters in it ensure superTypes and
    /// attrDefsInfo are never null after conversion, even if the Core side held null.
    /// </summary>
    private ObjTypeDetails Convert_ToWS_ObjTypeDetails(Core.ObjTypeDetails input) {
      ObjTypeDetails output = new ObjTypeDetails();
      output.objTypeInfo = Convert_ToWS_ObjTypeInfo(input.ObjTypeInfo);
      output.superTypes = Convert_ToWS_Array_ObjTypeInfo(input.SuperTypes);
      output.attrDefsInfo = Convert_ToWS_Array_AttrDefInfo(input.AttrDefsInfo);

      return output;
    }

    /// <summary>
    /// Array form for type details. Each element in turn goes through the three nested conversions
    /// of Convert_ToCore_ObjTypeDetails.
    /// </summary>
    private Core.ObjTypeDetails[] Convert_ToCore_Array_ObjTypeDetails(ObjTypeDetails[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.ObjTypeDetails[0];
      }

      List<Core.ObjTypeDetails> output = new List<Core.ObjTypeDetails>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_ObjTypeDetails(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for type details. A null array produces an empty array.
    /// </summary>
    private ObjTypeDetails[] Convert_ToWS_Array_ObjTypeDetails(Core.ObjTypeDetails[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new ObjTypeDetails[0];
      }

      List<ObjTypeDetails> output = new List<ObjTypeDetails>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_ObjTypeDetails(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Copies the seven fields of a type info. IsAbstract and IsBulk use the Boolean helper, and
    /// the remaining five fields use the string helper.
    /// </summary>
    private Core.ObjTypeInfo Convert_ToCore_ObjTypeInfo(ObjTypeInfo input) {
      return new Core.ObjTypeInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        DisplayName = Convert_ToCore_String(input.displayName),
        Description = Convert_ToCore_String(input.description),
        IsAbstract = Convert_ToCore_Boolean(input.isAbstract),
        IsBulk = Convert_ToCore_Boolean(input.isBulk),
        PackageId = Convert_ToCore_String(input.packageId)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_ObjTypeInfo. Convert_ToWS_ObjTypeDetails calls it both for the
    /// type itself and, through the array converter, for each supertype.
    /// </summary>
    private ObjTypeInfo Convert_ToWS_ObjTypeInfo(Core.ObjTypeInfo input) {
      ObjTypeInfo output = new ObjTypeInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.displayName = Convert_ToWS_String(input.DisplayName);
      output.description = Convert_ToWS_String(input.Description);
      output.isAbstract = Convert_ToWS_Boolean(input.IsAbstract);
      output.isBulk = Convert_ToWS_Boolean(input.IsBulk);
      output.packageId = Convert_ToWS_String(input.PackageId);

      return output;
    }

    /// <summary>
    /// Array converter used for the SuperTypes of type details. An input of length 2 yields two
    /// Core type infos, in the same order.
    /// </summary>
    private Core.ObjTypeInfo[] Convert_ToCore_Array_ObjTypeInfo(ObjTypeInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.ObjTypeInfo[0];
      }

      List<Core.ObjTypeInfo> output = new List<Core.ObjTypeInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_ObjTypeInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array converter for type infos. A null array yields an empty array.
    /// </summary>
    private ObjTypeInfo[] Convert_ToWS_Array_ObjTypeInfo(Core.ObjTypeInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new ObjTypeInfo[0];
      }

      List<ObjTypeInfo> output = new List<ObjTypeInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_ObjTypeInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Unlike most converters here, this one calls CheckRequiredInputParameter on each field before
    /// copying it. The field is labelled with a dotted name such as PackageInfo.Version.
    /// </summary>
    private Core.PackageInfo Convert_ToCore_PackageInfo(PackageInfo input) {
      Core.PackageInfo output;

      // The output object is created before any check runs. The fields are then filled in the
      // order Id, Name, DisplayName, Description, Version.
      output = new Core.PackageInfo();

      CheckRequiredInputParameter("PackageInfo.Id", input.id, false);
      output.Id = Convert_ToCore_String(input.id);

      CheckRequiredInputParameter("PackageInfo.Name", input.name, false);
      output.Name = Convert_ToCore_String(input.name);

      CheckRequiredInputParameter("PackageInfo.DisplayName", input.displayName, false);
      output.DisplayName = Convert_ToCore_String(input.displayName);

      // Description is the only field of the five checked with true as the third argument; the
      // other four pass false.
      CheckRequiredInputParameter("PackageInfo.Description", input.description, true);
      output.Description = Convert_ToCore_String(input.description);

      CheckRequiredInputParameter("PackageInfo.Version", input.version, false);
      output.Version = Convert_ToCore_String(input.version);

      return output;
    }

    /// <summary>
    /// Core-to-service mirror of Convert_ToCore_PackageInfo. It uses CheckRequiredOutputParameter
    /// with the same labels and the same flags, applied to the Core property values.
    /// </summary>
    private PackageInfo Convert_ToWS_PackageInfo(Core.PackageInfo input) {
      PackageInfo output;

      output = new PackageInfo();

      // Each check receives the raw Core value before conversion. This means it sees the value
      // exactly as the Core object holds it.
      CheckRequiredOutputParameter("PackageInfo.Id", input.Id, false);
      output.id = Convert_ToWS_String(input.Id);

      CheckRequiredOutputParameter("PackageInfo.Name", input.Name, false);
      output.name = Convert_ToWS_String(input.Name);

      CheckRequiredOutputParameter("PackageInfo.DisplayName", input.DisplayName, false);
      output.displayName = Convert_ToWS_String(input.DisplayName);

      // As in the Core direction, Description is the one field passed true.
      CheckRequiredOutputParameter("PackageInfo.Description", input.Description, true);
      output.description = Convert_ToWS_String(input.Description);

      CheckRequiredOutputParameter("PackageInfo.Version", input.Version, false);
      output.version = Convert_ToWS_String(input.Version);

      return output;
    }

    /// <summary>
    /// Array form of Convert_ToCore_PackageInfo. The field checks run element by element, so a
    /// later element is converted only after all earlier elements have been converted.
    /// </summary>
    private Core.PackageInfo[] Convert_ToCore_Array_PackageInfo(PackageInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.PackageInfo[0];
      }

      List<Core.PackageInfo> output = new List<Core.PackageInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_PackageInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Array form of Convert_ToWS_PackageInfo. A null array returns an empty array without running
    /// any output checks.
    /// </summary>
    private PackageInfo[] Convert_ToWS_Array_PackageInfo(Core.PackageInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new PackageInfo[0];
      }

      List<PackageInfo> output = new List<PackageInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_PackageInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Copies eleven party fields. PartyType goes through the enum converter, which throws
    /// ArgumentException for a value outside User, Group and Role. LastActiveOn goes through the
    /// DateTime helper, while CreatedOn and ChangedOn stay strings.
    /// </summary>
    private Core.PartyInfo Convert_ToCore_PartyInfo(PartyInfo input) {
      return new Core.PartyInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        PartyType = Convert_ToCore_PartyType(input.partyType),
        IsInactive = Convert_ToCore_Boolean(input.isInactive),
        Description = Convert_ToCore_String(input.description),
        ExternalId = Convert_ToCore_String(input.externalId),
        LastActiveOn = Convert_ToCore_DateTime(input.lastActiveOn),
        CreatedBy = Convert_ToCore_String(input.createdBy),
        CreatedOn = Convert_ToCore_String(input.createdOn),
        ChangedBy = Convert_ToCore_String(input.changedBy),
        ChangedOn = Convert_ToCore_String(input.changedOn)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_PartyInfo. An unmapped Core party type makes the whole conversion
    /// throw before the object is returned.
    /// </summary>
    private PartyInfo Convert_ToWS_PartyInfo(Core.PartyInfo input) {
      PartyInfo output = new PartyInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.partyType = Convert_ToWS_PartyType(input.PartyType);
      output.isInactive = Convert_ToWS_Boolean(input.IsInactive);
      output.description = Convert_ToWS_String(input.Description);
      output.externalId = Convert_ToWS_String(input.ExternalId);
      // LastActiveOn is the only field in the party records converted as a DateTime. The other
      // timestamps use the string helper.
      output.lastActiveOn = Convert_ToWS_DateTime(input.LastActiveOn);
      output.createdBy = Convert_ToWS_String(input.CreatedBy);
      output.createdOn = Convert_ToWS_String(input.CreatedOn);
      output.changedBy = Convert_ToWS_String(input.ChangedBy);
      output.changedOn = Convert_ToWS_String(input.ChangedOn);

      return output;
    }

    /// <summary>
    /// Array form of the party converter. Because elements are converted in order, an enum error in
    /// element 2 stops the loop before element 3 is reached.
    /// </summary>
    private Core.PartyInfo[] Convert_ToCore_Array_PartyInfo(PartyInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.PartyInfo[0];
      }

      List<Core.PartyInfo> output = new List<Core.PartyInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_PartyInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form of the party converter. A null array returns an empty array.
    /// </summary>
    private PartyInfo[] Convert_ToWS_Array_PartyInfo(Core.PartyInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new PartyInfo[0];
      }

      List<PartyInfo> output = new List<PartyInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_PartyInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Maps each of the six named roles by comparison to its same-named Core value. There is no
    /// numeric cast, so the two enums may use different underlying numbers.
    /// </summary>
    private Core.PartyRole Convert_ToCore_PartyRole(PartyRole input) {
      if (input == PartyRole.All) {
        return Core.PartyRole.All;
      } else if (input == PartyRole.Users) {
        return Core.PartyRole.Users;
      } else if (input == PartyRole.Roles) {
        return Core.PartyRole.Roles;
      } else if (input == PartyRole.Groups) {
        return Core.PartyRole.Groups;
      } else if (input == PartyRole.Super) {
        return Core.PartyRole.Super;
      } else if (input == PartyRole.Sub) {
        return Core.PartyRole.Sub;
      } else {
        // Any value that is not one of the six named roles ends here. For example, a value cast
        // from an integer with no named member, such as (PartyRole)99, throws ArgumentException
        // with the parameter name input.
        throw new ArgumentException("Unexpected value!", "input");
      }
    }

    /// <summary>
    /// Inverse of Convert_ToCore_PartyRole, covering the same six roles in the same order.
    /// </summary>
    private PartyRole Convert_ToWS_PartyRole(Core.PartyRole input) {
      if (input == Core.PartyRole.All) {
        return PartyRole.All;
      } else if (input == Core.PartyRole.Users) {
        return PartyRole.Users;
      } else if (input == Core.PartyRole.Roles) {
        return PartyRole.Roles;
      } else if (input == Core.PartyRole.Groups) {
        return PartyRole.Groups;
      } else if (input == Core.PartyRole.Super) {
        return PartyRole.Super;
      } else if (input == Core.PartyRole.Sub) {
        return PartyRole.Sub;
      } else {
        // A Core role outside the six mapped values throws instead of being passed through.
        throw new ArgumentException("Unexpected value!", "input");
      }
    }

    /// <summary>
    /// Three-way mapping of party types by name. Any other value throws.
    /// </summary>
    private Core.PartyType Convert_ToCore_PartyType(PartyType input) {
      if (input == PartyType.User) {
        return Core.PartyType.User;
      } else if (input == PartyType.Group) {
        return Core.PartyType.Group;
      } else if (input == PartyType.Role) {
        return Core.PartyType.Role;
      } else {
        // This exception propagates out of any record converter that includes a party type, such
        // as PartyInfo and QualificationAssignmentInfo.
        throw new ArgumentException("Unexpected value!", "input");
      }
    }

    /// <summary>
    /// Inverse of Convert_ToCore_PartyType, with the same three cases.
    /// </summary>
    private PartyType Convert_ToWS_PartyType(Core.PartyType input) {
      if (input == Core.PartyType.User) {
        return PartyType.User;
      } else if (input == Core.PartyType.Group) {
        return PartyType.Group;
      } else if (input == Core.PartyType.Role) {
        return PartyType.Role;
      } else {
        throw new ArgumentException("Unexpected value!", "input");
      }
    }

    /// <summary>
    /// Copies the four text fields of a policy class through the string helper.
    /// </summary>
    private Core.PolicyClassInfo Convert_ToCore_PolicyClassInfo(PolicyClassInfo input) {
      return new Core.PolicyClassInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        DisplayName = Convert_ToCore_String(input.displayName),
        Description = Convert_ToCore_String(input.description)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_PolicyClassInfo. Convert_ToWS_PolicyInfo also calls it for the
    /// nested policy class.
    /// </summary>
    private PolicyClassInfo Convert_ToWS_PolicyClassInfo(Core.PolicyClassInfo input) {
      PolicyClassInfo output = new PolicyClassInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.displayName = Convert_ToWS_String(input.DisplayName);
      output.description = Convert_ToWS_String(input.Description);

      return output;
    }

    /// <summary>
    /// Array form for policy classes. A null array gives an empty result, and otherwise element
    /// order is kept.
    /// </summary>
    private Core.PolicyClassInfo[] Convert_ToCore_Array_PolicyClassInfo(PolicyClassInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.PolicyClassInfo[0];
      }

      List<Core.PolicyClassInfo> output = new List<Core.PolicyClassInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_PolicyClassInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for policy classes.
    /// </summary>
    private PolicyClassInfo[] Convert_ToWS_Array_PolicyClassInfo(Core.PolicyClassInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new PolicyClassInfo[0];
      }

      List<PolicyClassInfo> output = new List<PolicyClassInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_PolicyClassInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Besides copying three text fields, it converts the nested PolicyClass with the single-item
    /// converter. That converter reads its argument directly, so the policy class must not be null.
    /// </summary>
    private Core.PolicyInfo Convert_ToCore_PolicyInfo(PolicyInfo input) {
      return new Core.PolicyInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        Description = Convert_ToCore_String(input.description),
        PolicyClass = Convert_ToCore_PolicyClassInfo(input.policyClass)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_PolicyInfo. It carries the same requirement that PolicyClass is
    /// not null.
    /// </summary>
    private PolicyInfo Convert_ToWS_PolicyInfo(Core.PolicyInfo input) {
      PolicyInfo output = new PolicyInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.description = Convert_ToWS_String(input.Description);
      output.policyClass = Convert_ToWS_PolicyClassInfo(input.PolicyClass);

      return output;
    }

    /// <summary>
    /// Array form for policies. Each element's nested policy class is converted as part of that
    /// element.
    /// </summary>
    private Core.PolicyInfo[] Convert_ToCore_Array_PolicyInfo(PolicyInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.PolicyInfo[0];
      }

      List<Core.PolicyInfo> output = new List<Core.PolicyInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_PolicyInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for policies. A null array becomes an empty array.
    /// </summary>
    private PolicyInfo[] Convert_ToWS_Array_PolicyInfo(Core.PolicyInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new PolicyInfo[0];
      }

      List<PolicyInfo> output = new List<PolicyInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_PolicyInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Copies the three text fields of a profile.
    /// </summary>
    private Core.ProfileInfo Convert_ToCore_ProfileInfo(ProfileInfo input) {
      return new Core.ProfileInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        Description = Convert_ToCore_String(input.description)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_ProfileInfo.
    /// </summary>
    private ProfileInfo Convert_ToWS_ProfileInfo(Core.ProfileInfo input) {
      ProfileInfo output = new ProfileInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.description = Convert_ToWS_String(input.Description);

      return output;
    }

    /// <summary>
    /// Array form for profiles, keeping element order. A null array becomes an empty array.
    /// </summary>
    private Core.ProfileInfo[] Convert_ToCore_Array_ProfileInfo(ProfileInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.ProfileInfo[0];
      }

      List<Core.ProfileInfo> output = new List<Core.ProfileInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_ProfileInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for profiles.
    /// </summary>
    private ProfileInfo[] Convert_ToWS_Array_ProfileInfo(Core.ProfileInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new ProfileInfo[0];
      }

      List<ProfileInfo> output = new List<ProfileInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_ProfileInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Links a party to a qualification. The party type goes through the enum converter and can
    /// throw, while the five identifier and name fields are plain strings.
    /// </summary>
    private Core.QualificationAssignmentInfo Convert_ToCore_QualificationAssignmentInfo(QualificationAssignmentInfo input) {
      return new Core.QualificationAssignmentInfo {
        PartyType = Convert_ToCore_PartyType(input.partyType),
        PartyId = Convert_ToCore_String(input.partyId),
        PartyName = Convert_ToCore_String(input.partyName),
        QualificationId = Convert_ToCore_String(input.qualificationId),
        QualificationName = Convert_ToCore_String(input.qualificationName),
        QualificationDisplayName = Convert_ToCore_String(input.qualificationDisplayName)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_QualificationAssignmentInfo. The party type is converted first, so
    /// an unmapped type throws before any string field is assigned.
    /// </summary>
    private QualificationAssignmentInfo Convert_ToWS_QualificationAssignmentInfo(Core.QualificationAssignmentInfo input) {
      QualificationAssignmentInfo output = new QualificationAssignmentInfo();
      output.partyType = Convert_ToWS_PartyType(input.PartyType);
      output.partyId = Convert_ToWS_String(input.PartyId);
      output.partyName = Convert_ToWS_String(input.PartyName);
      output.qualificationId = Convert_ToWS_String(input.QualificationId);
      output.qualificationName = Convert_ToWS_String(input.QualificationName);
      output.qualificationDisplayName = Convert_ToWS_String(input.QualificationDisplayName);

      return output;
    }

    /// <summary>
    /// Array form for qualification assignments. A single bad party type aborts the whole array
    /// conversion.
    /// </summary>
    private Core.QualificationAssignmentInfo[] Convert_ToCore_Array_QualificationAssignmentInfo(QualificationAssignmentInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.QualificationAssignmentInfo[0];
      }

      List<Core.QualificationAssignmentInfo> output = new List<Core.QualificationAssignmentInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_QualificationAssignmentInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for qualification assignments.
    /// </summary>
    private QualificationAssignmentInfo[] Convert_ToWS_Array_QualificationAssignmentInfo(Core.QualificationAssignmentInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new QualificationAssignmentInfo[0];
      }

      List<QualificationAssignmentInfo> output = new List<QualificationAssignmentInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_QualificationAssignmentInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Copies the four text fields of a qualification.
    /// </summary>
    private Core.QualificationInfo Convert_ToCore_QualificationInfo(QualificationInfo input) {
      return new Core.QualificationInfo {
        Id = Convert_ToCore_String(input.id),
        Name = Convert_ToCore_String(input.name),
        DisplayName = Convert_ToCore_String(input.displayName),
        Description = Convert_ToCore_String(input.description)
      };
    }

    /// <summary>
    /// Reverse of Convert_ToCore_QualificationInfo.
    /// </summary>
    private QualificationInfo Convert_ToWS_QualificationInfo(Core.QualificationInfo input) {
      QualificationInfo output = new QualificationInfo();
      output.id = Convert_ToWS_String(input.Id);
      output.name = Convert_ToWS_String(input.Name);
      output.displayName = Convert_ToWS_String(input.DisplayName);
      output.description = Convert_ToWS_String(input.Description);

      return output;
    }

    /// <summary>
    /// Array form for qualifications. A null array becomes an empty array.
    /// </summary>
    private Core.QualificationInfo[] Convert_ToCore_Array_QualificationInfo(QualificationInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new Core.QualificationInfo[0];
      }

      List<Core.QualificationInfo> output = new List<Core.QualificationInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToCore_QualificationInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Core-to-service array form for qualifications.
    /// </summary>
    private QualificationInfo[] Convert_ToWS_Array_QualificationInfo(Core.QualificationInfo[] input) {
      if (input == null) {
        // Leere Liste zurückgeben
        return new QualificationInfo[0];
      }

      List<QualificationInfo> output = new List<QualificationInfo>();

      for (int i = 0; i < input.Length; ++i) {
        output.Add(Convert_ToWS_QualificationInfo(input[i]));
      }

      // Produziere Liste zurückgeben
      return output.ToArray();
    }

    /// <summary>
    /// Builds a Core query condition from four parts: the declaring type name, the attribute name,
    /// the query type mapped by Convert_ToCore_AttrQueryType, and the attribute values converted
    /// through the string array helper.
    /// </summary>
    private Core.QueryAttrValueInfo Convert_ToCore_QueryAttrValueInfo(QueryAttrValueInfo input) {
      return new Core.QueryAttrValueInfo {
        AttrDefDeclTypeName = Convert_ToCore_String(input.attrDefDeclTypeName),
        AttrDefName = Convert_ToCore_String(input.attrDefName),
        QueryType = Convert_ToCore_AttrQueryType(input.queryType),
        AttrValues = Convert_ToCore_Array_String(input.attrValues)
      };
    }
  }
}
