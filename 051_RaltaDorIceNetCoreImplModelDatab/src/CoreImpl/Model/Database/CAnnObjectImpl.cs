using RaltaDor.IceNet.CoreImpl.Base;
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using System.Collections.Specialized;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using RaltaDor.IceNet.CoreImpl.Utils;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
    /// <summary>
    /// Shows the type name, id and name in the debugger. Evaluating ObjType.Name needs the object
    /// type to be set.
    /// </summary>
    [DebuggerDisplay("Type:[{ObjType.Name}], Id:[{Id}], Name:[{Name}]")]
    public class CAnnObjectImpl : IObjectImpl, IObject, IAnnObjectImpl
    {
        private static readonly RaltaDor.IceNet.Core.Runtime.ILogger logger = qwqhmi.semqkr("ic.md");

        private void LogDebug(string message)
        {
            // The level is checked first so that callers pay only for the check when debug logging
            // is off.
            if (logger.IsDebugEnabled)
            {
                logger.Debug(message);
            }
        }

        #region Fields

        private string             objectId; // Id of object
        private string             objectName; // Name of object
        private string             objectDescription; // Description of object
        private aqdjrh     objType; // Object type
        private AttrValue[]	       attrValues; // Cache for attribute values
		private List<List<AttrValue>>  tableAttrValues; // Cache for table attribute values
        private IDictionary        interfaceImpls; // Cache for generic interface names
        private IDictionary        baseImpls; // Cache for base type implementations indexed by interface type and object type id
        private IDictionary        eventImpls; // Cache for business object events

        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="pObjType"></param>
        /// <param name="id"></param>
        /// <param name="name"></param>
        /// <param name="description"></param>
        public CAnnObjectImpl(aqdjrh pObjType, string id, string name, string description)
        {
            // Values are stored as given, with no null checks. Attribute and table values are
            // loaded lazily on first access.
            this.objectId = id;
            this.objectName = name;
            this.objectDescription = description;
            this.objType = pObjType;
        }

        #region Start: IObject

        /// <summary>
        /// Gets the id of the object.
        /// </summary>
        public string Id => objectId;

        /// <summary>
        /// Gets or sets the name of the object.
        /// </summary>
        public string Name
        {
            get { return objectName; }
            // Objects are read-only. Assigning a name always throws.
            set { IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod()); }
        }

        /// <summary>
        /// Gets or sets the description of the object.
        /// </summary>
        public string Description
        {
            get { return objectDescription; }
            // Descriptions are read-only too. Assigning one always throws.
            set { IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod()); }
        }

        /// <summary>
        /// Get the type of the object.
        /// </summary>
        public IObjType ObjType => GetObjType();

        /// <summary>
        /// Get the folder of the object.
        /// </summary>
        public IFolder Folder => GetFolder();

        /// <summary>
        /// Return annotation target of the object.
        /// </summary>
        public IAnnotationTarget AnnotationTarget => GetAnnotationTarget();

        /// <summary>
        /// Checks if the object is valid.
        /// </summary>
        public bool IsValid => true;

        /// <summary>
        /// Checks if object is of a specified object type.
        /// </summary>
        /// <param name="pObjType">object type</param>
        /// <returns>True if object is of the specified object type, otherwise false.</returns>
        public bool IsOf(IObjType pObjType)
        {
            // Ownership is checked before comparing ids, so a type from another repository fails
            // here instead of being compared by id.
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);
            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            // An exact id match is checked first. Otherwise the object counts as being of any
            // supertype of its own type.
            return objType.Id == pObjType.Id || objType.IsSubtypeOf(pObjType);
        }

        /// <summary>
        /// Check if object is of a specified object type.
        /// </summary>
        /// <param name="objTypeName">Object type name. Cannot be null or empty.</param>
        /// <returns>True if object is of the specified object type, otherwise false.</returns>
        public bool IsOf(string objTypeName)
        {
            CCheckImpl.CheckParamNotNull("objTypeName", objTypeName, true);

            // The type is looked up by name and the result is passed to IsOf(IObjType), which
            // applies the null and ownership checks.
            IObjType objType = this.Repository.GetObjTypeByName(objTypeName);

            return this.IsOf(objType);
        }

        /// <summary>
        /// Get all generic interface implementations of the specified type.
        /// </summary>
        /// <typeparam name="T">IObjectEventImpl type.</typeparam>
        /// <returns>IObjectEventImpl generic interface implementations of specified type of the object.</returns>
        public List<T> GetEventImpls<T>() where T : IObjectEventImpl
        {
            List<T> impls = null;

            // Lookup first in cache

            Type interfaceType = typeof(T);

            // The cache is keyed by the requested interface type. A stored null counts as a miss
            // below, so types with no factories are looked up again on every call.
            if (this.eventImpls != null)
            {
                impls = (List<T>)this.eventImpls[interfaceType];
            }

            if (impls == null)
            {
                // Lookup factories

                List<qwqhkr<IObjectImplFactory, string>> factories = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactories(ObjType, interfaceType);

                // A null factory list leaves impls null. The caller then gets null, not an empty
                // list, which TriggerEvent treats as "no handlers".
                if (factories != null)
                {
                    // Create generic interface implementations

                    impls = new List<T>(factories.Count);

                    // Implementations are created in the order the registry returns the factories.
                    // TriggerEvent relies on this order for FIFO and LIFO processing.
                    for (int i = 0; i < factories.Count; ++i)
                    {
                        IObject impl = factories[i].First.CreateObject(ObjTypeImpl.yempfs, this);

                        // Every created object must implement T. A single mismatching factory
                        // fails the whole lookup, and nothing is cached for this type.
                        if (!interfaceType.IsInstanceOfType(impl))
                        {
                            ExceptionHelper.ThrowRuntimeError3020(null, Id, ObjType.Name, interfaceType.FullName, impl.GetType().FullName);
                        }

                        impls.Add((T)impl);
                    }
                }

                // Add to cache

                if (this.eventImpls == null && impls != null)
                {
                    this.eventImpls = new HybridDictionary();
                }

                if (this.eventImpls != null)
                {
                    this.eventImpls[interfaceType] = impls;
                }
            }

            return impls;
        }

        /// <summary>
        /// Trigger an event to be processed by the implementations of the specified type of the object.
        /// </summary>
        /// <typeparam name="EventImpl">Type of the generic interface event implementation.</typeparam>
        /// <typeparam name="EventArgs">Type of the event arguments.</typeparam>
        /// <param name="args"></param>
        public void TriggerEvent<EventImpl, EventArgs>(EventArgs args, ObjectEventOrder order) where EventImpl : ICustomObjectEventImpl<EventArgs>
        {
            List<EventImpl> impls = this.GetEventImpls<EventImpl>();

            // A null list from GetEventImpls means no factories were found, so no handler runs.
            if (impls != null)
            {
                // Process implementations

                if (order == ObjectEventOrder.FifoOrder)
                {
                    for (int i = 0; i < impls.Count; ++i)
                    {
                        impls[i].Execute(args);
                    }
                }
                else // (order == ObjectEventOrder.LifoOrder)
                {
                    for (int i = impls.Count - 1; i >= 0; --i)
                    {
                        impls[i].Execute(args);
                    }
                }
            }
        }

        /// <summary>
        /// Query for an interface implementation of the object.
        /// </summary>
        /// <param name="pInterfaceType"></param>
        /// <returns>Interface implementation, if implementation exists, otherwise null.</returns>
        public IObject QueryInterface(Type pInterfaceType)
        {
            CCheckImpl.CheckParamNotNull("pInterfaceType", pInterfaceType);

            // Lookup first in cache

            IObject impl = null;

            // A request for IObject always returns this object itself, without consulting the
            // cache or the factory registry.
            if (pInterfaceType == typeof(IObject))
            {
                impl = this;
            }
            else if (this.interfaceImpls != null)
            {
                impl = (IObject)this.interfaceImpls[pInterfaceType];
            }

            // A cached null counts as a miss, so interfaces with no factory are looked up in the
            // registry again on every call.
            if (impl == null)
            {
                // Lookup factory

                IObjectImplFactory factory = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(this, pInterfaceType);

                // With no factory, impl stays null and the method returns null rather than
                // throwing. Cast<T> turns this null into an error.
                if (factory != null)
                {
                    impl = factory.CreateObject(ObjTypeImpl.yempfs, this);
                }

                // Add to cache

                if (this.interfaceImpls == null && impl != null)
                {
                    this.interfaceImpls = new HybridDictionary();
                }

                if (this.interfaceImpls != null)
                {
                    this.interfaceImpls[pInterfaceType] = impl;
                }
            }

            // The type check runs on cached results as well as new ones, so a wrong entry fails on
            // every access rather than only when it is first created.
            if (impl != null && !pInterfaceType.IsInstanceOfType(impl))
            {
                ExceptionHelper.ThrowRuntimeError3020(null, Id, ObjType.Name, pInterfaceType.FullName, impl.GetType().FullName);
            }

            return impl;
        }

        /// <summary>
        /// Cast object into an interface.
        /// </summary>
        /// <typeparam name="T">Interface type.</typeparam>
        /// <returns>Object supporting interface [T], or null if cast is not possible.</returns>
        public T As<T>() where T : class, IObject
        {
            // A null result passes through the cast as null. As<T> returns null when no
            // implementation exists.
            return (T)QueryInterface(typeof(T));
        }

        /// <summary>
        /// Attempts to cast object into an interface.
        /// </summary>
        /// <typeparam name="T">Interface type.</typeparam>
        /// <param name="pObject">Object supporting the specified interface.</param>
        /// <returns>True if object supports the specified interface, otherwise false.</returns>
        public bool TryCast<T>(out T pObject) where T : class, IObject
        {
            pObject = (T)QueryInterface(typeof(T));

            return (pObject != null);
        }

        /// <summary>
        /// Cast object into an interface, or throw exception if cast is not possible.
        /// </summary>
        /// <typeparam name="T">Interface type.</typeparam>
        /// <returns>Object supporting the specified interface.</returns>
        public T Cast<T>() where T : class, IObject
        {
            // A null from QueryInterface becomes a cast-not-supported error. An implementation of
            // the wrong type has already failed as a cast error inside QueryInterface.
            if (!TryCast(out T pObject))
            {
                ExceptionHelper.ThrowRuntimeError3000(null, Id, ObjType.Name, typeof(T).FullName);
            }

            return pObject;
        }

        /// <summary>
        /// Cast an object to one of its supertypes (the main purpose is to hide certain attribute definitions).
        /// </summary>
        /// <typeparam name="T">Expected supertype.</typeparam>
        /// <param name="pObjType">Base type of the object.</param>
        /// <returns>Object base interface [T], or null if cast is not possible.</returns>
        public T AsBase<T>(IObjType pObjType) where T : class, IObject
        {
            T result = null;

            TryCastBase(pObjType, out result);

            return result;
        }

        /// <summary>
        /// Attempts to cast an object to one of its supertypes (the main purpose is to hide certain attribute definitions).
        /// </summary>
        /// <typeparam name="T">Expected supertype.</typeparam>
        /// <param name="pObjType">Base type of the object.</param>
        /// <param name="pBusinessObject">Object supporting base interface.</param>
        /// <returns>True if object supports base interface, otherwise false.</returns>
        public bool TryCastBase<T>(IObjType pObjType, out T pBusinessObject) where T : class, IObject
        {
            CCheckImpl.CheckParamNotNull("pObjType", pObjType);
            ObjTypeImpl.yempfs.CheckMatchingRepository(pObjType);

            // Lookup first in cache

            IObject impl = null;
            // Base implementations are cached per pair of requested type and object type id. The
            // same T requested for two different base types gives two separate entries.
            Type baseType = typeof(T);

            if (baseType == typeof(IObject))
            {
                impl = this;
            }
            else if (this.baseImpls != null)
            {
                impl = (IObject)this.baseImpls[new UsefulPair<Type, string>(baseType, pObjType.Id)];
            }

            // As in QueryInterface, a cached null counts as a miss and the registry is queried
            // again. Here the factory is found from the given base type, not from this object's
            // own type.
            if (impl == null)
            {
                // Lookup factory

                IObjectImplFactory factory = ObjTypeImpl.yempfs.ImplRegistry.GetObjectImplFactory(pObjType, baseType);

                if (factory != null)
                {
                    impl = factory.CreateObject(ObjTypeImpl.yempfs, this);
                }

                // Add to cache

                if (this.baseImpls == null && impl != null)
                {
                    this.baseImpls = new HybridDictionary();
                }

                if (this.baseImpls != null)
                {
                    this.baseImpls[new UsefulPair<Type, string>(baseType, pObjType.Id)] = impl;
                }
            }

            // Convert object into output type

            T pBusinessObjectTemp = default;

            // Casting a null impl yields null and does not throw, so a missing factory returns
            // false. Only an implementation of the wrong type reaches the catch.
            try
            {
                pBusinessObjectTemp = (T)impl;
            }
            catch (InvalidCastException e)
            {
                ExceptionHelper.ThrowRuntimeError3020(e, Id, pObjType.Name, baseType.FullName, impl.GetType().FullName);
            }

            pBusinessObject = pBusinessObjectTemp;

            return (pBusinessObject != null);
        }

        /// <summary>
        /// Cast an object to one of its supertypes, or throw exception if cast is not possible (the main purpose is to hide certain attribute definitions).
        /// </summary>
        /// <typeparam name="T">Expected supertype.</typeparam>
        /// <param name="pObjType">Base type of the object.</param>
        /// <returns>Object supporting base interface.</returns>
        public T CastBase<T>(IObjType pObjType) where T : class, IObject
        {
            if (!TryCastBase(pObjType, out T pBusinessObject))
            {
                // Reached only when no base implementation exists, because a wrong-type
                // implementation has already thrown inside TryCastBase.
                ExceptionHelper.ThrowRuntimeError3000(null, objectId, pObjType.Name, typeof(T).FullName);
            }

            return pBusinessObject;
        }

        /// <summary>
        /// Gets the name of user who created the object.
        /// </summary>
        public string CreatedBy => "Administrator";

        /// <summary>
        /// Gets the date and time the object has been created.
        /// </summary>
        public DateTime CreatedOn => DateTimeExtensions.MIN_UTC_VALUE;

        /// <summary>
        /// Gets the name of user who changed the object last.
        /// </summary>
        public string ChangedBy => "Administrator";

        /// <summary>
        /// Gets the date and time the object has been changed last.
        /// </summary>
        public DateTime ChangedOn => DateTimeExtensions.MIN_UTC_VALUE;

        /// <summary>
        /// Gets the name of user who locked the object.
        /// </summary>
        public string LockedBy => "";

        /// <summary>
        /// Gets the date and time the object has been locked.
        /// </summary>
        public DateTime LockedOn => DateTimeExtensions.MIN_UTC_VALUE;

        /// <summary>
        /// Indicates whether the object is locked.
        /// </summary>
        public bool IsLocked
        {
            get
            {
                return false;
            }
        }


        /// <summary>
        /// Touch the object for safe concurrent access.
        /// </summary>
        public void Touch()
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Reloads the object from database.
        /// </summary>
        public void Reload()
        {
        }

        #endregion


        #region Start: IObject

        /// <summary>
        /// Gets the type of the object.
        /// </summary>
        /// <returns>Object type.</returns>
        public IObjType GetObjType()
        {
            return this.objType;
        }

        /// <summary>
        /// Gets the folder of the object.
        /// </summary>
        /// <returns>Folder of the object.</returns>
        public IFolder GetFolder()
        {
            // Every object reports the same folder, looked up by a fixed id.
            return this.Repository.GetFolder("a.0");
        }

        /// <summary>
        /// Gets the object type.
        /// </summary>
        public aqdjrh ObjTypeImpl => this.objType;

        /// <summary>
        /// Sets the index of a relationship related to the object.
        /// </summary>
        /// <param name="direction">Relationship direction (source or target). Updates only the index. Target contains information about owning structure.</param>
        /// <param name="pRelationship">Relationship</param>
        /// <param name="index">Index within ordered relationships</param>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public void SetRelationshipIndex(RelDirection direction, IRelationship pRelationship, int index)
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Sets the index of a set of relationships related to the object.
        /// </summary>
        /// <param name="direction">Relationship direction (source or target). Updates only the indices. Target contains information about owning structure.</param>
        /// <param name="aOrderedRelationships">Ordered relationships</param>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public void SetRelationshipIndices(RelDirection direction, IRelationship[] aOrderedRelationships)
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Gets a single relationship of the specified type related to the object.
        /// </summary>
        /// <param name="pRelType">Exact type of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <returns>Single relationship of the given type related to the object, or null if relationship does not exist.</returns>
        public IRelationship GetSingleRelationship(IRelType pRelType, RelDirection direction)
        {
            // Relationships are not supported. This overload always throws, so the return below is
            // only there to satisfy the compiler.
            ExceptionHelper.ThrowModelError2811(null, Id, pRelType.Name, direction);

            return null;
        }

        /// <summary>
        /// Gets a single relationship of the specified type related to the object.
        /// </summary>
        /// <param name="relTypeName">Exact type name of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <returns>Single relationship of the given type related to the object, or null if relationship does not exist.</returns>
        public IRelationship GetSingleRelationship(string relTypeName, RelDirection direction)
        {
            ExceptionHelper.ThrowModelError2811(null, Id, relTypeName, direction);

            return null;
        }

        /// <summary>
        /// Attempts to get a single relationship of the specified type related to the object.
        /// </summary>
        /// <param name="pRelType">Exact type of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <param name="pResult">Single relationship of the given type related to the object if attempt succeeded, otherwise null.</param>
        /// <returns>True if attempt succeeded, otherwise false.</returns>
        public bool TryGetSingleRelationship(IRelType pRelType, RelDirection direction, out IRelationship pResult)
        {
            // Unlike GetSingleRelationship, the Try variants never throw. They always report no
            // relationship.
            pResult = null;

            return false;
        }

        /// <summary>
        /// Attempts to get a single relationship of the specified type related to the object.
        /// </summary>
        /// <param name="relTypeName">Exact type name of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <param name="pResult">Single relationship of the given type related to the object if attempt succeeded, otherwise null.</param>
        /// <returns>True if attempt succeeded, otherwise false.</returns>
        public bool TryGetSingleRelationship(string relTypeName, RelDirection direction, out IRelationship pResult)
        {
            pResult = null;

            return false;
        }

        /// <summary>
        /// Gets all relationships of a specified type contaning the object.
        /// </summary>
        /// <param name="relTypeName">Exact type name of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <returns>Relationships of the given type containing the object, or an empty array if relationships do not exist.</returns>
        public IRelationship[] GetRelationships(string relTypeName, RelDirection direction)
        {
            return new IRelationship[0];
        }

        /// <summary>
        /// Gets all relationships of a specified type contaning the object.
        /// </summary>
        /// <param name="pRelType">Exact type of relationship.</param>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <returns>Relationships of the given type containing the object, or an empty array if relationships do not exist.</returns>
        public IRelationship[] GetRelationships(IRelType pRelType, RelDirection direction)
        {
            return new IRelationship[0];
        }

        /// <summary>
        /// Gets all relationships containing the object.
        /// </summary>
        /// <param name="direction">Relationship direction (source or target).</param>
        /// <returns>All relationships containing the object, or an empty array if relationships do not exist.</returns>
        public IRelationship[] GetRelationships(RelDirection direction)
        {
            return new IRelationship[0];
        }

        /// <summary>
        /// Gets the value of an attribute.
        /// </summary>
        /// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
        /// <param name="attrDefName">Exact name of attribute definition.</param>
        /// <returns>Value of the attribute. For all scalar type, returns non-null value. For array types, returns null if attribute has not been assigned and non-null otherwise.</returns>
        public object GetAttrValue(string declaringTypeName, string attrDefName)
        {
            return GetAttrValue(declaringTypeName, attrDefName, out _);
        }

        /// <summary>
        /// Gets the value of an attribute.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute.</param>
        /// <returns>Value of the attribute. For all scalar types, returns non-null value. For array types, returns null if attribute has not been assigned and non-null otherwise.</returns>
        public object GetAttrValue(IAttrDef pAttrDef)
        {
            return GetAttrValue(pAttrDef, out _);
        }

        /// <summary>
        /// Gets the value of an attribute.
        /// </summary>
        /// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
        /// <param name="attrDefName">Exact name of attribute definition.</param>
        /// <param name="isAssigned">Returns value [AttrValue.IsValueAssigned].</param>
        /// <returns>Value of the attribute. For all scalar type, returns non-null value. For array types, returns null if attribute has not been assigned and non-null otherwise.</returns>
        public object GetAttrValue(string declaringTypeName, string attrDefName, out bool isAssigned)
        {
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            // The attribute definition is resolved through the named declaring type. A type or
            // attribute name that is unknown to the repository is handled by those lookups, not
            // here.
            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

            return this.GetAttrValue(pAttrDef, out isAssigned);
        }

        /// <summary>
        /// Gets the value of an attribute.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute.</param>
        /// <param name="isAssigned">Returns value [AttrValue.IsValueAssigned].</param>
        /// <returns>Value of the attribute. For all scalar types, returns non-null value. For array types, returns null if attribute has not been assigned and non-null otherwise.</returns>
        public object GetAttrValue(IAttrDef pAttrDef, out bool isAssigned)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            ObjTypeImpl.yempfs.CheckMatchingRepository(pAttrDef);

            // ClobArray attributes are rejected before loading, because GetAttrValues leaves them
            // out of the cached array and the lookup below could never find them.
            if (pAttrDef.StorageType == AttrStorageType.Table)
            {
                ExceptionHelper.ThrowModelError2808(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name);
            }

            // Load attribute values

            GetAttrValues();

            // Find attribute name in cache

            int index = Array.FindIndex(this.attrValues, delegate(AttrValue x)
            {
                return x.AttrDef.Id == pAttrDef.Id;
            });

            // Attribute values have not been loaded, return default value

            if (index < 0)
            {
                isAssigned = false;
                return ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);
            }

            // Return cached value

            isAssigned = this.attrValues[index].IsValueAssigned;

            return this.attrValues[index].Value;
        }

        /// <summary>
        /// Attempts to get an attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise null.</param>
        /// <returns>True if attribute exists, otherwise false.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out object value)
        {
            value = GetAttrValue(pAttrDef, out bool isAssigned);

            // The return value reports whether a value was stored, not whether the attribute
            // exists. An unassigned attribute returns false along with its default value.
            return isAssigned;
        }

        /// <summary>
        /// Attempts to get a string attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute. Must be of attribute type String or Enum.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise null.</param>
        /// <returns>True if attribute exists, otherwise false.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out string value)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            // The type check runs before any values are loaded. A definition with a non-string
            // value type fails even when a value is stored for it. Both String and Enum are read
            // as string.
            if (pAttrDef.AttrType.ValueType != AttrValueType.String && pAttrDef.AttrType.ValueType != AttrValueType.Enum)
            {
                ExceptionHelper.ThrowModelError2805(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(string));
            }

            object cacheValue = GetAttrValue(pAttrDef, out bool isAssigned);

            if (isAssigned)
            {
                // An assigned value whose runtime type does not match the definition's value type
                // is reported as a system error rather than converted.
                if (!(cacheValue is string))
                {
                    IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.TryGetAttrValue error: cache value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
                }

                value = (string)cacheValue;
            }
            else
            {
                // An unassigned value falls back to the default value of the definition's value
                // type, the same default that GetAttrValues puts in empty slots.
                value = (string)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);

            }

            return isAssigned;
        }

        /// <summary>
        /// Attempts to get a boolean attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute. Must be of attribute type Bool.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise false.</param>
        /// <returns>True if attribute exists, otherwise false.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out bool value)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            // Only Bool definitions are accepted. Other value types fail before any load.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Bool)
            {
                ExceptionHelper.ThrowModelError2805(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(bool));
            }

            object cacheValue = GetAttrValue(pAttrDef, out bool isAssigned);

            if (isAssigned)
            {
                if (!(cacheValue is bool))
                {
                    IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.TryGetAttrValue error: cache value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
                }

                value = (bool)cacheValue;
            }
            else
            {
                value = (bool)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);

            }

            return isAssigned;
        }

        /// <summary>
        /// Attempts to get a long attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute. Must be of attribute type Long.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise 0.</param>
        /// <returns>True if attribute exists, otherwise false.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out long value)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            // Only Long definitions are accepted. An Int or Double definition is not widened or
            // narrowed to long.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Integer)
            {
                ExceptionHelper.ThrowModelError2805(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(long));
            }

            object cacheValue = GetAttrValue(pAttrDef, out bool isAssigned);

            if (isAssigned)
            {
                if (!(cacheValue is long))
                {
                    IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.TryGetAttrValue error: cache value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
                }

                value = (long)cacheValue;
            }
            else
            {
                value = (long)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);

            }

            return isAssigned;
        }

        /// <summary>
        /// Attempts to get a double attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute. Must be of attribute type Double.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise 0.</param>
        /// <returns>True if attribute exists, otherwise <c>false</c>.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out double value)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            // Only Double definitions are accepted. Long definitions are not converted.
            if (pAttrDef.AttrType.ValueType != AttrValueType.Real)
            {
                ExceptionHelper.ThrowModelError2805(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(double));
            }

            object cacheValue = GetAttrValue(pAttrDef, out bool isAssigned);

            if (isAssigned)
            {
                if (!(cacheValue is double))
                {
                    IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.TryGetAttrValue error: cache value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
                }

                value = (double)cacheValue;
            }
            else
            {
                value = (double)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);

            }

            return isAssigned;
        }

        /// <summary>
        /// Attempts to get a date attribute of a given declaration.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute. Must be of attribute type Date.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise the default date.</param>
        /// <returns>True if attribute exists, otherwise <c>false</c>.</returns>
        public bool TryGetAttrValue(IAttrDef pAttrDef, out DateTime value)
        {
            CCheckImpl.CheckParamNotNull("pAttrDef", pAttrDef);

            // Only Date definitions are accepted.
            if (pAttrDef.AttrType.ValueType != AttrValueType.DateTime)
            {
                ExceptionHelper.ThrowModelError2805(null, Id, pAttrDef.ObjType.Name, pAttrDef.Name, pAttrDef.AttrType.ValueType, typeof(DateTime));
            }

            object cacheValue = GetAttrValue(pAttrDef, out bool isAssigned);

            if (isAssigned)
            {
                if (!(cacheValue is DateTime))
                {
                    IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.TryGetAttrValue error: cache value does not match attribute value type of attribute definition [FullName={pAttrDef.ObjType.Name},{pAttrDef.Name}].");
                }

                value = (DateTime)cacheValue;
            }
            else
            {
                value = (DateTime)ModelUtils.GetDefaultValue(pAttrDef.AttrType.ValueType);

            }

            return isAssigned;
        }

        /// <summary>
        /// Attempts to get an attribute of a given declaration.
        /// </summary>
        /// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
        /// <param name="attrDefName">Exact name of attribute definition.</param>
        /// <param name="value">Attribute value, if attempt succeeded, otherwise null.</param>
        /// <returns>True if attribute exists, otherwise false.</returns>
        public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out object value)
        {
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

            return TryGetAttrValue(pAttrDef, out value);
        }

		/// <summary>
		/// Attempts to get a string attribute of a given declaration.
		/// </summary>
		/// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
		/// <param name="attrDefName">Exact name of attribute definition.</param>
		/// <param name="value">Attribute value, if attempt succeeded, otherwise  null.</param>
		/// <returns>True if attribute exists, otherwise false.</returns>
		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out string value)
		{
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

			return TryGetAttrValue(pAttrDef, out value);
		}

		/// <summary>
		/// Attempts to get a boolean attribute of a given declaration.
		/// </summary>
		/// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
		/// <param name="attrDefName">Exact name of attribute definition. Must be of attribute type Bool.</param>
		/// <param name="value">Attribute value, if attempt succeeded, otherwise false.</param>
		/// <returns>True if attribute exists, otherwise false.</returns>
		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out bool value)
		{
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

			return TryGetAttrValue(pAttrDef, out value);
		}

		/// <summary>
		/// Attempts to get a long attribute of a given declaration.
		/// </summary>
		/// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
		/// <param name="attrDefName">Exact name of attribute definition.</param>
		/// <param name="value">Attribute value, if attempt succeeded, otherwise 0.</param>
		/// <returns>True if attribute exists, otherwise false.</returns>
		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out long value)
		{
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

			return TryGetAttrValue(pAttrDef, out value);
		}

		/// <summary>
		/// Attempts to get a double attribute of a given declaration.
		/// </summary>
		/// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
		/// <param name="attrDefName">Exact name of attribute definition.</param>
		/// <param name="value">Attribute value, if attempt succeeded, otherwise 0.</param>
		/// <returns>True if attribute exists, otherwise false.</returns>
		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out double value)
		{
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

			return TryGetAttrValue(pAttrDef, out value);
		}

		/// <summary>
		/// Attempts to get a date attribute of a given declaration.
		/// </summary>
		/// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
		/// <param name="attrDefName">Exact name of attribute definition.</param>
		/// <param name="value">Attribute value, if attempt succeeded, otherwise the default date.</param>
		/// <returns>True if attribute exists, otherwise false.</returns>
		public bool TryGetAttrValue(string declaringTypeName, string attrDefName, out DateTime value)
		{
            CCheckImpl.CheckParamNotNull("declaringTypeName", declaringTypeName, true);
            CCheckImpl.CheckParamNotNull("attrDefName", attrDefName, true);

            IAttrDef pAttrDef = this.Repository.GetObjTypeByName(declaringTypeName).GetAttrDefByName(attrDefName);

			return TryGetAttrValue(pAttrDef, out value);
		}

        /// <summary>
        /// Sets the value of an attribute.
        /// </summary>
        /// <param name="declaringTypeName">Name of type declaring the attribute (or one of its subtypes), usually the name of object type.</param>
        /// <param name="attrDefName">Name of attribute definition.</param>
        /// <param name="attrValue">Value of the attribute.</param>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public void SetAttrValue(string declaringTypeName, string attrDefName, object attrValue)
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Sets the value of an attribute.
        /// </summary>
        /// <param name="pAttrDef">Exact attribute definition of the attribute.</param>
        /// <param name="attrValue">Value of the attribute.</param>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public void SetAttrValue(IAttrDef pAttrDef, object attrValue)
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

		/// <summary>
		/// Gets attribute values of the object.
		/// </summary>
		/// <returns>Array of structured attribute values of the object.</returns>
        public AttrValue[] GetAttrValues()
        {
            // Loads all attribute values on the first call and keeps them for the object's
            // lifetime; later calls return the same cached array. Reload is empty, so nothing
            // resets this cache, and rows changed in the database afterwards are not seen by this
            // instance.
            if (this.attrValues == null)
            {
                // Contact the database to load values

                CModelCache.Annotation objectRow = this.AnnDatabase.AnnotationsById[objectId];
                // ToDictionary throws if the object row holds two values with the same attribute
                // definition id, so each definition may have at most one stored row.
                Dictionary<string, CModelCache.ObjInstAttrValue> objectRowAttrValues = objectRow.AttrValues
                    .ToDictionary(x => x.AttrDef.Id);

                // Create an array of values with all attribute values initially set to unassigned

                IAttrDef[] attrDefs = ((IObjType)this.objType).GetAttrDefs(true)
                    .Where(x => x.StorageType != AttrStorageType.Table)
                    .ToArray();

                this.attrValues = new AttrValue[attrDefs.Length];

                for (int i = 0; i < attrDefs.Length; i++)
                {
                    AttrValue attrValue = new AttrValue
                    {
                        AttrDef = attrDefs[i]
                    };

                    // A stored row marks the value as assigned. A missing row leaves the type's
                    // default value with IsValueAssigned false, which is what the TryGetAttrValue
                    // overloads return as false.
                    if (objectRowAttrValues.TryGetValue(attrValue.AttrDef.Id, out CModelCache.ObjInstAttrValue r))
                    {
                        attrValue.Value = r.Value;
                        attrValue.IsValueAssigned = true;
                    }
                    else
                    {
                        attrValue.Value = ModelUtils.GetDefaultValue(attrDefs[i].AttrType.ValueType);
                        attrValue.IsValueAssigned = false;
                    }

                    this.attrValues[i] = attrValue;
                }

				// Merge clob array attribute values from the object row into object.

				byte[] clobArray = objectRow.BulkAttrContent;

				// The packaged data is merged only after every slot exists, because FillAttrValues
				// writes into the array built above. Swapping these steps would leave it nothing
				// to fill. A null blob leaves the per-row values as they are.
				if (clobArray != null)
				{
					CAttrBulkReader.ReadAttributesFromBytes(clobArray, this.attrValues);
				}
			}

            return this.attrValues;
		}

		/// <summary>
		/// Sets the attribute values of the object.
		/// </summary>
		/// <param name="aValues">Array of structured attribute values of the object.</param>
		/// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
		public void SetAttrValues(AttrValue[] aValues)
		{
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
		}

        /// <summary>
        /// Gets the table attribute values of the object. Every line contains attribute values of exactly one table line.
        /// </summary>
        /// <returns>A list of structured attribute values of the table attributes of the object.</returns>
        public List<AttrValue[]> GetTableAttrValues()
        {
            // Table values are loaded once and cached. When the object row has no table data, the
            // cache is an empty list, so the result is empty and never null.
            if (this.tableAttrValues == null)
            {
                // Contact the database to load values, only use table if it exists

                byte[] clobArray = this.AnnDatabase.AnnotationsById[objectId].TableAttrContent;

				if (clobArray == null)
				{
					this.tableAttrValues = new List<List<AttrValue>>();
				}
				else
				{
					this.tableAttrValues = CAttrTableReader.ReadAttributesFromBytes(ObjType, clobArray)
						.Select(x => x.ToList())
						.ToList();
				}
            }

            // Deep copy

            return this.tableAttrValues.Select(x => x.ToArray()).ToList();
        }

        /// <summary>
        /// Gets an attribute value row for adding a new table row.
        /// </summary>
        /// <returns>An attribute value row.</returns>
        public AttrValue[] GetTableAttrTemplateRow()
        {
            // Always throws. The null return exists only so the method compiles.
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());

            return null;
        }

        /// <summary>
        /// Sets the table attribute values of the object.
        /// </summary>
        /// <param name="ltValues">List of structured attribute values of the object.</param>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public void SetTableAttrValues(List<AttrValue[]> ltValues)
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
		}

        #endregion


        #region Start: IObject

        /// <summary>
        /// Moves an object to another folder. The tables of the folders must have the same columns.
        /// </summary>
        /// <param name="pFolder">Folder to move to.</param>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public void MoveTo(IFolder pFolder)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Copies an object to another folder. The object gets a new random id and new attribute values for the creator, create time, change user, change time.
        /// </summary>
        /// <param name="pFolder">Folder to copy to.</param>
        /// <returns>Copy of object.</returns>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public virtual IObject CopyTo(IFolder pFolder)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            return null;
        }

        /// <summary>
        /// Changes the type of the object. All attribute values with equivalent names and value type are preserved.
        /// </summary>
        /// <param name="pObjType">Type to change to.</param>
        /// <returns>Object with new type. For objects of generic type, a new object is created if objects cannot be updated by changing their object type.</returns>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public virtual IObject ChangeObjType(IObjType pObjType)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
            return null;
        }

        /// <summary>
        /// Removes the object from the database. The object cannot be used anymore (will raise error Cann.DataRepositorySystemError.ObjectDoesNotExistInDatabaseError).
        /// </summary>
        /// <exception cref="Error.BaseException{Error.CannSystemNotImplementedError}">Function not yet implemented.</exception>
        public virtual void Destroy()
        {
            IceNetException.ThrowNotImplemented(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Gets all keys of the object.
        /// </summary>
        /// <returns>The keys of the object.</returns>
        public string[] GetKeys()
        {
            return new string[0];
        }

        /// <summary>
        /// Adds a key to the object.
        /// </summary>
        /// <param name="key">The key to add.</param>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public void AddKey(string key)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Deletes a key from the object.
        /// </summary>
        /// <param name="key">The key to delete.</param>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public void DeleteKey(string key)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Returns information about lock status of the object.
        /// </summary>
        /// <param name="isLocked">Returns true if object is locked.</param>
        /// <param name="userName">Returns name of user locking the object.</param>
        /// <param name="timestamp">Returns time when object has been locked, or the null date if object is not locked.</param>
        public void GetLockInfo(out bool isLocked, out string userName, out DateTime timestamp)
        {
            // Matches IsLocked and LockedBy: objects are never locked, and the timestamp is the
            // null date.
            isLocked = false;
            userName = "";
            timestamp = DateTimeExtensions.MIN_UTC_VALUE;
        }

        /// <summary>
        /// Locks the object for a user.
        /// </summary>
        /// <param name="userName">Name of user to lock the object for.</param>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public void Lock(string userName)
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        /// <summary>
        /// Unlocks the object.
        /// </summary>
        /// <exception cref="Error.BaseException{Error.CannNotSupportedError}">Not supported on this object.</exception>
        public void UnLock()
        {
            IceNetException.ThrowNotSupported(null, CCheckImpl.GetCallerMethod());
        }

        #endregion


        #region Start: ICAnnotationTarget

        /// <summary>
        /// Resolves the annotated element from the entity the object row points to. Each supported
        /// row kind maps to the repository getter of the same kind, and any other entity raises a
        /// system error.
        /// </summary>
        private IAnnotationTarget GetAnnotationTarget()
        {
            CModelCache.Annotation objectRow = this.AnnDatabase.AnnotationsById[objectId];

            object dummyEntity = objectRow.Target;

            IAnnotationTarget annotationTarget = null;

            // Each branch re-reads the element by id from the repository, so the target returned
            // is the repository's model object, not the row.
            if (dummyEntity is CModelCache.Package)
            {
                annotationTarget = Repository.GetPackageById(((CModelCache.Package)dummyEntity).Id);
            }
            else if (dummyEntity is CModelCache.AttrType)
            {
                annotationTarget = Repository.GetAttrTypeById(((CModelCache.AttrType)dummyEntity).Id);
            }
            else if (dummyEntity is CModelCache.ObjType)
            {
                annotationTarget = Repository.GetObjTypeById(((CModelCache.ObjType)dummyEntity).Id);
            }
            else if (dummyEntity is CModelCache.RelType)
            {
                annotationTarget = Repository.GetRelTypeById(((CModelCache.RelType)dummyEntity).Id);
            }
            else if (dummyEntity is CModelCache.ObjAttrDef)
            {
                annotationTarget = Repository.GetObjAttrDefById(((CModelCache.ObjAttrDef)dummyEntity).Id);
            }
            else if (dummyEntity is CModelCache.RelAttrDef)
            {
                annotationTarget = Repository.GetRelAttrDefById(((CModelCache.RelAttrDef)dummyEntity).Id);
            }
            else
            {
                // After this call the method returns null only if the error helper returns without
                // throwing.
                IceNetException.ThrowLogicError(null, $"CAnnObjectImpl.GetAnnotationTarget error: Invalid target type.");
            }

            return annotationTarget;
        }

        #endregion


        #region Privates

        /// <summary>
        /// Requires the repository to be an aqdjre; any other repository makes this cast
        /// throw InvalidCastException.
        /// </summary>
        private CModelCache AnnDatabase => ((aqdjre)this.Repository).m_pModelCache;

        #endregion

        /// <summary>
        /// The repository is always the one owning this object's type, and every ownership check in
        /// this class uses it.
        /// </summary>
        public IRepository Repository => this.ObjTypeImpl.yempfs;
    }
}
