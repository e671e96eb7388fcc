/*
 * Checks three cases where a type derived from Core.Annotation and the extended flag may not be
 * combined. A type that has Core.Annotation as a supertype cannot be made extended. An extended
 * type cannot take such a type as a supertype. Setting the flag fails once the repository is in
 * runtime mode. Each test builds TestPackage in one transaction, runs the rejected call in a
 * second, then destroys the package in a third.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture, Category("Database")]
	public class AnnotationXpmTest: DatabaseTestBase
	{
		public AnnotationXpmTest()
		{
		}

		[Test]
		public void SetXpm_Design_Test()
		{
			// These are declared outside the delegates so that the setup transaction can assign
			// them and the later transactions can reuse them.
			var package = null as IPackage;
			var annotationType = null as IObjType;
			
			// Setup commits in its own transaction, so the type already has its annotation
			// supertype before the rejected call runs.
			Repository.ExecuteTransaction(delegate()
			{
				package = Repository.CreatePackage( "TestPackage", "Test package", "", "0.0.0.0" );
				annotationType = Repository.CreateObjType( "TestAnnotationType", "Annotation Type", "", false, package );
				annotationType.AddSupertype( Repository.GetObjTypeByName( "Core.Annotation" ) );
			} );
			
			Repository.ExecuteTransaction( delegate()
			{
				// Assert.Throws catches the ModelException, so the enclosing transaction delegate
				// itself returns normally.
				var ex = Assert.Throws<ModelException>( delegate()
				{
					Repository.SetExtended( annotationType, true );
				} );
				Assert.AreEqual( 3308, (ex as IceNetException).ErrorCode );
			} );
			
			Repository.ExecuteTransaction( delegate()
			{
				package.Destroy();
			} );
		}

		[Test]
		public void SetXpmSupertype_Test()
		{
			var package = null as IPackage;
			var xpmType = null as IObjType;
			var annotationType = null as IObjType;
			
			Repository.ExecuteTransaction(delegate()
			{
				package = Repository.CreatePackage( "TestPackage", "Test package", "", "0.0.0.0" );
				// The extended type is created and flagged before the annotation type exists, so
				// only the AddSupertype call below can trigger the rejection.
				xpmType = Repository.CreateObjType( "TestXpmType", "Test XPM Type", "", false, package );
				Repository.SetExtended( xpmType, true );
				annotationType = Repository.CreateObjType( "TestAnnotationType", "Annotation Type", "", false, package );
				annotationType.AddSupertype( Repository.GetObjTypeByName( "Core.Annotation" ) );
			} );
			
			Repository.ExecuteTransaction( delegate()
			{
				var ex = Assert.Throws<ModelException>( delegate()
				{
					// This is the reverse of the first test: here the extended type gains the
					// annotation type as a supertype.
					xpmType.AddSupertype( annotationType );
				} );
				Assert.AreEqual( 3309, (ex as IceNetException).ErrorCode );
			} );
			
			Repository.ExecuteTransaction( delegate()
			{
				package.Destroy();
			} );
		}

		/// <summary>
		/// Set the annotation object type to an extended object type during runtime is not allowed.
		/// </summary>
		[Test]
		public void SetXpm_Runtime_Test()
		{
			// prepare test type
			var package = null as IPackage;
			var annotationType = null as IObjType;
			Repository.ExecuteTransaction(delegate()
			{
				package = Repository.CreatePackage( "TestPackage", "Test package", "", "0.0.0.0" );
				annotationType = Repository.CreateObjType( "TestAnnotationType", "Annotation Type", "", false, package );
				annotationType.AddSupertype( Repository.GetObjTypeByName( "Core.Annotation" ) );
			} );
			
			// set repository in runtime-mode
			RepositoryModeUtils.SetRepositoryMode( Repository, RepositoryMode.Runtime );
			
			// create a new database connection using runtime mode
			DiscardCurrentRepository();
			
			// test
			var ex = Assert.Throws<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>( delegate()
			{
				// The assertion wraps the whole transaction, so the runtime exception may come
				// from the transaction call as well as from SetExtended.
				Repository.ExecuteTransaction(delegate()
				{
					Repository.SetExtended( annotationType, true );
				} );
			} );
			Assert.AreEqual( 1020, (ex as IceNetException).ErrorCode );
			
			// cleanup: set repository back in design-mode
			RepositoryModeUtils.SetRepositoryMode( Repository, RepositoryMode.Design );
			// The repository is discarded again so that the next connection works in design mode,
			// which the cleanup needs.
			DiscardCurrentRepository();
			Repository.ExecuteTransaction(delegate()
			{
				// The package is looked up again by name instead of reusing the reference obtained
				// before the repository was discarded.
				Repository.GetPackageByName( "TestPackage" ).Destroy();
			} );
		}
	}
}
