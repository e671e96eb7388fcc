/*
 * Per-test counterpart of NUnitRdbSetUpFixtureBase: it gives RestoreableDBTestBase the same
 * built-in license path and the given business object assemblies, and registers the license before
 * each test's base setup.
 */
using System.Runtime.CompilerServices;

using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Test;

namespace RaltaDor.IceNet.Test.Restoreable;

public abstract class NUnitRdbTestBase : RestoreableDBTestBase
{
    private string m_licenseFilePath = "builtinlicense://RaltaDor.IceNet.Test.license.xml,RaltaDor.IceNet.Test";

    public NUnitRdbTestBase(params string[] aBOAssemblyNames)
    {
        base.LicenseFilePath = m_licenseFilePath;
        // Assemblies passed by a derived constructor, such as VaultTest's, are added to the base
        // list.
        base.BOAssemblyNames.AddRange(aBOAssemblyNames);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [SetUp]
    protected override void SetUpBase()
    {
        TestLicense.Register(m_licenseFilePath);
        base.SetUpBase();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [TearDown]
    protected override void TearDownBase()
    {
        base.TearDownBase();
    }
}
