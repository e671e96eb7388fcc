/*
 * Checks that a SQL Server query which never finishes surfaces as a DatabaseException. Before each
 * test, the fixture imports a CAD model and CAD data from embedded resources. The test skips the
 * usual specification compiler and uses a hand-built specification whose compiled form supplies
 * raw SQL, no parameters and no result columns.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	[TestFixture, Category("Database")]
	public class CustomQueryTest : DatabaseTestBase
	{
		public CustomQueryTest() : base(new [] {"RaltaDor.IceNet.Domain"})
		{
		}

		[SetUp]
		protected void SetUp()
		{
			Repository.ExecuteTransaction((Transactional) ((ImportTestData)));
		}

		[Test, Explicit("This test causes a database request timeout.")]
		public void TimeoutTest()
		{
			// On other database families the test returns early and passes without checking
			// anything.
			if (Repository.Database.DatabaseFamily != DatabaseFamily.SqlServer)
			{
				OutputText.WriteLine("Only for SQL Server, skipping test.");
				return;
			}
				
			var query = new TimeoutQuerySpecification();
			// Only the exception type is asserted, and the message is not checked.
			Assert.Throws<DatabaseException>(()=> Repository.ExecuteQuery(query, query.GetParameters()));
		}

		void ImportTestData()
		{
			ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel");
			ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata");
		}

		internal class TimeoutQuerySpecification : IQuerySpecificationImpl
		{
			public IQueryParameters GetParameters()
			{
				return new TimeoutParameters();
			}

			public ICompiledQuery Compile(IDatabaseRepository rep)
			{
				// This check repeats the test's family guard, because the SQL below only works on
				// SQL Server.
				if (rep.Database.DatabaseFamily != DatabaseFamily.SqlServer)
				{
					throw new ApplicationException("Only for SQL Server.");
				}

				return new TimeoutCompiledQuery();
			}


			public class TimeoutParameters : IQueryParameters
			{
			}

			public class TimeoutCompiledQuery : CCompiledQueryImplBase
			{
				public override IQueryParameters GetParameters()
				{
					return new TimeoutParameters();
				}

				protected override string Sql
				{
					get
					{
						// The loop keeps running as long as sysobjects has a row, so the command
						// keeps running until it is stopped by the timeout.
						return "DECLARE @i int WHILE EXISTS (SELECT 1 from sysobjects) BEGIN SELECT @i = 1 END";
					}
				}

				protected override ICollection<Parameter> GetDatabaseParameters(IQueryParameters parameters)
				{
					// The statement takes no parameters and returns no columns, so both
					// collections are empty.
					return new Parameter[0];
				}

				protected override DbTableColumn[] GetDbTableSchema()
				{
					return new DbTableColumn[0];
				}
			}
		}
	}
}
