/*
 * Seeds the database before each test, then builds and runs find queries that select or filter
 * objects by the party holding a qualification on them. The SetUp transaction creates two
 * qualifications and a user, imports a CAD model and its data, and assigns both qualifications on
 * every imported CAD revision. Each test builds a FindQuerySpecification, either in code or from
 * XML through DatabaseUtils.GetFindQuerySpecification, fills any constraint values in its
 * FindQueryParameters, runs it through Repository.ExecuteQuery and prints the returned DbTable to
 * the console. No test asserts anything, so a test fails only if building, executing or printing a
 * query throws.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Domain;
using System.Reflection;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	/// <summary>
	/// Unit Tests for Qualified Party find operations
	/// </summary>
	[NUnit.Framework.TestFixture()]
	[NUnit.Framework.Category("Database")]
	public class QualifiedPartyQueryTest : DatabaseTestBase
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public QualifiedPartyQueryTest() :
			base(new string[] { "RaltaDor.IceNet.Domain" })
		{
		}

		/// <summary>
		/// Executes the test scenario setup steps
		/// </summary>
		[NUnit.Framework.SetUp()]
		protected void SetUp()
		{
			// execute user defined code inside a transaction 
			Repository.ExecuteTransaction(new Transactional(
				delegate
				{
					// create qualifier
					Repository.CreateQualification("CAD.PartOwner", "Part Owner", "");
					// Both qualifications are created first because the loop below assigns them to
					// each revision by name.
					Repository.CreateQualification("PEP.Owner", "Owner", "");

					// create user
					Repository.CreateUser("U1", "", "", "");

					// import icemodel
					ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel");

					// import icedata document
					foreach (IObject revision in ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata").GetObjects("Test.CAD.CADRevision", true, 0))
					{
						// Every CAD revision gets two qualified parties, one per qualification:
						// "Administrators" for CAD.PartOwner and U1 for PEP.Owner. Queries that
						// name both qualifications can therefore match more than one party on the
						// same object.
						Repository.AssignQualification(revision, "Administrators", "CAD.PartOwner");
						Repository.AssignQualification(revision, "U1", "PEP.Owner");
					}
				}));
		}

		/// <summary>
		/// Executes the PartyField tests
		/// </summary>
		[NUnit.Framework.Test()]
		public void PartyFieldTest()
		{
			// create query
			FindQuerySpecification findQuerySpecification = IceNetSdk.CreateFindQuerySpecification();
			// The query starts from the repository's root object type with a global range, so it
			// is not limited to the CAD revisions that carry the assignments.
			findQuerySpecification.Name = "AllObjectsWithQualifiedParties";
			findQuerySpecification.ObjTypeName = Repository.RootObjType.Name;
			findQuerySpecification.Range = FindRange.Global;

			// add select fields
			findQuerySpecification.Fields.Add(new FindField());
			// Each field is appended and then set up through Fields[Count - 1], the entry just
			// added. Field order matters, because the second query later reaches the last two
			// fields by position.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Id";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.Id;

			findQuerySpecification.Fields.Add(new FindField());
			// Id, Name and Type are plain object columns; only the last two fields involve
			// qualified parties.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Name";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.Name;

			findQuerySpecification.Fields.Add(new FindField());
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Type";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.TypeName;


			// query QualifiedParty
			findQuerySpecification.Fields.Add(new FindField());
			// This column returns the effective qualified party id of each row's object, limited
			// to the CAD.PartOwner qualification.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "QualifiedParty";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.EffectiveObjectQualifiedPartyId;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Qualifications = new string[] { "CAD.PartOwner" };

			// query QualifiedParty with AddSteps
			findQuerySpecification.Fields.Add(new FindField());
			// This is the same party column, but it is reached through an add step, so the value
			// comes from the object related through Test.CAD.AssemblyRevisions rather than from
			// the row's own object.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "AddStepQualifiedParty";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].AddSteps = new List<FindAddStep>();

			// The AddSteps list was created on the line above, so index 0 is this single step.
			// Further steps would be appended after it.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].AddSteps.Add(new FindAddStep());
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].AddSteps[0].RelTypeName = "Test.CAD.AssemblyRevisions";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;

			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.EffectiveObjectQualifiedPartyId;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Qualifications = new string[] { "CAD.PartOwner" };


			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, findQuerySpecification.GetParameters());

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);

			// query again with qualifications hit by multiple ObjectQualifiedParties
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 2].Qualifications = new string[] { "PEP.Owner", "CAD.PartOwner" };
			// Count - 2 and Count - 1 are the two party fields because they were added last;
			// adding a field after them would shift these positions. The same specification object
			// is changed in place and run again, so both qualifications now apply to both columns.
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Qualifications = new string[] { "PEP.Owner", "CAD.PartOwner" };

			// execute query
			table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, findQuerySpecification.GetParameters());

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// Executes the PartyConstraint tests
		/// </summary>
		[NUnit.Framework.Test()]
		public void PartyConstraintTest()
		{
			// create query
			FindQuerySpecification findQuerySpecification = IceNetSdk.CreateFindQuerySpecification();
			// Same three columns as PartyFieldTest, but here the qualified party appears only as a
			// constraint, not as a selected column.
			findQuerySpecification.Name = "AllObjectsWithQualifiedParties";
			findQuerySpecification.ObjTypeName = Repository.RootObjType.Name;
			findQuerySpecification.Range = FindRange.Global;

			// add select fields
			findQuerySpecification.Fields.Add(new FindField());
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Id";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.Id;

			findQuerySpecification.Fields.Add(new FindField());
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Name";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.Name;

			findQuerySpecification.Fields.Add(new FindField());
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].Name = "Type";
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Fields[findQuerySpecification.Fields.Count - 1].FieldType = FindFieldType.TypeName;

			// query QualifiedParty
			findQuerySpecification.Constraints.Add(new FindConstraint());
			// The constraint keeps only objects whose effective party for either qualification
			// equals the value bound to the parameter named in Parameter0Name. That value is
			// supplied through the parameters object, not the specification.
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].Name = "QualifiedPartyId";
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].ItemType = FindItemType.Object;
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].FieldType = FindFieldType.EffectiveObjectQualifiedPartyId;
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].Qualifications = new string[] { "PEP.Owner", "CAD.PartOwner" };
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].ConstraintType = FindConstraintType.Equal;
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].Parameter0Name = "UserId";


			// The parameters are taken after the constraint is defined. The value is then added
			// under "UserId", the same name given as Parameter0Name above.
			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();
			parameters.ConstraintValues.Add(new FindConstraintValue("UserId", Repository.GetUserByName("Administrator").Id));

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);

			// query at least one match
			findQuerySpecification.Constraints[findQuerySpecification.Constraints.Count - 1].ConstraintType = FindConstraintType.InSet;

			// With InSet the single value is replaced, not added to: the old entry is cleared and
			// an array of two ids is bound to "UserId". An object matches if its party equals at
			// least one id in the array, here the Administrator user's id and "9999".
			parameters.ConstraintValues.Clear();
			parameters.ConstraintValues.Add(new FindConstraintValue("UserId", new string[] { Repository.GetUserByName("Administrator").Id, "9999" }));

			// execute query
			table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}
		
		/// <summary>
		/// Executes the PartySubqueryConstraint tests
		/// </summary>
		[NUnit.Framework.Test()]
		public void PartySubqueryConstraintTest()
		{
			// The outer query selects CAD revisions, including subtypes since IsExactType is
			// false. It also returns a Master name through the reverse AssemblyRevisions step. Its
			// In constraint keeps only revisions whose id appears in the QualifiedObjects
			// subquery. That subquery returns the ids of objects whose effective party for
			// PEP.Owner or CAD.PartOwner equals UserId. The Qualifications attribute lists both
			// qualifications separated by a space.
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='AllObjectsWithQualifiedParties' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />
			        <Field Name='Master'	ItemType='Object' FieldType='Name' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' />

                    <Constraint ConstraintType='In' ItemType='Object' FieldType='Id'>
                        <FindQuery Name='QualifiedObjects' ObjTypeName='Core.Object' IsExactType='false' Range='Global'>
			                <Field Name='ObjectId'  ItemType='Object' FieldType='Id' />
                            <Constraint Parameter0Name='UserId' ConstraintType='Equal' ItemType='Object' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='PEP.Owner CAD.PartOwner' />
		                </FindQuery>
                    </Constraint>
		        </FindQuery>");

			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();
			// Subquery parameters are held separately under the subquery's name. UserId must be
			// set here, because the constraint that uses it sits inside QualifiedObjects, not in
			// the outer query.
			FindQueryParameters subqueryParameters = (FindQueryParameters)parameters.SubqueryParameters["QualifiedObjects"];
			subqueryParameters.ConstraintValues.Add(new FindConstraintValue("UserId", Repository.GetUserByName("Administrator").Id));

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// Executes the PartySubqueryConstraint tests with IceNetDomain
		/// </summary>
		[NUnit.Framework.Test()]
		public void PartySubqueryConstraintBobTest()
		{
			// execute query
			AllObjectsWithQualifiedPartiesQuery query = new AllObjectsWithQualifiedPartiesQuery(Repository);
			// The same scenario runs through the typed query class, with the Administrator user's
			// id and 9999 as arguments. Its results come back as objects with Id, Name and Master
			// fields instead of a DbTable.
			AllObjectsWithQualifiedPartiesQueryResult[] results = query.Execute( Repository.GetUserByName("Administrator").Id, 9999);
			foreach (AllObjectsWithQualifiedPartiesQueryResult result in results)
			{
				// Each result is printed as one pipe-separated line.
				Console.WriteLine(result.Id + "|" + result.Name + "|" + result.Master);
			}
		}

		/// <summary>
		/// Executes the MultipleQualifiedPartyFields tests
		/// </summary>
		[NUnit.Framework.Test()]
		public void MultipleQualifiedPartyFieldsTest()
		{
			// Two party columns sit side by side on each row, one per qualification, and setup
			// gave every revision a party for both.
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='MultipleQualifiedPartyFields' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />

			        <Field Name='PartOwner'	ItemType='Object' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
			        <Field Name='Owner'	ItemType='Object' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='PEP.Owner' />
		        </FindQuery>");


			// No constraint refers to a parameter, so the parameters are passed on unchanged.
			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// Executes the MultipleQualifiedPartyFields with add step tests
		/// </summary>
		[NUnit.Framework.Test()]
		public void MultipleQualifiedPartyFieldsAddStepTest()
		{
			// Same two columns as the previous test, but both read the party of the object reached
			// through the reverse AssemblyRevisions step.
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='MultipleQualifiedPartyFields' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />

			        <Field Name='PartOwner'	ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
			        <Field Name='Owner'	    ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='PEP.Owner' />
		        </FindQuery>");


			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// A Symbol constraint and a field share the same add step, field type and qualification,
		/// so both resolve the party on the same related object within one query.
		/// </summary>
		[NUnit.Framework.Test()]
		public void MixedQualifiedPartyFields1Test()
		{
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='MultipleQualifiedPartyFields' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />

			        <Constraint Name='OwnerConstraint' ConstraintType='Symbol'	ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
			        <Field      Name='OwnerField'	                            ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
		        </FindQuery>");

			// The Symbol constraint names no parameter, so no constraint value is added before
			// executing.
			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// Differs from the previous test only in the constraint's field type:
		/// ObjectQualifiedPartyId instead of the effective variant. The selected field stays
		/// effective.
		/// </summary>
		[NUnit.Framework.Test()]
		public void MixedQualifiedPartyFields2Test()
		{
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='MultipleQualifiedPartyFields' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />

			        <Constraint Name='OwnerConstraint' ConstraintType='Symbol'	ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='ObjectQualifiedPartyId'          Qualifications='CAD.PartOwner' />
			        <Field      Name='OwnerField'	                            ItemType='Object' AddStepRelTypeName='Test.CAD.AssemblyRevisions' AddStepRelDirection='Reverse' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
		        </FindQuery>");

			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

		/// <summary>
		/// No add step is used here. The constraint covers both qualifications, while the selected
		/// field covers only CAD.PartOwner.
		/// </summary>
		[NUnit.Framework.Test()]
		public void MixedQualifiedPartyFields3Test()
		{
			FindQuerySpecification findQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
			@"<FindQuery Name='MultipleQualifiedPartyFields' ObjTypeName='Test.CAD.CADRevision' IsExactType='false' Range='Global'>
			        <Field Name='Id'  ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />

			        <Constraint Name='OwnerConstraint' ConstraintType='Symbol'	ItemType='Object' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='PEP.Owner CAD.PartOwner' />
			        <Field      Name='OwnerField'	                            ItemType='Object' FieldType='EffectiveObjectQualifiedPartyId' Qualifications='CAD.PartOwner' />
		        </FindQuery>");

			FindQueryParameters parameters = (FindQueryParameters)findQuerySpecification.GetParameters();

			// execute query
			DbTable table = (DbTable)Repository.ExecuteQuery(findQuerySpecification, parameters);

			// output query results
			DatabaseUtils.PrintResultSet(Console.Out, table);
		}

	}
}
