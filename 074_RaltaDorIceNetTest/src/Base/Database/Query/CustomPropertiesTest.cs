/*
 * Tests find queries that pick App.Object items by name/value pairs stored as PropName and
 * PropValue attributes on Props.ObjectProperties relationships. Before each test, SetUp builds the
 * model in a transaction. Each test then creates objects inside a transaction and runs a query.
 * One test assembles a flat specification in code. The other parses an XML specification whose
 * outer query requires the object Id to be in each of three subqueries. Results and folder
 * contents are printed to the console, and nothing is asserted about them.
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
	[TestFixture, Category("Database")]
	public class CustomPropertiesTest : DatabaseTestBase
	{
		public CustomPropertiesTest() : base()
		{
		}

		/// <summary>
		/// Runs before every test, so the by-name lookups of Props.ObjectProperties and App.Object
		/// in the data methods depend on the types created here.
		/// </summary>
		[SetUp]
		protected void SetUp()
		{
			// The cast turns CreateModel into a Transactional delegate, so the whole model is
			// built within one ExecuteTransaction call.
			Repository.ExecuteTransaction((Transactional)((CreateModel)));
		}

		[Test]
		public void PropertiesQueryTest()
		{
			// Objects are created and queried inside the same transaction, so the query runs
			// against the data just written.
			Repository.ExecuteTransaction((Transactional) ((CreateDataAndQuery)));
		}

		[Test]
		public void PropertiesQueryMultiConstraintTest()
		{
			// Unlike PropertiesQueryTest, only the data goes through the transaction; the query
			// below compiles and runs after ExecuteTransaction has returned.
			Repository.ExecuteTransaction((Transactional) ((CreateData)));

			PrintData(Console.Out, new IFolder[] {Repository.RootFolder});

			// Each subquery follows Props.ObjectProperties forward from an object and constrains
			// PropName and PropValue; the outer Id In constraints make an App.Object (or subtype,
			// since IsExactType is false) match only when its Id appears in all three subquery
			// results. Traced on CreateData: every O1 carries N1/V1, N2/V2 and N3/V3, while no O2
			// has any relationship with PropName N3, so Property3 alone keeps every O2 out.
			var findModelQuerySpecification = DatabaseUtils.GetFindQuerySpecification(
				@"<FindQuery Name='PropertiesQueryMultiConstraint' ObjTypeName='App.Object' IsExactType='false' Range='Global'>
                    <Constraint ItemType='Object' FieldType='Id' ConstraintType='In'>
                        <FindQuery Name='Property1' ObjTypeName='Core.Object' IsExactType='false' Range='Global'>
                            <Constraint Parameter0Name='propName1'  ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropName'  ConstraintType='Equal' />
                            <Constraint Parameter0Name='propValue1' ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropValue' ConstraintType='Equal' />
	                        <Field Name='Id1' ItemType='Object' FieldType='Id' />
                        </FindQuery>
                    </Constraint>
                    <Constraint ItemType='Object' FieldType='Id' ConstraintType='In'>
                        <FindQuery Name='Property2' ObjTypeName='Core.Object' IsExactType='false' Range='Global'>
                            <Constraint Parameter0Name='propName2'  ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropName'  ConstraintType='Equal' />
                            <Constraint Parameter0Name='propValue2' ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropValue' ConstraintType='Equal' />
	                        <Field Name='Id2' ItemType='Object' FieldType='Id' />
                        </FindQuery>
                    </Constraint>
                    <Constraint ItemType='Object' FieldType='Id' ConstraintType='In'>
                        <FindQuery Name='Property3' ObjTypeName='Core.Object' IsExactType='false' Range='Global'>
                            <Constraint Parameter0Name='propName3'  ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropName'  ConstraintType='Equal' />
                            <Constraint Parameter0Name='propValue3' ItemType='Relationship' AddStepRelTypeName='Props.ObjectProperties' AddStepRelDirection='Forward' FieldType='Attribute' AttrDefDeclTypeName='Props.ObjectProperties' AttrDefName='PropValue' ConstraintType='Equal' />
	                        <Field Name='Id3' ItemType='Object' FieldType='Id' />
                        </FindQuery>
                    </Constraint>
                    <Field Name='Id'   ItemType='Object' FieldType='Id' />
                    <Field Name='Name' ItemType='Object' FieldType='Name' />
                </FindQuery>");

			// The compiled query holds only the structure; the property names and values are
			// supplied later through queryParameters.
			var compiledQuery = Repository.CompileQuery(findModelQuerySpecification);

			// Subquery parameters are looked up by the subquery Name attribute
			// ("Property1".."Property3"), and each FindConstraintValue is keyed by a
			// Parameter0Name from the XML, so these strings must stay in step with the
			// specification text.
			var queryParameters = (FindQueryParameters) findModelQuerySpecification.GetParameters();

			((FindQueryParameters)queryParameters.SubqueryParameters["Property1"]).ConstraintValues.Add(
					new FindConstraintValue("propName1", "N1"));
			((FindQueryParameters)queryParameters.SubqueryParameters["Property1"]).ConstraintValues.Add(
					new FindConstraintValue("propValue1", "V1"));

			((FindQueryParameters)queryParameters.SubqueryParameters["Property2"]).ConstraintValues.Add(
					new FindConstraintValue("propName2", "N2"));
			((FindQueryParameters)queryParameters.SubqueryParameters["Property2"]).ConstraintValues.Add(
					new FindConstraintValue("propValue2", "V2"));

			((FindQueryParameters)queryParameters.SubqueryParameters["Property3"]).ConstraintValues.Add(
					new FindConstraintValue("propName3", "N3"));
			((FindQueryParameters)queryParameters.SubqueryParameters["Property3"]).ConstraintValues.Add(
					new FindConstraintValue("propValue3", "V3"));

			// The result is cast to DbTable so that PrintResultSet can write its rows.
			var resultSet = (DbTable)Repository.ExecuteQuery(compiledQuery, queryParameters);

			DatabaseUtils.PrintResultSet(Console.Out, resultSet);
		}

		/// <summary>
		/// The relationship type runs from the root object type to itself with 0..n cardinality at
		/// both ends, so any object can hold any number of property relationships, including ones
		/// that point back to itself. PropName and PropValue are declared on the relationship
		/// rather than on the object, and the queries' AttrDefDeclTypeName refers to them there.
		/// </summary>
		void CreateModel()
		{
			IPackage props = Repository.CreatePackage("Props", "Props", "", "1.0.0.0");
			IObjType propObjType     = Repository.CreateObjType    ("Props.Object",   "Property Object", "", true, props);
			IAttrType propNameType  = Repository.CreateAttrType   ("Props.PropName",  "Property Name", "", AttrValueType.String, "", "", props);
			IAttrType propValueType = Repository.CreateAttrType   ("Props.PropValue", "Property Value", "", AttrValueType.String, "", "", props);
			var objectProperties = Repository.CreateRelType("Props.ObjectProperties", "Object Properties", "", "", "", Cardinality.C0_n, Cardinality.C0_n, false, false, props);
			objectProperties.AddObjType(Repository.RootObjType, Direction.From);
			objectProperties.AddObjType(Repository.RootObjType, Direction.To);
			objectProperties.CreateAttrDef("PropName",  "Property Name",  "", propNameType);
			objectProperties.CreateAttrDef("PropValue", "Property Value", "", propValueType);

			IPackage app = Repository.CreatePackage("App", "App", "", "1.0.0.0");
			// App declares its dependency on Props before App.Object takes the Props.Object type
			// as its supertype.
			app.AddDependency(props);
			IObjType appObjType = Repository.CreateObjType("App.Object", "App Object", "", false, app);
			appObjType.AddSupertype(propObjType);
		}

		/// <summary>
		/// Builds O1 with pairs N1/V1, N2/V2 and N3/V3, and O2 with N1/"---" and N2/V2, then
		/// queries with two name/value pairs (N1/V1 and N2/V2). O2 shares N2/V2 with O1 but differs
		/// on the N1 value, which makes it the case the N1/V1 constraints are meant to tell apart.
		/// </summary>
		void CreateDataAndQuery()
		{
			var objectPropertiesRel = Repository.GetRelTypeByName("Props.ObjectProperties");
			var obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O1", "");
			// Source and target are the same object, so each property is a self-loop and both the
			// Forward and the Reverse step reach the same relationship.
			var prop1 = objectPropertiesRel.CreateRelationship(obj, obj, "");
			prop1.SetAttrValue("PropName",  "N1");
			prop1.SetAttrValue("PropValue", "V1");
			var prop2 = objectPropertiesRel.CreateRelationship(obj, obj, "");
			prop2.SetAttrValue("PropName",  "N2");
			prop2.SetAttrValue("PropValue", "V2");
			var prop3 = objectPropertiesRel.CreateRelationship(obj, obj, "");
			prop3.SetAttrValue("PropName",  "N3");
			prop3.SetAttrValue("PropValue", "V3");

			obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O2", "");
			var prop4 = objectPropertiesRel.CreateRelationship(obj, obj, "");
			prop4.SetAttrValue("PropName",  "N1");
			prop4.SetAttrValue("PropValue", "---");
			var prop5 = objectPropertiesRel.CreateRelationship(obj, obj, "");
			prop5.SetAttrValue("PropName",  "N2");
			prop5.SetAttrValue("PropValue", "V2");

			PrintData(Console.Out, new IFolder[] {Repository.RootFolder});

			// Each field and constraint is appended and then configured through index Count - 1,
			// which always refers to the item just added.
			var QS = IceNetSdk.CreateFindQuerySpecification();
			QS.Name = "FindByProps";
			QS.ObjTypeName = "App.Object";
			QS.IsExactType = false;
			QS.Range = FindRange.Global;
			// The only output column is the object's Name.
			QS.Fields.Add(new FindField());
			QS.Fields[QS.Fields.Count - 1].Name = "Name";
			QS.Fields[QS.Fields.Count - 1].ItemType  = FindItemType.Object;
			QS.Fields[QS.Fields.Count - 1].FieldType = FindFieldType.Name;
			QS.Constraints.Add(new FindConstraint());
			QS.Constraints[QS.Constraints.Count - 1].Name = "Prop-Name-1";
			QS.Constraints[QS.Constraints.Count - 1].ItemType = FindItemType.Relationship;
			QS.Constraints[QS.Constraints.Count - 1].FieldType = FindFieldType.Attribute;
			QS.Constraints[QS.Constraints.Count - 1].AttrDefDeclTypeName = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AttrDefName = "PropName";
			QS.Constraints[QS.Constraints.Count - 1].ConstraintType = FindConstraintType.Equal;
			QS.Constraints[QS.Constraints.Count - 1].Parameter0Name = "propName1";
			// AddSteps is assigned a new list before the step is added; the step moves from the
			// object onto its Props.ObjectProperties relationships, where the attribute constraint
			// is applied.
			QS.Constraints[QS.Constraints.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			QS.Constraints[QS.Constraints.Count - 1].AddSteps.Add(new FindAddStep());
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelTypeName  = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
			QS.Constraints.Add(new FindConstraint());
			QS.Constraints[QS.Constraints.Count - 1].Name = "Prop-Value-1";
			QS.Constraints[QS.Constraints.Count - 1].ItemType = FindItemType.Relationship;
			QS.Constraints[QS.Constraints.Count - 1].FieldType = FindFieldType.Attribute;
			QS.Constraints[QS.Constraints.Count - 1].AttrDefDeclTypeName = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AttrDefName = "PropValue";
			QS.Constraints[QS.Constraints.Count - 1].ConstraintType = FindConstraintType.Equal;
			QS.Constraints[QS.Constraints.Count - 1].Parameter0Name = "propValue1";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			QS.Constraints[QS.Constraints.Count - 1].AddSteps.Add(new FindAddStep());
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelTypeName  = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Forward;
			QS.Constraints.Add(new FindConstraint());
			QS.Constraints[QS.Constraints.Count - 1].Name = "Prop-Name-2";
			QS.Constraints[QS.Constraints.Count - 1].ItemType = FindItemType.Relationship;
			QS.Constraints[QS.Constraints.Count - 1].FieldType = FindFieldType.Attribute;
			QS.Constraints[QS.Constraints.Count - 1].AttrDefDeclTypeName = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AttrDefName = "PropName";
			QS.Constraints[QS.Constraints.Count - 1].ConstraintType = FindConstraintType.Equal;
			QS.Constraints[QS.Constraints.Count - 1].Parameter0Name = "propName2";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			QS.Constraints[QS.Constraints.Count - 1].AddSteps.Add(new FindAddStep());
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelTypeName  = "Props.ObjectProperties";
			// The second pair walks the relationship in Reverse, and because every property is a
			// self-loop this reaches the same relationships as Forward.
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;
			QS.Constraints.Add(new FindConstraint());
			QS.Constraints[QS.Constraints.Count - 1].Name = "Prop-Value-2";
			QS.Constraints[QS.Constraints.Count - 1].ItemType = FindItemType.Relationship;
			QS.Constraints[QS.Constraints.Count - 1].FieldType = FindFieldType.Attribute;
			QS.Constraints[QS.Constraints.Count - 1].AttrDefDeclTypeName = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AttrDefName = "PropValue";
			QS.Constraints[QS.Constraints.Count - 1].ConstraintType = FindConstraintType.Equal;
			QS.Constraints[QS.Constraints.Count - 1].Parameter0Name = "propValue2";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps = new System.Collections.Generic.List<FindAddStep>();
			QS.Constraints[QS.Constraints.Count - 1].AddSteps.Add(new FindAddStep());
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelTypeName  = "Props.ObjectProperties";
			QS.Constraints[QS.Constraints.Count - 1].AddSteps[0].RelDirection = RelDirection.Reverse;

			var compiledQuery = Repository.CompileQuery(QS);

			// The keys passed to FindConstraintValue repeat the Parameter0Name values set on the
			// four constraints above.
			var queryParameters = (FindQueryParameters)QS.GetParameters();
			queryParameters.ConstraintValues.Add(new FindConstraintValue("propName1", "N1"));
			queryParameters.ConstraintValues.Add(new FindConstraintValue("propValue1", "V1"));
			queryParameters.ConstraintValues.Add(new FindConstraintValue("propName2", "N2"));
			queryParameters.ConstraintValues.Add(new FindConstraintValue("propValue2", "V2"));

			var resultSet = (DbTable)Repository.ExecuteQuery(compiledQuery, queryParameters);

			DatabaseUtils.PrintResultSet(Console.Out, resultSet);
		}

		/// <summary>
		/// Ten iterations each create an O1 and an O2 with the same pairs as CreateDataAndQuery,
		/// leaving 20 objects in the root folder whose names repeat ten times each.
		/// </summary>
		void CreateData()
		{
			for (int i=0; i<10; i++)
			{
				var objectPropertiesRel = Repository.GetRelTypeByName("Props.ObjectProperties");
				var obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O1", "");
				var prop1 = objectPropertiesRel.CreateRelationship(obj, obj, "");
				prop1.SetAttrValue("PropName",  "N1");
				prop1.SetAttrValue("PropValue", "V1");
				var prop2 = objectPropertiesRel.CreateRelationship(obj, obj, "");
				prop2.SetAttrValue("PropName",  "N2");
				prop2.SetAttrValue("PropValue", "V2");
				var prop3 = objectPropertiesRel.CreateRelationship(obj, obj, "");
				prop3.SetAttrValue("PropName",  "N3");
				prop3.SetAttrValue("PropValue", "V3");

				obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O2", "");
				var prop4 = objectPropertiesRel.CreateRelationship(obj, obj, "");
				prop4.SetAttrValue("PropName",  "N1");
				prop4.SetAttrValue("PropValue", "---");
				var prop5 = objectPropertiesRel.CreateRelationship(obj, obj, "");
				prop5.SetAttrValue("PropName",  "N2");
				prop5.SetAttrValue("PropValue", "V2");
			}
		}
	}
}
