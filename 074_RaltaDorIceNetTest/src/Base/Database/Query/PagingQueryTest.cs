/*
 * Runs NUnit tests for repository queries: paging and result limits on find queries, and grouping
 * with Sum or Count on find and expand queries. The specifications are built in code, parsed from
 * XML, or come from query classes. SetUp imports two model and data pairs in one transaction and
 * creates an "Owner" qualification. It then walks the imported folder tree breadth-first, giving
 * "Administrator" authorization and the qualification on each folder and its objects. Each test
 * compiles a specification with Repository.CompileQuery, fills parameters, executes the query and
 * prints the DbTable. Only the two row-limit tests assert anything; the rest only print output.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

using NUnit.Framework;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    [TestFixture]
    [Category("Database")]
    public class PagingQueryTest : DatabaseTestBase
    {
        /// <summary>
        /// Root folder returned by the last ImportData call in SetUp; the folder traversal starts
        /// from it.
        /// </summary>
        private IFolder rootFolder;

        /// <summary>
        /// Passes a one-element name array to the DatabaseTestBase constructor.
        /// </summary>
        public PagingQueryTest ()
            : base ( new string[] { "RaltaDor.IceNet.Domain" } )
        { }

        [SetUp]
        public void SetUp ()
        {
            // All imports, the qualification and every authorization and assignment run inside
            // this one Transactional delegate.
            Repository.ExecuteTransaction ( new Transactional ( delegate ()
            {
                // Resource names are embedded resources of this test assembly; each .icemodel is
                // imported directly before the .icedata listed after it.
                ImportModel ( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icemodel" );
                ImportData ( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.Test.CAD.icedata" );

                ImportModel ( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel" );
                // Only this second data import's return value is kept, so the traversal below
                // covers only the tree from FindQueryTest.icedata.
                this.rootFolder = ImportData ( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.FindQueryTest.icedata" );

                // Created before the loop, because AssignQualification refers to "Owner" by name.
                Repository.CreateQualification ( "Owner", "Owner", "" );

                // The queue is seeded with the root alone, giving a breadth-first walk over the
                // imported folder tree.
                Queue<IFolder> folders = new Queue<IFolder> ( new IFolder[] { rootFolder } );
                IFolder folder;
                // The loop also stops when a dequeued folder is null, so a null root grants
                // nothing at all.
                while ( folders.Count > 0 && (folder = folders.Dequeue ()) != null )
                {
                    // Each folder gets Administrator authorization at level 10; the next line does
                    // the same for the objects held directly in that folder.
                    Repository.AddAuthorization ( folder, "Administrator", 10 );
                    Array.ForEach ( folder.GetObjects (), (IObject obj) => Repository.AddAuthorization ( obj, "Administrator", 10 ) );

                    // The folder and its direct objects get the "Owner" qualification for
                    // Administrator, matching the authorizations granted just above.
                    Repository.AssignQualification ( folder, "Administrator", "Owner" );
                    Array.ForEach ( folder.GetObjects (), (IObject obj) => Repository.AssignQualification ( obj, "Administrator", "Owner" ) );

                    // Child folders are queued, so every descendant is handled on a later pass of
                    // the loop.
                    Array.ForEach ( folder.GetChildFolders (), childFolder => folders.Enqueue ( childFolder ) );
                }
            } ) );
        }

        /// <summary>
        /// Paged find over the folder tree under "F1.2", which holds three of Alice's bookings.
        /// Offset 0 with a maximum of 2 returns rows 1–2, and offset 2 with a maximum of 2 returns
        /// only row 3.
        /// </summary>
        [Test]
        public void FindTreeTest ()
        {
            FindQuerySpecification querySpec = RaltaDor.IceNet.Sdk.IceNetSdk.CreateFindQuerySpecification ();
            querySpec.Name = "AlicesBookingsInTree";
            querySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            // FolderTree range searches below the folder given by FolderId at execution time
            // rather than globally.
            querySpec.Range = FindRange.FolderTree;
            // Turns on paging, so PagingOffset in the parameters is honoured together with
            // MaxResults.
            querySpec.IsPaged = true;

            // **** define select list
            querySpec.Fields.Add (new FindField ()); 
            // Each field is configured through the last index right after Add, so the order of the
            // Add calls is the select-list column order.
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Id";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Id;
            // A sort on Id gives the rows a fixed order, so the two pages neither overlap nor skip
            // a booking.
            querySpec.Fields[querySpec.Fields.Count - 1].SortPriority = 1;
            querySpec.Fields.Add (new FindField ());
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "FolderName";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            querySpec.Fields.Add (new FindField ());
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Name";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Name;
            querySpec.Fields.Add (new FindField ());
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Type";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.TypeDisplayName;

            
            // Compiled once and reused for both pages; only the parameter values change between
            // executions.
            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Create parameters
            FindQueryParameters @params = (FindQueryParameters) compiledQuery.GetParameters ();

            OutputText.WriteLine  ( "========== Alice's bookings... ==============" );
            // 1st page
            @params.FolderId = Repository.GetFolderByKey ( "F1.2" ).Id;
            // Page one: start at row 0 and take at most 2 rows.
            @params.PagingOffset = 0;
            @params.MaxResults = 2;
            DbTable resultFirst = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );
            DatabaseUtils.PrintResultSet ( Console.Out, resultFirst );
            // Three bookings capped at 2 rows gives exactly 2.
            Assert.AreEqual ( 2, resultFirst.Rows.Count, "First 2 of 3 Bookings from Alice expected." );

            // 2cnd page
            @params.FolderId = Repository.GetFolderByKey ( "F1.2" ).Id;
            // Offset 2 skips the first two rows, so of the three bookings only one is left. The
            // result has 1 row even though MaxResults still allows 2.
            @params.PagingOffset = 2;
            @params.MaxResults = 2;
            DbTable resultLast = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );
            DatabaseUtils.PrintResultSet ( Console.Out, resultLast );
            Assert.AreEqual ( 1, resultLast.Rows.Count, "Last 1 of 3 Bookings from Alice expected." );
        }

        /// <summary>
        /// Tests that the result of Alice's three Bookings is restricted to two, while 
        /// restriction cannot guarantee any consistent order w/o a defined 
        /// sorting criterion.
        /// </summary>
        [Test]
        public void MaxResultsWithoutOrderTest ()
        {
            // Same select list as the paged test, but with no SortPriority and IsPaged false, so
            // only the row count can be checked, not which bookings come back.
            FindQuerySpecification querySpec = RaltaDor.IceNet.Sdk.IceNetSdk.CreateFindQuerySpecification ();
            querySpec.Name = "AlicesBookingsInTree";
            querySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            querySpec.Range = FindRange.FolderTree;
            // Without paging no PagingOffset is set below; MaxResults alone caps the result.
            querySpec.IsPaged = false;

            // **** define select list
            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Id";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Id;
            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "FolderName";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.FolderName;
            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Name";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Name;
            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Type";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.TypeDisplayName;


            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Create parameters
            FindQueryParameters @params = (FindQueryParameters) compiledQuery.GetParameters ();

            OutputText.WriteLine ( "========== Alice's bookings... ==============" );
            // 1st page
            @params.FolderId = Repository.GetFolderByKey ( "F1.2" ).Id;
            // The cap of 2 applies to the three bookings under "F1.2".
            @params.MaxResults = 2;
            DbTable resultFirst = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );
            DatabaseUtils.PrintResultSet ( Console.Out, resultFirst );
            // Any two rows satisfy the check, because without a sort there is no fixed order.
            Assert.AreEqual ( 2, resultFirst.Rows.Count, "Any 2 of 3 Bookings from Alice expected." );
        }

        /// <summary>
        /// Expands from one anchor object along CustomerBookings and groups the reached bookings by
        /// their vehicle model's Manufacturer. It sums Price per group, printing one table per
        /// Customer.
        /// </summary>
        [Test]
        public void SumExpandTest ()
        {
            ExpandQuerySpecification querySpec = IceNetSdk.CreateExpandQuerySpecification ();
            querySpec.Name = "CustomerBookings";
            // AnchorType Any lets the anchor object be supplied per execution through
            // AnchorObjectId instead of being fixed in the specification.
            querySpec.AnchorType = ExpandAnchorType.Any;
            querySpec.Steps.Add ( new ExpandStep () );
            querySpec.Steps[0].RelTypeName = "RaltaDor.ICR.CustomerBookings";
            querySpec.Steps[0].RelDirection = RelDirection.Forward;
            querySpec.Fields.Add ( new ExpandField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "VehicleModelProducer";
            // AddSteps starts out empty here and is created explicitly before the two steps are
            // added.
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps = new System.Collections.Generic.List<ExpandAddStep> ();
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps.Add ( new ExpandAddStep () );
            // Two forward hops, BookedVehicle then VehicleModel, lead from each booking to its
            // model, whose Manufacturer attribute is read.
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps.Add ( new ExpandAddStep () );
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[1].RelTypeName = "RaltaDor.ICR.VehicleModel";
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[1].RelDirection = RelDirection.Forward;
            // StepRefIndex 0 ties the field to objects reached by Steps[0], that is the bookings,
            // as the start of its extra hops.
            querySpec.Fields[querySpec.Fields.Count - 1].StepRefIndex = 0;
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = ExpandItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = ExpandFieldType.Attribute;
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefDeclTypeName = "RaltaDor.ICR.Model";
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefName = "Manufacturer";
            // GroupPriority 1 makes the manufacturer the grouping key, so the summed Price below
            // is one total per manufacturer.
            querySpec.Fields[querySpec.Fields.Count - 1].GroupPriority = 1;

            querySpec.Fields.Add ( new ExpandField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Price";
            querySpec.Fields[querySpec.Fields.Count - 1].StepRefIndex = 0;
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = ExpandItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = ExpandFieldType.Attribute;
            // Price is declared on Booking and read from the step-0 objects directly, with no
            // extra hops.
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefDeclTypeName = "RaltaDor.ICR.Booking";
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefName = "Price";
            // Sum aggregates Price within each manufacturer group. For example, bookings of 100
            // and 50 on the same manufacturer give one row with 150.
            querySpec.Fields[querySpec.Fields.Count - 1].Aggregation = Aggregation.Sum;


            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Iterates every Customer object found with global range; each one becomes the anchor
            // for one execution of the same compiled query.
            foreach ( IObject customer in ModelUtils.GetObjectsOfType (
                                            Repository,
                                            Repository.GetObjTypeByName ( "RaltaDor.ICR.Customer" ),
                                            false,
                                            FindRange.Global,
                                            null, 0 ) )
            {
                OutputText.WriteLine ();
                OutputText.WriteLine ( customer.Name );
                OutputText.WriteLine ( "=============================" );
                OutputText.WriteLine ();

                // Create parameters
                ExpandQueryParameters @params = (ExpandQueryParameters) querySpec.GetParameters ();
                // Only the anchor changes per customer, so each printed table covers only that
                // customer's bookings.
                @params.AnchorObjectId = customer.Id;


                DbTable hqResult = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );

                DatabaseUtils.PrintResultSet ( Console.Out, hqResult );
            }
        }

        /// <summary>
        /// The same manufacturer grouping and Price sum as SumExpandTest, but as a global find over
        /// all bookings. The totals therefore span every customer, not one at a time.
        /// </summary>
        [Test]
        public void SumFindTest ()
        {
            FindQuerySpecification querySpec = IceNetSdk.CreateFindQuerySpecification ();
            querySpec.Name = "AllBookings";
            querySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            // Global range needs no FolderId, and the parameters below are executed without any
            // values set.
            querySpec.Range = FindRange.Global;

            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "VehicleModelProducer";
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep> ();
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps.Add ( new FindAddStep () );
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[0].RelTypeName = "RaltaDor.ICR.BookedVehicle";
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps.Add ( new FindAddStep () );
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[1].RelTypeName = "RaltaDor.ICR.VehicleModel";
            querySpec.Fields[querySpec.Fields.Count - 1].AddSteps[1].RelDirection = RelDirection.Forward;
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Attribute;
            // The Manufacturer attribute is read from the model reached by the two extra hops on
            // each booking.
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefDeclTypeName = "RaltaDor.ICR.Model";
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefName = "Manufacturer";
            // Grouping at priority 1 on the manufacturer gives one output row per manufacturer.
            querySpec.Fields[querySpec.Fields.Count - 1].GroupPriority = 1;

            querySpec.Fields.Add ( new FindField () );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Price";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Attribute;
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefDeclTypeName = "RaltaDor.ICR.Booking";
            querySpec.Fields[querySpec.Fields.Count - 1].AttrDefName = "Price";
            // Sum totals Price across all bookings of each manufacturer.
            querySpec.Fields[querySpec.Fields.Count - 1].Aggregation = Aggregation.Sum;

            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Create parameters
            FindQueryParameters @params = (FindQueryParameters) querySpec.GetParameters ();

            DbTable findResult = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );

            DatabaseUtils.PrintResultSet ( Console.Out, findResult );
        }


        /// <summary>
        /// The specification is parsed from XML. It groups bookings by the manufacturer reached
        /// through BookedVehicle and VehicleModel, and counts bookings per group.
        /// </summary>
        [Test]
        public void CountFindTest ()
        {
            // Aggregation Count on the Id field counts the bookings in each group, e.g. three
            // bookings of one manufacturer give a BookingCount of 3.
            FindQuerySpecification querySpec = DatabaseUtils.GetFindQuerySpecification ( 
                @"<FindQuery Name='NumberOfBookingsPerVehicleModelProducer' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
			        <Field Name='Producer' ItemType='Object' FieldType='Attribute' AttrDefDeclTypeName='RaltaDor.ICR.Model' AttrDefName='Manufacturer' GroupPriority='1'>
                        <AddSteps>
                            <AddStep RelTypeName='RaltaDor.ICR.BookedVehicle' RelDirection='Forward' />
                            <AddStep RelTypeName='RaltaDor.ICR.VehicleModel' RelDirection='Forward' />
                        </AddSteps>
                    </Field>
			        <Field Name='BookingCount' ItemType='Object' FieldType='Id' Aggregation='Count' />
		        </FindQuery>" );
            // The parsed specification is compiled and run like a code-built one; no parameters
            // are set before execution.
            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Create parameters
            FindQueryParameters @params = (FindQueryParameters) querySpec.GetParameters ();

            DbTable findResult = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );

            DatabaseUtils.PrintResultSet ( Console.Out, findResult );
        }


        /// <summary>
        /// Grouping itself works for vehicles as well as for models.
        /// </summary>
        [Test]
        public void CountFindTest2 ()
        {
            // Two grouping levels, model name (priority 1) then vehicle name (priority 2), each
            // sorted in that order. BookingCount is therefore per vehicle, listed under its model.
            FindQuerySpecification querySpec = DatabaseUtils.GetFindQuerySpecification (
                @"<FindQuery Name='NumberOfBookingsPerVehicle' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
			        <Field Name='Model' ItemType='Object' FieldType='Name' GroupPriority='1' SortPriority='1'>
                        <AddSteps>
                            <AddStep RelTypeName='RaltaDor.ICR.BookedVehicle' RelDirection='Forward' />
                            <AddStep RelTypeName='RaltaDor.ICR.VehicleModel' RelDirection='Forward' />
                        </AddSteps>
                    </Field>
			        <Field Name='Vehicle' ItemType='Object' FieldType='Name' GroupPriority='2' SortPriority='2'>
                        <AddSteps>
                            <AddStep RelTypeName='RaltaDor.ICR.BookedVehicle' RelDirection='Forward' />
                        </AddSteps>
                    </Field>
			        <Field Name='BookingCount' ItemType='Object' FieldType='Id' Aggregation='Count' />
		        </FindQuery>" );
            // Compiled the same way as the other XML-based specification.
            ICompiledQuery compiledQuery = Repository.CompileQuery ( querySpec );

            // Create parameters
            FindQueryParameters @params = (FindQueryParameters) querySpec.GetParameters ();

            // Runs with default parameters, since the range is Global and no paging is requested.
            DbTable findResult = (DbTable) Repository.ExecuteQuery ( compiledQuery, @params );

            DatabaseUtils.PrintResultSet ( Console.Out, findResult );
        }


        /// <summary>
        /// Runs the query through a typed query class instead of a specification. Each result
        /// exposes Producer and BookingCount.
        /// </summary>
        [Test]
        public void CountFindTest3 ()
        {
            // DropPrecompiledSql is called for the query type before the query object is created
            // and executed.
            DropPrecompiledSql<NumberOfBookingsPerVehicleModelProducerQuery> ();

            // Execute(0) requests the first page, as the inline note says.
            foreach ( NumberOfBookingsPerVehicleModelProducerQueryResult result in
                    new NumberOfBookingsPerVehicleModelProducerQuery ( Repository ).Execute ( 0 /* 1st page */) )
            {
                OutputText.WriteLine ( result.Producer + ": " + result.BookingCount.ToString() + " Bookings" );
            }
        }

        /// <summary>
        /// Typed query counterpart of SumExpandTest: for each Customer, Execute(customer.Id, 0)
        /// returns per-manufacturer Price totals for that customer's bookings.
        /// </summary>
        [Test]
        public void SumExpandBobTest ()
        {
            // DropPrecompiledSql is called for this query type before the per-customer loop
            // starts.
            DropPrecompiledSql<CustomerBookingsSumByProducerQuery> ();

            foreach ( IObject customer in ModelUtils.GetObjectsOfType (
                                            Repository,
                                            Repository.GetObjTypeByName ( "RaltaDor.ICR.Customer" ),
                                            false,
                                            FindRange.Global,
                                            null, 0 ) )
            {
                OutputText.WriteLine ();
                OutputText.WriteLine ( customer.Name );
                OutputText.WriteLine ( "=============================" );
                OutputText.WriteLine ();

                // A new query object is built for each customer; the customer's Id is the anchor,
                // and 0 is passed as the second argument.
                foreach ( CustomerBookingsSumByProducerQueryResult result in
                                new CustomerBookingsSumByProducerQuery ( Repository ).Execute ( customer.Id, 0 ) )
                {
                    // Each line shows one manufacturer and the summed Price exposed as PriceSum,
                    // printed with a "EUR" suffix.
                    OutputText.WriteLine ( result.VehicleModelProducer + ": " + result.PriceSum.ToString () + " EUR" );
                }
            }
        }
    }
}
