//
// File          : CAnnAttrMgrImpl.cs
// Module/System :
//
// Description   : Management of attributes for the annotation memory.
//

using System;
using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model.Implementation;

using ImplUtil = RaltaDor.IceNet.CoreImpl.Utils.ModelUtils;
using ThrowUtil = ExceptionHelper;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// Management of attributes for the annotation memory.
	/// </summary>
	public class CAnnAttrMgrImpl
	{
		private static readonly ILogger MLogger = qwqhmi.semqkr ("ic.md");
		
		/// <summary>
		/// Object the attributes belong to.
		/// </summary>
		public aqdjtp mObject;
		
		/// <summary>
		/// Per-object value cache filled by GetAttrValues and read first by GetAttrValue. Null
		/// means not loaded; every write path sets it back to null so that the next read goes to
		/// the store again.
		/// </summary>
		private AttrValue [] mAttrValues;
		
		/// <summary>
		/// Creates the attribute management for an object.
		/// </summary>
		/// <param name="pObject">
		/// Object the attributes belong to.
		/// </param>
		public CAnnAttrMgrImpl (aqdjtp pObject)
		{
			mObject = pObject;
		}
		
		/// <summary>
		/// Sets all attribute attributes to uninitialized values
		/// </summary>
		public void InitAttrValues ()
		{
			// Drops the cache, so the next GetAttrValue or GetAttrValues call reads from the store
			// instead of returning values held from an earlier load.
			mAttrValues	= null;
		}
		
		
		// ***************************************** ATTRIBUTE ACCESS *******************************************
		internal void GetAttrBulk (AttrValue [] uValues) 
		{
			// Fills the matching entries of uValues from the object's packed bulk blob. When no
			// blob exists, uValues keeps its values unchanged, so callers must preset defaults and
			// IsValueAssigned = false.
			byte[] lBytes;
			mObject.nksgpc.yempfr.AnnotationGetAttrBulk (mObject.Id, out lBytes);
			if (MLogger.IsDebugEnabled) {
				// The blob is logged as UTF-8 text only when debug logging is on, so the decoding
				// cost is paid only then. A missing blob logs as "[]".
				string mText = "[" + (lBytes != null ? System.Text.Encoding.UTF8.GetString (lBytes) : "") + "]";
				MLogger.Debug ("Reading bulk attributes:\n" + mText);
			}
			if (lBytes != null) {
				CAttrBulkReader.ReadAttributesFromBytes(lBytes, uValues);
			}	
		}	
		
		
		/// <summary>
		/// Retrieves the actual value of an attribute.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <returns>
		/// Actual value of the attribute.
		/// </returns>
		public object GetAttrValue (IAttrDef pAttrDef)
		{
			bool lIsAssigned;
			
			return GetAttrValue (pAttrDef, out lIsAssigned);
		}
		
		/// <summary>
		/// Retrieves the actual value of an attribute.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <returns>
		/// Actual value of the attribute.
		/// </returns>
		public object GetAttrValue (string declaringTypeName, string attrDefName)
		{
			bool lIsAssigned;
			
			return GetAttrValue (declaringTypeName, attrDefName, out lIsAssigned);
		}
		
		/// <summary>
		/// Retrieves the actual value of an attribute.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="isAssigned">True if value is assigned, false if not.</param>
		/// <returns>
		/// Actual value of the attribute.
		/// </returns>
		public object GetAttrValue (string declaringTypeName, string attrDefName, out bool isAssigned)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return GetAttrValue (lAttrDef, out isAssigned);
		}
		
		/// <summary>
		/// Retrieves the actual value of an attribute.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="isAssigned">True if value is assigned, false if not.</param>
		/// <returns>
		/// Actual value of the attribute.
		/// </returns>
		public object GetAttrValue (IAttrDef pAttrDef, out bool isAssigned)
		{	
			// parameter check
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			// Runs before the storage-type test, so a definition that does not belong to this
			// repository is rejected before anything else is looked at.
			mObject.nksgpc.yempfs.CheckMatchingRepository(pAttrDef);
			
			// Table attributes are not handled here. Asking
			// for one raises an exception instead of returning a default.
			if (pAttrDef.StorageType == AttrStorageType.Table) {
				ThrowUtil.TAttributeNotAnnotated (null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name);
			}
			
			isAssigned = false;
			
			// The cache wins over the store. An attribute that is missing from the cache, for
			// example a Stored one skipped by GetAttrValues, comes back as its type default with
			// isAssigned still false.
			if (mAttrValues != null) {
				object lAttrValue	= null;
				int lIndex			= Array.FindIndex (mAttrValues, x => x.AttrDef == pAttrDef);
				if (lIndex >= 0) {
					isAssigned 	= mAttrValues [lIndex].IsValueAssigned;
					lAttrValue	= mAttrValues [lIndex].Value;
				}
				else {
					lAttrValue	= ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);
				}
					
				return lAttrValue;
			}

			// Volatile objects are read through the adapter and always count as assigned, because
			// the adapter gives no assigned flag.
			if (mObject.nksgpc.yempfp == ObjectStorageType.Volatile) {
				isAssigned	= true;
				return mObject.nksgpc.yempfs.SqlBridge.GetAttributeValue (mObject.nksgpc.yempfs, mObject, pAttrDef);
			}
						
			// Store calls can throw DatabaseImplException. The catch blocks below turn it, and any
			// other non-runtime exception, into the module's own exception types.
			try { 	// ADO.Net exception barrier required!
				AttrValueType lType	= pAttrDef.AttrType.ValueType;
	
				bool lAssigned		= false;
				object lAttrValue	= null;
        
        // A bulk attribute is decoded from the shared blob through a one-element array. If there
        // is no blob, the flag stays false and the type default is returned.
        if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk) {
          byte[] lBytes;
          mObject.nksgpc.yempfr.AnnotationGetAttrBulk (mObject.Id, out lBytes);
          if (MLogger.IsDebugEnabled) {
            string mText = "[" + (lBytes != null ? System.Text.Encoding.UTF8.GetString (lBytes) : "") + "]";
            MLogger.Debug ("Reading bulk attributes:\n" + mText);
          }
          if (lBytes != null) {
            // Value is null and IsValueAssigned is false beforehand, so an attribute absent from
            // the blob reads as unassigned.
            AttrValue [] lValues = new AttrValue [] {new AttrValue () {AttrDef = pAttrDef, IsValueAssigned = false, Value = null}};
            CAttrBulkReader.ReadAttributesFromBytes(lBytes,lValues);
            lAssigned   = lValues [0].IsValueAssigned;
            lAttrValue  = lValues [0].Value;
          }  
        }
        else {
				  mObject.nksgpc.yempfr.AnnotationGetAttrValue (mObject.Id, pAttrDef.Id, lType, out lAttrValue, out lAssigned);
        }
	
				object lParamValue	= null;
				if (lAssigned == true) {
					lParamValue	= lAttrValue;
					isAssigned	= true;
				} else {
					// An unassigned value is replaced by the type default, so callers never see
					// the raw store null; they check isAssigned to tell the two apart.
					lParamValue = ImplUtil.GetDefaultValue (lType);				   
				}
	
				return lParamValue;
				
			} catch (IceNetRuntimeException) {
				// Runtime exceptions are already in the module's form and pass through unchanged,
				// so the general catch below does not wrap them a second time.
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				// A failed procedure call is mapped to a command-failure error for this object.
				// Other error codes fall through to the generic handler.
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				CCheckUtil.HandleError (lDatabaseImplException);
		
				// Rethrows in case neither handler threw, so a database error is never swallowed
				// and the method never falls through without a return value.
				throw;
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}
  
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out object value)
		{
			bool lIsAssigned;
			
			value = GetAttrValue (pAttrDef, out lIsAssigned);	
			return lIsAssigned;
		}
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out string value)
		{
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			// CText is accepted next to CString, because both are held as string values.
			if (pAttrDef.AttrType.ValueType != AttrValueType.String && pAttrDef.AttrType.ValueType != AttrValueType.Enum) {
				ThrowUtil.TAttrValueTypeIncompatible (
					null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (string));
			}	
			
			bool lIsAssigned;
			object lAttrValue	 	= GetAttrValue (pAttrDef, out lIsAssigned);
			if (lIsAssigned) {
				// An assigned value of the wrong CLR type means the stored data disagrees with the
				// definition. This is reported as an internal error, not a type error from the
				// caller.
				if (!(lAttrValue is string))
					ThrowUtil.TImplError (null, string.Format (
						"CAnnAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={0},{1}].", 
						pAttrDef.ObjType.Name, pAttrDef.Name));
				
				value = (string) lAttrValue;
			}
			else {
				// For an unassigned value the out parameter gets the type default, cast to string.
				value = (string) ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);				
			}		
			
			return lIsAssigned;	
		}	
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out bool value)
		{	
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			if (pAttrDef.AttrType.ValueType != AttrValueType.Bool) {
				ThrowUtil.TAttrValueTypeIncompatible (
					null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (bool));
			}	
			
			bool lIsAssigned;
			object lAttrValue 	= GetAttrValue (pAttrDef, out lIsAssigned);
			if (lIsAssigned) {
				if (!(lAttrValue is bool))
					ThrowUtil.TImplError (null, string.Format (
						"CAnnAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={0},{1}].", 
						pAttrDef.ObjType.Name, pAttrDef.Name));
				
				value = (bool) lAttrValue;
			}
			else {
				// The unboxing cast relies on GetDefaultValue returning a boxed bool for CBoolean,
				// or it throws InvalidCastException. The same holds for the long, double and
				// DateTime overloads.
				value = (bool) ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);
			}								
			
			return lIsAssigned;	
		}	
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out long value)
		{	
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			if (pAttrDef.AttrType.ValueType != AttrValueType.Integer) {
				ThrowUtil.TAttrValueTypeIncompatible (
					null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (long));
			}	
			
			bool lIsAssigned;
			object lAttrValue 	= GetAttrValue (pAttrDef, out lIsAssigned);
			if (lIsAssigned) {
				if (!(lAttrValue is long))
					ThrowUtil.TImplError (null, string.Format (
						"CAnnAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={0},{1}].", 
						pAttrDef.ObjType.Name, pAttrDef.Name));
				
				value = (long) lAttrValue;
			}
			else {
				value = (long) ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);
			}								
			
			return lIsAssigned;	
		}	
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out double value)
		{	
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			if (pAttrDef.AttrType.ValueType != AttrValueType.Real) {
				ThrowUtil.TAttrValueTypeIncompatible (
					null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (double));
			}	
			
			bool lIsAssigned;
			object lAttrValue 	= GetAttrValue (pAttrDef, out lIsAssigned);
			if (lIsAssigned) {
				if (!(lAttrValue is double))
					ThrowUtil.TImplError (null, string.Format (
						"CAnnAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={0},{1}].", 
						pAttrDef.ObjType.Name, pAttrDef.Name));
				
				value = (double) lAttrValue;
			}
			else {
				value = (double) ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);
			}								
			
			return lIsAssigned;	
		}	
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of attribute of the object.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (IAttrDef pAttrDef, out DateTime value)
		{	
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);
			
			if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime) {
				ThrowUtil.TAttrValueTypeIncompatible (
					null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (DateTime));
			}	
			
			bool lIsAssigned;
			object lAttrValue 	= GetAttrValue (pAttrDef, out lIsAssigned);
			if (lIsAssigned) {
				if (!(lAttrValue is DateTime))
					ThrowUtil.TImplError (null, string.Format (
						"CAnnAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={0},{1}].", 
						pAttrDef.ObjType.Name, pAttrDef.Name));
				
				value = (DateTime) lAttrValue;
			}
			else {
				value = (DateTime) ImplUtil.GetDefaultValue (pAttrDef.AttrType.ValueType);
			}								
			
			return lIsAssigned;	
		}

		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out object value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out string value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out bool value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out long value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out double value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}		
		
		/// <summary>
		/// Determines whether the specified attribute attribute contains a value.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="value">
		/// Actual value of the attribute.
		/// </param>
		/// <returns>
		/// True if value is assigned, false if not.
		/// </returns>
		public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out DateTime value)
		{
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			return TryGetAttrValue (lAttrDef, out value);
		}
		
		
		// ********************************* ___ Attribute Setter ____ *******************************
		/// <summary>
		/// Sets the value respectively for an attribute.
		/// </summary>
		/// <param name="pAttrDef">
		/// Definition of the attribute to set the value for.
		/// </param>
		/// <param name="attrValue">
		/// Value of the attribute. If attrValue is null, the attribute is removed from the object.
		/// </param>
		public void SetAttrValue (IAttrDef pAttrDef, object attrValue)
		{
			// parameter check
			CCheckUtil.CheckNotNull ("pAttrDef", pAttrDef);

      // Unlike GetAttrValue, the Stored check below runs inside the try block, but the runtime
      // exception it raises is rethrown unchanged.
      mObject.nksgpc.yempfs.CheckMatchingRepository(pAttrDef);
      
			try { // ADO.Net exception barrier required!
				if (pAttrDef.StorageType == AttrStorageType.Table) {
					ThrowUtil.TAttributeNotAnnotated (null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name);
				}
			
				AttrValue [] lValues		 		= null;
				int lIndex							= -1;
        
        // The bulk blob holds every bulk attribute of the object type. To change one value, all of
        // them are loaded, one is replaced, and the whole blob is written back.
        if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk) {
          // Includes inherited definitions (GetAttrDefs(true)), so attributes declared on base
          // types keep their values in the rewritten blob.
          lValues = mObject.ObjType.GetAttrDefs (true).Where (x => x.StorageType == AttrStorageType.Bulk || x.ObjType.IsBulk).Select (x => new AttrValue () {AttrDef = x, IsValueAssigned = false,Value = null}).ToArray ();
          GetAttrBulk (lValues);
          // lIndex is used below without a check for -1. Later steps assume pAttrDef is one of
          // this type's bulk definitions.
          lIndex = Array.FindIndex (lValues, x => x.AttrDef == pAttrDef);
        }  
        
				object lOldValue 					= null;
				bool lIsOldValueAssigned 	= false;
				// Old values are only fetched when update handlers are registered, which saves a
				// store read on the common path.
				List<IObjectEventUpdateImpl> lEventUpdateHandlers = mObject.vpclpd<IObjectEventUpdateImpl> ();
				
				if (lEventUpdateHandlers != null && 
						lEventUpdateHandlers.Count > 0) {
	        if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk) {
				    lIsOldValueAssigned   = lValues [lIndex].IsValueAssigned;
				    lOldValue             = lValues [lIndex].Value;
				  } else {  
						// Runs before the write and before the cache reset, so the old value may
						// come from mAttrValues.
						lOldValue	= GetAttrValue (pAttrDef, out lIsOldValueAssigned);
					}	
				}
				
				// Null means "remove", so only non-null values are type-checked.
				if (attrValue != null) {
					CheckAttrValueType (pAttrDef, attrValue);
				}
        
        if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk) {
          if (attrValue != null) {
            lValues [lIndex].IsValueAssigned  = true;
            lValues [lIndex].Value            = attrValue;
          }
          else {   
            // Removing a value only clears the flag. The old Value stays in the array, and the
            // serializer is trusted to skip unassigned entries.
            lValues [lIndex].IsValueAssigned = false;
          }  
          // When no bulk attribute is left assigned, the blob is deleted instead of writing an
          // empty one.
          if (lValues.Any (x => x.IsValueAssigned == true)) {
            byte[] lBytes = CAttrBulkWriter.WriteAttributesToBytes(lValues);
            if (MLogger.IsDebugEnabled) {
              string mText = "[" + System.Text.Encoding.UTF8.GetString (lBytes) + "]";
              MLogger.Debug ("Writing bulk attributes:\n" + mText);
            }
            mObject.nksgpc.yempfr.AnnotationSetAttrBulk (mObject.Id,lBytes);
          }
          else {
            mObject.nksgpc.yempfr.AnnotationRemoveAttrBulk (mObject.Id);              
          }  
        }
        else {
          AttrValueRecord[] lAttrValueRecords 		= new AttrValueRecord [1];
          lAttrValueRecords[0].ObjId							  = mObject.Id;
          lAttrValueRecords[0].AttrDefId				  = pAttrDef.Id;
          lAttrValueRecords[0].ValueType				  = pAttrDef.AttrType.ValueType;
          // A null AttrValue becomes a removal record: the same record shape serves both the set
          // call and the remove call below.
          lAttrValueRecords[0].AttrValue				  = attrValue;
        
          if (attrValue != null) {
            mObject.nksgpc.yempfr.AnnotationSetAttrValues (mObject.Id, lAttrValueRecords);
          } else {
            mObject.nksgpc.yempfr.AnnotationRemoveAttrValues (mObject.Id, lAttrValueRecords);
          }
        }
        
        // Cleared after every write so that later reads do not return values from before this
        // change.
        mAttrValues 									      = null;
        
        mObject.Touch ();
  
        if (lEventUpdateHandlers != null && 
            lEventUpdateHandlers.Count > 0) {
          foreach (IObjectEventUpdateImpl lHandler in lEventUpdateHandlers) {
            // Handlers are called after the store write and after the cache reset. Each one gets a
            // single-element update holding old and new values and assigned flags.
            lHandler.AfterAttrValueUpdate (
              new AttrValueUpdate [] {
                new AttrValueUpdate (
                  pAttrDef,
                  lOldValue,
                  attrValue,
                  lIsOldValueAssigned,
                  (attrValue != null)
                )
              }
            );
          }
        }
        
        // Audit entry naming the updating user. It is written only when the whole set succeeded,
        // because any exception above skips it.
        MLogger.InfoFormat (
          "DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: attribute [Name={3},{4}] set by user [Name={5}].",
          mObject.Id,
          mObject.Name,
          mObject.ObjType.Name,
          pAttrDef.ObjType.Name,
          pAttrDef.Name,
          mObject.nksgpc.yempfs.UpdateContext.UserName);
			} catch (IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				// InternalErrorValues[0] is expected to carry the storage path missing for this
				// error code.
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException,
					DatabaseImplErrorCode.FileContentIdBlobNotFound,
					() => ThrowUtil.TAttrStoragePathNotExists (lDatabaseImplException, lDatabaseImplException.InternalErrorValues [0]));
		
				// No rethrow follows, unlike the getters. If HandleError returns, the database
				// error ends here and the method returns normally.
				CCheckUtil.HandleError (lDatabaseImplException);
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}	
		
		/// <summary>
		/// Sets the value respectively for an attribute.
		/// </summary>
		/// <param name="declaringTypeName">
		/// Type name of the class defining the attribute.
		/// </param>
		/// <param name="attrDefName">
		/// Name of the attribute.
		/// </param>
		/// <param name="attrValue">
		/// Value of the attribute. If attrValue is null, the attribute is removed from the object.
		/// </param>
		public void SetAttrValue (string declaringTypeName, string attrDefName, object attrValue)
		{
			
			CCheckUtil.CheckNotEmpty ("declaringTypeName", declaringTypeName, true);			
			CCheckUtil.CheckNotEmpty ("attrDefName", attrDefName, true);
			
			IAttrDef lAttrDef = mObject.nksgpc.yempfs.GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);

			SetAttrValue (lAttrDef, attrValue);
		}
		
		
		// ************************ ___ Attribute Table Handling ____ *******************************
		/// <summary>
		/// Retrieves all attribute attributes of this object.
		/// </summary>
		/// <returns>
		/// Array of attribute identities and attribute attributes.
		/// </returns>
		public AttrValue [] GetAttrValues ()
		{
			if (mAttrValues != null) {
				// The array is cloned so callers cannot swap entries in the cache. AttrValue is
				// assigned field by field elsewhere, so if it is a struct the elements are copies;
				// its Value objects are shared.
				return (AttrValue []) mAttrValues.Clone ();
			}
			
			if (mObject.nksgpc.yempfp == ObjectStorageType.Volatile) {
				// Volatile values are cached like stored ones, and later calls reuse them until
				// InitAttrValues or a write clears the cache.
				mAttrValues = mObject.nksgpc.yempfs.SqlBridge.GetAttributeValues (mObject.nksgpc.yempfs, mObject);
				return (AttrValue []) mAttrValues.Clone ();
			}
			
			try { // ADO.Net exception barrier required!
				IAttrDef [] lAttrDefs		= mObject.nksgpc.GetAttrDefs (true);
				bool lBulkHandling		= false;
				// The store is only queried when the type defines attributes, so types without
				// attributes need no round trip.
				bool lHasAttrDefs		= lAttrDefs.Length > 0;
				AttrValueRecord [] lAttrValueRecords;
				
				if (lHasAttrDefs) {
					mObject.nksgpc.yempfr.AnnotationGetAttrValues (mObject.Id, out lAttrValueRecords);
				} else {
					lAttrValueRecords = new AttrValueRecord [0];
				}
				
				List<AttrValue> lValues = new List<AttrValue> (lAttrDefs.Length);
				foreach (IAttrDef lAttrDef in lAttrDefs) {
					AttrValueType lType	= lAttrDef.AttrType.ValueType;
					AttrValue lValue		= new AttrValue ();
					lValue.AttrDef			= lAttrDef;
					lValue.Value				= ImplUtil.GetDefaultValue (lType);
					lValue.IsValueAssigned	= false;
					
					// Stored attributes are left out of the result entirely, not listed as
					// unassigned. Index positions therefore do not match those of GetAttrDefs.
					if (lAttrDef.StorageType == AttrStorageType.Table) {
						continue;
					}
					
					if (lAttrDef.ObjType.IsBulk || lAttrDef.StorageType == AttrStorageType.Bulk) {
						lBulkHandling = true;
						// Bulk entries are added here with their defaults and filled from the blob
						// only after the whole list is built.
						lValues.Add (lValue);
					} else {
						// Every record is scanned for each definition. If one definition has
						// several records, the last one wins.
						foreach (AttrValueRecord lRecord in lAttrValueRecords) {
							if (lRecord.AttrDefId == lAttrDef.Id) {
								// For types that are not extended, booleans come back from the
								// store as a long 0 or 1 and are turned into bool here. Example:
								// 1L becomes true and 0L becomes false.
								if (lType == AttrValueType.Bool && !mObject.nksgpc.yempfs.IsExtended (lAttrDef.ObjType)) {
									lValue.Value = (long) lRecord.AttrValue != 0L;
								} else {
									lValue.Value = lRecord.AttrValue;
								}
								lValue.IsValueAssigned = true;
							}
						}
						lValues.Add (lValue);
					}
				}
				
				// The cache is set before the bulk fill, so GetAttrBulk writes straight into the
				// cached array.
				mAttrValues = lValues.ToArray ();
				
				if (lBulkHandling) {
					GetAttrBulk (mAttrValues);
				}
				
				return (AttrValue []) mAttrValues.Clone ();
			} catch (IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				CCheckUtil.HandleError (lDatabaseImplException);
		
				throw;
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}
		
		/// <summary>
		/// Drops the cached values, so that the next read goes to the store (the object was reloaded).
		/// </summary>
		public void Invalidate ()
		{
			InitAttrValues ();
		}

		public List<AttrValue []> GetTableAttrValues ()
		{
			return GetAttrValueTable ();
		}

		public AttrValue [] GetTableAttrRowValues ()
		{
			return GetAttrValueTableDefs ();
		}

		public void SetTableAttrValues (List<AttrValue []> ltValues)
		{
			SetAttrValues (ltValues);
		}

		/// <summary>
		/// Retrieves the attribute values describing a row of the attribute table.
		/// </summary>
		/// <returns>
		/// Array of attribute identities and attribute attributes.
		/// </returns>
		public AttrValue [] GetAttrValueTableDefs ()
		{
			// Returns one row's column definitions taken from the object type, with no store
			// access and no caching.
			return CAttrTableReader.BuildPreallocatedValues(mObject.nksgpc);
		}
	
		/// <summary>
		/// Sets the specified attribute attributes of a object.
		/// </summary>
		/// <param name="aValues">
		/// Array of attribute identities and new attribute attributes.
		/// </param>
		public void SetAttrValues (AttrValue [] aValues)
		{
			CCheckUtil.CheckNotNull ("aValues", aValues);
			
			// Validation of all input runs before any write. A null definition, or an assigned
			// entry with a null value, stops the whole call with nothing changed.
			Array.ForEach (aValues, delegate (AttrValue elem) { 
				CCheckUtil.CheckNotNull ("aValues[i].AttrDef", elem.AttrDef);
				if (elem.IsValueAssigned)
					CCheckUtil.CheckNotNull ("aValues[i].Value", elem.Value);
				mObject.nksgpc.yempfs.CheckMatchingRepository(elem.AttrDef);
			});
			
			try { // ADO.Net exception barrier required!
				AttrValue [] lOldValues = null;
				List<IObjectEventUpdateImpl> lEventUpdateHandlers = mObject.vpclpd<IObjectEventUpdateImpl> ();
				
				if (lEventUpdateHandlers != null &&
						lEventUpdateHandlers.Count > 0) {
					// The full old state is captured before any write, so that handlers can be
					// given both old and new values.
					lOldValues = GetAttrValues ();
				}

				IAttrDef[] lAttrDefs        = mObject.ObjType.GetAttrDefs(true);
				 
        Boolean lBulkHandling = false;
        List<AttrValueRecord> lStoredSetList    = new List<AttrValueRecord> ();
        List<AttrValueRecord> lStoredRemoveList = new List<AttrValueRecord> ();
        List<UsefulPair<IAttrDef,AttrValueRecord>> lExtSetList    = new List<UsefulPair<IAttrDef,AttrValueRecord>> ();  
        List<UsefulPair<IAttrDef,AttrValueRecord>> lExtRemoveList = new List<UsefulPair<IAttrDef,AttrValueRecord>> ();  
				foreach (AttrValue lAttrValue in aValues) {		
					// Each definition must belong to this object's type, including inherited ones.
					// Otherwise the call fails before any store write.
					if (Array.IndexOf (lAttrDefs, lAttrValue.AttrDef) < 0) {
						ThrowUtil.TAttrNotAssociated (null, mObject.Id, mObject.ObjType.Name, lAttrValue.AttrDef.ObjType.Name, lAttrValue.AttrDef.Name);
					}
						
					if (lAttrValue.IsValueAssigned) {
						CheckAttrValueType (lAttrValue.AttrDef, lAttrValue.Value);
					}

					if (lAttrValue.AttrDef.StorageType == AttrStorageType.Table) {
						ThrowUtil.TAttributeNotAnnotated (null, mObject.Id, lAttrValue.AttrDef.ObjType.Name, lAttrValue.AttrDef.Name);
					} else if (lAttrValue.AttrDef.ObjType.IsBulk || lAttrValue.AttrDef.StorageType == AttrStorageType.Bulk) {
            lBulkHandling = true;
          } else if (lAttrValue.AttrDef.StorageType == AttrStorageType.Standard) {  
            AttrValueRecord lAttrValueRecord     = new AttrValueRecord ();
					  lAttrValueRecord.ObjId				  = mObject.Id;
					  lAttrValueRecord.AttrDefId				= lAttrValue.AttrDef.Id;
					  lAttrValueRecord.ValueType				= lAttrValue.AttrDef.AttrType.ValueType;
					  lAttrValueRecord.AttrValue				= lAttrValue.Value;
  					
					  if (lAttrValue.IsValueAssigned) {
              if (mObject.nksgpc.yempfs.IsExtended (lAttrValue.AttrDef.ObjType)) {
					      lExtSetList.Add (new UsefulPair<IAttrDef, AttrValueRecord> (lAttrValue.AttrDef,lAttrValueRecord));
              } else {  
					      lStoredSetList.Add (lAttrValueRecord);
              }  
					  } else {
              if (mObject.nksgpc.yempfs.IsExtended (lAttrValue.AttrDef.ObjType)) {
					      lExtRemoveList.Add (new UsefulPair<IAttrDef, AttrValueRecord> (lAttrValue.AttrDef,lAttrValueRecord));
              } else {  
					      lStoredRemoveList.Add (lAttrValueRecord);
              }
					  }
					}
					else {
            ThrowUtil.TImplError (null, "CStdAttrMgrIml.SetAttrValues(): invalid storage type.");
          }
				}
				
				// The plain sets and removes are written before the bulk blob. If the bulk write
				// fails, these changes are already in the store.
				if (lStoredSetList.Count > 0) {
					AttrValueRecord[] lAttrValueRecord = lStoredSetList.ToArray ();
					mObject.nksgpc.yempfr.AnnotationSetAttrValues (mObject.Id, lAttrValueRecord);
				}
				if (lStoredRemoveList.Count > 0) {
					AttrValueRecord[] lAttrValueRecord = lStoredRemoveList.ToArray ();
					mObject.nksgpc.yempfr.AnnotationRemoveAttrValues (mObject.Id, lAttrValueRecord);
				}
				if (lBulkHandling) {
          // The cache is cleared so that GetAttrValues reloads from the store, and sees the plain
          // values just written, before the new bulk values are merged in.
          mAttrValues = null;
          AttrValue [] lValues =   GetAttrValues ();                
          // Lookup by definition Id, so that aValues entries can be merged in without scanning the
          // list each time. Entries with no match, such as Stored ones, are skipped.
          Dictionary<string,int> lIndexByAttrDefId = new Dictionary<string,int> (lValues.Length);
          for (int lIndex=0; lIndex<lValues.Length; lIndex++) {
            lIndexByAttrDefId [lValues [lIndex].AttrDef.Id] = lIndex;
          }
          for (int i=0; i<aValues.Length; i++) {
            int lIndex = -1;
            if (lIndexByAttrDefId.TryGetValue (aValues [i].AttrDef.Id,out lIndex)) {
              lValues [lIndex].Value = aValues [i].Value;
              lValues [lIndex].IsValueAssigned = aValues [i].IsValueAssigned;
            }  
          }  
          // Only assigned bulk attributes count here. An assigned plain annotation value in the
          // merged array does not keep the blob alive.
          if (lValues.Any (x => x.IsValueAssigned && (x.AttrDef.ObjType.IsBulk || x.AttrDef.StorageType == AttrStorageType.Bulk))) {  
            byte[] lBytes = CAttrBulkWriter.WriteAttributesToBytes(lValues);
            if (MLogger.IsDebugEnabled) {
              string mText = "[" + System.Text.Encoding.UTF8.GetString (lBytes) + "]";
              MLogger.Debug ("Writing bulk attributes:\n" + mText);
            }
            mObject.nksgpc.yempfr.AnnotationSetAttrBulk (mObject.Id,lBytes);
          }  
          else {
            mObject.nksgpc.yempfr.AnnotationRemoveAttrBulk (mObject.Id);              
          }  
        }
				
        mAttrValues 									      = null;
        
        mObject.Touch ();
  
        if (lEventUpdateHandlers != null && 
            lEventUpdateHandlers.Count > 0) {
          AttrValueUpdate[] lValueUpdates  = new AttrValueUpdate[aValues.Length];
          // The map is case-insensitive by definition Id. An aValues entry whose Id is missing
          // from lOldValues, such as one for a Stored attribute, would make the cast of a null key
          // lookup fail.
          IDictionary       lOldValuesIndexMap = new HybridDictionary (lOldValues.Length, true);
          for (int i=0; i<lOldValues.Length; i++) {
            lOldValuesIndexMap [lOldValues [i].AttrDef.Id] = i;  
          }
          for (int i=0; i<aValues.Length; i++) {
            lValueUpdates [i]  = new AttrValueUpdate(
              aValues [i].AttrDef,
              lOldValues [(int) lOldValuesIndexMap [aValues [i].AttrDef.Id]].Value,
              aValues [i].Value,
              lOldValues [(int) lOldValuesIndexMap [aValues [i].AttrDef.Id]].IsValueAssigned,
              aValues [i].IsValueAssigned
              );
          } 
          foreach (IObjectEventUpdateImpl lHandler in lEventUpdateHandlers) {
            lHandler.AfterAttrValueUpdate (lValueUpdates);
          }
        }
        
        MLogger.InfoFormat (
          "DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: {3} attribute(s) set by user [Name={4}].",
          mObject.Id,
          mObject.Name,
          mObject.ObjType.Name,
          aValues.Length,
          mObject.nksgpc.yempfs.UpdateContext.UserName);
		    
			} catch (IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException,
					DatabaseImplErrorCode.FileContentIdBlobNotFound,
					() => ThrowUtil.TAttrStoragePathNotExists (lDatabaseImplException, lDatabaseImplException.InternalErrorValues [0]));
		
				CCheckUtil.HandleError (lDatabaseImplException);
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}	
		
		/// <summary>
		/// Sets the specified attribute attributes of a object.
		/// </summary>
		/// <param name="ltValues">
		/// Array of attribute identities and new attribute attributes.
		/// </param>
		public void SetAttrValues (List<AttrValue []> ltValues)
		{
			CCheckUtil.CheckNotNull ("ltValues", ltValues);
			
			// Unlike SetAttrValues(AttrValue[]), there is no null check on each AttrDef and no
			// Stored or membership check. Only validity and type are checked.
			foreach (AttrValue [] lAttrValues in ltValues) {
				CCheckUtil.CheckNotNull ("ltValues[i]", lAttrValues);
				foreach (AttrValue lAttrValue in lAttrValues) {
					mObject.nksgpc.yempfs.CheckMatchingRepository(lAttrValue.AttrDef);
					if (lAttrValue.IsValueAssigned) {
						CheckAttrValueType (lAttrValue.AttrDef, lAttrValue.Value);
					}
				}
			}
			
			try { // ADO.Net exception barrier required!
				// The whole table is written as one blob, replacing the previous table. An empty
				// list is serialized as well and does not delete the table.
				byte[] lBytes = CAttrTableWriter.WriteAttributesToBytes(mObject.nksgpc, mObject.Id, ltValues);
				if (MLogger.IsDebugEnabled) {
					string mText = "[" + System.Text.Encoding.UTF8.GetString (lBytes) + "]";
					MLogger.Debug ("Writing table attributes:\n" + mText);
				}
				// This path neither clears mAttrValues nor calls Touch or the update handlers.
				// Only the audit entry follows.
				mObject.nksgpc.yempfr.AnnotationSetAttrTable (mObject.Id, lBytes);
				
				MLogger.InfoFormat (
					"DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: table attributes set by user [Name={3}].",
					mObject.Id,
					mObject.Name,
					mObject.ObjType.Name,
					mObject.nksgpc.yempfs.UpdateContext.UserName);
			} catch (IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				CCheckUtil.HandleError (lDatabaseImplException);
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}
		
		/// <summary>
		/// Retrieves all attribute attributes of this object.
		/// </summary>
		/// <returns>
		/// Array of attribute identities and attribute attributes.
		/// </returns>
		public List<AttrValue []> GetAttrValueTable ()
		{			
			if (mObject.nksgpc.yempfp == ObjectStorageType.Volatile) {
				// Volatile objects have no table storage, so they always return an empty list,
				// never null.
				return new List<AttrValue []> ();
			}
			
			try { // ADO.Net exception barrier required!
				List<AttrValue []> lResult = null;
				byte[] lBytes;
				mObject.nksgpc.yempfr.AnnotationGetAttrTable (mObject.Id, out lBytes);
				if (MLogger.IsDebugEnabled) {
					string mText = "[" + (lBytes != null ? System.Text.Encoding.UTF8.GetString (lBytes) : "") + "]";
					MLogger.Debug ("Reading table attributes:\n" + mText);
				}
				if (lBytes != null) {
					lResult = CAttrTableReader.ReadAttributesFromBytes(mObject.nksgpc,lBytes);
				} else {
					// An object that has never had a table returns an empty list, so callers need
					// no null check.
					lResult = new List<AttrValue []> ();
				}
				return lResult;						
			} catch (IceNetRuntimeException) {
				throw;
			} catch (DatabaseImplException lException) {
				DatabaseImplException lDatabaseImplException = lException;
				
				CCheckUtil.HandleErrorCode (
					lDatabaseImplException, 
					DatabaseImplErrorCode.ObjectIdNotFound, 
					() => ThrowUtil.TExecCommandFailed (lDatabaseImplException, mObject.Id));
				
				CCheckUtil.HandleError (lDatabaseImplException);
		
				throw;
			} catch (Exception lException) {
				throw ThrowUtil.TIceNetSys (lException);	
			}
		}
		
		
		
		// **************************************** ___ *******************************************
		/// <summary>
		/// Checks the type of the attribute value.
		/// </summary>
		/// <param name="pAttrDef">
		/// Attribute Def.
		/// </param>
		/// <param name="attrValue">
		/// Attribute Value.
		/// </param>
		protected void CheckAttrValueType (IAttrDef pAttrDef, object attrValue)
		{
			AttrValueType lType = pAttrDef.AttrType.ValueType;
			
			if (lType == AttrValueType.String || lType == AttrValueType.Enum) {
				if (!(attrValue is string)) {
					ThrowUtil.TAttrValueTypeIncompatible (
						null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, lType, attrValue.GetType ());
				}
				
				if (pAttrDef.StorageType == AttrStorageType.Standard && !pAttrDef.ObjType.IsBulk)  {
					// The length limit applies only to non-bulk annotation strings, which are
					// stored in a database column of limited width. Bulk strings are packed into
					// the blob and are not capped here.
					CCheckUtil.CheckMaxStringLength ("attrValue", (string) attrValue, ImplUtil.MaxStringLength);
				}
				
				// The minimum-length check applies to every string, bulk or not.
				CCheckUtil.CheckMinStringLength ("attrValue", (string) attrValue);
				
				// Strings return early. All other types fall through to the end of the if chain.
				return;
			}
			else if (lType == AttrValueType.Bool) {	
				if (!(attrValue is bool)) {
					ThrowUtil.TAttrValueTypeIncompatible (
						null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, lType, attrValue.GetType ());
				}
			}
			else if (lType == AttrValueType.Integer) {	
				if (!(attrValue is long)) {
					ThrowUtil.TAttrValueTypeIncompatible (
						null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, lType, attrValue.GetType ());
				}
			}
			else if (lType == AttrValueType.Real) {		
				if (!(attrValue is double)) {
					ThrowUtil.TAttrValueTypeIncompatible (
						null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, lType, attrValue.GetType ());
				}
			
				double lValue = (double) attrValue;
				
				// NaN and both infinities are rejected, because they have no range-checked
				// representation in the store.
				if (Double.IsNaN (lValue) ||
						Double.IsNegativeInfinity (lValue) ||
						Double.IsPositiveInfinity (lValue)) {
					
					ThrowUtil.TAttrValueOutOfRange (null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name);			    	
			  }
			}
			else if (lType == AttrValueType.DateTime) {		
				if (!(attrValue is DateTime)) {
					ThrowUtil.TAttrValueTypeIncompatible (
						null, mObject.Id, pAttrDef.ObjType.Name, pAttrDef.Name, lType, attrValue.GetType ());
				}
			}
			else {
				// A value type with no branch here is an internal error. This branch uses throw
				// with a new exception, where the others call a Throw helper.
				throw ThrowUtil.NewImplError (null, "CAnnAttrMgrImpl.CheckAttrValueType: invalid value type");
			}
		}
	}
}
