/*
 * Checks that object-typed fields in find and expand queries come back as IObject instances that
 * line up with the objects reached through relationships. Before each test, SetUp loads a CAD
 * model and its data into Repository. Each test then builds a query specification in one of three
 * ways: field by field in code, from an XML string, or as a generated query class. It runs the
 * query through Repository and inspects the rows. Several checks use AreSame, so they rely on a
 * query result and relationship navigation handing back the very same object instance.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	[TestFixture, Category("Database")]
	public class ObjectQueryTest : DatabaseTestBase
	{		
		public ObjectQueryTest() : base("RaltaDor.IceNet.Domain")
		{
		}

		[ SetUp ] protected void SetUp()
		{
			// The model is imported before the data in one transaction, and both are read as
			// embedded resources of this test assembly.
			Repository.ExecuteTransaction(
				delegate()
				{
					ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel");
					ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata");
				});
		}

		/// <summary>
		/// Row items follow the order of spec.Fields, so items[0] is the revision, items[1] its
		/// master and items[2] the LockedBy object, which is fetched but never printed or checked.
		/// </summary>
		[ Test ] public void FindObjectTest()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "RevisionsAsObjects";
			spec.ObjTypeName = "Test.CAD.AssemblyRevision";
			spec.Range = FindRange.Global;
			spec.CheckAuthorization = false;

			// Revision
			spec.Fields.Add(new FindField());
			spec.Fields[0].Name = "Revision";
			spec.Fields[0].ItemType = FindItemType.Object;
			spec.Fields[0].FieldType = FindFieldType.Object;

			// Master
			spec.Fields.Add(new FindField());
			spec.Fields[1].Name = "Master";
			// Master has no column of its own on the revision; it is reached by following
			// Test.CAD.AssemblyRevisions in reverse from the revision, which yields the object at
			// the From end of that relationship.
			spec.Fields[1].AddSteps = new List<FindAddStep>();
			spec.Fields[1].AddSteps.Add(new FindAddStep());
			spec.Fields[1].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			spec.Fields[1].AddSteps[0].RelDirection = RelDirection.Reverse;
			spec.Fields[1].ItemType = FindItemType.Object;
			spec.Fields[1].FieldType = FindFieldType.Object;

			// LockedBy
			spec.Fields.Add(new FindField());
			spec.Fields[2].Name = "LockedBy";
			spec.Fields[2].ItemType = FindItemType.Object;
			spec.Fields[2].FieldType = FindFieldType.Object;

			// No parameter values are filled in here, because a global find has no anchor object.
			IQueryParameters parameters = spec.GetParameters();
			DbTable table = (DbTable) Repository.ExecuteQuery(spec, parameters);
			foreach (DbTableRow row in table.Rows)
			{
				object[] items = row.Items;
				OutputText.WriteLine
					(
						((IObject) items[0]).ObjType.Name + "|" +
						((IObject) items[0]).Name + "|" +
						((IObject) items[0]).ChangedBy + "|" +
						((IObject) items[0]).ChangedOn + "|" +
						((IObject) items[0]).Folder.Name + "|" +
						((IObject) items[1]).ObjType.Name + "|" +
						((IObject) items[1]).Name + "|" +
						((IObject) items[1]).ChangedBy + "|" +
						((IObject) items[1]).ChangedOn + "|" +
						((IObject) items[1]).Folder.Name
					);
				// The first assertion only proves both paths lead to the same object id.
				Assert.AreEqual(((IObject) items[1]).Id, ((IObject) items[0]).GetSingleRelationship("Test.CAD.AssemblyRevisions", RelDirection.Reverse).GetObject(Direction.From).Id);
				// The second assertion requires the query row and GetSingleRelationship to return
				// one shared instance, not two copies of the same object.
				Assert.AreSame((IObject) items[1], ((IObject) items[0]).GetSingleRelationship("Test.CAD.AssemblyRevisions", RelDirection.Reverse).GetObject(Direction.From));
			}
		}

		[ Test ] public void FindObjectGeneratedTest()
		{
			// Make sure query is regenerated
			DropPrecompiledSql<RevisionsAsObjectsQuery>();

			// Query definition
			RevisionsAsObjectsQuery query = new RevisionsAsObjectsQuery(Repository);
			foreach (RevisionsAsObjectsQueryResult result in query.Execute(-1))
			{
				OutputText.WriteLine
				(
					result.Master.ObjType.DisplayName + "|" +
					result.Master.Name + "|" +
					result.Master.ChangedBy + "|" +
					result.Master.ChangedOn + "|" +
					result.Master.Folder.Name + "|" +
					result.Revision.ObjType.DisplayName + "|" +
					result.Revision.Name + "|" +
					result.Revision.ChangedBy + "|" +
					result.Revision.ChangedOn + "|" +
					result.Revision.Folder.Name
				);
				// Same identity check as FindObjectTest, but through the typed Master and Revision
				// properties of the generated result class.
				Assert.AreSame(result.Master, result.Revision.GetSingleRelationship("Test.CAD.AssemblyRevisions", RelDirection.Reverse).GetObject(Direction.From));
			}
		}

		[ Test ] public void ExpandObjectGeneratedTest()
		{
			// Make sure query is regenerated
			DropPrecompiledSql<ComponentsAsObjectsQuery>();

			// Get anchor object
			string objId = Array.Find(ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.Global, null, -1), delegate(IObject type) { return type.Name == "A1"; }).Id;

			// The anchor must be an object named A1 in the imported data, or Array.Find returns
			// null and reading Id throws. Only the string id outlives the buffer reset, so the
			// objects compared below are all loaded after it.
			Repository.ResetBuffer();

			// Query definition
			ComponentsAsObjectsQuery query = new ComponentsAsObjectsQuery(Repository);
			// A component master may have no revision, in which case ComponentRevision is null.
			// The output then shows "-/-" for those columns and the identity assertion is skipped.
			foreach (ComponentsAsObjectsQueryResult result in query.Execute(objId, -1))
			{
				OutputText.WriteLine
				(
					result.ComponentMaster.ObjType.DisplayName + "|" +
					result.ComponentMaster.Name + "|" +
					result.ComponentMaster.ChangedBy + "|" +
					result.ComponentMaster.ChangedOn + "|" +
					result.ComponentMaster.Folder.Name + "|" +
					(result.ComponentRevision != null ? result.ComponentRevision.ObjType.DisplayName : "-/-") + "|" +
					(result.ComponentRevision != null ? result.ComponentRevision.Name : "-/-") + "|" +
					(result.ComponentRevision != null ? result.ComponentRevision.ChangedBy : "-/-") + "|" +
					(result.ComponentRevision != null ? result.ComponentRevision.ChangedOn.ToString() : "-/-") + "|" +
					(result.ComponentRevision != null ? result.ComponentRevision.Folder.Name : "-/-")
				);
				if (result.ComponentRevision != null)
					Assert.AreSame(result.ComponentMaster, result.ComponentRevision.GetSingleRelationship("Test.CAD.AssemblyRevisions", RelDirection.Reverse).GetObject(Direction.From));
			}
		}

		[ Test ] public void ExpandNullObjectTest()
		{
			// Get anchor object
			string objId = Array.Find(ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.Global, null, -1), delegate(IObject type) { return type.Name == "A1"; }).Id;

			// ImpossibleObject adds a second forward AssemblyStructure step from each component.
			// The asserts below expect that step to find nothing, so the column holds null while
			// the row itself is still returned.
			ExpandQuerySpecification query = DatabaseUtils.GetExpandQuerySpecification
			(
				@"<ExpandQuery Name='ComponentsAsObjects'>
			        <Step RelTypeName='Test.CAD.AssemblyStructure' RelDirection='Forward' >
				        <Field Name='ComponentMasterId'    ItemType='Object' FieldType='Id' />
				        <Field Name='ComponentMaster'      ItemType='Object' FieldType='Object' />
				        <Field Name='ImpossibleObject'	   ItemType='Object' FieldType='Object' AddStepRelTypeName='Test.CAD.AssemblyStructure' AddStepRelDirection='Forward' />
				        <Field Name='ComponentMasterType'  ItemType='Object' FieldType='TypeName' />
				        <Field Name='ComponentMasterName'  ItemType='Object' FieldType='Name' />
			        </Step>
		        </ExpandQuery>"
			);

			// Define parameters
			ExpandQueryParameters parameters = (ExpandQueryParameters) query.GetParameters();
			parameters.AnchorObjectId = objId;

			// AnchorObjectId must be set before execution, since the expand starts from A1.
			DbTable result = (DbTable) Repository.ExecuteQuery(query, parameters);
			DatabaseUtils.PrintResultSet(Console.Out, result);

			// If the expand returns no rows, this loop asserts nothing and the test passes.
			foreach (DbTableRow row in result.Rows)
			{
				// Columns follow the XML field order: id string, master object, the null object,
				// type name and name.
				Assert.IsInstanceOf<string>(row[0]);
				Assert.IsNotEmpty((string) row[0]);
				Assert.IsNotNull(row[1]);
				Assert.IsNull(row[2]);
				Assert.IsInstanceOf<string>(row[3]);
				Assert.IsNotEmpty((string) row[3]);
				Assert.IsInstanceOf<string>(row[4]);
				Assert.IsNotEmpty((string) row[4]);
			}
		}

		[ Test ] public void FindSortedByObjectTest()
		{
			FindQuerySpecification spec = IceNetSdk.CreateFindQuerySpecification();
			spec.Name = "RevisionsSortedByObject";
			spec.ObjTypeName = "Test.CAD.AssemblyRevision";
			spec.Range = FindRange.Global;
			spec.CheckAuthorization = false;
			spec.Fields.Add(new FindField());
			spec.Fields[0].Name = "Revision";
			spec.Fields[0].ItemType = FindItemType.Object;
			spec.Fields[0].FieldType = FindFieldType.Object;
			// Only the fact that sorting on an object field runs and returns rows is checked; the
			// resulting order is not inspected.
			spec.Fields[0].SortPriority = 0;

			DbTable table = (DbTable) Repository.ExecuteQuery(spec, spec.GetParameters());

			Assert.Greater(table.Rows.Count, 0);
		}

		[ Test ] public void ExpandSortedByObjectTest()
		{
			string objId = Array.Find(ModelUtils.GetObjectsOfType(Repository, Repository.RootObjType, true, FindRange.Global, null, -1), delegate(IObject type) { return type.Name == "A1"; }).Id;

			// This is the expand counterpart of FindSortedByObjectTest: it sorts on the
			// ComponentMaster object field and checks only the row count.
			ExpandQuerySpecification query = DatabaseUtils.GetExpandQuerySpecification
			(
				@"<ExpandQuery Name='ComponentsSortedByObject'>
			        <Step RelTypeName='Test.CAD.AssemblyStructure' RelDirection='Forward' >
				        <Field Name='ComponentMaster' ItemType='Object' FieldType='Object' SortPriority='0' />
			        </Step>
		        </ExpandQuery>"
			);
			ExpandQueryParameters parameters = (ExpandQueryParameters) query.GetParameters();
			parameters.AnchorObjectId = objId;

			DbTable result = (DbTable) Repository.ExecuteQuery(query, parameters);

			// A1's structure holds M2 and M3.
			Assert.AreEqual(2, result.Rows.Count);
		}
	}
}
