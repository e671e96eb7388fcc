/*
 * One-time NUnit setup base for restoreable-database fixtures. It sets a built-in test license
 * path and the business object assemblies on the base class, then registers that license before
 * the base one-time setup runs.
 */
using System.Runtime.CompilerServices;

using NUnit.Framework;

using RaltaDor.IceNet.Sdk.Test;

namespace RaltaDor.IceNet.Test.Restoreable;

public abstract class NUnitRdbSetUpFixtureBase : RestoreableDBSetUpFixtureBase
{
    private string m_licenseFilePath = "builtinlicense://RaltaDor.IceNet.Test.license.xml,RaltaDor.IceNet.Test";

    public NUnitRdbSetUpFixtureBase(params string[] aBOAssemblyNames)
    {
        base.LicenseFilePath = m_licenseFilePath;
        base.BOAssemblyNames.AddRange(aBOAssemblyNames);
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [OneTimeSetUp]
    protected override void OneTimeSetUpBase()
    {
        // Registration comes before the base call so the license is in place when the base setup
        // starts.
        TestLicense.Register(m_licenseFilePath);
        base.OneTimeSetUpBase();
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    [OneTimeTearDown]
    protected override void OneTimeTearDownBase()
    {
        base.OneTimeTearDownBase();
    }
}
