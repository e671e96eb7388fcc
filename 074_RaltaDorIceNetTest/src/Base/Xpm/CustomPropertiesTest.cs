/*
 * Tests finding objects by name/value properties. Each property is a relationship of the
 * Props.ObjectProperties type from an object to itself, and it carries PropName and PropValue
 * string attributes. SetUp builds the type vocabulary before each test. Each test then seeds
 * objects, builds a find query either in code through addPropertyConstraint or from XML, compiles
 * it, binds parameter values by name and prints the result table. The tests contain no assertions,
 * so they fail only when a call throws.
 */
using NUnit.Framework;
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Xpm
{
    [TestFixture]
    [Category("Database")]
	public class CustomPropertiesTest : XpmTestBase
	{
		public CustomPropertiesTest()
		{
		}

		/// <summary>
		/// Runs before each test. The data-seeding methods look up "Props.ObjectProperties" and
		/// "App.Object" by name, so this vocabulary must exist before them.
		/// </summary>
		[SetUp]
		protected void SetUp()
		{
            Repository.ExecuteTransaction(() =>
            {
				dbEstablishSuiteVocabulary();
			});			
		}

		[Test]
		public void PropertiesQueryTest()
		{
			Repository.ExecuteTransaction(() =>
			{
                // The data is seeded in the same transaction that then runs the query.
                dbEstablishSuiteData();

				PrintData(Console.Out, new IFolder[] { Repository.RootFolder });

				// The query selects App.Object items across the whole repository. With IsExactType
				// false it is not limited to the exact type.
				FindQuerySpecification querySpec = IceNetSdk.CreateFindQuerySpecification();
				querySpec.Name = "FindByProps";
				querySpec.ObjTypeName = "App.Object";
				querySpec.IsExactType = false;
				querySpec.Range = FindRange.Global;

				// This is the only output column: the object's Name.
				FindField field = new FindField();
				querySpec.Fields.Add(field);
				field.Name = "Name";
				field.ItemType = FindItemType.Object;
				field.FieldType = FindFieldType.Name;

				// The first pair of constraints follows the relationship Forward and the second
				// pair Reverse. Because every property relationship links an object to itself,
				// both directions lead from an object to its own properties. In the seeded data,
				// only O1 has both N1 with V1 and N2 with V2; O2 pairs N1 with "---".
				addPropertyConstraint(querySpec, "Prop-Name-1", "PropName", "propName1", RelDirection.Forward);
				addPropertyConstraint(querySpec, "Prop-Value-1", "PropValue", "propValue1", RelDirection.Forward);
				addPropertyConstraint(querySpec, "Prop-Name-2", "PropName", "propName2", RelDirection.Reverse);
				addPropertyConstraint(querySpec, "Prop-Value-2", "PropValue", "propValue2", RelDirection.Reverse);

				// The query is compiled from the specification before any values exist. Values are
				// supplied separately at execution through the parameter object taken from the
				// same specification.
				ICompiledQuery query = Repository.CompileQuery(querySpec);

				// Each FindConstraintValue is matched to a constraint through the Parameter0Name
				// given to addPropertyConstraint, such as "propName1".
				FindQueryParameters queryParams = (FindQueryParameters)querySpec.GetParameters();
				queryParams.ConstraintValues.Add(new FindConstraintValue("propName1", "N1"));
				queryParams.ConstraintValues.Add(new FindConstraintValue("propValue1", "V1"));
				queryParams.ConstraintValues.Add(new FindConstraintValue("propName2", "N2"));
				queryParams.ConstraintValues.Add(new FindConstraintValue("propValue2", "V2"));

				// The result is cast to DbTable so the table can be printed.
				DbTable result = (DbTable)Repository.ExecuteQuery(query, queryParams);
				DatabaseUtils.PrintResultSet(Console.Out, result);
			});							
		}

		[Test]
		public void PropertiesQueryMultiConstraintTest()
		{
			// Only the seeding runs inside a transaction here. The print, compile and query below
			// run after ExecuteTransaction returns.
			Repository.ExecuteTransaction(() =>
			{
                dbEstablishProperties();
			});

			// Print repository data:
			PrintData(Console.Out, new IFolder[] { Repository.RootFolder });

			//-------------------------------------------------------

            FindQuerySpecification querySpec = DatabaseUtils.GetFindQuerySpecification(@"<FindQuery Name='PropertiesQueryMultiConstraint' ObjTypeName='App.Object' IsExactType='false' Range='Global'>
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
			// The XML's outer query constrains its Id to be In each of three nested subqueries.
			// Each subquery selects Core.Object ids having a Forward property relationship with a
			// given PropName and PropValue. Parameter values for a subquery are not added to the
			// outer ConstraintValues. They go under SubqueryParameters, keyed by the subquery Name
			// ('Property1', 'Property2', 'Property3').
			ICompiledQuery query1 = Repository.CompileQuery(querySpec);

			// Dynamic constraint-based query:
			FindQueryParameters queryParams = (FindQueryParameters)querySpec.GetParameters();
			((FindQueryParameters)queryParams.SubqueryParameters["Property1"]).ConstraintValues.Add(new FindConstraintValue("propName1", "N1"));
			((FindQueryParameters)queryParams.SubqueryParameters["Property1"]).ConstraintValues.Add(new FindConstraintValue("propValue1", "V1"));
			((FindQueryParameters)queryParams.SubqueryParameters["Property2"]).ConstraintValues.Add(new FindConstraintValue("propName2", "N2"));
			((FindQueryParameters)queryParams.SubqueryParameters["Property2"]).ConstraintValues.Add(new FindConstraintValue("propValue2", "V2"));
			((FindQueryParameters)queryParams.SubqueryParameters["Property3"]).ConstraintValues.Add(new FindConstraintValue("propName3", "N3"));
			((FindQueryParameters)queryParams.SubqueryParameters["Property3"]).ConstraintValues.Add(new FindConstraintValue("propValue3", "V3"));

			// With dbEstablishProperties data, only the ten O1 objects have all three pairs N1/V1,
			// N2/V2 and N3/V3. No O2 has an N3 property.
			DbTable result1 = (DbTable)Repository.ExecuteQuery(query1, queryParams);
			DatabaseUtils.PrintResultSet(Console.Out, result1);

			//-------------------------------------------------------
		}

		/// <summary>
		/// Appends one Equal constraint to querySpec. The constraint tests attribute attrDefName of
		/// a Props.ObjectProperties relationship, reached by a single add step in relDirection. The
		/// constraint is added to the list before its fields are set; it is the same object either
		/// way. Each call gives the constraint a fresh AddSteps list holding exactly one step.
		/// </summary>
		static void addPropertyConstraint(FindQuerySpecification querySpec, string name, string attrDefName, string parameterName, RelDirection relDirection)
		{
			FindConstraint constraint = new FindConstraint();
			querySpec.Constraints.Add(constraint);
			constraint.Name = name;
			constraint.ItemType = FindItemType.Relationship;
			constraint.FieldType = FindFieldType.Attribute;
			constraint.AttrDefDeclTypeName = "Props.ObjectProperties";
			constraint.AttrDefName = attrDefName;
			constraint.ConstraintType = FindConstraintType.Equal;
			constraint.Parameter0Name = parameterName;
			constraint.AddSteps = new List<FindAddStep>();

			FindAddStep addStep = new FindAddStep();
			constraint.AddSteps.Add(addStep);
			addStep.RelTypeName = "Props.ObjectProperties";
			addStep.RelDirection = relDirection;
		}

		void dbEstablishSuiteVocabulary()
		{
			// The "Props" package holds the reusable property model; the "App" package later
			// declares a dependency on it.
			IPackage package = Repository.CreatePackage("Props", "Props", "", "1.0.0.0");
			IObjType objType = Repository.CreateObjType("Props.Object", "Property Object", "", true, package);
			IAttrType nameAttrType = Repository.CreateAttrType("Props.PropName", "Property Name", "", AttrValueType.String, "", "", package);
			IAttrType valueAttrType = Repository.CreateAttrType("Props.PropValue", "Property Value", "", AttrValueType.String, "", "", package);
			// Both ends have 0..n cardinality, so an object can carry any number of property
			// relationships.
			IRelType relType = Repository.CreateRelType("Props.ObjectProperties", "Object Properties", "", "", "",
				Cardinality.C0_n, Cardinality.C0_n, false, false, package);

			// The root object type is registered at both the From and To ends. That lets any
			// object be linked to itself, which is how the seeding methods store properties.
			relType.AddObjType(Repository.RootObjType, Direction.From);
			relType.AddObjType(Repository.RootObjType, Direction.To);

			// Constraints refer to these attribute definitions by AttrDefName
			// ("PropName"/"PropValue") together with AttrDefDeclTypeName "Props.ObjectProperties".
			relType.CreateAttrDef("PropName", "Property Name", "", nameAttrType);
			relType.CreateAttrDef("PropValue", "Property Value", "", valueAttrType);

			Repository.SetExtended(relType, true);

			// Application:
			IPackage package1 = Repository.CreatePackage("App", "App", "", "1.0.0.0");

			// App.Object takes Props.Object as a supertype below, and the dependency links the two
			// packages.
			package1.AddDependency(package);
			IObjType objType1 = Repository.CreateObjType("App.Object", "App Object", "", false, package1);

			objType1.AddSupertype(objType);
		}

		void dbEstablishSuiteData()
		{
			// Each CreateRelationship(obj, obj, "") call makes one self-relationship, and each
			// relationship stores a single name/value pair.
			IRelType propRelType = Repository.GetRelTypeByName("Props.ObjectProperties");
			IObject obj; IRelationship rel;

			obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O1", "");
			rel = propRelType.CreateRelationship(obj, obj, "");
			rel.SetAttrValue("PropName", "N1");
			rel.SetAttrValue("PropValue", "V1");
			rel = propRelType.CreateRelationship(obj, obj, "");
			rel.SetAttrValue("PropName", "N2");
			rel.SetAttrValue("PropValue", "V2");
			rel = propRelType.CreateRelationship(obj, obj, "");
			rel.SetAttrValue("PropName", "N3");
			rel.SetAttrValue("PropValue", "V3");

			// O2 shares property N2/V2 with O1 but gives N1 the value "---" and has no N3. So it
			// should not match constraints that require N1=V1 or N3=V3.
			obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O2", "");
			rel = propRelType.CreateRelationship(obj, obj, "");
			rel.SetAttrValue("PropName", "N1");
			rel.SetAttrValue("PropValue", "---");
			rel = propRelType.CreateRelationship(obj, obj, "");
			rel.SetAttrValue("PropName", "N2");
			rel.SetAttrValue("PropValue", "V2");
		}

		void dbEstablishProperties()
		{
			IRelType propRelType = Repository.GetRelTypeByName("Props.ObjectProperties");
			IObject obj; IRelationship rel;

			// Ten passes create 20 objects: ten named "O1" and ten named "O2". Names repeat, so
			// result rows can be told apart only by their Id column. The loop creates 50 property
			// relationships in total.
			for (int i = 0; i < 10; ++i)
			{
				obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O1", "");
				rel = propRelType.CreateRelationship(obj, obj, "");
				rel.SetAttrValue("PropName", "N1");
				rel.SetAttrValue("PropValue", "V1");
				rel = propRelType.CreateRelationship(obj, obj, "");
				rel.SetAttrValue("PropName", "N2");
				rel.SetAttrValue("PropValue", "V2");
				rel = propRelType.CreateRelationship(obj, obj, "");
				rel.SetAttrValue("PropName", "N3");
				rel.SetAttrValue("PropValue", "V3");

				obj = Repository.GetObjTypeByName("App.Object").CreateObject(Repository.RootFolder, "O2", "");
				rel = propRelType.CreateRelationship(obj, obj, "");
				rel.SetAttrValue("PropName", "N1");
				rel.SetAttrValue("PropValue", "---");
				rel = propRelType.CreateRelationship(obj, obj, "");
				rel.SetAttrValue("PropName", "N2");
				rel.SetAttrValue("PropValue", "V2");
			}
		}

	}
}
