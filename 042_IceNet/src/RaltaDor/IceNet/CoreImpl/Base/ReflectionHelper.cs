using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Reflection;
#if NETCOREAPP
using System.Runtime.Loader;
#endif

using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// A Helper class providing operations for Dynamic Linking with Reflection API.
    /// </summary>
    public static class ReflectionHelper
    {

        internal static readonly ILogger sLogger = qwqhmi.semqkr("ic.sk.ut");

        /// <summary>
        /// Loads the class specified and creates an instance of that class.
        /// </summary>
        /// <typeparam name="T">Type of Class to instantiate.</typeparam>
        /// <param name="classSpecification">the class specification (fully qualified names of class and corresponding assembly);
        /// example: "MyCompany.MyOperation, MyCompany.Commons.Runtime"</param>
        /// <returns>The instance of the class.</returns>
        /// <exception cref="IceNetRuntimeException">if the specified class does not exist, 
        /// the corresponding assembly cannot be loaded or the instance could not be created.</exception>
        /// <exception cref="ArgumentException">if <paramref name="classSpecification"/> has invalid syntax.</exception>
        public static T LoadClassAndCreateInstance<T>(string classSpecification)
        {
            Type ltClass = LoadClass(classSpecification);

            try
            {
                // A type with no public parameterless constructor, or one that cannot be cast to
                // T, ends up here and is reported as code 1042.
                return (T)Activator.CreateInstance(ltClass);
            }
            catch (Exception e)
            {
                throw new IceNetRuntimeException(
                    String.Format("Reflection error creating instance of Class [{0}]: {1}", classSpecification, e.Message),
                    e,
                    1042,
                    new string[]{classSpecification});
            }
                
        }


        /// <summary>
        /// Calls the static method specified on the class specified.
        /// </summary>
        /// <typeparam name="T">Return type of the static method to call.</typeparam>
        /// <param name="classSpecification">the class specification (fully qualified names of class and corresponding assembly);
        /// example: "MyCompany.MyOperation, MyCompany.Commons.Runtime"</param>
        /// <param name="methodName">Name of the static method to call.</param>
        /// <returns>The return value of the static method specified.</returns>
        /// <exception cref="ArgumentException">if the specified class or method does not exist.</exception>
        /// <exception cref="IceNetRuntimeException">if the specified class does not exist, 
        /// the corresponding assembly cannot be loaded or the instance could not be created.</exception>
        public static T CallStaticMethod<T>(string classSpecification, string methodName)
        {
            Type ltClass = LoadClass(classSpecification);

            // Only public static methods are found; if several overloads share the name, GetMethod
            // throws AmbiguousMatchException rather than returning null.
            MethodInfo ltMethod = ltClass.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);

            if (ltMethod == null)
            {
                throw new ArgumentException(
                    "Method name [" + methodName + "] is invalid: Static method not found.",
                    "methodName");
            }

            // The method is invoked with no arguments, so it must take no parameters; an exception
            // thrown inside it arrives wrapped in TargetInvocationException.
            return (T)ltMethod.Invoke(null, null);
        }


        /// <summary>
        /// Same lookup as the public overload, but the two arguments are passed to the method in
        /// order.
        /// </summary>
        private static T CallStaticMethod<T, T1, T2>(string classSpecification, string methodName, T1 pArg1, T2 pArg2)
        {
            Type ltClass = LoadClass(classSpecification);

            MethodInfo ltMethod = ltClass.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public);

            if (ltMethod == null)
            {
                throw new ArgumentException(
                    "Method name [" + methodName + "] is invalid: Static method not found.",
                    "methodName");
            }

            return (T)ltMethod.Invoke(null, new object[]{pArg1, pArg2});
        }


        /// <summary>
        /// Loads the class specified.
        /// </summary>
        /// <param name="classSpecification">the class specification (fully qualified names of class and corresponding assembly);
        /// example: "MyCompany.MyOperation, MyCompany.Commons.Runtime"</param>
        /// <returns>The loaded class.</returns>
        /// <exception cref="IceNetRuntimeException">if the specified class does not exist or 
        /// the corresponding assembly cannot be loaded.</exception>
        /// <exception cref="ArgumentException">if <paramref name="classSpecification"/> has invalid syntax.</exception>
        public static Type LoadClass(String classSpecification)
        {
            if (classSpecification == null)
            {
                throw new ArgumentNullException("classSpecification", "Class specification must not be null.");
            }

            // Splitting into at most two parts keeps any further commas in the assembly part, so a
            // full display name with Version, Culture and PublicKeyToken stays intact.
            String[] ltSpecParts = classSpecification.Split(",".ToCharArray(), 2);

            // A specification without a comma yields one part and is rejected here, so a bare
            // class name is never looked up.
            if (ltSpecParts.Length != 2)
            {
                throw new ArgumentException(
                    "Class specification [" + classSpecification + "] is invalid. Is the assembly name missing?",
                    "classSpecification");
            }
            // Both halves are trimmed, so "A.B , C" resolves class "A.B" in assembly "C".
            String ltClassName = ltSpecParts[0].Trim();
            String ltAssemblyName = ltSpecParts[1].Trim();
            if (String.IsNullOrEmpty(ltClassName))
            {
                throw new ArgumentException(
                    "Class specification [" + classSpecification + "] is invalid: Class name is empty.",
                    "classSpecification");
            }
            if (String.IsNullOrEmpty(ltAssemblyName))
            {
                throw new ArgumentException(
                    "Class specification [" + classSpecification + "] is invalid: Assembly name is empty.",
                    "classSpecification");
            }

            // load the assembly
            Assembly ltAssembly;
            try
            {
                // Any failure from LoadAssembly, including its own IceNetRuntimeException, is
                // wrapped again with code 1040 and the full class specification in the message.
                ltAssembly = LoadAssembly(ltAssemblyName);
            }
            catch (Exception e)
            {
                throw new IceNetRuntimeException(
                    String.Format("Reflection error loading Class [{0}]. Cannot load Assembly [{1}]: {2}", classSpecification, ltAssemblyName, e.Message),
                    e,
                    1040,
                    new String[] { ltAssemblyName });
            }

            // load the class
            Type ltClass;
            try
            {
                // Passing true makes GetType throw instead of returning null, so a missing type
                // reaches the catch below as code 1041.
                ltClass = ltAssembly.GetType(ltClassName, true);
            }
            catch (Exception e)
            {
                throw new IceNetRuntimeException(
                    String.Format("Reflection error loading Class [{0}]. Cannot load CLR Type [{1}]: {2}", classSpecification, ltClassName, e.Message),
                    e,
                    1041,
                    new String[] { ltClassName });
            }

            return ltClass;
        }

        /// <summary>
        /// Gets the types exported by an Assembly, returns the types that could be loaded from assembly if an error occurs.
        /// </summary>
        /// <param name="pAssembly">The Assembly to inspect.</param>
        /// <returns>Array of types exported by that assembly.</returns>
        /// <exception cref="IceNetRuntimeException">If an error occurs when retrieving types from assembly.</exception>
        public static Type[] GetTypesExportedByAssembly(Assembly pAssembly)
        {
            if (pAssembly == null)
            {
                throw new ArgumentNullException("pAssembly", "Assembly must not be null.");
            }
            Type[] ltAvailableTypes = null;
            try
            {
                // GetTypes fails as a whole when any type cannot be loaded; only that failure is
                // logged in detail, other exceptions pass through unchanged.
                ltAvailableTypes = pAssembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                String ltErrorMessage = "Error retrieving types from assembly [Name=" + pAssembly.FullName + "]: " + e.Message + " See application log for details.";
                sLogger.Error(ltErrorMessage, e);

                if (e.LoaderExceptions != null)
                {
                    // Each loader exception is logged on its own line because the outer message
                    // does not include them.
                    for (int i = 0; i < e.LoaderExceptions.Length; i++)
                    {
                        sLogger.Error("== LoaderException [" + i.ToString() + "]: " + (e.LoaderExceptions[i] != null ? e.LoaderExceptions[i].Message : "(null)"));
                    }
                }

                // The method only returns normally when GetTypes succeeded, so the partial list in
                // e.Types is never returned.
                ExceptionHelper.ThrowRuntimeError1001(e, ltErrorMessage);
            }

            return ltAvailableTypes;
        }


        /// <summary>
        /// The cache is keyed by the exact requested name, so names that differ only in case or in
        /// extra display-name parts are cached as separate entries.
        /// </summary>
        private static readonly ConcurrentDictionary<String, Assembly> sAssemblyCache = new ConcurrentDictionary<String, Assembly>();


        /// <summary>
        /// Loads an Assembly given its name.
        /// 
        /// First attempt is by calling Assembly.Load(). <see cref="AssemblyLoadContext"/> also takes care of the deps.json file, 
        /// so an assembly from a plugin folder referencing other assemblies can be loaded without them being in the main application folder.
        /// 
        /// If Assembly.Load() fails, it attempts to find the assembly in the plugins folder
        /// (ICE_ROOT/plugins/{assemblyName} or ICE_PLUGINS_ROOT/{assemblyName})
        /// and load it using <see cref="PluginLoadContext"/> that enables loading dependencies within the plugin's folder (resolved by .deps.json).
        /// 
        /// </summary>
        /// <param name="assemblyName">Name of the Assembly to load.</param>
        /// <returns>The Assembly loaded.</returns>
        /// <exception cref="IceNetRuntimeException">If an error occurs loading the Assembly.</exception>
        public static Assembly LoadAssembly(string assemblyName)
        {
            ExceptionHelper.CheckStringParameter("assemblyName", assemblyName, true);

            // A cache hit skips both load attempts, so a plugin folder added or changed after the
            // first load is not seen for that name.
            if (sAssemblyCache.TryGetValue(assemblyName, out var vAssembly))
                return vAssembly;


            // Attempt 1: Assembly.Load using application base directory
            try
            {
                sLogger.DebugFormat("Loading assembly [Name={0}] with Assembly.Load...", assemblyName);
                vAssembly = Assembly.Load(assemblyName);
            }
            catch (FileNotFoundException)
            {
                sLogger.DebugFormat("Assembly [Name={0}] not found by Assembly.Load, continue with loading as plugin.", assemblyName);
            }
            catch (Exception e)
            {
                sLogger.ErrorFormat(e, "Loading assembly [Name={0}] with Assembly.Load failed: {1}", assemblyName, e.Message);
                throw new IceNetRuntimeException(
                    String.Format("Error loading assembly [Name={0}] with Assembly.Load: {1}", assemblyName, e.Message),
                    e,
                    1040,
                    new String[] { assemblyName });
            }

            if (vAssembly != null)
            {
                // Two threads can both miss the cache and both load; the later write wins, which
                // is harmless for the default context.
                sAssemblyCache[assemblyName] = vAssembly;
                return vAssembly;
            }


            var pluginDir = ResolveAssemblyLookupDirectory(assemblyName);
            if (!String.IsNullOrEmpty(pluginDir))
            {
                // Attempt 2: Load from ICE_ROOT/plugins/{assemblyName}/ using PluginLoadContext (deps.json support).
                try
                {
                    // The resolver path names the plugin assembly inside the plugin directory; the
                    // resolver reads the .deps.json file beside it.
                    var pluginPath = Path.Combine(pluginDir, assemblyName + ".dll");
                    // Each plugin load creates a new load context, so types from it are distinct
                    // from types of the same name loaded elsewhere.
#if NETCOREAPP
                    var pluginLoadContext = new PluginLoadContext(pluginPath);
                    vAssembly = pluginLoadContext.LoadFromAssemblyName(new AssemblyName(assemblyName));
#else
                    vAssembly = Assembly.LoadFrom(Path.Combine(pluginDir, assemblyName + ".dll"));
#endif
                }
                catch (Exception e)
                {
                    throw new IceNetRuntimeException(
                        String.Format("Error loading assembly [Name={0}] with PluginLoadContext: {1}", assemblyName, e.Message),
                        e,
                        1040,
                        new String[] { assemblyName });
                }

            }

            if (vAssembly != null)
            {
                sAssemblyCache[assemblyName] = vAssembly;
                return vAssembly;
            }

            // No other attempts!


            // Failure
            throw new IceNetRuntimeException(
                String.Format("Error loading assembly [Name={0}]: assembly not found.", assemblyName),
                null,
                1040,
                new [] { assemblyName });
        }

        /// <summary>
        /// Finds the plugin directory containing the library (at "ICE_ROOT/plugins/{assemblyName}/" or "ICE_PLUGINS_ROOT/{assemblyName}/"),
        /// so a custom assembly/library located in the environment/configured plugin folder can be referenced using relative path to ICE_ROOT/plugins wherever possible.
        /// </summary>
        private static String? ResolveAssemblyLookupDirectory(String assemblyName)
        {
            // The application folder plugins directory is checked before ICE_PLUGINS_ROOT, so it
            // wins when both contain the assembly.
            var iceRoot = ConfigPathUtils.GetApplicationBasePath();
            var dir = Path.Combine(iceRoot, "plugins", assemblyName);
            if (Directory.Exists(dir))
                return dir;


            // An unset or empty ICE_PLUGINS_ROOT skips the second location.
            var pluginsRoot = Environment.GetEnvironmentVariable("ICE_PLUGINS_ROOT");
            if (!String.IsNullOrEmpty(pluginsRoot))
            {
                var altDir = Path.Combine(pluginsRoot, assemblyName);
                if (Directory.Exists(altDir))
                    return altDir;
            }

            return null;
        }


        /// <summary>
        /// Each closed type T has its own static cache, so the version is read once per T from the
        /// file that holds T's assembly.
        /// </summary>
        public static class Version<T>
        {

            /// <summary>
            /// Gets the build version number of the assembly followed by its build date. 
            ///     build number = The number of days since 1/1/2000. 
            /// </summary>
            public static string DISPLAY_BUILD_VERSION_DATE
            {
                get
                {
                    Version version = new Version(BUILD_VERSION);
                    // The build field counts days from 1 January 2000; for example build 9000
                    // gives 21 August 2024.
                    System.DateTime dt = new DateTime(2000, 1, 1).AddDays(version.Build);
                    // Build 0 is shown as a development version and no date is computed for
                    // display.
                    return (BUILD_VERSION + " (" + (version.Build == 0 ? "Development Version" : dt.ToShortDateString()) + ")");
                }
            }

            /// <summary>
            /// Gets the version name of the assembly: "{major}.{minor}" followed by build number and build date. 
            ///     build number = The number of days since 1/1/2000. 
            /// </summary>
            public static string VERSION_NAME_STRING
            {
                get
                {
                    Version version = new Version(BUILD_VERSION);
                    System.DateTime dt = new DateTime(2000, 1, 1).AddDays(version.Build);
                    // ToString(2) gives "major.minor"; the revision is appended only when it is
                    // not zero, such as "3.1 Build 9000.5 (date)".
                    return (
                        version.ToString(2) +
                        (version.Build == 0 ? " (Development Version)" : " Build " + version.Build.ToString() + (version.Revision == 0 ? "" : ("." + version.Revision.ToString()))
                                                                         + " (" + dt.ToShortDateString() + ")"));
                }
            }

            /// <summary>
            /// Gets the build version number of the assembly in "{major}.{minor}.{build}.{revision}" format. 
            ///     build number = The number of days since 1/1/2000. 
            /// </summary>
            public static string BUILD_VERSION
            {
                get
                {
                    // Double-checked locking means GetDllVersion runs at most once per T unless it
                    // throws.
                    if (dBuildVersion == null)
                    {
                        lock (dBuildVersionLock)
                        {
                            if (dBuildVersion == null)
                            {
                                var lNewBuildVersion = GetDllVersion();
                                // The barrier keeps the finished string from becoming visible to a
                                // thread that reads without the lock before it is fully assigned.
                                System.Threading.Thread.MemoryBarrier();
                                dBuildVersion = lNewBuildVersion;
                            }
                        }
                    }
                    return dBuildVersion;
                }
            }

            private static string GetDllVersion()
            {
                // Location is empty for assemblies loaded from memory or single-file bundles, and
                // then GetVersionInfo cannot read a version.
                FileVersionInfo loFileInfo = FileVersionInfo.GetVersionInfo(typeof(T).Assembly.Location);
                return loFileInfo.FileVersion;
            }

            private static string dBuildVersion = null;
            private static object dBuildVersionLock = new Object();
        }


#if NETCOREAPP
        /// <summary>
        /// Assembly load context for loading plugin assemblies with their dependencies.
        /// Uses .deps.json to resolve managed dependency assemblies and native libraries.
        /// </summary>
        private class PluginLoadContext : AssemblyLoadContext
        {
            private AssemblyDependencyResolver _resolver;

            public PluginLoadContext(string pluginPath)
            {
                _resolver = new AssemblyDependencyResolver(pluginPath);
            }

            /// <summary>
            /// Returning null lets the default context resolve the assembly, so shared framework
            /// and host assemblies are not loaded twice.
            /// </summary>
            protected override Assembly Load(AssemblyName assemblyName)
            {
                // Resolve managed dependency of a plugin assembly:
                var assemblyPath = _resolver.ResolveAssemblyToPath(assemblyName);
                if (assemblyPath != null)
                {
                    return LoadFromAssemblyPath(assemblyPath);
                }

                return null;
            }

            protected override IntPtr LoadUnmanagedDll(string unmanagedDllName)
            {
                // Resolve native dependency of a plugin assembly:
                var libraryPath = _resolver.ResolveUnmanagedDllToPath(unmanagedDllName);
                if (libraryPath != null)
                {
                    return LoadUnmanagedDllFromPath(libraryPath);
                }

                // IntPtr.Zero hands native library lookup back to the default probing.
                return IntPtr.Zero;
            }
        }
#endif
    }
}
