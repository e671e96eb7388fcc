/*
 * Builds lookup tables once, at construction, that say which IObjectImplFactory serves a given
 * object type id and interface, then answers queries from those tables. The constructor hands
 * assemblies, preferred factories, the id-to-name map and the inheritance map to
 * CalculateRegistry. CalculateRegistry registers the ObjectImplAttribute entries found on exported
 * assembly types and on the preferred factories. It keeps interfaces assignable to
 * IObjectEventImpl (lists of factories) apart from all others (one factory each). It then walks
 * the inheritance map recursively so each object type also picks up what its ancestor types
 * register, memoizing into m_methodImplDictionary and m_eventImplDictionary, which alone serve the
 * lookup and mapping methods afterwards.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Model
{
  /// <summary>
  /// Basisklasse für Modelregistraturen.
  /// </summary>
  public abstract class ModelRegistryBase : CoreObject, Base.IObjectImplRegistry
  {
    /// <summary>
    /// Logger for progress messages and, when debug is enabled, full dumps of the inheritance map
    /// and the resolved tables; obtained once from qwqhmi.semqkr.
    /// </summary>
    private static readonly ILogger LOG = qwqhmi.semqkr("ic.md.ir");
    /// <summary>
    /// Shared comparer for every SortedList keyed by interface Type in this class; it holds no
    /// state, so one static instance serves all.
    /// </summary>
    private static TypeComparer s_typeComparer = new TypeComparer();

    #region Implementation of IImplRegistry

    /// <summary>
    /// Builds the whole registry synchronously. Inputs sit in fields only while CalculateRegistry
    /// reads them. m_methodImplDictionary and m_eventImplDictionary are created by their field
    /// initializers, which run before this body, so CalculateRegistry can fill them.
    /// </summary>
    public ModelRegistryBase(ICollection<Assembly> cnImplAssemblies, ICollection<IObjectImplFactory> cnImplFactories, IDictionary<string, string> dcAllObjTypesId2Name, IDictionary<string, string[]> dcInheritanceStructure, DateTime modelTimestamp)
    {
      this.m_cnImplAssemblies = cnImplAssemblies;
      this.m_cnImplFactories = cnImplFactories;
      this.m_dcAllObjTypesId2Name = dcAllObjTypesId2Name;
      // The reverse name lookup and the prototype table are built inside CalculateRegistry, so
      // they start out null here.
      this.m_dcObjTypeName2Id = null;
      this.m_dcInheritanceStructure = dcInheritanceStructure;
      this.m_dcMethodImplPrototypes = null;
      this.modelTimestamp = modelTimestamp;

      this.CalculateRegistry();

      // Releases the inputs, the name lookup and the method prototype table once the result tables
      // exist; nothing reached after construction may read these fields.
      this.m_cnImplAssemblies = null;
      this.m_cnImplFactories = null;
      this.m_dcAllObjTypesId2Name = null;
      this.m_dcObjTypeName2Id = null;
      this.m_dcInheritanceStructure = null;
      this.m_dcMethodImplPrototypes = null;
    }

    /// <summary>
    /// Resolves through the object's ObjType, so every object of the same type gets the same
    /// factory.
    /// </summary>
    public IObjectImplFactory GetObjectImplFactory(IObject pObject, Type pRequestedInterface)
    {
      return GetObjectImplFactory(pObject.ObjType, pRequestedInterface);
    }

    /// <summary>
    /// Returns the single factory resolved for this type id and interface. It returns null when the
    /// id has no entry, when its entry is null (no method implementations on the type or any
    /// ancestor), or when the interface is not registered for it.
    /// </summary>
    public IObjectImplFactory GetObjectImplFactory(IObjType pObjType, Type pRequestedInterface)
    {
      IObjectImplFactory result = null;
      IDictionary<Type, qwqhkr<IObjectImplFactory, string>> methodImplDictionary = null;
      if (m_methodImplDictionary.TryGetValue(pObjType.Id, out methodImplDictionary) && methodImplDictionary != null)
      {
        qwqhkr<IObjectImplFactory, string> methodImplementation;
        if (methodImplDictionary.TryGetValue(pRequestedInterface, out methodImplementation))
          result = methodImplementation.First;
      }
      return result;
    }

    /// <summary>
    /// Returns the ordered event factory list for the type and interface, or null in the same cases
    /// as GetObjectImplFactory. The list handed out is the stored one, possibly shared with other
    /// type ids, so changing it changes later lookups.
    /// </summary>
    public List<qwqhkr<IObjectImplFactory, string>> GetObjectImplFactories(IObjType pObjType, Type pRequestedInterface)
    {
      List<qwqhkr<IObjectImplFactory, string>> result = null;
      IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> eventImplDictionary = null;
      if (m_eventImplDictionary.TryGetValue(pObjType.Id, out eventImplDictionary) && eventImplDictionary != null)
      {
        List<qwqhkr<IObjectImplFactory, string>> eventImplementation;
        if (eventImplDictionary.TryGetValue(pRequestedInterface, out eventImplementation))
          result = eventImplementation;
      }
      return result;
    }

    /// <summary>
    /// Produces a string-only snapshot: type id → (interface full name → factory class full name),
    /// with interface names sorted per type. A type whose resolved table is null maps to null, not
    /// to an empty dictionary.
    /// </summary>
    public IDictionary<string, IDictionary<string, string>> GetImplTypeMappings()
    {
      IDictionary<string, IDictionary<string, string>> result = new Dictionary<string, IDictionary<string, string>>();
      foreach (string strObjType in m_methodImplDictionary.Keys)
      {
        IDictionary<string, string> objTypeDesc = null;
        IDictionary<Type, qwqhkr<IObjectImplFactory, string>> methodImplDict = m_methodImplDictionary[strObjType];
        if (methodImplDict != null)
        {
          objTypeDesc = new SortedList<string, string>();
          foreach (Type key in methodImplDict.Keys)
            objTypeDesc[key.FullName] = methodImplDict[key].First.GetType().FullName;
        }
        result[strObjType] = objTypeDesc;
      }
      return result;
    }

    /// <summary>
    /// Same snapshot for event interfaces, each interface mapped to its factory class names in
    /// resolved order, so it shows which factory comes first for that type.
    /// </summary>
    public IDictionary<string, IDictionary<string, IList<string>>> GetImplTypeListMappings()
    {
      IDictionary<string, IDictionary<string, IList<string>>> result = new Dictionary<string, IDictionary<string, IList<string>>>();
      foreach (string strObjType in m_eventImplDictionary.Keys)
      {
        IDictionary<string, IList<string>> objTypeDesc = null;
        IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> methodImplDict = m_eventImplDictionary[strObjType];
        if (methodImplDict != null)
        {
          objTypeDesc = new SortedList<string, IList<string>>();
          foreach (Type key in methodImplDict.Keys)
          {
            IList<string> implFactoryNames = new List<string>();
            foreach (qwqhkr<IObjectImplFactory, string> factoryTuple in methodImplDict[key])
              implFactoryNames.Add(factoryTuple.First.GetType().FullName);
            objTypeDesc[key.FullName] = implFactoryNames;
          }
        }
        result[strObjType] = objTypeDesc;
      }
      return result;
    }

    /// <summary>
    /// The model timestamp passed to the constructor; the constructor always overwrites the field's
    /// MIN_UTC_VALUE initializer.
    /// </summary>
    public DateTime ModelTimestamp { get { return modelTimestamp; } }

    #endregion

    #region Implementation details

    /// <summary>
    /// Runs three phases whose order matters: build the name-to-id map, register directly declared
    /// implementations (assemblies first, preferred factories second), then resolve inheritance.
    /// Resolution reads the per-type tables from phase two, and preferred factories win collisions
    /// only because their pass runs after the assembly scan.
    /// </summary>
    private void CalculateRegistry()
    {
      LOG.Info("Calculating implementation registry (CImplRegistryImpl.CalculateRegistry())...");

      // Reverses the id-to-name map so attribute names can be translated; if two ids share a name,
      // the one enumerated last wins.
      this.m_dcObjTypeName2Id = new Dictionary<string, string>(this.m_dcAllObjTypesId2Name.Count);
      IEnumerator<KeyValuePair<string, string>> iEnumId2Name = this.m_dcAllObjTypesId2Name.GetEnumerator();
      while (iEnumId2Name.MoveNext())
        this.m_dcObjTypeName2Id[iEnumId2Name.Current.Value] = iEnumId2Name.Current.Key;

      this.m_dcMethodImplPrototypes = new Dictionary<string, IDictionary<Type, qwqhkr<IObjectImplFactory, string>>>();
      this.m_dcMethodImplEvents = new Dictionary<string, IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>>();

      LOG.Info("Scanning assemblies...");
      foreach (Assembly assembly in this.m_cnImplAssemblies)
      {
        LOG.Info("Scanning assembly [" + assembly.FullName + "] for BO implementations...");
        foreach (Type implementationType in ReflectionHelper.GetTypesExportedByAssembly(assembly))
        {
          // Attributes are looked up without inheritance (false), so a subclass of an attributed
          // type is registered only if it carries the attribute itself. A type may carry several
          // attributes and so register for several type/interface pairs.
          if (implementationType.IsDefined(typeof(ObjectImplAttribute), false))
          {
            foreach (ObjectImplAttribute implementationAttribute in implementationType.GetCustomAttributes(typeof(ObjectImplAttribute), false))
            {
              LOG.Debug("....Detected BO: [" + implementationType.FullName + "] implements [" + implementationAttribute.Interface.FullName + "] for ObjType [" + implementationAttribute.ObjTypeName + "]");

              //Objecttyp uebersetzen
              string strObjTypeId = null;
              // Names that resolve to no known type id are skipped, not treated as errors.
              if (!this.m_dcObjTypeName2Id.TryGetValue(implementationAttribute.ObjTypeName, out strObjTypeId))
              {
                LOG.Debug("........ObjType name [" + implementationAttribute.ObjTypeName + "] does not exist in database => skip.");
                continue;
              }

              //Implementierung registrieren
              IObjectImplFactory factory = (IObjectImplFactory)implementationType.Assembly.CreateInstance(implementationType.FullName);
              // A new factory instance is created for each attribute, so a type with two
              // attributes yields two separate objects. Event interfaces accumulate every factory
              // in registration order; any other interface keeps one factory per type id.
              if (typeof(IObjectEventImpl).IsAssignableFrom(implementationAttribute.Interface))
              {
                IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> interface2Factories;
                if (!this.m_dcMethodImplEvents.TryGetValue(strObjTypeId, out interface2Factories))
                {
                  // Per-type tables are created lazily, keyed by interface Type under
                  // TypeComparer.
                  interface2Factories = new SortedList<Type, List<qwqhkr<IObjectImplFactory, string>>>(s_typeComparer);
                  this.m_dcMethodImplEvents[strObjTypeId] = interface2Factories;
                }
                List<qwqhkr<IObjectImplFactory, string>> factories;
                if (!interface2Factories.TryGetValue(implementationAttribute.Interface, out factories))
                {
                  factories = new List<qwqhkr<IObjectImplFactory, string>>();
                  interface2Factories[implementationAttribute.Interface] = factories;
                }
                // Each entry pairs the factory (First) with the registering type id (Second);
                // inheritance resolution orders and de-duplicates by that id.
                factories.Add(new qwqhkr<IObjectImplFactory, string>(factory, strObjTypeId));
              }
              else
              {
                IDictionary<Type, qwqhkr<IObjectImplFactory, string>> interface2Factory;
                if (!this.m_dcMethodImplPrototypes.TryGetValue(strObjTypeId, out interface2Factory))
                {
                  interface2Factory = new SortedList<Type, qwqhkr<IObjectImplFactory, string>>(s_typeComparer);
                  this.m_dcMethodImplPrototypes[strObjTypeId] = interface2Factory;
                }
                // Indexer assignment: a later registration for the same type id and interface
                // silently replaces the earlier one.
                interface2Factory[implementationAttribute.Interface] = new qwqhkr<IObjectImplFactory, string>(factory, strObjTypeId);
              }
            }
          }
        }
      }

      // Scan preferred factories
      LOG.Info("Scanning preferred factories...");
      // Preferred factories arrive as instances and register through their own ObjectImplAttribute
      // entries; a type without the attribute simply yields an empty array and adds nothing.
      foreach (IObjectImplFactory factory in this.m_cnImplFactories)
      {
        foreach (ObjectImplAttribute implementationAttribute in factory.GetType().GetCustomAttributes(typeof(ObjectImplAttribute), false))
        {
          LOG.Debug("....Detected BO: [" + factory.GetType().FullName + "] implements [" + implementationAttribute.Interface.FullName + "] for ObjType [" + implementationAttribute.ObjTypeName + "]");

          //Objecttyp uebersetzen
          string strObjTypeId = null;
          if (!this.m_dcObjTypeName2Id.TryGetValue(implementationAttribute.ObjTypeName, out strObjTypeId))
          {
            LOG.Debug("........ObjType name [" + implementationAttribute.ObjTypeName + "] does not exist in database => skip.");
            continue;
          }

          //Implementierung registrieren
          if (typeof(IObjectEventImpl).IsAssignableFrom(implementationAttribute.Interface))
          {
            IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> interface2Factories;
            if (!this.m_dcMethodImplEvents.TryGetValue(strObjTypeId, out interface2Factories))
            {
              interface2Factories = new SortedList<Type, List<qwqhkr<IObjectImplFactory, string>>>(s_typeComparer);
              this.m_dcMethodImplEvents[strObjTypeId] = interface2Factories;
            }
            List<qwqhkr<IObjectImplFactory, string>> factories;
            if (!interface2Factories.TryGetValue(implementationAttribute.Interface, out factories))
            {
              factories = new List<qwqhkr<IObjectImplFactory, string>>();
              interface2Factories[implementationAttribute.Interface] = factories;
            }
            // Event factories from this pass are appended after any assembly-scanned ones for the
            // same type and interface.
            factories.Add(new qwqhkr<IObjectImplFactory, string>(factory, strObjTypeId));
          }
          else
          {
            IDictionary<Type, qwqhkr<IObjectImplFactory, string>> interface2Factory;
            if (!this.m_dcMethodImplPrototypes.TryGetValue(strObjTypeId, out interface2Factory))
            {
              interface2Factory = new SortedList<Type, qwqhkr<IObjectImplFactory, string>>(s_typeComparer);
              this.m_dcMethodImplPrototypes[strObjTypeId] = interface2Factory;
            }
            // Because this pass runs after the assembly scan, a preferred factory replaces an
            // assembly-scanned one for the same type id and interface.
            interface2Factory[implementationAttribute.Interface] = new qwqhkr<IObjectImplFactory, string>(factory, strObjTypeId);
          }
        }
      }

      /*
        * Calculate implementations for inheritance objecttypes
        */
      if (LOG.IsDebugEnabled)
      {
        // ObjTypeLogText rejects ids without a name, so with debug enabled an inheritance entry
        // naming an unknown id stops construction here.
        LOG.Debug("*** Inheritance:");
        IEnumerator<string> iEnumObjType = this.m_dcInheritanceStructure.Keys.GetEnumerator();
        while (iEnumObjType.MoveNext())
        {
          LOG.DebugFormat("{0}", ObjTypeLogText(iEnumObjType.Current));
          for (int i = 0; i < this.m_dcInheritanceStructure[iEnumObjType.Current].Length; i++)
            LOG.DebugFormat("    {0}", ObjTypeLogText(this.m_dcInheritanceStructure[iEnumObjType.Current][i]));
        }
        LOG.Debug("-----------------------");
      }


      // Every key of the inheritance map is resolved, and ancestors already computed through
      // recursion are reused from the memo. Only ids that are keys of this map get entries in the
      // result tables, even if they registered implementations directly.
      IEnumerator<string> iEnum = this.m_dcInheritanceStructure.Keys.GetEnumerator();
      while (iEnum.MoveNext())
      {
        this.CalculateEventImplsRecursive(iEnum.Current);
        this.CalculateMethodImplsRecursive(iEnum.Current);
      }

      if (LOG.IsDebugEnabled)
      {
        LOG.Debug("*** Implementation (BO event interfaces):");
        // A null entry here means neither the type nor any ancestor declares an event
        // implementation.
        IEnumerator<string> iEnumObjType = this.m_eventImplDictionary.Keys.GetEnumerator();
        while (iEnumObjType.MoveNext())
        {
          LOG.DebugFormat("{0}", ObjTypeLogText(iEnumObjType.Current));
          IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> interface2Factories = this.m_eventImplDictionary[iEnumObjType.Current];
          if (interface2Factories == null)
          {
            LOG.Debug("    (no impl)");
          }
          else
          {
            IEnumerator<Type> iEnumInterface = interface2Factories.Keys.GetEnumerator();
            while (iEnumInterface.MoveNext())
            {
              LOG.DebugFormat("    {0}", iEnumInterface.Current.FullName);
              for (int i = 0; i < interface2Factories[iEnumInterface.Current].Count; i++)
                LOG.DebugFormat("    -> {0}, {1}", interface2Factories[iEnumInterface.Current][i].First.GetType().FullName, ObjTypeLogText(interface2Factories[iEnumInterface.Current][i].Second));
            }
          }
        }
      }


      if (LOG.IsDebugEnabled)
      {
        LOG.Debug("*** Implementation (BO method interfaces):");
        IEnumerator<string> iEnumObjType = this.m_methodImplDictionary.Keys.GetEnumerator();
        while (iEnumObjType.MoveNext())
        {
          LOG.DebugFormat("{0} ({1})", this.m_dcAllObjTypesId2Name[iEnumObjType.Current], iEnumObjType.Current);
          IDictionary<Type, qwqhkr<IObjectImplFactory, string>> interface2Factory = this.m_methodImplDictionary[iEnumObjType.Current];
          if (interface2Factory == null)
          {
            LOG.Debug("    (no impl)");
          }
          else
          {
            IEnumerator<Type> iEnumInterface = interface2Factory.Keys.GetEnumerator();
            while (iEnumInterface.MoveNext())
            {
              LOG.DebugFormat("    {0}", iEnumInterface.Current.FullName);
              LOG.DebugFormat("    -> {0}, {1}", interface2Factory[iEnumInterface.Current].First.GetType().FullName, ObjTypeLogText(interface2Factory[iEnumInterface.Current].Second));
            }
          }
        }
        LOG.Debug("-----------------------");
      }

      LOG.Info("...done (CImplRegistryImpl.CalculateRegistry())");
    }

    /// <summary>
    /// Returns the event table for a type id, computing and storing it on first request. Parent
    /// tables come from recursion first, and nothing is stored until it returns, so the inheritance
    /// map must be acyclic. Every id reached must be a key of that map.
    /// </summary>
    private IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> CalculateEventImplsRecursive(string strObjTypeId)
    {
      IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> result;
      // TryGetValue also succeeds for a stored null, so types without any event implementation are
      // not recomputed.
      if (!this.m_eventImplDictionary.TryGetValue(strObjTypeId, out result))
      {
        IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> dcOwnObjTypeImpl;
        // Own registrations may be absent; dcOwnObjTypeImpl is then null.
        this.m_dcMethodImplEvents.TryGetValue(strObjTypeId, out dcOwnObjTypeImpl);

        List<IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>> dcInstanceObjTypeDicts = new List<IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>>();
        foreach (string strInheritedObjType in this.m_dcInheritanceStructure[strObjTypeId])
        {
          IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> dc = this.CalculateEventImplsRecursive(strInheritedObjType);
          // Parents without event implementations contribute nothing, so a type whose parents are
          // all empty falls into the base-type case below.
          if (dc != null)
            dcInstanceObjTypeDicts.Add(dc);
        }

        // With one contributing parent and nothing of its own, the parent's table object is reused
        // as is and shared by both ids. With no contributing parent, the type's own table
        // (possibly null) is used.
        if ((dcInstanceObjTypeDicts.Count == 1) && (dcOwnObjTypeImpl == null))
        {
          /*
           * non-inherited objtyte
           */
          result = dcInstanceObjTypeDicts[0];
        }
        else if (dcInstanceObjTypeDicts.Count == 0)
        {
          /*
           * base objtyte
           */
          result = dcOwnObjTypeImpl;
        }
        else
        {
          /*
           * inherited objtype
           */
          result = new SortedList<Type, List<qwqhkr<IObjectImplFactory, string>>>(s_typeComparer);

          // Parents are merged in order. Each inherited factory is inserted before the first entry
          // whose type is its ancestor, or dropped on meeting an entry with the same type id,
          // whichever comes first; otherwise it is appended. Example: list [(fA,A)] and incoming
          // (fB,B), B inheriting A, gives [(fB,B),(fA,A)]; in a diamond where both parents pass on
          // (fA,A), it is kept once.
          for (int i = 0; i < dcInstanceObjTypeDicts.Count; i++)
          {
            foreach (Type interfaceType in dcInstanceObjTypeDicts[i].Keys)
            {
              List<qwqhkr<IObjectImplFactory, string>> factoriesResult;
              if (!result.TryGetValue(interfaceType, out factoriesResult))
              {
                factoriesResult = new List<qwqhkr<IObjectImplFactory, string>>();
                result[interfaceType] = factoriesResult;
              }
              List<qwqhkr<IObjectImplFactory, string>> factoriesInstance = dcInstanceObjTypeDicts[i][interfaceType];
              foreach (qwqhkr<IObjectImplFactory, string> factoryTupleInstance in factoriesInstance)
              {
                // unique add and sort on insert
                bool bInsert = true;
                for (int ii = 0; ii < factoriesResult.Count; ii++)
                {
                  if (this.IsStrictTypeHierarchy(factoriesResult[ii].Second, factoryTupleInstance.Second))
                  {
                    factoriesResult.Insert(ii, factoryTupleInstance);
                    bInsert = false;
                    break;
                  }
                  else if (factoriesResult[ii].Second == factoryTupleInstance.Second)
                  {
                    bInsert = false;
                    break;
                  }
                }
                if (bInsert)
                  factoriesResult.Add(factoryTupleInstance);
              }
            }
          }

          /*
           * add own obj type impls
           */
          if (dcOwnObjTypeImpl != null)
          {
            // Own factories are inserted one at a time at index 0, so they precede all inherited
            // ones but reverse their registration order: own [X, Y] before inherited [Z] gives [Y,
            // X, Z].
            foreach (Type interfaceType in dcOwnObjTypeImpl.Keys)
            {
              List<qwqhkr<IObjectImplFactory, string>> factoriesResult;
              if (!result.TryGetValue(interfaceType, out factoriesResult))
              {
                factoriesResult = new List<qwqhkr<IObjectImplFactory, string>>();
                result[interfaceType] = factoriesResult;
              }

              foreach (qwqhkr<IObjectImplFactory, string> factoryOwnTuple in dcOwnObjTypeImpl[interfaceType])
                factoriesResult.Insert(0, factoryOwnTuple);
            }
          }
        }

        // Null results are stored too, so they are memoized.
        this.m_eventImplDictionary[strObjTypeId] = result;
      }

      return result;
    }

    /// <summary>
    /// Method counterpart of CalculateEventImplsRecursive, with the same memoization, acyclic
    /// precondition, base case and single-parent reuse, except that each interface must resolve to
    /// exactly one factory.
    /// </summary>
    private IDictionary<Type, qwqhkr<IObjectImplFactory, string>> CalculateMethodImplsRecursive(string strObjTypeId)
    {
      IDictionary<Type, qwqhkr<IObjectImplFactory, string>> result;
      if (!this.m_methodImplDictionary.TryGetValue(strObjTypeId, out result))
      {
        IDictionary<Type, qwqhkr<IObjectImplFactory, string>> dcOwnObjTypeImpl;
        this.m_dcMethodImplPrototypes.TryGetValue(strObjTypeId, out dcOwnObjTypeImpl);

        List<IDictionary<Type, qwqhkr<IObjectImplFactory, string>>> dcInstanceObjTypeDicts = new List<IDictionary<Type, qwqhkr<IObjectImplFactory, string>>>();
        foreach (string strInheritedObjType in this.m_dcInheritanceStructure[strObjTypeId])
        {
          IDictionary<Type, qwqhkr<IObjectImplFactory, string>> dc = this.CalculateMethodImplsRecursive(strInheritedObjType);
          if (dc != null)
            dcInstanceObjTypeDicts.Add(dc);
        }

        if ((dcInstanceObjTypeDicts.Count == 1) && (dcOwnObjTypeImpl == null))
        {
          /*
           * non-inherited objtyte
           */
          result = dcInstanceObjTypeDicts[0];
        }
        else if (dcInstanceObjTypeDicts.Count == 0)
        {
          /*
           * base objtyte
           */
          result = dcOwnObjTypeImpl;
        }
        else
        {
          /*
           * inherited objtype
           */
          IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>> dcIntermediateResult = new SortedList<Type, List<qwqhkr<IObjectImplFactory, string>>>(s_typeComparer);

          // Collects per interface the candidate factories from all parents, keeping only the most
          // derived ones.
          foreach (IDictionary<Type, qwqhkr<IObjectImplFactory, string>> dcMethodImpls in dcInstanceObjTypeDicts)
          {
            foreach (KeyValuePair<Type, qwqhkr<IObjectImplFactory, string>> kvp in dcMethodImpls)
            {
              List<qwqhkr<IObjectImplFactory, string>> lstMethodImpls;
              if (!dcIntermediateResult.TryGetValue(kvp.Key, out lstMethodImpls))
              {
                lstMethodImpls = new List<qwqhkr<IObjectImplFactory, string>>();
                dcIntermediateResult[kvp.Key] = lstMethodImpls;
              }

              bool bInsertImpl = false;
              // Walks backwards so RemoveAt does not shift entries still to be visited. An
              // existing entry with the same type id, or one derived from the incoming type, keeps
              // the incoming factory out; an existing entry that is an ancestor of the incoming
              // type is removed. Example: D inherits B (own fB) and C (reusing A's fA); (fA,A)
              // meets (fB,B), B derives from A, so it is skipped.
              for (int iList = lstMethodImpls.Count - 1; iList >= 0; iList--)
              {
                if (lstMethodImpls[iList].Second == kvp.Value.Second)
                {
                  //same vgtyp, this should not happen, but whatever, ignore it
                  bInsertImpl = true;
                }
                else if (this.IsStrictTypeHierarchy(kvp.Value.Second, lstMethodImpls[iList].Second))
                {
                  //the one in result is derived from the one of kvp, skip kvp
                  bInsertImpl = true;
                }
                else if (this.IsStrictTypeHierarchy(lstMethodImpls[iList].Second, kvp.Value.Second))
                {
                  //the one in result is a base of the one of kvp, remove it
                  lstMethodImpls.RemoveAt(iList);
                }
              }
              if (!bInsertImpl)
                dcIntermediateResult[kvp.Key].Add(kvp.Value);
            }
          }

          //now overwrite existing impls with own vg type impl
          if (dcOwnObjTypeImpl != null)
          {
            // An own registration overrides everything inherited: the list for that interface is
            // cut to the single own factory, which also settles any conflict between parents.
            foreach (Type typCurrIface in dcOwnObjTypeImpl.Keys)
            {
              List<qwqhkr<IObjectImplFactory, string>> lstMethodImpls;
              if (!dcIntermediateResult.TryGetValue(typCurrIface, out lstMethodImpls))
              {
                lstMethodImpls = new List<qwqhkr<IObjectImplFactory, string>>();
                dcIntermediateResult[typCurrIface] = lstMethodImpls;
              }
              lstMethodImpls.Clear();
              lstMethodImpls.Add(dcOwnObjTypeImpl[typCurrIface]);
            }
          }

          // Collapses each candidate list to one factory. Two candidates survive when parents
          // supply factories from unrelated type ids and the type has none of its own. Example: D
          // inherits B (own fB) and C (own fC), giving [(fB,B),(fC,C)]. That case goes to
          // ExceptionHelper.ThrowRuntimeError1001 with both factory classes and type names.
          result = new SortedList<Type, qwqhkr<IObjectImplFactory, string>>(s_typeComparer);
          foreach (KeyValuePair<Type, List<qwqhkr<IObjectImplFactory, string>>> kvp in dcIntermediateResult)
          {
            //assert that there is only one common type impl
            if (kvp.Value.Count > 1)
              ExceptionHelper.ThrowRuntimeError1001(null, "There are multiple implementations (for ObjType [" + m_dcAllObjTypesId2Name[strObjTypeId] + "] and interface [" + kvp.Key.FullName + "] first: " + kvp.Value[0].First.GetType().FullName + " ObjType: [" + this.m_dcAllObjTypesId2Name[kvp.Value[0].Second] + "] another: " + kvp.Value[1].First.GetType().FullName + " ObjType: [" + this.m_dcAllObjTypesId2Name[kvp.Value[1].Second] + "])");
            // The first remaining candidate becomes the resolved factory for the interface.
            result[kvp.Key] = kvp.Value[0];
          }
        }

        // Memoizes the result, null included, as in the event case.
        this.m_methodImplDictionary[strObjTypeId] = result;
      }

      return result;
    }

    /// <summary>
    /// True when strPotentialInheritee appears in the inheritance array of strPotentialInherited;
    /// this check does not follow the arrays further. The indexer needs strPotentialInherited to be
    /// a key.
    /// </summary>
    private bool IsDirectOrIndirectInheritanceOf(string strPotentialInheritee, string strPotentialInherited)
    {
      return Array.IndexOf(this.m_dcInheritanceStructure[strPotentialInherited], strPotentialInheritee) >= 0;
    }

    /// <summary>
    /// True when strPotentialInheritee is reachable from strPotentialInherited by following
    /// inheritance arrays one or more steps. Example with C→[B], B→[A], A→[]: (A, C) misses in [B],
    /// recurses on B and finds A, so true; (C, A) meets an empty array and returns false, as does
    /// (A, A).
    /// </summary>
    private bool IsStrictTypeHierarchy(string strPotentialInheritee, string strPotentialInherited)
    {
      if (this.IsDirectOrIndirectInheritanceOf(strPotentialInheritee, strPotentialInherited))
        return true;

      string[] node = this.m_dcInheritanceStructure[strPotentialInherited];
      for (int i = 0; i < node.Length; i++)
        if (this.IsStrictTypeHierarchy(strPotentialInheritee, node[i]))
          return true;
      return false;
    }

    /// <summary>
    /// Formats an id as "name (id)" for the debug dumps; an id missing from the id-to-name map goes
    /// to ExceptionHelper.ThrowRuntimeError1001 instead.
    /// </summary>
    private string ObjTypeLogText(string strObjTypeId)
    {
      string strObjTypeName;
      if (!this.m_dcAllObjTypesId2Name.TryGetValue(strObjTypeId, out strObjTypeName))
        ExceptionHelper.ThrowRuntimeError1001(null, "DDC error: objTypeId not found in m_dcAllObjTypesId2Name.");
      return strObjTypeName + " (" + strObjTypeId + ")";
    }

    /// <summary>
    /// Key comparer of every per-type SortedList, so two keys there match when GUID and
    /// assembly-qualified name both match.
    /// </summary>
    internal class TypeComparer : IComparer<Type>
    {
      public int Compare(Type x, Type y)
      {
        // Types are ordered by GUID so the sorted lists have a stable key order; types with the
        // same GUID (Mono gives every type without a GuidAttribute the empty GUID) are told apart
        // by their assembly-qualified names, so that they do not collide as one key.
        int result = x.GUID.CompareTo(y.GUID);
        return result != 0 ? result : string.CompareOrdinal(x.AssemblyQualifiedName, y.AssemblyQualifiedName);
      }
    }

    #endregion

    /// <summary>
    /// Assemblies to scan, read only while CalculateRegistry runs; cleared afterwards.
    /// </summary>
    private ICollection<Assembly> m_cnImplAssemblies;
    /// <summary>
    /// Preferred factory instances, read only while CalculateRegistry runs; cleared afterwards.
    /// </summary>
    private ICollection<IObjectImplFactory> m_cnImplFactories;
    private IDictionary<string, string> m_dcAllObjTypesId2Name;
    /// <summary>
    /// Name-to-id reverse of m_dcAllObjTypesId2Name, built in CalculateRegistry.
    /// </summary>
    private IDictionary<string, string> m_dcObjTypeName2Id;
    /// <summary>
    /// Type id → ids it inherits from; every id listed in an array must itself be a key, since the
    /// recursion indexes it directly.
    /// </summary>
    private IDictionary<string, string[]> m_dcInheritanceStructure;
    /// <summary>
    /// Directly registered method factories per type id, before inheritance resolution.
    /// </summary>
    private IDictionary<string, IDictionary<Type, qwqhkr<IObjectImplFactory, string>>> m_dcMethodImplPrototypes;
    /// <summary>
    /// Directly registered event factory lists per type id, before inheritance resolution.
    /// </summary>
    private IDictionary<string, IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>> m_dcMethodImplEvents;
    /// <summary>
    /// Resolved method table read by GetObjectImplFactory and GetImplTypeMappings; values can be
    /// null, and several ids can share one table object.
    /// </summary>
    private IDictionary<string, IDictionary<Type, qwqhkr<IObjectImplFactory, string>>> m_methodImplDictionary = new Dictionary<string, IDictionary<Type, qwqhkr<IObjectImplFactory, string>>>();
    /// <summary>
    /// Resolved event table read by GetObjectImplFactories and GetImplTypeListMappings, with the
    /// same null and sharing rules.
    /// </summary>
    private IDictionary<string, IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>> m_eventImplDictionary = new Dictionary<string, IDictionary<Type, List<qwqhkr<IObjectImplFactory, string>>>>();
    private DateTime modelTimestamp = DateTimeExtensions.MIN_UTC_VALUE;
  }
}
