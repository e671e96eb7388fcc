/*
 * Loads the given assemblies by reflection and finds the classes whose base-class chain reaches
 * RaltaDor.IceNet.Sdk.Service.IceNetService. It turns their ServiceMethodAttribute methods into a
 * BoAnalysisResult of interfaces, methods, parameters and data types. Analyze runs one pass: it
 * fills the type tables and core marker types, then keeps only the most-derived service classes.
 * Each method signature goes through GetBoDataType, which recursively registers parameter, field,
 * property, element and base types in boAnalysisResult.DataTypes. The result is then sorted, with
 * bases placed before derived classes, and nested containers and duplicate names are reported on
 * the console. No call clears the instance fields, so a second Analyze on the same instance builds
 * on the first call's state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    /// <summary>
    /// Derives from MarshalByRefObject, so an instance created in another AppDomain can be driven
    /// through a proxy.
    /// </summary>
    public class Analyzer : MarshalByRefObject, IDisposable
    {
        void IDisposable.Dispose() { }

        /// <summary>
        /// Core marker types used by GetBoDataTypeType. The IFolder entry matches only by identity,
        /// while IObject and AttrValue also match any type assignable to them. Analyze fills these
        /// before any type is classified.
        /// </summary>
        private List<Type> m_aCoreObjectType = new List<Type>();
        private List<Type> m_aCoreAttrValue = new List<Type>();
        private List<Type> m_aCoreFolderType = new List<Type>();

        /// <summary>
        /// Every type of each loaded assembly, public or not, in load order. GetAllInterfaces scans
        /// this list.
        /// </summary>
        private List<Type> m_ltTypes = new List<Type>();
        /// <summary>
        /// Visible types keyed by full name. A full name seen twice aborts LoadAssemblies.
        /// </summary>
        private Dictionary<string, Type> m_dicTypes = new Dictionary<string, Type>();

        private Dictionary<string, int> containers = new Dictionary<string,int>();

        /// <summary>
        /// The result built up during Analyze. GetBoDataType, VerifyMethodName and
        /// ValidateNestedArray read its lists while they are still being filled.
        /// </summary>
        BoAnalysisResult boAnalysisResult;
        /// <summary>
        /// A filter containing a caret, a dollar sign or a backslash is matched as a regex; any
        /// other filter is a namespace prefix.
        /// </summary>
        private const string regexCharakters = "^$\\";

        public Analyzer()
        {
            boAnalysisResult = new BoAnalysisResult();
        }

        /// <summary>
        /// The steps depend on their order. The marker types must be registered before
        /// AddInterfacesToResult, because GetBoDataTypeType classifies every parameter type against
        /// them. Sorting runs before Validate, so warnings come out in final order. Null or empty
        /// filters mean no namespace restriction, and null or empty categories take every service
        /// method.
        /// </summary>
        public BoAnalysisResult Analyze(List<string> assemblies, List<string> filters, List<string> categories)
        {
            Console.WriteLine("### " + AppDomain.CurrentDomain.BaseDirectory);
            // Assembly.Load probes from the base directory printed above; the core assembly
            // supplies the marker types looked up below.
            var coreAssembly = Assembly.Load("RaltaDor.IceNet.Core");
			Assembly.Load("RaltaDor.IceNet.Domain");

            LoadAssemblies(assemblies);

            m_aCoreObjectType.Add(coreAssembly.GetType("RaltaDor.IceNet.Core.Model.IObject"));
            m_aCoreFolderType.Add(coreAssembly.GetType("RaltaDor.IceNet.Core.Model.IFolder"));
            m_aCoreAttrValue.Add(coreAssembly.GetType("RaltaDor.IceNet.Core.Model.AttrValue"));

            var ltBoInterfaces = GetAllInterfaces(filters);
            AddInterfacesToResult(ltBoInterfaces, filters, categories);

            SortAnalysisResult();

            Validate();

            return this.boAnalysisResult;
        }

        /// <summary>
        /// Prints the explanatory header only for the first nested container of a Validate run,
        /// then one line per offending type.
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
        /// Scans methods in interface order and returns false after warning about the first method
        /// whose parameter or return type name equals the container's Name, so later users of that
        /// type are not reported. A nested container used only inside fields of a data type matches
        /// nothing here and returns true silently.
        /// </summary>
        private bool ValidateNestedArray(BoDataType arrayDataType, bool alreadyWarned)
        {
            foreach (var boInterface in boAnalysisResult.Interfaces)
            {
                foreach (var boMethod in boInterface.Methods)
                {
                    foreach (var boParameter in boMethod.Parameters)
                    {
                        if (boParameter.Type.Equals(arrayDataType.Name))
                        {
                            WarnNestedArray(arrayDataType, boMethod.Name, alreadyWarned);
                            return false;
                        }
                    }

                    if (boMethod.ReturnParameter != null && boMethod.ReturnParameter.Type.Equals(arrayDataType.Name))
                    {
                        WarnNestedArray(arrayDataType, boMethod.Name, alreadyWarned);
                        return false;
                    }
                }
            }

            return true;
        }

        private void Validate()
        {
            var warned = false;
            List<BoDataType> dataTypes = boAnalysisResult.DataTypes;
            foreach (var dataType in dataTypes)
            {
                // Dictionaries are not checked. A list or array counts as nested when the sub data
                // type returned by FindBoSubDataType is itself a list or array, for example
                // List<int[]>.
                if (dataType.ContainerType == BoContainerType.Array || dataType.ContainerType == BoContainerType.List)
                {
                    var baseDataType = BoAnalysisResult.FindBoSubDataType(dataTypes, dataType, true);
                    if (baseDataType.ContainerType == BoContainerType.Array || baseDataType.ContainerType == BoContainerType.List)
                    {
                        if (! ValidateNestedArray(dataType, warned))
                        {
                            // Once set, later warnings skip the header.
                            warned = true;
                        }
                    }
                }
            }

            // Check whether we have duplicate data types or service methods
            var set = new HashSet<string>();
            // Duplicates are only printed; Analyze still returns the result.
            foreach (var dt in boAnalysisResult.DataTypes) { 
                if (set.Contains(dt.LocalName))
                {
                    Console.Out.WriteLine("Analysis failed: duplicate data type [" + dt.LocalName + "].");
                }
                set.Add(dt.LocalName);
            }
            // The same set then receives service method names, so a service method named like a
            // data type LocalName is also reported.
            foreach (var bo in boAnalysisResult.Interfaces)
            {
                foreach (var sm in bo.Methods)
                {
                    if (set.Contains(sm.ServiceName))
                    {
                        Console.Out.WriteLine("Analysis failed: duplicate service method [" + sm.ServiceName + "].");
                    }
                    set.Add(sm.ServiceName);
                }
            }
        }

        /// <summary>
        /// For example, ^RaltaDor\.Services$ goes to Regex.Match, while RaltaDor.Services is a
        /// plain prefix because a dot alone does not trigger regex mode.
        /// </summary>
        private bool IsRegexFilter(string filter)
        {
            return filter.Any(l => regexCharakters.Contains(l));
        }

        /// <summary>
        /// True when any filter matches. A prefix filter RaltaDor.Svc also accepts namespace
        /// RaltaDor.SvcExtra, since only StartsWith is tested. Regex filters can match anywhere in
        /// the namespace unless anchored.
        /// </summary>
        private bool isFiltered(List<string> filters, string classnamespace)
        {
            foreach (String filter in filters)
            {
                if (IsRegexFilter(filter))
                {
                    if(Regex.Match(classnamespace, filter).Success) {
                        return true;
                    }
                } else 
                    if (classnamespace.StartsWith(filter))    
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Selects types that have a namespace, pass the filters and have IceNetService in their
        /// base chain, keeping only the most-derived ones via AddInterface. The full-name sort
        /// fixes the order in which AddInterfacesToResult visits services. That order decides which
        /// of two services inheriting the same method keeps it in VerifyMethodName.
        /// </summary>
        private List<Type> GetAllInterfaces(List<string> filters)
        {
            var ltBoInterfaces = new List<Type>();
            
            foreach (var type in GetTypesFromAssemblies())
            {
                if (! String.IsNullOrEmpty(type.Namespace))
                {
                    if (filters == null || filters.Count == 0 || isFiltered(filters, type.Namespace))                  
                    {
                        try
                        {
                            // Interfaces and System.Object have no base type, so they can never
                            // derive from the service class.
                            if (type.BaseType != null)
                            {
                                if (IsTypeOf(type, "RaltaDor.IceNet.Sdk.Service.IceNetService"))
                                {
                                    AddInterface(ltBoInterfaces, type);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            throw e;
                        }
                    }
                }
            }

            // Sort the interfaces for deterministic ordering
            ltBoInterfaces.Sort((x, y) => x.FullName.CompareTo(y.FullName));
            return ltBoInterfaces;
        }

        /// <summary>
        /// Keeps the list free of base/derived pairs. Adding BaseService and then TicketService :
        /// BaseService leaves only TicketService, and the reverse order gives the same result. Two
        /// unrelated services that share a base both stay.
        /// </summary>
        private void AddInterface(List<Type> ltBoInterfaces, Type pType)
        {   
            // Check whether type is already in our list (BaseStandart.xyzService)
            if (ltBoInterfaces.Contains(pType))
                return;

            // Check whether one of our base types is in our list. We want to add derived types only (TicketService -> BaseStandard.xyzService)
            foreach (var type in ltBoInterfaces)
            {
                // An entry already derives from pType, so the more derived class stays and pType
                // is dropped.
                if (IsTypeOf(type, pType.FullName))       
                    return;

                // pType derives from this entry, so it replaces it. Only the first such entry is
                // replaced, and returning right after Remove stops the foreach from continuing
                // over the changed list.
                if (IsTypeOf(pType, type.FullName))       
                {
                    ltBoInterfaces.Remove(type);
                    ltBoInterfaces.Add(pType);
                    return;
                }
            }

            ltBoInterfaces.Add(pType);          
        }

        /// <summary>
        /// GetTypes throws ReflectionTypeLoadException if any type in an assembly cannot be loaded,
        /// which ends the analysis.
        /// </summary>
        private void LoadAssemblies(List<string> assemblies)
        {
            foreach (var assembly in assemblies)
            {
				var types = Assembly.Load(assembly).GetTypes();
                m_ltTypes.AddRange(types);
                
                foreach(var type in types)
                {
                    if(type.IsVisible)
                    {
                        if (! m_dicTypes.ContainsKey(type.FullName))
                            m_dicTypes.Add(type.FullName, type);
                        else
                            throw new ApplicationException("Service cannot have two methods with same name. Following name is already used: [" + type.FullName + "].");
                    }
                }
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for a name that is not a visible type of the loaded
        /// assemblies.
        /// </summary>
        private Type GetTypeFromAssemblies(String name)
        {
            return m_dicTypes[name];
        }

        private IEnumerable<Type> GetTypesFromAssemblies()
        {
            return m_ltTypes;
        }

        /// <summary>
        /// Compares typeOf with the full names of the base classes up the chain, never with pType
        /// itself, so IsTypeOf(X, X.FullName) is false. Implemented interfaces are not considered,
        /// and any base with the same full name matches regardless of its assembly. The walk stops
        /// at a base that has no full name.
        /// </summary>
        private bool IsTypeOf(Type pType, String typeOf)
        {
            if (pType == null || pType.BaseType == null || pType.BaseType.FullName == null)
                return false;

            if (pType.BaseType.FullName != null && pType.BaseType.FullName.Equals(typeOf))
                return true;

            return IsTypeOf(pType.BaseType, typeOf);
        }

        private void SortAnalysisResult()
        {
            // sort datatypes
            boAnalysisResult.DataTypes.Sort((d0, d1) => d0.Name.CompareTo(d1.Name));
            // The reordering sorts again by LocalName, so the final order goes by short name. For
            // example, Xyz.Alpha precedes Abc.Zeta, with only bases moved ahead of their derived
            // classes.
            boAnalysisResult.DataTypes = OrderAlphabeticallyWithInheritance(boAnalysisResult.DataTypes);

            // sort methodes
            foreach (var interf in boAnalysisResult.Interfaces)
            {
                // Methods are ordered by CLR name; interfaces are ordered by full name, not
                // ShortName.
                interf.Methods.Sort((m0, m1) => m0.Name.CompareTo(m1.Name));
            }

            // sort interfaces
            boAnalysisResult.Interfaces.Sort((s0, s1) => s0.Name.CompareTo(s1.Name));
        }

        /// <summary>
        /// Emits each class only after its base, in LocalName order otherwise. For example, B : A
        /// with LocalNames B and A gives A, B. If B : Z and Z is not in the list, B is emitted in
        /// its LocalName order without waiting for Z.
        /// </summary>
        private List<BoDataType> OrderAlphabeticallyWithInheritance(List<BoDataType> ltDataTypes)
        {
            var ltDataTypesOrdered = new List<BoDataType>();
            var set = new HashSet<string>();
            // Bases are matched by full Name against BaseName, while queue order uses LocalName.
            var names = new HashSet<string>(ltDataTypes.Select(dt => dt.Name));

            // Seeded in LocalName order; deferred classes rejoin at the tail.
            var queue = new LinkedList<BoDataType>(ltDataTypes.OrderBy(dt => dt.LocalName));
            while (queue.Count > 0)
            {
                var dataType = queue.First.Value;
                queue.RemoveFirst();

                // A class is deferred only while its base is in the list but not yet emitted. With
                // LocalNames A, B, C and B : C, A is emitted, B moves behind C, and then C and B
                // follow, giving A, C, B.
                if (dataType.Type == BoDataTypeType.Class 
                    && ! string.IsNullOrEmpty(dataType.BaseName) 
                    && names.Contains(dataType.BaseName)
                    && ! set.Contains(dataType.BaseName))
                { 
                    Console.WriteLine("    REORDER (INHERITANCE): " + dataType.Name + " -> " + dataType.BaseName);
                    queue.AddLast(dataType);
                }
                else
                {
                    ltDataTypesOrdered.Add(dataType);
                    set.Add(dataType.Name);
                }
            }

            return ltDataTypesOrdered;
        }

        /// <summary>
        /// Builds one BoInterface per selected service class and adds it only if at least one
        /// method survives the category filter and VerifyMethodName. Each interface joins
        /// boAnalysisResult.Interfaces only after all its methods are gathered. VerifyMethodName
        /// therefore sees earlier interfaces in the result and the current one only through its
        /// argument.
        /// </summary>
        private void AddInterfacesToResult(List<Type> ltBoInterfaces, List<String> filters, List<String> categories)
        {
            foreach (var type in ltBoInterfaces)
            {
                // Add to our result
                if (filters == null || filters.Count == 0 || isFiltered(filters, type.Namespace))
                {
                    var boInterface = new BoInterface();

                    var name = type.FullName;

                    if (String.IsNullOrEmpty(type.Namespace))
                    {
                        throw new ApplicationException("Analyzer failure: Service classes and BO interfaces without namespace (global scope) are not allowed. The type [" + name + "] has caused the failure.");
                    }

                    // For Shop.Services.TicketService the ShortName becomes TicketService.
                    boInterface.Name = name;
                    // We want to get rid of the namespace in the C# service code. Still 
                    // use full name throughout the builder (identifying interface).
                    boInterface.ShortName = name.Substring(name.LastIndexOf('.') + 1); 

                    // GetMethods returns public instance and static methods, inherited ones
                    // included. A method declared on a shared base class therefore appears in
                    // every service derived from it.
                    foreach (var method in type.GetMethods())
                    {
                        if (method.IsDefined(typeof(ServiceMethodAttribute), false))
                        {
                            if (categories == null || categories.Count == 0) // no category filter specified
                            {
                                var boMethod = GetMethod(method, boInterface);
                                if (VerifyMethodName(boMethod, boInterface))
                                    boInterface.Methods.Add(boMethod);
                            }
                            else if (method.IsDefined(typeof(ServiceCategoryAttribute), false)) // some category filter specified
                            {
                                // A method with several categories is handled at most once. The
                                // loop stops at the first category in the requested list, whether
                                // or not the method was accepted.
                                foreach (ServiceCategoryAttribute sca in method.GetCustomAttributes(typeof(ServiceCategoryAttribute), false))
                                {
                                    var category = sca.Name;
                                    if (categories.Contains(category))
                                    {
                                        BoMethod boMethod = GetMethod(method, boInterface);
                                        if (! VerifyMethodName(boMethod, boInterface))
                                            break;
                                        boInterface.Methods.Add(boMethod);
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    if (boInterface.Methods.Count > 0)
                        boAnalysisResult.Interfaces.Add(boInterface);
                }
            }
        }

        /// <summary>
        /// Returns false when an earlier interface already holds a method with the same service
        /// name from the same declaring type. That happens when two services inherit one base
        /// method, and the later service then drops it silently. The same service name from a
        /// different declaring type, or twice within the current interface, throws. Because
        /// ServiceName is copied from the CLR name, two overloads of one method collide here.
        /// </summary>
        private bool VerifyMethodName(BoMethod pBoMethod, BoInterface pBoInterface)
        {
            foreach (var boInterface in boAnalysisResult.Interfaces)
            {
                foreach (var boMethod in boInterface.Methods)
                {
                    if (boMethod.ServiceName.Equals(pBoMethod.ServiceName))
                    {
                        if (boMethod.DeclaringTypeName.Equals(pBoMethod.DeclaringTypeName))
                        {
                            return false;
                        }
                        else
                        {
                            throw new ApplicationException("Web service method name [" + boMethod.ServiceName + "] of method [" + boMethod.Name + "] from [" + boInterface.Name + "] interface" + 
                            " is duplicated with web service method name of method [" + pBoMethod.Name + "] from [" + pBoInterface.Name + "] interface." + 
                            " Web service method names must be unique for all services.");
                        }
                    }
                }
            }
            foreach (var boMethod in pBoInterface.Methods)
            {
                if (boMethod.ServiceName.Equals(pBoMethod.ServiceName))
                {
                    throw new ApplicationException("Web service method name [" + boMethod.ServiceName + "] of method [" + boMethod.Name + "] from [" + pBoInterface.Name + "] interface" + 
                    " is duplicated within the interface. Method names must be unique for all services.");
                }
            }
            return true;
        }

        /// <summary>
        /// Builds a BoMethod from reflection data. Analysing the return and parameter types
        /// registers them in DataTypes as a side effect. Each [0] attribute lookup is reached only
        /// after IsDefined, or for ServiceMethodAttribute after the caller checked it.
        /// </summary>
        private BoMethod GetMethod(MethodInfo pMethod, BoInterface pInterfaceScope)
        {
            ServiceMethodAttribute methodInfo = (ServiceMethodAttribute)pMethod.GetCustomAttributes(typeof(ServiceMethodAttribute), false)[0];
            var boMethod = new BoMethod();

            boMethod.Name = pMethod.Name;
            boMethod.DeclaringTypeName = pMethod.DeclaringType.FullName;
            boMethod.IsLongRunning = methodInfo.IsLongRunning;

            // return value parameter
            if (pMethod.ReturnType != typeof(void))
            {
                // Passing the method name makes GetBoParameter name this parameter return.
                boMethod.ReturnParameter = GetBoParameter(pMethod.ReturnParameter, boMethod.Name);
            }

            foreach (var pParam in pMethod.GetParameters())
            {
                boMethod.Parameters.Add(GetBoParameter(pParam, null));
            }

            if (pMethod.IsDefined(typeof(DescriptionAttribute), false))
            {
                var descInfo = (DescriptionAttribute)pMethod.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];
                boMethod.Description = descInfo.Description;
            }

            if (pMethod.IsDefined(typeof(ObsoleteAttribute), false))
            {
                boMethod.IsObsolete = true;
                var obsolete = (ObsoleteAttribute)pMethod.GetCustomAttributes(typeof(ObsoleteAttribute), false)[0];
                boMethod.ObsoleteMessage = obsolete.Message;
            }

            // The service name is always the CLR method name; VerifyMethodName relies on this.
            boMethod.ServiceName = boMethod.Name;

            return boMethod;

        }

        private BoParameter GetBoParameter(ParameterInfo pParameterInfo, String methodName)
        {
            var boParam = new BoParameter();

            boParam.IsOut = pParameterInfo.IsOut;
            // Any non-empty methodName marks the return value. Regular parameters pass null and
            // keep their own name.
            boParam.Name = String.IsNullOrEmpty(methodName) ? pParameterInfo.Name : "return";
            var paramType = pParameterInfo.ParameterType;
            // Out and ref parameter types arrive as by-ref types; GetBoDataType unwraps them, so
            // the stored name is that of the element type.
            BoDataType boType = GetBoDataType(paramType);
            boParam.Type = boType.Name;

            // Without ServiceParameterAttribute, ServiceName, IsConfidential and IsNativeOutput
            // keep BoParameter's defaults.
            if (pParameterInfo.IsDefined(typeof(ServiceParameterAttribute), false))
            {
                ServiceParameterAttribute scaInfo = (ServiceParameterAttribute)pParameterInfo.GetCustomAttributes(typeof(ServiceParameterAttribute), false)[0];

                boParam.ServiceName = scaInfo.Name;

                boParam.IsConfidential = scaInfo.IsConfidential;

                boParam.IsNativeOutput = scaInfo.IsNativeOutput;
             }

            if (pParameterInfo.IsDefined(typeof(DescriptionAttribute), false))
            {
                DescriptionAttribute desInfo = (DescriptionAttribute)pParameterInfo.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];

                boParam.Description = desInfo.Description;
            }

            // Compares the analysed Name string, so only these exact types are rejected.
            if (boParam.Type.Equals("RaltaDor.IceNet.Core.Model.IRepository"))
            {
                throw new Exception("Wrong parameter type: Parameter can not be RaltaDor.IceNet.Core.Model.IRepository type!!!");
            }
            if (boParam.Type.Equals("RaltaDor.IceNet.Core.Database.IDatabaseRepository"))
            {
                throw new Exception("Wrong parameter type: Parameter can not be RaltaDor.IceNet.Core.Database.IDatabaseRepository type!!!");
            }
            return boParam;
        }

        /// <summary>
        /// Marks a field Inherited when the analysed base type reports a field of the same name.
        /// Without a base data type, for example after analysing the base failed, no field is
        /// marked.
        /// </summary>
        private void AddBoField(BoField field, BoDataType boDataType, BoDataType boBaseDataType)
        {
            if (boBaseDataType != null)
            {
                field.Inherited = boBaseDataType.GetField(field.Name) != null;
            }
            boDataType.Fields.Add(field);
        }

        /// <summary>
        /// Returns the BoDataType for a CLR type, creating and registering it on first use and
        /// reusing the entry on later calls. The recursion covers base types, element and generic
        /// argument types, and the types of public fields and read/write properties.
        /// </summary>
        private BoDataType GetBoDataType(Type pType)
        {
            pType = ExtractRef(pType);

            //  containers
            if (GetBoDataTypeType(pType) == BoDataTypeType.Container)
            {
                // This pre-pass puts the element entries ahead of the container entry in
                // DataTypes. The switch below looks them up again to fill GenericTypes.
                if (GetContainerType(pType) == BoContainerType.Array)
                {
                    GetBoDataType(pType.GetElementType());
                }
                else
                {
                    foreach (var dataType in pType.GetGenericArguments())
                    {
                        GetBoDataType(dataType);
                    }
                }
            }

            // Arrays and framework containers have namespaces, so this rejects user types declared
            // outside any namespace.
            if (String.IsNullOrEmpty(pType.Namespace))
            {
                throw new ApplicationException("Analyzer failure: Service parameter types without namespace (global scope) are not allowed. The type [" + pType.FullName + "] has caused the failure.");
            }

            // Nested types carry + in reflection names, so Shop.Order+Line becomes
            // Shop.Order.Line.
            var asmTypeName = pType.FullName.Replace("+", ".");

            // The lookup runs before an entry is created, so each type is registered once.
            var boDataType = BoAnalysisResult.FindBoDataTypeByAssemblyName(boAnalysisResult.DataTypes, asmTypeName);
            if (boDataType != null)
                return boDataType;

            boDataType = new BoDataType();
            boDataType.AssemblyName = asmTypeName;
            boDataType.AssemblyLocalName = pType.Name;
            boDataType.Type = GetBoDataTypeType(pType);
            boDataType.IsValueType = pType.IsValueType;

            // The entry is registered before its base and members are walked. A type that refers
            // to itself, such as a class with a field of its own type, then gets this entry from
            // the lookup above instead of recursing forever.
            boAnalysisResult.DataTypes.Add(boDataType);

            BoDataType boBaseDataType = null;
            var baseType = pType.BaseType;
            // Classes deriving directly from object get no BaseName.
            if (baseType != null && baseType.FullName != "System.Object")
            {
                var boBaseTypeName = baseType.FullName.Replace("+", ".");

                boDataType.BaseName = boBaseTypeName;
                boDataType.LocalBaseName = baseType.Name;

                // Failures while analysing the base are ignored. A struct's base System.ValueType
                // and an enum's base System.Enum are abstract and throw in GetBoDataTypeType. Such
                // types keep BaseName but get no base data type and no Inherited flags.
                try
                {
                    boBaseDataType = GetBoDataType(baseType);
                }
                catch (Exception)
                {
                }
            }

            // Non-container names are set before members are walked, so a self-reference met
            // during the walk reads a complete Name. Container names depend on GenericTypes and
            // are set after the switch.
            if (boDataType.Type != BoDataTypeType.Container)
            {
                boDataType.Name = CollectName(boDataType);
                boDataType.LocalName = CollectLocalName(boDataType);
            }

            switch (boDataType.Type)
            {
                case BoDataTypeType.Container:
                    // this case was already handled above to beable to add the generic sub container types
                    boDataType.ContainerType = GetContainerType(pType);
                    // Arrays store their element type name in GenericTypes; lists and dictionaries
                    // store each generic argument in order, key before value.
                    if (boDataType.ContainerType == BoContainerType.Array)
                    {
                        var containerType = pType.GetElementType();
                        var containerDataType = GetBoDataType(containerType);
                        boDataType.GenericTypes.Add(containerDataType.Name);
                    }
                    else
                    {
                        foreach (var dataType in pType.GetGenericArguments())
                        {
                            var containerDataType = GetBoDataType(dataType);
                            boDataType.GenericTypes.Add(containerDataType.Name);
                        }
                    }
                    break;

                case BoDataTypeType.Class:
                    // GetFields returns public fields, both instance and static.
                    foreach (FieldInfo info in pType.GetFields())
                    {
                        if (!info.IsSpecialName)
                        {
                            var field = CreateBoField(info, false);
                            AddBoField(field, boDataType, boBaseDataType);
                        }
                    }

                    // Properties lacking a getter or setter give null and are skipped.
                    foreach (PropertyInfo info in pType.GetProperties())
                    {
                        var field = CreateBoField(info);
                        if (field != null)
                        {
                            AddBoField(field, boDataType, boBaseDataType);
                        }
                    }

                    break;

                case BoDataTypeType.Enum:
                    // For an enum, GetFields also returns the runtime's value__ field.
                    // IsSpecialName drops it, so only the named members remain, added without a
                    // type.
                    foreach (FieldInfo info in pType.GetFields())
                    {
                        if (!info.IsSpecialName)
                        {
                            var field = CreateBoField(info, true);
                            AddBoField(field, boDataType, boBaseDataType);
                        }
                    }
                    break;

                case BoDataTypeType.Struct:
                    foreach (FieldInfo info in pType.GetFields())
                    {
                        if (!info.IsSpecialName)
                        {
                            var field = CreateBoField(info, false);
                            AddBoField(field, boDataType, boBaseDataType);
                        }
                    }

                    foreach (PropertyInfo info in pType.GetProperties())
                    {
                        var field = CreateBoField(info);
                        if (field != null)
                        {
                            AddBoField(field, boDataType, boBaseDataType);
                        }
                    }

                    break;
                                              
                // An AttrValue type pulls in AttrValueType so that it appears in DataTypes; its
                // own members are not walked. Business objects, folders and simple types get no
                // members at all.
                case BoDataTypeType.AttrValue:
                    GetBoDataType(typeof(AttrValueType));
                    break;
            }

            if (boDataType.Type == BoDataTypeType.Container)
            {
                boDataType.Name = CollectName(boDataType);
                boDataType.LocalName = CollectLocalName(boDataType);
            }

            if (pType.IsDefined(typeof(DescriptionAttribute), false))
            {
                DescriptionAttribute desInfo = (DescriptionAttribute)pType.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];
                boDataType.Description = desInfo.Description;
            }

            if (pType.IsDefined(typeof(ObsoleteAttribute), false))
            {
                boDataType.IsObsolete = true;
                ObsoleteAttribute obsolete = (ObsoleteAttribute)pType.GetCustomAttributes(typeof(ObsoleteAttribute), false)[0];
                boDataType.ObsoleteMessage = obsolete.Message;
            }

            if (pType.IsDefined(typeof(DebuggerDisplayAttribute), false))
            {
                DebuggerDisplayAttribute di = (DebuggerDisplayAttribute)pType.GetCustomAttributes(typeof(DebuggerDisplayAttribute), false)[0];
                boDataType.DebuggerDisplay = di.Value;
            }

            // Runs only for newly created entries; reused ones returned early above.
            Verify(boAnalysisResult.DataTypes, boDataType);
            return boDataType;
        }

        private void Verify(List<BoDataType> DataTypes, BoDataType dataType)
        {
            // The short names AttrValue and AttrValueType are reserved for the core types.
            if ("AttrValue".Equals(dataType.LocalName) && !"RaltaDor.IceNet.Core.Model.AttrValue".Equals(dataType.Name))
            {
                throw new Exception("Type name [" + dataType.LocalName + "] is not allowed for type [" + dataType.Name + "]");
            }

            if ("AttrValueType".Equals(dataType.LocalName) && !"RaltaDor.IceNet.Core.Model.AttrValueType".Equals(dataType.Name))
            {
                throw new Exception("Type name [" + dataType.LocalName + "] is not allowed for type [" + dataType.Name + "]");
            }

            // Two types with the same short name but different full names, such as Shop.Item and
            // Stock.Item, throw. The new entry, already in the list, matches itself by Name and
            // passes.
            foreach (BoDataType includedType in DataTypes)
            {
                if (dataType.LocalName.Equals(includedType.LocalName) && (!dataType.Name.Equals(includedType.Name)))
                {
                    throw new Exception("Given types [" + dataType.Name + "] and [" + includedType.Name + "] are defined with the same name and crash on wsdl");
                }
            }
        }

        private BoField CreateBoField(FieldInfo pField, bool isEnum)
        {
            BoField boField = new BoField();
            // Enum members get no Type, and their values are not recorded here.
            if (!isEnum)
            {
                BoDataType type = GetBoDataType(pField.FieldType);
                boField.Type = type.Name;
            }
            boField.Name = pField.Name;

            if (pField.IsDefined(typeof(DescriptionAttribute), false))
            {
                DescriptionAttribute desInfo = (DescriptionAttribute)pField.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];
                boField.Description = desInfo.Description;
            }

            if (pField.IsDefined(typeof(ObsoleteAttribute), false))
            {
                boField.IsObsolete = true;
                ObsoleteAttribute obsolete = (ObsoleteAttribute)pField.GetCustomAttributes(typeof(ObsoleteAttribute), false)[0];
                boField.ObsoleteMessage = obsolete.Message;
            }
            return boField;
        }

        private BoField CreateBoField(PropertyInfo pProp)
        {

            // we want only automatic and public properties
            if (pProp.CanRead && pProp.CanWrite)
            {
                // Properties reach this point only when both accessors exist; otherwise null is
                // returned and the caller skips them.
                Type classType = pProp.PropertyType;

                BoField boField = new BoField();

                BoDataType type = GetBoDataType(classType);
                boField.Type = type.Name;
                boField.Name = pProp.Name;

                if (pProp.IsDefined(typeof(DescriptionAttribute), false))
                {
                    DescriptionAttribute desInfo = (DescriptionAttribute)pProp.GetCustomAttributes(typeof(DescriptionAttribute), false)[0];
                    boField.Description = desInfo.Description;
                }

                if (pProp.IsDefined(typeof(ObsoleteAttribute), false))
                {
                    boField.IsObsolete = true;
                    ObsoleteAttribute obsolete = (ObsoleteAttribute)pProp.GetCustomAttributes(typeof(ObsoleteAttribute), false)[0];
                    boField.ObsoleteMessage = obsolete.Message;
                }
                return boField;
            }
            return null;
        }

        private Type ExtractRef(Type pType)
        {
            if (pType.IsByRef)
            {
                pType = pType.GetElementType();
            }

            return pType;
        }

        /// <summary>
        /// Builds the full name stored as BoDataType.Name, recursing through the element entries of
        /// containers. For example, int[] gives System.Int32[], Dictionary&lt;string, int&gt; gives
        /// System.Collections.Generic.Dictionary&lt;System.String, System.Int32&gt;, and
        /// List&lt;int[]&gt; gives System.Collections.Generic.List&lt;System.Int32[]&gt;.
        /// </summary>
        private String CollectName(BoDataType boDataType)
        {
            if (boDataType.Type == BoDataTypeType.Container)
            {
                // Element or key type name. It is empty when the sub type has not been named yet.
                string genericType = boDataType.GenericTypes[0];
                if (string.IsNullOrEmpty(genericType))
                {
                    throw new ApplicationException("Couldn't find parsed name of generic type of '" + boDataType.AssemblyName + "'.");
                }
                var genericSubType = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, genericType);
                if (genericSubType == null)
                {
                    throw new ApplicationException("Couldn't find parsed type class for '" + genericType + "'.");
                }

                switch (boDataType.ContainerType)
                {
                    case BoContainerType.Array:
                        return CollectName(genericSubType) + "[]";
                    case BoContainerType.Dictionary:
                        // Dictionaries read the value type name from the second entry.
                        string genericSuffix = boDataType.GenericTypes[1];
                        var genericValue = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, genericSuffix);
                        return "System.Collections.Generic.Dictionary<" + CollectName(genericSubType) + ", " + CollectName(genericValue) + ">";
                    case BoContainerType.List:
                        return "System.Collections.Generic.List<" + CollectName(genericSubType) + ">";
                }
            }
            // Non-containers use the reflection full name, with + already replaced by a dot.
            return boDataType.AssemblyName;
        }

        /// <summary>
        /// Same shape with short names, for example Dictionary&lt;string, int&gt; gives
        /// Dictionary&lt;String, Int32&gt; and int[] gives Int32[].
        /// </summary>
        private String CollectLocalName(BoDataType boDataType)
        {
            if (boDataType.Type == BoDataTypeType.Container)
            {
                string genericType = boDataType.GenericTypes[0];
                var genericSubType = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, genericType);

                switch (boDataType.ContainerType)
                {
                    case BoContainerType.Array:
                        return CollectLocalName(genericSubType) + "[]";
                    case BoContainerType.Dictionary:
                        string genericSuffix = boDataType.GenericTypes[1];
                        var genericValue = BoAnalysisResult.FindBoDataType(boAnalysisResult.DataTypes, genericSuffix);
                        return "Dictionary<" + CollectLocalName(genericSubType) + ", " + CollectLocalName(genericValue) + ">";
                    case BoContainerType.List:
                        return "List<" + CollectLocalName(genericSubType) + ">";
                }
            }
            return boDataType.AssemblyLocalName; // lokales name verwenden
        }

        /// <summary>
        /// Any type with exactly two generic arguments counts as a dictionary, including
        /// KeyValuePair&lt;K, V&gt; and Tuple&lt;A, B&gt;.
        /// </summary>
        private bool NeedDictionary(Type pType)
        {
            if (pType.GetGenericArguments().Length == 2)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Identity only: types implementing IFolder are not matched here, though they may still
        /// match the business object check.
        /// </summary>
        private bool IsBussinesFolder(Type type)
        {
            foreach (var folderType in m_aCoreFolderType)
            {
                if (type == folderType)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches IObject and any type assignable to it.
        /// </summary>
        private bool IsBussinesObject(Type type)
        {
            foreach (var objectType in m_aCoreObjectType)
            {
                if (objectType.IsAssignableFrom(type))
                {
                    return true;
                }
            }
            return false;
        }

        private bool IsAttrValue(Type type)
        {
            foreach (var attrValueType in m_aCoreAttrValue)
            {
                if (attrValueType.IsAssignableFrom(type))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only meaningful for types already classified as Container. Any type that is not an array
        /// and does not have two generic arguments falls through to List.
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
        /// Checks run in a fixed order and the first match wins. For example, int is primitive and
        /// therefore simple, DateTime, decimal and Nullable&lt;int&gt; are System value types and
        /// simple, and string is simple. List&lt;Order&gt; is a container, HashSet&lt;Order&gt; is
        /// a System class and simple, a user struct is Struct and a user class is Class.
        /// </summary>
        private BoDataTypeType GetBoDataTypeType(Type pType)
        {
            if (pType.FullName == "System.Object")
            {
                throw new ApplicationException("Invalid parameter type [Name=System.Object].");
            }

            if (IsBussinesFolder(pType))
            {
                return BoDataTypeType.BusinessFolder;
            }

            if (IsBussinesObject(pType))
            {
                return BoDataTypeType.BusinessObject;
            }

            if (IsAttrValue(pType))
            {
                return BoDataTypeType.AttrValue;
            }

            // Interfaces are abstract too, so an interface type throws unless it matched a marker
            // type above.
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

            if (!pType.IsClass && !pType.IsGenericType && pType.IsPrimitive)
            {
                return BoDataTypeType.SimpleType;
            }

            // Remaining value types in System namespaces, such as Guid or DateTime, are simple;
            // all others become structs.
            if (!pType.IsClass && pType.IsAnsiClass)
            {
                if (pType.FullName.StartsWith("System."))
                {
                    return BoDataTypeType.SimpleType;
                }

                return BoDataTypeType.Struct;
            }

            if (pType.IsClass)
            {
                // Generic classes whose name starts with List count as lists in any namespace,
                // since reflection names them List`1 and so on.
                if (pType.IsGenericType && pType.Name.StartsWith("List"))
                {
                    return BoDataTypeType.Container;
                }

                // Other framework classes, string included, and generic collections not named List
                // are treated as simple.
                if (pType.FullName.StartsWith("System."))
                {
                    return BoDataTypeType.SimpleType;
                }

                return BoDataTypeType.Class;
            }

            return BoDataTypeType.SimpleType;
        }
    }
}
