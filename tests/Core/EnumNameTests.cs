using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Tests
{
    public class EnumNameTests
    {
        /// <summary>The first commit's declarations of the core enums that callers spelled otherwise.</summary>
        static readonly Dictionary<Type, string[]> FirstCommitNames = new Dictionary<Type, string[]>
        {
            { typeof(AuthorizationQueryOptions), new[] { "None", "IgnoreSystemAll", "IgnoreMemberships", "Raw" } },
            { typeof(AuthorizedItemType), new[] { "Object", "Folder", "Package", "Party", "Profile", "Policy" } },
            { typeof(FileContentFilter), new[] { "None", "Vault", "ChangedBefore", "ChangedAfter", "NotReferenced", "Referenced", "UuidStartsWith", "UuidGreaterThan", "HashEquals", "HashStartsWith" } },
            { typeof(AnnotationTargetType), new[] { "Package", "AttrType", "ObjType", "RelType", "ObjAttrDef", "RelAttrDef" } },
            { typeof(DatabaseFamily), new[] { "SqlServer", "Oracle", "Postgres" } },
            { typeof(DatabaseImplErrorCode), new[] { "Unexpected", "PartyMembershipCycle" } },
            { typeof(PartyType), new[] { "User", "Group", "Role" } },
            { typeof(RepositoryMode), new[] { "Design", "Runtime" } },
            { typeof(SortOrder), new[] { "Ascending", "Descending" } },
            { typeof(VaultProtocolErrorCode), new[] { "VaultProtocolOthers", "VaultProtocolUuidNotFound", "VaultProtocolUuidAlreadyExists" } },
            { typeof(VaultType), new[] { "DatabaseVault", "FileVault", "CryptoVault" } },
        };

        [Test]
        public void EnumValuesPrintTheirOneName()
        {
            foreach (KeyValuePair<Type, string[]> declared in FirstCommitNames)
            {
                foreach (string name in declared.Value)
                {
                    Assert.AreEqual(name, Enum.Parse(declared.Key, name).ToString(), declared.Key.Name);
                }
            }
            // No enum of the core assembly may have aliases: every public member prints its own
            // name.
            foreach (Type type in typeof(IceNetException).Assembly.GetTypes().Where(t => t.IsEnum))
            {
                FieldInfo[] fields = type.GetFields(BindingFlags.Public | BindingFlags.Static);
                foreach (FieldInfo field in fields)
                {
                    Assert.AreEqual(field.Name, field.GetValue(null).ToString(), type.FullName);
                }
                if (!type.IsDefined(typeof(FlagsAttribute), false)) continue;
                // a combination of two flags that no member names prints both flags' names
                long[] values = fields.Select(f => Convert.ToInt64(f.GetRawConstantValue())).ToArray();
                for (int a = 0; a < fields.Length; a++)
                {
                    for (int b = 0; b < fields.Length; b++)
                    {
                        long va = values[a], vb = values[b];
                        // Only pairs of distinct single-bit members with a < b are checked, and
                        // only when their OR has no name of its own. For values 1 and 4 the
                        // expected text is "<name of 1>, <name of 4>", smaller value first.
                        if (va == 0 || vb <= va || (va & (va - 1)) != 0 || (vb & (vb - 1)) != 0 || values.Contains(va | vb)) continue;
                        Assert.AreEqual(fields[a].Name + ", " + fields[b].Name, Enum.ToObject(type, va | vb).ToString(), type.FullName);
                    }
                }
            }
        }
    }
}
