/*
 * Models one relationship type of a repository: its name, descriptions, cardinalities, ordering
 * flags and extended flag, kept in step with the database through the repository's IDatabase.
 * Every property setter goes through SetRelType, which validates the arguments, writes the whole
 * record and only then updates the fields. Related object types, annotations and relationships are
 * read from the database on demand. Attribute definitions are cached in mAttrDefs after their
 * first load, and relationships built here are stored in the repository's m_buffRelationship by
 * RelId. Mutating calls first check that the owning package is open for edit and that arguments
 * belong to the same repository, then call the database and map DatabaseImplException codes to
 * model errors.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    [System.Diagnostics.DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
    public class RelType
        : aqdjtn, IRelType, IAnnotationTarget
    {
        /// <summary>
        /// The aqdjtn members forward to members of this class: ywyqgx detaches the object, ywyqgy
        /// and ywyqhb build relationship objects from database records, ywyqhc fetches
        /// relationships for an object and direction, and ywyqgz removes an attribute definition
        /// from the in-memory cache only, without a database call.
        /// </summary>
        RelationshipStorageType aqdjtn.rcgyxs => RelationshipStorageType;
        bool aqdjtn.rcgyxt { get => IsExtended; set => IsExtended = value; }
        void aqdjtn.ywyqgx() => ReleaseMemberDataSetIsInvalid();
        aqdjtq aqdjtn.ywyqgy(RelRecord sRecord) => _CreateRelationship(sRecord);
        void aqdjtn.ywyqgz(aqdjtl pAttrDef) => _RemoveAttrDef(pAttrDef);
        IDatabase aqdjtn.rcgyxu => Database;
        aqdjtv aqdjtn.rcgyxv => mRepository;
        aqdjtq[] aqdjtn.ywyqhb(aqdjtp pObject, RelArcRecord[] aRecords) => _CreateRelationships(pObject, aRecords);
        IRelationship[] aqdjtn.ywyqhc(aqdjtp pObject, RelDirection direction) => _GetRelationships(pObject, direction);
        internal delegate void Callback<A, B>(A a, B b);

        // records
        public string                       RelTypeId;
        /// <summary>
        /// The m-prefixed fields are public and are written directly by SetRelType after a
        /// successful database update; assigning them from outside changes only memory and skips
        /// validation and persistence.
        /// </summary>
        public string                       mName;
        public string                       mDisplayName;
        public string                       mDescription;
        public string                       mDescriptionFrom;
        public string                       mDescriptionTo;
        /// <summary>
        /// CardFrom and CardTo are public fields, so writing them directly bypasses the validation
        /// and database update that the CardinalityFrom and CardinalityTo setters perform through
        /// SetRelType.
        /// </summary>
        public Cardinality                  CardFrom;
        public Cardinality                  CardTo;
        private bool                        mIsOrderedFrom;
        private bool                        mIsOrderedTo;

        /// <summary>
        /// True from construction until ReleaseMemberDataSetIsInvalid sets it to false; IsValid
        /// reports it.
        /// </summary>
        public bool                         mIsValid;
        /// <summary>
        /// Becomes true once GetAttrDefs has merged the database rows into mAttrDefs. Nothing in
        /// this class sets it back to false, so every later call is answered from the cache alone.
        /// </summary>
        private bool                        mIsAttrDefsValid = false;

        public string                       PackId;
        public aqdjtv           mRepository;
        /// <summary>
        /// Attribute definitions in their current order. CreateAttrDef may append to it before the
        /// first load, which is why GetAttrDefs skips database rows whose Id is already present
        /// here.
        /// </summary>
        private List<IRelAttrDef>           mAttrDefs = new List<IRelAttrDef>();

        // special properties
        private bool mIsExtended;

        /// <summary>
        /// Stores the values exactly as given, with no validation and no database access; the new
        /// object starts valid.
        /// </summary>
        public RelType(aqdjtv pRepository, string packId, string id, string name, string displayName,
                       string descr, string descrFrom, string descrTo, Cardinality cardFrom, Cardinality cardTo,
                       bool isOrderedFrom, bool isOrderedTo, bool isExtended)
        {
            this.RelTypeId        = id;
            this.mName            = name;
            this.mDisplayName     = displayName;
            this.mDescription     = descr;
            this.mDescriptionFrom = descrFrom;
            this.mDescriptionTo   = descrTo;
            this.CardFrom         = cardFrom;
            this.CardTo           = cardTo;
            this.mIsOrderedFrom   = isOrderedFrom;
            this.mIsOrderedTo     = isOrderedTo;
            this.mIsValid         = true;
            this.PackId           = packId;
            this.mRepository      = pRepository;
            this.mIsExtended      = isExtended;
        }

        #region IModelObject

        public string Id
        {
            get { return RelTypeId; }
        }

        public string Name
        {
            get { return mName; }
            // Like every setter in this class, this passes the current values of all other
            // properties, so SetRelType writes one complete record. Setting Name to its present
            // value still updates the database but skips the rename notification.
            set { SetRelType(value, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public string DisplayName
        {
            get { return mDisplayName; }
            set { SetRelType(this.Name, value, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public string Description
        {
            get { return mDescription; }
            set { SetRelType(this.Name, this.DisplayName, value, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public IPackage Package
        {
            // Resolved through the repository by PackId on every read, so it follows MoveToPackage
            // at once; it needs mRepository, which ReleaseMemberDataSetIsInvalid clears.
            get { return GetPackage(); }
        }

        public bool IsValid { get { return this.mIsValid; } }

        /// <summary>
        /// Detaches the object: IsValid turns false, and the attribute cache and repository
        /// reference are cleared, so members that reach mAttrDefs, mRepository, Database or
        /// Repository can no longer be used afterwards.
        /// </summary>
        public void ReleaseMemberDataSetIsInvalid()
        {
            this.mIsValid    = false;
            this.mAttrDefs   = null;
            this.mRepository = null;
        }

        public IPackage GetPackage()
        {
            return this.mRepository.GetPackageById(this.PackId);
        }

        /// <summary>
        /// Checks run in this order: non-null target, same repository, both the current and the
        /// target package open for edit, then the dependency check for the move. Only then is the
        /// database changed.
        /// </summary>
        public void MoveToPackage(IPackage pPackage)
        {
            CheckUtils.CheckParamNotNull("pPackage", pPackage);
            Repository.CheckMatchingRepository(pPackage);
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);
            CheckUtils.CheckModelEntityOpenForEdit(pPackage);
            Repository.Dependencies.VerifyRelTypeMove(this, pPackage);

            try
            {
                // The database move comes first and PackId changes only if it returns, so a failed
                // move leaves the object listed in its old package.
                this.mRepository.Database.RelTypeMoveToPackage(this.RelTypeId, pPackage.Id);
                this.PackId = pPackage.Id;
            }
            catch (IceNetRuntimeException)
            {
                // Model and runtime errors raised by the checks or helpers pass through unchanged;
                // only database errors are translated below.
                throw;
            }
            catch (DatabaseImplException ex)
            {
                // Known error codes become specific model errors: a missing rel type gives 2500
                // and a missing package gives 2200, each reporting InternalErrorValues[0]. Any
                // other code goes to ConvertDatabaseImplException.
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.PackageIdNotFound, delegate() { ExceptionHelper.ThrowModelError2200(ex, ex.InternalErrorValues[0]); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                // Any other exception is wrapped as runtime error 1000.
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Removes the type in a fixed order: unlink it from the related object types on both
        /// sides, notify the repository, destroy the annotations of the type and of its attribute
        /// definitions, delete the extended data if present, then delete the type row.
        /// </summary>
        public void Destroy()
        {
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);

            try
            {
                // Related types are read from the database here, before RelTypeDelete, because
                // GetRelatedTypes raises model error 2500 when the database no longer reports the
                // row. Each related type receives a new StructDirectedRelType for its own side,
                // passed to kvktya, the same call RemoveObjType makes.
                foreach (IObjType ot in GetRelatedTypes(Direction.From))
                {
                    aqdjth arc = new StructDirectedRelType(this, Direction.From);
                    ((aqdjtm)ot).kvktya(arc);
                }
                foreach (IObjType ot in GetRelatedTypes(Direction.To))
                {
                    aqdjth arc = new StructDirectedRelType(this, Direction.To);
                    ((aqdjtm)ot).kvktya(arc);
                }

                // The repository is notified before the annotations are destroyed and before the
                // database rows are deleted, so an exception later in this method comes after the
                // notification has already been sent.
                this.mRepository.NotifyDeleteRelType(this);

                // remove annotations of the reltype
                foreach (IObject obj in GetAnnotations())
                {
                    obj.Destroy();
                }

                // remove annotations of the attrdefs of the reltype
                foreach (IRelAttrDef attrDef in GetAttrDefs())
                {
                    foreach (IObject obj in attrDef.GetAnnotations())
                    {
                        obj.Destroy();
                    }
                }

                // The _Xpm delete runs only for extended types and always before the main
                // RelTypeDelete.
                if (IsExtended)
                {
                    Database.RelTypeDelete_Xpm(this.RelTypeId);
                }

                Database.RelTypeDelete(this.RelTypeId);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        #endregion // IModelObject

        #region IRelType

        public string DescriptionFrom
        {
            get { return mDescriptionFrom; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, value, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public string DescriptionTo
        {
            get { return mDescriptionTo; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, value, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public Cardinality CardinalityFrom
        {
            get { return CardFrom; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, value, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public Cardinality CardinalityTo
        {
            get { return CardTo; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, value, this.IsOrderedFrom, this.IsOrderedTo, this.IsExtended); }
        }

        public bool IsOrderedFrom
        {
            get { return mIsOrderedFrom; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, value, this.IsOrderedTo, this.IsExtended); }
        }

        public bool IsOrderedTo
        {
            get { return mIsOrderedTo; }
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, value, this.IsExtended); }
        }

        public string GetDescription(Direction direction)
        {
            // Any direction other than From yields DescriptionTo.
            if (direction == Direction.From)
            {
                return this.DescriptionFrom;
            }
            else
            {
                return this.DescriptionTo;
            }
        }

        /// <summary>
        /// Reads the arc records from the database on every call, with no caching. Only arcs whose
        /// Direction matches are kept, in record order, each resolved through the repository by
        /// ObjTypeId. A type with no arcs on that side gives an empty array.
        /// </summary>
        public IObjType[] GetRelatedTypes(Direction direction)
        {
            try
            {
                bool isInDb;
                RelTypeRecord sRecord;
                ArcTypeRecord[] sRecords;
                Database.RelTypeGetDetails(this.RelTypeId, out isInDb, out sRecord, out sRecords);
                // A rel type the database does not know is reported as model error 2500 with this
                // Id, not as an empty result.
                if (!isInDb)
                {
                    ExceptionHelper.ThrowModelError2500(null, this.RelTypeId);
                }

                List<IObjType> relatedTypes = new List<IObjType>();
                foreach (ArcTypeRecord sDummy in sRecords)
                {
                    if (sDummy.Direction == direction)
                    {
                        IObjType ot = mRepository.GetObjTypeById(sDummy.ObjTypeId);
                        relatedTypes.Add(ot);
                    }
                }
                return relatedTypes.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.ConvertDatabaseImplException(ex);
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Links pObjType to one side of this type. The argument checks and the dependency check
        /// run before anything is written, and annotation types are refused.
        /// </summary>
        public void AddObjType(IObjType pObjType, Direction direction)
        {
            CheckUtils.CheckParamNotNull("pObjType", pObjType);
            Repository.CheckMatchingRepository(pObjType);
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);
            Repository.Dependencies.VerifyRelatedType(this, pObjType);

            // An object type is rejected with model error 3304 when ModelUtils.IsSubtypeOf reports
            // it as a subtype of Core.Annotation.
            if (ModelUtils.IsSubtypeOf(pObjType, this.mRepository.GetObjTypeByName("Core.Annotation")))
            {
                ExceptionHelper.ThrowModelError3304(null, pObjType.Name);
            }

            try
            {
                // The role row is written before the object type is told about the new arc, so a
                // database failure means kvktxz is never called.
                Database.RelTypeCreateRole(this.RelTypeId, direction, pObjType.Id);

                aqdjth arc = new StructDirectedRelType(this, direction);
                ((aqdjtm)pObjType).kvktxz(arc);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.ReferentialIntegrity, delegate() { ExceptionHelper.ThrowDatabaseError4008(ex, ex.InternalErrorValues[0]); });
                // A role that already exists on the same side maps to 2508, naming this type, the
                // object type and the direction.
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeRelatedObjTypeAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2508(ex, this.mName, pObjType.Name, direction); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Fuegt pObjType und seine Subtypen der uebergebenen Liste von ObjTypen hinzu.
        /// </summary>
        private void recursiveAddObjType(IObjType pObjType, UniqueSet<IObjType> pObjTypes)
        {
            // The membership test before recursing ensures that a type reached through several
            // paths is added once and its subtypes are expanded once.
            if (!pObjTypes.Contains(pObjType))
            {
                pObjTypes.Add(pObjType);

                foreach (IObjType subtype in pObjType.GetSubtypes())
                {
                    recursiveAddObjType(subtype, pObjTypes);
                }
            }
        }

        /// <summary>
        /// Removes pObjType from one side. It also works out which types lose coverage: the related
        /// types plus all their subtypes, minus whatever the remaining related types still cover
        /// with their own subtypes.
        /// </summary>
        public void RemoveObjType(IObjType pObjType, Direction direction)
        {
            CheckUtils.CheckParamNotNull("pObjType", pObjType);
            Repository.CheckMatchingRepository(pObjType);
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);

            try
            {
                // Worked example: related types A and B, where B is a subtype of A; removing A
                // gives the full set {A, B}, the kept list [B], the kept set {B}, and so
                // remTypeIds is [A]. If B were unrelated to A and A had a subtype A1, remTypeIds
                // would be [A, A1].
                IObjType[]  relatedObjTypes = GetRelatedTypes(direction);
                UniqueSet<IObjType>  relatedObjTypesWithSubtypes = new UniqueSet<IObjType>();
                foreach (IObjType objType in relatedObjTypes)
                {
                    recursiveAddObjType(objType, relatedObjTypesWithSubtypes);
                }

                List<IObjType>  objTypesToKeep = new List<IObjType>();
                // The != test on interface references compares instances, so pObjType must be the
                // same object the repository returned for the related type; any other instance
                // would be kept.
                foreach (IObjType objType in relatedObjTypes)
                {
                    if (objType != pObjType)
                    {
                        objTypesToKeep.Add(objType);
                    }
                }
                UniqueSet<IObjType>  objTypesToKeepWithSubtypes = new UniqueSet<IObjType>();
                foreach (IObjType objType in objTypesToKeep)
                {
                    recursiveAddObjType(objType, objTypesToKeepWithSubtypes);
                }

                // Only types reachable from the removed type and not from any kept type are
                // collected; the database receives these Ids together with pObjType.Id.
                List<string>    remTypeIds = new List<string> ();
                foreach (IObjType objType in relatedObjTypesWithSubtypes)
                {
                    if (!objTypesToKeepWithSubtypes.Contains(objType))
                    {
                        remTypeIds.Add(objType.Id);
                    }
                }
                string[]    remTypeIdsArr = remTypeIds.ToArray();
                // Extended types get a prepare step with the same Id list before the main role
                // delete.
                if (IsExtended)
                {
                    Database.RelTypeDeleteRolePrepare_Xpm(this.RelTypeId, direction, remTypeIdsArr);
                }

                Database.RelTypeDeleteRole(this.RelTypeId, direction, pObjType.Id,
                                           remTypeIdsArr);

                // The object type is told about the removed arc only after the database delete has
                // returned.
                aqdjth arc = new StructDirectedRelType(this, direction);
                ((aqdjtm)pObjType).kvktya(arc);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.ReferentialIntegrity, delegate() { ExceptionHelper.ThrowDatabaseError4008(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeRelatedObjTypeNotFound, delegate() { ExceptionHelper.ThrowModelError2509(ex, this.mName, pObjType.Name, direction); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Creates one attribute definition. Names are validated and checked for the repository,
        /// the package must be open, and the attribute type must pass the dependency check. Then
        /// the database row, the cache entry and, for extended types, the value-type row are
        /// written in that order.
        /// </summary>
        public virtual IRelAttrDef CreateAttrDef(string name, string displayName, string description, IAttrType pAttrType)
        {
            CheckUtils.CheckParamString("name", name, true);
            CheckUtils.CheckParamString("displayName", displayName, true);
            CheckUtils.CheckParamString("description", description, false);
            CheckUtils.CheckParamNotNull("pAttrType", pAttrType);
            Repository.CheckMatchingRepository(pAttrType);
            CheckUtils.CheckRepositoryEqualParamRepository("name", name);
            CheckUtils.CheckRepositoryEqualParamRepository("displayName", displayName);
            CheckUtils.CheckRepositoryEqualParamRepository("description", description);
            CheckUtils.CheckModelEntityName("name", name);
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);
            Repository.Dependencies.VerifyRelTypeAttrType(this, pAttrType);

            try
            {
                IRelAttrDef result = null;
                string relAttrDefId = "";
                // The definition is always created with Standard storage and with the flag false;
                // the database fills relAttrDefId with the new Id.
                Database.RelTypeCreateAttrDef(this.RelTypeId, pAttrType.Id, name, displayName, description, AttrStorageType.Standard, false, -1, out relAttrDefId);

                result = new aqdjsc(relAttrDefId, name, displayName, description, AttrStorageType.Standard, false, this, pAttrType);
                // The new definition is appended to the cache even when GetAttrDefs has not loaded
                // yet; the later load skips the matching database row by Id.
                mAttrDefs.Add(result);

                // eXtended: add info about column type of values
                if (mIsExtended == true)
                {
                     // This call comes after the cache append, so the definition is already listed
                     // in mAttrDefs when it runs.
                     Database.RelTypeCreateAttrDef_Xpm(this.RelTypeId, result.Id, result.AttrType.ValueType);
                }

                return result;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.InvalidModelEntityName, delegate() { ExceptionHelper.ThrowModelError2100(ex, ex.InternalErrorValues[0]); });
                // A name already used on this type maps to 2505 with this type's name and the
                // requested name.
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelAttrDefAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2505(ex, this.mName, name); });
                CheckUtils.ConvertDatabaseImplException(ex);
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Wraps TryGetAttrDefByName and turns a miss into model error 2506, naming this type and
        /// the requested name.
        /// </summary>
        public IRelAttrDef GetAttrDefByName(string name)
        {
            CheckUtils.CheckParamString("name", name, true);

            IRelAttrDef result;
            if (!TryGetAttrDefByName(name, out result))
            {
                ExceptionHelper.ThrowModelError2506(null, mName, name);
            }
            return result;
        }

        /// <summary>
        /// Scans GetAttrDefs with exact, case-sensitive string equality. The loop does not stop at
        /// a match, so if two definitions shared a name the later one in the list would be
        /// returned.
        /// </summary>
        public bool TryGetAttrDefByName(string name, out IRelAttrDef pResult)
        {
            CheckUtils.CheckParamString("name", name, true);

            pResult = null;
            foreach (IRelAttrDef attrDef in GetAttrDefs())
            {
                if (attrDef.Name == name)
                {
                    pResult = attrDef;
                }
            }
            return pResult != null;
        }

        /// <summary>
        /// Loads the definitions on the first call and then serves the cache. Rows read from the
        /// database are merged behind any definitions CreateAttrDef added earlier.
        /// </summary>
        public IRelAttrDef[] GetAttrDefs()
        {
            try
            {
                if (mIsAttrDefsValid == false)
                {
                    RelAttrDefRecord[] sRecords;
                    Database.RelTypeGetAttrDefs(this.RelTypeId, out sRecords);
                    foreach (RelAttrDefRecord sRecord in sRecords)
                    {
                        bool isInOpAdd = false;
                        // Matching is by Id. Example: the cache holds x with Id 7 from
                        // CreateAttrDef and the database returns rows 5 and 7; row 7 is skipped
                        // and a new object for row 5 is appended, giving [x, row 5].
                        foreach (IRelAttrDef attrDef in mAttrDefs)
                        {
                            if (attrDef.Id == sRecord.Id)
                            {
                                isInOpAdd = true;
                            }
                        }
                        if (isInOpAdd == false)
                        {
                            // The attribute type is resolved through the repository by Id, so each
                            // definition refers to the repository's own IAttrType instance.
                            IRelAttrDef result = new aqdjsc(sRecord.Id, sRecord.Name, sRecord.DisplayName, sRecord.Description, sRecord.StorageType, sRecord.IsIndexed, this, mRepository.GetAttrTypeById(sRecord.AttrType.Id));
                            mAttrDefs.Add(result);
                        }
                    }
                    mIsAttrDefsValid = true;
                }
                // Returns a copy, so reordering the array does not change the cache; order changes
                // go through SetAttrDefIndex or SetAttrDefIndices.
                return mAttrDefs.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.ConvertDatabaseImplException(ex);
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        public void _RemoveAttrDef(IRelAttrDef pAttrDef)
        {
            // Removes the first matching instance from the cache only; the database is not
            // touched.
            mAttrDefs.Remove(pAttrDef);
        }

        public void _RemoveAttrDef(string attrDefId)
        {
            // Walks backwards so RemoveAt does not shift entries still to be checked; every entry
            // with that Id is removed.
            for (int i = mAttrDefs.Count - 1; i >= 0; --i)
            {
                if (mAttrDefs[i].Id == attrDefId)
                {
                    mAttrDefs.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Moves one definition to a new position and persists the whole order through
        /// SetAttrDefIndices.
        /// </summary>
        public void SetAttrDefIndex(IRelAttrDef pAttrDef, int index)
        {
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);
            Repository.CheckMatchingRepository(pAttrDef);

            try
            {
                CheckUtils.CheckParamNotNull("pAttrDef", pAttrDef);

                // Loads the cache first so the membership and range checks below see every
                // definition.
                IRelAttrDef[]   attrDefs = GetAttrDefs();

                // Membership is tested on the cache; a definition of another rel type gives 2515,
                // which reports that type's name.
                if (!mAttrDefs.Contains(pAttrDef))
                {
                    ExceptionHelper.ThrowModelError2515(null, mName, pAttrDef.RelType.Name, pAttrDef.Name);
                }
                // The valid range is 0 to Count − 1. With three definitions, index 3 is rejected
                // and the error reports the bounds 0 and 2.
                if (index < 0 || index >= mAttrDefs.Count)
                {
                    ExceptionHelper.ThrowModelError2513(null, mName, 0, mAttrDefs.Count - 1);
                }

                // Example: [a, b, c] and moving c to 0; removing c gives [a, b], inserting it at 0
                // gives [c, a, b].
                List<IRelAttrDef>    attrDefList = new List<IRelAttrDef> (attrDefs);
                attrDefList.Remove(pAttrDef);
                attrDefList.Insert(index, pAttrDef);
                // The reordered list has the same length as attrDefs, so CopyTo overwrites that
                // array in place before it is handed on.
                attrDefList.CopyTo(attrDefs);

                SetAttrDefIndices(attrDefs);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.IndexOutOfRange, delegate() { ExceptionHelper.ThrowModelError2513(ex, mName, 0, mAttrDefs.Count - 1); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Takes the complete new order. The whole array is validated before any position is
        /// written, and the cache is replaced only after every write has returned.
        /// </summary>
        public void SetAttrDefIndices(IRelAttrDef[] aAttrDefs)
        {
            CheckUtils.CheckParamNotNull("aAttrDefs", aAttrDefs);
            // Null entries and entries from another repository are rejected before the package
            // edit check.
            Array.ForEach(aAttrDefs, delegate (IRelAttrDef attrDef) { CheckUtils.CheckParamNotNull("aAttrDefs[i]", attrDef); });
            Array.ForEach(aAttrDefs, delegate (IRelAttrDef attrDef) { Repository.CheckMatchingRepository(attrDef); });
            CheckUtils.CheckModelEntityOpenForEdit(this.Package);

            try
            {
                // Called only for its side effect of filling the cache, because the checks below
                // compare against mAttrDefs.
                GetAttrDefs();

                // The array must be a full permutation of the cached definitions, with the same
                // length and every entry a member once.
                if (aAttrDefs.Length != mAttrDefs.Count)
                {
                    ExceptionHelper.ThrowModelError2514(null, mName, aAttrDefs.Length, mAttrDefs.Count);
                }
                foreach (IRelAttrDef attrDef in aAttrDefs)
                {
                    // IndexOf and LastIndexOf differ exactly when an entry appears twice. Example:
                    // [a, a, b] against a cache of three passes the length check, but a is found
                    // at 0 and 1, so 2515 is raised.
                    if (!mAttrDefs.Contains(attrDef) || Array.IndexOf(aAttrDefs, attrDef) != Array.LastIndexOf(aAttrDefs, attrDef))
                    {
                        ExceptionHelper.ThrowModelError2515(null, mName, attrDef.RelType.Name, attrDef.Name);
                    }
                }

                // Positions are written one at a time, from 0 to Length − 1, in array order.
                int index = 0;
                foreach (IRelAttrDef attrDef in aAttrDefs)
                {
                    Database.RelTypeSetAttrDefPos(attrDef.Id, index);
                    ++index;
                }
                // The cache takes the new order only after every position write has succeeded; a
                // failure part way leaves the cache in its old order.
                mAttrDefs.Clear();
                mAttrDefs.AddRange(aAttrDefs);
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.IndexOutOfRange, delegate() { ExceptionHelper.ThrowModelError2513(ex, mName, 0, mAttrDefs.Count - 1); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Validates both ends and the cardinality limits, creates the row through the plain or the
        /// _Xpm call, then reads the relationship back and logs it.
        /// </summary>
        public IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string description)
        {
            CheckUtils.CheckParamNotNull("pObjFrom", pObjFrom);
            CheckUtils.CheckParamNotNull("pObjTo", pObjTo);
            CheckUtils.CheckParamString("description", description, false);
            Repository.CheckMatchingRepository(pObjFrom);
            Repository.CheckMatchingRepository(pObjTo);
            CheckUtils.CheckRepositoryEqualParamRepository("description", description);

            try
            {
                // Both ends must accept this type: the source's type must list it in the forward
                // direction and the target's type in the reverse direction, otherwise 2510From or
                // 2510To is raised.
                if (!pObjFrom.ObjType.GetRelTypes(RelDirection.Forward, true).Contains(this))
                {
                    ExceptionHelper.ThrowModelError2510From(null, mName, pObjFrom.Id, pObjFrom.ObjType.Name);
                }
                if (!pObjTo.ObjType.GetRelTypes(RelDirection.Reverse, true).Contains(this))
                {
                    ExceptionHelper.ThrowModelError2510To(null, mName, pObjTo.Id, pObjTo.ObjType.Name);
                }

                // If CardinalityFrom allows at most one source per target (zero-to-one, one, or the
                // whole of an aggregation), the target may not already have an incoming relationship
                // of this type.
                if ((this.CardinalityFrom == Cardinality.C0_1) ||
                    (this.CardinalityFrom == Cardinality.C1) ||
                    (this.CardinalityFrom == Cardinality.Aggregation))
                {
                    if (pObjTo.GetRelationships(this, RelDirection.Reverse).Length > 0)
                    {
                        ExceptionHelper.ThrowModelError2511To(null, mName, pObjTo.Id, pObjTo.ObjType.Name);
                    }
                }
                // Likewise, if CardinalityTo is zero-to-one, one or Aggregation, the source may
                // not already have an outgoing relationship of this type, otherwise 2511From is
                // raised.
                if ((this.CardinalityTo == Cardinality.C0_1) ||
                    (this.CardinalityTo == Cardinality.C1) ||
                    (this.CardinalityTo == Cardinality.Aggregation))
                {
                    if (pObjFrom.GetRelationships(this, RelDirection.Forward).Length > 0)
                    {
                        ExceptionHelper.ThrowModelError2511From(null, mName, pObjFrom.Id, pObjFrom.ObjType.Name);
                    }
                }


                string relId;

                // An ordered side passes -1 as its position and an unordered side passes 0.
                int orderPosFrom = (IsOrderedFrom) ? (-1) : (0);
                int orderPosTo = (IsOrderedTo) ? (-1) : (0);
                // Extended types are created through the _Xpm variant; both calls return the new
                // Id in relId.
                if (IsExtended)
                {
                    Repository.Database.RelationshipCreate_Xpm(this.RelTypeId, pObjFrom.Id, pObjTo.Id,
                                                               description, orderPosFrom, orderPosTo, out relId);
                }
                else
                {
                    Repository.Database.RelationshipCreate(this.RelTypeId, pObjFrom.Id, pObjTo.Id,
                                                           description, orderPosFrom, orderPosTo, out relId);
                }

                // The relationship object is obtained from the repository by its new Id rather
                // than constructed here.
                IRelationship relationship = Repository.GetRelationship(relId);

                // Writes a DCL-1000 message naming the new relationship, both objects with their
                // types, and the user taken from the repository's update context.
                qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}] created " +
                            "from object [ID={2}, Name={3}] of type [Name={4}] " +
                            "to object [ID={5}, Name={6}] of type [Name={7}] " +
                            "by user [Name={8}].",
                            new object[] { relationship.Id, mName, pObjFrom.Id, pObjFrom.Name, pObjFrom.ObjType.Name,
                                           pObjTo.Id, pObjTo.Name, pObjTo.ObjType.Name, Repository.UpdateContext.UserName });
                return relationship;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                // A cardinality violation detected by the database maps to database error 4010.
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.CardinalityViolation, delegate() { ExceptionHelper.ThrowDatabaseError4010(ex, ex.InternalErrorValues[0]); });
                CheckUtils.ConvertDatabaseImplException(ex);
                throw;
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Builds the relationship object for a record, resolving both endpoints through the
        /// repository by Id.
        /// </summary>
        public aqdjtq _CreateRelationship(RelRecord sRecord)
        {
            aqdjtp objFrom = (aqdjtp)mRepository.GetObject(sRecord.ObjIdFrom);
            aqdjtp objTo = (aqdjtp)mRepository.GetObject(sRecord.ObjIdTo);
            aqdjtq relationship = new aqdjso(this, objFrom, objTo, sRecord.RelId, sRecord.Description,
                                                                     sRecord.CreatedBy, sRecord.CreatedOn,
                                                                     sRecord.ChangedBy, sRecord.ChangedOn);
            // Stores the object under its RelId, replacing any object already buffered for that
            // Id.
            mRepository.m_buffRelationship[sRecord.RelId] = relationship;
            return relationship;
        }

        /// <summary>
        /// Turns arc records seen from pObject into relationship objects of this type, reusing
        /// buffered ones and buffering new ones.
        /// </summary>
        public aqdjtq[] _CreateRelationships(aqdjtp pObject, RelArcRecord[] aRecords)
        {
            List<aqdjtq> result = new List<aqdjtq>();
            foreach (RelArcRecord sRecord in aRecords)
            {
                // Records of other rel types are skipped, so the result can be shorter than
                // aRecords.
                if (sRecord.RelTypeId == this.RelTypeId)
                {
                    // A buffered relationship is reused, which keeps one instance per RelId.
                    if (mRepository.m_buffRelationship.ContainsKey(sRecord.RelId))
                    {
                        result.Add(mRepository.m_buffRelationship[sRecord.RelId]);
                    }
                    else
                    {
                        // The arc record carries the related object's columns, so an ObjectRecord
                        // is filled from them and passed to GetObject.
                        ObjectRecord    sObjRecord = default(ObjectRecord);
                        sObjRecord.ObjId = sRecord.ObjId;
                        sObjRecord.TypeId = sRecord.ObjTypeId;
                        sObjRecord.Name = sRecord.ObjName;
                        sObjRecord.Description = sRecord.ObjDescription;
                        sObjRecord.FolderId = sRecord.ObjFolderId;
                        sObjRecord.CreatedBy = sRecord.ObjCreatedBy;
                        sObjRecord.CreatedOn = sRecord.ObjCreatedOn;
                        sObjRecord.ChangedBy = sRecord.ObjChangedBy;
                        sObjRecord.ChangedOn = sRecord.ObjChangedOn;
                        sObjRecord.LockedBy = sRecord.ObjLockedBy;
                        sObjRecord.LockedOn = sRecord.ObjLockedOn;
                        aqdjtp relatedObject = (aqdjtp)mRepository.GetObject(sObjRecord);
                        aqdjtp objFrom;
                        aqdjtp objTo;
                        // RelDirection.Out means pObject is the source, and any other direction makes
                        // it the target.
                        if (sRecord.Direction == RelDirection.Forward)
                        {
                            objFrom = pObject;
                            objTo = relatedObject;
                        }
                        else
                        {
                            objFrom = relatedObject;
                            objTo = pObject;
                        }
                        aqdjtq item = new aqdjso(this, objFrom, objTo, sRecord.RelId, sRecord.RelDescription,
                                                                         sRecord.CreatedBy, sRecord.CreatedOn,
                                                                         sRecord.ChangedBy, sRecord.ChangedOn);
                        mRepository.m_buffRelationship[sRecord.RelId] = item;
                        result.Add(item);
                    }
                }
            }
            return result.ToArray();
        }

        /// <summary>
        /// Chooses the source of arc records: the _Xpm query for extended types, ObjectGetRels when
        /// the storage type is Info, and the SqlBridge for any other storage type. All three feed
        /// _CreateRelationships.
        /// </summary>
        public aqdjtq[] _GetRelationships(aqdjtp pObject, RelDirection direction)
        {
            RelArcRecord[] aRecords = null;
            if (IsExtended)
            {
                Database.ObjectGetRels_Xpm(pObject.Id, RelTypeId, direction, out aRecords);
            }
            else
            {
                // RelationshipStorageType is asked of the SqlBridge on every call, keyed by the
                // current Name.
                if (RelationshipStorageType == RelationshipStorageType.Info)
                {
                    Database.ObjectGetRels(pObject.Id, RelTypeId, direction, out aRecords);
                }
                else
                {
                    Repository.SqlBridge.GetRelArcs(Repository, pObject, this, direction, out aRecords);
                }
            }
            return _CreateRelationships(pObject, aRecords);
        }

        /// <summary>
        /// Shared body of all setters. Every argument is validated for presence, maximum length,
        /// repository match and a valid name before the package edit check and before any database
        /// call.
        /// </summary>
        private void SetRelType(string name, string displayName, string description,
                                string descriptionFrom, string descriptionTo, Cardinality cardFrom, Cardinality cardTo,
                                bool isOrderedFrom, bool isOrderedTo, bool isExtended)
        {
            string newName = name;
            CheckUtils.CheckParamString("name", newName, true);
            CheckUtils.CheckParamString("displayName", displayName, true);
            CheckUtils.CheckParamString("description", description, false);
            CheckUtils.CheckParamString("descriptionFrom", descriptionFrom, false);
            CheckUtils.CheckParamString("descriptionTo", descriptionTo, false);
            CheckUtils.CheckParamMaxLength("name", newName, ModelUtils.MaxNameLength);
            CheckUtils.CheckParamMaxLength("displayName", displayName, ModelUtils.MaxNameLength);
            CheckUtils.CheckParamMaxLength("description", description, ModelUtils.MaxDescriptionLength);
            CheckUtils.CheckParamMaxLength("descriptionFrom", descriptionFrom, ModelUtils.MaxDescriptionLength);
            CheckUtils.CheckParamMaxLength("descriptionTo", descriptionTo, ModelUtils.MaxDescriptionLength);
            CheckUtils.CheckRepositoryEqualParamRepository("name", newName);
            CheckUtils.CheckRepositoryEqualParamRepository("displayName", displayName);
            CheckUtils.CheckRepositoryEqualParamRepository("description", description);
            CheckUtils.CheckRepositoryEqualParamRepository("descriptionFrom", descriptionFrom);
            CheckUtils.CheckRepositoryEqualParamRepository("descriptionTo", descriptionTo);
            CheckUtils.CheckModelEntityName("name", newName);

            CheckUtils.CheckModelEntityOpenForEdit(this.Package);

            try
            {
                // The full record is written first; the fields change only after every database
                // step below has succeeded, so a failure leaves the object showing its previous
                // values.
                Database.RelTypeUpdate(this.RelTypeId, newName, displayName, description, descriptionFrom, descriptionTo,
                                       cardFrom, cardTo, isOrderedFrom, isOrderedTo, isExtended);

                // The rename is registered with the repository before mName is overwritten,
                // because NotifyRenameRelType receives the old name as a separate argument.
                if (newName != mName)
                {
                    mRepository.NotifyRenameRelType(this, mName, newName);
                }
                // Only an actual change of the extended flag triggers the switch; setting the same
                // value does nothing here.
                if (isExtended != this.mIsExtended)
                {
                    if (!isExtended)
                    {
                        // if deactivated, RelTreeAttr0030 ("At least one attribute of the RelType is indexed.") needs to be avoided
                        foreach (IRelAttrDef attrDef in GetAttrDefs())
                        {
                            mRepository.SetIndexed(attrDef, false);
                        }
                    }
                    // The switch is sent after the index reset when disabling, and on its own when
                    // enabling.
                    Database.RelTypeSwitchExtended_Xpm(this.RelTypeId, isExtended);
                }

                // The fields are assigned only at this point, after the notification has already
                // received the old name.
                mName            = newName;
                mDisplayName     = displayName;
                mDescription     = description;
                mDescriptionFrom = descriptionFrom;
                mDescriptionTo   = descriptionTo;
                CardFrom         = cardFrom;
                CardTo           = cardTo;
                mIsOrderedFrom   = isOrderedFrom;
                mIsOrderedTo     = isOrderedTo;

                this.mIsExtended = isExtended;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeIdNotFound, delegate() { ExceptionHelper.ThrowModelError2500(ex, ex.InternalErrorValues[0]); });
                // A name already taken by another rel type maps to 2502 with the requested name.
                CheckUtils.CheckForDatabaseImplException(ex, DatabaseImplErrorCode.RelTypeAlreadyExists, delegate() { ExceptionHelper.ThrowModelError2502(ex, newName); });
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }


        /// <summary>
        /// Lists every annotation that targets this rel type, without an object type filter, each
        /// turned into an object through the repository.
        /// </summary>
        public IObject[] GetAnnotations()
        {
            IObject[] sRecords = null;
            try
            {
                AnnotationRecord[] records;
                Repository.Database.AnnotationGetList(null, false, AnnotationTargetType.RelType, RelTypeId, null, out records);
                sRecords = records.Select(delegate(AnnotationRecord sRecord) { return Repository.GetObject(sRecord); }).ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }

            return sRecords;
        }

        /// <summary>
        /// Same query as above, filtered by pObjType.Id with the flag set to true.
        /// </summary>
        public IObject[] GetAnnotations(IObjType pObjType)
        {
            CheckUtils.CheckParamNotNull("pObjType", pObjType);
            Repository.CheckMatchingRepository(pObjType);

            IObject[] sRecords = null;
            try
            {
                AnnotationRecord[] records;
                Repository.Database.AnnotationGetList(pObjType.Id, true, AnnotationTargetType.RelType, RelTypeId, null, out records);
                sRecords = records.Select(delegate(AnnotationRecord sRecord) { return Repository.GetObject(sRecord); }).ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CheckUtils.ConvertDatabaseImplException(ex);
            }
            catch (Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }

            return sRecords;
        }

        public IObject[] GetAnnotations(string objTypeName)
        {
            CheckUtils.CheckParamString("objTypeName", objTypeName, true);

            // Resolves the name through the repository and reuses the IObjType overload.
            IObjType objType = Repository.GetObjTypeByName(objTypeName);
            return GetAnnotations(objType);
        }

        public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
        {
            CheckUtils.CheckParamString("objTypeName", objTypeName, true);
            // Each annotation is converted with Cast<T>.
            return GetAnnotations(objTypeName).Select(delegate (IObject id) { return id.Cast<T>(); }).ToArray();
        }

        public T[] GetAnnotations<T>(IObjType pObjType) where T : class, IObject
        {
            CheckUtils.CheckParamNotNull("pObjType", pObjType);
            return GetAnnotations(pObjType).Select(delegate (IObject id) { return id.Cast<T>(); }).ToArray();
        }


        // via DbShortcut more eXtended methods

        public RelationshipStorageType RelationshipStorageType
        {
            // Not stored: every read asks the SqlBridge by Name, so it follows a rename and needs
            // a live repository.
            get { return Repository.SqlBridge.GetRelationshipStorageType(Name); }
        }


        // "eXtended" methods

        public bool IsExtended
        {
            get { return this.mIsExtended; }
            // Goes through SetRelType, which persists the flag and, when switching it off, first
            // clears the indexed flag of every attribute definition.
            set { SetRelType(this.Name, this.DisplayName, this.Description, this.DescriptionFrom, this.DescriptionTo, this.CardFrom, this.CardTo, this.IsOrderedFrom, this.IsOrderedTo, value); }
        }

        public IDatabase  Database
        {
            // Both Database and Repository read mRepository, so neither can be used after
            // ReleaseMemberDataSetIsInvalid.
            get { return mRepository.Database; }
        }

        public aqdjtv  Repository
        {
            get { return mRepository; }
        }

        #endregion
    }
}
