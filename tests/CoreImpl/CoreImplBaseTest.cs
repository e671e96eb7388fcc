using System;
using System.IO;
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
        var ex = Assert.Throws<IceNetRuntimeException>(() => DbHelper.CreateDatabaseFactory("NoSuchDbms"));
        Assert.AreEqual(1040, ex.ErrorCode);
        StringAssert.Contains("RaltaDor.IceNet.Database.NoSuchDbms", ex.Message);
    }

    [Test]
    public void KnownServiceWithoutDriverAssemblyIsRefused()
    {
        // "Oracle" is the shorthand of the OracleMD driver, which is not beside this test.
        var ex = Assert.Throws<IceNetRuntimeException>(() => DbHelper.CreateDatabaseFactory("Oracle"));
        Assert.AreEqual(1040, ex.ErrorCode);
        StringAssert.Contains("RaltaDor.IceNet.Database.OracleMD", ex.Message);
    }

    [Test]
    public void LicenceWithoutVerificationKeyIsRefused()
    {
        var ex = Assert.Throws<LicenseException>(() => new qwqhmn().rdhldg("<License><Content/></License>"));
        Assert.AreEqual(1104, ex.ErrorCode);
    }

    [Test]
    public void CsvReaderSplitsQuotedFields()
    {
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
            writer.WriteHeader(1);
            writer.WriteItemInfo("item.txt", content);
            writer.WriteItem("item.txt", content);
            writer.EndWrite();
        }
        var extracted = new MemoryStream();
        new VPacReader(new MemoryStream(packed.ToArray())).Extract("item.txt", extracted);
        CollectionAssert.AreEqual(content, extracted.ToArray());
    }

    [Test]
    public void PasswordHashAcceptsOnlyItsPassword()
    {
        SecurityUtils.SetPasswordHash("s3cret", out string hash, out string salt);
        Assert.IsTrue(SecurityUtils.VerifyPassword("s3cret", hash, salt));
        Assert.IsFalse(SecurityUtils.VerifyPassword("S3cret", hash, salt));
    }
}
