/*
 * Forwards qualification, Relationship, RelAttrDef and RelType operations to a remote proxy,
 * translating between the interface types callers use and the Proxy types that m_pProxy expects.
 * Every method follows the same sequence: log the method header and request parameters, convert
 * each argument with a Convert.ToWS_* call, call the matching m_pProxy operation, and convert
 * outputs back with Convert.ToInterface_* only when the proxy reports success. It then wraps the
 * proxy result with CreateServiceResult and logs it. The shared m_authenticationTicket field is
 * sent with each call and overwritten through the proxy's out argument, so every call runs with
 * the ticket the previous call left behind. Any exception inside the try becomes a failed
 * ServiceResult logged as Technical rather than propagating to the caller.
 */
using System;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
	public partial class StudioServiceWebServiceClient : IStudioServiceImpl
	{
		/// <summary>
		/// Sends the qualification name, item type, item id, party name and propagation flag to the
		/// proxy and returns the wrapped outcome; nothing is read back besides the ticket, so the
		/// response log carries no values.
		/// </summary>
		public ServiceResult QualificationSetAssignment(  string qualificationName,
																										AuthorizedItemType authItemType,
																										string id,
																										string partyName,
																										bool propagateToSubItems)
		{
			LogMethodHeader("QualificationSetAssignment");
			// Strings are logged inside brackets, and in C# a null string concatenates as empty,
			// so a null id logs as []; enums and bools go through ToString, so a true
			// propagateToSubItems logs as [True].
			LogMethodParams(MethodParametersType.Request,
					"qualificationName", "[" + qualificationName + "]",
					"authItemType", "[" + authItemType.ToString() + "]",
					"id", "[" + id + "]",
					"partyName", "[" + partyName + "]",
					"propagateToSubItems", "[" + propagateToSubItems.ToString() + "]");

			// Both the normal path and the catch branch assign this before the return, so the null
			// here is never handed back.
			ServiceResult serviceResult = null;

			try
			{
				// Arguments are converted inside the try, so a converter that throws is reported
				// as a Technical failure instead of escaping to the caller.
				string qualificationName_new = Convert.ToWS_String(qualificationName);
				Proxy.AuthorizedItemType authItemType_new = Convert.ToWS_AuthorizedItemType(authItemType);
				string id_new = Convert.ToWS_String(id);
				string partyName_new = Convert.ToWS_String(partyName);
				bool propagateToSubItems_new = Convert.ToWS_Boolean(propagateToSubItems);
		
				// The current ticket goes in and the proxy's out value replaces the field, so the
				// next method called on this instance authenticates with whatever this call
				// returned.
				Proxy.ServiceResult ws_serviceResult = m_pProxy.QualificationSetAssignment(m_authenticationTicket,
																									qualificationName_new,
																									authItemType_new,
																									id_new,
																									partyName_new,
																									propagateToSubItems_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				// The proxy's own Success decided whether outputs were mapped above, while
				// serviceResult.Success, built here from it, decides whether the response line is
				// logged below.
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				// Logged under the Service category because any failure at this point was reported
				// by the proxy, not raised as an exception.
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				// Reached for exceptions from conversion, the proxy call, result creation or
				// logging inside the try, so the caller receives a failed ServiceResult instead of
				// an exception.
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // QualificationSetAssignment()

		/// <summary>
		/// Pushes a whole QualificationInfo to the proxy after converting it; the log records only
		/// whether the object was null, as &lt;QualificationInfo&gt; or &lt;QualificationInfo,
		/// null&gt;, never its contents.
		/// </summary>
		public ServiceResult QualificationUpdate( QualificationInfo qualificationInfo)
		{
			LogMethodHeader("QualificationUpdate");
			LogMethodParams(MethodParametersType.Request,
					"qualificationInfo", "<QualificationInfo" + (qualificationInfo == null ? ", null" : "") + ">");

			ServiceResult serviceResult = null;

			try
			{
				// A null qualificationInfo is passed to the converter as is, and if that converter
				// throws, the catch below turns it into a Technical failure.
				Proxy.QualificationInfo qualificationInfo_new = Convert.ToWS_QualificationInfo(qualificationInfo);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.QualificationUpdate(m_authenticationTicket,
																									qualificationInfo_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // QualificationUpdate()

		/// <summary>
		/// Creates a relationship of type relTypeId between objectFromId and objectToId and hands
		/// the proxy's RelationshipInfo for it back through the out parameter once converted.
		/// </summary>
		public ServiceResult RelationshipCreate( string relTypeId,
																		 string objectFromId,
																		 string objectToId,
																		 out RelationshipInfo relationshipInfo)
		{
			LogMethodHeader("RelationshipCreate");
			LogMethodParams(MethodParametersType.Request,
					"relTypeId", "[" + relTypeId + "]",
					"objectFromId", "[" + objectFromId + "]",
					"objectToId", "[" + objectToId + "]");

			ServiceResult serviceResult = null;

			// Preset before the try so the caller gets null whenever the proxy reports failure or
			// an exception occurs before the mapping below.
			relationshipInfo = null;

			try
			{
				string relTypeId_new = Convert.ToWS_String(relTypeId);
				string objectFromId_new = Convert.ToWS_String(objectFromId);
				string objectToId_new = Convert.ToWS_String(objectToId);
				// Initialised only to satisfy the out argument; its value is read only after the
				// proxy reports success.
				Proxy.RelationshipInfo relationshipInfo_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipCreate(m_authenticationTicket,
																									relTypeId_new,
																									objectFromId_new,
																									objectToId_new,
																									out relationshipInfo_new,
																									out m_authenticationTicket);

				// Mapping only on success keeps a failed call from exposing a converted object; if
				// an exception is thrown after this assignment, relationshipInfo keeps the mapped
				// value while the returned result is failed.
				if(ws_serviceResult.Success)
				{
					relationshipInfo = Convert.ToInterface_RelationshipInfo(relationshipInfo_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					// The response log records only whether the returned object is null, not any
					// of its fields.
					LogMethodParams(MethodParametersType.Response,
								"relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipCreate()

		/// <summary>
		/// Removes the relationship with the given id through the proxy; the only outputs are the
		/// ServiceResult and the refreshed ticket.
		/// </summary>
		public ServiceResult RelationshipDestroy( string id)
		{
			LogMethodHeader("RelationshipDestroy");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipDestroy(m_authenticationTicket,
																									id_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipDestroy()

		/// <summary>
		/// Reads the attribute values of one relationship as an array; attrValueList stays null
		/// unless the proxy reports success.
		/// </summary>
		public ServiceResult RelationshipGetAttrValues( string id,
																					out AttrValueInfo[] attrValueList)
		{
			LogMethodHeader("RelationshipGetAttrValues");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			// Preset so that a failed or throwing call leaves the caller with null rather than an
			// unassigned out value.
			attrValueList = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				Proxy.AttrValueInfo[] attrValueList_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipGetAttrValues(m_authenticationTicket,
																									id_new,
																									out attrValueList_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					// The converter receives whatever array the proxy returned, and the response
					// log below handles both a null and a non-null result.
					attrValueList = Convert.ToInterface_Array_AttrValueInfo(attrValueList_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					// A null array logs as <Array, null> and a three-element array as <Array,
					// Length=3>; the null check keeps Length from being read on null.
					LogMethodParams(MethodParametersType.Response,
								"attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipGetAttrValues()

		/// <summary>
		/// Fetches a single relationship by id, with the same out handling as RelationshipCreate:
		/// reset to null first and filled only when the proxy reports success.
		/// </summary>
		public ServiceResult RelationshipGetInfo( string id,
																		 out RelationshipInfo relationshipInfo)
		{
			LogMethodHeader("RelationshipGetInfo");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			relationshipInfo = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				Proxy.RelationshipInfo relationshipInfo_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipGetInfo(m_authenticationTicket,
																									id_new,
																									out relationshipInfo_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					// Only reached on proxy success, so relationshipInfo_new is converted only
					// when the proxy has set it.
					relationshipInfo = Convert.ToInterface_RelationshipInfo(relationshipInfo_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response,
								"relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipGetInfo()

		/// <summary>
		/// Writes an array of attribute values to the relationship with the given id; the array is
		/// converted as a whole, so a null array reaches Convert.ToWS_Array_AttrValueInfo
		/// unchanged.
		/// </summary>
		public ServiceResult RelationshipSetAttrValues( string id,
																						AttrValueInfo[] attrValueList)
		{
			LogMethodHeader("RelationshipSetAttrValues");
			// The null check before Length means a null argument logs as <Array, null> instead of
			// throwing, which matters because this log call sits outside the try.
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]",
					"attrValueList", "<Array, " + (attrValueList == null ? "null" : "Length=" + attrValueList.Length.ToString()) + ">");

			ServiceResult serviceResult = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				Proxy.AttrValueInfo[] attrValueList_new = Convert.ToWS_Array_AttrValueInfo(attrValueList);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipSetAttrValues(m_authenticationTicket,
																									id_new,
																									attrValueList_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipSetAttrValues()

		/// <summary>
		/// Sends a converted RelationshipInfo to the proxy's RelationshipUpdate; as with
		/// QualificationUpdate only the object's null state is logged.
		/// </summary>
		public ServiceResult RelationshipUpdate( RelationshipInfo relationshipInfo)
		{
			LogMethodHeader("RelationshipUpdate");
			LogMethodParams(MethodParametersType.Request,
					"relationshipInfo", "<RelationshipInfo" + (relationshipInfo == null ? ", null" : "") + ">");

			ServiceResult serviceResult = null;

			try
			{
				Proxy.RelationshipInfo relationshipInfo_new = Convert.ToWS_RelationshipInfo(relationshipInfo);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelationshipUpdate(m_authenticationTicket,
																									relationshipInfo_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelationshipUpdate()

		/// <summary>
		/// Passes relAttrDefId and attrTypeId to the proxy as two separately converted strings;
		/// nothing comes back except the result and the ticket.
		/// </summary>
		public ServiceResult RelAttrDefChangeAttrType( string relAttrDefId,
																					 string attrTypeId)
		{
			LogMethodHeader("RelAttrDefChangeAttrType");
			LogMethodParams(MethodParametersType.Request,
					"relAttrDefId", "[" + relAttrDefId + "]",
					"attrTypeId", "[" + attrTypeId + "]");

			ServiceResult serviceResult = null;

			try
			{
				string relAttrDefId_new = Convert.ToWS_String(relAttrDefId);
				string attrTypeId_new = Convert.ToWS_String(attrTypeId);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelAttrDefChangeAttrType(m_authenticationTicket,
																									relAttrDefId_new,
																									attrTypeId_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelAttrDefChangeAttrType()

		/// <summary>
		/// Reads a boolean flag for the given id; indexed is preset to false, so on any failure the
		/// caller sees false and must check the result's Success to tell that apart from a real
		/// false.
		/// </summary>
		public ServiceResult RelAttrDefGetIndexed( string id,
																			 out bool indexed)
		{
			LogMethodHeader("RelAttrDefGetIndexed");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			indexed = false;

			try
			{
				string id_new = Convert.ToWS_String(id);
				// Starts false only to satisfy the out argument; the proxy's value is copied out
				// only when it reports success.
				bool indexed_new = false;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelAttrDefGetIndexed(m_authenticationTicket,
																									id_new,
																									out indexed_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					indexed = Convert.ToInterface_Boolean(indexed_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					// The flag is logged through bool.ToString, so the entry reads [True] or
					// [False].
					LogMethodParams(MethodParametersType.Response,
								"indexed", "[" + indexed.ToString() + "]");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelAttrDefGetIndexed()

		/// <summary>
		/// Fetches the RelAttrDefInfo for relAttrDefId; the out object is reset to null first and
		/// mapped only when the proxy reports success.
		/// </summary>
		public ServiceResult RelAttrDefGetInfo( string relAttrDefId,
																		out RelAttrDefInfo relAttrDefInfo)
		{
			LogMethodHeader("RelAttrDefGetInfo");
			LogMethodParams(MethodParametersType.Request,
					"relAttrDefId", "[" + relAttrDefId + "]");

			ServiceResult serviceResult = null;

			relAttrDefInfo = null;

			try
			{
				string relAttrDefId_new = Convert.ToWS_String(relAttrDefId);
				Proxy.RelAttrDefInfo relAttrDefInfo_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelAttrDefGetInfo(m_authenticationTicket,
																									relAttrDefId_new,
																									out relAttrDefInfo_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					// Conversion back to the interface type happens only here, after the proxy has
					// reported success.
					relAttrDefInfo = Convert.ToInterface_RelAttrDefInfo(relAttrDefInfo_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response,
								"relAttrDefInfo", "<RelAttrDefInfo" + (relAttrDefInfo == null ? ", null" : "") + ">");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelAttrDefGetInfo()

		/// <summary>
		/// Sets the boolean flag for the given id; the value is converted with Convert.ToWS_Boolean
		/// before the call, and nothing but the result and ticket comes back.
		/// </summary>
		public ServiceResult RelAttrDefSetIndexed( string id,
																			 bool indexed)
		{
			LogMethodHeader("RelAttrDefSetIndexed");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]",
					"indexed", "[" + indexed.ToString() + "]");

			ServiceResult serviceResult = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				bool indexed_new = Convert.ToWS_Boolean(indexed);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelAttrDefSetIndexed(m_authenticationTicket,
																									id_new,
																									indexed_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelAttrDefSetIndexed()

		/// <summary>
		/// Sends id, objTypeId and a Direction to the proxy; the interface Direction is converted
		/// to Proxy.Direction before the call, while the request log shows the interface value's
		/// name via ToString.
		/// </summary>
		public ServiceResult RelTypeAddObjType( string id,
																		string objTypeId,
																		Direction direction)
		{
			LogMethodHeader("RelTypeAddObjType");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]",
					"objTypeId", "[" + objTypeId + "]",
					"direction", "[" + direction.ToString() + "]");

			ServiceResult serviceResult = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				string objTypeId_new = Convert.ToWS_String(objTypeId);
				Proxy.Direction direction_new = Convert.ToWS_Direction(direction);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelTypeAddObjType(m_authenticationTicket,
																									id_new,
																									objTypeId_new,
																									direction_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelTypeAddObjType()

		/// <summary>
		/// Creates a RelType from ten inputs and returns the new id through the out parameter; id
		/// stays null unless the proxy reports success.
		/// </summary>
		public ServiceResult RelTypeCreate( string name,
																string displayName,
																string description,
																string descriptionFrom,
																string descriptionTo,
																Cardinality cardinalityFrom,
																Cardinality cardinalityTo,
																bool orderedFrom,
																bool orderedTo,
																string packageName,
																out string id)
		{
			LogMethodHeader("RelTypeCreate");
			// All ten inputs are logged in declaration order, the two Cardinality values by enum
			// name and the two ordering flags as [True] or [False].
			LogMethodParams(MethodParametersType.Request,
					"name", "[" + name + "]",
					"displayName", "[" + displayName + "]",
					"description", "[" + description + "]",
					"descriptionFrom", "[" + descriptionFrom + "]",
					"descriptionTo", "[" + descriptionTo + "]",
					"cardinalityFrom", "[" + cardinalityFrom.ToString() + "]",
					"cardinalityTo", "[" + cardinalityTo.ToString() + "]",
					"orderedFrom", "[" + orderedFrom.ToString() + "]",
					"orderedTo", "[" + orderedTo.ToString() + "]",
					"packageName", "[" + packageName + "]");

			ServiceResult serviceResult = null;

			id = null;

			try
			{
				string name_new = Convert.ToWS_String(name);
				string displayName_new = Convert.ToWS_String(displayName);
				string description_new = Convert.ToWS_String(description);
				string descriptionFrom_new = Convert.ToWS_String(descriptionFrom);
				string descriptionTo_new = Convert.ToWS_String(descriptionTo);
				// The From and To values are converted separately and passed in matching
				// positions, so swapping arguments here would swap what the proxy receives as From
				// and To.
				Proxy.Cardinality cardinalityFrom_new = Convert.ToWS_Cardinality(cardinalityFrom);
				Proxy.Cardinality cardinalityTo_new = Convert.ToWS_Cardinality(cardinalityTo);
				bool orderedFrom_new = Convert.ToWS_Boolean(orderedFrom);
				bool orderedTo_new = Convert.ToWS_Boolean(orderedTo);
				string packageName_new = Convert.ToWS_String(packageName);
				string id_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelTypeCreate(m_authenticationTicket,
																									name_new,
																									displayName_new,
																									description_new,
																									descriptionFrom_new,
																									descriptionTo_new,
																									cardinalityFrom_new,
																									cardinalityTo_new,
																									orderedFrom_new,
																									orderedTo_new,
																									packageName_new,
																									out id_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					// The new id is converted back only on success; on a failed or throwing call
					// the caller keeps the null set before the try.
					id = Convert.ToInterface_String(id_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					// The id is logged in brackets, so a null id shows as [].
					LogMethodParams(MethodParametersType.Response,
								"id", "[" + id + "]");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelTypeCreate()

		/// <summary>
		/// Creates an AttrDef under the RelType id from a name, display name, description,
		/// AttrStorageType and attrTypeId, returning the new attrDefId only when the proxy reports
		/// success.
		/// </summary>
		public ServiceResult RelTypeCreateAttrDef( string id,
																				string attrDefName,
																				string attrDefDisplayName,
																				string attrDefDescription,
																				AttrStorageType attrDefStorageType,
																				string attrTypeId,
																				out string attrDefId)
		{
			LogMethodHeader("RelTypeCreateAttrDef");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]",
					"attrDefName", "[" + attrDefName + "]",
					"attrDefDisplayName", "[" + attrDefDisplayName + "]",
					"attrDefDescription", "[" + attrDefDescription + "]",
					"attrDefStorageType", "[" + attrDefStorageType.ToString() + "]",
					"attrTypeId", "[" + attrTypeId + "]");

			ServiceResult serviceResult = null;

			attrDefId = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				string attrDefName_new = Convert.ToWS_String(attrDefName);
				string attrDefDisplayName_new = Convert.ToWS_String(attrDefDisplayName);
				string attrDefDescription_new = Convert.ToWS_String(attrDefDescription);
				// The storage type is the only enum argument here and gets its own converter to
				// the Proxy type; the other five arguments are strings.
				Proxy.AttrStorageType attrDefStorageType_new = Convert.ToWS_AttrStorageType(attrDefStorageType);
				string attrTypeId_new = Convert.ToWS_String(attrTypeId);
				string attrDefId_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelTypeCreateAttrDef(m_authenticationTicket,
																									id_new,
																									attrDefName_new,
																									attrDefDisplayName_new,
																									attrDefDescription_new,
																									attrDefStorageType_new,
																									attrTypeId_new,
																									out attrDefId_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					attrDefId = Convert.ToInterface_String(attrDefId_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response,
								"attrDefId", "[" + attrDefId + "]");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelTypeCreateAttrDef()

		/// <summary>
		/// Removes the RelType with the given id through the proxy; as with RelationshipDestroy,
		/// only the result and the refreshed ticket come back.
		/// </summary>
		public ServiceResult RelTypeDestroy( string id)
		{
			LogMethodHeader("RelTypeDestroy");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelTypeDestroy(m_authenticationTicket,
																									id_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response);
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			return serviceResult;		
		} // RelTypeDestroy()

		/// <summary>
		/// Returns the RelAttrDefInfo array for the RelType id; attrDefList stays null unless the
		/// proxy reports success, and the response log reports its length.
		/// </summary>
		public ServiceResult RelTypeGetAttrDefs( string id,
																			out RelAttrDefInfo[] attrDefList)
		{
			LogMethodHeader("RelTypeGetAttrDefs");
			LogMethodParams(MethodParametersType.Request,
					"id", "[" + id + "]");

			ServiceResult serviceResult = null;

			attrDefList = null;

			try
			{
				string id_new = Convert.ToWS_String(id);
				Proxy.RelAttrDefInfo[] attrDefList_new = null;
		
				Proxy.ServiceResult ws_serviceResult = m_pProxy.RelTypeGetAttrDefs(m_authenticationTicket,
																									id_new,
																									out attrDefList_new,
																									out m_authenticationTicket);

				if(ws_serviceResult.Success)
				{
					// The whole proxy array is converted in one call, and a null result from it is
					// handled by the null check in the response log.
					attrDefList = Convert.ToInterface_Array_RelAttrDefInfo(attrDefList_new);
				}
			
				serviceResult = CreateServiceResult(ws_serviceResult);
		
				LogServiceResult(serviceResult, FailedServiceResultType.Service);

				if(serviceResult.Success == true)
				{
					LogMethodParams(MethodParametersType.Response,
								"attrDefList", "<Array, " + (attrDefList == null ? "null" : "Length=" + attrDefList.Length.ToString()) + ">");
				}
			}
			catch(Exception ex)
			{
				serviceResult = CreateServiceResultFailed(ex);
				LogServiceResult(serviceResult, FailedServiceResultType.Technical);
			}

			// Both the try path and the catch assign serviceResult before control reaches this
			// return.
			return serviceResult;		
		} // RelTypeGetAttrDefs()

	} // class StudioServiceWebServiceClient
} // namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
