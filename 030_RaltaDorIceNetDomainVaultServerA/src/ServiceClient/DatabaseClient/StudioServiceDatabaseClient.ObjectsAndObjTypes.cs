/*
 * Maps the admin tool's interface-level operations on objects and object types onto a Development
 * StudioService, one method per operation, all following the same sequence. Each method logs its
 * name and request arguments, creates a new service through ServiceFactory, connects that
 * service's RequestInfrastructureProvider event to this class's handler, converts every argument
 * to the service's types with Convert, calls the matching service method, and converts any out
 * values back to interface types. An exception anywhere in that sequence is logged and returned as
 * a failed ServiceResult instead of being thrown. Otherwise a passed result is logged, then the
 * response values. No service instance is kept between calls.
 */
using System;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;

using Interface = RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using Service = RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
	public partial class StudioServiceDatabaseClient : Interface.IStudioServiceImpl
	{
		#region IStudioServiceImpl Members

		/// <summary>
		/// Reads the table attribute rows of the object with the given id. The service fills a
		/// service-typed array, which is converted element type by element type into interface
		/// rows. On failure the caller gets a failed result and a null array.
		/// </summary>
		public Interface.ServiceResult ObjectGetTableAttrValues(String id, out Interface.TableAttrValueRowInfo[] tableAttrValues)
		{
			LogMethodHeader("ObjectGetTableAttrValues");
			// String concatenation treats a null id as empty, so a null id is logged as "[]"
			// rather than throwing before the try block.
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;
			// The out parameter is set before the try so that the early return in the catch block
			// still satisfies C#'s rule that every out parameter is assigned on every return path.
			tableAttrValues = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				// The handler is attached to this fresh instance before any call is made, so the
				// service can raise the event during the call below. Each method creates and wires
				// its own instance; no instance is shared between calls.
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				Service.TableAttrValueRowInfo[] return_tableAttrValues = null;
				service.ObjectGetTableAttrValues(param_id, out return_tableAttrValues);
				// If this conversion throws, the catch block returns a failed result and
				// tableAttrValues stays null, because the assignment never completes.
				tableAttrValues = Convert.ToInterface_Array_TableAttrValueRowInfo(return_tableAttrValues);
			}
			catch (Exception ex)
			{
				LogException("ObjectGetTableAttrValues", ex);
				
				// The exception is turned into a failed result and returned early. The response
				// parameters are logged only on the success path below.
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs only the shape of the array, not its contents. A three-row result logs "<Array,
			// Length=3>", and a null result logs "<Array, null>".
			LogMethodParams(MethodParametersType.Response, "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString()) + ">");

			return serviceResult;
		}
		
		/// <summary>
		/// Asks the service to lock the object with the given id. The method has no out values, so
		/// success is signalled only by the passed result.
		/// </summary>
		public Interface.ServiceResult ObjectLock(String id)
		{
			LogMethodHeader("ObjectLock");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				service.ObjectLock(param_id);
			}
			catch (Exception ex)
			{
				LogException("ObjectLock", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Called with no name/value pairs, because this operation returns nothing beyond the
			// service result.
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Moves the object with the given id into the folder with folderId. Both strings pass
		/// through Convert separately before the single service call.
		/// </summary>
		public Interface.ServiceResult ObjectMoveTo(String id, String folderId)
		{
			LogMethodHeader("ObjectMoveTo");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "folderId", "[" + folderId + "]");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_folderId = Convert.ToCore_String(folderId);

				service.ObjectMoveTo(param_id, param_folderId);
			}
			catch (Exception ex)
			{
				LogException("ObjectMoveTo", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Reorders an object's relationships of one relationship type in one direction, using the
		/// given array of relationship ids. The interface enum and array are converted to their
		/// service counterparts before the call.
		/// </summary>
		public Interface.ServiceResult ObjectOrderRelationships(String id, String relTypeId, Interface.RelDirection relDirection, String[] orderesRelationshipIds)
		{
			LogMethodHeader("ObjectOrderRelationships");
			// relDirection.ToString() gives the enum member's name, or its number if the value is
			// not a defined member. The id array is logged by length only.
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]", "orderesRelationshipIds", "<Array, " + (orderesRelationshipIds == null ? "null" : "Length=" + orderesRelationshipIds.Length.ToString()) + ">");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_relTypeId = Convert.ToCore_String(relTypeId);

				var param_relDirection = Convert.ToCore_RelDirection(relDirection);

				// The array is converted only after the enum. If either conversion throws, the
				// service call is skipped and a failed result is returned.
				var param_orderesRelationshipIds = Convert.ToCore_Array_String(orderesRelationshipIds);

				service.ObjectOrderRelationships(param_id, param_relTypeId, param_relDirection, param_orderesRelationshipIds);
			}
			catch (Exception ex)
			{
				LogException("ObjectOrderRelationships", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Writes attribute values to the object with the given id. The interface AttrValueInfo
		/// array is converted to the service type, then passed in one call.
		/// </summary>
		public Interface.ServiceResult ObjectSetAttrValues(String id, Interface.AttrValueInfo[] attrValueList)
		{
			LogMethodHeader("ObjectSetAttrValues");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_attrValueList = Convert.ToCore_Array_AttrValueInfo(attrValueList);

				service.ObjectSetAttrValues(param_id, param_attrValueList);
			}
			catch (Exception ex)
			{
				LogException("ObjectSetAttrValues", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Writes table attribute rows to the object with the given id. This is the write
		/// counterpart of ObjectGetTableAttrValues and uses the inverse array conversion.
		/// </summary>
		public Interface.ServiceResult ObjectSetTableAttrValues(String id, Interface.TableAttrValueRowInfo[] tableAttrValues)
		{
			LogMethodHeader("ObjectSetTableAttrValues");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "tableAttrValues", "<Array, " + (tableAttrValues == null ? "null" : "Length=" + tableAttrValues.Length.ToString()) + ">");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_tableAttrValues = Convert.ToCore_Array_TableAttrValueRowInfo(tableAttrValues);

				service.ObjectSetTableAttrValues(param_id, param_tableAttrValues);
			}
			catch (Exception ex)
			{
				LogException("ObjectSetTableAttrValues", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Asks the service to unlock the object with the given id. It follows the same path as
		/// ObjectLock, with a different service method.
		/// </summary>
		public Interface.ServiceResult ObjectUnLock(String id)
		{
			LogMethodHeader("ObjectUnLock");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				service.ObjectUnLock(param_id);
			}
			catch (Exception ex)
			{
				LogException("ObjectUnLock", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Sends a whole ObjectInfoEx to the service as an update. The object is converted as one
		/// unit rather than field by field here.
		/// </summary>
		public Interface.ServiceResult ObjectUpdate(Interface.ObjectInfoEx objectInfo)
		{
			LogMethodHeader("ObjectUpdate");
			// Only the type name and whether the value is null are logged, e.g. "<ObjectInfoEx,
			// null>" for a null argument and "<ObjectInfoEx>" otherwise.
			LogMethodParams(MethodParametersType.Request, "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_objectInfo = Convert.ToCore_ObjectInfoEx(objectInfo);

				service.ObjectUpdate(param_objectInfo);
			}
			catch (Exception ex)
			{
				LogException("ObjectUpdate", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Adds the type with supertypeId as a supertype of the object type with the given id.
		/// Argument order matters: id is the subtype, supertypeId the supertype.
		/// </summary>
		public Interface.ServiceResult ObjTypeAddSupertype(String id, String supertypeId)
		{
			LogMethodHeader("ObjTypeAddSupertype");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "supertypeId", "[" + supertypeId + "]");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_supertypeId = Convert.ToCore_String(supertypeId);

				service.ObjTypeAddSupertype(param_id, param_supertypeId);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeAddSupertype", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Creates an object type from a name, display name, description, abstract and bulk flags
		/// and a package id, and returns the created type's description. The parameter is named
		/// _abstract because abstract is a C# keyword.
		/// </summary>
		public Interface.ServiceResult ObjTypeCreate(String name, String displayName, String description, Boolean _abstract, Boolean bulk, String packageId, out Interface.ObjTypeInfo objTypeInfo)
		{
			LogMethodHeader("ObjTypeCreate");
			// Booleans are logged through ToString(), so they appear as "[True]" or "[False]".
			LogMethodParams(MethodParametersType.Request, "name", "[" + name + "]", "displayName", "[" + displayName + "]", "description", "[" + description + "]", "_abstract", "[" + _abstract.ToString() + "]", "bulk", "[" + bulk.ToString() + "]", "packageId", "[" + packageId + "]");

			Interface.ServiceResult serviceResult = null;
			objTypeInfo = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_name = Convert.ToCore_String(name);

				var param_displayName = Convert.ToCore_String(displayName);

				var param_description = Convert.ToCore_String(description);

				var param__abstract = Convert.ToCore_Boolean(_abstract);

				var param_bulk = Convert.ToCore_Boolean(bulk);

				var param_packageId = Convert.ToCore_String(packageId);

				Service.ObjTypeInfo return_objTypeInfo;
				return_objTypeInfo = new Service.ObjTypeInfo();

				// The service call assigns return_objTypeInfo as an out argument, and the next
				// line converts that value for the caller.
				service.ObjTypeCreate(param_name, param_displayName, param_description, param__abstract, param_bulk, param_packageId, out return_objTypeInfo);
				objTypeInfo = Convert.ToInterface_ObjTypeInfo(return_objTypeInfo);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeCreate", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// The response log reports only whether objTypeInfo is null, not its fields.
			LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">");

			return serviceResult;
		}
		
		/// <summary>
		/// Creates an annotation of the given annotation type on a target identified by a target
		/// type and a target id, in the given package, and returns the created annotation.
		/// </summary>
		public Interface.ServiceResult ObjTypeCreateAnnotation(String annotationTypeId, Interface.AnnotationTargetType targetType, String targetId, String name, String description, String packageId, out Interface.AnnotationInfo createdAnnotation)
		{
			LogMethodHeader("ObjTypeCreateAnnotation");
			LogMethodParams(MethodParametersType.Request, "annotationTypeId", "[" + annotationTypeId + "]", "targetType", "[" + targetType.ToString() + "]", "targetId", "[" + targetId + "]", "name", "[" + name + "]", "description", "[" + description + "]", "packageId", "[" + packageId + "]");

			Interface.ServiceResult serviceResult = null;
			createdAnnotation = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_annotationTypeId = Convert.ToCore_String(annotationTypeId);

				// The target type is the only enum argument here, and it is converted through its
				// own Convert overload, unlike the string arguments.
				var param_targetType = Convert.ToCore_AnnotationTargetType(targetType);

				var param_targetId = Convert.ToCore_String(targetId);

				var param_name = Convert.ToCore_String(name);

				var param_description = Convert.ToCore_String(description);

				var param_packageId = Convert.ToCore_String(packageId);

				Service.AnnotationInfo return_createdAnnotation;
				return_createdAnnotation = new Service.AnnotationInfo();

				// If the service throws here, createdAnnotation keeps the null set before the try,
				// and the caller gets a failed result.
				service.ObjTypeCreateAnnotation(param_annotationTypeId, param_targetType, param_targetId, param_name, param_description, param_packageId, out return_createdAnnotation);
				createdAnnotation = Convert.ToInterface_AnnotationInfo(return_createdAnnotation);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeCreateAnnotation", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, "createdAnnotation", "<AnnotationInfo" + (createdAnnotation == null ? ", null" : "") + ">");

			return serviceResult;
		}
		
		/// <summary>
		/// Defines a new attribute on the object type with the given id, using a name, display
		/// name, description, storage type and attribute type id. Only the id of the new attribute
		/// definition comes back, as a string.
		/// </summary>
		public Interface.ServiceResult ObjTypeCreateAttrDef(String id, String attrDefName, String attrDefDisplayName, String attrDefDescription, Interface.AttrStorageType attrDefStorageType, String attrTypeId, out String attrDefId)
		{
			LogMethodHeader("ObjTypeCreateAttrDef");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "attrDefName", "[" + attrDefName + "]", "attrDefDisplayName", "[" + attrDefDisplayName + "]", "attrDefDescription", "[" + attrDefDescription + "]", "attrDefStorageType", "[" + attrDefStorageType.ToString() + "]", "attrTypeId", "[" + attrTypeId + "]");

			Interface.ServiceResult serviceResult = null;
			attrDefId = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_attrDefName = Convert.ToCore_String(attrDefName);

				var param_attrDefDisplayName = Convert.ToCore_String(attrDefDisplayName);

				var param_attrDefDescription = Convert.ToCore_String(attrDefDescription);

				var param_attrDefStorageType = Convert.ToCore_AttrStorageType(attrDefStorageType);

				var param_attrTypeId = Convert.ToCore_String(attrTypeId);

				String return_attrDefId = null;
				service.ObjTypeCreateAttrDef(param_id, param_attrDefName, param_attrDefDisplayName, param_attrDefDescription, param_attrDefStorageType, param_attrTypeId, out return_attrDefId);
				// The returned id also passes through Convert, just as the inbound strings do, so
				// both directions are handled the same way.
				attrDefId = Convert.ToInterface_String(return_attrDefId);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeCreateAttrDef", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Unlike the array and object outputs, the new id itself is logged. A null id logs as
			// "[]".
			LogMethodParams(MethodParametersType.Response, "attrDefId", "[" + attrDefId + "]");

			return serviceResult;
		}
		
		/// <summary>
		/// Removes the object type with the given id through the service. No out values are
		/// produced.
		/// </summary>
		public Interface.ServiceResult ObjTypeDestroy(String id)
		{
			LogMethodHeader("ObjTypeDestroy");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]");

			Interface.ServiceResult serviceResult = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				service.ObjTypeDestroy(param_id);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeDestroy", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response);

			return serviceResult;
		}
		
		/// <summary>
		/// Gets the relationship types through which the object type with the given id can connect
		/// in the given direction, returned as an interface RelTypeInfo array.
		/// </summary>
		public Interface.ServiceResult ObjTypeGetConnectableObjTypes(String id, Interface.RelDirection relDirection, out Interface.RelTypeInfo[] relTypeList)
		{
			LogMethodHeader("ObjTypeGetConnectableObjTypes");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "relDirection", "[" + relDirection.ToString() + "]");

			Interface.ServiceResult serviceResult = null;
			relTypeList = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_relDirection = Convert.ToCore_RelDirection(relDirection);

				Service.RelTypeInfo[] return_relTypeList = null;
				service.ObjTypeGetConnectableObjTypes(param_id, param_relDirection, out return_relTypeList);
				// Converts the service array to the interface array. The caller sees a failed
				// result if this step throws.
				relTypeList = Convert.ToInterface_Array_RelTypeInfo(return_relTypeList);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeGetConnectableObjTypes", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			LogMethodParams(MethodParametersType.Response, "relTypeList", "<Array, " + (relTypeList == null ? "null" : "Length=" + relTypeList.Length.ToString()) + ">");

			return serviceResult;
		}
		
		/// <summary>
		/// Fetches one object type together with its supertypes, subtypes and attribute definitions
		/// in a single service call. The inherited flag is passed through to the service unchanged.
		/// </summary>
		public Interface.ServiceResult ObjTypeGetDetails(String id, Boolean inherited, out Interface.ObjTypeInfo objTypeInfo, out Interface.ObjTypeInfo[] supertypesList, out Interface.ObjTypeInfo[] subtypesList, out Interface.AttrDefInfo[] attrDefList)
		{
			LogMethodHeader("ObjTypeGetDetails");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "inherited", "[" + inherited.ToString() + "]");

			Interface.ServiceResult serviceResult = null;
			// All four out parameters are cleared first, so each one is assigned on the catch path
			// too.
			objTypeInfo = null;
			supertypesList = null;
			subtypesList = null;
			attrDefList = null;

			try
			{
				Service.StudioService service = ServiceFactory.CreateService<Service.StudioService>();
				service.RequestInfrastructureProvider += new EventHandler<RequestInfrastructureProviderEventArgs>(RequestInfrastructureProvider);

				var param_id = Convert.ToCore_String(id);

				var param_inherited = Convert.ToCore_Boolean(inherited);

				Service.ObjTypeInfo return_objTypeInfo;
				return_objTypeInfo = new Service.ObjTypeInfo();
				Service.ObjTypeInfo[] return_supertypesList = null;
				Service.ObjTypeInfo[] return_subtypesList = null;
				Service.AttrDefInfo[] return_attrDefList = null;

				// One service call fills all four out values. The lines after it convert them one
				// at a time.
				service.ObjTypeGetDetails(param_id, param_inherited, out return_objTypeInfo, out return_supertypesList, out return_subtypesList, out return_attrDefList);
				// The conversions run in order. If a later one throws, the out parameters already
				// converted keep their values, the rest stay null, and the caller still gets a
				// failed result.
				objTypeInfo = Convert.ToInterface_ObjTypeInfo(return_objTypeInfo);
				supertypesList = Convert.ToInterface_Array_ObjTypeInfo(return_supertypesList);
				subtypesList = Convert.ToInterface_Array_ObjTypeInfo(return_subtypesList);
				attrDefList = Convert.ToInterface_Array_AttrDefInfo(return_attrDefList);
			}
			catch (Exception ex)
			{
				LogException("ObjTypeGetDetails", ex);
				
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult);
				return serviceResult;
			}

			serviceResult = CreateServiceResultPassed();
			LogServiceResult(serviceResult);
			// Logs the presence of objTypeInfo and the length of each of the three arrays. For
			// example, two supertypes, no subtypes and a null attribute list log as "Length=2",
			// "Length=0" and "null".
			LogMethodParams(MethodParametersType.Response, "objTypeInfo", "<ObjTypeInfo" + (objTypeInfo == null ? ", null" : "") + ">", "supertypesList", "<Array, " + (supertypesList == null ? "null" : "Length=" + supertypesList.Length.ToString()) + ">", "subtypesList", "<Array, " + (subtypesList == null ? "null" : "Length=" + subtypesList.Length.ToString()) + ">", "attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">");

			return serviceResult;
		}
		
		#endregion
	}
}
