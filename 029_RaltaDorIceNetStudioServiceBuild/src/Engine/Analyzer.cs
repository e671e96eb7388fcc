/*
 * Reads compiled service assemblies through a MetadataLoadContext, so their types are inspected
 * without running them, and builds one BoAnalysisResult that lists the service classes, their
 * attributed methods and every data type those methods reach. Analyze is the entry point. It loads
 * the assemblies, indexes their visible types, records the core IObject and AttrValue types, and
 * picks the most derived IceNetService subclasses that pass the namespace filters. It then turns
 * their methods into BoMethods filtered by category, and sorts and validates the result.
 * GetBoDataType walks parameter, return, base, element, generic, field and property types
 * recursively into the shared DataTypes list, placing dependencies before the types that use them.
 * The instance fields are filled and never cleared, so every Analyze call on one instance adds to
 * the same result and type index.
 */
using RaltaDor.IceNet.Core.Model;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

/// <summary>
/// IDisposable is implemented explicitly with an empty body; the metadata context that owns the
/// loaded types is disposed at the end of Analyze instead.
/// </summary>
public class Analyzer : MarshalByRefObject, IDisposable
{
    #region Fields

    /// <summary>
    /// Shared output of the whole analysis: Interfaces and DataTypes are appended to by
    /// AddInterfacesToResult and GetBoDataType, reordered by SortAnalysisResult, and returned by
    /// Analyze.
    /// </summary>
    private BoAnalysisResult boAnalysisResult;

    /// <summary>
    /// A namespace filter containing any of these characters (caret, dollar or backslash) is
    /// treated as a regular expression; any other filter is a plain prefix. For example
    /// "^My\.Sales$" is a regex, while "My.Sales" is a prefix because the dot is not in the set.
    /// </summary>
    private const string regexCharakters = "^$\\";

    /// <summary>
    /// Holds the IObject type from the core assembly as loaded by the metadata context; every type
    /// assignable to an entry is classified as BusinessObject.
    /// </summary>
    private List<Type> m_aCoreObjectType;

    /// <summary>
    /// Holds the core AttrValue type; every type assignable to an entry is classified as AttrValue.
    /// </summary>
    private List<Type> m_aCoreAttrValue;

    /// <summary>
    /// Every type from each input assembly, visible or not, in load order; GetAllInterfaces scans
    /// this list for service classes.
    /// </summary>
    private List<Type> m_ltTypes;

    /// <summary>
    /// Visible types keyed by full name; read only for the duplicate check in Analyze, so a second
    /// input assembly that defines the same public type stops the analysis.
    /// </summary>
    private Dictionary<string, Type> m_dicTypes;

    private Dictionary<string, int> containers;

    #endregion Fields

    #region Constructors

    public Analyzer()
    {
        boAnalysisResult = new BoAnalysisResult();
        this.m_aCoreObjectType = new List<Type>();
        this.m_aCoreAttrValue = new List<Type>();
        this.m_ltTypes = new List<Type>();
        this.m_dicTypes = new Dictionary<string, Type>();
        this.containers = new Dictionary<string, int>();
    }

    #endregion Constructors

    #region Methods

    void IDisposable.Dispose()
    {
    }

    /// <summary>
    /// Preconditions: assemblies must hold at least one path, because assemblies[0] is indexed
    /// directly and an empty list throws. namespaceFilters and categories may be null or empty,
    /// which means no filtering. Returns the shared result after sorting; Validate only prints its
    /// findings, so a result is still returned when it reports duplicates.
    /// </summary>
    public BoAnalysisResult Analyze(List<String> assemblies, List<string> namespaceFilters, List<string> categories)
    {
        //
        // Load all files in the target folder and the runtime folder as reference.
        //
        var runtimeAssemblies = Directory.GetFiles(RuntimeEnvironment.GetRuntimeDirectory(), "*.dll");
        // Only the folder of the first assembly is scanned, so the other input assemblies and all
        // their references must resolve from that folder or from the runtime directory.
        var targertFolderAssemblies = Directory.GetFiles(Path.GetDirectoryName(assemblies[0]), "*.dll");
        // Union drops paths listed twice; the runtime directory supplies the core library that
        // PathAssemblyResolver needs to resolve System types.
        var paths = runtimeAssemblies.Union(targertFolderAssemblies).ToArray();
        var resolver = new PathAssemblyResolver(paths);

        // The context is disposed when Analyze returns, so the Type objects kept in m_ltTypes and
        // the other type fields can no longer read metadata after that point; the result holds
        // only names and flags.
        using var mlc = new MetadataLoadContext(resolver);
        // Loaded by simple name through the resolver, which throws when no file among the paths
        // supplies that assembly.
        var coreAsse = mlc.LoadFromAssemblyName("RaltaDor.IceNet.Core");
        var domainAsse = mlc.LoadFromAssemblyName("RaltaDor.IceNet.Domain");
        foreach (var assemblyFile in assemblies)
        {
            Type[] allTypes;
            var asse = mlc.LoadFromAssemblyPath(assemblyFile);
            // GetTypes throws ReflectionTypeLoadException when a type refers to something the
            // resolver cannot find, which ends the whole analysis.
            allTypes = asse.GetTypes();
            m_ltTypes.AddRange(allTypes);

            foreach (var type in allTypes)
            {
                // Only visible types take part in the duplicate check, while every type was
                // already added to m_ltTypes above.
                if (type.IsVisible)
                {
                    if (!this.m_dicTypes.ContainsKey(type.FullName))
                    {
                        this.m_dicTypes.Add(type.FullName, type);
                    }
                    else
                    {
                        // Raised when the same public full name comes from two input assemblies,
                        // for example one dll listed under two paths.
                        throw new ApplicationException("Service cannot have two methods with same name. Following name is already used: [" + type.FullName + "].");
                    }
                }
            }
        }

        // These two lookups must run before AddInterfacesToResult, because GetBoDataTypeType
        // classifies types against them; if the core assembly lacks the type, null is stored and
        // the later IsAssignableFrom call fails.
        this.m_aCoreObjectType.Add(coreAsse.GetType("RaltaDor.IceNet.Core.Model.IObject"));
        this.m_aCoreAttrValue.Add(coreAsse.GetType("RaltaDor.IceNet.Core.Model.AttrValue"));

        // Uses the same filters as AddInterfacesToResult, so a type is dropped here before any of
        // its methods are read.
        List<Type> allInterfaces = this.GetAllInterfaces(namespaceFilters);

        AddInterfacesToResult(allInterfaces, namespaceFilters, categories);

        // Sorting runs before Validate, so duplicate messages appear in sorted order and the
        // nested-container check sees the final interface order.
        SortAnalysisResult();

        Validate();

        return boAnalysisResult;
    }

    /// <summary>
    /// Prints the explanation banner only on the first warning of a Validate run, as tracked by
    /// alreadyWarned, and then one line naming the container type and the method that uses it.
    /// </summary>
    private void WarnNestedArray(BoDataType arrayDataType, string method, bool alreadyWarned)
    {
        if (!alreadyWarned)
        {
            Console.WriteLine();
            Console.WriteLine("WARNING: Nested containers as parameters:");
            Console.WriteLine();
            Console.WriteLine("Nested containers (lists, arrays, dictionaries) as direct method parameters are not properly handled by Microsoft .NET WSDL/ASMX tools. If the generated service code is used in a WebService/ASMX scenario, you might experience compile/runtime errors. To resolve the problem wrap the nested containers in a type (class/struct) and use this type as a parameter.");
            Console.WriteLine();
        }
        Console.WriteLine("Found nested container type: [" + arrayDataType.Name + "] in method [" + method + "].");
    }

    /// <summary>
    /// Returns false and warns at the first method whose parameter or return type is exactly this
    /// container, so only one method is reported per type; returns true when no method uses it
    /// directly. A container that only appears inside a field of a class is not found here, because
    /// only BoParameter.Type is compared.
    /// </summary>
    private bool ValidateNestedArray(BoDataType arrayDataType, bool alreadyWarned)
    {
        foreach (BoInterface boInterface in boAnalysisResult.Interfaces)
        {
            foreach (BoMethod BoMethod in boInterface.Methods)
            {
                foreach (BoParameter boParameter in BoMethod.Parameters)
                {
                    // BoParameter.Type holds the BoDataType.Name set in GetBoParameter, so both
                    // sides use the same naming, for example
                    // "System.Collections.Generic.List<System.Int32[]>".
                    if (boParameter.Type.Equals(arrayDataType.Name))
                    {
                        WarnNestedArray(arrayDataType, BoMethod.Name, alreadyWarned);
                        return false;
                    }
                }
                if (BoMethod.ReturnParameter != null && BoMethod.ReturnParameter.Type.Equals(arrayDataType.Name))
                {
                    WarnNestedArray(arrayDataType, BoMethod.Name, alreadyWarned);
                    return false;
                }
            }
        }
        return true;
    }

    /// <summary>
    /// Runs two checks on the sorted result: it warns about array or list containers whose sub type
    /// is itself an array or list, and it reports duplicate names. Both checks only write to the
    /// console; neither throws.
    /// </summary>
    private void Validate()
    {
        var alreadyWarned = false;
        List<BoDataType> DataTypes = boAnalysisResult.DataTypes;

        // multiple levels of containers in method parameters as arrays are not properly handled by wsdl/soap tools!
        // https://support.microsoft.com/en-us/help/830754/multidimensional-parameters-are-not-supported
        foreach (var datatype in DataTypes)
        {
            // Dictionary containers are not checked, and nesting is looked at only one level deep.
            if (datatype.ContainerType == BoContainerType.Array || datatype.ContainerType == BoContainerType.List)
            {
                var subtype = BoAnalysisResult.FindBoSubDataType(DataTypes, datatype, true);

                if (subtype.ContainerType == BoContainerType.Array || subtype.ContainerType == BoContainerType.List)
                {
                    // verify method parameter types
                    if (!this.ValidateNestedArray(datatype, alreadyWarned))
                    {
                        // Once any warning has printed the banner, later warnings print only their
                        // one-line detail.
                        alreadyWarned = true;
                    }
                }
            }
        }

        // One set is shared by data type local names and service method names, so a method whose
        // ServiceName equals a data type's LocalName is also reported, for example a type "Order"
        // and a method "Order".
        var names = new HashSet<string>();
        foreach (var t in boAnalysisResult.DataTypes)
        {
            if (names.Contains(t.LocalName))
            {
                // Reported only; the type stays in DataTypes and analysis continues.
                Console.Out.WriteLine("Analysis failed: duplicate data type [" + t.LocalName + "].");
            }
            else
            {
                names.Add(t.LocalName);
            }
        }

        foreach (var i in boAnalysisResult.Interfaces)
        {
            foreach (var m in i.Methods)
            {
                // ServiceName is always the method name, as set in GetMethod, so this compares
                // plain method names across all interfaces.
                if (names.Contains(m.ServiceName))
                {
                    Console.Out.WriteLine("Analysis failed: duplicate service method [" + m.ServiceName + "].");
                }
                else
                {
                    names.Add(m.ServiceName);
                }
            }
        }
    }
    /// <summary>
    /// True when at least one character of the filter appears in regexCharakters.
    /// </summary>
    private bool IsRegexFilter(String filter)
    {
        return filter.Any(l => regexCharakters.Contains(l));
    }
    /// <summary>
    /// Returns true at the first matching filter. Regex filters use Regex.Match, which is
    /// unanchored unless the pattern uses ^ or $, and an invalid pattern throws ArgumentException.
    /// Plain filters use StartsWith, so "My.Sales" matches "My.Sales.Orders" and also "My.SalesX".
    /// </summary>
    private bool isFiltered(List<string> namespaceFilters, string classnamespace)
    {
        foreach (string nsFilter in namespaceFilters)
        {
            if (IsRegexFilter(nsFilter))
            {
                if (Regex.Match(classnamespace, nsFilter).Success)
                {
                    return true;
                }
            }
            else if (classnamespace.StartsWith(nsFilter))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Picks, from all loaded types, the ones with a non-empty namespace that pass the filters and
    /// have IceNetService somewhere up their base-class chain. AddInterface keeps one per
    /// inheritance chain, and the list is sorted by full name with string.CompareTo. Interfaces and
    /// IceNetService itself are never picked, because IsTypeOf follows base classes only.
    /// </summary>
    private List<Type> GetAllInterfaces(List<string> namespaceFilters)
    {
        List<Type> ltBoInterfaces = new List<Type>();
        foreach (Type type in m_ltTypes)
        {
            if (!String.IsNullOrEmpty(type.Namespace))
            {
                if (namespaceFilters == null || namespaceFilters.Count == 0 || isFiltered(namespaceFilters, type.Namespace))
                {
                    try
                    {
                        // The match is by full name, because IceNetService exists here only as
                        // metadata loaded by the context and cannot be compared with a runtime
                        // type.
                        if (type.BaseType != null && IsTypeOf(type, "RaltaDor.IceNet.Sdk.Service.IceNetService"))
                        {
                            AddInterface(ltBoInterfaces, type);
                        }
                    }
                    catch (Exception x)
                    {
                        throw x;
                    }
                }
            }
        }

        ltBoInterfaces.Sort((x, y) => x.FullName.CompareTo(y.FullName));
        return ltBoInterfaces;
    }

    /// <summary>
    /// Keeps only the most derived type of each chain of service classes. With A deriving from
    /// IceNetService and B from A, adding A then B replaces A with B, while adding B then A skips
    /// A. Siblings C and D that both derive from A are both kept. Each branch returns straight
    /// after changing the list, which is why removing inside the foreach does not break the
    /// enumeration.
    /// </summary>
    private void AddInterface(List<Type> ltBoInterfaces, Type pType)
    {
        if (ltBoInterfaces.Contains(pType))
        {
            return;
        }
        foreach (var alreadyAddedType in ltBoInterfaces)
        {
            if (IsTypeOf(alreadyAddedType, pType.FullName))
            {
                return;
            }
            if (IsTypeOf(pType, alreadyAddedType.FullName))
            {
                ltBoInterfaces.Remove(alreadyAddedType);
                ltBoInterfaces.Add(pType);
                return;
            }
        }
        ltBoInterfaces.Add(pType);
    }
    /// <summary>
    /// Walks BaseType upward and compares full names, so the type itself never counts, only its
    /// strict ancestors. The walk stops with false at a type without a base or at a base whose
    /// FullName is null.
    /// </summary>
    private bool IsTypeOf(Type pType, string typeOf)
    {
        if (pType == null || pType.BaseType == null || pType.BaseType.FullName == null)
        {
            return false;
        }
        else
        {
            if (pType.BaseType.FullName != null && pType.BaseType.FullName.Equals(typeOf))
            {
                return true;
            }
            else
            {
                return IsTypeOf(pType.BaseType, typeOf);
            }
        }
    }
    /// <summary>
    /// The first sort by Name matters only as a tie-breaker: OrderBy in
    /// OrderAlphabeticallyWithInheritance is stable, so types with equal LocalName keep this Name
    /// order.
    /// </summary>
    private void SortAnalysisResult()
    {
        boAnalysisResult.DataTypes.Sort((d0, d1) => d0.Name.CompareTo(d1.Name));
        boAnalysisResult.DataTypes = OrderAlphabeticallyWithInheritance(boAnalysisResult.DataTypes);

        foreach (var @interface in boAnalysisResult.Interfaces)
        {
            // Methods are ordered by Name inside each interface, and interfaces by their full
            // Name.
            @interface.Methods.Sort((m0, m1) => m0.Name.CompareTo(m1.Name));
        }
        boAnalysisResult.Interfaces.Sort((s0, s1) => s0.Name.CompareTo(s1.Name));
    }
    /// <summary>
    /// Emits types in LocalName order, but a class whose base is a known data type not yet emitted
    /// is moved to the back of the queue. For example, queue [Derived, Zeta] with Derived based on
    /// Zeta becomes [Zeta, Derived] and then emits Zeta before Derived. Bases missing from the
    /// list, such as a base that GetBoDataType failed on, are not waited for. Inheritance chains
    /// are acyclic, so each wait ends.
    /// </summary>
    private List<BoDataType> OrderAlphabeticallyWithInheritance(List<BoDataType> ltDataTypes)
    {
        // (very naive implementation) reorder data types to make base classes earlier than their derived ones to avoid base name unavailability
        var dataTypes = new List<BoDataType>();
        var existingNames = new HashSet<string>();
        var knownNames = new HashSet<string>(ltDataTypes.Select(dt => dt.Name));
        // A LinkedList serves as the queue so that deferred types can be appended at the end.
        var queue = new LinkedList<BoDataType>(ltDataTypes.OrderBy(dt => dt.LocalName));
        while (queue.Count > 0)
        {
            var dataType = queue.First.Value;
            queue.RemoveFirst();
            if (dataType.Type == BoDataTypeType.Class && !string.IsNullOrEmpty(dataType.BaseName) && knownNames.Contains(dataType.BaseName) && !existingNames.Contains(dataType.BaseName))
            {
                // Printed on every deferral, so a class behind a long base chain can appear
                // several times.
                Console.WriteLine("    REORDER (INHERITANCE): " + dataType.Name + " -> " + dataType.BaseName);
                queue.AddLast(dataType);
            }
            else
            {
                dataTypes.Add(dataType);
                existingNames.Add(dataType.Name);
            }
        }

        return dataTypes;
    }

    /// <summary>
    /// Turns each selected service type into a BoInterface. A method is taken only if it carries
    /// the service method attribute and, when categories are given, at least one listed category.
    /// Interfaces that end with no methods are left out of the result.
    /// </summary>
    private void AddInterfacesToResult(List<Type> ltBoInterfaces, List<string> filters, List<string> categories)
    {
        foreach (Type type in ltBoInterfaces)
        {
            if (!(filters == null || filters.Count == 0 || this.isFiltered(filters, type.Namespace)))
            {
                continue;
            }
            BoInterface boInterface = new BoInterface();
            string fullName = type.FullName;
            if (string.IsNullOrEmpty(type.Namespace))
            {
                throw new ApplicationException("Analyzer failure: Service classes and BO interfaces without namespace (global scope) are not allowed. The type [" + fullName + "] has caused the failure.");
            }

            boInterface.Name = fullName;
            // Short name is the text after the last dot, for example "My.Sales.OrderService" gives
            // "OrderService"; for a nested type "My.Outer+Inner" it gives "Outer+Inner".
            boInterface.ShortName = fullName.Substring(fullName.LastIndexOf('.') + 1);

            // GetMethods returns public instance and static methods, including inherited ones, so
            // methods declared on a base service class appear here with that base as
            // DeclaringTypeName.
            foreach (MethodInfo method in type.GetMethods())
            {
                if (!Analyzer.ServiceMethodAttributeData.IsDefined(method))
                {
                    continue;
                }

                // With no categories, every attributed method is taken; GetMethod runs first, so
                // its parameter types are registered in DataTypes even when VerifyMethodName then
                // rejects the method.
                if (categories == null || categories.Count == 0)
                {
                    var method2 = this.GetMethod(method, boInterface);
                    if (this.VerifyMethodName(method2, boInterface))
                    {
                        boInterface.Methods.Add(method2);
                    }
                }
                else if (Analyzer.ServiceCategoryAttributeData.IsDefined(method))
                {
                    // A method with several category attributes is added at most once: the first
                    // category found in the list leads to one add and then a break. A method with
                    // no category attribute at all is skipped whenever categories are given.
                    var boMethodCategories = Analyzer.ServiceCategoryAttributeData.FromMethodInfo(method);
                    foreach (var catAttr in boMethodCategories)
                    {

                        var catName = catAttr.Name;
                        if (!categories.Contains(catName))
                        {
                            continue;
                        }

                        var method2 = this.GetMethod(method, boInterface);
                        if (!this.VerifyMethodName(method2, boInterface))
                        {
                            break;
                        }
                        boInterface.Methods.Add(method2);
                        break;
                    }
                }
            }

            // Services with no accepted methods are left out so that empty services are not
            // produced.
            if (boInterface.Methods.Count > 0)
            {
                boAnalysisResult.Interfaces.Add(boInterface);
            }
        }
    }


    /// <summary>
    /// Checks the new method against the interfaces already in the result, and then against the
    /// methods already accepted for the current interface, which is added to the result only later.
    /// A match from another interface with the same declaring type returns false, so the method is
    /// silently skipped: two sibling services inheriting one attributed base method keep it only in
    /// the first one. Any other clash throws, including two attributed overloads in one service.
    /// </summary>
    private bool VerifyMethodName(BoMethod pBoMethod, BoInterface pBoInterface)
    {
        foreach (var pBoInterfaceBase in boAnalysisResult.Interfaces)
        {
            foreach (BoMethod boMethod in pBoInterfaceBase.Methods)
            {
                if (boMethod.ServiceName.Equals(pBoMethod.ServiceName))
                {
                    if (boMethod.DeclaringTypeName.Equals(pBoMethod.DeclaringTypeName))
                    {
                        // overriding
                        return false;
                    }
                    throw new ApplicationException("Web service method name [" + boMethod.ServiceName + "] of method [" + boMethod.Name + "] from [" + pBoInterfaceBase.Name + "] interface is duplicated with web service method name of method [" + pBoMethod.Name + "] from [" + pBoInterface.Name + "] interface. Web service method names must be unique for all services.");
                }
            }
        }
        foreach (BoMethod boMethod in pBoInterface.Methods)
        {
            if (boMethod.ServiceName.Equals(pBoMethod.ServiceName))
            {
                throw new ApplicationException("Web service method name [" + boMethod.ServiceName + "] of method [" + boMethod.Name + "] from [" + pBoInterface.Name + "] interface is duplicated within the interface. Method names must be unique for all services.");
            }
        }

        return true;
    }

    /// <summary>
    /// Builds a BoMethod from the method's metadata; it is called only after
    /// ServiceMethodAttributeData.IsDefined, so attr is not null. Every parameter and return type
    /// is registered in DataTypes as a side effect of GetBoParameter.
    /// </summary>
    private BoMethod GetMethod(MethodInfo pMethod, BoInterface pInterfaceScope)
    {
        ServiceMethodAttributeData attr = ServiceMethodAttributeData.FromMethodInfo(pMethod);

        BoMethod boMethod = new BoMethod();
        boMethod.Name = pMethod.Name;
        boMethod.DeclaringTypeName = pMethod.DeclaringType.FullName;
        boMethod.IsLongRunning = attr.IsLongRunning;
        boMethod.AllowAnonymous = attr.AllowAnonymous;

        // The two are compared by full name because the method's types come from the metadata
        // context and are never equal to the runtime typeof(void).
        if (pMethod.ReturnType.FullName != (typeof(void)).FullName)
        {
            // Passing a method name makes GetBoParameter name this parameter "return".
            boMethod.ReturnParameter = this.GetBoParameter(pMethod.ReturnParameter, boMethod.Name);
        }
        foreach (var parameterInfo in pMethod.GetParameters())
        {
            boMethod.Parameters.Add(this.GetBoParameter(parameterInfo, null));
        }

        if (DescriptionAttributeData.IsDefined(pMethod))
        {
            DescriptionAttributeData attr1 = DescriptionAttributeData.FromMemberInfo(pMethod);
            boMethod.Description = attr1.Description;
        }

        if (ObsoleteAttributeData.IsDefined(pMethod))
        {
            boMethod.IsObsolete = true;
            ObsoleteAttributeData attr1 = ObsoleteAttributeData.FromMemberInfo(pMethod);
            boMethod.ObsoleteMessage = attr1.Message;
        }

        // ServiceName is always the plain method name; VerifyMethodName and Validate compare on
        // it.
        boMethod.ServiceName = boMethod.Name;

        return boMethod;
    }

    /// <summary>
    /// A null or empty methodName means an ordinary parameter that keeps its own name; any other
    /// value marks the return value. The parameter type is registered through GetBoDataType before
    /// the repository checks below, so a rejected type has already been added to DataTypes when the
    /// exception ends the analysis.
    /// </summary>
    private BoParameter GetBoParameter(ParameterInfo pParameterInfo, string methodName)
    {
        BoParameter boParameter = new BoParameter();
        // A ref parameter is by-ref but not IsOut; either way GetBoDataType strips the by-ref
        // wrapper, so ref and out differ only by this flag.
        boParameter.IsOut = pParameterInfo.IsOut;
        if (string.IsNullOrEmpty(methodName))
        {
            boParameter.Name = pParameterInfo.Name;
        }
        else
        {
            boParameter.Name = "return";
        }

        var type = pParameterInfo.ParameterType;
        var boDataType = this.GetBoDataType(type);

        boParameter.Type = boDataType.Name;

        if (ServiceParameterAttributeData.IsDefined(pParameterInfo))
        {
            ServiceParameterAttributeData attr = ServiceParameterAttributeData.FromParameterInfo(pParameterInfo);
            // Without the attribute, ServiceName keeps whatever default BoParameter gives it.
            boParameter.ServiceName = attr.Name;
            boParameter.IsConfidential = attr.IsConfidential;
            boParameter.IsNativeOutput = attr.IsNativeOutput;
        }

        if (DescriptionAttributeData.IsDefined(pParameterInfo))
        {
            DescriptionAttributeData attr = DescriptionAttributeData.FromParameterInfo(pParameterInfo);
            boParameter.Description = attr.Description;
        }

        if (ServiceRequiredAttributeData.IsDefined(pParameterInfo))
        {
            ServiceRequiredAttributeData attr = ServiceRequiredAttributeData.FromParameterInfo(pParameterInfo);
            boParameter.IsRequired = true;
            boParameter.IsRequiredAllowEmptyStrings = attr.AllowEmptyStrings;
        }

        // Type holds the registered BoDataType name, which for these interfaces is their full
        // name, so the comparison is exact.
        if (boParameter.Type.Equals("RaltaDor.IceNet.Core.Model.IRepository"))
        {
            throw new Exception("Wrong parameter type: Parameter can not be RaltaDor.IceNet.Core.Model.IRepository type!!!");
        }

        if (boParameter.Type.Equals("RaltaDor.IceNet.Core.Database.IDatabaseRepository"))
        {
            throw new Exception("Wrong parameter type: Parameter can not be RaltaDor.IceNet.Core.Database.IDatabaseRepository type!!!");
        }

        return boParameter;
    }

    /// <summary>
    /// Marks a field as Inherited when the base data type already has a field of the same name.
    /// GetFields and GetProperties also return public members inherited from the base, so for Cat
    /// deriving from Animal the Animal field Name reappears on Cat and is flagged. With no base
    /// data type every field stays not inherited.
    /// </summary>
    void AddBoField(BoField field, BoDataType boDataType, BoDataType boBaseDataType)
    {
        // calculate base field
        if (boBaseDataType != null)
        {
            field.Inherited = boBaseDataType.GetField(field.Name) != null;
        }

        boDataType.Fields.Add(field);
    }

    /// <summary>
    /// Returns the single BoDataType for a type, creating and registering it on first use. The
    /// steps run in order: strip by-ref, register container element types, look the key up, add the
    /// new entry at once, resolve the base, add members, read attributes, and verify. Because the
    /// entry joins DataTypes before any member recursion, a class with a field of its own type,
    /// such as Node.Next, finds itself at the lookup and the recursion stops.
    /// </summary>
    private BoDataType GetBoDataType(Type pType)
    {
        pType = this.ExtractRef(pType);
        // This pre-pass registers array element types and generic arguments before the container
        // itself; the switch below visits them again and gets the cached entries.
        if (this.GetBoDataTypeType(pType) == BoDataTypeType.Container)
        {
            if (this.GetContainerType(pType) == BoContainerType.Array)
            {
                this.GetBoDataType(pType.GetElementType());
            }
            else
            {
                var args = pType.GetGenericArguments();
                foreach (var arg in args)
                {
                    this.GetBoDataType(arg);
                }
            }
        }

        // Arrays and constructed generics take the namespace of their definition, for example
        // "System" for int[], so they pass this check.
        if (String.IsNullOrEmpty(pType.Namespace))
        {
            throw new ApplicationException("Analyzer failure: Service parameter types without namespace (global scope) are not allowed. The type [" + pType.FullName + "] has caused the failure.");
        }

        // Nested types get a dotted key, for example "My.Outer+Inner" becomes "My.Outer.Inner";
        // this key is compared with BaseName and is the Name of non-container types.
        var pTypeKey = pType.FullName.Replace('+', '.');
        var result = BoAnalysisResult.FindBoDataTypeByAssemblyName(boAnalysisResult.DataTypes, pTypeKey);
        if (result != null)
        {
            return result;
        }

        var boDataType = new BoDataType();
        boDataType.AssemblyName = pTypeKey;
        boDataType.AssemblyLocalName = pType.Name;
        boDataType.Type = this.GetBoDataTypeType(pType);
        boDataType.IsValueType = pType.IsValueType;
        // Added before names and members are filled in, so recursive lookups of the same type see
        // this entry.
        boAnalysisResult.DataTypes.Add(boDataType);

        if (boDataType.Type != BoDataTypeType.Container)
        {
            // For non-containers the names come straight from AssemblyName and AssemblyLocalName,
            // so they are set here, before members that may refer back to this type; container
            // names must wait for GenericTypes.
            boDataType.Name = CollectName(boDataType);
            boDataType.LocalName = CollectLocalName(boDataType);
        }

        BoDataType boBaseDataType = null;
        var typeBase = pType.BaseType;
        // BaseName is set for every base other than System.Object, including System.ValueType and
        // System.Enum for structs and enums.
        if (typeBase != null && typeBase.FullName != "System.Object")
        {
            var baseType = typeBase.FullName.Replace('+', '.');
            boDataType.BaseName = baseType;
            boDataType.LocalBaseName = typeBase.Name;
            // When the base cannot be described, for example the abstract System.ValueType or
            // System.Enum that GetBoDataTypeType rejects, the catch leaves boBaseDataType null and
            // the type is kept without a base entry.
            try
            {
                // data type of base type must be located earlier in DataTypes list than subtype
                boBaseDataType = this.GetBoDataType(typeBase);
            }
            catch (Exception)
            {
            }
        }

        switch (boDataType.Type)
        {
            case BoDataTypeType.Container:
                // Arrays of any rank are Array, types with exactly two generic arguments are
                // Dictionary, and all other containers are List.
                boDataType.ContainerType = this.GetContainerType(pType);
                if (boDataType.ContainerType == BoContainerType.Array)
                {
                    // add array subtype first (must be located earlier in DataTypes list than array type)
                    var subType = pType.GetElementType();
                    var boSubType = (this.GetBoDataType(subType));
                    // GenericTypes stores sub type names in argument order, so for a Dictionary
                    // index 0 is the key and index 1 the value; CollectName depends on that order.
                    boDataType.GenericTypes.Add(boSubType.Name);
                }
                else
                {
                    var genericTypes = pType.GetGenericArguments();
                    foreach (var genericType in genericTypes)
                    {
                        // add generic types first (must be located earlier in DataTypes list than array type)
                        var boSubType = this.GetBoDataType(genericType);
                        boDataType.GenericTypes.Add(boSubType.Name);
                    }
                }
                break;
            case BoDataTypeType.Class:
                // attributes
                FieldInfo[] propFields = pType.GetFields();
                foreach (var propField in propFields)
                {
                    if (!propField.IsSpecialName)  // ignore implicitly generated backing fields of auto.properties
                    {
                        var boField = this.CreateBoField(propField, false);
                        this.AddBoField(boField, boDataType, boBaseDataType);
                    }
                }
                // properties
                PropertyInfo[] props = pType.GetProperties();
                // CreateBoField returns null for properties that cannot be both read and written,
                // so only read-write properties become fields.
                foreach (var prop in props)
                {
                    var boField = this.CreateBoField(prop);
                    if (boField != null)
                    {
                        this.AddBoField(boField, boDataType, boBaseDataType);
                    }
                }
                break;
            case BoDataTypeType.Enum:
                // attributes
                FieldInfo[] enumFields = pType.GetFields();
                foreach (var enumField in enumFields)
                {
                    // For an enum the special-name field is the value__ instance field that holds
                    // the underlying value, so only the named constants become fields, and they
                    // carry no type.
                    if (!enumField.IsSpecialName)  // ignore implicitly generated backing fields of auto.properties
                    {
                        var boField = this.CreateBoField(enumField, true);
                        this.AddBoField(boField, boDataType, boBaseDataType);
                    }
                }
                break;
            case BoDataTypeType.Struct:
                // attributes
                FieldInfo[] structFields = pType.GetFields();
                foreach (var structField in structFields)
                {
                    if (!structField.IsSpecialName)  // ignore implicitly generated backing fields of auto.properties
                    {
                        var boField = this.CreateBoField(structField, false);
                        this.AddBoField(boField, boDataType, boBaseDataType);
                    }
                }
                // properties
                PropertyInfo[] structProps = pType.GetProperties();
                foreach (var prop in structProps)
                {
                    var boField = this.CreateBoField(prop);
                    if (boField != null)
                    {
                        this.AddBoField(boField, boDataType, boBaseDataType);
                    }
                }
                break;
            // An AttrValue type gets no fields; instead the core AttrValueType is registered, so
            // it is in DataTypes whenever an AttrValue is.
            case BoDataTypeType.AttrValue:
                GetBoDataType(typeof(RaltaDor.IceNet.Core.Model.AttrValueType));
                break;
        }

        // Container names are built only now, once GenericTypes is filled and each sub type
        // already has its name.
        if (boDataType.Type == BoDataTypeType.Container)
        {
            boDataType.Name = CollectName(boDataType);
            boDataType.LocalName = CollectLocalName(boDataType);
        }

        if (DescriptionAttributeData.IsDefined(pType))
        {
            DescriptionAttributeData attr = DescriptionAttributeData.FromMemberInfo(pType);
            boDataType.Description = attr.Description;
        }

        if (ObsoleteAttributeData.IsDefined(pType))
        {
            boDataType.IsObsolete = true;
            ObsoleteAttributeData attr = ObsoleteAttributeData.FromMemberInfo(pType);
            boDataType.ObsoleteMessage = attr.Message;
        }

        if (DebuggerDisplayAttributeData.IsDefined(pType))
        {
            DebuggerDisplayAttributeData attr = DebuggerDisplayAttributeData.FromMemberInfo(pType);
            boDataType.DebuggerDisplay = attr.Value;
        }

        // Verification runs after registration, so a rejected type is already in DataTypes when
        // the exception ends the analysis.
        Verify(boAnalysisResult.DataTypes, boDataType);
        return boDataType;
    }

    /// <summary>
    /// Throws when the local name AttrValue or AttrValueType belongs to any type other than the
    /// core model type, and when two different types share one local name. For example "My.A.Order"
    /// and "My.B.Order" both have LocalName "Order" and fail; the entry itself is skipped because
    /// its Name is equal.
    /// </summary>
    void Verify(List<BoDataType> DataTypes, BoDataType dataType)
    {
        // Core Service Java request objects use objects named AttrValue and AttrValueType and this
        // cannot work on .NET because there are .NET Core objects with name AttrValue and AttrValueType
        // inside
        if ("AttrValue".Equals(dataType.LocalName) && !"RaltaDor.IceNet.Core.Model.AttrValue".Equals(dataType.Name))
        {
            throw new Exception("Type name [" + dataType.LocalName + "] is not allowed for type [" + dataType.Name + "]");
        }
        if ("AttrValueType".Equals(dataType.LocalName) && !"RaltaDor.IceNet.Core.Model.AttrValueType".Equals(dataType.Name))
        {
            throw new Exception("Type name [" + dataType.LocalName + "] is not allowed for type [" + dataType.Name + "]");
        }

        foreach (var d in DataTypes)
        {
            if (dataType.LocalName.Equals(d.LocalName) && !dataType.Name.Equals(d.Name))
            {
                throw new Exception("Duplicate local name of types [" + dataType.Name + "] and [" + d.Name + "].");
            }
        }
    }

    /// <summary>
    /// Enum constants pass isEnum true and get no Type; any other field type is registered
    /// recursively and its data type name is stored.
    /// </summary>
    private BoField CreateBoField(FieldInfo pField, bool isEnum)
    {
        BoField boField = new BoField();
        if (!isEnum)
        {
            var dataType = this.GetBoDataType(pField.FieldType);
            boField.Type = dataType.Name;
        }
        boField.Name = pField.Name;

        if (DescriptionAttributeData.IsDefined(pField))
        {
            DescriptionAttributeData attr = DescriptionAttributeData.FromMemberInfo(pField);
            boField.Description = attr.Description;
        }

        if (ServiceRequiredAttributeData.IsDefined(pField))
        {
            ServiceRequiredAttributeData attr = ServiceRequiredAttributeData.FromMemberInfo(pField);
            boField.IsRequired = true;
            boField.IsRequiredAllowEmptyStrings = attr.AllowEmptyStrings;
        }

        if (ObsoleteAttributeData.IsDefined(pField))
        {
            boField.IsObsolete = true;
            ObsoleteAttributeData attr = ObsoleteAttributeData.FromMemberInfo(pField);
            boField.ObsoleteMessage = attr.Message;
        }

        return boField;
    }

    /// <summary>
    /// Returns null unless the property has both a getter and a setter; callers skip null, so the
    /// property type is registered only for read-write properties.
    /// </summary>
    private BoField CreateBoField(PropertyInfo pProp)
    {
        if (pProp.CanRead && pProp.CanWrite)
        {
            var t = pProp.PropertyType;
            BoField boField = new BoField();
            var dataType = this.GetBoDataType(t);
            boField.Type = dataType.Name;
            boField.Name = pProp.Name;

            if (DescriptionAttributeData.IsDefined(pProp))
            {
                DescriptionAttributeData attr = DescriptionAttributeData.FromMemberInfo(pProp);
                boField.Description = attr.Description;
            }

            if (ServiceRequiredAttributeData.IsDefined(pProp))
            {
                ServiceRequiredAttributeData attr = ServiceRequiredAttributeData.FromMemberInfo(pProp);
                boField.IsRequired = true;
                boField.IsRequiredAllowEmptyStrings = attr.AllowEmptyStrings;
            }

            if (ObsoleteAttributeData.IsDefined(pProp))
            {
                boField.IsObsolete = true;
                ObsoleteAttributeData attr = ObsoleteAttributeData.FromMemberInfo(pProp);
                boField.ObsoleteMessage = attr.Message;
            }

            return boField;
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Parameters passed by ref or out have a by-ref type such as "System.Int32&amp;"; the element
    /// type "System.Int32" is returned so that it maps to the same BoDataType as a plain int.
    /// </summary>
    private Type ExtractRef(Type pType)
    {
        if (pType.IsByRef)
        {
            return pType.GetElementType();
        }
        return pType;
    }

    /// <summary>
    /// Builds C#-style full names recursively from registered sub types. For List&lt;int[]&gt; the
    /// sub type is the array, whose name is "System.Int32" plus "[]", giving
    /// "System.Collections.Generic.List&lt;System.Int32[]&gt;". Dictionary&lt;string,
    /// List&lt;int&gt;&gt; becomes "System.Collections.Generic.Dictionary&lt;System.String,
    /// System.Collections.Generic.List&lt;System.Int32&gt;&gt;". Non-containers return
    /// AssemblyName.
    /// </summary>
    private string CollectName(BoDataType boDataType)
    {
        if (boDataType.Type == BoDataTypeType.Container)
        {
            // Containers always have at least one entry by now, because GetBoDataType calls this
            // only after filling GenericTypes.
            var gtName = boDataType.GenericTypes[0];
            if (string.IsNullOrEmpty(gtName))
            {
                throw new ApplicationException("Couldn't find parsed name of generic type of '" + boDataType.AssemblyName + "'.");
            }
            var gt = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, gtName);
            if (gt == null)
            {
                throw new ApplicationException("Couldn't find parsed type class for '" + gtName + "'.");
            }

            switch (boDataType.ContainerType)
            {
                case BoContainerType.Array:
                    return CollectName(gt) + "[]";
                case BoContainerType.Dictionary:
                    var gt2Name = boDataType.GenericTypes[1];
                    var gt2 = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, gt2Name);
                    return "System.Collections.Generic.Dictionary<" + CollectName(gt) + ", " + CollectName(gt2) + ">";
                case BoContainerType.List:
                    return "System.Collections.Generic.List<" + CollectName(gt) + ">";
                default:
                    break;
            }
        }
        return boDataType.AssemblyName;
    }
    /// <summary>
    /// Same recursion as CollectName but without namespaces, for example "List&lt;Int32[]&gt;" or
    /// "Dictionary&lt;String, Int32&gt;"; non-containers return AssemblyLocalName.
    /// </summary>
    private string CollectLocalName(BoDataType boDataType)
    {
        if (boDataType.Type == BoDataTypeType.Container)
        {
            var gtName = boDataType.GenericTypes[0];
            var gt = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, gtName);
            switch (boDataType.ContainerType)
            {
                case BoContainerType.Array:
                    return CollectLocalName(gt) + "[]";
                case BoContainerType.Dictionary:
                    var gt2Name = boDataType.GenericTypes[1];
                    var gt2 = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, gt2Name);
                    return "Dictionary<" + CollectLocalName(gt) + ", " + CollectLocalName(gt2) + ">";
                case BoContainerType.List:
                    return "List<" + CollectLocalName(gt) + ">";
                default:
                    break;
            }
        }
        return boDataType.AssemblyLocalName;
    }

    /// <summary>
    /// Any type with exactly two generic arguments counts as a dictionary, whatever its name, so a
    /// KeyValuePair or a two-argument tuple is also treated as a Dictionary container.
    /// </summary>
    private bool NeedDictionary(Type pType)
    {
        var genericArguments = pType.GetGenericArguments();
        if (genericArguments.Length == 2)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only the exact IFolder type matches by full name; types that implement it are not classified
    /// as folders here.
    /// </summary>
    private bool IsBussinesFolder(Type type)
    {
        if (type.FullName == "RaltaDor.IceNet.Core.Model.IFolder")
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// IsAssignableFrom is true for IObject itself and for every type implementing it, and both
    /// sides come from the same metadata context.
    /// </summary>
    private bool IsBussinesObject(Type type)
    {
        foreach (Type iObject in m_aCoreObjectType)
        {
            if (iObject.IsAssignableFrom(type))
            {
                return true;
            }
        }
        return false;
    }

    private bool IsAttrValue(Type type)
    {
        foreach (Type iAttrValue in m_aCoreAttrValue)
        {
            if (iAttrValue.IsAssignableFrom(type))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Called only for types GetBoDataTypeType classed as Container; the array test comes first, so
    /// an array is never taken as a Dictionary or List.
    /// </summary>
    private BoContainerType GetContainerType(Type pType)
    {
        if (pType.IsArray)
        {
            return BoContainerType.Array;
        }
        if (NeedDictionary(pType))
        {
            return BoContainerType.Dictionary;
        }
        return BoContainerType.List;
    }

    /// <summary>
    /// The order of the tests decides the kind. System.Object is rejected first. Folder, business
    /// object and AttrValue are tested before the abstract check, so interfaces such as IObject
    /// pass, while any other abstract type or interface throws. Examples: int is primitive and so
    /// SimpleType; string, decimal, DateTime and Nullable&lt;int&gt; are SimpleType through the
    /// "System." prefix; a user struct is Struct; List&lt;Order&gt; is Container.
    /// </summary>
    private BoDataTypeType GetBoDataTypeType(Type pType)
    {
        if (pType.FullName == "System.Object")
        {
            throw new ApplicationException("Invalid parameter type [Name=System.Object].");
        }
        else
        {
            if (this.IsBussinesFolder(pType))
            {
                return BoDataTypeType.BusinessFolder;
            }
            if (this.IsBussinesObject(pType))
            {
                return BoDataTypeType.BusinessObject;
            }
            if (this.IsAttrValue(pType))
            {
                return BoDataTypeType.AttrValue;
            }
            if (pType.IsAbstract)
            {
                throw new Exception("Type " + pType.FullName + " is not acceptable. Abstract parameters are not allowed in webservice methods!");
            }
            if (pType.IsArray)
            {
                return BoDataTypeType.Container;
            }
            if (this.NeedDictionary(pType))
            {
                return BoDataTypeType.Container;
            }
            if (pType.IsEnum)
            {
                return BoDataTypeType.Enum;
            }
            // Primitive covers bool, the integer types, char and the floating types; decimal and
            // string are not primitive and fall through to the prefix tests.
            if (!pType.IsClass && !pType.IsGenericType && pType.IsPrimitive)
            {
                return BoDataTypeType.SimpleType;
            }
            // IsAnsiClass is true for value types without a Unicode or Auto string-format flag,
            // which is the default for C# structs.
            if (!pType.IsClass && pType.IsAnsiClass)
            {
                if (pType.FullName.StartsWith("System."))
                {
                    return BoDataTypeType.SimpleType;
                }
                else
                {
                    return BoDataTypeType.Struct;
                }
            }
            if (pType.IsClass)
            {
                // Any generic class whose name starts with "List", including List`1, is a
                // container; this test comes before the prefix test so that List<T> is not taken
                // as SimpleType.
                if (pType.IsGenericType && pType.Name.StartsWith("List"))
                {
                    return BoDataTypeType.Container;
                }
                if (pType.FullName.StartsWith("System."))
                {
                    return BoDataTypeType.SimpleType;
                }
                else
                {
                    return BoDataTypeType.Class;
                }
            }

            // Reached by value types that are not primitive and not ansi, such as a struct
            // declared with CharSet.Unicode or CharSet.Auto.
            return BoDataTypeType.SimpleType;
        }
    }
    #endregion Methods

    #region Nested Types

    /// <summary>
    /// The attribute readers below match attributes by full type name, because attribute data from
    /// the metadata context cannot be created as real attribute objects. FromMemberInfo returns
    /// null when none is present; only the first instance is read and a named argument overrides
    /// the constructor value. The type is read from the attribute's constructor: Mono's
    /// CustomAttributeData.AttributeType reads a field that the metadata context's data leaves empty.
    /// </summary>
    internal class DescriptionAttributeData
    {
        #region Properties

        public string Description
        {
            get;
            set;
        } = string.Empty;

        #endregion Properties

        #region Methods

        public static bool IsDefined(MemberInfo pMember)
        {
            // A subclass of DescriptionAttribute is not matched, because its constructor is
            // declared on the subclass and so has a different full name.
            return pMember.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(System.ComponentModel.DescriptionAttribute).FullName);
        }

        public static bool IsDefined(ParameterInfo pParameter)
        {
            // ParameterInfo is not a MemberInfo, so parameters need their own overload with the
            // same test.
            return pParameter.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(System.ComponentModel.DescriptionAttribute).FullName);
        }

        public static DescriptionAttributeData FromMemberInfo(MemberInfo pMember)
        {
            DescriptionAttributeData result = null;
            var descAttrs = pMember.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(System.ComponentModel.DescriptionAttribute).FullName).ToArray();
            if (descAttrs.Length > 0)
            {
                var descAttr = descAttrs[0];
                result = new DescriptionAttributeData();
                if (descAttr.ConstructorArguments.Count > 0)
                {
                    // A null constructor argument, as in [Description(null)], replaces the empty
                    // default with null.
                    result.Description = (string)descAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in descAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Description")
                    {
                        result.Description = (string)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same reading as FromMemberInfo, for method parameters.
        /// </summary>
        public static DescriptionAttributeData FromParameterInfo(ParameterInfo pParameter)
        {
            DescriptionAttributeData result = null;
            var descAttrs = pParameter.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(System.ComponentModel.DescriptionAttribute).FullName).ToArray();
            if (descAttrs.Length > 0)
            {
                var descAttr = descAttrs[0];
                result = new DescriptionAttributeData();
                if (descAttr.ConstructorArguments.Count > 0)
                {
                    result.Description = (string)descAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in descAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Description")
                    {
                        result.Description = (string)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    internal class DebuggerDisplayAttributeData
    {
        #region Properties

        /// <summary>
        /// Holds the display format string copied into BoDataType.DebuggerDisplay; only types are
        /// read for it.
        /// </summary>
        public string Value
        {
            get;
            set;
        } = string.Empty;

        #endregion Properties

        #region Methods

        public static bool IsDefined(MemberInfo pMember)
        {
            return pMember.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(DebuggerDisplayAttribute).FullName);
        }

        public static DebuggerDisplayAttributeData FromMemberInfo(MemberInfo pMember)
        {
            DebuggerDisplayAttributeData result = null;
            var descAttrs = pMember.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(DebuggerDisplayAttribute).FullName).ToArray();
            if (descAttrs.Length > 0)
            {
                var descAttr = descAttrs[0];
                result = new DebuggerDisplayAttributeData();
                if (descAttr.ConstructorArguments.Count > 0)
                {
                    result.Value = (string)descAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in descAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Value")
                    {
                        result.Value = (string)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    internal class ObsoleteAttributeData
    {
        #region Properties

        /// <summary>
        /// Stays empty for a plain [Obsolete]; for [Obsolete("msg", true)] only the first
        /// constructor argument is read and the error flag is not kept.
        /// </summary>
        public string Message
        {
            get;
            set;
        } = string.Empty;

        #endregion Properties

        #region Methods

        public static bool IsDefined(MemberInfo pMember)
        {
            return pMember.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(ObsoleteAttribute).FullName);
        }

        public static ObsoleteAttributeData FromMemberInfo(MemberInfo pMember)
        {
            ObsoleteAttributeData result = null;
            var descAttrs = pMember.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(ObsoleteAttribute).FullName).ToArray();
            if (descAttrs.Length > 0)
            {
                var descAttr = descAttrs[0];
                result = new ObsoleteAttributeData();
                if (descAttr.ConstructorArguments.Count > 0)
                {
                    result.Message = (string)descAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in descAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Message")
                    {
                        result.Message = (string)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    internal class ServiceCategoryAttributeData
    {
        #region Properties

        public string Name
        {
            get;
            set;
        } = string.Empty;

        #endregion Properties

        #region Methods

        public static bool IsDefined(MethodInfo pMethod)
        {
            return pMethod.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute).FullName);
        }

        /// <summary>
        /// Unlike the other readers, this returns every category attribute on the method, one entry
        /// each, so a method can belong to several categories; the array is empty when there are
        /// none.
        /// </summary>
        public static ServiceCategoryAttributeData[] FromMethodInfo(MethodInfo pMethod)
        {
            var methodDescAttrs = pMethod.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceCategoryAttribute).FullName).ToArray();
            var result = new List<ServiceCategoryAttributeData>();
            foreach (var methodDescAttr in methodDescAttrs)
            {

                var categoryAttributeData = new ServiceCategoryAttributeData();
                if (methodDescAttr.ConstructorArguments.Count > 0)
                {
                    categoryAttributeData.Name = (string)methodDescAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in methodDescAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Name")
                    {
                        categoryAttributeData.Name = (string)namedArgument.TypedValue.Value;
                    }
                }
                result.Add(categoryAttributeData);
            }

            return result.ToArray();
        }

        #endregion Methods
    }

    internal class ServiceMethodAttributeData
    {
        #region Properties

        public bool IsLongRunning
        {
            get;
            set;
        }

        public bool IsTransaction
        {
            get;
            set;
        }

        public bool AllowAnonymous
        {
            get;
            set;
        }
        #endregion Properties

        #region Methods

        public static bool IsDefined(MethodInfo pMethod)
        {
            return pMethod.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute).FullName);
        }

        /// <summary>
        /// Only named arguments are read, so flags stay false unless set by name, for example
        /// [ServiceMethod(IsLongRunning = true)]; constructor arguments are ignored. Returns null
        /// when the attribute is absent.
        /// </summary>
        public static ServiceMethodAttributeData FromMethodInfo(MethodInfo pMethod)
        {
            ServiceMethodAttributeData result = null;
            var methodDescAttrs = pMethod.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceMethodAttribute).FullName).ToArray();
            if (methodDescAttrs.Length > 0)
            {
                var methodDescAttr = methodDescAttrs[0];
                result = new ServiceMethodAttributeData();

                foreach (var namedArgument in methodDescAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "IsLongRunning")
                    {
                        result.IsLongRunning = (bool)namedArgument.TypedValue.Value;
                    }
                    if (namedArgument.MemberName == "IsTransaction")
                    {
                        result.IsTransaction = (bool)namedArgument.TypedValue.Value;
                    }
                    if (namedArgument.MemberName == "AllowAnonymous")
                    {
                        result.AllowAnonymous = (bool)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    internal class ServiceParameterAttributeData
    {
        #region Properties

        public string Name
        {
            get;
            set;
        } = string.Empty;

        public bool IsConfidential
        {
            get;
            set;
        }

        public bool IsNativeOutput
        {
            get;
            set;
        }
        #endregion Properties

        #region Methods

        public static bool IsDefined(ParameterInfo pParameter)
        {
            return pParameter.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute).FullName);
        }

        /// <summary>
        /// Name comes from the first constructor argument, and a named Name argument replaces it;
        /// IsConfidential and IsNativeOutput are read only from named arguments and default to
        /// false.
        /// </summary>
        public static ServiceParameterAttributeData FromParameterInfo(ParameterInfo pParameter)
        {
            ServiceParameterAttributeData result = null;
            var methodDescAttrs = pParameter.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceParameterAttribute).FullName).ToArray();
            if (methodDescAttrs.Length > 0)
            {
                var methodDescAttr = methodDescAttrs[0];
                result = new ServiceParameterAttributeData();
                if (methodDescAttr.ConstructorArguments.Count > 0)
                {
                    result.Name = (string)methodDescAttr.ConstructorArguments[0].Value;
                }
                foreach (var namedArgument in methodDescAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "Name")
                    {
                        result.Name = (string)namedArgument.TypedValue.Value;
                    }
                    if (namedArgument.MemberName == "IsConfidential")
                    {
                        result.IsConfidential = (bool)namedArgument.TypedValue.Value;
                    }
                    if (namedArgument.MemberName == "IsNativeOutput")
                    {
                        result.IsNativeOutput = (bool)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    internal class ServiceRequiredAttributeData
    {
        #region Properties

        public bool AllowEmptyStrings
        {
            get;
            set;
        }

        #endregion Properties

        #region Methods

        public static bool IsDefined(MemberInfo pMember)
        {
            return pMember.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceRequiredAttribute).FullName);
        }

        public static bool IsDefined(ParameterInfo pParameter)
        {
            return pParameter.GetCustomAttributesData().Any(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceRequiredAttribute).FullName);
        }

        /// <summary>
        /// The attribute's presence alone makes callers mark a member as required;
        /// AllowEmptyStrings is read only as a named argument and is false otherwise.
        /// </summary>
        public static ServiceRequiredAttributeData FromMemberInfo(MemberInfo pMember)
        {
            ServiceRequiredAttributeData result = null;
            var requireAttrs = pMember.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceRequiredAttribute).FullName).ToArray();
            if (requireAttrs.Length > 0)
            {
                var requireAttr = requireAttrs[0];
                result = new ServiceRequiredAttributeData();
                foreach (var namedArgument in requireAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "AllowEmptyStrings")
                    {
                        result.AllowEmptyStrings = (bool)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same reading for parameters, needed because ParameterInfo is not a MemberInfo.
        /// </summary>
        public static ServiceRequiredAttributeData FromParameterInfo(ParameterInfo pParameter)
        {
            ServiceRequiredAttributeData result = null;
            var requireAttrs = pParameter.GetCustomAttributesData().Where(d => d.Constructor.DeclaringType.FullName == typeof(RaltaDor.IceNet.Core.Model.Implementation.ServiceRequiredAttribute).FullName).ToArray();
            if (requireAttrs.Length > 0)
            {
                var requireAttr = requireAttrs[0];
                result = new ServiceRequiredAttributeData();
                foreach (var namedArgument in requireAttr.NamedArguments)
                {
                    if (namedArgument.MemberName == "AllowEmptyStrings")
                    {
                        result.AllowEmptyStrings = (bool)namedArgument.TypedValue.Value;
                    }
                }
            }
            return result;
        }

        #endregion Methods
    }

    #endregion Nested Types
}
