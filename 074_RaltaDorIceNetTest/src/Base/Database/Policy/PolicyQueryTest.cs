/*
 * Runs policy-scoped find and expand queries against a repository that SetUp seeds with two
 * policies over imported sample data. SetUp puts the booking objects found in the folder tree into
 * policy P1 and the car objects into P2. It grants Read on P1 to Everyone and on P2 to
 * Administrators, and assigns qualification Q1 on P1 and PEP.Owner on P2 to Everyone. Each test
 * builds a query specification, either field by field through the SDK or from an XML string, and
 * compiles it with the repository. It then fills the compiled query's parameters, executes the
 * query and writes the returned table to the console. The authorization tests set a minimum Read
 * level, while the qualification tests filter by the listed qualifications instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Policy
{
    [TestFixture]
    [Category("Database")]
    public class PolicyQueryTest : DatabaseTestBase
    {
        /// <summary>
        /// Root folder returned by the data import; SetUp walks down from it to find the objects
        /// that go into the two policies.
        /// </summary>
        private IFolder topFolder;
        /// <summary>
        /// Policy class T, shared by both policies created in SetUp.
        /// </summary>
        private IPolicyClass policyClass;

        public PolicyQueryTest() : base(new[] {"RaltaDor.IceNet.Domain"})
        {
        }
        
        [SetUp]
        protected void SetUp()
        {  
            // All seeding runs in one repository transaction: the model, data, qualifications,
            // policies, memberships and assignments.
            Repository.ExecuteTransaction(() =>
            {
                // The model must be imported before the data file, because the data refers to the
                // RaltaDor.ICR types this model defines.
                ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");
                topFolder = ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.FindQueryTest.icedata");

                // These qualification codes are the ones assigned at the end of SetUp and named in
                // the CheckQualifications lists of the qualification tests, so renaming one means
                // changing all three places.
                Repository.CreateQualification("PEP.Owner", "PEP Owner");
                Repository.CreateQualification("Q1", "Q1");

	            policyClass = Repository.CreatePolicyClass("T", "T");
	            var policy1 = Repository.CreatePolicy("P1", "", policyClass);
	            var policy2 = Repository.CreatePolicy("P2", "", policyClass);
	            // P1 is readable by Everyone and P2 only by Administrators; this is the difference
	            // the authorization-checked tests query against.
	            Repository.AddAuthorization(policy1, "Everyone", AuthorizationLevel.Read);
	            Repository.AddAuthorization(policy2, "Administrators", AuthorizationLevel.Read);

	            // Breadth-first walk of the folder tree, starting at the imported root: each
	            // dequeued folder contributes its objects and then queues its child folders, so
	            // objects in nested folders are included at any depth.
	            var folderQueue = new Queue<IFolder>(new[] { topFolder });
		        IFolder folder;
		        // The walk ends when the queue is empty; a null folder taken from the queue also
		        // ends it.
		        while (folderQueue.Count > 0 && (folder = folderQueue.Dequeue()) != null)
		        {
			        // Bookings found in this folder join P1 and cars join P2.
			        Array.ForEach(folder.GetObjects("RaltaDor.ICR.Booking"), (obj) => policy1.AddObject(obj));
			        Array.ForEach(folder.GetObjects("RaltaDor.ICR.Car"), (obj) => policy2.AddObject(obj));
			        Array.ForEach(folder.GetChildFolders(), childFolder => folderQueue.Enqueue(childFolder));
		        }

	            // Both assignments go to the party Everyone, one per policy, so each of the two
	            // names in the qualification tests' CheckQualifications lists matches one policy.
	            Repository.AssignQualification(policy1, "Everyone", "Q1");
                Repository.AssignQualification(policy2, "Everyone", "PEP.Owner");
            });
        }
        
        [Test]
        public void FindCarsAndBookingsTest()
        {
            // Searches globally from Core.Object with IsExactType false, checking authorization
            // against the Policy target.
            FindQuerySpecification fqs = IceNetSdk.CreateFindQuerySpecification();
	        fqs.Name = "FindCarsAndBookings";
	        fqs.ObjTypeName = "Core.Object";
	        fqs.IsExactType = false;
	        fqs.Range = FindRange.Global;
	        fqs.CheckAuthorization = true;
	        fqs.AuthorizationTarget = AuthorizedItemType.Policy;
	        
	        fqs.Fields.Add(new FindField());
	        // Each field is configured through Fields[Count - 1], the entry just added; the three
	        // fields give the Id, Name and TypeName result columns.
	        fqs.Fields[fqs.Fields.Count - 1].Name = "Id";
	        fqs.Fields[fqs.Fields.Count - 1].ItemType = FindItemType.Object;
	        fqs.Fields[fqs.Fields.Count - 1].FieldType = FindFieldType.Id;
	        
	        fqs.Fields.Add(new FindField());
	        fqs.Fields[fqs.Fields.Count - 1].Name = "Name";
	        fqs.Fields[fqs.Fields.Count - 1].ItemType = FindItemType.Object;
	        fqs.Fields[fqs.Fields.Count - 1].FieldType = FindFieldType.Name;
	        
	        fqs.Fields.Add(new FindField());
	        fqs.Fields[fqs.Fields.Count - 1].Name = "Type";
	        fqs.Fields[fqs.Fields.Count - 1].ItemType = FindItemType.Object;
	        fqs.Fields[fqs.Fields.Count - 1].FieldType = FindFieldType.TypeName;
	        
	        // Compiling yields a query whose GetParameters gives the parameter object; that object
	        // is filled here and passed back to ExecuteQuery with the query.
	        ICompiledQuery query = Repository.CompileQuery(fqs);
	        FindQueryParameters queryParameters = (FindQueryParameters) query.GetParameters();
	        // The query runs as Administrator, with Read as the minimum authorization level.
	        queryParameters.UserName = "Administrator";
			queryParameters.MinAuthLevel = AuthorizationLevel.Read;
			DbTable result = (DbTable) Repository.ExecuteQuery(query, queryParameters);
	        DatabaseUtils.PrintResultSet(Console.Out, result);
        }

        [Test]
        public void FindCarsAndBookingsXmlTest()
        {
	        // Builds the same specification as FindCarsAndBookingsTest from XML; the root
	        // attributes carry the properties set by hand there, and each Field element stands for
	        // one FindField.
	        FindQuerySpecification fqs = DatabaseUtils.GetFindQuerySpecification(
		        @"<FindQuery Name='FindCarsAndBookings' ObjTypeName='Core.Object' IsExactType='false' Range='Global' CheckAuthorization='true' AuthorizationTarget='Policy'>
			        <Field Name='Id'    ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />
			        <Field Name='Type'  ItemType='Object' FieldType='TypeName' />
		        </FindQuery>");

	        ICompiledQuery query = Repository.CompileQuery(fqs);
	        FindQueryParameters queryParameters = (FindQueryParameters) query.GetParameters();
	        queryParameters.UserName = "Administrator";
	        queryParameters.MinAuthLevel = AuthorizationLevel.Read;
	        DbTable result = (DbTable) Repository.ExecuteQuery(query, queryParameters);
	        DatabaseUtils.PrintResultSet(Console.Out, result);
        }

        [Test]
        public void ExpandCarsTest()
        {
            // Expands along the RaltaDor.ICR.VehicleModel relation in the forward direction,
            // checking authorization against policies.
            ExpandQuerySpecification eqs = IceNetSdk.CreateExpandQuerySpecification();
	        eqs.Name = "VehicleModels";
	        eqs.AnchorType = ExpandAnchorType.All;
	        eqs.CheckAuthorization = true;
	        eqs.AuthorizationTarget = AuthorizedItemType.Policy;
	        
	        eqs.Steps.Add(new ExpandStep());
	        eqs.Steps[0].RelTypeName = "RaltaDor.ICR.VehicleModel";
	        eqs.Steps[0].RelDirection = RelDirection.Forward;
	        
	        eqs.Fields.Add(new ExpandField());
	        // StepRefIndex 0 ties the ModelId and ModelName columns to Steps[0], the only step.
	        eqs.Fields[eqs.Fields.Count - 1].Name = "ModelId";
	        eqs.Fields[eqs.Fields.Count - 1].StepRefIndex = 0;
	        eqs.Fields[eqs.Fields.Count - 1].ItemType = ExpandItemType.Object;
	        eqs.Fields[eqs.Fields.Count - 1].FieldType = ExpandFieldType.Id;
	        
	        eqs.Fields.Add(new ExpandField());
	        eqs.Fields[eqs.Fields.Count - 1].Name = "ModelName";
	        eqs.Fields[eqs.Fields.Count - 1].StepRefIndex = 0;
	        eqs.Fields[eqs.Fields.Count - 1].ItemType = ExpandItemType.Object;
	        eqs.Fields[eqs.Fields.Count - 1].FieldType = ExpandFieldType.Name;
	        
	        eqs.Fields.Add(new ExpandField());
	        eqs.Fields[eqs.Fields.Count - 1].Name = "Type";
	        eqs.Fields[eqs.Fields.Count - 1].ItemType = ExpandItemType.Object;
	        eqs.Fields[eqs.Fields.Count - 1].FieldType = ExpandFieldType.TypeName;
	        
	        ICompiledQuery query = Repository.CompileQuery(eqs);
	        // The ids of the vehicle objects returned here become the anchor set the expansion
	        // starts from.
	        IObject[] cars = Repository.GetObjectsOfType(Repository.GetObjTypeByName("RaltaDor.ICR.Vehicle"), true);
	        ExpandQueryParameters queryParameters = (ExpandQueryParameters) eqs.GetParameters();
	        queryParameters.AnchorObjectSetIds.AddRange(cars.Select(car => car.Id));
	        queryParameters.UserName = "Administrator";
	        queryParameters.MinAuthLevel = AuthorizationLevel.Read;
	        DbTable result = (DbTable) Repository.ExecuteQuery(query, queryParameters);
	        DatabaseUtils.PrintResultSet(Console.Out, result);
        }

        [Test]
        public void FindCarsByQualificationTest()
        {
	        // Same find as above, but filtered by qualifications instead of authorization:
	        // CheckQualifications lists PEP.Owner and Q1, separated by a space, and no
	        // MinAuthLevel is set on the parameters.
	        FindQuerySpecification fqs = DatabaseUtils.GetFindQuerySpecification(
		        @"<FindQuery Name='FindCarsAndBookings' ObjTypeName='Core.Object' IsExactType='false' Range='Global' CheckQualifications='PEP.Owner Q1' QualificationTarget='Policy'>
			        <Field Name='Id'    ItemType='Object' FieldType='Id' />
			        <Field Name='Name'  ItemType='Object' FieldType='Name' />
			        <Field Name='Type'  ItemType='Object' FieldType='TypeName' />
		        </FindQuery>");

	        ICompiledQuery query = Repository.CompileQuery(fqs);
	        FindQueryParameters queryParameters = (FindQueryParameters) query.GetParameters();
	        queryParameters.UserName = "Administrator";
	        DbTable result = (DbTable) Repository.ExecuteQuery(query, queryParameters);
	        DatabaseUtils.PrintResultSet(Console.Out, result);
        }

        [Test]
        public void ExpandCarsByQualificationTest()
        {
	        // Uses AnchorType ObjectSet with anchors filled in from the vehicle ids below; the
	        // fields are nested inside the Step element rather than referring to it by index.
	        ExpandQuerySpecification eqs = DatabaseUtils.GetExpandQuerySpecification(
		        @"<ExpandQuery Name='ExpandCarsByQualification' AnchorType='ObjectSet' CheckQualifications='PEP.Owner Q1' QualificationTarget='Policy'>
                    <Step RelTypeName='RaltaDor.ICR.VehicleModel' RelDirection='Forward'>
			            <Field Name='ModelId'    ItemType='Object' FieldType='Id' />
			            <Field Name='ModelName'  ItemType='Object' FieldType='Name' />
			            <Field Name='Type'       ItemType='Object' FieldType='TypeName' />
                    </Step>
		        </ExpandQuery>");

	        ICompiledQuery query = Repository.CompileQuery(eqs);
	        IObject[] cars = Repository.GetObjectsOfType(Repository.GetObjTypeByName("RaltaDor.ICR.Vehicle"), true);
	        ExpandQueryParameters queryParameters = (ExpandQueryParameters) query.GetParameters();
	        queryParameters.AnchorObjectSetIds.AddRange(cars.Select(car => car.Id));
	        queryParameters.UserName = "Administrator";
	        DbTable result = (DbTable) Repository.ExecuteQuery(query, queryParameters);
	        DatabaseUtils.PrintResultSet(Console.Out, result);
        }
    }
}
