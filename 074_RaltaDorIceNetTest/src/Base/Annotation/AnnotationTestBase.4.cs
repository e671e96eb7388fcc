/*
 * Exercises annotation queries on the repository and the built-in annotations folder, as one part
 * of the abstract partial test base. Most tests follow the same three steps: a setup transaction
 * creates objects and stores them in outer locals, assertions then run against TestRepository
 * outside any transaction, and a closing transaction deletes what was created. A few tests only
 * wrap a read in ExecuteReadonly between two empty transactions, so they pass whenever the read
 * does not throw. Argument errors are checked through IceAssert.ThrowsWithCode, with ARG_NULL
 * expected for null arguments and ARG_INV for empty strings or blocked folder operations.
 */
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Linq;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    public abstract partial class AnnotationTestBase
    {
        /// <summary>
        /// The area is focusing on the access to objects of type <see cref="IAnnotation"/>.
        /// For better separation, it is located in a 'partial class'.
        /// </summary>

        #region Specific annotation type selection

        /// <summary>
        /// Accessing annotations using a specific annotation type.
        /// </summary>
        [Test]
        public void Query_GetAnnotated_FilterByExactAnnotationType()
        {
            // These locals start as null outside the transaction lambda so the closure can assign
            // them and the assertions after the commit can read them.
            IAnnotationTarget oIc1Rec = null;
            IAnnotationTarget oIc1V = null;
            IAnnotationTarget oInvMat1 = null;
            IAnnotationTarget oIcmFunc1 = null;
            IAnnotationTarget oInvMat2 = null;
            IAnnotationTarget oApp1 = null;
            IObjType oAnnotType = null;

            // All six targets are created in one transaction, so GetAnnotated only runs after they
            // are committed.
            ExecuteTransaction(new Transactional(() =>
            {
                // The trailing comments name the annotation kind each schema type is marked with
                // in the test schema; all six are expected back from the same filter.
                oIc1Rec = TestRepository.CreateObj(IceSchema.IcsIc_Rec);    // iclSphAnnotation extension
                oIc1V = TestRepository.CreateObj(IceSchema.IcsIc_V);       // iclSphAnnotation extension
                oInvMat1 = TestRepository.CreateObj(IceSchema.IcsInvMat);       // iclSphAnnotation extension [direct]
                oIcmFunc1 = TestRepository.CreateObj(IceSchema.IcsIcmFunc);      // iclSphAnnotation extension [direct]
                oInvMat2 = TestRepository.CreateObj(IceSchema.IcsInvMat);       // iclSphAnnotation extension [direct]

                oApp1 = TestRepository.CreateObj(IceSchema.IcsIapp);            // iclSphAnnotation

                // The annotation type is looked up by name and then used as the filter for both
                // GetAnnotated overloads.
                oAnnotType = TestRepository.GetObjType(IceSchema.IcsAnnot.Name);
            }));

            // The non-generic and generic overloads are both called with the same type, and each
            // must return the same set.
            IAnnotationTarget[] oRes1 = TestRepository.GetAnnotated(oAnnotType);                    // Implicit target type
            IAnnotationTarget[] oRes2 = TestRepository.GetAnnotated<IAnnotationTarget>(oAnnotType); // Explicit target type
            IAnnotationTarget[] oExp = new IAnnotationTarget[]
            {
                oIc1Rec, oIc1V, oInvMat1, oIcmFunc1, oInvMat2, oApp1           // iclSphAnnotation instances
            };

            // AreEquivalent ignores order but compares element counts, so the result must hold
            // exactly these six targets, each once.
            CollectionAssert.AreEquivalent(oExp, oRes1);
            CollectionAssert.AreEquivalent(oExp, oRes2);

            // Cleanup runs in its own transaction so these objects do not show up in other tests'
            // queries, such as the exact count checked in the folder browsing test.
            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oIc1Rec);
                TestRepository.DeleteObj(oIc1V);
                TestRepository.DeleteObj(oInvMat1);
                TestRepository.DeleteObj(oIcmFunc1);
                TestRepository.DeleteObj(oInvMat2);
                TestRepository.DeleteObj(oApp1);
            }));
        }

        /// <summary>
        /// Accessing annotations using an content item (other than annotation) type.
        /// </summary>
        [Test]
        public void Query_GetAnnotated_FilterByItemType()
        {
            // The query below has no assertion, so the test passes as long as GetAnnotated with a
            // plain string argument does not throw.
            ExecuteTransaction(new Transactional(() => { }));
            ExecuteReadonly(() =>
            {
                var oRes = TestRepository.GetAnnotated("Dummy");
            });
            ExecuteTransaction(new Transactional(() => { }));
        }

        /// <summary>
        /// Accessing eventual duplicates using an inherited annotation type.
        /// </summary>
        [Test]
        public void Query_GetAnnotated_UniqueResults()
        {
            // Six targets are built, covering two annotation kinds and two objects marked as
            // mixed, to check that a target reachable through more than one annotation path is
            // still returned once.
            IAnnotationTarget oIc1Rec = null;
            IAnnotationTarget oIc1V = null;
            IAnnotationTarget oNot = null;
            IAnnotationTarget oApp = null;
            IAnnotationTarget oIc2Rec = null;
            IAnnotationTarget oIc2V = null;
            IObjType oAnnotType = null;

            ExecuteTransaction(new Transactional(() =>
            {
                // The second argument to CreateObj is a name for each object; the other test
                // creates the same types without one.
                oIc1Rec = TestRepository.CreateObj(IceSchema.IcsIc_Rec, "Ic1");     // iclSphAnnotation
                oIc1V = TestRepository.CreateObj(IceSchema.IcsIc_V, "V1");        // iclSphAnnotation
                oNot = TestRepository.CreateObj(IceSchema.IcsNot, "Note");        // iclExtAnnotation
                oApp = TestRepository.CreateObj(IceSchema.IcsIapp, "App");        // iclExtAnnotation
                // Ic2 and V2 reuse the Rec and V types from Ic1 and V1; the comments mark them as
                // mixed, unlike the first pair.
                oIc2Rec = TestRepository.CreateObj(IceSchema.IcsIc_Rec, "Ic2");     // Mixed
                oIc2V = TestRepository.CreateObj(IceSchema.IcsIc_V, "V2");        // Mixed
                oAnnotType = TestRepository.GetObjType(IceSchema.IcsAnnot.Name);
            }));

            IAnnotationTarget[] oRes1 = TestRepository.GetAnnotated(oAnnotType);                    // Implicit target type
            IAnnotationTarget[] oRes2 = TestRepository.GetAnnotated<IAnnotationTarget>(oAnnotType); // Explicit target type
            // Each target appears once here, and AreEquivalent counts how many times each occurs,
            // so a target returned twice by the query fails the test.
            IAnnotationTarget[] oExp = new IAnnotationTarget[]              // Unique and compact inheritance annotations
            {
                oIc1Rec, oIc1V,     // iclSphAnnotation instances
                oNot, oApp,     // iclExtAnnotation instances
                oIc2Rec, oIc2V      // mixed (both) instances
            };

            CollectionAssert.AreEquivalent(oExp, oRes1);
            CollectionAssert.AreEquivalent(oExp, oRes2);

            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oIc1Rec);
                TestRepository.DeleteObj(oIc1V);
                TestRepository.DeleteObj(oNot);
                TestRepository.DeleteObj(oApp);
                TestRepository.DeleteObj(oIc2Rec);
                TestRepository.DeleteObj(oIc2V);
            }));
        }
        #endregion

        #region Invalid arguments

        /// <summary>
        /// Accessing annotations using an invalid annotation type.
        /// </summary>
        [Test]
        public void Query_GetAnnotated_FilterByInvalidAnnotationType()
        {
            // One annotated object is created so the queries below run against a repository that
            // is not empty.
            IAnnotationTarget oObj = null;
            IObjType oType = null;

            ExecuteTransaction(new Transactional(() =>
            {
                oObj = TestRepository.CreateObj(IceSchema.IcsIapp);
                // The filter type is NiceDocument, which these tests treat as a content type and
                // not an annotation type.
                oType = TestRepository.GetObjType(IceSchema.NiceDocument.Name);
            }));

            // Each of the seven target interfaces must yield an empty array for a type that is not
            // an annotation type, and none of the calls may throw.
            Assert.IsEmpty(TestRepository.GetAnnotated<IAnnotationTarget>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IObjType>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IRelType>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IAttrType>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IPackage>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IAttrDef>(oType));
            Assert.IsEmpty(TestRepository.GetAnnotated<IRelAttrDef>(oType));

            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oObj);
            }));
        }

        /// <summary>
        /// Accessing annotations using a null-valued reference to annotation source item (e.g. object).
        /// </summary>
        [Test]
        public void Query_GetAnnotated_FilterByNullArgs()
        {
            // Several kinds of annotation target are created so the null and empty argument checks
            // below run against real model content.
            IAnnotationTarget oIapp = null;
            IAnnotationTarget oObj = null;
            IAnnotationTarget oRel = null;
            IAnnotationTarget oAttr = null;
            IAnnotationTarget oOType = null;
            IAnnotationTarget oRType = null;

            ExecuteTransaction(new Transactional(() =>
            {
                oObj = TestRepository.CreateObj(IceSchema.NiceType);
                // The relation is created with oObj as its argument, so cleanup deletes it first.
                oRel = TestRepository.CreateRel(IceSchema.NiceDocument, "dummyRel", oObj);
                // An annotation of the Iapp type is attached to oObj through the two-argument
                // CreateAnnotation overload.
                oIapp = TestRepository.CreateAnnotation(IceSchema.IcsIapp, oObj);
                oAttr = TestRepository.GetAttrType("dummyAttribute");
                oOType = TestRepository.GetObjType(IceSchema.NiceActivity.Name, IceSchema.NiceAction.Name);
                oRType = TestRepository.GetRelType(IceSchema.NiceActivity.Name, IceSchema.NiceDecision.Name);
            }));

            // Each target interface is tried with both overloads; the casts on null pick between
            // the IObjType and string overloads, since a bare null would not resolve to either
            // one.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAnnotationTarget>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAnnotationTarget>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IObjType>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IObjType>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelType>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelType>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrType>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrType>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IPackage>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IPackage>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrDef>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrDef>((string)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelAttrDef>((IObjType)null),
                IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelAttrDef>((string)null),
                IceNetErrorCode.ARG_NULL);
            // An empty string must fail with ARG_INV and not ARG_NULL, so the API tells a missing
            // name apart from a blank one for all seven target interfaces.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAnnotationTarget>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IObjType>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelType>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrType>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IPackage>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IAttrDef>(""),
                IceNetErrorCode.ARG_INV);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(
                () => TestRepository.GetAnnotated<IRelAttrDef>(""),
                IceNetErrorCode.ARG_INV);

            // The relation is removed before oObj, the object it was created with.
            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oRel);
                TestRepository.DeleteObj(oObj);
            }));
        }

        #endregion

        #region Model query QS completion

        /// <summary>
        /// Accessing annotations using specific query-by-id signatures.
        /// </summary>
        [Test]
        public void Query_QueriesById_ReturnAnnotation()
        {
            // No assertion follows the read, so this test only checks that NiceDocument can be
            // fetched through the generic IAnnotationType overload without throwing.
            ExecuteTransaction(new Transactional(() => { }));
            ExecuteReadonly(() =>
            {
                IAnnotationType type = TestRepository.GetObjType<IAnnotationType>(IceSchema.NiceDocument.Name);
            });
            ExecuteTransaction(new Transactional(() => { }));
        }

        /// <summary>
        /// Model utils extends some query-related signatures.
        /// </summary>
        [Test, Ignore("See JIRA issue [PEP-231] Handle annotations in ModelUtils")]
        public void Query_ModelUtils_AnnotationsQueries()
        {
            // NUnit's Ignore attribute keeps this test from running; its body calls the
            // GetAnnotationTypes overloads without asserting any results.
            ExecuteTransaction(new Transactional(() => { }));
            ExecuteReadonly(() =>
            {
                IObjType oSpecType1 = TestRepository.GetObjType<IObjType>(IceSchema.NiceDocument.Name);
                IObjType oSpecType2 = TestRepository.GetObjType("iclSphDocument");
                IObjType oGenType = TestRepository.GetObjType("iclSphAnnotation");
                // The three calls cover the overload with false, the one with no argument, and the
                // one with true, as the trailing comments describe.
                IAnnotationType[] spec10 = oSpecType1.GetAnnotationTypes(false);     // Specific annot types, comp/direct
                IAnnotationType[] spec20 = oSpecType2.GetAnnotationTypes();          // Inherited annot types, strict comp
                IAnnotationType[] gen0 = oGenType.GetAnnotationTypes(true);          // Inherited annot types, dynamic/direct

                // The same calls are repeated for the ext document and annotation types so that
                // both annotation kinds are covered.
                IObjType oSpecType3 = TestRepository.GetObjType("iclExtDocument");
                IObjType oGenType2 = TestRepository.GetObjType("iclExtAnnotation");
                IAnnotationType[] spec30 = oSpecType3.GetAnnotationTypes();          // Inherited annot types, strict comp
                IAnnotationType[] gen1 = oGenType2.GetAnnotationTypes(true);         // Inherited annot types, dynamic/direct
            });
            ExecuteTransaction(new Transactional(() => { }));
        }

        #endregion

        /// <summary>
        /// This test area is focusing on access to 'annotation folders' (<see cref="IAnnotationsFolder"/>).
        /// </summary>

        #region Owning folder

        /// <summary>
        /// Access to the <see cref="IAnnotationsFolder"/> through the property <see cref="IObject.Folder"/>.
        /// </summary>
        [Test]
        public void AnnotationsFolder_FolderAccessTest()
        {
            // An object is created and annotated, and the annotation's folder is then read through
            // the property and through the methods.
            IObj oTarget = null;
            IAnnotation oIcsNote = null;

            ExecuteTransaction(new Transactional(() =>
            {
                oTarget = TestRepository.CreateObj(IceSchema.IcsWp);
                // The single-argument CreateAnnotation overload picks the annotation type itself,
                // unlike the two-argument call that names IcsIapp.
                oIcsNote = TestRepository.CreateAnnotation(oTarget);
            }));

            // The property and the getter method must agree, and AreSame checks reference
            // identity, so both must return the very same folder instance.
            Assert.IsNotNull(oIcsNote.Folder);
            Assert.IsNotNull(oIcsNote.GetFolder());
            Assert.IsNotNull(oIcsNote.GetFolderId());
            Assert.AreSame(oIcsNote.Folder, oIcsNote.GetFolder());
            // AreSame here requires the folder's Id and GetFolderId to return the same reference,
            // which is stricter than equal values.
            Assert.AreSame(oIcsNote.Folder.Id, oIcsNote.GetFolderId());

            ExecuteTransaction(new Transactional(() =>
            {
                // Only the target object is deleted here; the annotation created on it is not
                // deleted on its own.
                TestRepository.DeleteObj(oTarget);
            }));
        }

        #endregion

        #region Folder access + modification logic

        /// <summary>
        /// Check properties and allowed methods of the <see cref="IFolder"/> built-in folder.
        /// </summary>
        [Test]
        public void AnnotationsFolder_AllowedOperationsTest()
        {
            // The built-in folder is fetched inside a transaction and its fixed properties are
            // then checked outside it.
            IAnnotationsFolder oFolder = null;

            ExecuteTransaction(new Transactional(() =>
            {
               oFolder = TestRepository.GetAnnotationsFolder();
            }));

            // These expected values are fixed for the built-in folder: its id and name, an empty
            // description, DateTime.MinValue for both timestamps, and Administrator as creator and
            // last changer.
            Assert.AreEqual("a.0", oFolder.Id);
            Assert.AreEqual("Annotations", oFolder.Name);
            Assert.AreEqual("", oFolder.Description);
            Assert.AreEqual(DateTime.MinValue, oFolder.CreatedOn);
            Assert.AreEqual("Administrator", oFolder.CreatedBy);
            Assert.AreEqual(DateTime.MinValue, oFolder.ChangedOn);
            Assert.AreEqual("Administrator", oFolder.ChangedBy);
            // The folder has no parent, yet IsRootFolder is false, so having no parent does not
            // make it the root folder.
            Assert.IsNull(oFolder.ParentFolder);
            Assert.IsNull(oFolder.GetParentFolder());
            Assert.IsTrue(oFolder.IsValid);
            Assert.IsFalse(oFolder.IsRootFolder);
            // Keys and child folders are empty, and GetObjectsCount only has to run without
            // throwing, since the count depends on what annotations exist.
            CollectionAssert.IsEmpty(oFolder.GetKeys());
            /// <see cref="IFolderTree"/> support
            CollectionAssert.IsEmpty(oFolder.GetChildFolders());
            /// <see cref="IObjectContainer"/> support
            Assert.DoesNotThrow(() => { int x = oFolder.GetObjectsCount(); });

            // The trailing empty transaction keeps the same transaction bracketing used by every
            // test, even though nothing is changed here.
            ExecuteTransaction(new Transactional(() => { }));
        }

        /// <summary>
        /// Check prohibited access and/or modification of the <see cref="IFolder"/> built-in folder.
        /// </summary>
        [Test]
        public void AnnotationsFolder_NotAllowedOperationsTest()
        {
            // Every operation below is declared as a local function so it runs only inside the
            // assertion helper; calling it directly would throw before any assertion could catch
            // it.
            IAnnotationsFolder oFolder = null;

            ExecuteTransaction(new Transactional(() =>
            {
                // The folder is fetched in the setup transaction, and the blocked calls are then
                // made outside it.
                oFolder = TestRepository.GetAnnotationsFolder();
            }));

            // Renaming, changing the description, deleting, setting the root flag, changing the id
            // and moving must each be refused.
            void dDelegate1() => oFolder.SetName(ExceptionStage.SKIP, "TestNewName");
            void dDelegate2() => oFolder.SetDescription(ExceptionStage.SKIP, "Test new description");
            void dDelegate3() => oFolder.Delete(ExceptionStage.SKIP, ApplyType.DEFAULT);
            // Even a plain property assignment must throw, so IsRootFolder's setter is guarded as
            // well.
            void dDelegate4() => oFolder.IsRootFolder = true;
            void dDelegate5() => oFolder.SetId("dummyId");
            void dDelegate6() => oFolder.Move(ExceptionStage.SKIP, (IFolder)null);
            // Adding to the collection from GetKeys must throw too, so keys cannot be changed
            // through the returned collection.
            void dDelegate7() => oFolder.GetKeys().Add("dummy");

            /// NOTE:
            ///    Annotation folder is a folder for read-only access to the platform annotations.
            ///    Therefore access to the underlying collection is blocked by API.
            void dDelegate10() => oFolder.GetFolderAndDescendants();            // ICollection returned
            // Both overloads of GetFolderAndDescendants must be refused, as the NOTE explains.
            void dDelegate11() => oFolder.GetFolderAndDescendants(true);        // ICollection returned

            // Any of above methods fails | API is throwing an exception in all (even non-specified) cases
            void dAssertFails(TestDelegate dCode) => IceAssert.ThrowsWithCode<IceNetRuntimeException>(dCode, IceNetErrorCode.ARG_INV);

            // Each delegate is checked on its own for ARG_INV, and the first one that does not
            // throw with that code ends the test.
            dAssertFails(dDelegate1);
            dAssertFails(dDelegate2);
            dAssertFails(dDelegate3);
            dAssertFails(dDelegate4);
            dAssertFails(dDelegate5);
            dAssertFails(dDelegate6);
            dAssertFails(dDelegate7);
            dAssertFails(dDelegate10);
            dAssertFails(dDelegate11);

            // Nothing was created, so the closing transaction has nothing to delete.
            ExecuteTransaction(new Transactional(() => { }));
        }

        #endregion

        #region Browsing (folder content)

        /// <summary>
        /// Accessing annotations in 'annotations folder' using untyped query.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_WithoutFilteringTest()
        {
            // Both arrays have two slots to match the loop below, which stops after two
            // annotations.
            IAnnotationsFolder oFolder = null;
            IObject[] oExp = new IObject[2];
            IObj[] oObjects = new IObj[2];

            ExecuteTransaction(new Transactional(() =>
            {
                // i counts how many concrete annotation types have been used so far.
                int i = 0;

                // The loop walks the annotation types and skips abstract ones, creating objects
                // only from concrete types.
                foreach (IAnnotationType cAT in TestRepository.GetObjTypes<IAnnotationType>())
                {
                    if (cAT.IsAbstract) continue;

                    // For each concrete type, one object is created and annotated; only the
                    // annotation goes into oExp, and the object is kept for cleanup.
                    oObjects[i] = TestRepository.CreateObj(cAT);
                    oExp[i] = TestRepository.CreateAnnotation(oObjects[i]);

                    // The pre-increment stops the loop after two creations: the first concrete
                    // type sets i to 1 and the second sets it to 2, which breaks. With fewer than
                    // two concrete types the arrays keep a null slot and the assertions below
                    // fail.
                    if (++i == 2) break;
                }

                // The folder is read after the annotations exist, inside the same transaction.
                oFolder = (IAnnotationsFolder)TestRepository.GetAnnotationsFolder();
            }));

            /// NOTE:
            ///    Test the IObjectContainer interface methods
            Assert.AreEqual(2, oFolder.GetObjectsCount());
            // The folder holds annotations, not the annotated objects, so its contents are
            // compared with oExp. The exact count of 2 relies on other tests having deleted their
            // own objects.
            CollectionAssert.AreEquivalent(oExp, oFolder.GetObjects());

            ExecuteTransaction(new Transactional(() =>
            {
                foreach (IObj oObject in oObjects)
                    TestRepository.DeleteObj(oObject);
            }));
        }

        /// <summary>
        /// Accessing annotations in 'annotations folder' with structural (exact) annotation type filter.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_FilteredByObjType_ExactAnnotationTypeTest()
        {
            // One object of a fixed annotation type is created, and its annotation is then found
            // through the folder with an exact type filter.
            IObj oObj = null;
            IObjType oType = null;
            IAnnotationsFolder oFolder = null;
            IObject oExpAnnotation = null;

            ExecuteTransaction(new Transactional(() =>
            {
                // The type comes straight from IceSchema rather than from a repository lookup.
                oType = IceSchema.IcsAnnot_ExtSphWp;
                oObj = TestRepository.CreateObj(oType);
                oExpAnnotation = TestRepository.CreateAnnotation(oObj);
                // The folder is found through GetFolder with the name Annotations and a null
                // second argument rather than through GetAnnotationsFolder.
                oFolder = (IAnnotationsFolder)TestRepository.GetFolder("Annotations", null);
            }));

            // Single throws when the result is empty or holds more than one item, so exactly one
            // annotation must match, and it must be the one just created.
            IObject oRes1 = oFolder.GetObjects(oType, false).Single();
            Assert.AreSame(oExpAnnotation, oRes1);

            // When the filter names the exact type, the true flag must return the same single
            // annotation as false.
            IObject oRes2 = oFolder.GetObjects(oType, true).Single();
            Assert.AreSame(oExpAnnotation, oRes2);

            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oObj);
            }));
        }

        /// <summary>
        /// Accessing annotations in 'annotations folder' with 'annotation supertype' filter.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_FilteredByObjType_AnnotationSupertypeTest()
        {
            // Same setup as the exact type test, but the filter is pcsthudiqsrn instead of the
            // created object's type.
            IObjType oType = null;
            IAnnotationsFolder oFolder = null;
            IObject oExpAnnotation = null;
            IObj oObj = null;

            ExecuteTransaction(new Transactional(() =>
            {
                // The object is first held in oContent and then copied to oObj, so cleanup outside
                // the lambda can reach it.
                IObj oContent;

                oType = IceSchema.IcsAnnot_ExtSphWp;
                oContent = TestRepository.CreateObj(oType);
                oObj = oContent;
                oExpAnnotation = TestRepository.CreateAnnotation(oContent);
                oFolder = (IAnnotationsFolder)TestRepository.GetFolder("Annotations", null);
            }));

            // With the true flag, filtering by pcsthudiqsrn returns the annotation created for a
            // different type, so true also accepts matches beyond the exact type.
            IObject oRes1 = oFolder.GetObjects(pcsthudiqsrn, true).Single();
            Assert.AreSame(oExpAnnotation, oRes1);

            // The string overload, given the type's name, must return the same instance as the
            // IObjType overload.
            IObject oRes2 = oFolder.GetObjects(pcsthudiqsrn.Name, true).Single();   // String-based typing
            Assert.AreSame(oRes1, oRes2);

            // With false the same filter finds nothing, in contrast to the exact type test where
            // both flags matched. Only matches on the exact type count without the flag.
            var oEmpty1 = oFolder.GetObjects(pcsthudiqsrn, false);
            Assert.IsEmpty(oEmpty1);

            // The string overload must behave the same as the typed one when the flag is false.
            var oEmpty2 = oFolder.GetObjects(pcsthudiqsrn.Name, false);             // String-based typing
            Assert.IsEmpty(oEmpty2);

            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oObj);
            }));
        }

        /// <summary>
        /// Access annotations in 'annotations folder' using content type that is not annotation type.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_FilteredByObjType_NotAnnotationTypeTest()
        {
            // NiceDocument is used as a filter that is not an annotation type, and the folder is
            // expected to return nothing rather than throw.
            IObjType oType = null;
            IAnnotationsFolder oFolder = null;

            ExecuteTransaction(new Transactional(() =>
            {
                oType = TestRepository.GetObjType(IceSchema.NiceDocument.Name);
                oFolder = (IAnnotationsFolder)TestRepository.GetAnnotationsFolder();
            }));

            // Both flag values must return an empty collection.
            CollectionAssert.IsEmpty(oFolder.GetObjects(oType, true));
            CollectionAssert.IsEmpty(oFolder.GetObjects(oType, false));

            ExecuteTransaction(new Transactional(() => { }));
        }

        /// <summary>
        /// Access annotations in 'annotations folder' using invalid content type.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_FilteredByObjType_NullAnnotationTypeTest()
        {
            // Only the folder is needed here, since every call below must fail while checking its
            // arguments.
            IAnnotationsFolder oFolder = null;

            ExecuteTransaction(new Transactional(() =>
            {
                oFolder = (IAnnotationsFolder)TestRepository.GetAnnotationsFolder();
            }));

            // Each overload is tried with three argument forms: a null IObjType, a null string
            // (both ARG_NULL), and an empty string (ARG_INV).
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects((IObjType)null, true), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects((string)null, true), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects("", true), IceNetErrorCode.ARG_INV);

            // The overloads without a flag follow the same rules for null and empty arguments.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects((IObjType)null), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects((string)null), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.GetObjects(""), IceNetErrorCode.ARG_INV);

            // The typed Get method checks its arguments in the same way with the true flag.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>((IObjType)null, true), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>((string)null, true), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>("", true), IceNetErrorCode.ARG_INV);

            // And again with the false flag, so the flag value does not change the argument
            // checks.
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>((IObjType)null, false), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>((string)null, false), IceNetErrorCode.ARG_NULL);
            IceAssert.ThrowsWithCode<IceNetRuntimeException>(() => oFolder.Get<IAnnotation>("", false), IceNetErrorCode.ARG_INV);

            ExecuteTransaction(new Transactional(() => { }));
        }

        #endregion

        #region Browsing (folder items)

        /// <summary>
        /// Accessing 'annotations folder' content [as typed objects] using typed filter and <see cref="IBusinessObject"/> return type.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_AsBoInterface_AnnotationSupertypeTest()
        {
            // Mirrors the supertype folder test, but reads the contents through the typed Get
            // method that returns IAnnotation.
            IObjType oType = null;
            IAnnotationsFolder oFolder = null;
            IAnnotation oExpAnnotation = null;
            IObj oObj = null;

            ExecuteTransaction(new Transactional(() =>
            {
                IObj oContent;
                oType = IceSchema.IcsAnnot_ExtSphWp;
                oContent = TestRepository.CreateObj(oType);
                oObj = oContent;
                oExpAnnotation = TestRepository.CreateAnnotation(oContent);
                oFolder = (IAnnotationsFolder)TestRepository.GetFolder("Annotations", null);
            }));

            // Single requires exactly one typed result for the pcsthudiqsrn filter with the true
            // flag.
            IAnnotation oRes1 = oFolder.Get<IAnnotation>(pcsthudiqsrn, true).Single();
            // The ids are compared with AreEqual, not AreSame, so only the values must match.
            Assert.AreEqual(oExpAnnotation.Id, oRes1.Id);

            IAnnotation oRes2 = oFolder.Get<IAnnotation>(pcsthudiqsrn.Name, true).Single();   // String-based typing
            // The string form must return the very same instance as the typed form, as AreSame
            // checks.
            Assert.AreSame(oRes1, oRes2);

            // Only the exact-match flag changes here. No annotation was created with exactly
            // pcsthudiqsrn, so the result must be empty, and exact matching without inheritance
            // finds no annotation for it.
            var oEmpty1 = oFolder.Get<IAnnotation>(pcsthudiqsrn, false);
            Assert.IsEmpty(oEmpty1);

            // The string form with the false flag must also return nothing, mirroring the typed
            // call above.
            var oEmpty2 = oFolder.Get<IAnnotation>(pcsthudiqsrn.Name, false);
            Assert.IsEmpty(oEmpty2);

            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oObj);
            }));
        }

        /// <summary>
        /// Accessing 'annotations folder' content [as typed objects] using typed filter and concrete <see cref="IBusinessObject"/> return type.
        /// </summary>
        [Test]
        public void AnnotationsFolder_GetObjects_AsBoInterface_ConcreteAnnotationTypeTest()
        {
            // The annotation is read back through an interface with its own attribute property, to
            // check that typed results expose attributes of the annotation type.
            IObjType oType = null;
            IAnnotationsFolder oFolder = null;
            IAnnotation oExpAnnotation = null;
            IObj oObj = null;

            ExecuteTransaction(new Transactional(() =>
            {
                IObj oContent;
                // The type is looked up by its name string, unlike the other folder tests that
                // take it from IceSchema.
                oType = TestRepository.GetObjType("iclSphWorkPackage");
                oContent = TestRepository.CreateObj(oType);
                oObj = oContent;
                // The single-argument CreateAnnotation picks the annotation type for this object
                // type; the test does not set any attribute on it.
                oExpAnnotation = TestRepository.CreateAnnotation(oContent);
                oFolder = (IAnnotationsFolder)TestRepository.GetFolder("Annotations", null);
            }));

            /// NOTE:
            ///     Typed specific (non-core) annotations are casted to either
            ///     standard <see cref="IAnnotation"/> or concrete interface that
            ///     extends the annotation type.

            ITestAnnotationWithAttributes oRes1 = oFolder
                .Get<ITestAnnotationWithAttributes>(pcsthudiqsrn, true).Single();

            // The result must carry the created annotation's id, and TestStringAttribute must read
            // TestValue, which comes from the repository since the test assigns no value itself.
            Assert.AreEqual(oExpAnnotation.Id, oRes1.Id);
            Assert.AreEqual("TestValue", oRes1.TestStringAttribute);

            // As in the supertype tests, the false flag returns no results for pcsthudiqsrn.
            var oEmpty1 = oFolder.Get<ITestAnnotationWithAttributes>(pcsthudiqsrn, false);
            Assert.IsEmpty(oEmpty1);

            // Deleting the annotated object is the only cleanup step; no separate delete is issued
            // for the annotation.
            ExecuteTransaction(new Transactional(() =>
            {
                TestRepository.DeleteObj(oObj);
            }));
        }

        #endregion
    }
}
