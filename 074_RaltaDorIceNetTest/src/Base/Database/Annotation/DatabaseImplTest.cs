/*
 * Exercises the low-level annotation calls on Repository.Database. Before each test, SetUp writes
 * annotations.xml from an embedded resource into the application folder and imports two models in
 * one transaction, and TearDown deletes the file. TestSimple creates a package and an annotation
 * of type TestAnnotation that targets the Customer object type. It then reads the annotation back,
 * sets and reads its Context attribute, and queries lists with different filters. No result is
 * asserted, so the test only checks that each call completes without throwing.
 */
using System;
using System.IO;

using NUnit.Framework;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Test.Base;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[TestFixture, Category("Database")]
	public class DatabaseImplTest : DatabaseTestBase
	{
		public DatabaseImplTest()
		{
		}
		
		[SetUp]
		protected void SetUp()
		{
			// The file is written before the transaction runs, so it is already on disk when the
			// models are imported.
			File.WriteAllBytes( PathUtils.GetAbsolutePathRelativeToApplication( "annotations.xml" ), ReflectionUtils.GetBinaryResource( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.annotations.xml" ) );
			Repository.ExecuteTransaction( delegate()
			{
				// The base ICR model is imported first because the annotation model and the test
				// refer to its types, such as RaltaDor.ICR.Customer.
				ImportModel( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.icemodel" );
				ImportModel( GetType().Assembly, "RaltaDor.IceNet.Test.Base.Database.Annotation.RaltaDor.ICR.Annotation.icemodel" );
			} );
		}
		
		[TearDown]
		protected void TearDown()
		{
			// Deleting the file after every test means each SetUp starts from a freshly written
			// copy.
			File.Delete( PathUtils.GetAbsolutePathRelativeToApplication( "annotations.xml" ) );
		}

		[Test]
		public void TestSimple()
		{
			var package = null as IPackage;
			// AnnotationCreate fills this id through its out parameter, and every later call in
			// the test uses it.
			var annotationId = null as string;
			// Annotation.Create
			Repository.ExecuteTransaction( delegate()
			{
				package = Repository.CreatePackage( "RaltaDor.ICR.AnnotationsAssignment", "Ice Car Rental Annotations Assignment", "", "1.0.0.0" );
				// The target type is ObjType, so the target id passed is the Customer type's id;
				// the new annotation is stored in the package just created.
				Repository.Database.AnnotationCreate( package.Id, Repository.GetObjTypeByName( "RaltaDor.ICR.Annotation.TestAnnotation" ).Id, AnnotationTargetType.ObjType, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ).Id, "Test", "", out annotationId );
			} );
			
			// Annotation.Get
			bool hasAttrValues;
			AnnotationRecord annotation;
			// This read runs outside any transaction, after the create has committed.
			Repository.Database.AnnotationGetDetails( annotationId, out hasAttrValues, out annotation );
			
			// Annotation.Update: Attribute Values
			Repository.ExecuteTransaction( delegate()
			{
				// set Attribute-Values
				AttrValueRecord[] attrValues = new AttrValueRecord[]
				{
					new AttrValueRecord() { ObjId = annotationId, AttrDefId = Repository.GetObjTypeByName( "RaltaDor.ICR.Annotation.TestAnnotation" ).GetAttrDefByName( "Context" ).Id, ValueType = AttrValueType.String, AttrValue = "Test Context 1" }
				};
				// Each record ties one value to the annotation through ObjId and to
				// TestAnnotation's Context attribute through AttrDefId, with a String value type.
				Repository.Database.AnnotationSetAttrValues( annotationId, attrValues );
			} );
			
			// Annotation.GetAttrValues
			AttrValueRecord[] retAttrValues;
			// Each AnnotationGetList call below overwrites retAnnotations, so only the results of
			// the last call remain.
			Repository.Database.AnnotationGetAttrValues( annotationId, out retAttrValues );
			
			// Annotation.GetList
			AnnotationRecord[] retAnnotations;
			// Call without parameters
			Repository.Database.AnnotationGetList( null, false, AnnotationTargetType.None, null, null, out retAnnotations );
			
			// Call with ObjTypeId parameters
			Repository.Database.AnnotationGetList( Repository.GetObjTypeByName( "RaltaDor.ICR.Annotation.TestAnnotation" ).Id, false, AnnotationTargetType.None, null, null, out retAnnotations );
			
			// Call with TargetType parameters
			Repository.Database.AnnotationGetList( null, false, AnnotationTargetType.ObjType, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ).Id, null, out retAnnotations );
			
			// Call with IsAssigned parameters
			Repository.Database.AnnotationGetList( Repository.GetObjTypeByName( "RaltaDor.ICR.Annotation.TestAnnotation" ).Id, true, AnnotationTargetType.None, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ).Id, null, out retAnnotations );
			
			// Call with PackageId value
			Repository.Database.AnnotationGetList( Repository.GetObjTypeByName( "RaltaDor.ICR.Annotation.TestAnnotation" ).Id, true, AnnotationTargetType.None, Repository.GetObjTypeByName( "RaltaDor.ICR.Customer" ).Id, Repository.GetPackageByName( "RaltaDor.ICR.AnnotationsAssignment" ).Id, out retAnnotations );
		}
	}
}
