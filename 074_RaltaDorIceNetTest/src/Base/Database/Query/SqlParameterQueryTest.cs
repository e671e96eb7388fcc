/*
 * Runs find and expand queries against imported booking data, using named SQL parameters and free
 * SQL constraints that refer to fields and parameters by name in braces. Before each test, SetUp
 * imports the model and data inside a repository transaction. Each test builds a query
 * specification, either in code or from XML. It then gets a parameters object from the
 * specification (or from the compiled query), fills values keyed by the names the specification
 * declares, executes the query, and prints the resulting table. Values for a subquery are set on
 * the parameters object fetched from SubqueryParameters under that subquery's Name. The tests make
 * no assertions; they only print what the query returns.
 */
using System;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	/// <summary>
	/// Tests queries with parameters of SQL parameter type.
	/// </summary>
    [TestFixture]
    [Category( "Database" )]
	public class SqlParameterQueryTest
        : DatabaseTestBase
	{
        /// <summary>
        /// Receives the folder that ImportData returns when SetupDatabase runs before each test.
        /// </summary>
        private IFolder _folder;

        /// <summary>
        /// Initializes the testcase.
        /// </summary>
		public SqlParameterQueryTest()
		    : base( new string[] {"RaltaDor.IceNet.Domain"} )
		{
		}

        /// <summary>
        /// Setup before each individual testrun.
        /// </summary>
        [SetUp]
        protected void SetUp()
        {
            // Runs the model and data import as one repository transaction, so every test starts
            // against the same freshly imported bookings.
            Repository.ExecuteTransaction( SetupDatabase );
        }

        /// <summary>
        /// Find ICR bookings with SQL parameters in query spec. and constraint values.
		/// </summary>
		[Test]
        public void FindBookingsTest()
		{
		    // Starts with an empty specification; fields, constraints and SQL parameters are
		    // appended to its lists below.
		    var querySpec = IceNetSdk.CreateFindQuerySpecification();

            querySpec.Name = "BookingsWithSqlParams";
            querySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            // A global range searches the whole repository, so no FolderId is set on the
            // parameters later, unlike a FolderTree query.
            querySpec.Range = FindRange.Global;

            // Each entry is added first and then configured through index Count - 1, which always
            // addresses the entry just added. The field Name is also the placeholder the SQL
            // expression uses, so {Name} and {Description} below depend on these names.
            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Id";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Id;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Name";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Name;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Description";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Description;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[ querySpec.Fields.Count - 1 ].Name = "Type";
            querySpec.Fields[ querySpec.Fields.Count - 1 ].ItemType = FindItemType.Object;
            querySpec.Fields[ querySpec.Fields.Count - 1 ].FieldType = FindFieldType.TypeName;

            // A Like constraint on the object name whose value is supplied at run time under the
            // name given in Parameter0Name.
            querySpec.Constraints.Add( new FindConstraint() );
            querySpec.Constraints[querySpec.Constraints.Count - 1].ItemType = FindItemType.Object;
            querySpec.Constraints[querySpec.Constraints.Count - 1].FieldType = FindFieldType.Name;
            querySpec.Constraints[querySpec.Constraints.Count - 1].ConstraintType = FindConstraintType.Like;
            querySpec.Constraints[querySpec.Constraints.Count - 1].Parameter0Name = "NamePattern";

            // Declares a typed String parameter so that {SomeText} in the SQL constraint can be
            // bound. Its value is supplied later under the same name.
            querySpec.SqlParameters.Add( new FindSqlParameter() );
            querySpec.SqlParameters[ querySpec.SqlParameters.Count - 1 ].Name = "SomeText";
            querySpec.SqlParameters[ querySpec.SqlParameters.Count - 1 ].ValueType = AttrValueType.String;

            querySpec.SqlConstraints.Add( new FindSqlConstraint() );
            // Braces name fields of this query ({Name}, {Description}) or declared SQL parameters
            // ({SomeText}). SomeText appears twice but gets a single value.
            querySpec.SqlConstraints[ querySpec.SqlConstraints.Count - 1 ].SqlExpression  = "{Name} = {SomeText} OR {Description} = {SomeText}";

            // The parameters object is taken from the compiled query, so it reflects the parameter
            // names the specification declares.
            var compiledQuery = Repository.CompileQuery( querySpec );

            var queryParams = (FindQueryParameters)compiledQuery.GetParameters();

            // Both keys must match a declared name: SomeText matches the SQL parameter and
            // NamePattern matches Parameter0Name of the Like constraint.
            queryParams.ConstraintValues.Add( new FindConstraintValue("SomeText",   "New Booking") );
            queryParams.ConstraintValues.Add( new FindConstraintValue("NamePattern", "*") );

            // ExecuteQuery returns the general result type, which is cast to DbTable for printing.
            var table = (DbTable)Repository.ExecuteQuery( compiledQuery, queryParams );

            DatabaseUtils.PrintResultSet( Console.Out, table );
        }

        /// <summary>
        /// Find ICR bookings and sub-query with SQL parameters in query spec. and constraint values.
        /// </summary>
        [Test]
        public void FindBookingsSubqueryTest()
        {
            var querySpec = IceNetSdk.CreateFindQuerySpecification();

            querySpec.Name = "BookingsWithSqlParams";
            querySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            querySpec.Range = FindRange.Global;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Id";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Id;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Name";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Name;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[querySpec.Fields.Count - 1].Name = "Description";
            querySpec.Fields[querySpec.Fields.Count - 1].ItemType = FindItemType.Object;
            querySpec.Fields[querySpec.Fields.Count - 1].FieldType = FindFieldType.Description;

            querySpec.Fields.Add( new FindField() );
            querySpec.Fields[ querySpec.Fields.Count - 1 ].Name = "Type";
            querySpec.Fields[ querySpec.Fields.Count - 1 ].ItemType = FindItemType.Object;
            querySpec.Fields[ querySpec.Fields.Count - 1 ].FieldType = FindFieldType.TypeName;

            querySpec.Constraints.Add( new FindConstraint() );
            querySpec.Constraints[querySpec.Constraints.Count - 1].ItemType = FindItemType.Object;
            querySpec.Constraints[querySpec.Constraints.Count - 1].FieldType = FindFieldType.Name;
            querySpec.Constraints[querySpec.Constraints.Count - 1].ConstraintType = FindConstraintType.Like;
            querySpec.Constraints[querySpec.Constraints.Count - 1].Parameter0Name = "NamePattern";

            // Setup sub-query.
            querySpec.Constraints.Add( new FindConstraint() );
            // An In constraint on the object Id restricts the outer bookings to the ids the
            // attached subquery returns.
            querySpec.Constraints[querySpec.Constraints.Count - 1].ItemType = FindItemType.Object;
            querySpec.Constraints[querySpec.Constraints.Count - 1].FieldType = FindFieldType.Id;
            querySpec.Constraints[querySpec.Constraints.Count - 1].ConstraintType = FindConstraintType.In;

            // Define sub-query.
            querySpec.Constraints[ querySpec.Constraints.Count - 1 ].Subquery = IceNetSdk.CreateFindQuerySpecification();
            // Subquery is read back and cast to FindQuerySpecification so its Fields,
            // SqlParameters and SqlConstraints can be filled.
            var subquerySpec = (FindQuerySpecification)querySpec.Constraints[ querySpec.Constraints.Count - 1 ].Subquery;

            // This Name is the key later used in SubqueryParameters to reach the subquery's own
            // parameter values.
            subquerySpec.Name = "BookingsWithNewDate";
            subquerySpec.ObjTypeName = "RaltaDor.ICR.Booking";
            subquerySpec.Range = FindRange.Global;

            subquerySpec.Fields.Add( new FindField() );
            // The subquery selects only the Id field, which supplies the id list for the outer In
            // constraint.
            subquerySpec.Fields[ subquerySpec.Fields.Count - 1 ].Name = "Id2";
            subquerySpec.Fields[ subquerySpec.Fields.Count - 1 ].ItemType = FindItemType.Object;
            subquerySpec.Fields[ subquerySpec.Fields.Count - 1 ].FieldType = FindFieldType.Id;

            subquerySpec.Constraints.Add( new FindConstraint() );
            subquerySpec.Constraints[ subquerySpec.Constraints.Count - 1 ].ItemType = FindItemType.Object;
            subquerySpec.Constraints[ subquerySpec.Constraints.Count - 1 ].FieldType = FindFieldType.CreatedOn;
			// This Symbol constraint has no Parameter0Name. Its Name, BookingCreatedOn, is what
			// the subquery's SQL expression refers to in braces, standing for the CreatedOn field.
			subquerySpec.Constraints[ subquerySpec.Constraints.Count - 1 ].ConstraintType = FindConstraintType.Symbol;
            subquerySpec.Constraints[ subquerySpec.Constraints.Count - 1 ].Name = "BookingCreatedOn";

            subquerySpec.SqlParameters.Add( new FindSqlParameter() );
            subquerySpec.SqlParameters[ subquerySpec.SqlParameters.Count - 1 ].Name = "OldDate";
            // OldDate is declared on the subquery, not on the outer query, so its value belongs in
            // the subquery's parameters.
            subquerySpec.SqlParameters[ subquerySpec.SqlParameters.Count - 1 ].ValueType = AttrValueType.DateTime;

            subquerySpec.SqlConstraints.Add( new FindSqlConstraint() );
            // Compares the named CreatedOn symbol against the DateTime parameter.
            subquerySpec.SqlConstraints[ subquerySpec.SqlConstraints.Count - 1 ].SqlExpression  = "{BookingCreatedOn} > {OldDate}";

            // Define SQL parameters and constraints of query.
            querySpec.SqlParameters.Add( new FindSqlParameter() );
            // The outer query declares its own String parameter, as in the previous test.
            querySpec.SqlParameters[ querySpec.SqlParameters.Count - 1 ].Name = "SomeText";
            querySpec.SqlParameters[ querySpec.SqlParameters.Count - 1 ].ValueType = AttrValueType.String;

            querySpec.SqlConstraints.Add( new FindSqlConstraint() );
            querySpec.SqlConstraints[ querySpec.SqlConstraints.Count - 1 ].SqlExpression  = "{Name} = {SomeText} OR {Description} = {SomeText}";

            // Compile query and execute.
            var compiledQuery = Repository.CompileQuery( querySpec );

            // The outer parameters take only the values for the outer query's names.
            var queryParams = (FindQueryParameters)compiledQuery.GetParameters();
            queryParams.ConstraintValues.Add( new FindConstraintValue("SomeText",   "New Booking") );
            queryParams.ConstraintValues.Add( new FindConstraintValue("NamePattern", "*") );

            var subQueryParams = (FindQueryParameters)(queryParams.SubqueryParameters[ "BookingsWithNewDate" ]);
            // Run at 12:00 UTC, this passes 12:00 UTC ten days earlier, so the subquery keeps
            // bookings created after that moment.
            subQueryParams.ConstraintValues.Add( new FindConstraintValue("OldDate", DateTime.UtcNow.AddDays(-10)) );

            var table = (DbTable)Repository.ExecuteQuery( compiledQuery, queryParams );

            DatabaseUtils.PrintResultSet( Console.Out, table );
        }

        /// <summary>
        /// Builds the same nested query as the previous test from XML. It skips CompileQuery:
        /// parameters come straight from the specification, which is also passed to ExecuteQuery.
        /// </summary>
        [Test]
        public void FindBookingsSubqueryXmlTest()
		{
		    // The XML attributes mirror the properties set in code above. The '>' inside
		    // SqlExpression is valid in an XML attribute value; only '<' and '&' must be escaped
		    // there.
		    var querySpec = DatabaseUtils.GetFindQuerySpecification(
		        @"<FindQuery Name='BookingsWithSqlParams' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
			        <Field Name='Id' ItemType='Object' FieldType='Id' />
			        <Field Name='Name' ItemType='Object' FieldType='Name' />
			        <Field Name='Description' ItemType='Object' FieldType='Description' />
			        <Field Name='Type' ItemType='Object' FieldType='TypeName' />
			        <Constraint  ItemType='Object' FieldType='Name' ConstraintType='Like' Parameter0Name='NamePattern' />
			        <Constraint  ItemType='Object' FieldType='Id' ConstraintType='In'>
                        <FindQuery Name='BookingsWithNewDate' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
                            <Field Name='Id2' ItemType='Object' FieldType='Id' />
                            <Constraint Name='BookingCreatedOn' ItemType='Object' FieldType='CreatedOn' ConstraintType='Symbol' />
                            <SqlParameter Name='OldDate' ValueType='DateTime' />
                            <SqlConstraint SqlExpression='{BookingCreatedOn} > {OldDate}' />
                        </FindQuery>
			        </Constraint>
                    <SqlParameter Name='SomeText' ValueType='String' />
                    <SqlConstraint SqlExpression='{Name} = {SomeText} OR {Description} = {SomeText}' />
		        </FindQuery>" );

            // The parameters object already contains an entry for the nested FindQuery, which is
            // looked up by its Name below.
            var queryParams = (FindQueryParameters)querySpec.GetParameters();
            queryParams.ConstraintValues.Add( new FindConstraintValue("SomeText",   "New Booking") );
            queryParams.ConstraintValues.Add( new FindConstraintValue("NamePattern", "*") );

            // The key must equal the Name attribute of the inner FindQuery.
            var subQueryParams = (FindQueryParameters)(queryParams.SubqueryParameters[ "BookingsWithNewDate" ]);
            subQueryParams.ConstraintValues.Add( new FindConstraintValue("OldDate", DateTime.UtcNow.AddDays(-10)) );

            var table = (DbTable)Repository.ExecuteQuery( querySpec, queryParams );

            // Prints to the test base's OutputText writer rather than to Console.Out.
            DatabaseUtils.PrintResultSet( OutputText.TextWriter, table );
        }

		/// <summary>
		/// Same test <see cref="FindBookingsSubqueryXmlTest"/> but SqlParameter moved from subquery to main query.
		/// </summary>
        [Test( Description="Same test FindBookingsSubqueryXmlTestbut SqlParameter moved from subquery to main query." )]
        public void FindBookingsSubqueryXmlParameterScopeTest()
        {
            // Differs from the previous XML only in where OldDate is declared. The subquery's
            // SqlConstraint still refers to {OldDate}, but the parameter is declared on the
            // enclosing query.
            var querySpec = DatabaseUtils.GetFindQuerySpecification(
                @"<FindQuery Name='BookingsWithSqlParams' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
			        <Field Name='Id' ItemType='Object' FieldType='Id' />
			        <Field Name='Name' ItemType='Object' FieldType='Name' />
			        <Field Name='Description' ItemType='Object' FieldType='Description' />
			        <Field Name='Type' ItemType='Object' FieldType='TypeName' />
			        <Constraint  ItemType='Object' FieldType='Name' ConstraintType='Like' Parameter0Name='NamePattern' />
			        <Constraint  ItemType='Object' FieldType='Id' ConstraintType='In'>
                        <FindQuery Name='BookingsWithNewDate' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
                            <Field Name='Id2' ItemType='Object' FieldType='Id' />
                            <Constraint Name='BookingCreatedOn' ItemType='Object' FieldType='CreatedOn' ConstraintType='Symbol' />
                            <SqlConstraint SqlExpression='{BookingCreatedOn} > {OldDate}' />
                        </FindQuery>
			        </Constraint>
                    <SqlParameter Name='SomeText' ValueType='String' />
                    <SqlParameter Name='OldDate' ValueType='DateTime' />
                    <SqlConstraint SqlExpression='{Name} = {SomeText} OR {Description} = {SomeText}' />
		        </FindQuery>" );

            // No SubqueryParameters lookup is made, because no parameter is declared on the
            // subquery itself.
            var queryParams = (FindQueryParameters)querySpec.GetParameters();
            queryParams.ConstraintValues.Add( new FindConstraintValue("SomeText",   "New Booking") );
            queryParams.ConstraintValues.Add( new FindConstraintValue("NamePattern", "*") );
            // OldDate goes on the top-level values, matching its declaration on the outer query.
            queryParams.ConstraintValues.Add( new FindConstraintValue("OldDate", DateTime.UtcNow.AddDays(-10)) );

            var table = (DbTable)Repository.ExecuteQuery( querySpec, queryParams );

            DatabaseUtils.PrintResultSet( OutputText.TextWriter, table );
        }

        /// <summary>
        /// An expand query starts at an anchor object and follows the CustomerBookings relationship
        /// forward. Fields and constraints are placed inside the Step, while the SQL parameter and
        /// SQL constraint sit on the ExpandQuery itself.
        /// </summary>
        [Test]
        public void ExpandBookingsOfCustomerSubqueryTest()
        {
            // The nested FindQuery, with its OldDate parameter, is the same as in the find tests.
            var querySpec = DatabaseUtils.GetExpandQuerySpecification(
                @"<ExpandQuery Name='BookingsOfCustomer' AnchorType='Object'>
                    <Step RelTypeName='RaltaDor.ICR.CustomerBookings' RelDirection='Forward'>
			            <Field Name='Id' ItemType='Object' FieldType='Id' />
			            <Field Name='Name' ItemType='Object' FieldType='Name' />
			            <Field Name='Description' ItemType='Object' FieldType='Description' />
			            <Field Name='Type' ItemType='Object' FieldType='TypeName' />
			            <Constraint  ItemType='Object' FieldType='Name' ConstraintType='Like' Parameter0Name='NamePattern' />
			            <Constraint  ItemType='Object' FieldType='Id' ConstraintType='In'>
                            <FindQuery Name='BookingsWithNewDate' ObjTypeName='RaltaDor.ICR.Booking' IsExactType='false' Range='Global'>
                                <Field Name='Id2' ItemType='Object' FieldType='Id' />
                                <Constraint Name='BookingCreatedOn' ItemType='Object' FieldType='CreatedOn' ConstraintType='Symbol' />
                                <SqlParameter Name='OldDate' ValueType='DateTime' />
                                <SqlConstraint SqlExpression='{BookingCreatedOn} > {OldDate}' />
                            </FindQuery>
			            </Constraint>
                    </Step>
                    <SqlParameter Name='SomeText' ValueType='String' />
                    <SqlConstraint SqlExpression='{Name} = {SomeText} OR {Description} = {SomeText}' />
		        </ExpandQuery>" );

            // Indexing [0] throws when no Customer with that name exists, so the imported data
            // must contain it.
            var customer = ModelUtils.GetObjectsWithName( Repository, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ),
                false, FindRange.Global, null, "alice.smith", 0 )[0];

            // Set parameters for expand query
            var queryParams = (ExpandQueryParameters)querySpec.GetParameters();
            // Sets the customer as the starting object of the relationship step.
            queryParams.AnchorObjectId = customer.Id;
            // Top-level values of an expand query use ExpandConstraintValue, under the same names
            // as in the find tests.
            queryParams.ConstraintValues.Add( new ExpandConstraintValue("SomeText",   "New Booking") );
            queryParams.ConstraintValues.Add( new ExpandConstraintValue("NamePattern", "*") );

            // The nested query is a FindQuery, so its parameters cast to FindQueryParameters and
            // take FindConstraintValue.
            var subQueryParams = (FindQueryParameters)(queryParams.SubqueryParameters[ "BookingsWithNewDate" ]);
            subQueryParams.ConstraintValues.Add( new FindConstraintValue("OldDate", DateTime.UtcNow.AddDays(-10)) );

            // This overload takes the uncompiled specification, as in the XML find tests.
            var table = (DbTable)Repository.ExecuteQuery( querySpec, queryParams );

            DatabaseUtils.PrintResultSet( OutputText.TextWriter, table );
        }

        /// <summary>
        /// Uses code generated queried ICR.Bookings.
        /// </summary>
        [Test]
        public void ExpandBookingsOfCustomerSubqueryBobTest()
        {
            // Uses the same customer lookup as the previous test; an exception is thrown if none
            // is found.
            var customer = ModelUtils.GetObjectsWithName( Repository, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ),
                false, FindRange.Global, null, "alice.smith", 0 )[0];

            // Runs the expand query of the previous test through a typed query class instead of an
            // XML specification.
            var query = new BookingsOfCustomerWithSqlParametersQuery( Repository );

            // Values are passed by position; the inline labels give which query name each one
            // fills, with OldDate again ten days before now in UTC.
            var result = query.Execute(customer.Id,
                "*",    // NamePattern
                "New Booking",  // SomeText
                DateTime.UtcNow.AddDays(-10),   // OldDate
                0   // MaxHits
                );

            // Each result item exposes Id, Name, Description and Type, matching the four fields
            // the XML version selects.
            foreach( var book in result )
            {
                OutputText.WriteLine( book.Id + "|" + book.Name + "|" + book.Description + "|" + book.Type );
            }
        }

        /// <summary>
        /// Imports embedded resources of this test assembly by manifest resource name, which is the
        /// default namespace plus the file path. The model is imported before the data, whose
        /// Booking and Customer objects are of types the model defines.
        /// </summary>
        private void SetupDatabase()
        {
            // The model resource provides the RaltaDor.ICR types named in the queries, such as
            // Booking, Customer and CustomerBookings.
            ImportModel( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Query.RaltaDor.ICR.icemodel" );
            // Keeps the folder returned for the imported bookings data.
            _folder = ImportData( GetType().Assembly,
                "RaltaDor.IceNet.Test.Base.Database.Query.ICR.Bookings.icedata" );
        }
	}
}
