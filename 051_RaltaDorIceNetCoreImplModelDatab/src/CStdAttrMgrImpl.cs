using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Utils;


#region Namespace RaltaDor.IceNet.CoreImpl.Model.Database

/// <summary>
/// Namespace <c>RaltaDor.IceNet.CoreImpl.Model.Database</c>.
/// 
/// </summary>
#endregion
namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
   #region SDoc
   /// <summary>
   /// Klasse <c>CStdAttrMgrImpl</c>: class that holds all methods and data related to the attribute management of object
   /// implementations.
   /// <para>
   /// </para>
   /// </summary>
   #endregion
   #region Logging
   #pragma warning disable RCS1135
   #endregion
   public class CStdAttrMgrImpl
   {
      /// <summary>
      /// The object whose attributes are managed.
      /// </summary>
      public aqdjtp oTarget;

      /// <summary>
      /// Cached attribute values.
      /// </summary>
      private AttrValue[] m_AttrValues;

      /// <summary>
      /// Constructor.
      /// </summary>
      /// <param name="pObject">The object</param>
      public CStdAttrMgrImpl (aqdjtp pObject)
      {
         // The manager keeps no copy of the object's state beyond this reference and the value
         // cache, which stays null until GetAttrValues fills it.
         oTarget = pObject;
      }

      /// <summary>
      /// Called by the destructor to delete all allocated resources.
      /// <para>
      /// </para>
      /// </summary>
      public void Dispose ()
      {
         // Only the cache is dropped; the target object stays referenced.
         m_AttrValues = null;
      }

      /// <summary>
      /// Reads the all bulk attributes of the object and stores them in the specified arrays of attribute values determined by the
      /// attribute definitions.
      /// 
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="aValues">Array of attributes values determined by the attribute defintions.</param>
      internal void LoadBulkAttrValues (AttrValue[] aValues)
      {
         // Reads the whole bulk block of the object at once. Every bulk attribute of the object is
         // stored together in this one byte array.
         oTarget.nksgpc.yempfr.ObjectGetAttrBulk (oTarget.Id, out var data);

         // The bytes are decoded as UTF-8 only when debug logging is on, so a normal read pays no
         // decoding cost.
         if (sLogger.IsDebugEnabled)
         {
            // A missing bulk block is logged as "[]" rather than failing.
            var dataStr = "[" + (data == null ? "" : Encoding.UTF8.GetString (data)) + "]";
            sLogger.Debug ("Reading bulk attributes:\n" + dataStr);
         }

         // With no stored bulk block, aValues is left exactly as the caller built it, so its
         // entries keep their unassigned state and default values.
         if (data != null)
         {
            CAttrBulkReader.ReadAttributesFromBytes(data, aValues);
         }
      }

      /// <summary>
      /// Returns the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <returns>0.5 attribute value</returns>
      public object GetAttrValue (string declaringTypeName, string attrDefName)
      {
         return GetAttrValue (declaringTypeName, attrDefName, out _);
      }

      /// <summary>
      /// Returns the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <returns>0.5 attribute value</returns>
      public object GetAttrValue (IAttrDef pAttrDef)
      {
         return GetAttrValue (pAttrDef, out _);
      }

      /// <summary>
      /// Returns the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="isAssigned">0.5 true if assigned, false otherwise</param>
      /// <returns>0.5 attribute value</returns>
      public object GetAttrValue (string declaringTypeName, string attrDefName, out bool isAssigned)
      {
         // The names are checked first, so a bad argument fails before any type lookup in the
         // repository.
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         // The attribute is resolved through the type that declares it, not through the object's
         // own type, so an inherited attribute needs the name of its base type.
         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return GetAttrValue (pAttrDef, out isAssigned);
      }

      /// <summary>
      /// Returns the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="isAssigned">0.5 true if assigned, false otherwise</param>
      /// <returns>0.5 attribute value</returns>
      public object GetAttrValue (IAttrDef pAttrDef, out bool isAssigned)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);
         // The definition must come from this object's database. A definition from another
         // repository is rejected before any cache or storage access.
         oTarget.nksgpc.yempfs.CheckMatchingRepository(pAttrDef);

         // Table attributes cannot be read through this manager. The check runs before
         // the cache lookup, so a cached array never serves them.
         if (pAttrDef.StorageType == AttrStorageType.Table)
         {
            ExceptionHelper.ThrowModelError2808(null, oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name);
         }

         // Every return path below either leaves this false or sets it from stored data. The
         // low-memory path is the one exception.
         isAssigned = false;

         // check if values are already loaded
         if (m_AttrValues != null)
         {
            object v = null;

            // Lookup is by reference equality of the definition object. A definition with no entry
            // in the cache yields the type's default value and isAssigned stays false.
            int idx = Array.FindIndex (m_AttrValues, aValue => { return aValue.AttrDef == pAttrDef; });
            if (idx >= 0)
            {
               isAssigned = m_AttrValues[idx].IsValueAssigned;
               v = m_AttrValues[idx].Value;
            }
            else
            {
               v = ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }

            return v;
         }

         // In low-memory mode the store does not report whether a value was assigned, so
         // isAssigned is always reported as true here, even for a default.
         if (oTarget.nksgpc.yempfp == ObjectStorageType.LowMemory)
         {
            isAssigned = true;
            return oTarget.nksgpc.yempfs.SqlBridge.GetAttributeValue (oTarget.nksgpc.yempfs, oTarget, pAttrDef);
         }

         try
         {
            // Depending on value type and extended flag, attribute values must be retrieved using different database procedures.
            var type = pAttrDef.AttrType.ValueType;

            // Stays false unless a storage call reports an assigned value, so an empty bulk block
            // yields the type default.
            bool assigned = false;
            object value = null;

            // The bulk flag has to get the value from the bulk attribute information
            if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk)
            {
               oTarget.nksgpc.yempfr.ObjectGetAttrBulk (oTarget.Id, out var data);

               if (sLogger.IsDebugEnabled)
               {
                  var dataStr = "[" + (data == null ? "" : Encoding.UTF8.GetString (data)) + "]";
                  sLogger.Debug ("Reading bulk attributes:\n" + dataStr);
               }

               if (data != null)
               {
                  // A one-element array asks the serializer for just this attribute out of the
                  // whole bulk block. Its entry starts unassigned with a null value, so an
                  // attribute missing from the block reads as unassigned.
                  var xValues = new AttrValue[1];
                  xValues[0].AttrDef = pAttrDef;
                  xValues[0].IsValueAssigned = false;
                  xValues[0].Value = null;

                  CAttrBulkReader.ReadAttributesFromBytes(data, xValues);

                  assigned = xValues[0].IsValueAssigned;
                  value = xValues[0].Value;
               }
            }
            else
            {
               // Attributes declared by an extended type are held in separate storage keyed by the
               // declaring type's id, so that id is passed in addition to the attribute id.
               if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (pAttrDef.ObjType))
               {
                  oTarget.nksgpc.yempfr.ObjectGetAttrValue_Xpm (
                     oTarget.Id, pAttrDef.ObjType.Id, pAttrDef.Id, type, out value, out assigned);
               }
               else
               {
                  oTarget.nksgpc.yempfr.ObjectGetAttrValue (oTarget.Id, pAttrDef.Id, type, out value, out assigned);
               }
            }
            object v = null;

            if (assigned)
            {
               v = value;
               isAssigned = true;
            }
            else
            {
               // Unassigned values are replaced by the type default, so callers never receive a
               // null for an unassigned value type.
               v = ModelUtils.GetDefaultValue(type);
            }

            return v;
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            // The object id is attached to the database error before it is rethrown, so the
            // message names the failing object.
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            CImplUtil.ThrowRegistered (e);
            // Reached only if ThrowRegistered returns without throwing; the original exception
            // then propagates.
            throw;
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// Returns true if the attribute value is assigned.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 definition of attribute</param>
      /// <param name="value">0.5 if TRUE returns value of attribute if the attribute value is assigned</param>
      /// <returns>0.5 TRUE if the attribute value is assigned, FALSE if not (default value)</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out object value)
      {
         // The object overload adds no type check. A default value comes back with false.
         value = GetAttrValue (pAttrDef, out var assigned);
         return assigned;
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out string value)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);

         // A mismatch between the requested CLR type and the declared value type is an error, not
         // a false result. False means only "not assigned".
         if (pAttrDef.AttrType.ValueType != AttrValueType.String && pAttrDef.AttrType.ValueType != AttrValueType.Enum)
         {
            ExceptionHelper.ThrowModelError2805(null,
               oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (string));
         }

         var o = GetAttrValue (pAttrDef, out var assigned);
         if (assigned)
         {
            // Protects against storage returning a value whose runtime type differs from the
            // declared type. Without it the cast below would throw an InvalidCastException with no
            // attribute name.
            if (!(o is String))
            {
               ExceptionHelper.ThrowRuntimeError1001(null, $"CStdAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
            }
            value = (String)o;
         }
         else
         {
            // The default for the declared type is cast straight to string. This relies on the
            // default for string types being a string or null.
            value = (String)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
         }

         return assigned;
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out bool value)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);

         if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
         {
            ExceptionHelper.ThrowModelError2805(null,
               oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (bool));
         }

         var o = GetAttrValue (pAttrDef, out var assigned);
         if (assigned)
         {
            if (!(o is Boolean))
            {
               ExceptionHelper.ThrowRuntimeError1001(null, $"CStdAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
            }
            value = (Boolean)o;
         }
         else
         {
            // The unboxing cast needs the default for bool types to be a boxed bool; a null
            // default would throw here.
            value = (Boolean)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
         }

         return assigned;
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out long value)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);

         if (pAttrDef.AttrType.ValueType != AttrValueType.Integer)
         {
            ExceptionHelper.ThrowModelError2805(null,
               oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (long));
         }

         var o = GetAttrValue (pAttrDef, out var assigned);
         if (assigned)
         {
            if (!(o is Int64))
            {
               ExceptionHelper.ThrowRuntimeError1001(null, $"CStdAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
            }
            value = (Int64)o;
         }
         else
         {
            // Unboxing requires the default for int types to be a boxed long, not an int.
            value = (Int64)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
         }

         return assigned;
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out double value)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);

         if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
         {
            ExceptionHelper.ThrowModelError2805(null,
               oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (double));
         }

         var o = GetAttrValue (pAttrDef, out var assigned);
         if (assigned)
         {
            if (!(o is Double)) 
            {
               ExceptionHelper.ThrowRuntimeError1001(null, $"CStdAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
            }
            value = (Double)o;
         }
         else
         {
            // Unboxing requires the default for float types to be a boxed double.
            value = (Double)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
         }

         return assigned;
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (IAttrDef pAttrDef, out DateTime value)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);

         if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
         {
            ExceptionHelper.ThrowModelError2805(null,
               oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof (DateTime));
         }

         var o = GetAttrValue (pAttrDef, out var assigned);
         if (assigned)
         {
            if (!(o is DateTime))
            {
               ExceptionHelper.ThrowRuntimeError1001(null, $"CStdAttrMgrImpl.TryGetAttrValue error: database value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
            }
            value = (DateTime)o;
         }
         else
         {
            // Unboxing requires the default for date types to be a boxed DateTime.
            value = (DateTime)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
         }

         return assigned;
      }

      /// <summary>
      /// Returns the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 attribute value</param>
      /// <returns>0.5 true if attribute has been assigned, false otherwise</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out object value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out string value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out bool value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out long value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out double value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Returns the typed value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="value">0.5 value of attribute</param>
      /// <returns>0.5 TRUE: success</returns>
      public bool TryGetAttrValue (string declaringTypeName, string attrDefName, out DateTime value)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         return TryGetAttrValue (pAttrDef, out value);
      }

      /// <summary>
      /// Sets the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="declaringTypeName">0.5 name of type that declares the attribute</param>
      /// <param name="attrDefName">0.5 definintion name of attribute</param>
      /// <param name="attrValue">0.5 attribute value</param>
      public void SetAttrValue (string declaringTypeName, string attrDefName, object attrValue)
      {
         CImplUtil.CheckStringArg ("declaringTypeName", declaringTypeName, true);
         CImplUtil.CheckStringArg ("attrDefName", attrDefName, true);

         // As in GetAttrValue, the attribute is resolved through its declaring type.
         var pAttrDef = ((IRepository)oTarget.nksgpc.yempfs).GetObjTypeByName (declaringTypeName).GetAttrDefByName (attrDefName);
         SetAttrValue (pAttrDef, attrValue);
      }

      /// <summary>
      /// Sets the value of a specified attribute.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">0.5 attribute definition</param>
      /// <param name="attrValue">0.5 attribute value</param>
      public void SetAttrValue (IAttrDef pAttrDef, object attrValue)
      {
         CImplUtil.CheckObjectArg ("pAttrDef", pAttrDef);
         // Runs outside the try block, so a failure here is not wrapped by the handlers below.
         oTarget.nksgpc.yempfs.CheckMatchingRepository(pAttrDef);

         try
         {
            if (pAttrDef.StorageType == AttrStorageType.Table)
            {
               ExceptionHelper.ThrowModelError2808(null, oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name);
            }

            AttrValue[] aValues = null;

            int idx = -1;
            if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk)
            {
               // The full set of bulk definitions of the type hierarchy is collected because the
               // bulk block is rewritten as a whole. Writing only this one attribute would drop
               // every other stored bulk value.
               aValues = oTarget.ObjType.GetAttrDefs (true).Where (attrDef => attrDef.StorageType == AttrStorageType.Bulk || attrDef.ObjType.IsBulk)
                  .ToList ().Select (attrDef => { return new AttrValue {AttrDef = attrDef, IsValueAssigned = false, Value = null}; }).ToList ().ToArray ();
               // Loads the current values first, so the untouched bulk attributes are written back
               // unchanged.
               LoadBulkAttrValues (aValues);
               // Index of the target attribute within the bulk set. It is used to read the old
               // value and to write the new one.
               idx = Array.FindIndex (aValues, aValue => { return aValue.AttrDef == pAttrDef; });
            }

            object oldValue = null;
            bool wasAssigned = false;

            // Only determine the old attribute value if there are attribute update subscribers
            List<IObjectEventUpdateImpl> listeners = oTarget.vpclpd<IObjectEventUpdateImpl>();
            if (listeners != null && listeners.Count > 0)
            {
               // For bulk attributes the old value is already in aValues, so no second read is
               // needed.
               if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk)
               {
                  wasAssigned = aValues[idx].IsValueAssigned;
                  oldValue = aValues[idx].Value;
               }
               else
               {
                  // This read must happen before the write below, or listeners would receive the
                  // new value as the old one.
                  oldValue = GetAttrValue (pAttrDef, out wasAssigned);
               }
            }

            // checks if attrValue is compatible with the type of the attribute
            if (attrValue != null)
            {
               CheckAttrValueType (pAttrDef, attrValue);
            }

            // set new attribute
            if (pAttrDef.ObjType.IsBulk || pAttrDef.StorageType == AttrStorageType.Bulk)
            {
               // Null clears only the assigned flag. The stale Value stays in the array, so
               // serialization has to go by the flag.
               if (attrValue != null)
               {
                  aValues[idx].IsValueAssigned = true;
                  aValues[idx].Value = attrValue;
               }
               else
               {
                  aValues[idx].IsValueAssigned = false;
               }

               // If some attributes are assigned (has a value), store/delete/update bulk data to/in the database.
               if (aValues.Any (value => value.IsValueAssigned))
               {
                  var dataBulk = CAttrBulkWriter.WriteAttributesToBytes(aValues);
                  if (sLogger.IsDebugEnabled)
                  {
                     var dataStr = "[" + Encoding.UTF8.GetString (dataBulk) + "]";
                     sLogger.Debug ("Writing bulk attributes:\n" + dataStr);
                  }

                  oTarget.nksgpc.yempfr.ObjectSetAttrBulk (oTarget.Id, dataBulk);
               }
               else
               {
                  // remove the bulk attribute
                  oTarget.nksgpc.yempfr.ObjectRemoveAttrBulk (oTarget.Id);
               }
            }
            else
            {
               // One record carries the new value. The same record shape is used for both store
               // and remove, and a null AttrValue marks a remove.
               var values = new AttrValueRecord[1];
               values[0] = new AttrValueRecord
               {
                  ObjId = oTarget.Id,
                  AttrDefId = pAttrDef.Id,
                  ValueType = pAttrDef.AttrType.ValueType,
                  AttrValue = attrValue
               };

               if (attrValue != null)
               {
                  if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (pAttrDef.ObjType))
                  {
                     oTarget.nksgpc.yempfr.ObjectSetAttrValues_Xpm (oTarget.Id, pAttrDef.ObjType.Id, values);
                  }
                  else
                  {
                     oTarget.nksgpc.yempfr.ObjectSetAttrValues (oTarget.Id, values);
                  }
               }
               else
               {
                  if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (pAttrDef.ObjType))
                  {
                     oTarget.nksgpc.yempfr.ObjectRemoveAttrValues_Xpm (oTarget.Id, pAttrDef.ObjType.Id, values);
                  }
                  else
                  {
                     oTarget.nksgpc.yempfr.ObjectRemoveAttrValues (oTarget.Id, values);
                  }
               }
            }

            // Empty cache.
            m_AttrValues = null;

            ((IObject)oTarget).Touch ();

            // Listeners are notified only after storage was updated. Each listener gets its own
            // one-element update array, and the assigned state is derived from whether the new
            // value is null.
            if (listeners != null && listeners.Count > 0)
            {
               foreach (var listener in listeners)
               {
                  listener.AfterAttrValueUpdate (new AttrValueUpdate[] { new AttrValueUpdate (pAttrDef,   oldValue, attrValue,   wasAssigned,   attrValue != null) });
               }
            }

            // The trace records the user name from the repository's update context, not from the
            // object.
            qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: attribute [Name={3},{4}] set by user [Name={5}].", oTarget.Id, oTarget.Name,
               oTarget.ObjType.Name, pAttrDef.ObjType.Name, pAttrDef.Name, ((IDatabaseRepository)oTarget.nksgpc.yempfs).UpdateContext.UserName);
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            // The first internal error value is attached as implementation detail. This assumes
            // the exception carries at least one such value.
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.Unexpected, () => ExceptionHelper.ThrowRuntimeError1001(e, e.InternalErrorValues[0]));
            CImplUtil.ThrowRegistered (e);
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// Returns the values of all attributes. If the object type have extended attributes, the results of calls to
      /// ObjectGetAttrValues_Xpm will be combined in the returned array of values.
      /// <para>
      /// </para>
      /// </summary>
      /// <returns>Array with attribute values.</returns>
      public AttrValue[] GetAttrValues ()
      {
         if (m_AttrValues != null)
         {
            // A clone is returned so callers cannot replace entries in the cached array. Later
            // reads keep seeing the values as loaded.
            return (AttrValue[])m_AttrValues.Clone ();
         }

         if (oTarget.nksgpc.yempfp == ObjectStorageType.LowMemory)
         {
            // The low-memory store's array becomes the cache directly, with no bulk or extended
            // merging.
            m_AttrValues = oTarget.nksgpc.yempfs.SqlBridge.GetAttributeValues (oTarget.nksgpc.yempfs, oTarget);
            return (AttrValue[])m_AttrValues.Clone ();
         }

         try
         {
            // Set while building the result; it decides whether the bulk block has to be read
            // afterwards.
            bool hasBulkAttrs = false;

            // Get all attributes for the object, sort them out in procedure call attr values, procedure call
            // extended attr values and bulk storage attr values.
            var aAttrDefs = oTarget.nksgpc.GetAttrDefs (true);

            bool hasRegularAttrs = false;
            bool hasExtendedAttrs = false;

            // This first pass only decides which storage calls are needed, so an object with no
            // regular attributes skips that storage call entirely.
            foreach (var pAttrDef in aAttrDefs)
            {
               if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (pAttrDef.ObjType))
               {
                  hasExtendedAttrs = true;
               }
               else
               {
                  hasRegularAttrs = true;
               }
            }

            AttrValueRecord[] values;

            // Get regular attributes.
            if (hasRegularAttrs)
            {
               oTarget.nksgpc.yempfr.ObjectGetAttrValues (oTarget.Id, out values);
            }
            else
            {
               // An empty array, not null, so the matching loop below can always run.
               values = new AttrValueRecord[0];
            }

            if (hasExtendedAttrs)
            {
               // Get extended attributes and add them to the end of the list.
               foreach (var type in aAttrDefs.Select (p => p.ObjType).Distinct ().Where (IsExtended))
               {
                  oTarget.nksgpc.yempfr.ObjectGetAttrValues_Xpm (oTarget.Id, type, out var valuesXpm);
                  // Union merges the records into one array and drops any record equal to one
                  // already present.
                  values = values.Union (valuesXpm).ToArray ();
               }
            }

            // Iterate over all attribute definitions and create an array of attribute values.
            var attrValues = new List<AttrValue> (aAttrDefs.Length);

            // Iterate over all attribute definitions
            foreach (var attrDef in aAttrDefs)
            {
               // Create new attribute value for current attribute definition and initialize
               // the value with default value and set Assigned flag to false.
               var type = attrDef.AttrType.ValueType;
               var attrValue = new AttrValue ();
               attrValue.AttrDef = attrDef;
               // Every entry starts as the type default and unassigned. The passes below only
               // overwrite entries found in storage.
               attrValue.Value = ModelUtils.GetDefaultValue(type);
               attrValue.IsValueAssigned = false;

               // extended attributes (server side property attributes) are skipped
               if (attrDef.StorageType != AttrStorageType.Table)
               {
                  // bulk attribute?
                  if (attrDef.ObjType.IsBulk || attrDef.StorageType == AttrStorageType.Bulk)
                  {
                     hasBulkAttrs = true;

                     // Add current attribute value; the bulk values are loaded below
                     attrValues.Add (attrValue);
                  }
                  else
                  {
                     // Normale attribute: Store the value.
                     string attrDefId = attrDef.Id;

                     // The loop does not stop at the first match. If several records carry the
                     // same attribute id, the last one wins.
                     foreach (var value in values)
                     {
                        if (value.AttrDefId == attrDefId)
                        {
                           // Regular storage returns bool values as long, so they are converted
                           // here: 0 → false, any other number → true. Extended storage already
                           // returns them as bool.
                           if (type == AttrValueType.Bool && !((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (attrDef.ObjType))
                           {
                              attrValue.Value = ((long)value.AttrValue) != 0L;
                           }
                           else
                           {
                              attrValue.Value = value.AttrValue;
                           }

                           attrValue.IsValueAssigned = true;
                        }
                     }

                     attrValues.Add (attrValue);
                  }
               }
            }

            // The cache is set before the bulk block is loaded, so the serializer fills the bulk
            // entries of the cached array in place.
            m_AttrValues = attrValues.ToArray ();

            // Create byte array and load bulk information in structure aAttrVals
            if (hasBulkAttrs)
            {
               oTarget.nksgpc.yempfr.ObjectGetAttrBulk (oTarget.Id, out var data);

               if (sLogger.IsDebugEnabled)
               {
                  var dataStr = "[" + (data == null ? "" : Encoding.UTF8.GetString (data)) + "]";
                  sLogger.Debug ("Reading bulk attributes:\n" + dataStr);
               }

               // Without a stored bulk block, the bulk entries keep their defaults and stay
               // unassigned.
               if (data != null)
               {
                  CAttrBulkReader.ReadAttributesFromBytes(data, m_AttrValues);
               }
            }

            return (AttrValue[])m_AttrValues.Clone ();
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            CImplUtil.ThrowRegistered (e);
            throw;
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// Retrieves all the table attribute values for an object.
      /// <para>
      /// </para>
      /// </summary>
      /// <returns>List of rows of attribute values for object.</returns>
      public List<AttrValue[]> GetTableAttrValues ()
      {
         // Table attribute values are not stored in low memory mode.
         if (oTarget.nksgpc.yempfp == ObjectStorageType.LowMemory)
         {
            return new List<AttrValue[]> ();
         }

         try
         {
            List<AttrValue[]> rowsAttrVals = null;

            oTarget.nksgpc.yempfr.ObjectGetAttrTable (oTarget.Id, out var data);

            if (sLogger.IsDebugEnabled)
            {
               var dataStr = "[" + (data == null ? "" : Encoding.UTF8.GetString (data)) + "]";
               sLogger.Debug ("Reading table attributes:\n" + dataStr);
            }

            // A missing table block means no rows; callers always get a list, never null.
            if (data != null)
            {
               // The byte block is turned back into rows by the object type, which defines the row
               // layout.
               rowsAttrVals = CAttrTableReader.ReadAttributesFromBytes(oTarget.nksgpc, data);
            }
            else
            {
               rowsAttrVals = new List<AttrValue[]> ();
            }

            return rowsAttrVals;
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            CImplUtil.ThrowRegistered (e);
            throw;
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// Checks if attrValue is compatible with the value type of attribute definition pAttrDef
      /// Throws an exception if the type does not match.
      /// 
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="pAttrDef">Attribute definition instance.</param>
      /// <param name="attrValue">Attribute value.</param>
      protected void CheckAttrValueType (IAttrDef pAttrDef, object attrValue)
      {
         var type = pAttrDef.AttrType.ValueType;

         // The value must already be non-null; every caller checks the value or the assigned flag
         // before calling.
         switch (type)
         {
            case AttrValueType.String:
            case AttrValueType.Enum:
               if (!(attrValue is string))
               {
                  ExceptionHelper.ThrowModelError2805(null, oTarget.Id,
                     pAttrDef.ObjType.Name, pAttrDef.Name, type, attrValue.GetType ());
               }

               // The length limit applies only to strings stored in the database row of a non-bulk
               // type. Bulk and other storage kinds are not held to MAX_ATTRSTRING_LENGTH.
               if (pAttrDef.StorageType == AttrStorageType.Standard && !pAttrDef.ObjType.IsBulk)
               {
                  CImplUtil.CheckStringLength ("attrValue", (string)attrValue, ModelUtils.MaxStringLength);
               }

               // The content check applies to every string, whatever its storage.
               CImplUtil.CheckStringContent ("attrValue", (string)attrValue);
               break;
            case AttrValueType.Bool:
               if (!(attrValue is bool))
               {
                  ExceptionHelper.ThrowModelError2805(null, oTarget.Id,
                     pAttrDef.ObjType.Name, pAttrDef.Name, type, attrValue.GetType ());
               }

               break;
            case AttrValueType.Integer:
               // Int attributes accept only long. A boxed int is rejected, not widened.
               if (!(attrValue is long))
               {
                  ExceptionHelper.ThrowModelError2805(null, oTarget.Id,
                     pAttrDef.ObjType.Name, pAttrDef.Name, type, attrValue.GetType ());
               }

               break;
            case AttrValueType.Real:
               // Float attributes accept only double, so a float or decimal is rejected.
               if (!(attrValue is double))
               {
                  ExceptionHelper.ThrowModelError2805(null, oTarget.Id,
                     pAttrDef.ObjType.Name, pAttrDef.Name, type, attrValue.GetType ());
               }

               var v = (double)attrValue;
               // NaN and both infinities are refused, so only finite doubles reach storage.
               if (double.IsNaN (v) || double.IsNegativeInfinity (v) || double.IsPositiveInfinity (v))
               {
                  ExceptionHelper.ThrowModelError2806(null, oTarget.Id, pAttrDef.ObjType.Name, pAttrDef.Name);
               }

               break;
            case AttrValueType.DateTime:
               if (!(attrValue is DateTime))
               {
                  ExceptionHelper.ThrowModelError2805(null, oTarget.Id,
                     pAttrDef.ObjType.Name, pAttrDef.Name, type, attrValue.GetType ());
               }

               break;
            // A value type outside the five handled ones is a process error, not an invalid-value
            // error.
            default:
               throw ExceptionHelper.CreateRuntimeError1001(null, "CStdAttrMgrImpl.CheckAttrValueType: invalid value type");
         }
      }

      /// <summary>
      /// Returns a row of table attribute values for the type of the object.
      /// <para>
      /// </para>
      /// </summary>
      /// <returns>Array with attribute values of one table row.</returns>
      public AttrValue[] GetTableAttrRowValues ()
      {
         // The row layout comes from the object type, not from stored data.
         return CAttrTableReader.BuildPreallocatedValues(oTarget.nksgpc);
      }


      /// <summary>
      /// Sets the attribute values of the attributes.If an attribute definition appears twice, the
      /// last value of the array will be applied to the object.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="aValues">Array with attribute values.</param>
      public void SetAttrValues (AttrValue[] aValues)
      {
         CImplUtil.CheckObjectArg ("aValues", aValues);

         // Every entry is checked before any storage call, so one bad entry leaves storage
         // untouched.
         Array.ForEach (aValues, CheckNotNull);

         try
         {
            AttrValue[] oldAttrVals = null;

            List<IObjectEventUpdateImpl> listeners = oTarget.vpclpd<IObjectEventUpdateImpl>();
            if (listeners != null && listeners.Count > 0)
            {
               // The old values are read before any write, so listeners get the real previous
               // state.
               oldAttrVals = GetAttrValues ();
            }

            // Get array of all attribute definitions
            var aAttrDefs = oTarget.ObjType.GetAttrDefs (true);

            bool bulkFlag = false;

            // Regular attribute values to be stored
            var vRegularAttrUpdRecords = new List<AttrValueRecord>
            ();
            // Regular attribute values to be deleted
            var vRegularAttrDelRecords = new List<AttrValueRecord>
            ();

            // Extended attribute values to be stored
            var vXpmAttrUpdRecords =
               new List<UsefulPair<IAttrDef, AttrValueRecord>> ();
            // All extended attribute values to be deleted
            var vXpmAttrDelRecords =
               new List<UsefulPair<IAttrDef, AttrValueRecord>> ();


            foreach (var aValue in aValues)
            {
               // Reference lookup in the definitions of the object's type hierarchy. A definition
               // from a foreign type is rejected even though it belongs to the database.
               if (Array.IndexOf (aAttrDefs, aValue.AttrDef) < 0)
               {
                  // The passed attribute definition doesn't exist or doesn't belong to the object type hierarchy.
                  ExceptionHelper.ThrowRuntimeError2817(null,
                     oTarget.Id, oTarget.ObjType.Name, aValue.AttrDef.ObjType.Name, aValue.AttrDef.Name);
               }

               // Unassigned entries are not type-checked; they become removals.
               if (aValue.IsValueAssigned)
               {
                  CheckAttrValueType (aValue.AttrDef, aValue.Value);
               }

               // table attribute?
               if (aValue.AttrDef.StorageType == AttrStorageType.Table)
               {
                  ExceptionHelper.ThrowModelError2808(null, oTarget.Id,
                     aValue.AttrDef.ObjType.Name, aValue.AttrDef.Name);
               }
               // bulk attribute?
               else if (aValue.AttrDef.ObjType.IsBulk || aValue.AttrDef.StorageType == AttrStorageType.Bulk)
               {
                  bulkFlag = true;
               }
               else if (aValue.AttrDef.StorageType == AttrStorageType.Standard) // Normal case
               {
                  var attrDefRecord = new AttrValueRecord ();
                  attrDefRecord.ObjId = oTarget.Id;
                  attrDefRecord.AttrDefId = aValue.AttrDef.Id;
                  attrDefRecord.ValueType = aValue.AttrDef.AttrType.ValueType;
                  attrDefRecord.AttrValue = aValue.Value;

                  if (aValue.IsValueAssigned)
                  {
                     if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (aValue.AttrDef.ObjType))
                     {
                        vXpmAttrUpdRecords.Add (new UsefulPair<IAttrDef, AttrValueRecord> (aValue.AttrDef, attrDefRecord));
                     }
                     else
                     {
                        vRegularAttrUpdRecords.Add (attrDefRecord);
                     }
                  }
                  else
                  {
                     if (((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (aValue.AttrDef.ObjType))
                     {
                        vXpmAttrDelRecords.Add (new UsefulPair<IAttrDef, AttrValueRecord> (aValue.AttrDef, attrDefRecord));
                     }
                     else
                     {
                        vRegularAttrDelRecords.Add (attrDefRecord);
                     }
                  }
               }
               else
               {
                  // Reached only for a storage type that is neither extended, bulk nor database.
                  ExceptionHelper.ThrowRuntimeError1001(null, "CStdAttrMgrIml.SetAttrValues(): invalid storage type.");
               }
            }

            // Stored values in normal table
            if (vRegularAttrUpdRecords.Count > 0)
            {
               var records = vRegularAttrUpdRecords.ToArray ();
               oTarget.nksgpc.yempfr.ObjectSetAttrValues (oTarget.Id, records);
            }

            // Delete values in normal table
            if (vRegularAttrDelRecords.Count > 0)
            {
               var records = vRegularAttrDelRecords.ToArray ();
               oTarget.nksgpc.yempfr.ObjectRemoveAttrValues (oTarget.Id, records);
            }

            // Extended attribute values
            if (vXpmAttrUpdRecords.Count > 0)
            {
               // Extended records are grouped by declaring type, since each _Xpm call takes a
               // single type id.
               foreach (var group in vXpmAttrUpdRecords.GroupBy (tuple => { return tuple.First.ObjType; }))
               {
                  var attrVals = group.Select (tuple => { return tuple.Second; }).ToArray ();
                  oTarget.nksgpc.yempfr.ObjectSetAttrValues_Xpm (oTarget.Id, group.Key.Id, attrVals);
               }
            }

            // Delete extended attribute values
            if (vXpmAttrDelRecords.Count > 0)
            {
               foreach (var group in vXpmAttrDelRecords.GroupBy (tuple => { return tuple.First.ObjType; }))
               {
                  var attrVals = group.Select (tuple => { return tuple.Second; }).ToArray ();
                  oTarget.nksgpc.yempfr.ObjectRemoveAttrValues_Xpm (oTarget.Id, group.Key.Id, attrVals);
               }
            }

            // Set bulk information
            if (bulkFlag)
            {
               // Get all bulk attributes to overwrite the stored bulk information.
               m_AttrValues = null;

               var attrValues = GetAttrValues ();

               var length = attrValues.Length;
               var indices = new Dictionary<string, int> (length);

               for (var n = 0; n < length; ++n)
               {
                  // Maps each attribute id to its position in the freshly read values.
                  indices[attrValues[n].AttrDef.Id] = n;
               }

               // Override values with new values (was GetAttrValues made above).
               for (var j = 0; j < aValues.Length; j++)
               {
                  int i = -1;
                  // Entries are applied in array order, so a definition that appears twice ends
                  // with its last value.
                  if (indices.TryGetValue (aValues[j].AttrDef.Id, out i))
                  {
                     attrValues[i].Value = aValues[j].Value;
                     attrValues[i].IsValueAssigned = aValues[j].IsValueAssigned;
                  }
               }

               // If some attributes are assigned (has a value), store/delete/update bulk data to/from the database.
               if (attrValues.Any (value => value.IsValueAssigned && (value.AttrDef.ObjType.IsBulk || value.AttrDef.StorageType == AttrStorageType.Bulk)))
               {
                  // The full value array is passed to the serializer, not a bulk-only subset.
                  var dataBulk = CAttrBulkWriter.WriteAttributesToBytes(attrValues);
                  if (sLogger.IsDebugEnabled)
                  {
                     var dataStr = "[" + Encoding.UTF8.GetString (dataBulk) + "]";
                     sLogger.Debug ("Writing bulk attributes:\n" + dataStr);
                  }

                  oTarget.nksgpc.yempfr.ObjectSetAttrBulk (oTarget.Id, dataBulk);
               }
               else
               {
                  // remove the bulk attribute
                  oTarget.nksgpc.yempfr.ObjectRemoveAttrBulk (oTarget.Id);
               }
            }

            // Empty cache.
            m_AttrValues = null;

            ((IObject)oTarget).Touch ();

            if (listeners != null && listeners.Count > 0)
            {
               var valUpds = new AttrValueUpdate[aValues.Length];
               // Case-insensitive map from attribute id to index in the old values.
               var indexOfAttrDefs = new HybridDictionary (oldAttrVals.Length, true);

               for (var i = 0; i < oldAttrVals.Length; i++)
               {
                  indexOfAttrDefs[oldAttrVals[i].AttrDef.Id] = i;
               }

               for (var i = 0; i < aValues.Length; i++)
               {
                  // Updates are reported in the order of aValues, duplicates included. Old value
                  // and old assigned flag come from the snapshot taken before any write.
                  valUpds[i] = new AttrValueUpdate (aValues[i].AttrDef, oldAttrVals[(int)indexOfAttrDefs[aValues[i].AttrDef.Id]].Value, aValues[i].Value, oldAttrVals[(int)indexOfAttrDefs[aValues[i].AttrDef.Id]].IsValueAssigned, aValues[i].IsValueAssigned);
               }

               // All listeners receive the same update array.
               foreach (var listener in listeners)
               {
                  listener.AfterAttrValueUpdate (valUpds);
               }
            }

            qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: {3} attribute(s) set by user [Name={4}].",
               oTarget.Id, oTarget.Name, oTarget.ObjType.Name, aValues.Length,
               ((IDatabaseRepository)oTarget.nksgpc.yempfs).UpdateContext.UserName);
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.Unexpected, () => ExceptionHelper.ThrowRuntimeError1001(e, e.InternalErrorValues[0]));
            CImplUtil.ThrowRegistered (e);
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// Sets the attribute values of the table attributes. The list of rows must have the same number of
      /// columns as table attribute definitions of the object type. The array of attribute values
      /// for each row must contain attribute values for the allowed attribute definitions.
      /// A list Rows with no records will reset all table attributes.
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="ltValues">List with row arrays of attribute values.</param>
      public void SetTableAttrValues (List<AttrValue[]> ltValues)
      {
         // All rows and cells are validated before the try block. Validation errors therefore pass
         // through unwrapped, and nothing has been written when they occur.
         CImplUtil.CheckObjectArg ("ltValues", ltValues);

         foreach (var aValues in ltValues)
         {
            CImplUtil.CheckObjectArg ("ltValues[i]", aValues);

            // Cells are not checked against the row layout here; only database membership and
            // value type are checked.
            foreach (var aValue in aValues)
            {
               oTarget.nksgpc.yempfs.CheckMatchingRepository(aValue.AttrDef);

               if (aValue.IsValueAssigned)
               {
                  CheckAttrValueType (aValue.AttrDef, aValue.Value);
               }
            }
         }

         try
         {
            // The object type serializes the rows into one block that replaces all stored table
            // values. An empty list is still serialized and stored.
            var data = CAttrTableWriter.WriteAttributesToBytes(oTarget.nksgpc, oTarget.Id, ltValues);
            if (sLogger.IsDebugEnabled)
            {
               var dataStr = "[" + Encoding.UTF8.GetString (data) + "]";
               sLogger.Debug ("Writing table attributes:\n" + dataStr);
            }

            oTarget.nksgpc.yempfr.ObjectSetAttrTable (oTarget.Id, data);

            qwqhkg.jmevbd("DCL-1000: Object [ID={0}, Name={1}] of type [Name={2}]: table attributes set by user [Name={3}].", oTarget.Id, oTarget.Name,
               oTarget.ObjType.Name, ((IDatabaseRepository)oTarget.nksgpc.yempfs).UpdateContext.UserName);
         }
         catch (IceNetRuntimeException)
         {
            throw;
         }
         catch (DatabaseImplException e)
         {
            CImplUtil.RegisterErrorArg (e, DatabaseImplErrorCode.ObjectIdNotFound, () => ExceptionHelper.ThrowModelError2800(e, oTarget.Id));
            CImplUtil.ThrowRegistered (e);
         }
         catch (Exception e)
         {
            throw ExceptionHelper.CreateRuntimeError1000(e);
         }
      }

      /// <summary>
      /// One shared logger for all instances. Its debug level decides whether the bulk and table
      /// blocks are decoded for logging.
      /// </summary>
      private static readonly ILogger sLogger = qwqhmi.semqkr("ic.md");

      /// <summary>
      /// Returns true if the object type is extended.
      /// 
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="objType">Object type.</param>
      /// <returns>Returns true if this type is extended.</returns>
      private bool IsExtended (IObjType objType)
      {
         // Delegates to the repository, which decides whether a type's attributes use extended
         // storage. It is a method so it can serve as a LINQ predicate.
         return ((IDatabaseRepository)oTarget.nksgpc.yempfs).IsExtended (objType);
      }


      /// <summary>
      /// Checks an attribute value argument: the attribute definition must be set, an assigned value must be set
      /// and the attribute definition must belong to the database.
      /// 
      /// <para>
      /// </para>
      /// </summary>
      /// <param name="aValue">Attribute value that gets checked.</param>
      /// 
      private void CheckNotNull (AttrValue aValue)
      {
         // The definition is required even for unassigned entries, because it identifies what to
         // remove.
         CImplUtil.CheckObjectArg ("aValues[i].AttrDef", aValue.AttrDef);

         if (aValue.IsValueAssigned)
         {
            // An assigned entry must carry a value. Removal is expressed by the assigned flag,
            // never by a null value.
            CImplUtil.CheckObjectArg ("aValues[i].Value", aValue.Value);
         }

         // Runs per entry before any write, so a foreign definition aborts the whole call.
         oTarget.nksgpc.yempfs.CheckMatchingRepository(aValue.AttrDef);
      }
   }
}
