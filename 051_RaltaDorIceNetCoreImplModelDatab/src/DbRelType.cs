/*
 * Represents a relationship type whose data comes from the repository's model cache, as a mostly
 * read-only object. The constructor fixes its descriptive fields, and every property setter throws
 * through ExceptionHelper.ThrowRuntimeError1020, as do most mutating methods. Related object
 * types, attribute definitions and annotations are read from the CModelCache entry keyed by this
 * type's id; attribute definitions and annotations are kept after the first read.
 * CreateRelationship checks both endpoints against the type's directions and cardinalities, asks
 * the database to insert the row, then reads the new relationship back. Relationships rebuilt from
 * database records are stored in the owner repository's m_buffRelationship, keyed by relationship
 * id, so later reads of the same id can reuse them.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    [System.Diagnostics.DebuggerDisplay("Name:[{Name}], Id:[{Id}]")]
    public class DbRelType : aqdjtn, IRelType, IAnnotationTarget
    {
        /// <summary>
        /// Each explicit aqdjtn member here forwards to a public member of this class, so behaviour
        /// lives in one place.
        /// </summary>
        RelationshipStorageType aqdjtn.rcgyxs => StorageType;
        /// <summary>
        /// The setter writes IsExtended, whose own setter throws, so only reads succeed through
        /// this member.
        /// </summary>
        bool aqdjtn.rcgyxt { get => IsExtended; set => IsExtended = value; }
        void aqdjtn.ywyqgx() => Invalidate();
        aqdjtq aqdjtn.ywyqgy(RelRecord sRecord) => GetRelationshipFromRecord(sRecord);
        /// <summary>
        /// Both RemoveAttrDef overloads throw, so this call always ends in a runtime error.
        /// </summary>
        void aqdjtn.ywyqgz(aqdjtl pAttrDef) => RemoveAttrDef(pAttrDef);
        IDatabase aqdjtn.rcgyxu => Database;
        aqdjtv aqdjtn.rcgyxv => Repository;
        aqdjtq[] aqdjtn.ywyqhb(aqdjtp pObject, RelArcRecord[] aRecords) => GetRelationshipsFromRecords(pObject, aRecords);
        IRelationship[] aqdjtn.ywyqhc(aqdjtp pObject, RelDirection direction) => GetRelationships(pObject, direction);
        #region Fields

        /// <summary>
        /// These are public fields, so they can be assigned directly, unlike the properties over
        /// them, whose setters throw.
        /// </summary>
        public string _id;
        public string _name;
        public string _displayName;
        public string _description;
        public string _descriptionFrom;
        public string _descriptionTo;
        public Cardinality _cardinalityFrom;
        public Cardinality _cardinalityTo;
        private bool _isOrderedFrom;
        private bool _isOrderedTo;
        /// <summary>
        /// Starts true in the constructor, and only Invalidate changes it; nothing here sets it
        /// back to true.
        /// </summary>
        public bool _isValid;
        /// <summary>
        /// Null until GetAnnotations first runs; after that it holds the mapped annotations and is
        /// not reloaded from the cache.
        /// </summary>
        private IObject[] _aAnnotations;
        /// <summary>
        /// Kept as an id and resolved through OwnerRepository on every GetPackage call.
        /// </summary>
        public string PackageId;
        public aqdjtv OwnerRepository;
        /// <summary>
        /// Holds the attribute definition objects built by GetAttrDefs; an entry is appended only
        /// when no existing entry has the same Id.
        /// </summary>
        private List<IRelAttrDef> _aAttrDefs = new List<IRelAttrDef>();
        /// <summary>
        /// Becomes true once GetAttrDefs has merged the cache entries; from then on the cache is
        /// not read again, so later cache changes to attribute definitions do not show up here.
        /// </summary>
        private bool _setRelAttrDefs;
        private bool _isExtended;
        #endregion

        /// <summary>
        /// Every descriptive value is taken up front because no setter accepts changes later; the
        /// instance starts valid, with no attribute definitions or annotations loaded.
        /// </summary>
        public DbRelType(aqdjtv pRepository, string packId, string id, string name, string displayName, string description,
            string descrFrom, string descrTo, Cardinality cardFrom, Cardinality cardTo, bool isOrderedFrom, bool isOrderedTo, bool isExtended)
        {
            _id = id;
            _name = name;
            _displayName = displayName;
            _description = description;
            _descriptionFrom = descrFrom;
            _descriptionTo = descrTo;
            _cardinalityFrom = cardFrom;
            _cardinalityTo = cardTo;
            _isOrderedFrom = isOrderedFrom;
            _isOrderedTo = isOrderedTo;
            _isValid = true;

            PackageId = packId;
            OwnerRepository = pRepository;
            _isExtended = isExtended;
        }

        #region IDatabaseObject Members

        public string Id
        {
            get { return _id; }
        }

        #endregion

        #region IModelObject Members

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // The setter always throws, so the name stays as given to the constructor; the
                // other setters below behave the same way.
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public IPackage Package
        {
            // Resolved again through GetPackage on each read.
            get { return GetPackage(); }
        }

        public bool IsValid
        {
            get { return _isValid; }
        }
        /// <summary>
        /// Only clears IsValid; cached attribute definitions, annotations and buffered
        /// relationships are left as they are.
        /// </summary>
        public void Invalidate()
        {
            _isValid = false;
        }

        #endregion

        public IPackage GetPackage()
        {
            return OwnerRepository.GetPackageById(PackageId);
        }

        /// <summary>
        /// Neither moving nor destroying is supported on this type; both methods always throw.
        /// </summary>
        public void MoveToPackage(IPackage pPackage)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public void Destroy()
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public string DescriptionFrom
        {
            get
            {
                return _descriptionFrom;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public string DescriptionTo
        {
            get
            {
                return _descriptionTo;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public Cardinality CardinalityFrom
        {
            get
            {
                return _cardinalityFrom;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public Cardinality CardinalityTo
        {
            get
            {
                return _cardinalityTo;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public bool IsOrderedFrom
        {
            get
            {
                return _isOrderedFrom;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public bool IsOrderedTo
        {
            get
            {
                return _isOrderedTo;
            }
            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }

        public string GetDescription(Direction direction)
        {
            // Any direction other than Direction.From falls through to the To description.
            if (direction == Direction.From)
                return _descriptionFrom;

            return _descriptionTo;
        }

        /// <summary>
        /// Reads this id's cache entry and maps each cached object type id to the repository's
        /// object type, keeping the cache order. A missing cache entry raises KeyNotFoundException,
        /// which the last catch wraps through CreateRuntimeError1000.
        /// </summary>
        public IObjType[] GetRelatedTypes(Direction direction)
        {
            try
            {
                CModelCache.RelType record = Cache.RelTypesById[_id];
                List<CModelCache.ObjType> aObjTypes = direction == Direction.From ? record.ObjTypesFrom : record.ObjTypesTo;
                IObjType[] aResult = new IObjType[aObjTypes.Count];
                int i = 0;
                foreach (CModelCache.ObjType ot in aObjTypes)
                {
                    aResult[i] = OwnerRepository.GetObjTypeById(ot.Id);
                    i++;
                }
                return aResult;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                // Database errors go to LogAndThrow; the bare throw after it rethrows the original
                // exception if LogAndThrow returns.
                CCheckImpl.LogAndThrow(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        public void AddObjType(IObjType pObjType, Direction dir)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public void RemoveObjType(IObjType pObjType, Direction dir)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public virtual IRelAttrDef CreateAttrDef(string name, string displayName, string description,
            IAttrType pAttrType)
        {
            throw ExceptionHelper.CreateRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Delegates to TryGetAttrDefByName and turns a miss into ThrowModelError2506, passing this
        /// type's name and the requested name.
        /// </summary>
        public IRelAttrDef GetAttrDefByName(string name)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);

            IRelAttrDef result;
            if (!TryGetAttrDefByName(name, out result))
            {
                ExceptionHelper.ThrowModelError2506(null, _name, name);
            }
            return result;
        }

        public bool TryGetAttrDefByName(string name, out IRelAttrDef pResult)
        {
            CCheckImpl.CheckParamNotNull("name", name, true);

            // The loop does not stop at the first match, so with duplicate names the last match in
            // GetAttrDefs order wins; string == compares ordinally and is case-sensitive.
            pResult = null;
            foreach (var ad in GetAttrDefs())
            {
                if (ad.Name == name) pResult = ad;
            }
            return pResult != null;
        }

        /// <summary>
        /// On the first call, merges this id's cached attribute definitions into _aAttrDefs, then
        /// returns a new array copy on every call, so callers cannot change the internal list.
        /// </summary>
        public IRelAttrDef[] GetAttrDefs()
        {
            try
            {
                if (_setRelAttrDefs == false)
                {
                    List<CModelCache.RelAttrDef> attrDefs = Cache.RelTypesById[_id].AttrDefs;
                    foreach (CModelCache.RelAttrDef attrDefRecord in attrDefs)
                    {
                        // This is a linear Id check against a list that grows during the loop, so
                        // an Id that appears twice in the cache yields only one object.
                        bool bFound = false;
                        foreach (IRelAttrDef ad in _aAttrDefs)
                        {
                            if (ad.Id == attrDefRecord.Id)
                            {
                                bFound = true;
                            }
                        }

                        if (!bFound)
                        {
                            // Each definition gets this relationship type as its owner and its
                            // attribute type resolved through the repository by id.
                            IRelAttrDef pAttrDef = new DatabaseRelAttrDef(
                                attrDefRecord.Id, attrDefRecord.Name, attrDefRecord.DisplayName,
                                attrDefRecord.Description, attrDefRecord.StorageType, attrDefRecord.IsIndexed,
                                this,
                                OwnerRepository.GetAttrTypeById(attrDefRecord.AttrType.Id));
                            _aAttrDefs.Add(pAttrDef);
                        }
                    }
                    // The flag is set only after the whole loop succeeds; if an exception stops
                    // the loop midway, the entries already added stay, and the next call retries
                    // and skips them by Id.
                    _setRelAttrDefs = true;
                }
                return _aAttrDefs.ToArray();
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                CCheckImpl.LogAndThrow(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        public void RemoveAttrDef(IRelAttrDef pAttrDef)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public void RemoveAttrDef(string attrDefId)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public void SetAttrDefIndex(IRelAttrDef pAttrDef, int index)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        public void SetAttrDefIndices(IRelAttrDef[] aAttrDefs)
        {
            ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Every check runs before any database write, so a rejected call leaves no row behind.
        /// </summary>
        public IRelationship CreateRelationship(IObject pObjFrom, IObject pObjTo, string description)
        {
            CCheckImpl.CheckParamNotNull("pObjFrom", pObjFrom);
            CCheckImpl.CheckParamNotNull("pObjTo", pObjTo);
            CCheckImpl.CheckParamNotNull("description", description, false);
            Repository.CheckMatchingRepository(pObjFrom);
            Repository.CheckMatchingRepository(pObjTo);
            CCheckImpl.CheckParamHasValidChars("description", description);
            try
            {
                // The source object's type must list this relationship type among its Forward
                // types, and the target's type among its Reverse types.
                if (!pObjFrom.ObjType.GetRelTypes(RelDirection.Forward, true).Contains(this))
                {
                    ExceptionHelper.ThrowModelError2510From(null, _name, pObjFrom.Id, pObjFrom.ObjType.Name);
                }
                if (!pObjTo.ObjType.GetRelTypes(RelDirection.Reverse, true).Contains(this))
                {
                    ExceptionHelper.ThrowModelError2510To(null, _name, pObjTo.Id, pObjTo.ObjType.Name);
                }


                // From-side cardinality limits the target: for C1, C0_1 or Aggregation, a target
                // that already has a Reverse relationship of this type is rejected. For example,
                // with CardinalityFrom set to C0_1 and pObjTo already linked by this type, the
                // call ends in ThrowModelError2511To.
                if (this.CardinalityFrom == Cardinality.C1 || this.CardinalityFrom == Cardinality.C0_1 || this.CardinalityFrom == Cardinality.Aggregation)
                {
                    if (pObjTo.GetRelationships(this, RelDirection.Reverse).Length != 0)
                    {
                        ExceptionHelper.ThrowModelError2511To(null, _name, pObjTo.Id, pObjTo.ObjType.Name);
                    }
                }
                // The mirror rule applies to To-side cardinality: a source that already has a
                // Forward relationship of this type is rejected with ThrowModelError2511From.
                if (CardinalityTo == Cardinality.C1 || this.CardinalityTo == Cardinality.C0_1 || this.CardinalityTo == Cardinality.Aggregation)
                {
                    if (pObjFrom.GetRelationships(this, RelDirection.Forward).Length != 0)
                    {
                        ExceptionHelper.ThrowModelError2511From(null, _name, pObjFrom.Id, pObjFrom.ObjType.Name);
                    }
                }


                string sRelId;
                // Ordering flags go to the database as -1 for ordered and 0 for unordered; ordered
                // From and unordered To give -1 and 0.
                int iOrderedFrom = _isOrderedFrom ? -1 : 0;
                int iOrderedTo = _isOrderedTo ? -1 : 0;
                // Extended types use the _Xpm insert. Both inserts return the new relationship id
                // in sRelId.
                if (this._isExtended)
                {
                    Repository.Database.RelationshipCreate_Xpm(this.Id, pObjFrom.Id, pObjTo.Id, description,
                        iOrderedFrom, iOrderedTo, out sRelId);
                }
                else
                {
                    Repository.Database.RelationshipCreate(this.Id, pObjFrom.Id, pObjTo.Id, description,
                        iOrderedFrom, iOrderedTo, out sRelId);
                }
                // The new relationship is read back by the id the database returned rather than
                // built locally.
                IRelationship pRelationship = Repository.GetRelationship(sRelId);
                // The log line needs the created relationship's Id and the update context's user
                // name, so it is written only after the read-back succeeds.
                qwqhkg.jmevbd("DCL-1000: Relationship [ID={0}] of type [Name={1}] created from object [ID={2}, Name={3}] of type [Name={4}] to object [ID={5}, Name={6}] of type [Name={7}] by user [Name={8}].",
                    pRelationship.Id, this._name, pObjFrom.Id, pObjFrom.Name, pObjFrom.ObjType.Name, pObjTo.Id, pObjTo.Name, pObjTo.ObjType.Name, Repository.UpdateContext.UserName);
                return pRelationship;
            }
            catch (IceNetRuntimeException)
            {
                throw;
            }
            catch (DatabaseImplException ex)
            {
                // Known database error codes become model errors that carry the first internal
                // error value: ObjectIdNotFound maps to ThrowModelError2800 and
                // ObjectIdAlreadyLocked maps to ThrowModelError2804. Any other code goes to
                // LogAndThrow.
                CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjectIdNotFound,
                    () => ExceptionHelper.ThrowModelError2800(ex, ex.InternalErrorValues[0]));
                CCheckImpl.CheckException(ex, DatabaseImplErrorCode.ObjectIdAlreadyLocked,
                    () => ExceptionHelper.ThrowModelError2804(ex, ex.InternalErrorValues[0]));
                CCheckImpl.LogAndThrow(ex);
                throw;
            }
            catch (System.Exception ex)
            {
                throw ExceptionHelper.CreateRuntimeError1000(ex);
            }
        }

        /// <summary>
        /// Fetches both endpoint objects by id and builds an aqdjso from the full record. It does
        /// not check the buffer first, so every call creates a new instance that replaces any
        /// buffered entry with the same RelId.
        /// </summary>
        public aqdjtq GetRelationshipFromRecord(RelRecord sRecord)
        {
            aqdjtp pObjectFrom = (aqdjtp)OwnerRepository.GetObject(sRecord.ObjIdFrom);
            aqdjtp pObjectTo = (aqdjtp)OwnerRepository.GetObject(sRecord.ObjIdTo);
            aqdjtq pRelationship = new aqdjso(this, pObjectFrom, pObjectTo, sRecord.RelId, sRecord.Description, sRecord.CreatedBy, sRecord.CreatedOn, sRecord.ChangedBy, sRecord.ChangedOn);
            OwnerRepository.m_buffRelationship[sRecord.RelId] = pRelationship;
            return pRelationship;
        }
        /// <summary>
        /// Keeps only records whose RelTypeId equals this type's Id, so an arc list that covers
        /// several types can be passed to each type in turn. A relationship already in
        /// m_buffRelationship is reused; otherwise one is built from the record and buffered.
        /// </summary>
        public aqdjtq[] GetRelationshipsFromRecords(aqdjtp pObject, RelArcRecord[] aRecords)
        {
            List<aqdjtq> result = new List<aqdjtq>();
            foreach (RelArcRecord record in aRecords)
            {
                if (record.RelTypeId == this.Id)
                {
                    //Hledam aRels v hashovací tabulce
                    if (OwnerRepository.m_buffRelationship.ContainsKey(record.RelId))
                    {
                        result.Add(OwnerRepository.m_buffRelationship[record.RelId]);
                    }
                    else
                    {
                        // The arc record carries the far object's data, so an ObjectRecord is
                        // filled from it and passed to GetObject instead of looking the object up
                        // by id.
                        ObjectRecord oRecord = new ObjectRecord();
                        oRecord.ObjId = record.ObjId;
                        oRecord.TypeId = record.ObjTypeId;
                        oRecord.Name = record.ObjName;
                        oRecord.Description = record.ObjDescription;
                        oRecord.FolderId = record.ObjFolderId;
                        oRecord.CreatedBy = record.ObjCreatedBy;
                        oRecord.CreatedOn = record.ObjCreatedOn;
                        oRecord.ChangedBy = record.ObjChangedBy;
                        oRecord.ChangedOn = record.ObjChangedOn;
                        oRecord.LockedBy = record.ObjLockedBy;
                        oRecord.LockedOn = record.ObjLockedOn;
                        aqdjtp pObjRel = (aqdjtp)OwnerRepository.GetObject(oRecord);
                        aqdjtp pObjFrom = null;
                        aqdjtp pObjTo = null;
                        // Direction is relative to pObject: Forward makes pObject the source and
                        // the record's object the target, and any other value swaps the two.
                        if (record.Direction == RelDirection.Forward)
                        {
                            pObjFrom = pObject;
                            pObjTo = pObjRel;
                        }
                        else
                        {
                            pObjFrom = pObjRel;
                            pObjTo = pObject;
                        }

                        aqdjtq pRelationship = new aqdjso(this, pObjFrom, pObjTo, record.RelId, record.RelDescription,
                            record.CreatedBy, record.CreatedOn, record.ChangedBy, record.ChangedOn);
                        OwnerRepository.m_buffRelationship[record.RelId] = pRelationship;
                        result.Add(pRelationship);
                    }
                }
            }
            return result.ToArray();
        }
        /// <summary>
        /// Extended types use the _Xpm query, Info storage (a type the SQL bridge does not
        /// configure) uses the plain query, and every other storage type goes through the
        /// repository's relationship storage.
        /// </summary>
        public aqdjtq[] GetRelationships(aqdjtp pObject, RelDirection direction)
        {
            RelArcRecord[] records;
            if (this._isExtended)
            {
                Database.ObjectGetRels_Xpm(pObject.Id, this.Id, direction, out records);
            }
            else if (this.StorageType == RelationshipStorageType.Info)
            {
                Database.ObjectGetRels(pObject.Id, this.Id, direction, out records);
            }
            else
            {
                Repository.SqlBridge.GetRelArcs(Repository, pObject, this, direction, out records);
            }
            // All three paths fill the same RelArcRecord array, which is then filtered by this
            // type's Id and resolved through the relationship buffer.
            return GetRelationshipsFromRecords(pObject, records);
        }

        /// <summary>
        /// An empty annotation list in the cache gives an empty array, which is kept as well, so
        /// the cache is read only once either way.
        /// </summary>
        public IObject[] GetAnnotations()
        {
            if (_aAnnotations == null)
            {
                List<CModelCache.Annotation> annot = Cache.RelTypesById[_id].Annotations;
                // OwnerRepository is cast to aqdjre to reach MapObjectEntry, which turns each
                // cache entry into an object.
                _aAnnotations = annot.Select(a => ((aqdjre)OwnerRepository).MapObjectEntry(a)).ToArray();
            }
            return _aAnnotations;
        }

        public IObject[] GetAnnotations(IObjType objType)
        {
            // Called only so that _aAnnotations is loaded before it is filtered with IsOf.
            GetAnnotations();
            return _aAnnotations.Where(obj => obj.IsOf(objType)).ToArray();
        }

        public IObject[] GetAnnotations(string objTypeName)
        {
            return GetAnnotations(Repository.GetObjTypeByName(objTypeName));
        }

        public T[] GetAnnotations<T>(IObjType objType) where T : class, IObject
        {
            return GetAnnotations(objType).Select(obj => obj.Cast<T>()).ToArray();
        }

        public T[] GetAnnotations<T>(string objTypeName) where T : class, IObject
        {
            return GetAnnotations<T>(Repository.GetObjTypeByName(objTypeName));
        }

        /// <summary>
        /// Not stored: each read asks the repository's SqlBridge by this type's Name, so every
        /// non-extended GetRelationships call makes this request.
        /// </summary>
        public RelationshipStorageType StorageType
        {
            get
            {
                return Repository.SqlBridge.GetRelationshipStorageType(Name);
            }
        }
        
        public bool IsExtended
        {
            get
            {
                return _isExtended;
            }

            set
            {
                ExceptionHelper.ThrowRuntimeError1020(null, CCheckImpl.GetCallerMethod());
            }
        }
        /// <summary>
        /// OwnerRepository's database, the same one reached through Repository, since Repository
        /// returns OwnerRepository.
        /// </summary>
        public IDatabase Database
        {
            get
            {
                return OwnerRepository.Database;
            }
        }
        public aqdjtv Repository
        {
            get
            {
                return OwnerRepository;
            }
        }

        /// <summary>
        /// OwnerRepository is cast to aqdjre to reach m_pModelCache; every cache-backed method here
        /// depends on this cast succeeding.
        /// </summary>
        private CModelCache Cache
        {
            get
            {
                return ((aqdjre)OwnerRepository).m_pModelCache;
            }
        }
    }
}
