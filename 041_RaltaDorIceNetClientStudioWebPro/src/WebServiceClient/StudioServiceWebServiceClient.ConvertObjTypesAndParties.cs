/*
 * Translates records, arrays and enum members in both directions between the types in the
 * Interface namespace and the matching types in the StudioWebService namespace. Each record
 * converter builds a new target object with an object initializer and sets each property by
 * passing the source property through a per-type converter, so nested records and arrays are
 * converted recursively. Each array converter turns null into a zero-length array and otherwise
 * converts element by element in index order through the record converter of the same type. The
 * enum converters match members by name through a chain of comparisons and throw ArgumentException
 * for any value outside the listed members. All members are static and the nested class has no
 * fields, so calls share no state and need no set order. Inside StudioServiceWebServiceClient the
 * unqualified name Convert binds to this nested class, not to the System.Convert type that the
 * using directive for System would otherwise bring in.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    using System;
    using System.ComponentModel;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    
    
    
    public partial class StudioServiceWebServiceClient : global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.IStudioServiceImpl 
    {
        /// <summary>
        /// Used for web service calls. Converts the <c>RaltaDor.IceNet.Client.Studio.WebProxy.Interface</c> types and values to the <c>RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService</c> types and values and vice versa.
        /// </summary>
        internal static class Convert
        {
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo[] ToInterface_Array_NumberRangeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo[] input)
            {
                // A null source array yields a new zero-length array instead of null, so code on
                // the interface side can loop over the result without a null check. The difference
                // between null and empty is lost: converting the result back with
                // ToWS_Array_NumberRangeInfo gives an empty array, not the original null.
                if ((input == null))
                {
                    // The cast only restates the declared return type; the value is a freshly
                    // allocated array of length 0, so each null input gets its own empty array.
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo[0]));
                }
                // The list starts with no preset capacity and grows as elements are added; its
                // final count always equals input.Length because the loop performs exactly one Add
                // per index.
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo>();
                // Walks index 0 up to input.Length - 1 in order, so position i of the result holds
                // the conversion of input[i]; for a three-element input the body runs for 0, 1 and
                // 2 and the loop stops when index reaches 3.
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element, including a null one, is handed unchanged to
                    // ToInterface_NumberRangeInfo; if that call throws, the partly filled list is
                    // discarded and nothing is returned for the whole array.
                    listOutput.Add(ToInterface_NumberRangeInfo(input[index]));
                }
                // ToArray copies the list into a new array sized to its count, so the returned
                // array is shared neither with the list nor with the input.
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo[] ToWS_Array_NumberRangeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.NumberRangeInfo[] input)
            {
                // Mirrors ToInterface_Array_NumberRangeInfo in the other direction: a null
                // interface array becomes a zero-length web service array, so a value passed
                // through here is never null.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo[0]));
                }
                // With an input of length 0 the loop body never runs and the result is again a
                // zero-length array, identical in shape to the result for null input.
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.NumberRangeInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Delegates each element to ToWS_NumberRangeInfo, the reverse of the
                    // per-element call in ToInterface_Array_NumberRangeInfo, and keeps the element
                    // order unchanged.
                    listOutput.Add(ToWS_NumberRangeInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectDetail ToInterface_ObjectDetail(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectDetail input)
            {
                // There is no null check before the initializer: reading input.ObjInfo on a null
                // input throws NullReferenceException, so callers must pass a non-null
                // ObjectDetail.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectDetail() {
                        // ObjInfo goes through ToInterface_ObjectInfoEx, which reads input.Id
                        // directly, so a null ObjInfo throws NullReferenceException instead of
                        // giving a null property. AttrValues goes through the AttrValueInfo array
                        // converter. Initializer assignments run in written order, so ObjInfo is
                        // converted before AttrValues.
                        ObjInfo = ToInterface_ObjectInfoEx(input.ObjInfo), 
                        AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectDetail ToWS_ObjectDetail(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectDetail input)
            {
                // The reverse of ToInterface_ObjectDetail with the same two properties; a null
                // input throws NullReferenceException as soon as input.ObjInfo is read.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectDetail() {
                        // A null ObjInfo on the interface object reaches ToWS_ObjectInfoEx, which
                        // reads input.Id at once and throws, so an ObjectDetail sent to the
                        // service needs ObjInfo set.
                        ObjInfo = ToWS_ObjectInfoEx(input.ObjInfo), 
                        AttrValues = ToWS_Array_AttrValueInfo(input.AttrValues)};
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx ToInterface_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx input)
            {
                // Creates a new interface ObjectInfoEx and fills all fourteen properties one by
                // one; nothing is computed or checked here beyond what the per-field converters
                // do, and a null input throws NullReferenceException at input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx() {
                        // Thirteen properties, including CreatedOn, ChangedOn and LockedOn, pass
                        // through ToInterface_String, so these values stay text in this type and
                        // are not parsed; only IsFile uses ToInterface_Boolean. A property added
                        // to either ObjectInfoEx type must also be added here and in
                        // ToWS_ObjectInfoEx, or it keeps whatever value the target's constructor
                        // leaves.
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        Description = ToInterface_String(input.Description), 
                        ObjTypeId = ToInterface_String(input.ObjTypeId), 
                        ObjTypeName = ToInterface_String(input.ObjTypeName), 
                        ObjTypeDisplayName = ToInterface_String(input.ObjTypeDisplayName), 
                        FolderId = ToInterface_String(input.FolderId), 
                        CreatedBy = ToInterface_String(input.CreatedBy), 
                        CreatedOn = ToInterface_String(input.CreatedOn), 
                        ChangedBy = ToInterface_String(input.ChangedBy), 
                        ChangedOn = ToInterface_String(input.ChangedOn), 
                        LockedBy = ToInterface_String(input.LockedBy), 
                        LockedOn = ToInterface_String(input.LockedOn), 
                        IsFile = ToInterface_Boolean(input.IsFile)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx ToWS_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx input)
            {
                // Reverse of ToInterface_ObjectInfoEx; a null input throws NullReferenceException
                // on the first property read, input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx() {
                        // The property list matches ToInterface_ObjectInfoEx one for one and in
                        // the same order, so a round trip from interface to web service and back
                        // touches the same fourteen values through the paired string and Boolean
                        // converters.
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        Description = ToWS_String(input.Description), 
                        ObjTypeId = ToWS_String(input.ObjTypeId), 
                        ObjTypeName = ToWS_String(input.ObjTypeName), 
                        ObjTypeDisplayName = ToWS_String(input.ObjTypeDisplayName), 
                        FolderId = ToWS_String(input.FolderId), 
                        CreatedBy = ToWS_String(input.CreatedBy), 
                        CreatedOn = ToWS_String(input.CreatedOn), 
                        ChangedBy = ToWS_String(input.ChangedBy), 
                        ChangedOn = ToWS_String(input.ChangedOn), 
                        LockedBy = ToWS_String(input.LockedBy), 
                        LockedOn = ToWS_String(input.LockedOn), 
                        IsFile = ToWS_Boolean(input.IsFile)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] ToInterface_Array_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx[] input)
            {
                // As in each array converter here, null becomes an empty array, so a null
                // ObjectInfoEx array from the service appears to callers as zero items.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[0]));
                }
                // Collects converted items in a list and turns them into an array at the end; the
                // output length always matches the input length.
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element goes through ToInterface_ObjectInfoEx, which reads input.Id
                    // without a null check, so a null entry anywhere in the array throws
                    // NullReferenceException and no partial array is returned.
                    listOutput.Add(ToInterface_ObjectInfoEx(input[index]));
                }
                // For an input of length 2, element 0 is converted first and the returned array
                // has length 2 in the same order.
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx[] ToWS_Array_ObjectInfoEx(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjectInfoEx[] input)
            {
                // A null interface array becomes an empty web service array rather than being sent
                // on as null.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx[0]));
                }
                // Same list-then-array pattern as the interface direction; one output element per
                // input element.
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjectInfoEx>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // A null entry throws in ToWS_ObjectInfoEx, since that method reads input.Id
                    // directly, just as on the interface side.
                    listOutput.Add(ToWS_ObjectInfoEx(input[index]));
                }
                // Returns a new array; the input array is not modified.
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails ToInterface_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails input)
            {
                // Builds the interface ObjTypeDetails from three parts: the type's own info, its
                // SuperTypes array and its AttrDefsInfo array; a null input throws
                // NullReferenceException on the first read.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails() {
                        // ObjTypeInfo must be non-null because ToInterface_ObjTypeInfo reads its
                        // Id directly, while a null SuperTypes array is turned into an empty array
                        // by ToInterface_Array_ObjTypeInfo. So a null SuperTypes from the service
                        // shows up here as zero super types. AttrDefsInfo goes through the
                        // AttrDefInfo array converter.
                        ObjTypeInfo = ToInterface_ObjTypeInfo(input.ObjTypeInfo), 
                        SuperTypes = ToInterface_Array_ObjTypeInfo(input.SuperTypes), 
                        AttrDefsInfo = ToInterface_Array_AttrDefInfo(input.AttrDefsInfo)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails ToWS_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails input)
            {
                // Reverse of ToInterface_ObjTypeDetails with the same three parts; a null input
                // throws NullReferenceException when input.ObjTypeInfo is read.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails() {
                        // Because SuperTypes passes through ToWS_Array_ObjTypeInfo, an interface
                        // object whose SuperTypes is null reaches the service with an empty array,
                        // and converting that back gives an empty array, not the original null.
                        ObjTypeInfo = ToWS_ObjTypeInfo(input.ObjTypeInfo), 
                        SuperTypes = ToWS_Array_ObjTypeInfo(input.SuperTypes), 
                        AttrDefsInfo = ToWS_Array_AttrDefInfo(input.AttrDefsInfo)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[] ToInterface_Array_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails[] input)
            {
                // Null becomes an empty array of ObjTypeDetails, the same rule as every array
                // converter in this class.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted with ToInterface_ObjTypeDetails, which itself runs
                    // one record converter and two array converters, so n details lead to n
                    // conversions of each of those parts.
                    listOutput.Add(ToInterface_ObjTypeDetails(input[index]));
                }
                // Returns a new array in input order.
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails[] ToWS_Array_ObjTypeDetails(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeDetails[] input)
            {
                // A null interface array becomes an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeDetails>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element goes through ToWS_ObjTypeDetails; an exception from any nested
                    // conversion abandons the whole array.
                    listOutput.Add(ToWS_ObjTypeDetails(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo ToInterface_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo input)
            {
                // Copies five string properties and the two Boolean flags IsAbstract and IsBulk
                // into a new interface ObjTypeInfo; a null input throws NullReferenceException on
                // the read of input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo() {
                        // PackageId is carried as a plain string, so the link to a package is only
                        // an identifier here and no PackageInfo conversion is involved.
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        DisplayName = ToInterface_String(input.DisplayName), 
                        Description = ToInterface_String(input.Description), 
                        IsAbstract = ToInterface_Boolean(input.IsAbstract), 
                        IsBulk = ToInterface_Boolean(input.IsBulk), 
                        PackageId = ToInterface_String(input.PackageId)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo ToWS_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo input)
            {
                // Reverse of ToInterface_ObjTypeInfo; a null input throws NullReferenceException
                // at input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo() {
                        // Same seven properties in the same order as the interface direction, with
                        // the flags converted by ToWS_Boolean.
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        DisplayName = ToWS_String(input.DisplayName), 
                        Description = ToWS_String(input.Description), 
                        IsAbstract = ToWS_Boolean(input.IsAbstract), 
                        IsBulk = ToWS_Boolean(input.IsBulk), 
                        PackageId = ToWS_String(input.PackageId)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[] ToInterface_Array_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo[] input)
            {
                // ToInterface_ObjTypeDetails also uses this converter for SuperTypes, so its
                // null-to-empty rule decides how a missing super type array looks to callers.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToInterface_ObjTypeInfo; a null element throws
                    // NullReferenceException there.
                    listOutput.Add(ToInterface_ObjTypeInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo[] ToWS_Array_ObjTypeInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ObjTypeInfo[] input)
            {
                // A null interface array yields an empty web service array; ToWS_ObjTypeDetails
                // relies on this for SuperTypes.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ObjTypeInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToWS_ObjTypeInfo, keeping index order.
                    listOutput.Add(ToWS_ObjTypeInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo ToInterface_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo input)
            {
                // Fills five properties, each through ToInterface_String; Version is a string too,
                // so no version parsing or comparison happens in this conversion.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo() {
                        // A null input throws NullReferenceException here, at the read of
                        // input.Id.
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        DisplayName = ToInterface_String(input.DisplayName), 
                        Description = ToInterface_String(input.Description), 
                        Version = ToInterface_String(input.Version)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo ToWS_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo input)
            {
                // Reverse of ToInterface_PackageInfo with the same five string properties.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo() {
                        // Each value goes through ToWS_String; a null input throws
                        // NullReferenceException at input.Id.
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        DisplayName = ToWS_String(input.DisplayName), 
                        Description = ToWS_String(input.Description), 
                        Version = ToWS_String(input.Version)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[] ToInterface_Array_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo[] input)
            {
                // Null becomes an empty PackageInfo array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToInterface_PackageInfo; a null element throws
                    // NullReferenceException there.
                    listOutput.Add(ToInterface_PackageInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo[] ToWS_Array_PackageInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PackageInfo[] input)
            {
                // A null interface array yields an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PackageInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToWS_PackageInfo in index order.
                    listOutput.Add(ToWS_PackageInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo ToInterface_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo input)
            {
                // Builds the interface PartyInfo from eleven properties: eight strings, the
                // IsInactive flag, PartyType through the enum converter and LastActiveOn through
                // ToInterface_DateTime.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo() {
                        // Initializers run in written order, so Id and Name are converted first; a
                        // PartyType outside User, Group and Role then throws ArgumentException
                        // from ToInterface_PartyType and the whole PartyInfo conversion fails.
                        // LastActiveOn uses a DateTime converter while CreatedOn and ChangedOn
                        // stay strings, so these values are handled differently.
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        PartyType = ToInterface_PartyType(input.PartyType), 
                        IsInactive = ToInterface_Boolean(input.IsInactive), 
                        Description = ToInterface_String(input.Description), 
                        ExternalId = ToInterface_String(input.ExternalId), 
                        LastActiveOn = ToInterface_DateTime(input.LastActiveOn), 
                        CreatedBy = ToInterface_String(input.CreatedBy), 
                        CreatedOn = ToInterface_String(input.CreatedOn), 
                        ChangedBy = ToInterface_String(input.ChangedBy), 
                        ChangedOn = ToInterface_String(input.ChangedOn)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo ToWS_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo input)
            {
                // Reverse of ToInterface_PartyInfo; a null input throws NullReferenceException at
                // input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo() {
                        // PartyType goes through ToWS_PartyType, which throws ArgumentException
                        // for an interface value other than User, Group or Role, so such a party
                        // cannot be converted for the service.
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        PartyType = ToWS_PartyType(input.PartyType), 
                        IsInactive = ToWS_Boolean(input.IsInactive), 
                        Description = ToWS_String(input.Description), 
                        ExternalId = ToWS_String(input.ExternalId), 
                        LastActiveOn = ToWS_DateTime(input.LastActiveOn), 
                        CreatedBy = ToWS_String(input.CreatedBy), 
                        CreatedOn = ToWS_String(input.CreatedOn), 
                        ChangedBy = ToWS_String(input.ChangedBy), 
                        ChangedOn = ToWS_String(input.ChangedOn)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[] ToInterface_Array_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo[] input)
            {
                // Null becomes an empty PartyInfo array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // One party with an unknown PartyType makes ToInterface_PartyInfo throw
                    // ArgumentException, which ends the whole array conversion; no partly
                    // converted array is returned.
                    listOutput.Add(ToInterface_PartyInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo[] ToWS_Array_PartyInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyInfo[] input)
            {
                // A null interface array yields an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element goes through ToWS_PartyInfo, so the same PartyType rule applies
                    // to every party in the array.
                    listOutput.Add(ToWS_PartyInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS enum member to an interface enum member.
            /// </summary>
            /// <param name="input">The WS enum member.</param> 
            /// <returns>The interface enum member.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole ToInterface_PartyRole(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole input)
            {
                // Maps by member name rather than by numeric value, so the two PartyRole enums may
                // use different underlying numbers without breaking the mapping; the tests run in
                // order and the first match returns.
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.All))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.All;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Users))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Users;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Roles))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Roles;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Groups))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Groups;
                }
                // If two members shared one numeric value, the earlier test in this chain would
                // win, so the order of these tests matters only in that case.
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Super))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Super;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Sub))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Sub;
                }
                // Reached only when input equals none of the six listed members, for example an
                // integer cast to PartyRole that names no member; the exception names the
                // parameter input.
                throw new System.ArgumentException("Wrong enum value.", "input");
            }
            
            /// <summary>
            /// Converts an interface enum member to a WS enum member.
            /// </summary>
            /// <param name="input">The interface enum member.</param> 
            /// <returns>The WS enum member.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole ToWS_PartyRole(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole input)
            {
                // Tests the same six members in the same order as ToInterface_PartyRole, so the
                // two methods are inverse for each listed member: All maps to All and back, for
                // instance.
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.All))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.All;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Users))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Users;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Roles))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Roles;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Groups))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Groups;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Super))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Super;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyRole.Sub))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyRole.Sub;
                }
                // An interface PartyRole value with no matching test above ends here, so it cannot
                // be sent to the service.
                throw new System.ArgumentException("Wrong enum value.", "input");
            }
            
            /// <summary>
            /// Converts a WS enum member to an interface enum member.
            /// </summary>
            /// <param name="input">The WS enum member.</param> 
            /// <returns>The interface enum member.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType ToInterface_PartyType(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType input)
            {
                // Three-way name mapping of User, Group and Role; ToInterface_PartyInfo and
                // ToInterface_QualificationAssignmentInfo call it, so a value it rejects fails
                // those record conversions too.
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.User))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.User;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.Group))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Group;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.Role))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Role;
                }
                // Any other value throws ArgumentException with parameter name input; there is no
                // fallback member.
                throw new System.ArgumentException("Wrong enum value.", "input");
            }
            
            /// <summary>
            /// Converts an interface enum member to a WS enum member.
            /// </summary>
            /// <param name="input">The interface enum member.</param> 
            /// <returns>The WS enum member.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType ToWS_PartyType(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType input)
            {
                // Inverse of ToInterface_PartyType, testing User, Group and Role in the same
                // order; ToWS_PartyInfo and ToWS_QualificationAssignmentInfo call it.
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.User))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.User;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Group))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.Group;
                }
                if ((input == RaltaDor.IceNet.Client.Studio.WebProxy.Interface.PartyType.Role))
                {
                    return global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.PartyType.Role;
                }
                // An interface PartyType value other than the three listed throws here and aborts
                // the calling record conversion.
                throw new System.ArgumentException("Wrong enum value.", "input");
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo ToInterface_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo input)
            {
                // Fills only Id, Name and Description, each through ToInterface_String; a null
                // input throws NullReferenceException on input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo() {
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        Description = ToInterface_String(input.Description)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo ToWS_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo input)
            {
                // Reverse of ToInterface_ProfileInfo with the same three string properties.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo() {
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        Description = ToWS_String(input.Description)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[] ToInterface_Array_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo[] input)
            {
                // Null becomes an empty ProfileInfo array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToInterface_ProfileInfo; a null element throws
                    // NullReferenceException there.
                    listOutput.Add(ToInterface_ProfileInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo[] ToWS_Array_ProfileInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.ProfileInfo[] input)
            {
                // A null interface array yields an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.ProfileInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToWS_ProfileInfo in index order.
                    listOutput.Add(ToWS_ProfileInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo ToInterface_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo input)
            {
                // Holds party and qualification data as flat fields, with ids, names and a display
                // name side by side; no PartyInfo or QualificationInfo converter is called.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo() {
                        // PartyType is assigned first, so an unknown party type throws
                        // ArgumentException from ToInterface_PartyType before any string is
                        // converted.
                        PartyType = ToInterface_PartyType(input.PartyType), 
                        PartyId = ToInterface_String(input.PartyId), 
                        PartyName = ToInterface_String(input.PartyName), 
                        QualificationId = ToInterface_String(input.QualificationId), 
                        QualificationName = ToInterface_String(input.QualificationName), 
                        QualificationDisplayName = ToInterface_String(input.QualificationDisplayName)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo ToWS_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo input)
            {
                // Reverse of ToInterface_QualificationAssignmentInfo; a null input throws
                // NullReferenceException at input.PartyType.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo() {
                        // PartyType goes through ToWS_PartyType first, so an interface value other
                        // than User, Group or Role throws before the five strings are converted.
                        PartyType = ToWS_PartyType(input.PartyType), 
                        PartyId = ToWS_String(input.PartyId), 
                        PartyName = ToWS_String(input.PartyName), 
                        QualificationId = ToWS_String(input.QualificationId), 
                        QualificationName = ToWS_String(input.QualificationName), 
                        QualificationDisplayName = ToWS_String(input.QualificationDisplayName)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[] ToInterface_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo[] input)
            {
                // Null becomes an empty QualificationAssignmentInfo array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element goes through ToInterface_QualificationAssignmentInfo, so one
                    // entry with an unknown PartyType aborts the whole array.
                    listOutput.Add(ToInterface_QualificationAssignmentInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo[] ToWS_Array_QualificationAssignmentInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationAssignmentInfo[] input)
            {
                // A null interface array yields an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationAssignmentInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToWS_QualificationAssignmentInfo in index
                    // order.
                    listOutput.Add(ToWS_QualificationAssignmentInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo ToInterface_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo input)
            {
                // Fills four string properties, Id, Name, DisplayName and Description; a null
                // input throws NullReferenceException at input.Id.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo() {
                        Id = ToInterface_String(input.Id), 
                        Name = ToInterface_String(input.Name), 
                        DisplayName = ToInterface_String(input.DisplayName), 
                        Description = ToInterface_String(input.Description)};
            }
            
            /// <summary>
            /// Converts an interface object to its WS object.
            /// </summary>
            /// <param name="input">The interface object.</param> 
            /// <returns>The WS object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo ToWS_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo input)
            {
                // Reverse of ToInterface_QualificationInfo with the same four string properties in
                // the same order.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo() {
                        Id = ToWS_String(input.Id), 
                        Name = ToWS_String(input.Name), 
                        DisplayName = ToWS_String(input.DisplayName), 
                        Description = ToWS_String(input.Description)};
            }
            
            /// <summary>
            /// Converts a WS array to an interface array.
            /// </summary>
            /// <param name="input">The WS array.</param>
            /// <returns>The interface array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[] ToInterface_Array_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo[] input)
            {
                // Null becomes an empty QualificationInfo array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToInterface_QualificationInfo; a null element
                    // throws NullReferenceException there.
                    listOutput.Add(ToInterface_QualificationInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts an interface array to a WS array.
            /// </summary>
            /// <param name="input">The interface array.</param>
            /// <returns>The WS array.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo[] ToWS_Array_QualificationInfo(RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QualificationInfo[] input)
            {
                // A null interface array yields an empty web service array.
                if ((input == null))
                {
                    return ((global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo[])(new global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo[0]));
                }
                System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo> listOutput = new System.Collections.Generic.List<global::RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QualificationInfo>();
                for (int index = 0; (index < input.Length); index = (index + 1))
                {
                    // Each element is converted by ToWS_QualificationInfo, keeping index order.
                    listOutput.Add(ToWS_QualificationInfo(input[index]));
                }
                return listOutput.ToArray();
            }
            
            /// <summary>
            /// Converts a WS object to its interface object.
            /// </summary>
            /// <param name="input">The WS object.</param> 
            /// <returns>The interface object.</returns>
            public static RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QueryAttrValueInfo ToInterface_QueryAttrValueInfo(RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService.QueryAttrValueInfo input)
            {
                // Converts four properties: two strings holding the attribute definition name and
                // its declaring type name, the QueryType and the AttrValues array; a null input
                // throws NullReferenceException when AttrDefDeclTypeName is read.
                return new global::RaltaDor.IceNet.Client.Studio.WebProxy.Interface.QueryAttrValueInfo() {
                        // QueryType goes through ToInterface_AttrQueryType and AttrValues through
                        // ToInterface_Array_String; the two strings are converted first because
                        // initializers run in written order.
                        AttrDefDeclTypeName = ToInterface_String(input.AttrDefDeclTypeName), 
                        AttrDefName = ToInterface_String(input.AttrDefName), 
                        QueryType = ToInterface_AttrQueryType(input.QueryType), 
                        AttrValues = ToInterface_Array_String(input.AttrValues)};
            }
        }
    }
}
