/*
 * Runs the shared annotation tests from AnnotationTestBase against an in-process repository. Each
 * SetUp builds a fresh repository from the SDK's in-process factory, and transactional and
 * read-only work are run as plain delegate calls on the calling thread.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Test.Base.Annotation;
using System;

namespace RaltaDor.IceNet.Test.Base.InProc
{
	[TestFixture]
	public class InProcAnnotationTest : AnnotationTestBase
	{
		private IRepository m_pRepository;

		public override IRepository TestRepository => m_pRepository;

		protected override void ExecuteTransaction(Transactional dTransaction)
		{
			// In Proc => directly execute
			dTransaction();
		}

		protected override void ExecuteReadonly(Action dAction)
		{
			dAction();
		}

		[SetUp]
		protected void SetUp()
		{
			var factory = IceNetSdk.GetInProcRepositoryFactory();
			// The test implementation factory has to be registered before CreateRepository, since
			// the repository is built from the factory's ImplFactories list at that moment.
			factory.ImplFactories.Add(new CTestAnnotationWithAttributesImplFactory());
			m_pRepository = factory.CreateRepository();
		}

		[TearDown]
		protected void TearDown()
		{
			m_pRepository = null;
		}
	}
}
