/*
 * Reads and writes the attribute values of one relationship, held in mRel, through the storage
 * object mRel.wccopo.rcgyxu, and calls the _Xpm variants whenever mRel.wccopo.rcgyxt is true.
 * Standard attributes are stored as one record per attribute. The bulk attributes of a
 * relationship share one byte buffer, which CAttrBulkReader parses and CAttrBulkWriter rebuilds
 * whole on every change. GetAttrValues fills the private cache mValues, single-value reads answer
 * from it while it is set, and both setters clear it after writing so the next read goes back to
 * storage. When mRel.wccopo.rcgyxs is not Info, reads go to the repository's SQL bridge instead,
 * and every public read and write translates database failures into model or runtime errors in the
 * same way.
 */
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using System;
using System.Collections.Generic;
using System.Linq;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using System.Text;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Attribute manager for a single relationship: every member works on mRel and on the mValues
    /// cache, so an instance belongs to exactly one relationship.
    /// </summary>
    public class CStdRelAttrMgrImpl
    {
        /// <summary>
        /// The managed relationship; its wccopo member supplies the storage object, the repository,
        /// the storage flags and the attribute definitions used throughout.
        /// </summary>
        public aqdjtq mRel;

        /// <summary>
        /// Stores the relationship as given, with no null check here, so a null pRel only fails at
        /// the first attribute call.
        /// </summary>
        public CStdRelAttrMgrImpl(aqdjtq pRel)
        {
            mRel = pRel;
        }

        /// <summary>
        /// Fills aValues in place from the relationship's bulk buffer. If no buffer is stored, the
        /// entries keep what they held, so callers pre-fill them with unassigned defaults;
        /// SetAttrValue relies on this to merge one change into the full set of bulk values.
        /// </summary>
        internal void ReadBulkAttributes(RelAttrValue[] aValues)
        {
            byte[] buffer;

            // This branch on rcgyxt, choosing between the _Xpm and the plain storage call, recurs
            // in every storage access of the class.
            if (mRel.wccopo.rcgyxt)
            {
                mRel.wccopo.rcgyxu.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
            }
            else
            {
                mRel.wccopo.rcgyxu.RelationshipGetAttrBulk(mRel.Id, out buffer);
            }

            // The buffer is decoded to text only when debug logging is on, so the UTF-8 conversion
            // costs nothing otherwise; a null buffer logs as "[]".
            if (logger.IsDebugEnabled)
            {
                string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                logger.Debug("Reading bulk attributes:\n" + debug);
            }

            // A relationship with no stored bulk values yields a null buffer, which is skipped.
            if (buffer != null)
            {
                CAttrBulkReader.ReadAttributesFromBytes(buffer, aValues);
            }
        }




        #region IAttrMgr methods

        /// <summary>
        /// These overloads drop the isAssigned flag, so an unset attribute returns its type default
        /// and cannot be told apart from a stored value equal to that default.
        /// </summary>
        public object GetAttrValue(string attrDefName)
        {
            bool isAssigned;
            return GetAttrValue(attrDefName, out isAssigned);
        }

        public object GetAttrValue(IRelAttrDef pAttrDef)
        {
            bool isAssigned;
            return GetAttrValue(pAttrDef, out isAssigned);
        }

        /// <summary>
        /// A null name is rejected before lookup; the name is resolved through mRel.wccopo and then
        /// shares the cache, storage and error handling of the definition overload.
        /// </summary>
        public object GetAttrValue(string attrDefName, out bool isAssigned)
        {
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);
            return GetAttrValue(attrDef, out isAssigned);
        }

        /// <summary>
        /// Resolves one attribute from the first source that applies: the mValues cache if set, the
        /// SQL bridge when the storage type is not Info, otherwise a direct storage read.
        /// isAssigned starts false and turns true only when a value is found, except on the bridge
        /// path, which reports it as assigned whatever it returns.
        /// </summary>
        public object GetAttrValue(IRelAttrDef pAttrDef, out bool isAssigned)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);
            // Definitions from another repository are rejected before any lookup.
            mRel.wccopo.rcgyxv.CheckMatchingRepository(pAttrDef);

            isAssigned = false;

            // When the cache is filled, it answers the call without touching storage. An attribute
            // missing from the cache, such as a bulk one, returns the type default with
            // isAssigned false.
            if (mValues != null)
            {
                object value = null;

                // The == test on the interface is reference equality, so pAttrDef must be the same
                // instance that GetAttrValues stored in the cache.
                int index = Array.FindIndex<RelAttrValue>(mValues, v => v.AttrDef == pAttrDef);
                if (index >= 0)
                {
                    isAssigned = mValues[index].IsValueAssigned;
                    value = mValues[index].Value;
                }
                else
                {
                    // A definition absent from a loaded cache, for example a Table attribute that
                    // GetAttrValues leaves out, gets its type default without a storage read.
                    value = ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
                }
                return value;
            }

            // Example: with rcgyxs set to anything but Info, the bridge's result is returned
            // directly, and isAssigned is true even if that result is null.
            if (mRel.wccopo.rcgyxs != RelationshipStorageType.Info)
            {
                isAssigned = true;
                return mRel.wccopo.rcgyxv.SqlBridge.GetRelAttributeValue(mRel.wccopo.rcgyxv, mRel, pAttrDef);
            }

            try
            {
                AttrValueType valueType = pAttrDef.AttrType.ValueType;
                bool isAvailable = false;
                object dbValue = null;

                // A bulk attribute cannot be read on its own: the whole buffer is fetched and
                // parsed into a one-element array that holds only this definition.
                if (pAttrDef.StorageType == AttrStorageType.Bulk)
                {
                    byte[] buffer;
                    if (mRel.wccopo.rcgyxt)
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
                    }
                    else
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrBulk(mRel.Id, out buffer);
                    }
                    if (logger.IsDebugEnabled)
                    {
                        string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                        logger.Debug("Reading bulk attributes:\n" + debug);
                    }
                    if (buffer != null)
                    {
                        // The entry starts unassigned, so if the buffer holds nothing for this
                        // definition, isAvailable stays false and the type default is returned.
                        var arrValues = new RelAttrValue[1] { new RelAttrValue {AttrDef = pAttrDef, IsValueAssigned = false, Value = null } };
                        CAttrBulkReader.ReadAttributesFromBytes(buffer, arrValues);
                        isAvailable = arrValues[0].IsValueAssigned;
                        dbValue = arrValues[0].Value;
                    }
                }
                else
                {
                    // Standard attributes are read one at a time, and the storage call reports
                    // through isAvailable whether a record exists.
                    if (mRel.wccopo.rcgyxt)
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrValue_Xpm(mRel.Id, pAttrDef.Id, valueType,
                        out dbValue, out isAvailable);
                    }
                    else
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrValue(mRel.Id, pAttrDef.Id, valueType,
                        out dbValue, out isAvailable);
                    }
                }

                object attrValue = null;

                // Example: for an Integer attribute with no stored record, isAvailable is false,
                // so the Integer default from ModelUtils is returned and isAssigned stays false.
                if (isAvailable)
                {
                    attrValue = dbValue;
                    isAssigned = true;
                }
                else
                {
                    attrValue = ModelUtils.GetDefaultValue(valueType);
                }

                return attrValue;
            }
            catch (IceNetRuntimeException)
            {
                // Errors already in runtime form are rethrown as they are; without this catch the
                // general handler below would wrap them again as error 1000.
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A missing relationship id becomes model error 2900 for mRel.Id; other database
                // error codes are logged and rethrown by LogAndThrow.
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, mRel.Id));
                CCheckImpl.LogAndThrow(e);

                throw;
            }
            catch (Exception e)
            {
                // Any other exception, such as a failed cast, is wrapped as runtime error 1000
                // with e passed along.
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Returns the assignment flag, not lookup success: an unset attribute still yields a
        /// value, its type default.
        /// </summary>
        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out object value)
        {
            bool isAssigned;
            value = GetAttrValue(pAttrDef, out isAssigned);
            return isAssigned;
        }

        /// <summary>
        /// Every typed getter follows one pattern: check that the definition's value type fits the
        /// out type, read through GetAttrValue, verify that the returned object really has that CLR
        /// type, then cast; an unset attribute yields the type default cast to the out type.
        /// </summary>
        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out string value)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.String &&
                pAttrDef.AttrType.ValueType != AttrValueType.Enum)
            {
                // String and Enum both map to string, so this is the only typed overload for Enum
                // attributes; other value types go to ExceptionHelper as model error 2901.
                ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(string));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                // Guards against storage returning a CLR type other than the declared one, for
                // example a boxed long for a String attribute.
                if (!(obj is string))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (string)obj;
            }
            else
            {
                // Unset values take the String or Enum default from ModelUtils; the cast to string
                // also accepts null.
                value = (string)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out bool value)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
            {
                // Only Bool definitions pass this check; the expected type reported in the error
                // is bool.
                ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(bool));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is bool))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (bool)obj;
            }
            else
            {
                // Unboxing requires the Bool default to be a boxed bool; any other boxed type
                // would throw InvalidCastException, which reaches the caller directly because
                // there is no handler here.
                value = (bool)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out long value)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Integer)
            {
                // Integer attributes are exposed as long only; there is no int overload.
                ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(long));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                // A boxed int fails this test rather than being widened, because the is check
                // matches the exact boxed type.
                if (!(obj is long))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (long)obj;
            }
            else
            {
                value = (long)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out double value)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
            {
                ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(double));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                // Likewise, a boxed float or decimal fails the double test.
                if (!(obj is double))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (double)obj;
            }
            else
            {
                value = (double)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out DateTime value)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
            {
                ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(DateTime));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is DateTime))
                {
                    ExceptionHelper.ThrowRuntimeError1001(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (DateTime)obj;
            }
            else
            {
                // An unset DateTime attribute yields the DateTime default from ModelUtils.
                value = (DateTime)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        /// <summary>
        /// Each name-based overload resolves the definition through mRel.wccopo and forwards to the
        /// definition-based overload of the same out type, which performs the type checks.
        /// </summary>
        public bool TryGetAttrValue(string attrDefName, out object value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out string value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out bool value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out long value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out double value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out DateTime value)
        {
            // Check arguments.
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = mRel.wccopo.GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public void SetAttrValue(string attrDefName, object attrValue)
        {
            CCheckImpl.CheckParamNotNull(nameof(attrDefName), attrDefName, true);

            // Resolves the name on the relationship type, then forwards; a null attrValue removes
            // the stored value.
            IRelAttrDef attrDef = mRel.RelType.GetAttrDefByName(attrDefName);

            // Call object method.
            SetAttrValue(attrDef, attrValue);
        }

        /// <summary>
        /// Writes one attribute, or removes it when attrValue is null. A bulk attribute is merged
        /// into the full set of the type's bulk values and the buffer is rewritten or deleted; a
        /// standard attribute is set or removed as a single record. On success the cache is
        /// cleared, the relationship is touched and a trace line names the acting user.
        /// </summary>
        public void SetAttrValue(IRelAttrDef pAttrDef, object attrValue)
        {
            CCheckImpl.CheckParamNotNull(nameof(pAttrDef), pAttrDef);
            mRel.wccopo.rcgyxv.CheckMatchingRepository(pAttrDef);

            try
            {
                RelAttrValue[] values = null;
                int attrIndex = -1;

                if (pAttrDef.StorageType == AttrStorageType.Bulk)
                {
                    // Builds one unassigned entry per bulk definition of the type, in definition
                    // order, and then overlays what storage holds, so the rewritten buffer keeps
                    // every other bulk value unchanged.
                    values = mRel.RelType.GetAttrDefs()
                        .Where(attrDef => attrDef.StorageType == AttrStorageType.Bulk)
                        .ToList()
                        .ConvertAll(attrDef => new RelAttrValue { AttrDef = attrDef, IsValueAssigned = false, Value = null })
                        .ToArray();
                    this.ReadBulkAttributes(values);
                    // As in GetAttrValue, the entry is matched by reference to pAttrDef.
                    attrIndex = Array.FindIndex<RelAttrValue>(values, va => va.AttrDef == pAttrDef);
                }

                // Type checks run only for non-null values, because null means removal and
                // CheckAttrValueType needs an object.
                if (attrValue != null)
                {
                    CheckAttrValueType(pAttrDef, attrValue);
                }

                if (pAttrDef.StorageType == AttrStorageType.Bulk)
                {
                    if (attrValue != null)
                    {
                        values[attrIndex].IsValueAssigned = true;
                        values[attrIndex].Value = attrValue;
                    }
                    else
                    {
                        values[attrIndex].IsValueAssigned = false;
                    }

                    // Example: with bulk attributes X and Y where only X is set, clearing X leaves
                    // none assigned, so the buffer is removed rather than written empty; setting Y
                    // instead would write a buffer holding both.
                    if (values.Any(v => v.IsValueAssigned))
                    {
                        // The buffer is rebuilt from every bulk entry, not only from the changed
                        // one.
                        byte[] buffer = CAttrBulkWriter.WriteAttributesToBytes(values);

                        if (logger.IsDebugEnabled)
                        {
                            string debug = "[" + Encoding.UTF8.GetString(buffer) + "]";
                            logger.Debug("Writing bulk attributes:\n" + debug);
                        }

                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrBulk_Xpm(mRel.Id, buffer);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrBulk(mRel.Id, buffer);
                        }
                    }
                    else
                    {
                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrBulk_Xpm(mRel.Id);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrBulk(mRel.Id);
                        }
                    }
                }
                else
                {
                    // The same single record serves for both set and remove; on removal its
                    // AttrValue is null.
                    var attrValues = new RelAttrValueRecord[] {  new RelAttrValueRecord
                    {
                        RelId = mRel.Id,
                        AttrDefId = pAttrDef.Id,
                        ValueType = pAttrDef.AttrType.ValueType,
                        AttrValue = attrValue
                    }};

                    if (attrValue != null)
                    {
                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrValues_Xpm(mRel.Id, attrValues);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrValues(mRel.Id, attrValues);
                        }
                    }
                    else
                    {
                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrValues_Xpm(mRel.Id, attrValues);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrValues(mRel.Id, attrValues);
                        }
                    }
                }

                // Update values.
                mValues = null;

                // Update touched timestamp.
                mRel.Touch();

                // Trace if required.
                qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}]: attribute [Name={2},{3}] set by user [Name={4}].",
                mRel.Id, mRel.RelType.Name,
                pAttrDef.RelType.Name, pAttrDef.Name, ((IDatabaseRepository)mRel.wccopo.rcgyxv).UpdateContext.UserName);
            }
            catch (IceNetRuntimeException)
            {
                // Same translation as in GetAttrValue: runtime errors pass through unchanged.
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A missing relationship id becomes model error 2900; other database errors go to
                // LogAndThrow.
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, mRel.Id));
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, e.InternalErrorValues[0]));
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Returns the values of all non-Table attributes. On the Info path it reads the standard
        /// records in one call, builds an entry per definition holding the type default, fills the
        /// stored values, keeps the array in mValues and then overlays the bulk values from the
        /// buffer. Callers get a clone of the array, so resizing it or replacing its entries leaves
        /// mValues as it was.
        /// </summary>
        public RelAttrValue[] GetAttrValues()
        {
            if (mValues != null)
            {
                return (RelAttrValue[])mValues.Clone();
            }

            // When the type uses a storage mode other than NotInUse, the values come from the
            // SQL bridge and mValues is never filled on this path.
            if (mRel.wccopo.rcgyxs != RelationshipStorageType.Info)
            {
                // The bridge result is returned without being cached.
                return mRel.wccopo.rcgyxv.SqlBridge.GetRelAttributeValues(mRel.wccopo.rcgyxv, mRel);
            }

            try
            {
                // Definitions come from mRel.wccopo, and the result follows their order with Table
                // attributes left out.
                IRelAttrDef[] attrDefs = mRel.wccopo.GetAttrDefs();
                bool usesBulkAttributes = false;

                RelAttrValueRecord[] dbValues;
                if (mRel.wccopo.rcgyxt)
                {
                    mRel.wccopo.rcgyxu.RelationshipGetAttrValues_Xpm(mRel.Id, mRel.wccopo, out dbValues);
                }
                else
                {
                    mRel.wccopo.rcgyxu.RelationshipGetAttrValues(mRel.Id, out dbValues);
                }

                // The capacity is an upper bound, since Table attributes are skipped and the list
                // may end shorter.
                var values = new List<RelAttrValue>(attrDefs.Length);

                foreach (IRelAttrDef attrDef in attrDefs)
                {
                    AttrValueType valueType = attrDef.AttrType.ValueType;

                    var value = new RelAttrValue
                    {
                        AttrDef = attrDef,
                        Value = ModelUtils.GetDefaultValue(valueType),
                        IsValueAssigned = false
                    };

                    // Table attributes (not stored with relationships) are left out of the result
                    // entirely, not returned with default values.
                    if (attrDef.StorageType == AttrStorageType.Table)
                    {
                        continue;
                    }
                    // Bulk entries are added as unassigned defaults here and filled later from the
                    // buffer, once mValues is set.
                    if (attrDef.StorageType == AttrStorageType.Bulk)
                    {
                        usesBulkAttributes = true;
                        values.Add(value);
                        continue;
                    }
                    else
                    {
                        string attrDefId = attrDef.Id;

                        // All records are scanned for each definition, so the cost is definitions
                        // times records; if several records share one definition id, the last one
                        // wins.
                        foreach (var dbValue in dbValues)
                        {
                            if (dbValue.AttrDefId == attrDefId)
                            {
                                // Example: on the plain path a Bool stored as 1 becomes true and
                                // one stored as 0 becomes false; the _Xpm path keeps the stored
                                // value as it is.
                                if ((valueType == AttrValueType.Bool) && (!mRel.wccopo.rcgyxt))
                                {
                                    // This cast makes unboxing work.
                                    value.Value = ((long)dbValue.AttrValue != 0);
                                }
                                else
                                {
                                    value.Value = dbValue.AttrValue;
                                }
                                value.IsValueAssigned = true;
                            }
                        }
                        values.Add(value);
                    }
                }

                // The cache is set before bulk parsing so that the reader fills the cached entries
                // in place.
                mValues = values.ToArray();

                if (usesBulkAttributes)
                {
                    byte[] buffer;

                    if (mRel.wccopo.rcgyxt)
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
                    }
                    else
                    {
                        mRel.wccopo.rcgyxu.RelationshipGetAttrBulk(mRel.Id, out buffer);
                    }

                    if (logger.IsDebugEnabled)
                    {
                        string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                        logger.Debug("Reading bulk attributes:\n" + debug);
                    }

                    if (buffer != null)
                    {
                        // A null buffer leaves the bulk entries as unassigned defaults.
                        CAttrBulkReader.ReadAttributesFromBytes(buffer, mValues);
                    }
                }

                return (RelAttrValue[])mValues.Clone();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                // Same error translation as in GetAttrValue: a missing relationship id becomes
                // model error 2900.
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, mRel.Id));
                CCheckImpl.LogAndThrow(e);

                throw;
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        /// <summary>
        /// Validates a non-null value against the definition's value type; callers must filter out
        /// null first, because the mismatch reports call attrValue.GetType(). A mismatch becomes
        /// model error 2901, carrying the relationship id, type name, attribute name, expected
        /// value type and actual CLR type.
        /// </summary>
        protected void CheckAttrValueType(IRelAttrDef pAttrDef, object attrValue)
        {
            // Check argument 'attrValue'.

            AttrValueType valueType = pAttrDef.AttrType.ValueType;

            // String and Enum both require a string. The limit ModelUtils.MaxStringLength applies
            // only to Standard storage, while the character check runs for every storage type.
            if (valueType == AttrValueType.String || valueType == AttrValueType.Enum)
            {
                if (!(attrValue is string))
                {
                    ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
                // Single-stored strings are limited to ModelUtils.MaxStringLength. Every string, whatever
                // its storage, must also pass the big-string length check.
                if (pAttrDef.StorageType == AttrStorageType.Standard)
                {
                    CCheckImpl.CheckParamNotTooLong(nameof(attrValue), (string)attrValue,
                    ModelUtils.MaxStringLength);
                }
                CCheckImpl.CheckParamHasValidChars(nameof(attrValue), (string)attrValue);
            }
            else if (valueType == AttrValueType.Bool)
            {
                if (!(attrValue is bool))
                {
                    ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else if (valueType == AttrValueType.Integer)
            {
                // Integer accepts only a boxed long, so an int argument is rejected with 2901
                // instead of being converted.
                if (!(attrValue is long))
                {
                    ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else if (valueType == AttrValueType.Real)
            {
                if (!(attrValue is double))
                {
                    ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
                double values = (double)attrValue;
                // Example: 1.0 / 0.0 gives positive infinity and 0.0 / 0.0 gives NaN, and both are
                // rejected as model error 2902.
                if (double.IsNaN(values) || double.IsNegativeInfinity(values) || double.IsPositiveInfinity(values))
                {
                    ExceptionHelper.ThrowModelError2902(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name);
                }
            }
            else if (valueType == AttrValueType.DateTime)
            {
                if (!(attrValue is DateTime))
                {
                    ExceptionHelper.ThrowModelError2901(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else
            {
                // Any other value type ends here as runtime error 1001.
                throw ExceptionHelper.CreateRuntimeError1001(null,
                "CStdRelAttrMgrImpl.CheckAttrValueType: invalid value type");
            }
        }

        /// <summary>
        /// Writes many attributes in one pass, and every check runs before the first storage call.
        /// Standard values are gathered into one set batch and one remove batch. If any bulk
        /// definition is involved, the bulk buffer is rebuilt from a fresh read overlaid with the
        /// supplied values. Table attributes are type-checked but not written.
        /// </summary>
        public void SetAttrValues(RelAttrValue[] aValues)
        {
            CCheckImpl.CheckParamNotNull(nameof(aValues), aValues);
            // The null checks and the repository match run for every entry outside the try block,
            // so their errors reach the caller without the database error translation.
            Array.ForEach(aValues, v =>
            {
                CCheckImpl.CheckParamNotNull(nameof(aValues) + "[i].AttrDef", v.AttrDef);
                // An unassigned entry may carry a null Value, but an assigned one must not.
                if (v.IsValueAssigned)
                {
                    CCheckImpl.CheckParamNotNull(nameof(aValues) + "[i].Value", v.Value);
                }

                mRel.wccopo.rcgyxv.CheckMatchingRepository(v.AttrDef);
            });

            try
            {
                // Definitions come from mRel.RelType; an entry whose definition is not among them
                // raises error 2903.
                IRelAttrDef[] attrDefs = mRel.RelType.GetAttrDefs();
                bool usesBulkAttributes = false;
                var attrValues = new List<RelAttrValueRecord>();
                var removedValues = new List<RelAttrValueRecord>();

                foreach (var attrValue in aValues)
                {
                    if (!attrDefs.Contains(attrValue.AttrDef))
                    {
                        // This could happen if the attribute values was read from other relationship types.
                        ExceptionHelper.ThrowRuntimeError2903(null, mRel.Id, mRel.RelType.Name,
                        attrValue.AttrDef.RelType.Name, attrValue.AttrDef.Name);
                    }
                    // Unassigned entries skip the type check, since their Value may be null.
                    if (attrValue.IsValueAssigned)
                    {
                        CheckAttrValueType(attrValue.AttrDef, attrValue.Value);
                    }

                    // Table attributes are checked for type but never stored here. They add no
                    // record and do not set usesBulkAttributes.
                    if (attrValue.AttrDef.StorageType == AttrStorageType.Table)
                    {
                        continue;
                    }
                    if (attrValue.AttrDef.StorageType == AttrStorageType.Bulk)
                    {
                        usesBulkAttributes = true;
                    }
                    else if (attrValue.AttrDef.StorageType == AttrStorageType.Standard)
                    {
                        var record = new RelAttrValueRecord
                        {
                            RelId = mRel.Id,
                            AttrDefId = attrValue.AttrDef.Id,
                            ValueType = attrValue.AttrDef.AttrType.ValueType,
                            AttrValue = attrValue.Value
                        };

                        // Unassigned standard entries become remove records, so passing
                        // IsValueAssigned false deletes a stored value.
                        if (attrValue.IsValueAssigned)
                        {
                            attrValues.Add(record);
                        }
                        else
                        {
                            removedValues.Add(record);
                        }
                    }
                    else
                    {
                        // Storage types other than Table, Bulk and Standard end as runtime error
                        // 1001.
                        ExceptionHelper.ThrowRuntimeError1001(null, "CStdRelAttrMgrIml.SetAttrValues(): invalid storage type.");
                    }
                }

                // Each batch issues at most one storage call and an empty batch issues none; sets
                // are sent before removals.
                if (attrValues.Count > 0)
                {
                    var records = attrValues.ToArray();
                    if (mRel.wccopo.rcgyxt)
                    {
                        mRel.wccopo.rcgyxu.RelationshipSetAttrValues_Xpm(mRel.Id, records);
                    }
                    else
                    {
                        mRel.wccopo.rcgyxu.RelationshipSetAttrValues(mRel.Id, records);
                    }
                }

                if (removedValues.Count > 0)
                {
                    var records = removedValues.ToArray();
                    if (mRel.wccopo.rcgyxt)
                    {
                        mRel.wccopo.rcgyxu.RelationshipRemoveAttrValues_Xpm(mRel.Id, records);
                    }
                    else
                    {
                        mRel.wccopo.rcgyxu.RelationshipRemoveAttrValues(mRel.Id, records);
                    }
                }

                // The cache is cleared first so that GetAttrValues reads fresh from storage,
                // including the standard values just written; the overlay below then changes only
                // the entries named in aValues.
                if (usesBulkAttributes)
                {
                    mValues = null;
                    RelAttrValue[] values = GetAttrValues();
                    var indices = new Dictionary<string, int>(values.Length);
                    for (int i = 0; i < values.Length; i++)
                    {
                        // The map is keyed by definition id; if an id occurs twice, the later
                        // index is kept.
                        indices[values[i].AttrDef.Id] = i;  // O(n)
                    }

                    // Entries for Table attributes find no index, because GetAttrValues leaves
                    // them out, and are skipped; if aValues repeats a definition, its last entry
                    // wins.
                    for (int i = 0; i < aValues.Length; i++)
                    {
                        int index = -1;
                        if (indices.TryGetValue(aValues[i].AttrDef.Id, out index))
                        {
                            values[index].Value = aValues[i].Value;  // O(1)
                            values[index].IsValueAssigned = aValues[i].IsValueAssigned;
                        }
                    }

                    // Only bulk entries decide whether a buffer is written. Example: clearing the
                    // last assigned bulk value removes the buffer even while standard values
                    // remain assigned.
                    if (values.Any(v => v.IsValueAssigned && v.AttrDef.StorageType == AttrStorageType.Bulk))
                    {
                        // The whole values array, standard entries included, is handed to the
                        // writer.
                        byte[] buffer = CAttrBulkWriter.WriteAttributesToBytes(values);

                        if (logger.IsDebugEnabled)
                        {
                            string debug = "[" + Encoding.UTF8.GetString(buffer) + "]";
                            logger.Debug("Writing bulk attributes:\n" + debug);
                        }

                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrBulk_Xpm(mRel.Id, buffer);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipSetAttrBulk(mRel.Id, buffer);
                        }
                    }
                    else
                    {
                        // With no assigned bulk entry left, the stored buffer is deleted rather
                        // than replaced by an empty one.
                        if (mRel.wccopo.rcgyxt)
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrBulk_Xpm(mRel.Id);
                        }
                        else
                        {
                            mRel.wccopo.rcgyxu.RelationshipRemoveAttrBulk(mRel.Id);
                        }
                    }
                }

                // Update values.
                mValues = null;

                // Update touched timestamp.
                mRel.Touch();

                // Trace if required.
                qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}]: {2} attribute(s) set by user [Name={3}].",
                  mRel.Id, mRel.RelType.Name,
                  aValues.Length, ((IDatabaseRepository)mRel.wccopo.rcgyxv).UpdateContext.UserName);
            }
            catch (IceNetRuntimeException)
            {
                // Runtime errors pass through unchanged, as in the other public methods.
                throw;
            }
            catch (DatabaseImplException e)
            {
                // A missing relationship id becomes model error 2900; other database errors go to
                // LogAndThrow.
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, mRel.Id));
                CCheckImpl.CheckException(e, DatabaseImplErrorCode.RelationshipIdNotFound, () => ExceptionHelper.ThrowModelError2900(e, e.InternalErrorValues[0]));
                CCheckImpl.LogAndThrow(e);
            }
            catch (Exception e)
            {
                throw ExceptionHelper.CreateRuntimeError1000(e);
            }
        }

        #endregion

        #region Private data

        /// <summary>
        /// Values built by GetAttrValues on the Info path, where null means not loaded; both
        /// setters reset it after writing, and SetAttrValues also resets it before reading again.
        /// </summary>
        private RelAttrValue[] mValues;

        /// <summary>
        /// Logger shared by all instances, used here only for debug dumps of bulk buffers.
        /// </summary>
        private static readonly ILogger logger = qwqhmi.semqkr("ic.md");

        #endregion
    }
}
