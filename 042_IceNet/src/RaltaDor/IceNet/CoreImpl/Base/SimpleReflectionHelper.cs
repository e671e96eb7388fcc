using System;
using System.Reflection;

using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// A Helper class providing operations for Dynamic Linking with Reflection API.
    /// </summary>
    public static class SimpleReflectionHelper
    {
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

            // Only the first comma splits, so a full assembly display name may follow.
            String[] ltSpecParts = classSpecification.Split(",".ToCharArray(), 2);

            if (ltSpecParts.Length != 2)
            {
                throw new ArgumentException(
                    "Class specification [" + classSpecification + "] is invalid. Is the assembly name missing?",
                    "classSpecification");
            }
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
                // This variant uses only Assembly.Load, with no cache and no plugin folder lookup,
                // so plugin assemblies cannot be found here.
                ltAssembly = Assembly.Load(ltAssemblyName);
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
                // Throwing on a missing type turns it into error code 1041 below.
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
                // A type that has no public parameterless constructor or cannot be cast to T is
                // reported as code 1042.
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
    }
}
