/*
 * Converts repository metadata objects into service-level info objects, and exposes Studio service
 * calls that read or change whether object and relation attribute definitions are indexed.
 * Annotation targets are classified by their runtime interface, and the same interfaces lead to
 * the package that owns the target. The indexed-flag setters follow a fixed order: look up the
 * definition, check write authorization on its owning package, then change the flag inside a
 * repository transaction. The getter only reads and checks no authorization. Further helpers load
 * an embedded model resource into the repository, importing it or updating it, and write chart
 * file content as base64 during XML export.
 */
using System;
using System.IO;
using System.Xml;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Xml;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Provides services related to the Studio client.
    /// </summary>
    public partial class StudioService : IceNetService
    {
        #region Methods

        #region Metadata

        /// <exclude />
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.dv");

        /// <exclude />
        internal static ObjectInfoEx ObjectMd2Ws(IObject aObject)
        {
            // The info object is created here and filled by reference, so the converter can
            // populate it in place and the caller gets the filled instance back.
            var info = new ObjectInfoEx();
            StudioServiceConvert.ObjectMd2Ws(ref info, aObject);
            return info;
        }

        private AnnotationInfo AnnotationMd2Ws(IObject aObject)
        {
            var annotation = aObject.Cast<IAnnotation>();
            // The target is converted first, and that result is handed to the overload that builds
            // the annotation info.
            var targetInfo = AnnotationTargetMd2Ws(annotation.AnnotationTarget);
            return AnnotationMd2Ws(annotation, targetInfo);
        }

        /// <exclude />
        internal static AnnotationTargetType AnnotationTargetTypeMd2Ws(IAnnotationTarget aTarget)
        {
            // The checks run in this order and the first matching interface wins, so a target
            // implementing several of these interfaces is classified by the earliest match.
            if (aTarget is IPackage)
                return AnnotationTargetType.Package;
            if (aTarget is IAttrType)
                return AnnotationTargetType.AttrType;
            if (aTarget is IObjType)
                return AnnotationTargetType.ObjType;
            if (aTarget is IRelType)
                return AnnotationTargetType.RelType;
            if (aTarget is IAttrDef)
                return AnnotationTargetType.ObjAttrDef;
            if (aTarget is IRelAttrDef)
                return AnnotationTargetType.RelAttrDef;
            // Any other target type throws; a null target fails here as well, because GetType is
            // called on it.
            throw new ArgumentException("Unsupported annotation target type " + aTarget.GetType().Name);
        }

        /// <exclude />
        internal static bool AnnotationTargetIsOneOf(IAnnotationTarget aTarget, AnnotationTargetType[] aTargetTypes)
        {
            var type = AnnotationTargetTypeMd2Ws(aTarget);
            // Array.IndexOf returns -1 when the value is absent, so an empty array always gives
            // false; an unsupported target throws before the search.
            return Array.IndexOf(aTargetTypes, type) != -1;
        }

        /// <exclude />
        internal static IPackage GetAnnotationPackage(IAnnotationTarget aTarget)
        {
            // Definitions are resolved through their owning type: an object attribute definition
            // goes through its ObjType and a relation attribute definition through its RelType.
            if (aTarget is IPackage package)
                return package;
            if (aTarget is IAttrType attrType)
                return attrType.Package;
            if (aTarget is IObjType objType)
                return objType.Package;
            if (aTarget is IRelType relType)
                return relType.Package;
            if (aTarget is IAttrDef attrDef)
                return attrDef.ObjType.Package;
            if (aTarget is IRelAttrDef relAttrDef)
                return relAttrDef.RelType.Package;
            throw new ArgumentException("Unsupported annotation target of type " + aTarget.GetType().Name);
        }

        private bool IsRootFolder(string aFolderId)
        {
            // Plain string equality, which is ordinal and case-sensitive.
            return aFolderId == Repository.RootFolder.Id;
        }

        private void UpdatedConfig()
        {
            ConfigUtils.UpdatedConfig(Repository);
        }

        private void CommonCacheDataClean()
        {
            // DateTime.MaxValue, the latest value the type can hold, is passed as the date
            // argument.
            Repository.Database.CommonCacheDataClean(DateTime.MaxValue);
        }

        private void ImportToDevelopmentModel()
        {
            string pkgName = "IceNet.Development";
            string pkgRes = "RaltaDor.IceNet.Domain.Development.ModelXml.IceNet.Development.icemodel";
            // The resource is looked up in the assembly that defines DevelopmentConstants; the
            // using block disposes the stream once the model has been applied.
            using (var stream = typeof(DevelopmentConstants).Assembly.GetManifestResourceStream(pkgRes))
            {
                var document = new XmlDocument();
                document.Load(stream);
                // If the package already exists, the model is updated instead of imported, so
                // repeated calls do not import it a second time; the found package itself is
                // discarded.
                if (Repository.TryGetPackageByName(pkgName, out _))
                {
                    // The indexer returns the first child element named Model, or null when there
                    // is none.
                    XmlFactory.CreateModelUpdater(Repository).UpdateModel(document.DocumentElement["Model"]);
                }
                else
                {
                    XmlFactory.CreateModelImporter(Repository).ImportModel(document.DocumentElement["Model"]);
                }
            }
        }

        /// <exclude />
        private void Constructor_WriteFileContent(object? aSender, WriteFileContentEventArgs aEventArgs)
        {
            // Because && short-circuits, GetObjTypeByName is only called after the type name is
            // known to exist; files of other types add nothing to the export.
            if (ModelUtils.ExistsObjTypeName(Repository, "IceNet.Development.Chart") &&
                    aEventArgs.File.IsOf(Repository.GetObjTypeByName("IceNet.Development.Chart")))
            {
                // Add the chart content to the exported XmlModel
                aEventArgs.File.ReadContent(aEventArgs.ContentVersion.Version, out var bytes);
                // The bytes of the exported content version are written as base64 text; for
                // example, the bytes 1, 2, 3 become "AQID".
                aEventArgs.XmlWriter.WriteElementString("Content", Convert.ToBase64String(bytes));
            }
        }

        #endregion //Metadata
        #endregion Methods

        // ========================================
        // Service methods
        // ========================================

        // Studio service

        /// <summary>
        /// Changes the indexed flag of an object attribute definition.
        /// </summary>
        /// <param name="attrDefId">The attribute definition Id.</param>
        /// <param name="isIndexed">Defines wether the attribute has to be indexed.</param>
        [ServiceMethod]
        [ServiceCategory("IceNet.Studio")]
        public void ObjAttrDefSetIndexed(
            [ServiceParameter("Id")] string attrDefId,
            [ServiceParameter("Indexed")] bool isIndexed)
        {
            // The definition is resolved first because the authorization check needs the package
            // of its object type.
            var attrDef = Repository.GetObjAttrDefById(attrDefId);
            // Authorization is checked before the transaction starts, so the index change is only
            // reached after this call returns.
            CheckAuthorization(attrDef.ObjType.Package, AuthorizationLevel.Write);

            // set the object attribute definition to indexed
            Repository.ExecuteTransaction(delegate
            {
                // Runs inside the repository transaction opened by ExecuteTransaction.
                Database.ForceIndex(attrDef, isIndexed);
            });
        }

        /// <summary>
        /// Checks the indexed flag of a relation type attribute definition.
        /// </summary>
        /// <param name="attrDefId">The attribute definition Id.</param>
        /// <param name="isIndexed">Out: Defines wether the attribute is indexed.</param>
        [ServiceMethod]
        [ServiceCategory("IceNet.Studio")]
        public void RelAttrDefGetIndexed(
            [ServiceParameter("Id")] string attrDefId,
            [ServiceParameter("Indexed")] out bool isIndexed)
        {
            var attrDef = Repository.GetRelAttrDefById(attrDefId);
            // Read-only lookup; unlike the setters, it performs no authorization check.
            isIndexed = Repository.IsIndexed(attrDef);
        }

        /// <summary>
        /// Changes the indexed flag of a relation type attribute definition.
        /// </summary>
        /// <param name="attrDefId">The attribute definition Id.</param>
        /// <param name="isIndexed">Defines wether the attribute has to be indexed.</param>
        [ServiceMethod]
        [ServiceCategory("IceNet.Studio")]
        public void RelAttrDefSetIndexed(
            [ServiceParameter("Id")] string attrDefId,
            [ServiceParameter("Indexed")] bool isIndexed)
        {
            // The relation attribute definition is resolved first so that its RelType package can
            // be used for the authorization check.
            var attrDef = Repository.GetRelAttrDefById(attrDefId);
            // Write access is required on the package that owns the relation type, and it is
            // checked before any change is made.
            CheckAuthorization(attrDef.RelType.Package, AuthorizationLevel.Write);

            // set the rel attribute definition to indexed
            Repository.ExecuteTransaction(delegate { Database.ForceIndex(attrDef, isIndexed); });
        }

    }
}
