namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
	using System;
	using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

	using ServiceFactory = global::RaltaDor.IceNet.Sdk.Service.ServiceFactory;
	using StudioService = global::RaltaDor.IceNet.Domain.Development.Service.StudioService;

	public partial class StudioServiceDatabaseClient : IStudioServiceImpl, IStudioService
	{
		#region NumberRangeReset
		/// <summary>
		/// Ersetzt im angegebenen NummernkreisReset den LetzterWert. Kann zum Beispiel verwendet werden,
		/// wenn für letzerWert bereits ein Wert existiert, der unterschritten werden soll
		/// </summary>
		public ServiceResult NumberRangeReset(String id)
		{
			//----- Log start
			LogMethodHeader("NumberRangeReset");

			// String concatenation turns a null id into an empty string, so a null id and an empty
			// id produce the same "[]" entry in the log.
			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				// A new proxy is created per call and the handler is attached to that fresh
				// instance only, so subscriptions never pile up on a shared object across calls.
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);

				service.NumberRangeReset(id_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("NumberRangeReset", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			// The passed result is built only after the whole try block finished; every exception,
			// including one raised during parameter conversion, goes to the failed result instead.
			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion NumberRangeReset

		#region NumberRangeUpdate
		/// <summary>
		/// Aktualisiert den angegebenen Nummernkreis anhand der gebündelten Einstellungen
		/// </summary>
		public ServiceResult NumberRangeUpdate(NumberRangeInfo numberRangeInfo)
		{
			//----- Log start
			LogMethodHeader("NumberRangeUpdate");

			// Structured arguments are logged only as a type marker plus a null flag, never with
			// their contents, so the log shows whether the settings object was missing, not what
			// it held.
			LogMethodParams(MethodParametersType.Request, new[] { "numberRangeInfo", "<NumberRangeInfo" + (numberRangeInfo == null ? ", null" : "") + ">" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				// The interface type and the core type share the name NumberRangeInfo, so the core
				// one is fully qualified here to keep the two apart.
				global::RaltaDor.IceNet.Domain.Development.Service.NumberRangeInfo numberRangeInfo_Value = Convert.ToCore_NumberRangeInfo(numberRangeInfo);

				service.NumberRangeUpdate(numberRangeInfo_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("NumberRangeUpdate", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion NumberRangeUpdate

		#region ObjAttrDefGetIndexed
		/// <summary>
		/// Liefert, ob das über die id adressierte Attribut im Volltextindex enthalten ist
		/// </summary>
		public ServiceResult ObjAttrDefGetIndexed(String id, out Boolean indexed)
		{
			//----- Log start
			LogMethodHeader("ObjAttrDefGetIndexed");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			// The out value is set before the try because the catch returns early; a failed call
			// therefore always hands back false, never a partly converted value.
			indexed = false;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				// Pre-initialised because the core call takes it as an out argument; the value it
				// holds before the call is not used.
				Boolean indexed_Value = false;

				service.ObjAttrDefGetIndexed(id_Value, out indexed_Value);

				// The core flag is mapped back to the interface side only after the call returned
				// normally.
				indexed = Convert.ToInterface_Boolean(indexed_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjAttrDefGetIndexed", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "indexed", "[" + indexed.ToString() + "]" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjAttrDefGetIndexed

		#region ObjAttrDefSetIndexed
		/// <summary>
		/// Legt fest, ob das über die objAttrDefId adressierte Attribut im Volltextindex enthalten sein soll
		/// </summary>
		public ServiceResult ObjAttrDefSetIndexed(String id, Boolean indexed)
		{
			//----- Log start
			LogMethodHeader("ObjAttrDefSetIndexed");

			// bool.ToString() writes "True" or "False", so the log shows the requested state in
			// that form.
			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]", "indexed", "[" + indexed.ToString() + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				Boolean indexed_Value = Convert.ToCore_Boolean(indexed);

				service.ObjAttrDefSetIndexed(id_Value, indexed_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjAttrDefSetIndexed", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion ObjAttrDefSetIndexed

		#region ObjectChangeObjType
		/// <summary>
		/// Changes the object type and removes/adds attributes if necessary.
		/// </summary>
		public ServiceResult ObjectChangeObjType(String id, String objTypeId)
		{
			//----- Log start
			LogMethodHeader("ObjectChangeObjType");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]", "objTypeId", "[" + objTypeId + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				String objTypeId_Value = Convert.ToCore_String(objTypeId);

				// Any removal or addition of attributes caused by the new type happens inside the
				// service call; this client only forwards the two ids.
				service.ObjectChangeObjType(id_Value, objTypeId_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectChangeObjType", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion ObjectChangeObjType

		#region ObjectCreate
		/// <summary>
		/// Legt ein neues Objekt in den angegebenen Ordner an.
		/// </summary>
		public ServiceResult ObjectCreate(String folderId, String name, String description, String objTypeId, out ObjectInfoEx objectInfo)
		{
			//----- Log start
			LogMethodHeader("ObjectCreate");

			LogMethodParams(MethodParametersType.Request, new[] { "folderId", "[" + folderId + "]", "name", "[" + name + "]", "description", "[" + description + "]", "objTypeId", "[" + objTypeId + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			// Cleared before the try so that a failed create returns a null objectInfo; callers
			// must check the ServiceResult before reading it.
			objectInfo = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String folderId_Value = Convert.ToCore_String(folderId);
				String name_Value = Convert.ToCore_String(name);
				String description_Value = Convert.ToCore_String(description);
				String objTypeId_Value = Convert.ToCore_String(objTypeId);
				// default of the core class is null; it serves only as the out slot for the
				// service call.
				global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo_Value = default(global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

				service.ObjectCreate(folderId_Value, name_Value, description_Value, objTypeId_Value, out objectInfo_Value);

				// The returned record is converted to the interface type; if the service leaves it
				// null, the response log marks it as null.
				objectInfo = Convert.ToInterface_ObjectInfoEx(objectInfo_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectCreate", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectCreate

		#region ObjectCreateKey
		/// <summary>
		/// Legt einen neuen Objektschlüssel im Objekt an.
		/// </summary>
		public ServiceResult ObjectCreateKey(String id, String key)
		{
			//----- Log start
			LogMethodHeader("ObjectCreateKey");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]", "key", "[" + key + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				String key_Value = Convert.ToCore_String(key);

				// Key creation and removal only forward the id and key strings; duplicate or
				// unknown keys are left to the service to reject, and any exception it throws
				// becomes a failed result.
				service.ObjectCreateKey(id_Value, key_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectCreateKey", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion ObjectCreateKey

		#region ObjectDeleteKey
		/// <summary>
		/// Entfernt einen Objektschlüssel von einem Objekt.
		/// </summary>
		public ServiceResult ObjectDeleteKey(String id, String key)
		{
			//----- Log start
			LogMethodHeader("ObjectDeleteKey");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]", "key", "[" + key + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				String key_Value = Convert.ToCore_String(key);

				service.ObjectDeleteKey(id_Value, key_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectDeleteKey", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion ObjectDeleteKey

		#region ObjectDestroy
		/// <summary>
		/// Erstellt eine neue Version des Objekts mit dem Zustand "Offizierll" und 
		/// notiert in der Historie, dass die letzte vorhandene Version dort von diesem Zustand
		/// in den Zustand "Obsolete" übergegangen ist.
		/// </summary>
		public ServiceResult ObjectDestroy(String id)
		{
			//----- Log start
			LogMethodHeader("ObjectDestroy");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);

				// The single service call is the only step; no local state changes, so a failure
				// here leaves nothing on the client side to roll back.
				service.ObjectDestroy(id_Value);

			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectDestroy", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response);
			//----- Log end

			return returnValue;
		}
		#endregion ObjectDestroy

		#region ObjectExportDataXml
		/// <summary>
		/// Exportiert Objektdaten. Der Export beinhaltet alle Daten eines Objektes (Attribute).
		/// </summary>
		public ServiceResult ObjectExportDataXml(String id, out Byte[] xmlContent)
		{
			//----- Log start
			LogMethodHeader("ObjectExportDataXml");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			xmlContent = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				Byte[] xmlContent_Value = null;

				// The export arrives as raw bytes and is passed on unchanged in form; only its
				// length is logged, never the content.
				service.ObjectExportDataXml(id_Value, out xmlContent_Value);

				xmlContent = Convert.ToInterface_Array_Byte(xmlContent_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectExportDataXml", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "xmlContent", "<Array, " + (xmlContent == null ? "null" : "Length=" + xmlContent.Length.ToString()) + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectExportDataXml

		#region ObjectGetDetails
		/// <summary>
		/// Liefert die Einzelheiten des Objekts.
		/// </summary>
		public ServiceResult ObjectGetDetails(String id, out ObjectDetail objectDetail)
		{
			//----- Log start
			LogMethodHeader("ObjectGetDetails");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			objectDetail = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				global::RaltaDor.IceNet.Domain.Development.Service.ObjectDetail objectDetail_Value = default(global::RaltaDor.IceNet.Domain.Development.Service.ObjectDetail);

				// The detail object is filled by the service through the out argument and
				// converted afterwards; the local default only satisfies the out-call requirement.
				service.ObjectGetDetails(id_Value, out objectDetail_Value);

				objectDetail = Convert.ToInterface_ObjectDetail(objectDetail_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetDetails", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "objectDetail", "<ObjectDetail" + (objectDetail == null ? ", null" : "") + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetDetails

		#region ObjectGetInfo
		/// <summary>
		/// Liefert ein Objekttyp.
		/// </summary>
		public ServiceResult ObjectGetInfo(String id, out ObjectInfoEx objectInfo)
		{
			//----- Log start
			LogMethodHeader("ObjectGetInfo");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			objectInfo = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo_Value = default(global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

				service.ObjectGetInfo(id_Value, out objectInfo_Value);

				objectInfo = Convert.ToInterface_ObjectInfoEx(objectInfo_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetInfo", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetInfo

		#region ObjectGetInfoByKey
		/// <summary>
		/// Liefert ein Objekttyp anhand des ObjektKeys.
		/// </summary>
		public ServiceResult ObjectGetInfoByKey(String key, out ObjectInfoEx objectInfo)
		{
			//----- Log start
			LogMethodHeader("ObjectGetInfoByKey");

			LogMethodParams(MethodParametersType.Request, new[] { "key", "[" + key + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			objectInfo = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String key_Value = Convert.ToCore_String(key);
				global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx objectInfo_Value = default(global::RaltaDor.IceNet.Domain.Development.Service.ObjectInfoEx);

				// Lookup is by key rather than id; the key string is forwarded as given after
				// conversion.
				service.ObjectGetInfoByKey(key_Value, out objectInfo_Value);

				objectInfo = Convert.ToInterface_ObjectInfoEx(objectInfo_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetInfoByKey", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "objectInfo", "<ObjectInfoEx" + (objectInfo == null ? ", null" : "") + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetInfoByKey

		#region ObjectGetKeyList
		/// <summary>
		/// Liefert die OjbektKeys eines Objektes, als Semikolon separierte Liste
		/// </summary>
		public ServiceResult ObjectGetKeyList(String id, out String[] keyList)
		{
			//----- Log start
			LogMethodHeader("ObjectGetKeyList");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			keyList = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				String[] keyList_Value = null;

				// The service returns the keys as an array, and the array is what is converted and
				// handed back here.
				service.ObjectGetKeyList(id_Value, out keyList_Value);

				keyList = Convert.ToInterface_Array_String(keyList_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetKeyList", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "keyList", "<Array, " + (keyList == null ? "null" : "Length=" + keyList.Length.ToString()) + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetKeyList

		#region ObjectGetLock
		/// <summary>
		/// Liefert, ob das über die Id adressierte Objekt gesperrt ist und durch wen.
		/// </summary>
		public ServiceResult ObjectGetLock(String id, out Boolean isLocked, out String lockedBy, out String lockedOn)
		{
			//----- Log start
			LogMethodHeader("ObjectGetLock");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			// All three out values get defaults up front, so a failure reports "not locked" with
			// null owner and timestamp; that default must not be read as a real lock state.
			isLocked = false;
			lockedBy = null;
			lockedOn = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				Boolean isLocked_Value = false;
				String lockedBy_Value = null;
				String lockedOn_Value = null;

				// The service fills three separate outputs; each is converted on its own below,
				// and a throw in any conversion leaves the earlier ones already overwritten while
				// the result still reports failure.
				service.ObjectGetLock(id_Value, out isLocked_Value, out lockedBy_Value, out lockedOn_Value);

				isLocked = Convert.ToInterface_Boolean(isLocked_Value);
				lockedBy = Convert.ToInterface_String(lockedBy_Value);
				lockedOn = Convert.ToInterface_String(lockedOn_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetLock", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "isLocked", "[" + isLocked.ToString() + "]", "lockedBy", "[" + lockedBy + "]", "lockedOn", "[" + lockedOn + "]" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetLock

		#region ObjectGetPolicies
		/// <summary>
		/// Liefert die Policies, die für das angegeben Objekt im System angelegt sind.
		/// </summary>
		public ServiceResult ObjectGetPolicies(String id, out PolicyInfo[] policies)
		{
			//----- Log start
			LogMethodHeader("ObjectGetPolicies");

			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			policies = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				global::RaltaDor.IceNet.Domain.Development.Service.PolicyInfo[] policies_Value = null;

				// The policy array is converted element type by element type to the interface
				// PolicyInfo; a null array is logged as null below.
				service.ObjectGetPolicies(id_Value, out policies_Value);

				policies = Convert.ToInterface_Array_PolicyInfo(policies_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetPolicies", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "policies", "<Array, " + (policies == null ? "null" : "Length=" + policies.Length.ToString()) + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetPolicies

		#region ObjectGetRelationships
		/// <summary>
		/// Liefert die Beziehungen für ein Objekt.
		/// </summary>
		public ServiceResult ObjectGetRelationships(String id, String relTypeId, RelDirection relDirection, out RelationshipInfo[] relationshipInfoList)
		{
			//----- Log start
			LogMethodHeader("ObjectGetRelationships");

			// Enum ToString() writes the member name, or the number if the value matches no
			// defined member.
			LogMethodParams(MethodParametersType.Request, new[] { "id", "[" + id + "]", "relTypeId", "[" + relTypeId + "]", "relDirection", "[" + relDirection.ToString() + "]" });
			//----- Log end

			ServiceResult returnValue = null;

			relationshipInfoList = null;

			try
			{
				StudioService service = ServiceFactory.CreateService<StudioService>();
				service.RequestInfrastructureProvider += this.RequestInfrastructureProvider;

				String id_Value = Convert.ToCore_String(id);
				String relTypeId_Value = Convert.ToCore_String(relTypeId);
				// The direction enum is converted between the interface and core enum types rather
				// than cast, so the two enums are not assumed to share numeric values here.
				global::RaltaDor.IceNet.Domain.Development.Service.RelDirection relDirection_Value = Convert.ToCore_RelDirection(relDirection);
				global::RaltaDor.IceNet.Domain.Development.Service.RelationshipInfo[] relationshipInfoList_Value = null;

				// The relationship type id and direction are both forwarded; filtering by them is
				// done by the service.
				service.ObjectGetRelationships(id_Value, relTypeId_Value, relDirection_Value, out relationshipInfoList_Value);

				relationshipInfoList = Convert.ToInterface_Array_RelationshipInfo(relationshipInfoList_Value);
			}
			catch (Exception exception)
			{
				//----- Log start
				LogException("ObjectGetRelationships", exception);
				//----- Log end

				returnValue = this.CreateServiceResultFailed(exception);
				//----- Log start
				LogServiceResult(returnValue);
				//----- Log end
				return returnValue;
			}


			returnValue = this.CreateServiceResultPassed();
			//----- Log start
			LogServiceResult(returnValue);
			//----- Log end

			//----- Log start
			LogMethodParams(MethodParametersType.Response, new[] { "relationshipInfoList", "<Array, " + (relationshipInfoList == null ? "null" : "Length=" + relationshipInfoList.Length.ToString()) + ">" });
			//----- Log end

			return returnValue;
		}
		#endregion ObjectGetRelationships
	}
}
