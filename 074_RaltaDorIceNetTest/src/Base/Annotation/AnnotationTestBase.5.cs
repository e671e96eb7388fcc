/*
 * Exercises, as NUnit tests of the partial AnnotationTestBase class, how annotations attached to
 * repository objects are counted, listed with a result limit, and checked with IsAnnotated. Each
 * test follows the same pattern: locals are declared outside the delegates, fixtures are built
 * inside ExecuteTransaction so the delegate can assign them, assertions run after that call
 * returns, and a second ExecuteTransaction destroys what was created. The annotation-instance
 * tests instead drive the fluent helpers HelperAnnotationWhichBeingChanged and HelperTypeCreator
 * through several transactional and read-only blocks, where each block builds a fresh helper.
 * Error cases are checked by numeric code: 1300 and 1301 for IsAnnotated, and 3300 for a
 * ModelException.
 */
using System;
using System.Data;
using System.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        //
        // Annotations
        //

        //
        // AnnotatedObjectUtils::GetObjects with limit
        //
        [Test]
        public void AnnotationsFolder_GetObjects_LimitedQueryTest()
        {
            // These locals start as null and are assigned inside the anonymous delegate. The
            // delegate captures them by reference, so the objects it creates stay reachable for
            // the assertions and the cleanup transaction that follow.
            IAnnotation tAnnotation1 = null;
            IAnnotation tAnnotation2 = null;
            IFolder tFolder = null;
            ExecuteTransaction(delegate
            {
                // The annotation type is looked up by its full name. Every annotation below is
                // created from it, so all three count toward the type-filtered queries.
                IObjType tObjType = TestRepository.GetObjTypeByName("Core.Annotation");
                // Only the first annotation gets a fixed name; the other two use Name.Generate().
                // The name-based filters below key on tAnnotation1.Name, so this object must keep
                // a name that can be queried.
                tAnnotation1 = tObjType.CreateObj("Annotation 1");
                tAnnotation2 = tObjType.CreateObj(Name.Generate());
                IAnnotation tAnnotation3 = tObjType.CreateObj(Name.Generate());
                tFolder = TestRepository.GetObjTypeByName("Core.Folder").CreateObj(Name.Generate());
                // The folder is annotated three times. The unfiltered and filtered queries below
                // all expect these three links, so adding or removing an Annotate call changes
                // every expected count.
                tFolder.Annotate(tAnnotation1);
                tFolder.Annotate(tAnnotation2);
                tFolder.Annotate(tAnnotation3);
            });


            // The count and the parameterless GetObjects both return every linked annotation, here
            // 3.
            Assert.AreEqual(3, tFolder.GetObjectsCount());
            Assert.AreEqual(3, tFolder.GetObjects().Length);
            // The limit argument caps the result length. Both -1 and 0 act as "no limit" and
            // return all 3, a positive n returns n items, and a limit above the total still
            // returns only what exists.
            Assert.AreEqual(3, tFolder.GetObjects(-1).Length);
            Assert.AreEqual(3, tFolder.GetObjects(0).Length);
            // Trace of the cap: a limit of 1 gives 1 item and 2 gives 2; 3 matches the total and
            // gives 3; 4 exceeds the total and still gives 3.
            Assert.AreEqual(1, tFolder.GetObjects(1).Length);
            Assert.AreEqual(2, tFolder.GetObjects(2).Length);
            Assert.AreEqual(3, tFolder.GetObjects(3).Length);
            Assert.AreEqual(3, tFolder.GetObjects(4).Length);

            //
            //  Filtered by ObjType
            //
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn, true, -1).Length);
            // The same limit rules hold when the query is filtered by pcsthudiqsrn with the flag
            // set to true: 0 again means unlimited.
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn, true, 0).Length);
            Assert.AreEqual(1, tFolder.GetObjects(pcsthudiqsrn, true, 1).Length);
            Assert.AreEqual(2, tFolder.GetObjects(pcsthudiqsrn, true, 2).Length);
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn, true, 3).Length);
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn, true, 4).Length);

            // The string overload takes pcsthudiqsrn.Name and must give the same lengths as the
            // object overload above.
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn.Name, true, -1).Length);
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn.Name, true, 0).Length);
            Assert.AreEqual(1, tFolder.GetObjects(pcsthudiqsrn.Name, true, 1).Length);
            Assert.AreEqual(2, tFolder.GetObjects(pcsthudiqsrn.Name, true, 2).Length);
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn.Name, true, 3).Length);
            Assert.AreEqual(3, tFolder.GetObjects(pcsthudiqsrn.Name, true, 4).Length);

            // This query passes an annotation object with the flag false, and all three
            // annotations are still returned before the limit applies. The limit sequence -1, 0,
            // 1, 2, 3, 4 is expected to give 3, 3, 1, 2, 3, 3.
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1, false, -1).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1, false, 0).Length);
            Assert.AreEqual(1, tFolder.GetObjects(tAnnotation1, false, 1).Length);
            Assert.AreEqual(2, tFolder.GetObjects(tAnnotation1, false, 2).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1, false, 3).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1, false, 4).Length);

            // The name-based form of the previous query: tAnnotation1.Name with the flag false
            // gives the same counts as passing the object.
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1.Name, false, -1).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1.Name, false, 0).Length);
            Assert.AreEqual(1, tFolder.GetObjects(tAnnotation1.Name, false, 1).Length);
            Assert.AreEqual(2, tFolder.GetObjects(tAnnotation1.Name, false, 2).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1.Name, false, 3).Length);
            Assert.AreEqual(3, tFolder.GetObjects(tAnnotation1.Name, false, 4).Length);

            //
            //  Filtered by Annotation
            //
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1, true, -1).Length);
            // The typed Get<IAnnotation> overload with tAnnotation1 and the flag true also yields
            // three annotations before limiting, and follows the same cap rules.
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1, true, 0).Length);
            Assert.AreEqual(1, tFolder.Get<IAnnotation>(tAnnotation1, true, 1).Length);
            Assert.AreEqual(2, tFolder.Get<IAnnotation>(tAnnotation1, true, 2).Length);
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1, true, 3).Length);
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1, true, 4).Length);

            // The string form of the typed query; it must agree with the object form for every
            // limit value.
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, -1).Length);
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, 0).Length);
            Assert.AreEqual(1, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, 1).Length);
            Assert.AreEqual(2, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, 2).Length);
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, 3).Length);
            Assert.AreEqual(3, tFolder.Get<IAnnotation>(tAnnotation1.Name, true, 4).Length);

            // Cleanup runs in its own transaction, after all the read-only assertions. It destroys
            // the folder together with the annotations referenced by the captured locals.
            ExecuteTransaction(delegate
            {
                tFolder.Destroy();
                tAnnotation1.Destroy();
                tAnnotation2.Destroy();
            });
        }


        //
        // AnnotationTargetExtensions::IsAnnotated
        //
        [Test]
        public void IsAnnotated_NotAnnotatedItems()
        {
            // Seven fixtures are captured for the assertions: four object types, a workspace, a
            // plain object and an annotation instance.
            IObjType tObjType1 = null;
            IObjType tObjType2 = null;
            IObjType tObjType3 = null;
            IObjType tObjType = null;
            IWorkspace tWorkspace = null;
            IObject tRandomItem = null;
            IAnnotation tAnnotationInstance = null;

            // No Annotate call is made here, so every target starts out with no link to the
            // annotation instance.
            ExecuteTransaction(delegate
            {
                tObjType1 = TestRepository.CreateObjType("AnnotationTest1");
                tObjType2 = TestRepository.CreateObjType("AnnotationTest2");
                tObjType3 = TestRepository.CreateObjType("AnnotationTest3");
                tObjType = TestRepository.CreateObjType("ObjectType");
                tWorkspace = TestRepository.CreateWorkspace("WorkspaceTest");
                tRandomItem = TestRepository.CreateObject("TestInstance_1");
                // The as-cast yields null if the created object is not an IAnnotation. In that
                // case the later tAnnotationInstance.Name reads throw NullReferenceException
                // instead of reaching IsAnnotated.
                tAnnotationInstance = TestRepository.CreateObject("AnnotationInstance") as IAnnotation;
            });

            // With no links, the IAnnotation overload returns false for each kind of target:
            // object types, a workspace and a plain object.
            Assert.False(tObjType1.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType2.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType3.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType.IsAnnotated(tAnnotationInstance));
            Assert.False(tWorkspace.IsAnnotated(tAnnotationInstance));
            Assert.False(tRandomItem.IsAnnotated(tAnnotationInstance));

            // The string overload looks the annotation up by name and must agree with the object
            // overload, so it also returns false here.
            Assert.False(tObjType1.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType2.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType3.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tWorkspace.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tRandomItem.IsAnnotated(tAnnotationInstance.Name));

            // Cleanup destroys the plain object, the workspace and the annotation instance before
            // the four object types.
            ExecuteTransaction(delegate
            {
                tRandomItem.Destroy();
                tWorkspace.Destroy();
                tAnnotationInstance.Destroy();
                tObjType1.Destroy();
                tObjType2.Destroy();
                tObjType3.Destroy();
                tObjType.Destroy();
            });
        }

        [Test]
        public void IsAnnotated_AnnotatedItems()
        {
            // Uses the same fixtures as the previous test, but this time each target is annotated
            // before the checks.
            IObjType tObjType1 = null;
            IObjType tObjType2 = null;
            IObjType tObjType3 = null;
            IObjType tObjType = null;
            IWorkspace tWorkspace = null;
            IObject tRandomItem = null;
            IAnnotation tAnnotationInstance = null;

            ExecuteTransaction(delegate
            {
                tObjType1 = TestRepository.CreateObjType("AnnotationTest1");
                tObjType2 = TestRepository.CreateObjType("AnnotationTest2");
                tObjType3 = TestRepository.CreateObjType("AnnotationTest3");
                tObjType = TestRepository.CreateObjType("ObjectType");
                tWorkspace = TestRepository.CreateWorkspace("WorkspaceTest");
                tRandomItem = TestRepository.CreateObject("TestInstance_1");
                tAnnotationInstance = TestRepository.CreateObject("AnnotationInstance") as IAnnotation;
                // Each target calls Annotate with the same single instance, so one annotation is
                // shared by six targets.
                tObjType1.Annotate(tAnnotationInstance);
                tObjType2.Annotate(tAnnotationInstance);
                tObjType3.Annotate(tAnnotationInstance);
                tObjType.Annotate(tAnnotationInstance);
                tWorkspace.Annotate(tAnnotationInstance);
                tRandomItem.Annotate(tAnnotationInstance);
            });

            // Both the object and the name overloads must report true for every annotated target.
            // The checks alternate, object overload first, so that a mismatch between the two
            // overloads shows up on the same target.
            Assert.True(tObjType1.IsAnnotated(tAnnotationInstance));
            Assert.True(tObjType1.IsAnnotated(tAnnotationInstance.Name));
            Assert.True(tObjType2.IsAnnotated(tAnnotationInstance));
            Assert.True(tObjType2.IsAnnotated(tAnnotationInstance.Name));
            Assert.True(tObjType3.IsAnnotated(tAnnotationInstance));
            Assert.True(tObjType3.IsAnnotated(tAnnotationInstance.Name));
            Assert.True(tObjType.IsAnnotated(tAnnotationInstance));
            Assert.True(tObjType.IsAnnotated(tAnnotationInstance.Name));
            Assert.True(tWorkspace.IsAnnotated(tAnnotationInstance));
            Assert.True(tWorkspace.IsAnnotated(tAnnotationInstance.Name));
            Assert.True(tRandomItem.IsAnnotated(tAnnotationInstance));
            Assert.True(tRandomItem.IsAnnotated(tAnnotationInstance.Name));

            // The cleanup order matches the unannotated test, and no explicit unlink step is run
            // before Destroy.
            ExecuteTransaction(delegate
            {
                tRandomItem.Destroy();
                tWorkspace.Destroy();
                tAnnotationInstance.Destroy();
                tObjType1.Destroy();
                tObjType2.Destroy();
                tObjType3.Destroy();
                tObjType.Destroy();
            });
        }

        [Test]
        public void IsAnnotated_NullFilter()
        {
            // Extra fixtures are declared here because this setup also creates folders and a
            // parameter that get annotated.
            IAnnotation tAnnotationInstance = null;
            IObjType tObjType1 = null;
            IObjType tObjType2 = null;
            IObjType tObjType3 = null;
            IObjType tObjType = null;
            IFolder tFolder = null;
            IFolder tTestFolder = null;
            IWorkspace tWorkspace = null;
            IObject tRandomItem = null;

            ExecuteTransaction(delegate
            {
                // The core schema access is needed only to fetch the annotation parameter usage
                // type. CreateParameterKind then uses that usage type.
                ICoreSchemaAccess tCoreInternal = TestRepository.GetCoreSchemaAccess();
                tObjType1 = TestRepository.CreateObjType("AnnotationTest1");
                tObjType2 = TestRepository.CreateObjType("AnnotationTest2");
                tObjType3 = TestRepository.CreateObjType("AnnotationTest3");
                tObjType = TestRepository.CreateObjType("ObjectType");
                tAnnotationInstance = TestRepository.CreateObject("AnnotationInstance") as IAnnotation;
                // Builds a parameter kind bound to tObjType with the annotation usage type, and
                // then a parameter of that kind. The parameter becomes one more annotation target
                // below.
                IParameterUsageType tParameterUsageType = tCoreInternal.GetParameterUsageTypeByName(IParameterConsts.ParameterModels.CORE_ANNOTATION);
                IParameterKind tAnnotationParameterKind = TestRepository.CreateParameterKind("AnnotationParameterKindTest", DataType, tObjType, tParameterUsageType);
                IParameter tBooleanParameter = TestRepository.CreateParameter("AnnotationParameterKindNameTest", tAnnotationParameterKind);
                tTestFolder = TestRepository.CreateFolder("TestFolder");
                // Here the link is made in the other direction: the annotation instance calls
                // Annotate on each target instead of each target annotating itself.
                tAnnotationInstance.Annotate(tObjType1);
                tAnnotationInstance.Annotate(tObjType2);
                tAnnotationInstance.Annotate(tObjType3);
                tAnnotationInstance.Annotate(tObjType);
                tAnnotationInstance.Annotate(tTestFolder);
                tAnnotationInstance.Annotate(tBooleanParameter);
                // The last target is an existing workspace fetched by name, so it must already be
                // present in the test repository.
                tAnnotationInstance.Annotate(TestRepository.GetWorkspaceByName("TestWorkspace1"));

                tFolder = TestRepository.CreateFolder("FolderTest_1");
                // The object is created inside tFolder. Cleanup later destroys tFolder and never
                // calls Destroy on tRandomItem directly.
                tRandomItem = tFolder.CreateObj("TestInstance_1");
                tWorkspace = TestRepository.CreateWorkspace("WorkspaceTest");
                // StartWork returns an active work. The matching FinishWork call below must
                // receive that same object, so both calls sit in one transaction.
                IActiveWork tActiveWork = tWorkspace.StartWork(Name.Generate("TestWork"));
                // Builds a related-changes query filtered on the NAME column equal to a workspace
                // name. The result is kept only in this local.
                IWorkRelatedChange tGetRelatedChanges = tActiveWork.GetRelatedChanges()
                    .Where("NAME", Condition.EQUAL, "TestWorkspace1");
                tWorkspace.FinishWork(tActiveWork);
            });

            // A null third argument to the static IsAnnotated must fail with runtime error code
            // 1300. Each pair of calls covers the IAnnotation overload and the string-name
            // overload for one target.
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType1 as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            // The name overload enforces the same rule as the object overload: a null filter gives
            // code 1300 even though the annotation name itself is valid.
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType1 as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType2 as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType2 as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType3 as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType3 as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tWorkspace as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tWorkspace as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tRandomItem as IAnnotationTarget, tAnnotationInstance, null),
              1300);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tRandomItem as IAnnotationTarget, tAnnotationInstance.Name, null),
              1300);

            // aAnnotation is null
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType1 as IAnnotationTarget, (IAnnotation)null, null),
              1301);
            // The filter is null in these calls too, yet the expected code is 1301 rather than
            // 1300. This means a null annotation must be reported before a null filter. The
            // (IAnnotation) cast is needed so the compiler can choose between the object and
            // string overloads for a bare null.
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType2 as IAnnotationTarget, (IAnnotation)null, null),
               1301);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType3 as IAnnotationTarget, (IAnnotation)null, null),
               1301);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tObjType as IAnnotationTarget, (IAnnotation)null, null),
               1301);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tWorkspace as IAnnotationTarget, (IAnnotation)null, null),
               1301);
            IceAssert.ThrowsWithCode<RaltaDor.IceNet.Core.Runtime.IceNetRuntimeException>(() => AnnotationTargetExtensions.IsAnnotated(tRandomItem as IAnnotationTarget, (IAnnotation)null, null),
               1301);

            // Destroying tFolder removes the folder that holds tRandomItem. The parameter kind,
            // the parameter and tTestFolder are not referenced in this cleanup.
            ExecuteTransaction(delegate
            {
                tFolder.Destroy();
                tWorkspace.Destroy();
                tAnnotationInstance.Destroy();
                tObjType1.Destroy();
                tObjType2.Destroy();
                tObjType3.Destroy();
                tObjType.Destroy();
            });
        }

        [Test]
        public void IsAnnotated_Filtered()
        {
            // The fixtures match the null-filter test, minus the second test folder.
            IAnnotation tAnnotationInstance = null;
            IObjType tObjType1 = null;
            IObjType tObjType2 = null;
            IObjType tObjType3 = null;
            IObjType tObjType = null;
            IFolder tFolder = null;
            IWorkspace tWorkspace = null;
            IObject tRandomItem = null;

            // This setup makes no Annotate call. It creates the parameter and runs a work cycle,
            // but links nothing to the annotation instance.
            ExecuteTransaction(delegate
            {
                ICoreSchemaAccess tCoreInternal = TestRepository.GetCoreSchemaAccess();
                tObjType1 = TestRepository.CreateObjType("AnnotationTest1");
                tObjType2 = TestRepository.CreateObjType("AnnotationTest2");
                tObjType3 = TestRepository.CreateObjType("AnnotationTest3");
                tObjType = TestRepository.CreateObjType("ObjectType");
                tAnnotationInstance = TestRepository.CreateObject("AnnotationInstance") as IAnnotation;
                IParameterUsageType tParameterUsageType = tCoreInternal.GetParameterUsageTypeByName(IParameterConsts.ParameterModels.CORE_ANNOTATION);
                IParameterKind tAnnotationParameterKind = TestRepository.CreateParameterKind("AnnotationParameterKindTest", DataType, tObjType, tParameterUsageType);
                IParameter tBooleanParameter = TestRepository.CreateParameter("AnnotationParameterKindNameTest", tAnnotationParameterKind);
                tFolder = TestRepository.CreateFolder("FolderTest_1");
                tRandomItem = tFolder.CreateObj("TestInstance_1");
                tWorkspace = TestRepository.CreateWorkspace("WorkspaceTest");
                IActiveWork tActiveWork = tWorkspace.StartWork(Name.Generate("TestWork"));
                IWorkRelatedChange tGetRelatedChanges = tActiveWork.GetRelatedChanges()
                    .Where("NAME", Condition.EQUAL, "TestWorkspace1");
                tWorkspace.FinishWork(tActiveWork);
            });

            // Because no link exists, each target reports false through the single-argument
            // IsAnnotated overload.
            Assert.False(tObjType1.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType2.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType3.IsAnnotated(tAnnotationInstance));
            Assert.False(tObjType.IsAnnotated(tAnnotationInstance));
            Assert.False(tWorkspace.IsAnnotated(tAnnotationInstance));
            Assert.False(tRandomItem.IsAnnotated(tAnnotationInstance));

            // The name-based checks must agree with the object-based ones, so they are also false.
            Assert.False(tObjType1.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType2.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType3.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tObjType.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tWorkspace.IsAnnotated(tAnnotationInstance.Name));
            Assert.False(tRandomItem.IsAnnotated(tAnnotationInstance.Name));

            // The folder is destroyed here as well rather than the object inside it.
            ExecuteTransaction(delegate
            {
                tFolder.Destroy();
                tWorkspace.Destroy();
                tAnnotationInstance.Destroy();
                tObjType1.Destroy();
                tObjType2.Destroy();
                tObjType3.Destroy();
                tObjType.Destroy();
            });
        }

        [Test]
        public void IsAnnotated_InvalidFilterType()
        {
            // Declares the same fixture set as the filtered test, except the plain object is
            // created directly in the repository and not inside a folder.
            IAnnotation tAnnotationInstance = null;
            IObjType tObjType1 = null;
            IObjType tObjType2 = null;
            IObjType tObjType3 = null;
            IObjType tObjType = null;
            IWorkspace tWorkspace = null;
            IObject tRandomItem = null;
            typeof(string).GetCustomAttributes(typeof(string), false);

            // The setup makes no Annotate call, so every IsAnnotated check below is expected to
            // return false.
            ExecuteTransaction(delegate
            {
                ICoreSchemaAccess tCoreInternal = TestRepository.GetCoreSchemaAccess();
                tObjType1 = TestRepository.CreateObjType("AnnotationTest1");
                tObjType2 = TestRepository.CreateObjType("AnnotationTest2");
                tObjType3 = TestRepository.CreateObjType("AnnotationTest3");
                tObjType = TestRepository.CreateObjType("ObjectType");
                tAnnotationInstance = TestRepository.CreateObject("AnnotationInstance") as IAnnotation;
                IParameterUsageType tParameterUsageType = tCoreInternal.GetParameterUsageTypeByName(IParameterConsts.ParameterModels.CORE_ANNOTATION);
                IParameterKind tAnnotationParameterKind = TestRepository.CreateParameterKind("AnnotationParameterKindTest", DataType, tObjType, tParameterUsageType);
                IParameter tBooleanParameter = TestRepository.CreateParameter("AnnotationParameterKindNameTest", tAnnotationParameterKind);
                tRandomItem = TestRepository.CreateObject("TestInstance_1");
                tWorkspace = TestRepository.CreateWorkspace("WorkspaceTest");
                IActiveWork tActiveWork = tWorkspace.StartWork(Name.Generate("TestWork"));
                IWorkRelatedChange tGetRelatedChanges = tActiveWork.GetRelatedChanges()
                    .Where("NAME", Condition.EQUAL, "TestWorkspace1");
                tWorkspace.FinishWork(tActiveWork);
            });

            // Assert.IsFalse is used here and Assert.False in the earlier tests; in NUnit both
            // check the same condition.
            Assert.IsFalse(tObjType1.IsAnnotated(tAnnotationInstance));
            Assert.IsFalse(tObjType2.IsAnnotated(tAnnotationInstance));
            Assert.IsFalse(tObjType3.IsAnnotated(tAnnotationInstance));
            Assert.IsFalse(tObjType.IsAnnotated(tAnnotationInstance));
            Assert.IsFalse(tWorkspace.IsAnnotated(tAnnotationInstance));
            Assert.IsFalse(tRandomItem.IsAnnotated(tAnnotationInstance));

            Assert.IsFalse(tObjType1.IsAnnotated(tAnnotationInstance.Name));
            Assert.IsFalse(tObjType2.IsAnnotated(tAnnotationInstance.Name));
            Assert.IsFalse(tObjType3.IsAnnotated(tAnnotationInstance.Name));
            Assert.IsFalse(tObjType.IsAnnotated(tAnnotationInstance.Name));
            Assert.IsFalse(tWorkspace.IsAnnotated(tAnnotationInstance.Name));
            Assert.IsFalse(tRandomItem.IsAnnotated(tAnnotationInstance.Name));

            ExecuteTransaction(delegate
            {
                tRandomItem.Destroy();
                tWorkspace.Destroy();
                tAnnotationInstance.Destroy();
                tObjType1.Destroy();
                tObjType2.Destroy();
                tObjType3.Destroy();
                tObjType.Destroy();
            });
        }

        //
        // Annotation instance
        //

        /// <summary>
        /// Case C2
        /// </summary>
        [Test]
        public void AnnotationInstance_ClearAttributeValues()
        {
            // The first transaction only runs ChangeToAttributeType. The later blocks start from
            // the state this call leaves in the repository.
            ExecuteTransaction(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType();
            });

            // Change writes 2012-01-01 into date slot 1, yet the next CheckValue expects the date
            // one year before today. Revert then writes that year-ago date and the same value is
            // checked again.
            ExecuteTransaction(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType()
                    .Change(h => { h.SetDate(1, new DateTime(2012, 01, 01)); })
                    .CheckValue(h => { Assert.AreEqual(h.GetDate(1), DateTime.Now.AddYears(-1).Date); })
                    .Revert(h => { h.SetDate(1, DateTime.Now.AddYears(-1).Date); })
                    .CheckValue(h => { Assert.AreEqual(h.GetDate(1), DateTime.Now.AddYears(-1).Date); });
            });

            // The read-only block checks the year-ago date with Check instead of CheckValue, so
            // the value must be readable outside a writing transaction.
            ExecuteReadonly(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType().Check(h => Assert.AreEqual(h.GetDate(1), DateTime.Now.AddYears(-1).Date));
            });

            // After Refresh sets 2012-01-01, Check expects exactly that date, unlike the Change
            // step above. Changing the helper's Refresh or Change semantics would flip one of
            // these expectations.
            ExecuteTransaction(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType().Refresh(h => { h.SetDate(1, new DateTime(2012, 01, 01)); }
                    ).Check(h => { Assert.AreEqual(h.GetDate(1), new DateTime(2012, 01, 01)); });
            });
        }

        /// <summary>
        /// Case C3
        /// </summary>
        [Test]
        public void AnnotationInstance_Lock()
        {
            // Locking is checked as a round trip: unlocked at first, locked after Lock(), and
            // unlocked again after Unlock().
            ExecuteTransaction(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType()
                    .CheckLocking(h => Assert.False(h.IsLocked()))
                    .Lock()
                    .CheckLocking(h => Assert.True(h.IsLocked()))
                    .Unlock()
                    .CheckLocking(h => Assert.False(h.IsLocked()));
            });

            // The same lock round trip is expected to work inside ExecuteReadonly, so Lock and
            // Unlock must not need a writing transaction.
            ExecuteReadonly(delegate
            {
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType()
                    .CheckLocking(h => Assert.False(h.IsLocked()))
                    .Lock()
                    .CheckLocking(h => Assert.True(h.IsLocked()))
                    .Unlock()
                    .CheckLocking(h => Assert.False(h.IsLocked()));
            });


            ExecuteTransaction(delegate
            {
                // The Core.Annotation object type is destroyed first in this transaction. The lock
                // round trip that follows must still pass after that.
                TestRepository.GetObjTypeByName("Core.Annotation").Destroy();
                new HelperAnnotationWhichBeingChanged(TestRepository)
                    .ChangeToAttributeType()
                    .CheckLocking(h => Assert.False(h.IsLocked()))
                    .Lock()
                    .CheckLocking(h => Assert.True(h.IsLocked()))
                    .Unlock()
                    .CheckLocking(h => Assert.False(h.IsLocked()));
            });
        }

        /// <summary>
        /// Case C8
        /// </summary>
        [Test]
        public void AnnotationInstance_ChangeType()
        {
            // Creates the initial annotation type in its own transaction. The lookup below can
            // then fetch the resulting annotation object from TestPackage.
            ExecuteTransaction(delegate
            {
                new HelperTypeCreator(TestRepository)
                    .CreateInitialAnnotationType();
            });

            // Single() throws unless the package holds exactly one annotation object. The
            // reference is fetched between transactions and reused both for the type-name check
            // and in cleanup.
            IObject tAnnotationObject = TestRepository.GetPackageByName("TestPackage").GetAnnotationObjects().Single();

            // Creating a second annotation type must fail with ModelException code 3300 for the
            // whole transaction.
            this.TransactionThrowsWithCode<ModelException>(delegate
            {
                new HelperTypeCreator(TestRepository)
                    .CreateSecondAnnotationType();
            }, 3300);

            // After the failed transaction, the existing annotation object must still report the
            // initial type name.
            Assert.AreEqual("InitialAnnotationType", tAnnotationObject.ObjType.Name);


            // Destroys the annotation object and the package, then rebuilds the initial type and
            // passes the reference captured earlier to SetAnnotationType.
            ExecuteTransaction(delegate
            {
                // Single() is evaluated again here, so this fails if the rejected transaction left
                // a second annotation object in the package.
                TestRepository.GetPackageByName("TestPackage").GetAnnotationObjects().Single().Destroy();
                TestRepository.GetPackageByName("TestPackage").Destroy();

                //  recreate
                new HelperTypeCreator(TestRepository)
                    .CreateInitialAnnotationType()
                    .SetAnnotationType(tAnnotationObject);
            });
        }

    }
}
