using System;

using System.Linq;
using System.Xml;


using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
    {

        /// <summary>
        /// <para>Retrieves all attribute types, which are referenced by the given attribute type.</para>
        /// <para>Possible attribute types are: DtString, DtInteger, DtMaster, DtEnum, DtMap. Attribute types of other data types can only be referenced as elements inside a collection and are ignored (no error resulting).</para>
        /// <para>Throws RemotingException under the following circumstances: attrTypeId is null OR string.Empty.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AttributeTypeNotFound: An attribute type with the given ID cannot be found.</para>
        /// </summary>
        /// <param name="id">Unique identifier of the attribute type for which to determine all referenced attribute types.</param>
        /// <param name="objAttrDefs">Array of attribute definition descriptions or null, if provideAttrDefs was set to false.</param>
        /// <param name="relAttrDefs">Array of relationship attribute definition descriptions or null, if provideRelAttrDefs was set to false.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AttrTypeGetWhereUsedList(System.String id, out AttrDefInfo[] objAttrDefs, out RelAttrDefInfo[] relAttrDefs)
        {
            // The name is passed to every logging helper and to LogException, so it has to match
            // the method name for log entries to line up with the call.
            string strMethodName = "AttrTypeGetWhereUsedList";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");
            // Out parameters are cleared before the try block so that a failed call hands the
            // caller null arrays rather than leftovers. The compiler also requires them to be
            // assigned on the early return in the catch block.
            objAttrDefs = null;
            relAttrDefs = null;
            try {
    		    // A new service proxy is created for every call, and nothing is kept on this
    		    // client between calls.
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                // The handler has to be attached before the service method is invoked, because the
                // proxy raises RequestInfrastructureProvider while the request is being prepared.
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	// The service works in its own Development.Service types, so results land in
              	// core-typed temporaries and are converted to the interface types afterwards.
              	RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[] tmpobjAttrDefs = default(RaltaDor.IceNet.Domain.Development.Service.AttrDefInfo[]);
              	RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[] tmprelAttrDefs = default(RaltaDor.IceNet.Domain.Development.Service.RelAttrDefInfo[]);
  				// The id goes to the server as given. Null or empty ids are rejected there, and
  				// that rejection comes back through the catch block as a failed result.
  				serviceToCall.AttrTypeGetWhereUsedList(Convert.ToCore_String(id), out tmpobjAttrDefs, out tmprelAttrDefs);
  				// Conversion happens inside the try block, so a conversion error is reported the
  				// same way as a server error.
  				objAttrDefs = Convert.ToInterface_Array_AttrDefInfo(tmpobjAttrDefs);
  				relAttrDefs = Convert.ToInterface_Array_RelAttrDefInfo(tmprelAttrDefs);
            }
            catch (Exception ex)
            {
                // Every exception from the proxy, the call or the conversions is logged and turned
                // into a failed ServiceResult. Callers must check the result instead of catching
                // exceptions.
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                // On failure the method returns here, so the response-parameter logging below is
                // written only for successful calls.
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // Arrays are logged only as null or their length, never their contents. For example,
            // three definitions log as "<Array, Length=3>".
            LogMethodParams(MethodParametersType.Response, "objAttrDefs", objAttrDefs == null ? "<Array, null>" : "<Array, Length=" + objAttrDefs.Length + ">", "relAttrDefs", relAttrDefs == null ? "<Array, null>" : "<Array, Length=" + relAttrDefs.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Moves a type to the given package.</para>
        /// <para>Attribute types inherited from another type cannot changed.</para>
        /// <para>Throws RemotingException under the following circumstances: id is null OR string.Empty., packageId is null OR string.Empty.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AttributeTypeNotFound: An attribute type with the given ID cannot be found., PackageNotFound: A package with the given ID cannot be found.</para>
        /// </summary>
        /// <param name="id">Unique id of the attribute type.</param>
        /// <param name="packageId">ID of the package, to which the attribute should be moved.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2672</since> 
        public ServiceResult AttrTypeMoveTo(System.String id, System.String packageId)
        {
            // Same wrapper pattern as above, with no out values. Success is signalled only by the
            // passed result.
            string strMethodName = "AttrTypeMoveTo";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // Each string argument is wrapped in brackets in the log so that empty strings and
            // surrounding whitespace stay visible. A null id logs as "[]", the same as an empty
            // one.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// Validation of both ids, and of inherited types that cannot be moved, happens on
  				// the server and surfaces as a failed result.
  				serviceToCall.AttrTypeMoveTo(Convert.ToCore_String(id), Convert.ToCore_String(packageId));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // Response logging is called with no pairs because this operation has no out values.
            // It still marks the end of the call in the log.
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Removes an enum value from an enumeration attribute type (does NOT change any existing attribute instances, which might currently reference this value).</para>
        /// <para>Throws RemotingException under the following circumstances: id is null OR string.Empty., enumValue is null OR string.Empty.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AttributeTypeNotFound: An attribute type with the given ID cannot be found., AttributeTypeEnumValueNotFound: The given enum value was not found in the attribute type's list of enum values.</para>
        /// </summary>
        /// <param name="id">ID of the attribute type.</param>
        /// <param name="enumValue">Enum value to be removed.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AttrTypeRemoveEnumValue(System.String id, System.String enumValue)
        {
            // Removing a value touches only the attribute type's definition, so existing instances
            // that still hold that value are left as they are.
            string strMethodName = "AttrTypeRemoveEnumValue";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// An unknown enum value is reported by the server and returned as a failed result.
  				serviceToCall.AttrTypeRemoveEnumValue(Convert.ToCore_String(id), Convert.ToCore_String(enumValue));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Sets enum value indices of the given attribute type.</para>
        /// <para>The order of enum value strings in the given array determines the new indices of those values, entries at the top are at the top of the list in UI.</para>
        /// <para>If the numer of given enum value strings does not meet the number of existing enum values of the given attribute type, an error is returned.</para>
        /// <para>Throws RemotingException under the following circumstances: id is null OR string.Empty., enumValueList is null.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AttributeTypeNotFound: An attribute type with the given ID cannot be found., ParameterCountMismatch: enumValueList does not contain the same amount of enum values as currently defined for the attribute type.</para>
        /// </summary>
        /// <param name="id">Unique id of the attribute type.</param>
        /// <param name="enumValueList">Ordered list of enumeration values, which are to set for the given attribute type the order of enum values in this list determines the current value indices of the given attribute type</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AttrTypeSetEnumValueIndices(System.String id, System.String[] enumValueList)
        {
            // The array's order is the new index order, so callers must pass every existing value
            // exactly once.
            string strMethodName = "AttrTypeSetEnumValueIndices";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // The array is logged by length only. A null list is logged as "<Array, null>" and
            // still forwarded, so the server rejects it.
            LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValueList", enumValueList == null ? "<Array, null>" : "<Array, Length=" + enumValueList.Length + ">");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// If the count differs from the number of enum values the type currently defines,
  				// the server returns an error. For example, four values sent for a type with five
  				// gives a failed result.
  				serviceToCall.AttrTypeSetEnumValueIndices(Convert.ToCore_String(id), Convert.ToCore_Array_String(enumValueList));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Updates an existing attribute type.</para>
        /// <para>Attribute types inherited from another type cannot changed.</para>
        /// <para>Throws RemotingException under the following circumstances: attrTypeInfo is null.</para>
        /// <para>Throws base.RemotingException under the following circumstances: PackageNotFound: A package with the given ID cannot be found., AttributeTypeDateTimeStandardNotSupported: One of the specified display-, edit- or searchtypes is not supported for the respective attribute type. See enum members of AttributeTypeDateTimeStandard for more info on supported display/edit/search types relative to one another., AttributeTypeNotFound: An attribute type with the given ID cannot be found., AttributeTypeEnumValueNotFound: One of the referenced enum or control values was not found in the attribute type's list of values.</para>
        /// </summary>
        /// <param name="attrTypeInfo">Updated attribute type.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AttrTypeUpdate(AttrTypeInfo attrTypeInfo)
        {
            // Same wrapper pattern. The whole AttrTypeInfo is converted and sent, not only the
            // changed fields.
            string strMethodName = "AttrTypeUpdate";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // Only whether attrTypeInfo is null is logged, not its contents. A null argument logs
            // as "<AttrTypeInfo, null>".
            LogMethodParams(MethodParametersType.Request, "attrTypeInfo", string.Format("<AttrTypeInfo{0}>", attrTypeInfo == null ? ", null" : ""));
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// Conversion of the info object runs inside the try block, so a failed conversion
  				// is reported as a failed result, just like a server rejection.
  				serviceToCall.AttrTypeUpdate(Convert.ToCore_AttrTypeInfo(attrTypeInfo));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Adds an authorization entry for the given user or user group and the given entity and sets the degree of authorization.</para>
        /// <para>Throws RemotingException under the following circumstances: authItemType is null, id is null OR string.Empty., partyId is null OR string.Empty.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AuthorizedItemTypeNotFound: There is no AuthorizationAuthorizedItemType value in the enum AuthorizationAuthorizedItemType that matches the id given in authItemType., ItemNotFound: An item for the given authorized item type and id could not be found., PartyNotFound: A user of user group for the given partyId could not be found., InvalidAuthLevel: The authLevel parameter does not denote a valid authorization level. Use AuthGetLevels() to return a list of available authorization levels.</para>
        /// </summary>
        /// <param name="authItemType">Type of the associated entity.</param>
        /// <param name="id">ID of the associated entity.</param>
        /// <param name="partyId">User or user group ID.</param>
        /// <param name="authLevel">Authorization level (self/descendents).</param>
        /// <param name="propagateToSubItems">When set to true, authorization is propagated to subordinated items in hierarchy.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AuthAdd(AuthorizedItemType authItemType, System.String id, System.String partyId, System.Int32 authLevel, System.Boolean propagateToSubItems)
        {
            // Adds a single authorization entry. The level must be one of the values that
            // AuthGetLevels returns.
            string strMethodName = "AuthAdd";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // All five arguments are logged, including the raw authLevel number and the propagate
            // flag, so a rejected level can be traced from the log.
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "authLevel", "[" + authLevel + "]", "propagateToSubItems", "[" + propagateToSubItems + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// Each argument goes through its own conversion to the core type. The enum
  				// conversion is what maps authItemType onto the server's item type.
  				serviceToCall.AuthAdd(Convert.ToCore_AuthorizedItemType(authItemType), Convert.ToCore_String(id), Convert.ToCore_String(partyId), Convert.ToCore_Int32(authLevel), Convert.ToCore_Boolean(propagateToSubItems));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Applies permissions of the given entity to all items below and overwrites existing permissions in sub structure.</para>
        /// <para>PropagateToSubItems refers to the node itself and not to folders in a mail box. Use Authorization.AuthMailApply to change permissions of folders in a mail box or all emails of a mail bos.</para>
        /// <para>Throws RemotingException under the following circumstances: id is null OR string.Empty..</para>
        /// <para>Throws base.RemotingException under the following circumstances: AuthorizedItemTypeNotFound: There is no AuthorizationAuthorizedItemType value in the enum AuthorizationAuthorizedItemType that matches the id given in authItemType., ItemNotFound: There are no items with the given type and ID.</para>
        /// </summary>
        /// <param name="authItemType">Type of the associated item. Use AuthItemType.Package if id is the repository id.</param>
        /// <param name="id">ID of the entity.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AuthApplyToSubstructure(AuthorizedItemType authItemType, System.String id)
        {
            // This overwrites explicitly set permissions throughout the substructure, so it cannot
            // be undone by repeating the call.
            string strMethodName = "AuthApplyToSubstructure";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// To apply permissions from the repository root, use the package item type
  				// together with the repository id.
  				serviceToCall.AuthApplyToSubstructure(Convert.ToCore_AuthorizedItemType(authItemType), Convert.ToCore_String(id));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Returns a list of available authorization levels.</para>
        /// </summary>
        /// <param name="authLevelList">Array of available authorization levels.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AuthGetLevels(out AuthLevelInfo[] authLevelList)
        {
            // This call takes no input and only reads the list of valid authorization levels for
            // AuthAdd.
            string strMethodName = "AuthGetLevels";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // A request entry is still written with no pairs, so every call has a matching request
            // and response in the log.
            LogMethodParams(MethodParametersType.Request);
            // The out value stays null when the call fails.
            authLevelList = null;
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[] tmpauthLevelList = default(RaltaDor.IceNet.Domain.Development.Service.AuthLevelInfo[]);
  				serviceToCall.AuthGetLevels(out tmpauthLevelList);
  				// The levels are exposed only after conversion to the interface type.
  				authLevelList = Convert.ToInterface_Array_AuthLevelInfo(tmpauthLevelList);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // Only the count of levels is logged.
            LogMethodParams(MethodParametersType.Response, "authLevelList", authLevelList == null ? "<Array, null>" : "<Array, Length=" + authLevelList.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Retrieves all authorization for users and user groups of the given entity.</para>
        /// <para>Throws RemotingException under the following circumstances: authItemType is null, id is null OR string.Empty..</para>
        /// <para>Throws base.RemotingException under the following circumstances: AuthorizedItemTypeNotFound: There is no AuthorizationAuthorizedItemType value in the enum AuthorizationAuthorizedItemType that matches the id given in authItemType., ItemNotFound: An item for the given authorized item type and id could not be found.</para>
        /// </summary>
        /// <param name="authItemType">Type of the associated entity.</param>
        /// <param name="id">ID of the associated entity.</param>
        /// <param name="authList">Authorizations with IDs of users and user groups and their degree of authorization.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AuthGetList(AuthorizedItemType authItemType, System.String id, out AuthAssignmentInfo[] authList)
        {
            // Reads the current assignments for one item, so callers can compare them before
            // calling AuthAdd or AuthRemove.
            string strMethodName = "AuthGetList";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");
            // authList stays null when the item type or id is rejected.
            authList = null;
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[] tmpauthList = default(RaltaDor.IceNet.Domain.Development.Service.AuthAssignmentInfo[]);
  				serviceToCall.AuthGetList(Convert.ToCore_AuthorizedItemType(authItemType), Convert.ToCore_String(id), out tmpauthList);
  				// Each entry pairs a user or group id with its level.
  				authList = Convert.ToInterface_Array_AuthAssignmentInfo(tmpauthList);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response, "authList", authList == null ? "<Array, null>" : "<Array, Length=" + authList.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Removes authorization for a user or a user and password.</para>
        /// <para>If propagateToSubItems is true, permissions are revoked even for explicitely set permissions in the sub structure.</para>
        /// <para>Throws RemotingException under the following circumstances: authItemType is null, id is null OR string.Empty., partyId is null OR string.Empty.</para>
        /// <para>Throws base.RemotingException under the following circumstances: AuthorizedItemTypeNotFound: There is no AuthorizationAuthorizedItemType value in the enum AuthorizationAuthorizedItemType that matches the id given in authItemType., ItemNotFound: An item for the given authorized item type and id could not be found., PartyNotFound: A user of user group for the given partyId could not be found.</para>
        /// </summary>
        /// <param name="authItemType">Type of the associated entity.</param>
        /// <param name="id">ID of the associated entity.</param>
        /// <param name="partyId">Unqie identifier of the user or user group.</param>
        /// <param name="propagateToSubItems">Revokes permissions even for explicitly set permissions in the sub structure.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2226</since> 
        public ServiceResult AuthRemove(AuthorizedItemType authItemType, System.String id, System.String partyId, System.Boolean propagateToSubItems)
        {
            // With propagateToSubItems set, permissions that were set explicitly below the item
            // are also revoked.
            string strMethodName = "AuthRemove";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "propagateToSubItems", "[" + propagateToSubItems + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// An unknown partyId is reported by the server and comes back as a failed result.
  				serviceToCall.AuthRemove(Convert.ToCore_AuthorizedItemType(authItemType), Convert.ToCore_String(id), Convert.ToCore_String(partyId), Convert.ToCore_Boolean(propagateToSubItems));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }

        /// <summary>
        /// <para>Generates HTML documentation for the given documentation.</para>
        /// <para>Throws RemotingException under the following circumstances: documentationId is null OR string.Empty..</para>
        /// </summary>
        /// <param name="documentationId">ID of the documentation definition to use for generating documentation.</param>
        /// <param name="htmlZipContent">HTML code as file content xml documentation (as byte[]).</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2446</since> 
        public ServiceResult DevelopmentDocumentationGenerate(System.String documentationId, out System.Byte[] htmlZipContent)
        {
            // This is the synchronous variant, where the call blocks until the HTML zip is built.
            // For long runs, use DevelopmentDocumentationGenerateStart and then poll.
            string strMethodName = "DevelopmentDocumentationGenerate";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");
            // On failure the out array stays null, so callers should check the result before
            // writing the bytes to a file.
            htmlZipContent = null;
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	byte[] tmphtmlZipContent = default(byte[]);
  				serviceToCall.DevelopmentDocumentationGenerate(Convert.ToCore_String(documentationId), out tmphtmlZipContent);
  				// The bytes are the zip file content and are exposed only after conversion.
  				htmlZipContent = Convert.ToInterface_Array_Byte(tmphtmlZipContent);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // Only the archive's length is logged, never its bytes.
            LogMethodParams(MethodParametersType.Response, "htmlZipContent", htmlZipContent == null ? "<Array, null>" : "<Array, Length=" + htmlZipContent.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Checks the status of the asynchronous job and retrieves the documentation content (as byte[]).</para>
        /// <para>Throws RemotingException under the following circumstances: jobId is null OR string.Empty..</para>
        /// </summary>
        /// <param name="jobId">ID of the asynchronous job, which ID was returned by DevelopmentDocumentationGenerateStart</param>
        /// <param name="finished">True if the asynchronous job has finished, otherwise false.</param>
        /// <param name="success">True, if the documentation could be generated without error or warning, otherwise false.</param>
        /// <param name="errorMessage">Error message, if one occurred while generating documentation.</param>
        /// <param name="zipContent">If the documentation could be generated, the HTML documentation is returned here, otherwise null or empty array.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2446</since> 
        public ServiceResult DevelopmentDocumentationGenerateGetResult(System.String jobId, out System.Boolean finished, out System.Boolean success, out System.String errorMessage, out System.Byte[] zipContent)
        {
            // Polls a job begun by DevelopmentDocumentationGenerateStart. While finished is false,
            // the other out values have no meaning yet and the caller should poll again.
            string strMethodName = "DevelopmentDocumentationGenerateGetResult";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");
            // All four outputs start at their defaults, false, false, null and null, which is also
            // what a failed call leaves in them.
            finished = default(System.Boolean);
            success = default(System.Boolean);
            errorMessage = default(System.String);
            zipContent = null;
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	bool tmpfinished = default(bool);
              	bool tmpsuccess = default(bool);
              	string tmperrorMessage = default(string);
              	byte[] tmpzipContent = default(byte[]);
  				// A passed ServiceResult only means the poll itself worked. Whether the job
  				// succeeded is reported separately through success and errorMessage.
  				serviceToCall.DevelopmentDocumentationGenerateGetResult(Convert.ToCore_String(jobId), out tmpfinished, out tmpsuccess, out tmperrorMessage, out tmpzipContent);
  				finished = Convert.ToInterface_Boolean(tmpfinished);
  				success = Convert.ToInterface_Boolean(tmpsuccess);
  				errorMessage = Convert.ToInterface_String(tmperrorMessage);
  				// When generation fails, zipContent may be null or an empty array, so callers
  				// should check both.
  				zipContent = Convert.ToInterface_Array_Byte(tmpzipContent);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // The error message is logged in full so that job failures can be read from the log,
            // but the zip content is logged only by length.
            LogMethodParams(MethodParametersType.Response, "finished", "[" + finished + "]", "success", "[" + success + "]", "errorMessage", "[" + errorMessage + "]", "zipContent", zipContent == null ? "<Array, null>" : "<Array, Length=" + zipContent.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Starts an asynchronous job to generate HTML documentation for the given documentation.</para>
        /// <para>Throws RemotingException under the following circumstances: documentationId is null OR string.Empty., documentationFormat is null.</para>
        /// </summary>
        /// <param name="documentationId">ID of the documentation definition to use for generating documentation.</param>
        /// <param name="documentationFormat">Format of the documentation to create.</param>
        /// <param name="jobId">ID of the started asynchronous job, which can be used to retrieve the result using DevelopmentDocumentationGenerateGetResult</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-3341</since> 
        public ServiceResult DevelopmentDocumentationGenerateStart(System.String documentationId, DocumentionFormat documentationFormat, out System.String jobId)
        {
            // Returns as soon as the job is queued. The output is then fetched with the returned
            // jobId through DevelopmentDocumentationGenerateGetResult.
            string strMethodName = "DevelopmentDocumentationGenerateStart";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "documentationFormat", "[" + documentationFormat.ToString() + "]");
            // jobId stays null on failure, and polling with a null id is rejected by the server.
            jobId = default(System.String);
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	string tmpjobId = default(string);
  				// The format is converted to the server enum here and decides what kind of archive
  				// the job produces.
  				serviceToCall.DevelopmentDocumentationGenerateStart(Convert.ToCore_String(documentationId), Convert.ToCore_DocumentionFormat(documentationFormat), out tmpjobId);
  				jobId = Convert.ToInterface_String(tmpjobId);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response, "jobId", "[" + jobId + "]");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Generates an xml file containing all documentation text according to the given documentation definition, zips the file and returns the zip file as byte array (file content).</para>
        /// <para>Throws RemotingException under the following circumstances: documentationId is null OR string.Empty..</para>
        /// </summary>
        /// <param name="documentationId">ID of the documentation definition to use for generating documentation.</param>
        /// <param name="xmlZipContent">Xml file as file content in zip file as byte array.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-2437</since> 
        public ServiceResult DevelopmentDocumentationGenerateXml(System.String documentationId, out System.Byte[] xmlZipContent)
        {
            // This is a synchronous call, and the returned bytes are a zip archive holding one XML
            // file of all documentation text.
            string strMethodName = "DevelopmentDocumentationGenerateXml";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");
            // The out array stays null when the call fails.
            xmlZipContent = null;
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	byte[] tmpxmlZipContent = default(byte[]);
  				serviceToCall.DevelopmentDocumentationGenerateXml(Convert.ToCore_String(documentationId), out tmpxmlZipContent);
  				xmlZipContent = Convert.ToInterface_Array_Byte(tmpxmlZipContent);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // Only the length of the archive is logged.
            LogMethodParams(MethodParametersType.Response, "xmlZipContent", xmlZipContent == null ? "<Array, null>" : "<Array, Length=" + xmlZipContent.Length + ">");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Retrieves the documentation markup text of the item, or of the default item texts, if the item id is null or empty.</para>
        /// <para>Throws RemotingException under the following circumstances: documentationId is null OR string.Empty., itemType is null.</para>
        /// <para>Throws base.RemotingException under the following circumstances: DocumentationNotFound: The given documentation cannot be found., ItemNotFound: An item for the given documentable item type and id could not be found.</para>
        /// </summary>
        /// <param name="documentationId">Unique identifier of the documentation item definition on the server.</param>
        /// <param name="itemType">Type of the given documentable item.</param>
        /// <param name="itemId">Unique id of the itemType or null or string.Empty to get the default documentation text of the given documentation id.</param>
        /// <param name="markupText">String containing the markup of the documentation text of the given item.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-3934</since> 
        public ServiceResult DevelopmentMarkupTextGet(System.String documentationId, DocumentableItemType itemType, System.String itemId, out System.String markupText)
        {
            // A null or empty itemId is valid here and selects the default text of the
            // documentation, not an item's text.
            string strMethodName = "DevelopmentMarkupTextGet";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // itemId is logged in brackets, so a request for default text shows as "[]".
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]");
            // markupText stays null on failure, which is distinct from an empty text returned by a
            // successful call.
            markupText = default(System.String);
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
              	string tmpmarkupText = default(string);
  				serviceToCall.DevelopmentMarkupTextGet(Convert.ToCore_String(documentationId), Convert.ToCore_DocumentableItemType(itemType), Convert.ToCore_String(itemId), out tmpmarkupText);
  				markupText = Convert.ToInterface_String(tmpmarkupText);
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            // The markup text is logged in full, so its size directly affects the size of the log.
            LogMethodParams(MethodParametersType.Response, "markupText", "[" + markupText + "]");
			return objectToReturn;
        }

        /// <summary>
        /// <para>Saves the documentation markup text of the given item, or if the item id is null or empty to the given documentation id.</para>
        /// <para>Throws RemotingException under the following circumstances: documentationId is null OR string.Empty., itemType is null.</para>
        /// <para>Throws base.RemotingException under the following circumstances: DocumentationNotFound: The given documentation cannot be found., ItemNotFound: An item for the given documentable item type and id could not be found.</para>
        /// </summary>
        /// <param name="documentationId">Unique identifier of the documentation item definition on the server.</param>
        /// <param name="itemType">Type of the given documentable item.</param>
        /// <param name="itemId">Unique id of the itemType or null or string.Empty to save the default documentation text of the given documentation id.</param>
        /// <param name="markupText">String containing the markup of the documentation text of the given item.</param>
        /// <returns>A ServiceResult, which holds the feedback code and a set of items with according update id's and invalid updates.</returns>
        /// <since>PROD-3934</since> 
        public ServiceResult DevelopmentMarkupTextSave(System.String documentationId, DocumentableItemType itemType, System.String itemId, System.String markupText)
        {
            // A null or empty itemId saves the default text of the documentation, not an item's
            // text.
            string strMethodName = "DevelopmentMarkupTextSave";
            RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.ServiceResult objectToReturn = null;
            
            LogMethodHeader(strMethodName);
            // The full markup text appears in the request log entry.
            LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]", "markupText", "[" + markupText + "]");
            try {
    		    RaltaDor.IceNet.Domain.Development.Service.StudioService serviceToCall = ServiceFactory.CreateService<RaltaDor.IceNet.Domain.Development.Service.StudioService>();
                serviceToCall.RequestInfrastructureProvider += new EventHandler<RaltaDor.IceNet.Sdk.Service.RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);
  				// The text is sent as given, and the server validates only the documentation and
  				// the item.
  				serviceToCall.DevelopmentMarkupTextSave(Convert.ToCore_String(documentationId), Convert.ToCore_DocumentableItemType(itemType), Convert.ToCore_String(itemId), Convert.ToCore_String(markupText));
            }
            catch (Exception ex)
            {
                LogException(methodName: strMethodName, ex: ex);
                objectToReturn = CreateServiceResultFailed(ex);
                LogServiceResult(objectToReturn);
                return objectToReturn;
            }

            objectToReturn = CreateServiceResultPassed();
            LogServiceResult(objectToReturn);
            LogMethodParams(MethodParametersType.Response);
			return objectToReturn;
        }
    }
}
