/*
 * Maps data records and enums in both directions between the unqualified types used by this web
 * service and the types reached through the StudioDomain alias. For each record type, a ToCore_
 * method builds the StudioDomain instance and a ToWS_ method builds the service-side instance.
 * Both copy each property through a per-type helper such as ToCore_String, ToCore_Boolean or
 * ToCore_PartyType. Each array method wraps a single-item method, turning a null array into an
 * empty one and otherwise converting element by element in order. Each enum method maps member by
 * member and throws ArgumentException on any value it does not list. Composite records call the
 * converters of the records they embed, and no method keeps state, so the methods can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.Web;

namespace RaltaDor.IceNet.Studio.Web.Service
{
  using StudioDomain = global::RaltaDor.IceNet.Domain.Development.Service;

  public partial class StudioServiceWebService :
    global::RaltaDor.IceNet.Web.Service.TicketBased.TicketBasedWebService
  {
    internal static partial class Convert
    {
      /// <summary>
      /// Converts an array of StudioDomain object-type details into the service-side array, handing
      /// each element to ToWS_ObjTypeDetails. It follows the same pattern as every other array
      /// converter in this class.
      /// </summary>
      public static ObjTypeDetails[] ToWS_Array_ObjTypeDetails(
        StudioDomain.ObjTypeDetails[] input)
      {
          // A null array yields a zero-length array rather than null, so callers can iterate the
          // result without a null test. For example, null in gives length 0 out.
          if (input == null)
          {
              return (new ObjTypeDetails[0]);
          }

          // Results are collected in a List and copied out with ToArray, so the output has exactly
          // one element per input element, in input order.
          System.Collections.Generic.List<ObjTypeDetails> output = 
            new System.Collections.Generic.List<ObjTypeDetails>();

          foreach (var item in input) {
            // Elements are passed on as they are. This loop does not test an element for null;
            // that case is left to the single-item converter.
            output.Add(Convert.ToWS_ObjTypeDetails(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Builds a StudioDomain ObjTypeInfo with an object initializer, passing each of the seven
      /// properties through its ToCore_ helper: the five strings through ToCore_String and the two
      /// flags through ToCore_Boolean. The input itself is not tested for null, unlike the array
      /// converters.
      /// </summary>
      public static StudioDomain.ObjTypeInfo ToCore_ObjTypeInfo(ObjTypeInfo input)
      {
        return new StudioDomain.ObjTypeInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          DisplayName = ToCore_String(input.DisplayName),
          Description = ToCore_String(input.Description),
          IsAbstract = ToCore_Boolean(input.IsAbstract),
          IsBulk = ToCore_Boolean(input.IsBulk),
          PackageId = ToCore_String(input.PackageId)
        };
      }

      /// <summary>
      /// Reverse of ToCore_ObjTypeInfo over the same seven properties. A property added to either
      /// model needs a line in both methods, or a round trip through the two will drop it.
      /// </summary>
      public static ObjTypeInfo ToWS_ObjTypeInfo(StudioDomain.ObjTypeInfo input)
      {
        // Assigning properties one by one has the same effect as the initializer in
        // ToCore_ObjTypeInfo: every listed property is set before the object is returned.
        var output = new ObjTypeInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.DisplayName = ToWS_String(input.DisplayName);
        output.Description = ToWS_String(input.Description);
        // IsAbstract and IsBulk are the only non-string properties in this record, so they are the
        // only ones that go through ToWS_Boolean.
        output.IsAbstract = ToWS_Boolean(input.IsAbstract);
        output.IsBulk = ToWS_Boolean(input.IsBulk);
        output.PackageId = ToWS_String(input.PackageId);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_ObjTypeInfo with the null-to-empty rule. Null gives a zero-length
      /// StudioDomain array, and an array of three items gives three converted items in the same
      /// positions.
      /// </summary>
      public static StudioDomain.ObjTypeInfo[] ToCore_Array_ObjTypeInfo(
        ObjTypeInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.ObjTypeInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.ObjTypeInfo> output = 
            new System.Collections.Generic.List<StudioDomain.ObjTypeInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_ObjTypeInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_ObjTypeInfo. It follows the same pattern as ToCore_Array_ObjTypeInfo,
      /// in the service-side direction.
      /// </summary>
      public static ObjTypeInfo[] ToWS_Array_ObjTypeInfo(
        StudioDomain.ObjTypeInfo[] input)
      {
          if (input == null)
          {
              return (new ObjTypeInfo[0]);
          }

          System.Collections.Generic.List<ObjTypeInfo> output = 
            new System.Collections.Generic.List<ObjTypeInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_ObjTypeInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a package record's five properties, all through ToCore_String. Version is one of
      /// them, so the version stays text in both models and is never parsed here.
      /// </summary>
      public static StudioDomain.PackageInfo ToCore_PackageInfo(PackageInfo input)
      {
        return new StudioDomain.PackageInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          DisplayName = ToCore_String(input.DisplayName),
          Description = ToCore_String(input.Description),
          Version = ToCore_String(input.Version)
        };
      }

      /// <summary>
      /// Reverse of ToCore_PackageInfo over the same five string properties.
      /// </summary>
      public static PackageInfo ToWS_PackageInfo(StudioDomain.PackageInfo input)
      {
        var output = new PackageInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.DisplayName = ToWS_String(input.DisplayName);
        output.Description = ToWS_String(input.Description);
        output.Version = ToWS_String(input.Version);

        return output;
      }

      /// <summary>
      /// Null becomes an empty StudioDomain PackageInfo array. Otherwise each element is converted
      /// in order through ToCore_PackageInfo.
      /// </summary>
      public static StudioDomain.PackageInfo[] ToCore_Array_PackageInfo(
        PackageInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.PackageInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.PackageInfo> output = 
            new System.Collections.Generic.List<StudioDomain.PackageInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_PackageInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Null becomes an empty service-side PackageInfo array. Otherwise each element is converted
      /// in order through ToWS_PackageInfo.
      /// </summary>
      public static PackageInfo[] ToWS_Array_PackageInfo(
        StudioDomain.PackageInfo[] input)
      {
          if (input == null)
          {
              return (new PackageInfo[0]);
          }

          System.Collections.Generic.List<PackageInfo> output = 
            new System.Collections.Generic.List<PackageInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_PackageInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a party record. CreatedOn and ChangedOn go through ToCore_String like the other text
      /// fields, so those values stay strings, while LastActiveOn goes through ToCore_DateTime and
      /// PartyType through ToCore_PartyType. ToCore_PartyType throws on any value outside User,
      /// Group and Role, so such a party makes the whole call throw instead of returning a partly
      /// filled object.
      /// </summary>
      public static StudioDomain.PartyInfo ToCore_PartyInfo(PartyInfo input)
      {
        return new StudioDomain.PartyInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          PartyType = ToCore_PartyType(input.PartyType),
          IsInactive = ToCore_Boolean(input.IsInactive),
          Description = ToCore_String(input.Description),
          ExternalId = ToCore_String(input.ExternalId),
          LastActiveOn = ToCore_DateTime(input.LastActiveOn),
          CreatedBy = ToCore_String(input.CreatedBy),
          CreatedOn = ToCore_String(input.CreatedOn),
          ChangedBy = ToCore_String(input.ChangedBy),
          ChangedOn = ToCore_String(input.ChangedOn)
        };
      }

      /// <summary>
      /// Reverse of ToCore_PartyInfo over the same eleven properties, with the same split between
      /// string, boolean, date and enum helpers.
      /// </summary>
      public static PartyInfo ToWS_PartyInfo(StudioDomain.PartyInfo input)
      {
        var output = new PartyInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        // ToWS_PartyType throws ArgumentException for any domain value other than User, Group or
        // Role. The exception leaves this method before output is returned.
        output.PartyType = ToWS_PartyType(input.PartyType);
        output.IsInactive = ToWS_Boolean(input.IsInactive);
        output.Description = ToWS_String(input.Description);
        output.ExternalId = ToWS_String(input.ExternalId);
        // LastActiveOn is the only property of this record converted by a date helper; CreatedOn
        // and ChangedOn below stay strings.
        output.LastActiveOn = ToWS_DateTime(input.LastActiveOn);
        output.CreatedBy = ToWS_String(input.CreatedBy);
        output.CreatedOn = ToWS_String(input.CreatedOn);
        output.ChangedBy = ToWS_String(input.ChangedBy);
        output.ChangedOn = ToWS_String(input.ChangedOn);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_PartyInfo. If any element throws, for example on an unlisted
      /// PartyType, the exception leaves the loop and no array is returned.
      /// </summary>
      public static StudioDomain.PartyInfo[] ToCore_Array_PartyInfo(
        PartyInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.PartyInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.PartyInfo> output = 
            new System.Collections.Generic.List<StudioDomain.PartyInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_PartyInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_PartyInfo. An exception from any element ends the call with no array
      /// returned, just as in ToCore_Array_PartyInfo.
      /// </summary>
      public static PartyInfo[] ToWS_Array_PartyInfo(
        StudioDomain.PartyInfo[] input)
      {
          if (input == null)
          {
              return (new PartyInfo[0]);
          }

          System.Collections.Generic.List<PartyInfo> output = 
            new System.Collections.Generic.List<PartyInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_PartyInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Translates a service-side PartyRole to the StudioDomain one through an if/else chain over
      /// six members. Any other value, such as (PartyRole)99 cast from an integer, reaches the
      /// final else and throws.
      /// </summary>
      public static StudioDomain.PartyRole ToCore_PartyRole(PartyRole input)
      {
        // Each branch compares against a named member and returns the same-named member of the
        // other enum. The mapping therefore holds even if the two enums give those members
        // different underlying numbers.
        if (input == PartyRole.All)
        {
          return StudioDomain.PartyRole.All;
        }
        else if (input == PartyRole.Users)
        {
          return StudioDomain.PartyRole.Users;
        }
        else if (input == PartyRole.Roles)
        {
          return StudioDomain.PartyRole.Roles;
        }
        else if (input == PartyRole.Groups)
        {
          return StudioDomain.PartyRole.Groups;
        }
        else if (input == PartyRole.Super)
        {
          return StudioDomain.PartyRole.Super;
        }
        else if (input == PartyRole.Sub)
        {
          return StudioDomain.PartyRole.Sub;
        }
        else
        {
            // ArgumentException names the parameter input. A member added to either enum needs a
            // branch here and in ToWS_PartyRole, or values of that member throw at this line.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Mirror of ToCore_PartyRole over the same six members, from the StudioDomain enum to the
      /// service-side one.
      /// </summary>
      public static PartyRole ToWS_PartyRole(StudioDomain.PartyRole input)
      {
        if (input == StudioDomain.PartyRole.All)
        {
          return PartyRole.All;
        }
        else if (input == StudioDomain.PartyRole.Users)
        {
          return PartyRole.Users;
        }
        else if (input == StudioDomain.PartyRole.Roles)
        {
          return PartyRole.Roles;
        }
        else if (input == StudioDomain.PartyRole.Groups)
        {
          return PartyRole.Groups;
        }
        else if (input == StudioDomain.PartyRole.Super)
        {
          return PartyRole.Super;
        }
        else if (input == StudioDomain.PartyRole.Sub)
        {
          return PartyRole.Sub;
        }
        else
        {
            // Reached for any StudioDomain PartyRole value other than the six listed above.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Maps the three PartyType members User, Group and Role by name. ToCore_PartyInfo and
      /// ToCore_QualificationAssignmentInfo both depend on it, so its exception also surfaces from
      /// those methods.
      /// </summary>
      public static StudioDomain.PartyType ToCore_PartyType(PartyType input)
      {
        if (input == PartyType.User)
        {
          return StudioDomain.PartyType.User;
        }
        else if (input == PartyType.Group)
        {
          return StudioDomain.PartyType.Group;
        }
        else if (input == PartyType.Role)
        {
          return StudioDomain.PartyType.Role;
        }
        else
        {
            // Any PartyType value other than the three listed throws here, which also aborts the
            // record conversion that called this method.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Mirror of ToCore_PartyType for the StudioDomain-to-service direction, used by
      /// ToWS_PartyInfo and ToWS_QualificationAssignmentInfo.
      /// </summary>
      public static PartyType ToWS_PartyType(StudioDomain.PartyType input)
      {
        if (input == StudioDomain.PartyType.User)
        {
          return PartyType.User;
        }
        else if (input == StudioDomain.PartyType.Group)
        {
          return PartyType.Group;
        }
        else if (input == StudioDomain.PartyType.Role)
        {
          return PartyType.Role;
        }
        else
        {
            // Thrown for any StudioDomain PartyType value outside User, Group and Role.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Maps a policy class record's four string properties: Id, Name, DisplayName and
      /// Description.
      /// </summary>
      public static StudioDomain.PolicyClassInfo ToCore_PolicyClassInfo(
        PolicyClassInfo input)
      {
        return new StudioDomain.PolicyClassInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          DisplayName = ToCore_String(input.DisplayName),
          Description = ToCore_String(input.Description)
        };
      }

      /// <summary>
      /// Reverse of ToCore_PolicyClassInfo. ToWS_PolicyInfo also calls it for each policy's nested
      /// PolicyClass.
      /// </summary>
      public static PolicyClassInfo ToWS_PolicyClassInfo(
        StudioDomain.PolicyClassInfo input)
      {
        var output = new PolicyClassInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.DisplayName = ToWS_String(input.DisplayName);
        output.Description = ToWS_String(input.Description);

        return output;
      }

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToCore_PolicyClassInfo.
      /// </summary>
      public static StudioDomain.PolicyClassInfo[] ToCore_Array_PolicyClassInfo(
        PolicyClassInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.PolicyClassInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.PolicyClassInfo> output = 
            new System.Collections.Generic.List<StudioDomain.PolicyClassInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_PolicyClassInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToWS_PolicyClassInfo.
      /// </summary>
      public static PolicyClassInfo[] ToWS_Array_PolicyClassInfo(
        StudioDomain.PolicyClassInfo[] input)
      {
          if (input == null)
          {
              return (new PolicyClassInfo[0]);
          }

          System.Collections.Generic.List<PolicyClassInfo> output = 
            new System.Collections.Generic.List<PolicyClassInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_PolicyClassInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a policy record and converts its nested PolicyClass through the single-item
      /// converter, not an array one. The nested value therefore gets no null-to-empty substitution
      /// and reaches ToCore_PolicyClassInfo as it is.
      /// </summary>
      public static StudioDomain.PolicyInfo ToCore_PolicyInfo(PolicyInfo input)
      {
        return new StudioDomain.PolicyInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          Description = ToCore_String(input.Description),
          PolicyClass = ToCore_PolicyClassInfo(input.PolicyClass)
        };
      }

      /// <summary>
      /// Reverse of ToCore_PolicyInfo. The embedded policy class is rebuilt as a new service-side
      /// object rather than assigned directly.
      /// </summary>
      public static PolicyInfo ToWS_PolicyInfo(StudioDomain.PolicyInfo input)
      {
        var output = new PolicyInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.Description = ToWS_String(input.Description);
        // The nested class object passes through ToWS_PolicyClassInfo, so a change to that
        // method's mapping also changes what every converted policy carries.
        output.PolicyClass = ToWS_PolicyClassInfo(input.PolicyClass);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_PolicyInfo. Each element's PolicyClass is converted along with it.
      /// </summary>
      public static StudioDomain.PolicyInfo[] ToCore_Array_PolicyInfo(
        PolicyInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.PolicyInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.PolicyInfo> output = 
            new System.Collections.Generic.List<StudioDomain.PolicyInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_PolicyInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_PolicyInfo with the same null-to-empty rule.
      /// </summary>
      public static PolicyInfo[] ToWS_Array_PolicyInfo(
        StudioDomain.PolicyInfo[] input)
      {
          if (input == null)
          {
              return (new PolicyInfo[0]);
          }

          System.Collections.Generic.List<PolicyInfo> output = 
            new System.Collections.Generic.List<PolicyInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_PolicyInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a profile record's three string properties: Id, Name and Description.
      /// </summary>
      public static StudioDomain.ProfileInfo ToCore_ProfileInfo(ProfileInfo input)
      {
        return new StudioDomain.ProfileInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          Description = ToCore_String(input.Description)
        };
      }

      /// <summary>
      /// Reverse of ToCore_ProfileInfo over the same three properties.
      /// </summary>
      public static ProfileInfo ToWS_ProfileInfo(StudioDomain.ProfileInfo input)
      {
        var output = new ProfileInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.Description = ToWS_String(input.Description);

        return output;
      }

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToCore_ProfileInfo.
      /// </summary>
      public static StudioDomain.ProfileInfo[] ToCore_Array_ProfileInfo(
        ProfileInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.ProfileInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.ProfileInfo> output = 
            new System.Collections.Generic.List<StudioDomain.ProfileInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_ProfileInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToWS_ProfileInfo.
      /// </summary>
      public static ProfileInfo[] ToWS_Array_ProfileInfo(
        StudioDomain.ProfileInfo[] input)
      {
          if (input == null)
          {
              return (new ProfileInfo[0]);
          }

          System.Collections.Generic.List<ProfileInfo> output = 
            new System.Collections.Generic.List<ProfileInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_ProfileInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a record that pairs a party, by type, id and name, with a qualification, by id, name
      /// and display name. Only PartyType is not a string, and because it goes through
      /// ToCore_PartyType, an unlisted party type makes this method throw.
      /// </summary>
      public static StudioDomain.QualificationAssignmentInfo 
      ToCore_QualificationAssignmentInfo(QualificationAssignmentInfo input)
      {
        return new StudioDomain.QualificationAssignmentInfo()
        {
          PartyType = ToCore_PartyType(input.PartyType),
          PartyId = ToCore_String(input.PartyId),
          PartyName = ToCore_String(input.PartyName),
          QualificationId = ToCore_String(input.QualificationId),
          QualificationName = ToCore_String(input.QualificationName),
          QualificationDisplayName = ToCore_String(input.QualificationDisplayName)
        };
      }

      /// <summary>
      /// Reverse of ToCore_QualificationAssignmentInfo over the same six properties. The enum
      /// property is converted by ToWS_PartyType.
      /// </summary>
      public static QualificationAssignmentInfo 
      ToWS_QualificationAssignmentInfo(StudioDomain.QualificationAssignmentInfo input)
      {
        var output = new QualificationAssignmentInfo();

        output.PartyType = ToWS_PartyType(input.PartyType);
        output.PartyId = ToWS_String(input.PartyId);
        output.PartyName = ToWS_String(input.PartyName);
        output.QualificationId = ToWS_String(input.QualificationId);
        output.QualificationName = ToWS_String(input.QualificationName);
        output.QualificationDisplayName = ToWS_String(input.QualificationDisplayName);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_QualificationAssignmentInfo. An ArgumentException from any element's
      /// PartyType ends the whole call.
      /// </summary>
      public static StudioDomain.QualificationAssignmentInfo[] 
      ToCore_Array_QualificationAssignmentInfo(QualificationAssignmentInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.QualificationAssignmentInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.QualificationAssignmentInfo> output = 
            new System.Collections.Generic.List<StudioDomain.QualificationAssignmentInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_QualificationAssignmentInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_QualificationAssignmentInfo with the same null-to-empty rule.
      /// </summary>
      public static QualificationAssignmentInfo[] 
      ToWS_Array_QualificationAssignmentInfo(StudioDomain.QualificationAssignmentInfo[] input)
      {
          if (input == null)
          {
              return (new QualificationAssignmentInfo[0]);
          }

          System.Collections.Generic.List<QualificationAssignmentInfo> output = 
            new System.Collections.Generic.List<QualificationAssignmentInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_QualificationAssignmentInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a qualification record's four string properties: Id, Name, DisplayName and
      /// Description.
      /// </summary>
      public static StudioDomain.QualificationInfo ToCore_QualificationInfo(
        QualificationInfo input)
      {
        return new StudioDomain.QualificationInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          DisplayName = ToCore_String(input.DisplayName),
          Description = ToCore_String(input.Description)
        };
      }

      /// <summary>
      /// Reverse of ToCore_QualificationInfo over the same four properties.
      /// </summary>
      public static QualificationInfo ToWS_QualificationInfo(
        StudioDomain.QualificationInfo input)
      {
        var output = new QualificationInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.DisplayName = ToWS_String(input.DisplayName);
        output.Description = ToWS_String(input.Description);

        return output;
      }

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToCore_QualificationInfo.
      /// </summary>
      public static StudioDomain.QualificationInfo[] ToCore_Array_QualificationInfo(
        QualificationInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.QualificationInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.QualificationInfo> output = 
            new System.Collections.Generic.List<StudioDomain.QualificationInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_QualificationInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Null becomes an empty array. Otherwise each element is converted in order through
      /// ToWS_QualificationInfo.
      /// </summary>
      public static QualificationInfo[] ToWS_Array_QualificationInfo(
        StudioDomain.QualificationInfo[] input)
      {
          if (input == null)
          {
              return (new QualificationInfo[0]);
          }

          System.Collections.Generic.List<QualificationInfo> output = 
            new System.Collections.Generic.List<QualificationInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_QualificationInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps one attribute condition of a query: the declaring type name and attribute name as
      /// strings, QueryType through ToCore_AttrQueryType, and the list of values through
      /// ToCore_Array_String. It is used both on its own and for each entry of a query's
      /// AttrQueries.
      /// </summary>
      public static StudioDomain.QueryAttrValueInfo ToCore_QueryAttrValueInfo(
        QueryAttrValueInfo input)
      {
        return new StudioDomain.QueryAttrValueInfo()
        {
          AttrDefDeclTypeName = ToCore_String(input.AttrDefDeclTypeName),
          AttrDefName = ToCore_String(input.AttrDefName),
          QueryType = ToCore_AttrQueryType(input.QueryType),
          AttrValues = ToCore_Array_String(input.AttrValues)
        };
      }

      /// <summary>
      /// Reverse of ToCore_QueryAttrValueInfo. AttrValues is converted as a whole array by
      /// ToWS_Array_String, not copied element by element here.
      /// </summary>
      public static QueryAttrValueInfo ToWS_QueryAttrValueInfo(
        StudioDomain.QueryAttrValueInfo input)
      {
        var output = new QueryAttrValueInfo();

        output.AttrDefDeclTypeName = ToWS_String(input.AttrDefDeclTypeName);
        output.AttrDefName = ToWS_String(input.AttrDefName);
        output.QueryType = ToWS_AttrQueryType(input.QueryType);
        output.AttrValues = ToWS_Array_String(input.AttrValues);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_QueryAttrValueInfo, used by ToCore_QueryInfo for AttrQueries. This is
      /// why a null AttrQueries reaches the domain query as an empty array.
      /// </summary>
      public static StudioDomain.QueryAttrValueInfo[] ToCore_Array_QueryAttrValueInfo(
        QueryAttrValueInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.QueryAttrValueInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.QueryAttrValueInfo> output = 
            new System.Collections.Generic.List<StudioDomain.QueryAttrValueInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_QueryAttrValueInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_QueryAttrValueInfo, used by ToWS_QueryInfo, with the same null-to-empty
      /// rule.
      /// </summary>
      public static QueryAttrValueInfo[] ToWS_Array_QueryAttrValueInfo(
        StudioDomain.QueryAttrValueInfo[] input)
      {
          if (input == null)
          {
              return (new QueryAttrValueInfo[0]);
          }

          System.Collections.Generic.List<QueryAttrValueInfo> output = 
            new System.Collections.Generic.List<QueryAttrValueInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_QueryAttrValueInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a query made of an object type name, two single attribute conditions for the object's
      /// name and description, and an array of further attribute conditions. ObjName and
      /// ObjDescription go through the single-item converter, but AttrQueries goes through the
      /// array converter. So a query with null AttrQueries yields a domain query whose AttrQueries
      /// has length 0.
      /// </summary>
      public static StudioDomain.QueryInfo ToCore_QueryInfo(QueryInfo input)
      {
        return new StudioDomain.QueryInfo()
        {
          ObjTypeName = ToCore_String(input.ObjTypeName),
          ObjName = ToCore_QueryAttrValueInfo(input.ObjName),
          ObjDescription = ToCore_QueryAttrValueInfo(input.ObjDescription),
          AttrQueries = ToCore_Array_QueryAttrValueInfo(input.AttrQueries)
        };
      }

      /// <summary>
      /// Reverse of ToCore_QueryInfo. It uses the same split between single-item conversion for
      /// ObjName and ObjDescription and array conversion for AttrQueries.
      /// </summary>
      public static QueryInfo ToWS_QueryInfo(StudioDomain.QueryInfo input)
      {
        var output = new QueryInfo();

        output.ObjTypeName = ToWS_String(input.ObjTypeName);
        output.ObjName = ToWS_QueryAttrValueInfo(input.ObjName);
        output.ObjDescription = ToWS_QueryAttrValueInfo(input.ObjDescription);
        output.AttrQueries = ToWS_Array_QueryAttrValueInfo(input.AttrQueries);

        return output;
      }

      /// <summary>
      /// Maps a relationship record. The relationship type is carried as three strings, its id,
      /// name and display name, rather than as a nested record, while both endpoints ObjFrom and
      /// ObjTo go through ToCore_ObjectInfoEx. The audit fields CreatedOn and ChangedOn stay
      /// strings, as in PartyInfo.
      /// </summary>
      public static StudioDomain.RelationshipInfo ToCore_RelationshipInfo(
        RelationshipInfo input)
      {
        return new StudioDomain.RelationshipInfo()
        {
          Id = ToCore_String(input.Id),
          Description = ToCore_String(input.Description),
          RelTypeId = ToCore_String(input.RelTypeId),
          RelTypeName = ToCore_String(input.RelTypeName),
          RelTypeDisplayName = ToCore_String(input.RelTypeDisplayName),
          ObjFrom = ToCore_ObjectInfoEx(input.ObjFrom),
          ObjTo = ToCore_ObjectInfoEx(input.ObjTo),
          CreatedBy = ToCore_String(input.CreatedBy),
          CreatedOn = ToCore_String(input.CreatedOn),
          ChangedBy = ToCore_String(input.ChangedBy),
          ChangedOn = ToCore_String(input.ChangedOn)
        };
      }

      /// <summary>
      /// Reverse of ToCore_RelationshipInfo over the same eleven properties, converting both
      /// endpoint objects through ToWS_ObjectInfoEx.
      /// </summary>
      public static RelationshipInfo ToWS_RelationshipInfo(
        StudioDomain.RelationshipInfo input)
      {
        var output = new RelationshipInfo();

        output.Id = ToWS_String(input.Id);
        output.Description = ToWS_String(input.Description);
        output.RelTypeId = ToWS_String(input.RelTypeId);
        output.RelTypeName = ToWS_String(input.RelTypeName);
        output.RelTypeDisplayName = ToWS_String(input.RelTypeDisplayName);
        // ObjFrom and ObjTo are converted separately and keep their roles; swapping these two
        // lines would reverse the direction of every relationship passed through here.
        output.ObjFrom = ToWS_ObjectInfoEx(input.ObjFrom);
        output.ObjTo = ToWS_ObjectInfoEx(input.ObjTo);
        output.CreatedBy = ToWS_String(input.CreatedBy);
        output.CreatedOn = ToWS_String(input.CreatedOn);
        output.ChangedBy = ToWS_String(input.ChangedBy);
        output.ChangedOn = ToWS_String(input.ChangedOn);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_RelationshipInfo. Elements keep their order, and each relationship's
      /// two endpoints are converted with it.
      /// </summary>
      public static StudioDomain.RelationshipInfo[] ToCore_Array_RelationshipInfo(
        RelationshipInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.RelationshipInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.RelationshipInfo> output = 
            new System.Collections.Generic.List<StudioDomain.RelationshipInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_RelationshipInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_RelationshipInfo with the same null-to-empty rule.
      /// </summary>
      public static RelationshipInfo[] ToWS_Array_RelationshipInfo(
        StudioDomain.RelationshipInfo[] input)
      {
          if (input == null)
          {
              return (new RelationshipInfo[0]);
          }

          System.Collections.Generic.List<RelationshipInfo> output = 
            new System.Collections.Generic.List<RelationshipInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_RelationshipInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps a relationship attribute definition with twelve properties. It carries its own id,
      /// names and description, the owning RelTypeId, and the attribute type's id, names,
      /// AttrTypeUom and AttrTypeRangeSpec as plain strings that are copied, not parsed.
      /// StorageType and AttrTypeValueType are the only enum properties; they go through
      /// ToCore_AttrStorageType and ToCore_AttrValueType.
      /// </summary>
      public static StudioDomain.RelAttrDefInfo ToCore_RelAttrDefInfo(
        RelAttrDefInfo input)
      {
        return new StudioDomain.RelAttrDefInfo()
        {
          Id = ToCore_String(input.Id),
          Name = ToCore_String(input.Name),
          DisplayName = ToCore_String(input.DisplayName),
          Description = ToCore_String(input.Description),
          StorageType = ToCore_AttrStorageType(input.StorageType),
          RelTypeId = ToCore_String(input.RelTypeId),
          AttrTypeId = ToCore_String(input.AttrTypeId),
          AttrTypeName = ToCore_String(input.AttrTypeName),
          AttrTypeDisplayName = ToCore_String(input.AttrTypeDisplayName),
          AttrTypeUom = ToCore_String(input.AttrTypeUom),
          AttrTypeRangeSpec = ToCore_String(input.AttrTypeRangeSpec),
          AttrTypeValueType = ToCore_AttrValueType(input.AttrTypeValueType)
        };
      }

      /// <summary>
      /// Reverse of ToCore_RelAttrDefInfo over the same twelve properties, with the two enum
      /// properties converted by their ToWS_ helpers.
      /// </summary>
      public static RelAttrDefInfo ToWS_RelAttrDefInfo(
        StudioDomain.RelAttrDefInfo input)
      {
        var output = new RelAttrDefInfo();

        output.Id = ToWS_String(input.Id);
        output.Name = ToWS_String(input.Name);
        output.DisplayName = ToWS_String(input.DisplayName);
        output.Description = ToWS_String(input.Description);
        output.StorageType = ToWS_AttrStorageType(input.StorageType);
        output.RelTypeId = ToWS_String(input.RelTypeId);
        output.AttrTypeId = ToWS_String(input.AttrTypeId);
        output.AttrTypeName = ToWS_String(input.AttrTypeName);
        output.AttrTypeDisplayName = ToWS_String(input.AttrTypeDisplayName);
        output.AttrTypeUom = ToWS_String(input.AttrTypeUom);
        output.AttrTypeRangeSpec = ToWS_String(input.AttrTypeRangeSpec);
        output.AttrTypeValueType = ToWS_AttrValueType(input.AttrTypeValueType);

        return output;
      }

      /// <summary>
      /// Array form of ToCore_RelAttrDefInfo, used by ToCore_RelTypeDetails for a type's attribute
      /// definitions.
      /// </summary>
      public static StudioDomain.RelAttrDefInfo[] ToCore_Array_RelAttrDefInfo(
        RelAttrDefInfo[] input)
      {
          if (input == null)
          {
              return (new StudioDomain.RelAttrDefInfo[0]);
          }

          System.Collections.Generic.List<StudioDomain.RelAttrDefInfo> output = 
            new System.Collections.Generic.List<StudioDomain.RelAttrDefInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToCore_RelAttrDefInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Array form of ToWS_RelAttrDefInfo, used by ToWS_RelTypeDetails, with the same
      /// null-to-empty rule.
      /// </summary>
      public static RelAttrDefInfo[] ToWS_Array_RelAttrDefInfo(
        StudioDomain.RelAttrDefInfo[] input)
      {
          if (input == null)
          {
              return (new RelAttrDefInfo[0]);
          }

          System.Collections.Generic.List<RelAttrDefInfo> output = 
            new System.Collections.Generic.List<RelAttrDefInfo>();

          foreach (var item in input) {
            output.Add(Convert.ToWS_RelAttrDefInfo(item));

          }

          return output.ToArray();
      }
    

      /// <summary>
      /// Maps the two RelDirection members, Forward and Reverse, by name. Any other value, such as
      /// one cast from an integer outside the enum, throws.
      /// </summary>
      public static StudioDomain.RelDirection ToCore_RelDirection(
        RelDirection input)
      {
        if (input == RelDirection.Forward)
        {
          return StudioDomain.RelDirection.Forward;
        }
        else if (input == RelDirection.Reverse)
        {
          return StudioDomain.RelDirection.Reverse;
        }
        else
        {
            // ArgumentException names the parameter input. A third direction added to either enum
            // would need a branch here and in ToWS_RelDirection.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Mirror of ToCore_RelDirection for the StudioDomain-to-service direction.
      /// </summary>
      public static RelDirection ToWS_RelDirection(StudioDomain.RelDirection input)
      {
        if (input == StudioDomain.RelDirection.Forward)
        {
          return RelDirection.Forward;
        }
        else if (input == StudioDomain.RelDirection.Reverse)
        {
          return RelDirection.Reverse;
        }
        else
        {
            // Reached for any StudioDomain RelDirection value other than Forward or Reverse.
            throw new System.ArgumentException("Unexpected value!", "input");
        }
      }

      /// <summary>
      /// Combines a relationship type's summary, converted through ToCore_RelTypeInfo, with its
      /// attribute definitions, converted through ToCore_Array_RelAttrDefInfo. For example, details
      /// whose RelAttrDefsInfo is null come out with a zero-length definition array, while
      /// RelTypeInfo is passed to its converter without any substitution.
      /// </summary>
      public static StudioDomain.RelTypeDetails ToCore_RelTypeDetails(
        RelTypeDetails input)
      {
        return new StudioDomain.RelTypeDetails()
        {
          RelTypeInfo = ToCore_RelTypeInfo(input.RelTypeInfo),
          RelAttrDefsInfo = ToCore_Array_RelAttrDefInfo(input.RelAttrDefsInfo)
        };
      }

      /// <summary>
      /// Reverse of ToCore_RelTypeDetails, built from the same two parts in the service-side
      /// direction.
      /// </summary>
      public static RelTypeDetails ToWS_RelTypeDetails(
        StudioDomain.RelTypeDetails input)
      {
        var output = new RelTypeDetails();

        output.RelTypeInfo = ToWS_RelTypeInfo(input.RelTypeInfo);
        // The array converter lets a null definition list come back as an empty array, so callers
        // of this method get a non-null RelAttrDefsInfo.
        output.RelAttrDefsInfo = ToWS_Array_RelAttrDefInfo(input.RelAttrDefsInfo);

        return output;
      }
    }
  }
}
