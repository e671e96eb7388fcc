/*
 * Checks in an NUnit test that every type in each RaltaDor.IceNet assembly reachable from the
 * running assembly has a full name beginning with that assembly's simple name plus a dot. A
 * generic depth-first collector, using a dictionary as a visited set, first gathers the reachable
 * assemblies; each is then loaded and its types checked, with a few listed exceptions skipped.
 */
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace RaltaDor.IceNet.ServerLibraries.Test
{
    [TestFixture]
    public class NamespaceTest
    {
        [SetUp]
        protected void SetUp()
        {
        }

        [TearDown]
        protected void TearDown()
        {
        }

        [Test]
        [Description("")]
        public void TestNamespacePrefixMatchesAssembly()
        {
            // The start assembly is seeded into the result, so its own types are checked too; only
            // references with the RaltaDor.IceNet. prefix are followed.
            var ftAll = CollectRecursively(Assembly.GetExecutingAssembly().GetName().FullName,
                (startItem, dAddItem) =>
                {
                    foreach (var o in Assembly.Load(startItem).GetReferencedAssemblies())
                    {
                        if (o.FullName.StartsWith("RaltaDor.IceNet."))
                        {
                            dAddItem(o.FullName);
                        }
                    }
                });
            foreach (var o in ftAll)
            {
                Console.WriteLine(o);
                // The simple name drops the version, culture and key parts of the full name,
                // leaving for example RaltaDor.IceNet.Ldap.
                var fName = new AssemblyName(o).Name;
                if (fName == "RaltaDor.IceNet.Domain.Web") fName = "RaltaDor.IceNet.Domain"; //WORKAROUND
                foreach (var t in Assembly.Load(o).GetTypes())
                {
                    if (t.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0) continue;//WORKAROUND
                    if (t.IsNested && t.DeclaringType.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0) continue;//WORKAROUND
                    if (t.FullName.StartsWith("x")) continue;//WORKAROUND
                    // This test depends only on the assembly, so every type of an assembly whose
                    // name contains OracleOci64 is skipped.
                    if (fName.Contains("OracleOci64")) continue;//WORKAROUND
                    Console.WriteLine(t.FullName);
                    // The trailing dot stops sibling names from matching:
                    // RaltaDor.IceNet.LdapTools.X fails for RaltaDor.IceNet.Ldap.
                    Assert.IsTrue(t.FullName.StartsWith(fName + "."), "Wrong name: " + t.FullName + " does not start with " + fName);
                }

            }
        }

        internal ICollection<T> CollectRecursively<T>(T startItem, CollectItems<T> dCollectItems)
        {
            var dic = new Dictionary<T, Object>()
            {
                { startItem, null }
            };
            CollectRecursively(startItem, dCollectItems, dic);
            return dic.Keys;
        }

        internal void CollectRecursively<T>(T startItem, CollectItems<T> dCollectItems, Dictionary<T, Object> stAllItems)
        {
            dCollectItems(startItem, (T item) =>
            {
                // Checking before adding stops the recursion on reference cycles and on assemblies
                // reached by several paths, so each one is visited once.
                if (!stAllItems.ContainsKey(item))
                {
                    stAllItems.Add(item, null);
                    CollectRecursively(item, dCollectItems, stAllItems);
                }
            });

        }

        internal delegate void CollectItems<T>(T startItem, AddItem<T> dAddItem);
        internal delegate void AddItem<T>(T item);

        /// <summary>
        /// Finds assemblies by listing RaltaDor.IceNet.*.dll files beside the executing assembly
        /// rather than by following references, and applies the same check without the Domain.Web
        /// and OracleOci64 exceptions.
        /// </summary>
        public void TestNamespacePrefixMatchesAssembly_NotWorking()
        {
            var sDllDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            Console.WriteLine(sDllDir);
            foreach (string sDLL in Directory.GetFiles(sDllDir, "*.dll"))
            {
                var sName = Path.GetFileName(sDLL);
                if (sName.StartsWith("RaltaDor.IceNet."))
                {
                    // Strips the extension for Assembly.Load: RaltaDor.IceNet.Ldap.dll becomes
                    // RaltaDor.IceNet.Ldap.
                    sName = sName.Substring(0, sName.Length - ".dll".Length);
                    Console.WriteLine(sName);
                    foreach (var t in Assembly.Load(sName).GetTypes())
                    {
                        if (t.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0) continue;//WORKAROUND
                        if (t.IsNested && t.DeclaringType.GetCustomAttributes(typeof(CompilerGeneratedAttribute), false).Length > 0) continue;//WORKAROUND
                        if (t.FullName.StartsWith("x")) continue;//WORKAROUND
                        Console.WriteLine(t.FullName);
                        Assert.IsTrue(t.FullName.StartsWith(new AssemblyName(sName).Name + "."), "Wrong name: " + t.FullName + "does not start with " + new AssemblyName(sName).Name + ".");
                    }
                }
            }
        }
    }
}
