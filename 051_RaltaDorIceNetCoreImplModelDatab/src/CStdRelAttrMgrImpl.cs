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
    public class CStdRelAttrMgrImpl
    {
        public CStdRelImpl mRel;

        public CStdRelAttrMgrImpl(CStdRelImpl pRel)
        {
            mRel = pRel;
        }

        /// <summary>
        /// This fills aValues in place from the stored bulk buffer. When nothing is stored, the
        /// entries keep whatever they held on entry.
        /// </summary>
        internal void ReadBulkAttributes(RelAttrValue[] aValues)
        {
            byte[] buffer;

            if (mRel.mRelType.m_xpm)
            {
                mRel.mRelType.mDBAccess.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
            }
            else
            {
                mRel.mRelType.mDBAccess.RelationshipGetAttrBulk(mRel.Id, out buffer);
            }

            if (logger.IsDebugEnabled)
            {
                // The buffer is decoded as UTF-8 only for the debug log, and only when debug
                // logging is on.
                string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                logger.Debug("Reading bulk attributes:\n" + debug);
            }

            if (buffer != null)
            {
                CRelAttrBulkReader.DeserializeValues(buffer, aValues);
            }
        }




        #region IAttrMgr methods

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

        public object GetAttrValue(string attrDefName, out bool isAssigned)
        {
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);
            return GetAttrValue(attrDef, out isAssigned);
        }

        /// <summary>
        /// When nothing is assigned, this returns the type's default value and sets isAssigned to
        /// false. It never returns null only because a value is missing.
        /// </summary>
        public object GetAttrValue(IRelAttrDef pAttrDef, out bool isAssigned)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);
            mRel.mRelType.mRepo.EnlistAttrDef(pAttrDef);

            isAssigned = false;

            // When the cache is filled, it answers the call without touching storage. An attribute
            // missing from the cache, such as a Loose one, returns the type default with
            // isAssigned false.
            if (mValues != null)
            {
                object value = null;

                int index = Array.FindIndex<RelAttrValue>(mValues, v => v.AttrDef == pAttrDef);
                if (index >= 0)
                {
                    isAssigned = mValues[index].IsValueAssigned;
                    value = mValues[index].Value;
                }
                else
                {
                    value = StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
                }
                return value;
            }

            // This path always reports isAssigned as true, even when the attribute holds no stored
            // value.
            if (mRel.mRelType.m_storageType != SqlBridge.RelationshipStorageType.NotInUse)
            {
                isAssigned = true;
                return mRel.mRelType.mRepo.mDBBufferConv.StdRelGetAttrValue(mRel.mRelType.mRepo, mRel, pAttrDef);
            }

            try
            {
                AttrValueType valueType = pAttrDef.AttrType.ValueType;
                bool isAvailable = false;
                object dbValue = null;

                if (pAttrDef.StorageType == AttrStorageType.Bulk)
                {
                    byte[] buffer;
                    if (mRel.mRelType.m_xpm)
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
                    }
                    else
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrBulk(mRel.Id, out buffer);
                    }
                    if (logger.IsDebugEnabled)
                    {
                        string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                        logger.Debug("Reading bulk attributes:\n" + debug);
                    }
                    if (buffer != null)
                    {
                        // Only the requested attribute is deserialized, into a one-element array.
                        // A null buffer leaves isAvailable false, so the type default is returned.
                        var arrValues = new RelAttrValue[1] { new RelAttrValue {AttrDef = pAttrDef, IsValueAssigned = false, Value = null } };
                        CRelAttrBulkReader.DeserializeValues(buffer, arrValues);
                        isAvailable = arrValues[0].IsValueAssigned;
                        dbValue = arrValues[0].Value;
                    }
                }
                else
                {
                    if (mRel.mRelType.m_xpm)
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrValue_Xpm(mRel.Id, pAttrDef.Id, valueType,
                        out dbValue, out isAvailable);
                    }
                    else
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrValue(mRel.Id, pAttrDef.Id, valueType,
                        out dbValue, out isAvailable);
                    }
                }

                object attrValue = null;

                if (isAvailable)
                {
                    attrValue = dbValue;
                    isAssigned = true;
                }
                else
                {
                    attrValue = StdAttrValueHelper.GetDefaultValue(valueType);
                }

                return attrValue;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERROR, () => CExceptionHelper.ThrowDatabaseQueryException(e, mRel.Id));
                CSqlApiHelper.ThrowDatabaseError(e);

                throw;
            }
            catch (Exception e)
            {
                throw CExceptionHelper.GetGenericException(e);
            }
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out object value)
        {
            bool isAssigned;
            value = GetAttrValue(pAttrDef, out isAssigned);
            return isAssigned;
        }

        /// <summary>
        /// The value type is checked before reading, so asking for the wrong type throws instead of
        /// returning false. A stored value of the wrong runtime type also throws, while a missing
        /// value gives the default and false.
        /// </summary>
        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out string value)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.String &&
                pAttrDef.AttrType.ValueType != AttrValueType.Big_String)
            {
                CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(string));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is string))
                {
                    CExceptionHelper.ThrowIceNetRuntimeException(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (string)obj;
            }
            else
            {
                value = (string)StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out bool value)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
            {
                CExceptionHelper.ThrowInvalidAttrSpecTypeException(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(bool));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is bool))
                {
                    CExceptionHelper.ThrowIceNetRuntimeException(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (bool)obj;
            }
            else
            {
                value = (bool)StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out long value)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Int)
            {
                CExceptionHelper.ThrowInvalidAttrSpecTypeException(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(long));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is long))
                {
                    CExceptionHelper.ThrowIceNetRuntimeException(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (long)obj;
            }
            else
            {
                value = (long)StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out double value)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
            {
                CExceptionHelper.ThrowInvalidAttrSpecTypeException(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(double));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is double))
                {
                    CExceptionHelper.ThrowIceNetRuntimeException(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (double)obj;
            }
            else
            {
                value = (double)StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(IRelAttrDef pAttrDef, out DateTime value)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);

            // Check value type.
            if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
            {
                CExceptionHelper.ThrowInvalidAttrSpecTypeException(null, mRel.Id, pAttrDef.RelType.Name, pAttrDef.Name,
                pAttrDef.AttrType.ValueType, typeof(DateTime));
            }

            bool isAssigned;
            object obj = GetAttrValue(pAttrDef, out isAssigned);
            if (isAssigned)
            {
                if (!(obj is DateTime))
                {
                    CExceptionHelper.ThrowIceNetRuntimeException(null,
                    $"CStdRelAttrMgrImpl.TryGetAttrValue error: " +
                    $"database value does not match attribute value type " +
                    $"of attribute definition [FullName={pAttrDef.RelType.Name}," +
                    $"{pAttrDef.Name}].");
                }
                value = (DateTime)obj;
            }
            else
            {
                value = (DateTime)StdAttrValueHelper.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }
            return isAssigned;
        }

        public bool TryGetAttrValue(string attrDefName, out object value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out string value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out bool value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out long value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out double value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public bool TryGetAttrValue(string attrDefName, out DateTime value)
        {
            // Check arguments.
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            // Get attribute definition.
            IRelAttrDef attrDef = ((IRelType)mRel.mRelType).GetAttrDefByName(attrDefName);

            // Call object method.
            return TryGetAttrValue(attrDef, out value);
        }

        public void SetAttrValue(string attrDefName, object attrValue)
        {
            CSqlApiHelper.CheckMandatoryStringArg(nameof(attrDefName), attrDefName, true);

            IRelAttrDef attrDef = mRel.RelType.GetAttrDefByName(attrDefName);

            // Call object method.
            SetAttrValue(attrDef, attrValue);
        }

        /// <summary>
        /// This writes or, for a null attrValue, removes one attribute. Bulk attributes are read,
        /// changed and written back together, while Single ones are written as a single record.
        /// </summary>
        public void SetAttrValue(IRelAttrDef pAttrDef, object attrValue)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(pAttrDef), pAttrDef);
            mRel.mRelType.mRepo.EnlistAttrDef(pAttrDef);

            try
            {
                // For Bulk storage, the whole packed buffer is rewritten to change one attribute.
                // So every Bulk value of the relationship type is read first, and the others
                // survive the write.
                RelAttrValue[] values = null;
                int attrIndex = -1;

                if (pAttrDef.StorageType == AttrStorageType.Bulk)
                {
                    values = mRel.RelType.GetAttrDefs()
                        .Where(attrDef => attrDef.StorageType == AttrStorageType.Bulk)
                        .ToList()
                        .ConvertAll(attrDef => new RelAttrValue { AttrDef = attrDef, IsValueAssigned = false, Value = null })
                        .ToArray();
                    this.ReadBulkAttributes(values);
                    // The lookup compares definitions by reference. attrIndex stays -1 when
                    // pAttrDef is not among this type's Bulk definitions, and the
                    // values[attrIndex] access below then fails.
                    attrIndex = Array.FindIndex<RelAttrValue>(values, va => va.AttrDef == pAttrDef);
                }

                // A null value means "remove", so only non-null values are checked for type and
                // range. The check comes after the bulk read and before any write, so a bad value
                // leaves storage untouched.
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

                    // Once the last Bulk value is cleared, the stored buffer is removed instead of
                    // being written as an empty one.
                    if (values.Any(v => v.IsValueAssigned))
                    {
                        byte[] buffer = CRelAttrBulkWriter.SerializeValues(values);

                        if (logger.IsDebugEnabled)
                        {
                            string debug = "[" + Encoding.UTF8.GetString(buffer) + "]";
                            logger.Debug("Writing bulk attributes:\n" + debug);
                        }

                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrBulk_Xpm(mRel.Id, buffer);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrBulk(mRel.Id, buffer);
                        }
                    }
                    else
                    {
                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrBulk_Xpm(mRel.Id);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrBulk(mRel.Id);
                        }
                    }
                }
                else
                {
                    // The same one-record array serves both the set and the remove call. On
                    // removal AttrValue is null, so only the ids in the record matter.
                    var attrValues = new RelAttrValueRecord[] {  new RelAttrValueRecord
                    {
                        RelId = mRel.Id,
                        AttrDefId = pAttrDef.Id,
                        ValueType = pAttrDef.AttrType.ValueType,
                        AttrValue = attrValue
                    }};

                    if (attrValue != null)
                    {
                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrValues_Xpm(mRel.Id, attrValues);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrValues(mRel.Id, attrValues);
                        }
                    }
                    else
                    {
                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrValues_Xpm(mRel.Id, attrValues);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrValues(mRel.Id, attrValues);
                        }
                    }
                }

                // Update values.
                mValues = null;

                // Update touched timestamp.
                mRel.Touch();

                // Trace if required.
                CInstanceTracer.TraceEventInfo("DCL-1000: Relationship [ID={0}] of type [Name={1}]: attribute [Name={2},{3}] set by user [Name={4}].",
                mRel.Id, mRel.RelType.Name,
                pAttrDef.RelType.Name, pAttrDef.Name, ((IDatabaseRepository)mRel.mRelType.mRepo).UpdateContext.UserName);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERROR, () => CExceptionHelper.ThrowDatabaseQueryException(e, mRel.Id));
                // This mapping reads e.InternalErrorValues[0], so for ERR_INTERNAL_ERRORVALCNT the
                // value list is expected to hold at least one entry.
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERRORVALCNT, () => CExceptionHelper.ThrowDatabaseQueryException(e, e.InternalErrorValues[0]));
                CSqlApiHelper.ThrowDatabaseError(e);
            }
            catch (Exception e)
            {
                throw CExceptionHelper.GetGenericException(e);
            }
        }

        /// <summary>
        /// The result is always a clone, so callers may change the returned entries without
        /// touching the cache. The first call fills mValues, and later calls are served from it
        /// until a set clears it.
        /// </summary>
        public RelAttrValue[] GetAttrValues()
        {
            if (mValues != null)
            {
                return (RelAttrValue[])mValues.Clone();
            }

            // When the type uses a storage mode other than NotInUse, the values come from the
            // buffer converter and mValues is never filled on this path.
            if (mRel.mRelType.m_storageType != SqlBridge.RelationshipStorageType.NotInUse)
            {
                return mRel.mRelType.mRepo.mDBBufferConv.StdRelGetAttrValues(mRel.mRelType.mRepo, mRel);
            }

            try
            {
                IRelAttrDef[] attrDefs = ((IRelType)mRel.mRelType).GetAttrDefs();
                bool usesBulkAttributes = false;

                RelAttrValueRecord[] dbValues;
                if (mRel.mRelType.m_xpm)
                {
                    mRel.mRelType.mDBAccess.RelationshipGetAttrValues_Xpm(mRel.Id, (IRelType)mRel.mRelType, out dbValues);
                }
                else
                {
                    mRel.mRelType.mDBAccess.RelationshipGetAttrValues(mRel.Id, out dbValues);
                }

                var values = new List<RelAttrValue>(attrDefs.Length);

                foreach (IRelAttrDef attrDef in attrDefs)
                {
                    AttrValueType valueType = attrDef.AttrType.ValueType;

                    var value = new RelAttrValue
                    {
                        AttrDef = attrDef,
                        Value = StdAttrValueHelper.GetDefaultValue(valueType),
                        IsValueAssigned = false
                    };

                    // Loose attributes are left out of the result entirely, not returned with
                    // default values.
                    if (attrDef.StorageType == AttrStorageType.Loose)
                    {
                        continue;
                    }
                    // Bulk entries start with default values and unassigned. They are filled from
                    // the packed buffer only after every definition has been walked.
                    if (attrDef.StorageType == AttrStorageType.Bulk)
                    {
                        usesBulkAttributes = true;
                        values.Add(value);
                        continue;
                    }
                    else
                    {
                        string attrDefId = attrDef.Id;

                        // Every record is scanned, so if two records share the same AttrDefId, the
                        // later one wins.
                        foreach (var dbValue in dbValues)
                        {
                            if (dbValue.AttrDefId == attrDefId)
                            {
                                // Outside the _Xpm path a Bool comes back from storage as a long,
                                // and any non-zero value counts as true. On the _Xpm path the
                                // stored object is used as it is.
                                if ((valueType == AttrValueType.Bool) && (!mRel.mRelType.m_xpm))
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

                // The cache is assigned before the bulk read, so the deserializer writes straight
                // into the cached array. If that read throws, mValues already holds the Single
                // values, but the Bulk entries are still at their defaults.
                mValues = values.ToArray();

                if (usesBulkAttributes)
                {
                    byte[] buffer;

                    if (mRel.mRelType.m_xpm)
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrBulk_Xpm(mRel.Id, out buffer);
                    }
                    else
                    {
                        mRel.mRelType.mDBAccess.RelationshipGetAttrBulk(mRel.Id, out buffer);
                    }

                    if (logger.IsDebugEnabled)
                    {
                        string debug = "[" + ((buffer != null) ? Encoding.UTF8.GetString(buffer) : "") + "]";
                        logger.Debug("Reading bulk attributes:\n" + debug);
                    }

                    // A null buffer means nothing is stored in bulk, and the Bulk entries then
                    // keep their defaults.
                    if (buffer != null)
                    {
                        CRelAttrBulkReader.DeserializeValues(buffer, mValues);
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
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERROR, () => CExceptionHelper.ThrowDatabaseQueryException(e, mRel.Id));
                CSqlApiHelper.ThrowDatabaseError(e);

                throw;
            }
            catch (Exception e)
            {
                throw CExceptionHelper.GetGenericException(e);
            }
        }

        protected void CheckAttrValueType(IRelAttrDef pAttrDef, object attrValue)
        {
            // Check argument 'attrValue'.

            AttrValueType valueType = pAttrDef.AttrType.ValueType;

            if (valueType == AttrValueType.String || valueType == AttrValueType.Big_String)
            {
                if (!(attrValue is string))
                {
                    CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
                // Single-stored strings are limited to LooseStringMaxLen. Every string, whatever
                // its storage, must also pass the big-string length check.
                if (pAttrDef.StorageType == AttrStorageType.Single)
                {
                    CSqlApiHelper.CheckStringLengthRange(nameof(attrValue), (string)attrValue,
                    StdAttrValueHelper.LooseStringMaxLen);
                }
                CSqlApiHelper.CheckBigStringLengthRange(nameof(attrValue), (string)attrValue);
            }
            else if (valueType == AttrValueType.Bool)
            {
                if (!(attrValue is bool))
                {
                    CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else if (valueType == AttrValueType.Int)
            {
                // Int attributes accept only a boxed long. A boxed int fails this check even when
                // its value fits.
                if (!(attrValue is long))
                {
                    CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else if (valueType == AttrValueType.Real)
            {
                if (!(attrValue is double))
                {
                    CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
                double values = (double)attrValue;
                // NaN and both infinities are refused, which leaves only finite doubles able to be
                // stored.
                if (double.IsNaN(values) || double.IsNegativeInfinity(values) || double.IsPositiveInfinity(values))
                {
                    CExceptionHelper.ThrowInvalidAttrValueException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name);
                }
            }
            else if (valueType == AttrValueType.DateTime)
            {
                if (!(attrValue is DateTime))
                {
                    CExceptionHelper.ThrowInvalidAttrValueTypeException(null, mRel.Id, pAttrDef.RelType.Name,
                    pAttrDef.Name, valueType, attrValue.GetType());
                }
            }
            else
            {
                // This is reached only for a value type that none of the branches above handles.
                throw CExceptionHelper.GetIceNetRuntimeException(null,
                "CStdRelAttrMgrImpl.CheckAttrValueType: invalid value type");
            }
        }

        /// <summary>
        /// This writes a batch of values in one call. Unassigned entries remove the stored value.
        /// Afterwards the cache is cleared, the relationship is touched and one trace line records
        /// the count.
        /// </summary>
        public void SetAttrValues(RelAttrValue[] aValues)
        {
            CSqlApiHelper.CheckMandatoryArg(nameof(aValues), aValues);
            // The arguments are checked before the try block, so a null array or a null AttrDef
            // throws straight from the checker and is not wrapped as a generic exception. An
            // assigned value must not be null, while an unassigned one may carry anything.
            Array.ForEach(aValues, v =>
            {
                CSqlApiHelper.CheckMandatoryArg(nameof(aValues) + "[i].AttrDef", v.AttrDef);
                if (v.IsValueAssigned)
                {
                    CSqlApiHelper.CheckMandatoryArg(nameof(aValues) + "[i].Value", v.Value);
                }

                mRel.mRelType.mRepo.EnlistAttrDef(v.AttrDef);
            });

            try
            {
                IRelAttrDef[] attrDefs = mRel.RelType.GetAttrDefs();
                bool usesBulkAttributes = false;
                var attrValues = new List<RelAttrValueRecord>();
                var removedValues = new List<RelAttrValueRecord>();

                foreach (var attrValue in aValues)
                {
                    // This rejects definitions that belong to another relationship type before
                    // anything is written, so a mixed array fails as a whole and leaves nothing
                    // half-stored.
                    if (!attrDefs.Contains(attrValue.AttrDef))
                    {
                        // This could happen if the attribute values was read from other relationship types.
                        CExceptionHelper.ThrowInvalidAttrDefinitionException(null, mRel.Id, mRel.RelType.Name,
                        attrValue.AttrDef.RelType.Name, attrValue.AttrDef.Name);
                    }
                    if (attrValue.IsValueAssigned)
                    {
                        CheckAttrValueType(attrValue.AttrDef, attrValue.Value);
                    }

                    // Loose attributes are checked for type but never stored here. They add no
                    // record and do not set usesBulkAttributes.
                    if (attrValue.AttrDef.StorageType == AttrStorageType.Loose)
                    {
                        continue;
                    }
                    if (attrValue.AttrDef.StorageType == AttrStorageType.Bulk)
                    {
                        usesBulkAttributes = true;
                    }
                    else if (attrValue.AttrDef.StorageType == AttrStorageType.Single)
                    {
                        var record = new RelAttrValueRecord
                        {
                            RelId = mRel.Id,
                            AttrDefId = attrValue.AttrDef.Id,
                            ValueType = attrValue.AttrDef.AttrType.ValueType,
                            AttrValue = attrValue.Value
                        };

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
                        // This is reached only for a storage type that is not Loose, Bulk or
                        // Single.
                        CExceptionHelper.ThrowIceNetRuntimeException(null, "CStdRelAttrMgrIml.SetAttrValues(): invalid storage type.");
                    }
                }

                // Single values are written first, then the removals, and the bulk buffer comes
                // last. The bulk step reads the relationship back through GetAttrValues, so the
                // single rows must already be in place when it does.
                if (attrValues.Count > 0)
                {
                    var records = attrValues.ToArray();
                    if (mRel.mRelType.m_xpm)
                    {
                        mRel.mRelType.mDBAccess.RelationshipSetAttrValues_Xpm(mRel.Id, records);
                    }
                    else
                    {
                        mRel.mRelType.mDBAccess.RelationshipSetAttrValues(mRel.Id, records);
                    }
                }

                if (removedValues.Count > 0)
                {
                    var records = removedValues.ToArray();
                    if (mRel.mRelType.m_xpm)
                    {
                        mRel.mRelType.mDBAccess.RelationshipRemoveAttrValues_Xpm(mRel.Id, records);
                    }
                    else
                    {
                        mRel.mRelType.mDBAccess.RelationshipRemoveAttrValues(mRel.Id, records);
                    }
                }

                if (usesBulkAttributes)
                {
                    // The cache is cleared first so that GetAttrValues reads the rows just written
                    // together with the stored bulk buffer, and not an older cached snapshot.
                    mValues = null;
                    RelAttrValue[] values = GetAttrValues();
                    var indices = new Dictionary<string, int>(values.Length);
                    for (int i = 0; i < values.Length; i++)
                    {
                        // Keying by AttrDef.Id means that if aValues names the same attribute
                        // twice, the later entry wins, because each pass overwrites the slot the
                        // earlier one filled.
                        indices[values[i].AttrDef.Id] = i;  // O(n)
                    }

                    for (int i = 0; i < aValues.Length; i++)
                    {
                        int index = -1;
                        if (indices.TryGetValue(aValues[i].AttrDef.Id, out index))
                        {
                            values[index].Value = aValues[i].Value;  // O(1)
                            values[index].IsValueAssigned = aValues[i].IsValueAssigned;
                        }
                    }

                    // The check looks only at Bulk entries, because values also holds the Single
                    // attributes and those must not keep an empty bulk buffer alive. When no Bulk
                    // value is assigned, the whole buffer is removed rather than written empty.
                    if (values.Any(v => v.IsValueAssigned && v.AttrDef.StorageType == AttrStorageType.Bulk))
                    {
                        // The serializer gets every value, Single ones included. The values from
                        // aValues have already been merged in, so attributes the caller did not
                        // mention keep their stored bulk contents.
                        byte[] buffer = CRelAttrBulkWriter.SerializeValues(values);

                        if (logger.IsDebugEnabled)
                        {
                            string debug = "[" + Encoding.UTF8.GetString(buffer) + "]";
                            logger.Debug("Writing bulk attributes:\n" + debug);
                        }

                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrBulk_Xpm(mRel.Id, buffer);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipSetAttrBulk(mRel.Id, buffer);
                        }
                    }
                    else
                    {
                        if (mRel.mRelType.m_xpm)
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrBulk_Xpm(mRel.Id);
                        }
                        else
                        {
                            mRel.mRelType.mDBAccess.RelationshipRemoveAttrBulk(mRel.Id);
                        }
                    }
                }

                // Update values.
                mValues = null;

                // Update touched timestamp.
                mRel.Touch();

                // Trace if required.
                CInstanceTracer.TraceEventInfo("DCL-1000: Relationship [ID={0}] of type [Name={1}]: {2} attribute(s) set by user [Name={3}].",
                  mRel.Id, mRel.RelType.Name,
                  aValues.Length, ((IDatabaseRepository)mRel.mRelType.mRepo).UpdateContext.UserName);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException e)
            {
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERROR, () => CExceptionHelper.ThrowDatabaseQueryException(e, mRel.Id));
                CSqlApiHelper.CheckDatabaseError(e, DatabaseImplErrorCode.ERR_INTERNAL_ERRORVALCNT, () => CExceptionHelper.ThrowDatabaseQueryException(e, e.InternalErrorValues[0]));
                CSqlApiHelper.ThrowDatabaseError(e);
            }
            catch (Exception e)
            {
                throw CExceptionHelper.GetGenericException(e);
            }
        }

        #endregion

        #region Private data

        private RelAttrValue[] mValues;

        private static readonly ILogger logger = CLoggerFactory.GetLogger("ic.md");

        #endregion
    }
}
