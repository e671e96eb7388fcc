using System;
using System.Xml.Serialization;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using RestSharp;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.RestServiceClient
{
	/// <summary>
	/// Realisiert das REST-Webservice-Interface StudioService
	/// </summary>
	public partial class StudioServiceRestServiceClient : IStudioServiceImpl, IStudioService
	{
		/// <summary>
		/// Ändert die Position eines Attributtyps im Modell.
		/// </summary>
		/// <param name="id">Id des Attributtyps, der verschoben werden soll.</param>
		/// <param name="packageId">Id des Ziel-Paketes.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AttrTypeMoveTo(System.String id,
				System.String packageId)
		{
			// Header and parameter logging sit outside the try, so an exception thrown while
			// logging reaches the caller instead of becoming a failed ServiceResult.
			LogMethodHeader("AttrTypeMoveTo");
			// String concatenation turns a null id into an empty string, so a null id and an empty
			// id both log as "[]".
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "packageId", "[" + packageId + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				// Every call in this class follows the same sequence: build the request DTO, POST
				// it as JSON, map the service result, then log. Exceptions from the conversion,
				// the transport or the result mapping all land in the catch below and become a
				// failed result. The caller never sees them thrown.
				AttrTypeMoveToRequest restRequest = new AttrTypeMoveToRequest();
				restRequest.id = Convert.ToWS_String(id);
				restRequest.packageId = Convert.ToWS_String(packageId);
				
				var request = new RestRequest("/api/AttrTypeMoveTo", Method.POST);
				request.AddJsonBody(restRequest);
				
				// If ExecuteRequest returns null, reading serviceResult throws
				// NullReferenceException. The catch then reports it as a technical failure.
				AttrTypeMoveToResponse restResponse = client.ExecuteRequest<AttrTypeMoveToResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				// The service result is logged before the response parameters so the log reads
				// outcome first, then data. Methods without out parameters log an empty response
				// block on success only.
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				// The catch replaces any partly built result, so a failure after
				// CreateServiceResult still returns the failed result built from the exception.
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Entfernt einen Aufzählungswert aus einem Attributtyp.
		/// </summary>
		/// <param name="id">Id des Attributtyps.</param>
		/// <param name="enumValue">Aufzählungswert, der entfernt werden soll.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AttrTypeRemoveEnumValue(System.String id,
				System.String enumValue)
		{
			LogMethodHeader("AttrTypeRemoveEnumValue");
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValue", "[" + enumValue + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				AttrTypeRemoveEnumValueRequest restRequest = new AttrTypeRemoveEnumValueRequest();
				restRequest.id = Convert.ToWS_String(id);
				restRequest.enumValue = Convert.ToWS_String(enumValue);
				
				var request = new RestRequest("/api/AttrTypeRemoveEnumValue", Method.POST);
				request.AddJsonBody(restRequest);
				
				AttrTypeRemoveEnumValueResponse restResponse = client.ExecuteRequest<AttrTypeRemoveEnumValueResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Setzt eine neue Reihenfolge für Aufzählungswerte im Aufzählungsuntertyp.
		/// </summary>
		/// <param name="id">Id des Aufzählungsuntertyps.</param>
		/// <param name="enumValueList">Neue Reihenfolge der Aufzählungswerte.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AttrTypeSetEnumValueIndices(System.String id,
				System.String[] enumValueList)
		{
			LogMethodHeader("AttrTypeSetEnumValueIndices");
			// Arrays are logged only by length, never by content. For a list of three values the
			// entry reads "<Array, Length=3>", and a null list reads "<Array, null>".
			LogMethodParams(MethodParametersType.Request, "id", "[" + id + "]", "enumValueList", "<Array, " + (enumValueList == null ? "null" : "Length=" + enumValueList.Length.ToString()) + ">");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				AttrTypeSetEnumValueIndicesRequest restRequest = new AttrTypeSetEnumValueIndicesRequest();
				restRequest.id = Convert.ToWS_String(id);
				// The order of enumValueList is the new order of the enum values, so it is passed
				// through as given and not sorted or deduplicated here.
				restRequest.enumValueList = Convert.ToWS_Array_String(enumValueList);
				
				var request = new RestRequest("/api/AttrTypeSetEnumValueIndices", Method.POST);
				request.AddJsonBody(restRequest);
				
				AttrTypeSetEnumValueIndicesResponse restResponse = client.ExecuteRequest<AttrTypeSetEnumValueIndicesResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Überträgt neue Werte für einen Attributtyp.
		/// </summary>
		/// <param name="attrTypeInfo">Neue Meta-Information</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AttrTypeUpdate(Interface.AttrTypeInfo attrTypeInfo)
		{
			LogMethodHeader("AttrTypeUpdate");
			// Only whether attrTypeInfo is null is logged ("<AttrTypeInfo>" or "<AttrTypeInfo,
			// null>"), not its fields.
			LogMethodParams(MethodParametersType.Request, "attrTypeInfo", "<AttrTypeInfo" + (attrTypeInfo == null ? ", null" : "") + ">");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				AttrTypeUpdateRequest restRequest = new AttrTypeUpdateRequest();
				// A null attrTypeInfo is not rejected here; what the converter and the service do
				// with it decides the result.
				restRequest.attrTypeInfo = Convert.ToWS_AttrTypeInfo(attrTypeInfo);
				
				var request = new RestRequest("/api/AttrTypeUpdate", Method.POST);
				request.AddJsonBody(restRequest);
				
				AttrTypeUpdateResponse restResponse = client.ExecuteRequest<AttrTypeUpdateResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Fügt eine Rechtevergabe für eine fachliche Datei oder ein fachliches Paket hinzu. Vorhandene Rechte der Partei für diese Datei/dieses Paket werden durch die neue Rechtevergabe überschrieben. Es können die Berechtigungen sowohl von Mitarbeitern als auch von Rollen vergeben werden.
		/// </summary>
		/// <param name="authItemType">Rechteart: fachliche Datei oder fachliches Paket</param>
		/// <param name="id">Id der fachlichen Datei oder des Paketes</param>
		/// <param name="partyId">Id der Partei</param>
		/// <param name="authLevel">Berechtigungsgrad.</param>
		/// <param name="propagateToSubItems">zeigt an, ob die Rechtevergabe an Sub-Datei/-paket weitergereicht werden soll.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AuthAdd(Interface.AuthorizedItemType authItemType,
				System.String id,
				System.String partyId,
				System.Int32 authLevel,
				System.Boolean propagateToSubItems)
		{
			LogMethodHeader("AuthAdd");
			// Enum, int and bool values are logged with ToString, so authLevel 3 appears as "[3]"
			// and propagateToSubItems as "[True]" or "[False]".
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "authLevel", "[" + authLevel.ToString() + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				AuthAddRequest restRequest = new AuthAddRequest();
				restRequest.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				restRequest.id = Convert.ToWS_String(id);
				restRequest.partyId = Convert.ToWS_String(partyId);
				// authLevel is passed as a plain Int32 with no range check on the client. Valid
				// levels are the ones AuthGetLevels returns.
				restRequest.authLevel = Convert.ToWS_Int32(authLevel);
				// Whether the grant also reaches sub-items is decided per call by this flag, not
				// by earlier grants.
				restRequest.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
				
				var request = new RestRequest("/api/AuthAdd", Method.POST);
				request.AddJsonBody(restRequest);
				
				AuthAddResponse restResponse = client.ExecuteRequest<AuthAddResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Übernimmt die Berechtigungsstufe eines fachlichen Pakets oder einer fachlichen Datei komplett in alle darunter liegenden Subpakete/Subdateien.
		/// </summary>
		/// <param name="authItemType">Berechtigungsart: fachliches Paket oder fachliche Datei.</param>
		/// <param name="id">Id der fachlichen Datei oder des fachlichen Paketes</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AuthApplyToSubstructure(Interface.AuthorizedItemType authItemType,
				System.String id)
		{
			LogMethodHeader("AuthApplyToSubstructure");
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				// Unlike AuthAdd, this takes no party. It copies the item's whole authorization
				// state down to every sub-item.
				AuthApplyToSubstructureRequest restRequest = new AuthApplyToSubstructureRequest();
				restRequest.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				restRequest.id = Convert.ToWS_String(id);
				
				var request = new RestRequest("/api/AuthApplyToSubstructure", Method.POST);
				request.AddJsonBody(restRequest);
				
				AuthApplyToSubstructureResponse restResponse = client.ExecuteRequest<AuthApplyToSubstructureResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Gibt alle konfigurierten Rechtelevel zurück
		/// </summary>
		/// <param name="authLevelList">Alle konfigurierten Rechtelevel</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AuthGetLevels(out Interface.AuthLevelInfo[] authLevelList)
		{
			LogMethodHeader("AuthGetLevels");
			LogMethodParams(MethodParametersType.Request);

			Interface.ServiceResult returnServiceResult = null;
			// Out parameters are assigned before the try because C# requires it on every path. The
			// exception path returns them unchanged, so on a technical failure the caller gets
			// null.
			authLevelList = null;
			try
			{
				// Parameterless reads still send an empty request object as the JSON body, because
				// every endpoint here is a POST.
				AuthGetLevelsRequest restRequest = new AuthGetLevelsRequest();
				
				var request = new RestRequest("/api/AuthGetLevels", Method.POST);
				request.AddJsonBody(restRequest);
				
				AuthGetLevelsResponse restResponse = client.ExecuteRequest<AuthGetLevelsResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				// Results are converted only when the service reports success. On a functional
				// failure the out array stays null even if the response carried data.
				if (returnServiceResult.Success)
				{
					authLevelList = Convert.ToInterface_Array_AuthLevelInfo(restResponse.authLevelList);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					// The success check is repeated after LogServiceResult, so the array is logged
					// only on success and after the outcome line.
					LogMethodParams(MethodParametersType.Response, "authLevelList", "<Array, " + (authLevelList == null ? "null" : "Length=" + authLevelList.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Auflistung der Rechtevergaben für eine fachliche Datei oder ein fachliches Paket.
		/// </summary>
		/// <param name="authItemType">Rechteart: fachliche Datei oder fachliches Paket</param>
		/// <param name="id">Id der fachlichen Datei oder des Paketes</param>
		/// <param name="authList">Liste der Rechtevergabe</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AuthGetList(Interface.AuthorizedItemType authItemType,
				System.String id,
				out Interface.AuthAssignmentInfo[] authList)
		{
			LogMethodHeader("AuthGetList");
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]");

			Interface.ServiceResult returnServiceResult = null;
			// Null, not an empty array, is the value for "no result". Callers must check Success
			// or test for null before using authList.
			authList = null;
			try
			{
				AuthGetListRequest restRequest = new AuthGetListRequest();
				restRequest.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				restRequest.id = Convert.ToWS_String(id);
				
				var request = new RestRequest("/api/AuthGetList", Method.POST);
				request.AddJsonBody(restRequest);
				
				AuthGetListResponse restResponse = client.ExecuteRequest<AuthGetListResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					authList = Convert.ToInterface_Array_AuthAssignmentInfo(restResponse.authList);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "authList", "<Array, " + (authList == null ? "null" : "Length=" + authList.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Entfernt eine Rechtevergabe für eine fachliche Datei oder ein fachliches Paket.
		/// </summary>
		/// <param name="authItemType">Rechteart: fachliche Datei oder fachliches Paket</param>
		/// <param name="id">Id der fachlichen Datei oder des Paketes</param>
		/// <param name="partyId">Id der Partei</param>
		/// <param name="propagateToSubItems">zeigt an, ob die Rechtevergabe an Sub-Datei/-paket weitergereicht werden soll.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult AuthRemove(Interface.AuthorizedItemType authItemType,
				System.String id,
				System.String partyId,
				System.Boolean propagateToSubItems)
		{
			LogMethodHeader("AuthRemove");
			// No authLevel is sent. Removal takes away the party's whole grant on the item, and
			// the flag decides whether sub-items lose it too.
			LogMethodParams(MethodParametersType.Request, "authItemType", "[" + authItemType.ToString() + "]", "id", "[" + id + "]", "partyId", "[" + partyId + "]", "propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				AuthRemoveRequest restRequest = new AuthRemoveRequest();
				restRequest.authItemType = Convert.ToWS_AuthorizedItemType(authItemType);
				restRequest.id = Convert.ToWS_String(id);
				restRequest.partyId = Convert.ToWS_String(partyId);
				restRequest.propagateToSubItems = Convert.ToWS_Boolean(propagateToSubItems);
				
				var request = new RestRequest("/api/AuthRemove", Method.POST);
				request.AddJsonBody(restRequest);
				
				AuthRemoveResponse restResponse = client.ExecuteRequest<AuthRemoveResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Erzeugt die HTML-Dokumentation für die angegeben Dokumentation und packt sie als Zip-Archiv. Beim Aufruf dieser Operation müssen Sie auf die Rückgabe warten, bis die Datei generiert und an Sie zur&#xFC;ck geliefert wird. Starten Sie parallel eine neue Transaktion und prüfen regelmäßig auf planmä&#xDF;ig aufgetretene Fehler.
		/// </summary>
		/// <param name="documentationId">Id der Dokumentation, die erzeugt werden soll.</param>
		/// <param name="htmlZipContent">Zip-Datei, die die HTML-Dateien enthält</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentDocumentationGenerate(System.String documentationId,
				out System.Byte[] htmlZipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerate");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");

			Interface.ServiceResult returnServiceResult = null;
			// The archive is returned in one piece in memory. The call blocks until the server has
			// built it, so large documentations mean long waits and large buffers.
			htmlZipContent = null;
			try
			{
				DevelopmentDocumentationGenerateRequest restRequest = new DevelopmentDocumentationGenerateRequest();
				restRequest.documentationId = Convert.ToWS_String(documentationId);
				
				var request = new RestRequest("/api/DevelopmentDocumentationGenerate", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentDocumentationGenerateResponse restResponse = client.ExecuteRequest<DevelopmentDocumentationGenerateResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					// Binary content arrives in the wire format and is turned into a byte array
					// only here. Its length is what the response log below reports.
					htmlZipContent = Convert.ToInterface_Binary(restResponse.htmlZipContent);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "htmlZipContent", "<Array, " + (htmlZipContent == null ? "null" : "Length=" + htmlZipContent.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Fragt das Ergebnis der HTML-Dokumentationsgenerierung ab.
		/// </summary>
		/// <param name="jobId">Id des Arbeitsauftrags, der mit DevelopmentDocumentationGenerateStart gestartet wurde.</param>
		/// <param name="finished">Gibt an, ob die Generierung abgeschlossen ist.</param>
		/// <param name="success">Gibt an, ob die Generierung erfolgreich war.</param>
		/// <param name="errorMessage">Fehlermeldung, falls Generierung nicht erfolgreich war.</param>
		/// <param name="zipContent">Zip-Datei, die die HTML-Dateien enthält</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentDocumentationGenerateGetResult(System.String jobId,
				out System.Boolean finished,
				out System.Boolean success,
				out System.String errorMessage,
				out System.Byte[] zipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateGetResult");
			LogMethodParams(MethodParametersType.Request, "jobId", "[" + jobId + "]");

			Interface.ServiceResult returnServiceResult = null;
			// finished and success start as false, so a failed call reads as "not finished, not
			// successful" rather than as a completed job.
			finished = false;
			success = false;
			errorMessage = null;
			zipContent = null;
			try
			{
				DevelopmentDocumentationGenerateGetResultRequest restRequest = new DevelopmentDocumentationGenerateGetResultRequest();
				restRequest.jobId = Convert.ToWS_String(jobId);
				
				var request = new RestRequest("/api/DevelopmentDocumentationGenerateGetResult", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentDocumentationGenerateGetResultResponse restResponse = client.ExecuteRequest<DevelopmentDocumentationGenerateGetResultResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				// This ServiceResult says only that the poll itself worked. Whether the job is
				// done and succeeded comes from finished and success, which must be checked
				// separately.
				if (returnServiceResult.Success)
				{
					finished = Convert.ToInterface_Boolean(restResponse.finished);
					success = Convert.ToInterface_Boolean(restResponse.success);
					// errorMessage is the job's own error text. Technical errors of this call are
					// in the returned ServiceResult, not here.
					errorMessage = Convert.ToInterface_String(restResponse.errorMessage);
					// zipContent is copied whenever the poll succeeds, so it may be null while
					// finished is false or success is false.
					zipContent = Convert.ToInterface_Binary(restResponse.zipContent);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					// The job's error message is logged in full, but the zip only by length.
					LogMethodParams(MethodParametersType.Response, "finished", "[" + finished.ToString() + "]", "success", "[" + success.ToString() + "]", "errorMessage", "[" + errorMessage + "]", "zipContent", "<Array, " + (zipContent == null ? "null" : "Length=" + zipContent.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Startet einen asynchronen Arbeitsauftrag zur HTML-Dokumentationserzeugung. Sie sollten dann parallel in einer weitere Transaktion regelmäßig die Operation DevelopmentDocumentationGenerateGetResult aufrufen, um das Ergebnis abzufragen.
		/// </summary>
		/// <param name="documentationId">Id der Dokumentation, die erzeugt werden soll.</param>
		/// <param name="documentationFormat">Dokumentationsformat (im Moment immer XHtml)</param>
		/// <param name="jobId">Id des Arbeitsauftrags, der mit DevelopmentDocumentationGenerateGetState erfragt und mit DevelopmentDocumentationGenerateGetResult abgefragt werden kann.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentDocumentationGenerateStart(System.String documentationId,
				Interface.DocumentionFormat documentationFormat,
				out System.String jobId)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateStart");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "documentationFormat", "[" + documentationFormat.ToString() + "]");

			Interface.ServiceResult returnServiceResult = null;
			// jobId stays null unless the start succeeds. Polling with a null jobId sends an empty
			// id to the service.
			jobId = null;
			try
			{
				DevelopmentDocumentationGenerateStartRequest restRequest = new DevelopmentDocumentationGenerateStartRequest();
				restRequest.documentationId = Convert.ToWS_String(documentationId);
				// The format is converted to the wire enum, so only values that
				// ToWS_DocumentionFormat maps can be sent.
				restRequest.documentationFormat = Convert.ToWS_DocumentionFormat(documentationFormat);
				
				var request = new RestRequest("/api/DevelopmentDocumentationGenerateStart", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentDocumentationGenerateStartResponse restResponse = client.ExecuteRequest<DevelopmentDocumentationGenerateStartResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					// This jobId is the only link to the running job. Losing it leaves no way
					// shown here to fetch the result.
					jobId = Convert.ToInterface_String(restResponse.jobId);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "jobId", "[" + jobId + "]");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Erzeugt die XML-Dokumentation für die angegeben Dokumentation und packt sie als Zip-Archiv.
		/// </summary>
		/// <param name="documentationId">Id der Dokumentation, die erzeugt werden soll.</param>
		/// <param name="xmlZipContent">Zip-Datei, die die XML-Dateien enthält</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentDocumentationGenerateXml(System.String documentationId,
				out System.Byte[] xmlZipContent)
		{
			LogMethodHeader("DevelopmentDocumentationGenerateXml");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]");

			Interface.ServiceResult returnServiceResult = null;
			// This method works like DevelopmentDocumentationGenerate, but the archive holds XML
			// files. It also blocks until the whole archive has been returned.
			xmlZipContent = null;
			try
			{
				DevelopmentDocumentationGenerateXmlRequest restRequest = new DevelopmentDocumentationGenerateXmlRequest();
				restRequest.documentationId = Convert.ToWS_String(documentationId);
				
				var request = new RestRequest("/api/DevelopmentDocumentationGenerateXml", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentDocumentationGenerateXmlResponse restResponse = client.ExecuteRequest<DevelopmentDocumentationGenerateXmlResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					xmlZipContent = Convert.ToInterface_Binary(restResponse.xmlZipContent);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "xmlZipContent", "<Array, " + (xmlZipContent == null ? "null" : "Length=" + xmlZipContent.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Holt den Markuptext.
		/// </summary>
		/// <param name="documentationId">Id der Dokumentation, welche die zu bearbeitende Dokumentation enthält.</param>
		/// <param name="itemType">zu bearbeitendes Objekt.</param>
		/// <param name="itemId">Id des Objektes.</param>
		/// <param name="markupText">der Markuptext.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentMarkupTextGet(System.String documentationId,
				Interface.DocumentableItemType itemType,
				System.String itemId,
				out System.String markupText)
		{
			LogMethodHeader("DevelopmentMarkupTextGet");
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]");

			Interface.ServiceResult returnServiceResult = null;
			// A failed lookup leaves markupText null, which the log shows as "[]" like an empty
			// text. Check Success to tell them apart.
			markupText = null;
			try
			{
				DevelopmentMarkupTextGetRequest restRequest = new DevelopmentMarkupTextGetRequest();
				restRequest.documentationId = Convert.ToWS_String(documentationId);
				restRequest.itemType = Convert.ToWS_DocumentableItemType(itemType);
				restRequest.itemId = Convert.ToWS_String(itemId);
				
				var request = new RestRequest("/api/DevelopmentMarkupTextGet", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentMarkupTextGetResponse restResponse = client.ExecuteRequest<DevelopmentMarkupTextGetResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					markupText = Convert.ToInterface_String(restResponse.markupText);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					// The markup text is logged in full, not shortened, so long texts make long
					// log lines.
					LogMethodParams(MethodParametersType.Response, "markupText", "[" + markupText + "]");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Setzt die Markupinformationen für ein Objekt. Eine evtl. vorhandene Information wird damit überschrieben.
		/// </summary>
		/// <param name="documentationId">Id der Dokumentation, welche die zu bearbeitende Dokumentation enthält.</param>
		/// <param name="itemType">zu bearbeitendes Objekt.</param>
		/// <param name="itemId">Id des Objektes.</param>
		/// <param name="markupText">Der neue Markuptext.</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentMarkupTextSave(System.String documentationId,
				Interface.DocumentableItemType itemType,
				System.String itemId,
				System.String markupText)
		{
			LogMethodHeader("DevelopmentMarkupTextSave");
			// The new markup text is written to the log in full before the request is sent.
			LogMethodParams(MethodParametersType.Request, "documentationId", "[" + documentationId + "]", "itemType", "[" + itemType.ToString() + "]", "itemId", "[" + itemId + "]", "markupText", "[" + markupText + "]");

			Interface.ServiceResult returnServiceResult = null;
			try
			{
				DevelopmentMarkupTextSaveRequest restRequest = new DevelopmentMarkupTextSaveRequest();
				restRequest.documentationId = Convert.ToWS_String(documentationId);
				restRequest.itemType = Convert.ToWS_DocumentableItemType(itemType);
				restRequest.itemId = Convert.ToWS_String(itemId);
				// The saved text replaces any existing markup for the item. Sending an empty or
				// null text overwrites the old one; it does not keep it.
				restRequest.markupText = Convert.ToWS_String(markupText);
				
				var request = new RestRequest("/api/DevelopmentMarkupTextSave", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentMarkupTextSaveResponse restResponse = client.ExecuteRequest<DevelopmentMarkupTextSaveResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				var success = returnServiceResult.Success;
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response);
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Liefert Infos der Diagramme innerhalb eines Analyse- oder Segmentmodells.
		/// </summary>
		/// <param name="packageName">Name des Modells.</param>
		/// <param name="chartList">Liste aller gefundenen Diagramme</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DevelopmentPackageGetCharts(System.String packageName,
				out Interface.ObjectInfoEx[] chartList)
		{
			LogMethodHeader("DevelopmentPackageGetCharts");
			LogMethodParams(MethodParametersType.Request, "packageName", "[" + packageName + "]");

			Interface.ServiceResult returnServiceResult = null;
			chartList = null;
			try
			{
				DevelopmentPackageGetChartsRequest restRequest = new DevelopmentPackageGetChartsRequest();
				// Charts are looked up by model name, not by id, so the name must match the one
				// the service knows.
				restRequest.packageName = Convert.ToWS_String(packageName);
				
				var request = new RestRequest("/api/DevelopmentPackageGetCharts", Method.POST);
				request.AddJsonBody(restRequest);
				
				DevelopmentPackageGetChartsResponse restResponse = client.ExecuteRequest<DevelopmentPackageGetChartsResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					// Each chart comes back as ObjectInfoEx. The array is null on failure and may
					// be empty when the model has no charts.
					chartList = Convert.ToInterface_Array_ObjectInfoEx(restResponse.chartList);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "chartList", "<Array, " + (chartList == null ? "null" : "Length=" + chartList.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}
		/// <summary>
		/// Ruft die definierten Dokumentations-Konfigurationen.
		/// </summary>
		/// <param name="documentations">Liste der Dokumentations-Konfigurationen</param>
		/// <returns>Ergebnis des Webservice-Aufrufes.</returns>
		public Interface.ServiceResult DocumentationGetList(out Interface.DocumentationInfo[] documentations)
		{
			LogMethodHeader("DocumentationGetList");
			LogMethodParams(MethodParametersType.Request);

			Interface.ServiceResult returnServiceResult = null;
			documentations = null;
			try
			{
				// No filter is sent, so the service returns every documentation configuration it
				// defines.
				DocumentationGetListRequest restRequest = new DocumentationGetListRequest();
				
				var request = new RestRequest("/api/DocumentationGetList", Method.POST);
				request.AddJsonBody(restRequest);
				
				DocumentationGetListResponse restResponse = client.ExecuteRequest<DocumentationGetListResponse>(request);
				returnServiceResult = CreateServiceResult(restResponse.serviceResult);
				if (returnServiceResult.Success)
				{
					// The ids in these entries are the documentationId values the generate and
					// markup methods expect.
					documentations = Convert.ToInterface_Array_DocumentationInfo(restResponse.documentations);
				}
				LogServiceResult(returnServiceResult, FailedServiceResultType.Service);
				if (returnServiceResult.Success)
				{
					LogMethodParams(MethodParametersType.Response, "documentations", "<Array, " + (documentations == null ? "null" : "Length=" + documentations.Length.ToString()) + ">");
				}

			}
			catch (Exception ex)
			{
				returnServiceResult = CreateServiceResultFailed(ex);
				LogServiceResult(returnServiceResult, FailedServiceResultType.Technical);
			}
			
			return returnServiceResult;
		}

	}

}
