/*
 * Times bulk creation and querying of relationships that link a Booking to itself on a
 * database-backed repository. SetUp works in one transaction: it imports a booking model and data
 * from embedded resources, then adds a BookingGpsData relationship type with six indexed
 * attributes. CreateBooking makes one Booking and relates it to itself count times with random GPS
 * readings. The tests call it inside a transaction, then run a find or an expand query ten times
 * with a shifting speed window, log each elapsed time and print the last result. IsHighSpeed cuts
 * each booking from 1000 relationships to 10.
 */
using System;
using System.Diagnostics;

using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Xpm.Bulk
{
    [TestFixture]
    [Category("Database")]
    public class XpmTableRelationshipTest : XpmTestBase
    {
        [SetUp]
        protected void XpmSetUp()
        {
            // The steps below look up the RaltaDor.ICR package, the Booking object type and the
            // BookingDate, Speed and Mileage attribute types. None of these are created here, so
            // the model import has to come first.
            Repository.ExecuteTransaction(delegate
            {
                // Import model
                ImportModel(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel");

                // Import data
                ImportData(GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.ICR.Bookings.icedata");

                // ATTR TYPES

                // RaltaDor.ICR.PositionStatus
                var pPackage = Repository.GetPackageByName("RaltaDor.ICR");
                // Only PositionStatus and PositionCoordinate are new. PositionCoordinate is Real
                // and is reused below for both Longitude and Latitude.
                Repository.CreateAttrType(
                    "RaltaDor.ICR.PositionStatus",
                    "Position Status", "",
                    AttrValueType.String,
                    "", "", pPackage);

                // RaltaDor.ICR.PositionCoordinate
                Repository.CreateAttrType(
                    "RaltaDor.ICR.PositionCoordinate",
                    "Position Coordinate", "",
                    AttrValueType.Real,
                    "", "", pPackage);

                // REL TYPES

                // RaltaDor.ICR.BookingGpsData
                Repository.CreateRelType(
                    "RaltaDor.ICR.BookingGpsData",
                    "GPS Data", "Tracks GPS Data during vehicle usage", "",
                    "",
                    Cardinality.C0_n, Cardinality.C0_n,
                    false, false, pPackage);

                // Booking is added at both the From and To ends because CreateBooking relates each
                // booking to itself.
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").AddObjType(Repository.GetObjTypeByName("RaltaDor.ICR.Booking"), Direction.From);
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").AddObjType(Repository.GetObjTypeByName("RaltaDor.ICR.Booking"), Direction.To);
                // Timestamp, Speed and Mileage reuse attribute types from the imported model.
                // These six definitions match the six RelAttrValue slots filled in CreateBooking.
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("Timestamp", "Timestamp", "", Repository.GetAttrTypeByName("RaltaDor.ICR.BookingDate"));
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("Speed", "Speed", "", Repository.GetAttrTypeByName("RaltaDor.ICR.Speed"));
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("Mileage", "Mileage", "", Repository.GetAttrTypeByName("RaltaDor.ICR.Mileage"));
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("PositionStatus", "Position Status", "", Repository.GetAttrTypeByName("RaltaDor.ICR.PositionStatus"));
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("Longitude", "Longitude", "", Repository.GetAttrTypeByName("RaltaDor.ICR.PositionCoordinate"));
                Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").CreateAttrDef("Latitude", "Latitude", "", Repository.GetAttrTypeByName("RaltaDor.ICR.PositionCoordinate"));

                // SET INDICES

                Repository.SetExtended(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData"), true);

                // All six attribute definitions are indexed after the relationship type is marked
                // extended; Speed is the one both query tests constrain.
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("Timestamp"), true);
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("Speed"), true);
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("Mileage"), true);
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("PositionStatus"), true);
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("Longitude"), true);
                Repository.SetIndexed(Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData").GetAttrDefByName("Latitude"), true);
            });
        }

        [Test]
        public void CreateRelationships1000Test()
        {
            Repository.ExecuteTransaction(delegate
            {
                // Creates 1000 GPS relationships on one booking, or 10 under IsHighSpeed, within a
                // single transaction.
                IObject pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
            });
        }

        [Test]
        public void QueryRelationships3000FindTest()
        {
            Repository.ExecuteTransaction(delegate
            {
                // Three bookings of 1000 relationships each (10 each under IsHighSpeed) give the
                // 3000 rows the test name refers to. The find query below searches across all of
                // them.
                IObject pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
                pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
                pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
            });

            // Selects Booking objects of exactly that type over the global range and follows
            // BookingGpsData forward to read the six relationship attributes as columns. Only rows
            // whose Speed lies between the SpeedFrom and SpeedTo parameters are kept.
            var pFindQuerySpec = DatabaseUtils.GetFindQuerySpecification("<FindQuery Name='AllGpsData' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='true' Range='Global'>" +
                    "<Constraint             ItemType='Relationship'  FieldType='Attribute' AttrDefName='Speed'	        AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' ConstraintType='Between' Parameter0Name='SpeedFrom' Parameter1Name='SpeedTo'/>" +
			        "<Field Name='BookingId' ItemType='Object'        FieldType='Id' />" +
			        "<Field Name='Timestamp'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Timestamp'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
			        "<Field Name='Speed'	    ItemType='Relationship'  FieldType='Attribute' AttrDefName='Speed'	        AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
			        "<Field Name='Mileage'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Mileage'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
			        "<Field Name='PosStatus'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='PositionStatus'	AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
			        "<Field Name='Longitude'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Longitude'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
			        "<Field Name='Latitude'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Latitude'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelTypeName='RaltaDor.ICR.BookingGpsData' AddStepRelDirection='Forward' />" +
		        "</FindQuery>");

            var pWatch = new Stopwatch();
            DbTable pTable = null;

            // Each of the ten passes shifts the speed window by one: i = 0 asks for 100.0 to 101.0
            // and i = 9 for 109.0 to 110.0. Speeds are drawn from 0 to 200, so each window holds
            // roughly one two-hundredth of the relationships, about 15 of 3000.
            for (int i = 0; i < 10; i++)
            {
                pWatch.Reset();
                pWatch.Start();

                // The parameters are fetched from the spec on each pass and the two constraint
                // values are added. The stopwatch times this step together with the query
                // execution.
                var pParameters = ((FindQueryParameters)pFindQuerySpec.GetParameters());
                pParameters.ConstraintValues.Add(new FindConstraintValue("SpeedFrom", 100.0 + i));
                pParameters.ConstraintValues.Add(new FindConstraintValue("SpeedTo", 101.0 + i));

                // Only the table from the last pass survives the loop for printing.
                pTable = (DbTable)Repository.ExecuteQuery(pFindQuerySpec, pParameters);
                pWatch.Stop();

                OutputText.WriteLine("Elapsed Time: {0}", pWatch.Elapsed);
            }

            // Prints the result of the final window, 109.0 to 110.0.
            DatabaseUtils.PrintResultSet(Console.Out, pTable, 20);
        }

        [Test]
        public void QueryRelationships3000ExpandTest()
        {
            IObject pBooking = null;

            // pBooking is assigned inside the transaction delegate, so afterwards it holds the
            // third booking, which becomes the expand anchor.
            Repository.ExecuteTransaction(delegate
            {
                pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
                pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
                pBooking = CreateBooking(IsHighSpeed ? 10 : 1000);
            });

            // Unlike the find query, this one starts from a single anchor object and takes one
            // forward BookingGpsData step. The Speed constraint and the fields sit inside that
            // step.
            var pExpandQuerySpec = DatabaseUtils.GetExpandQuerySpecification("<ExpandQuery Name='ExpandGpsData'>" +
                    "<Step RelTypeName='RaltaDor.ICR.BookingGpsData' RelDirection='Forward'>" +
                        "<Constraint             ItemType='Relationship'  FieldType='Attribute' AttrDefName='Speed'	        AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' ConstraintType='Between' Parameter0Name='SpeedFrom' Parameter1Name='SpeedTo'/>" +
			            "<Field Name='BookingId' ItemType='Object'        FieldType='Id' />" +
			            "<Field Name='Timestamp'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Timestamp'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
			            "<Field Name='Speed'	    ItemType='Relationship'  FieldType='Attribute' AttrDefName='Speed'	        AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
			            "<Field Name='Mileage'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Mileage'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
			            "<Field Name='PosStatus'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='PositionStatus'	AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
			            "<Field Name='Longitude'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Longitude'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
			            "<Field Name='Latitude'	ItemType='Relationship'  FieldType='Attribute' AttrDefName='Latitude'	    AttrDefDeclTypeName='RaltaDor.ICR.BookingGpsData' />" +
                    "</Step>" +
		        "</ExpandQuery>");

            var pWatch = new Stopwatch();
            DbTable pTable = null;

            for (int i = 0; i < 10; i++)
            {
                pWatch.Reset();
                pWatch.Start();

                var pParameters = ((ExpandQueryParameters)pExpandQuerySpec.GetParameters());
                // Anchoring on the last booking limits the expansion to that booking's 1000
                // relationships (10 under IsHighSpeed) rather than all three bookings'
                // relationships.
                pParameters.AnchorObjectId = pBooking.Id;
                pParameters.ConstraintValues.Add(new ExpandConstraintValue("SpeedFrom", 100.0 + i));
                pParameters.ConstraintValues.Add(new ExpandConstraintValue("SpeedTo", 101.0 + i));

                pTable = (DbTable)Repository.ExecuteQuery(pExpandQuerySpec, pParameters);
                pWatch.Stop();

                OutputText.WriteLine("Elapsed Time: {0}", pWatch.Elapsed);
            }

            DatabaseUtils.PrintResultSet(Console.Out, pTable, 20);
        }

        /// <summary>
        /// Returns a new Booking in the root folder, named B1 on every call. It carries count
        /// BookingGpsData relationships that start and end at the booking itself.
        /// </summary>
        internal IObject CreateBooking(int count)
        {
            var pBooking = Repository.GetObjTypeByName("RaltaDor.ICR.Booking").CreateObject(
                Repository.RootFolder, "B1", "");

            var pGpsData = Repository.GetRelTypeByName("RaltaDor.ICR.BookingGpsData");

            // One array of six slots is refilled on every pass. Slot order follows the attribute
            // definitions: 0 Timestamp through 5 Latitude.
            RelAttrValue[] pAttrValues = new RelAttrValue[6];
            pAttrValues[0].AttrDef = pGpsData.GetAttrDefByName("Timestamp");
            pAttrValues[1].AttrDef = pGpsData.GetAttrDefByName("Speed");
            pAttrValues[2].AttrDef = pGpsData.GetAttrDefByName("Mileage");
            pAttrValues[3].AttrDef = pGpsData.GetAttrDefByName("PositionStatus");
            pAttrValues[4].AttrDef = pGpsData.GetAttrDefByName("Longitude");
            pAttrValues[5].AttrDef = pGpsData.GetAttrDefByName("Latitude");

            var pRandom = new Random();

            for (int i = 0; i < count; i++)
            {
                // Writes one progress line per relationship, so a run with count 1000 writes 1000
                // lines.
                OutputText.WriteLine("### " + i.ToString() + " ###");

                pAttrValues[0].Value = DateTime.UtcNow;
                // Speed falls in [0, 200), a range that covers the 100 to 110 windows the queries
                // use.
                pAttrValues[1].Value = pRandom.NextDouble() * 200;
                // Mileage grows on each pass by a draw in [0, 1). The previous pass's value is
                // read back from slot 2, or 0 when none has been stored yet; for example, 3.4 plus
                // a draw of 0.25 gives 3.65.
                pAttrValues[2].Value = (((double?)pAttrValues[2].Value) ?? 0) + pRandom.NextDouble() * 1;
                pAttrValues[3].Value = "GPS Code 572852632";
                pAttrValues[4].Value = pRandom.NextDouble() * 100;
                pAttrValues[5].Value = pRandom.NextDouble() * 100;

                // All six IsValueAssigned flags are set, one for each slot filled above.
                pAttrValues[0].IsValueAssigned = true;
                pAttrValues[1].IsValueAssigned = true;
                pAttrValues[2].IsValueAssigned = true;
                pAttrValues[3].IsValueAssigned = true;
                pAttrValues[4].IsValueAssigned = true;
                pAttrValues[5].IsValueAssigned = true;

                // Both ends are the same booking, which the From and To registrations in SetUp
                // allow. The relationship is created first and its attributes are set in a
                // separate call.
                var pRel = pGpsData.CreateRelationship(pBooking, pBooking, "");
                pRel.SetAttrValues(pAttrValues);
            }

            return pBooking;
        }
    }
}
