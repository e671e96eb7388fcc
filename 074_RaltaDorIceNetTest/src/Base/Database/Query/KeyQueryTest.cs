/*
 * An NUnit fixture that, before each test, imports a model and booking data in a transaction and
 * adds two keys to every customer. The tests then build find and expand queries that select or
 * filter on object keys, in several cases the key of the customer reached by following
 * CustomerBookings in reverse from a booking. Queries are defined either in code or from XML text,
 * and each result set is printed. No test makes an assertion, so a test fails only if a call
 * throws.
 */
using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	/// <summary>
	/// Tests queries on object keys.
	/// </summary>
	[TestFixture]
	[Category("Database")]
	public class KeyQueryTest : DatabaseTestBase
	{
		public KeyQueryTest()
			: base(new String[] { "RaltaDor.IceNet.Domain" })
		{
		}

		[SetUp]
		protected void SetUp()
		{
			// Runs LoadTestdata inside a repository transaction before every test.
			Repository.ExecuteTransaction(new Transactional(LoadTestdata));
		}

		[Test]
		public void FindTest()
		{
			// Searches the root object type across the folder tree and selects each object's Key
			// next to its Id, Name and type name.
			FindQuerySpecification pSpec = IceNetSdk.CreateFindQuerySpecification();
			pSpec.Name = "AllObjectsWithKeys";
			pSpec.ObjTypeName = this.Repository.RootObjType.Name;
			pSpec.Range = FindRange.FolderTree;

			// Fields[Count - 1] always addresses the field just added, so the blocks below can be
			// reordered without changing indexes.
			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Id";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Id;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Name";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Name;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Type";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.TypeName;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Key";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Key;

			ICompiledQuery pQuery = Repository.CompileQuery(pSpec);

			// No constraint values are needed because the specification declares no parameters.
			// The parameters here come from the compiled query, while Find2Test takes them from
			// the specification.
			DbTable rs = (DbTable)Repository.ExecuteQuery(pQuery, pQuery.GetParameters());

			DatabaseUtils.PrintResultSet(Console.Out, rs);
		}

		[Test]
		public void Find2Test()
		{
			FindQuerySpecification pSpec = IceNetSdk.CreateFindQuerySpecification();
			pSpec.Name = "FindBookingsWithCustomersKeys";
			pSpec.ObjTypeName = "RaltaDor.ICR.Booking";
			pSpec.Range = FindRange.FolderTree;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Id";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Id;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Name";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Name;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Type";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.TypeName;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "CustomerKey";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Key;
			// The added step follows CustomerBookings in reverse from each booking. The selected
			// Key is therefore that of the booking's customer, not of the booking itself.
			pSpec.Fields[pSpec.Fields.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pSpec.Fields[pSpec.Fields.Count - 1].AddSteps.Add(new FindAddStep());
			pSpec.Fields[pSpec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
			pSpec.Fields[pSpec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;

			ICompiledQuery pQuery = Repository.CompileQuery(pSpec);

			DbTable rs = (DbTable)Repository.ExecuteQuery(pQuery, pSpec.GetParameters());

			DatabaseUtils.PrintResultSet(Console.Out, rs);
		}

		[Test]
		public void FindConstraintTest()
		{
			FindQuerySpecification pSpec = IceNetSdk.CreateFindQuerySpecification();
			pSpec.Name = "FindBookingsOfCustomers";
			pSpec.ObjTypeName = "RaltaDor.ICR.Booking";
			pSpec.Range = FindRange.FolderTree;

			pSpec.Constraints.Add(new FindConstraint());
			pSpec.Constraints[pSpec.Constraints.Count - 1].Name = "Key";
			pSpec.Constraints[pSpec.Constraints.Count - 1].ItemType = FindItemType.Object;
			pSpec.Constraints[pSpec.Constraints.Count - 1].FieldType = FindFieldType.Key;
			// The Like constraint applies to the customer's key, reached through the same reverse
			// step, and gets its pattern from the parameter customerKey.
			pSpec.Constraints[pSpec.Constraints.Count - 1].ConstraintType = FindConstraintType.Like;
			pSpec.Constraints[pSpec.Constraints.Count - 1].Parameter0Name = "customerKey";
			pSpec.Constraints[pSpec.Constraints.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			pSpec.Constraints[pSpec.Constraints.Count - 1].AddSteps.Add(new FindAddStep());
			pSpec.Constraints[pSpec.Constraints.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
			pSpec.Constraints[pSpec.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Id";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Id;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Name";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.Name;

			pSpec.Fields.Add(new FindField());
			pSpec.Fields[pSpec.Fields.Count - 1].Name = "Type";
			pSpec.Fields[pSpec.Fields.Count - 1].ItemType = FindItemType.Object;
			pSpec.Fields[pSpec.Fields.Count - 1].FieldType = FindFieldType.TypeName;

			ICompiledQuery pQuery = Repository.CompileQuery(pSpec);

			FindQueryParameters pParams = (FindQueryParameters)pSpec.GetParameters();
			// The value's name must equal Parameter0Name set above, so that "alice*" is bound as
			// the key pattern.
			pParams.ConstraintValues.Add(new FindConstraintValue("customerKey", "alice*"));

			// all bookings of customers given by a key pattern
			DbTable rs = (DbTable)Repository.ExecuteQuery(pQuery, pParams);
			
			DatabaseUtils.PrintResultSet(Console.Out, rs);
		}

		[Test]
		public void FindWithSetTest()
		{
			// The XML form declares an InSet constraint on the customer's key with a Global range.
			// The uncompiled specification is passed straight to ExecuteQuery.
			FindQuerySpecification pSpec = DatabaseUtils.GetFindQuerySpecification(
				@"<FindQuery Name='AllBookingsOfCustomersByKeys' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
			        <Field Name='Id' ItemType='Object' FieldType='Id' />
			        <Constraint ItemType='Object' FieldType='Key' ConstraintType='InSet' Parameter0Name='customerKeys' AddStepRelTypeName='RaltaDor.ICR.CustomerBookings' AddStepRelDirection='Reverse' />
		        </FindQuery>");

			FindQueryParameters pParams = (FindQueryParameters)pSpec.GetParameters();
			// A booking matches when its customer holds either key. These keys exist only if
			// LoadTestdata gave customers with these names their name as a key.
			pParams.ConstraintValues.Add(new FindConstraintValue("customerKeys", new String[] { "alice.smith", "bob.jones"}));

			DbTable rs = (DbTable)Repository.ExecuteQuery(pSpec, pParams);
			
			DatabaseUtils.PrintResultSet(Console.Out, rs);
		}

		[Test]
		public void ExpandTest()
		{
			// From each anchor vehicle, the query walks BookedVehicle in reverse to its bookings.
			// Per booking it selects the customer's name and key through a reverse
			// CustomerBookings step.
			ExpandQuerySpecification pSpec = DatabaseUtils.GetExpandQuerySpecification(
				@"<ExpandQuery Name='VehicleBookings'>
                    <Step RelTypeName='RaltaDor.ICR.BookedVehicle' RelDirection='Reverse'>
			            <Field Name='Id' ItemType='Object' FieldType='Id' />
			            <Field Name='Customer' ItemType='Object' FieldType='Name' AddStepRelTypeName='RaltaDor.ICR.CustomerBookings' AddStepRelDirection='Reverse' />
			            <Field Name='CustomerKey' ItemType='Object' FieldType='Key' AddStepRelTypeName='RaltaDor.ICR.CustomerBookings' AddStepRelDirection='Reverse' />
                    </Step>
		        </ExpandQuery>");

			// The query is compiled once and reused for every vehicle; only AnchorObjectId changes
			// between runs.
			ICompiledQuery pQuery = Repository.CompileQuery(pSpec);

			// all vehicles
			foreach(IObject pVehicle in ModelUtils.GetObjectsOfType(this.Repository, this.Repository.GetObjTypeByName("RaltaDor.ICR.Vehicle"), false, FindRange.FolderTree, null, 0))
			{
				OutputText.WriteLine();
				OutputText.WriteLine(pVehicle.Name);
				OutputText.WriteLine("=============================");
				OutputText.WriteLine();

				// New parameters are taken from the specification for each vehicle, then anchored
				// on that vehicle's Id.
				ExpandQueryParameters pParams = (ExpandQueryParameters)pSpec.GetParameters();
				pParams.AnchorObjectId = pVehicle.Id;
				
				DbTable rs = (DbTable)Repository.ExecuteQuery(pQuery, pParams);

				DatabaseUtils.PrintResultSet(Console.Out, rs);
			}
		}

		/// <summary>
		/// Set up test data within a transaction
		/// </summary>
		private void LoadTestdata()
		{
			// The model must be imported before the data that uses its types. Both are loaded from
			// the test assembly by resource name.
			this.ImportModel(this.GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");
			this.ImportData(this.GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.ICR.Bookings.icedata");

			// Each customer in the folder with key ICR.Data.Customers gets two keys. A customer
			// named alice.smith, for example, gets "alice.smith" and "Customer." followed by its
			// Id, which the key patterns and sets in the tests rely on.
			foreach(IObject pCustomer in Repository.GetFolderByKey("ICR.Data.Customers").GetObjects())
			{
				pCustomer.AddKey(pCustomer.Name);
				pCustomer.AddKey("Customer." + pCustomer.Id);
			}
		}
	}
}
