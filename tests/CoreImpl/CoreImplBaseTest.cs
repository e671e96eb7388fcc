/*
 * Tests core implementation helpers that need no repository: database factory lookup by service
 * name, licence refusal, CSV reading, the VPac archive writer and reader, password hashing, XML
 * data reading, export failure and plugin loading. Most tests build their input in memory. The
 * plugin test writes emitted assemblies and a deps file under a temporary directory and points
 * ICE_PLUGINS_ROOT at it, and it removes both in a finally block.
 */
using System;
using System.IO;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.Loader;
using NUnit.Framework;
using RaltaDor.IceNet;
using RaltaDor.IceNet.Base.Basics;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;

[TestFixture]
public class CoreImplBaseTest
{
    [Test]
    public void DatabaseFactoryOfUnknownServiceIsRefused()
    {
        // An unknown service name is refused with error code 1040. The message names the driver
        // assembly formed from that service name.
        var ex = Assert.Throws<IceNetRuntimeException>(() => DbHelper.CreateDatabaseFactory("NoSuchDbms"));
        Assert.AreEqual(1040, ex.ErrorCode);
        StringAssert.Contains("RaltaDor.IceNet.Database.NoSuchDbms", ex.Message);
    }

    [Test]
    public void KnownServiceWithoutDriverAssemblyIsRefused()
    {
        // "Oracle" is the shorthand of the OracleMD driver, which is not beside this test.
        var ex = Assert.Throws<IceNetRuntimeException>(() => DbHelper.CreateDatabaseFactory("Oracle"));
        // The shorthand is resolved to its full driver name before loading, so the message names
        // the driver rather than the shorthand.
        Assert.AreEqual(1040, ex.ErrorCode);
        StringAssert.Contains("RaltaDor.IceNet.Database.OracleMD", ex.Message);
    }

    [Test]
    public void LicenceWithoutVerificationKeyIsRefused()
    {
        // The licence document holds only an empty Content element, and it must be refused with
        // error code 1104.
        var ex = Assert.Throws<LicenseException>(() => new qwqhmn().rdhldg("<License><Content/></License>"));
        Assert.AreEqual(1104, ex.ErrorCode);
    }

    [Test]
    public void CsvReaderSplitsQuotedFields()
    {
        // Single quotes act as the quote character, so the comma inside them stays in the field:
        // the line a,'b,c' gives the two fields a and b,c.
        var rows = new CsvReader(new StringReader("a,'b,c'\n")).ReadRows();
        Assert.IsTrue(rows.MoveNext());
        CollectionAssert.AreEqual(new[] { "a", "b,c" }, rows.Current);
    }

    [Test]
    public void VPacItemReadsBackAsWritten()
    {
        byte[] content = System.Text.Encoding.UTF8.GetBytes("vault item content");
        var packed = new MemoryStream();
        using (var writer = new VPacWriter(packed))
        {
            // The writer is called in this order: header, the item's info, the item's bytes, and
            // EndWrite before it is disposed.
            writer.WriteHeader(1);
            writer.WriteItemInfo("item.txt", content);
            writer.WriteItem("item.txt", content);
            writer.EndWrite();
        }
        var extracted = new MemoryStream();
        // The reader works on a fresh stream built from the packed bytes, so nothing depends on
        // the writer's stream position.
        new VPacReader(new MemoryStream(packed.ToArray())).Extract("item.txt", extracted);
        CollectionAssert.AreEqual(content, extracted.ToArray());
    }

    [Test]
    public void PasswordHashAcceptsOnlyItsPassword()
    {
        SecurityUtils.SetPasswordHash("s3cret", out string hash, out string salt);
        Assert.IsTrue(SecurityUtils.VerifyPassword("s3cret", hash, salt));
        // The same password with different case must fail, so the hash comparison is case
        // sensitive on the password.
        Assert.IsFalse(SecurityUtils.VerifyPassword("S3cret", hash, salt));
    }

    [Test]
    public void PasswordHashIsNotOneSha256AndOldHashesStillVerify()
    {
        byte[] aPassword = System.Text.Encoding.UTF8.GetBytes("s3cret");
        SecurityUtils.SetPasswordHash("s3cret", out string hash, out string salt);
        // The last 32 hex digits of the salt string, which is 16 bytes, are taken as the raw salt.
        byte[] aSalt = Convert.FromHexString(salt.Substring(salt.Length - 32));
        // A single SHA-256 over the salt followed by the password, written in hex, must differ
        // from the stored hash. VerifyPassword must still accept that single-pass form when it is
        // given the plain hex salt.
        string oneSha256 = Convert.ToHexString(SecurityUtils.Sha256Compute(Util.AppendToArray(aSalt, aPassword)));
        Assert.AreNotEqual(oneSha256, hash);
        Assert.IsTrue(SecurityUtils.VerifyPassword("s3cret", oneSha256, Convert.ToHexString(aSalt)));
    }

    [Test]
    public void VPacEmbeddedAfterOtherBytesReadsBackAsWritten()
    {
        byte[] content = System.Text.Encoding.UTF8.GetBytes("vault item content");
        var packed = new MemoryStream();
        // Seven unrelated bytes come before the archive, and the reader later starts at position
        // 7, so offsets inside the archive have to be relative to where it begins.
        packed.Write(new byte[] { 1, 2, 3, 4, 5, 6, 7 }, 0, 7);
        using (var writer = new VPacWriter(packed))
        {
            writer.WriteHeader(1);
            writer.WriteItemInfo("item.txt", content);
            writer.WriteItem("item.txt", content);
            writer.EndWrite();
        }
        var input = new MemoryStream(packed.ToArray());
        input.Position = 7;
        var extracted = new MemoryStream();
        new VPacReader(input).Extract("item.txt", extracted);
        CollectionAssert.AreEqual(content, extracted.ToArray());
    }

    [Test]
    public void PermissionAfterVaultContentVersionIsRead()
    {
        // The Permission element follows a ContentVersion in the same object. Reading the content
        // version must not consume that following sibling.
        string xml = "<Data><Object Id='1' Name='A' Type='T' FolderId='F'>"
            + "<ContentVersion Version='1' FileName='a.txt' FileUuid='u1' VaultName='V'/>"
            + "<Permission Party='Everyone' Score='3'/></Object></Data>";
        var xmlReader = System.Xml.XmlReader.Create(new StringReader(xml));
        xmlReader.MoveToContent();
        var items = new XmlDataReader(xmlReader).GetEnumerator();
        Assert.IsTrue(items.MoveNext());
        var obj = (RaltaDor.IceNet.Core.Xml.ObjectInfo)items.Current;
        Assert.AreEqual(1, obj.FileContent.Count);
        Assert.IsNotNull(obj.Permissions, "the permission after the content version was skipped");
        Assert.AreEqual("Everyone", obj.Permissions[0].PartyName);
    }

    [Test]
    public void PluginDependencyIsResolvedThroughItsDepsFile()
    {
        // A plugin whose dependency is a platform asset (runtimes/unix/lib/...), found only through the plugin's .deps.json.
        string root = Path.Combine(Path.GetTempPath(), "icetest-plugins-" + Guid.NewGuid().ToString("N"));
        string dir = Path.Combine(root, "IceTestPlugin");
        // The dependency exists only under runtimes/unix/lib/net10.0, where probing next to the
        // plugin would not find it. The deps file maps it there with rid unix.
        string depDir = Path.Combine(dir, "runtimes", "unix", "lib", "net10.0");
        Directory.CreateDirectory(depDir);
        // The dependency is emitted first so that the plugin's type can use its type as base
        // class.
        Type depType = EmitType("IceTestPluginDep", Path.Combine(depDir, "IceTestPluginDep.dll"), typeof(object));
        EmitType("IceTestPlugin", Path.Combine(dir, "IceTestPlugin.dll"), depType);
        File.WriteAllText(Path.Combine(dir, "IceTestPlugin.deps.json"), @"{ ""runtimeTarget"": { ""name"": "".NETCoreApp,Version=v10.0"" },
  ""targets"": { "".NETCoreApp,Version=v10.0"": {
    ""IceTestPlugin/1.0.0"": { ""dependencies"": { ""IceTestPluginDep"": ""1.0.0"" }, ""runtime"": { ""IceTestPlugin.dll"": {} } },
    ""IceTestPluginDep/1.0.0"": { ""runtimeTargets"": { ""runtimes/unix/lib/net10.0/IceTestPluginDep.dll"": { ""rid"": ""unix"", ""assetType"": ""runtime"" } } } } },
  ""libraries"": { ""IceTestPlugin/1.0.0"": { ""type"": ""project"", ""serviceable"": false, ""sha512"": """" },
    ""IceTestPluginDep/1.0.0"": { ""type"": ""package"", ""serviceable"": false, ""sha512"": """" } } }");
        Environment.SetEnvironmentVariable("ICE_PLUGINS_ROOT", root);
        try
        {
            // GetType with true throws if the type is missing. A base type named
            // IceTestPluginDep.T shows that the dependency was resolved.
            Type plugin = ReflectionHelper.LoadAssembly("IceTestPlugin").GetType("IceTestPlugin.T", true);
            Assert.AreEqual("IceTestPluginDep.T", plugin.BaseType.FullName);
        }
        finally
        {
            // The variable is reset and the directory deleted even when the load fails, so other
            // tests are not left pointing at a removed plugin root.
            Environment.SetEnvironmentVariable("ICE_PLUGINS_ROOT", null);
            Directory.Delete(root, true);
        }
    }

    [Test]
    public void ExportWhoseFolderCannotBeReadFails()
    {
        var exporter = new RaltaDor.IceNet.CoreImpl.Base.Xml.DataExporter(null);
        // The proxy folder answers only its Id, and every other member throws. Export is expected
        // to let that exception out instead of finishing the document.
        exporter.Folders.Add(DispatchProxy.Create<RaltaDor.IceNet.Core.Model.IFolder, UnreadableFolder>());
        using (var writer = System.Xml.XmlWriter.Create(new StringWriter()))
            Assert.Throws<InvalidOperationException>(() => exporter.Export(writer), "the export ended as if it had succeeded");
    }

    public class UnreadableFolder : DispatchProxy
    {
        /// <summary>
        /// get_Id is the getter of the Id property. Returning F1 lets the exporter identify the
        /// folder before its next read throws.
        /// </summary>
        protected override object Invoke(MethodInfo targetMethod, object[] args)
        {
            if (targetMethod.Name == "get_Id")
                return "F1";
            throw new InvalidOperationException("The folder could not be read.");
        }
    }

    /// <summary>
    /// Builds a one-type assembly whose type has a public default constructor and saves it to path.
    /// The assembly is then loaded into a new collectible AssemblyLoadContext, so the returned Type
    /// can serve as base type for the next emitted assembly.
    /// </summary>
    private static Type EmitType(string name, string path, Type baseType)
    {
        var assembly = new PersistedAssemblyBuilder(new AssemblyName(name), typeof(object).Assembly);
        TypeBuilder type = assembly.DefineDynamicModule(name).DefineType(name + ".T", TypeAttributes.Public, baseType);
        type.DefineDefaultConstructor(MethodAttributes.Public);
        type.CreateType();
        assembly.Save(path);
        return new AssemblyLoadContext(null, true).LoadFromAssemblyPath(path).GetType(name + ".T");
    }
}
