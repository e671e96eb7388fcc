/*
 * Serves the studio's development operations: a paged object search, model import, HTML reports,
 * SQL bridge view scripts, documentation listing and generation, markup text for documented items,
 * and package chart lists. Most methods check an authorization, query or update the Repository,
 * and map the results into the web service info types. Documentation can also be built
 * asynchronously. DevelopmentDocumentationGenerateStart returns a GUID job id and starts a thread
 * running DevelopmentDocumentationGenerate_DoWork, which writes a zip or an error file to the temp
 * folder. DevelopmentDocumentationGenerateGetResult polls for those files by the same job id. Both
 * sides derive the same file name, so Start must be called before any GetResult poll can finish.
 */
using System;
using System.IO;
using System.Collections.Generic;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Database.SqlBridge;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Utils;

using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Domain.Development.BusinessObjects.Queries;
using RaltaDor.IceNet.Domain.Development.Reporting;


namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// IceNet application domain "IceNetStudio".
    /// </summary>
    public partial class StudioService : IceNetService
    {

        /// <summary>
        /// Builds one FindQuerySpecification, runs it once for the rows and, if aDoCount is set, a
        /// second time as a count. Each constraint names its parameters ("name", "description",
        /// "attr_i_0", "attr_i_1"), and the parameter block later supplies values under exactly
        /// those names. Each result row is read by column position, and that position follows the
        /// order in which the fields are added below. aTotalCount stays 0 unless aDoCount is true.
        /// </summary>
        private void SearchObjects(string aFolderId, QueryInfo aQueryInfo,
            int aStartIndex, int aPageSpec, bool aDoCount, out ObjectInfoEx[] aQueryResult, out int aTotalCount)
        {
            // A folder id of "0" selects a global range; any other id restricts the search to that
            // folder, and that id is still passed as FolderId in the parameters.
            FindQuerySpecification vQuerySpecification = IceNetSdk.CreateFindQuerySpecification();
            vQuerySpecification.Name = "FindObjects";

            // Search flags
            if (aFolderId.Equals("0"))
                vQuerySpecification.Range = FindRange.Global;
            else
                vQuerySpecification.Range = FindRange.Folder;
            vQuerySpecification.ObjTypeName = aQueryInfo.ObjTypeName;
            // IsExactType is false here, so the ObjTypeName filter from aQueryInfo is not limited
            // to an exact type match.
            vQuerySpecification.IsExactType = false;
            // Paging is switched on only for a positive page size. Zero or a negative value leaves
            // IsPaged false, while the same value is still written to MaxResults further down.
            if (aPageSpec > 0)
                vQuerySpecification.IsPaged = true;
            // Callers with read access on System.All skip the per-object authorization check. All
            // other callers get CheckAuthorization true, and the query then uses the UserName and
            // MinAuthLevel set in the parameters.
            if (this.HasAuthorization("System.All", AuthorizationLevel.Read))
                vQuerySpecification.CheckAuthorization = false;
            else
                vQuerySpecification.CheckAuthorization = true;

            // Search constraints
            if (aQueryInfo.ObjName.AttrValues != null && aQueryInfo.ObjName.AttrValues.Length > 0 &&
                !String.IsNullOrEmpty(aQueryInfo.ObjName.AttrValues[0]))
            {
                // The name constraint is added only when the first name value is non-empty. The
                // identical condition guards the "name" value below, and the two must stay in step
                // or the constraint has no value.
                FindConstraint vFindConstraint = new FindConstraint();
                vFindConstraint.ItemType = FindItemType.Object;
                vFindConstraint.FieldType = FindFieldType.Name;
                vFindConstraint.Parameter0Name = "name";
                // For names, every query type other than Equal is turned into a Like constraint.
                if (aQueryInfo.ObjName.QueryType == AttrQueryType.Equal)
                    vFindConstraint.ConstraintType = FindConstraintType.Equal;
                else
                    vFindConstraint.ConstraintType = FindConstraintType.Like;
                vQuerySpecification.Constraints.Add(vFindConstraint);
            }
            if (aQueryInfo.ObjDescription.AttrValues != null && aQueryInfo.ObjDescription.AttrValues.Length > 0 &&
                !String.IsNullOrEmpty(aQueryInfo.ObjDescription.AttrValues[0]))
            {
                // The description constraint follows the same rule as the name one: first value
                // non-empty, Equal stays Equal, and anything else becomes Like.
                FindConstraint vFindConstraint = new FindConstraint();
                vFindConstraint.ItemType = FindItemType.Object;
                vFindConstraint.FieldType = FindFieldType.Description;
                vFindConstraint.Parameter0Name = "description";
                if (aQueryInfo.ObjDescription.QueryType == AttrQueryType.Equal)
                    vFindConstraint.ConstraintType = FindConstraintType.Equal;
                else
                    vFindConstraint.ConstraintType = FindConstraintType.Like;
                vQuerySpecification.Constraints.Add(vFindConstraint);
            }
            // Each attribute query gets its own constraint. Its index i is built into the
            // parameter names, so the value loop below must walk AttrQueries in the same order.
            for (int i = 0; i < aQueryInfo.AttrQueries.Length; i++)
            {
                QueryAttrValueInfo vAttrQuery = aQueryInfo.AttrQueries[i];
                FindConstraint vFindConstraint = new FindConstraint();
                vFindConstraint.ItemType = FindItemType.Object;
                // The Core.Object audit attributes (CreatedBy/On, ChangedBy/On, LockedBy/On) map
                // to dedicated field types. Any other attribute is matched through the generic
                // Attribute field with its declaring type and name.
                if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "CreatedBy")
                    vFindConstraint.FieldType = FindFieldType.CreatedBy;
                else if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "CreatedOn")
                    vFindConstraint.FieldType = FindFieldType.CreatedOn;
                else if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "ChangedBy")
                    vFindConstraint.FieldType = FindFieldType.ChangedBy;
                else if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "ChangedOn")
                    vFindConstraint.FieldType = FindFieldType.ChangedOn;
                else if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "LockedBy")
                    vFindConstraint.FieldType = FindFieldType.LockedBy;
                else if (vAttrQuery.AttrDefDeclTypeName == "Core.Object" && vAttrQuery.AttrDefName == "LockedOn")
                    vFindConstraint.FieldType = FindFieldType.LockedOn;
                else
                {
                    vFindConstraint.FieldType = FindFieldType.Attribute;
                    vFindConstraint.AttrDefDeclTypeName = vAttrQuery.AttrDefDeclTypeName;
                    vFindConstraint.AttrDefName = vAttrQuery.AttrDefName;
                }
                // Attribute constraint types go through SearchConvertConstraintType, not the
                // Equal/Like choice used for name and description.
                vFindConstraint.ConstraintType = SearchConvertConstraintType(vAttrQuery.QueryType);
                // Each attribute constraint has two parameter slots. For example, the third query
                // (i = 2) uses "attr_2_0" and "attr_2_1", filled from its first and second values.
                vFindConstraint.Parameter0Name = "attr_" + i.ToString() + "_0";
                vFindConstraint.Parameter1Name = "attr_" + i.ToString() + "_1";
                vQuerySpecification.Constraints.Add(vFindConstraint);
            }

            // Id field
            FindField vFindField0 = new FindField();
            // Id is column 0 of every result row. The twelve fields that follow become columns 1
            // to 12 in the order they are added, and the row mapping depends on that order.
            vFindField0.Name = "Id";
            vFindField0.ItemType = FindItemType.Object;
            vFindField0.FieldType = FindFieldType.Id;
            // Only a paged query gives Id a sort priority (1), so pages taken by offset come from
            // an ordering by Id. An unpaged query passes -1.
            vFindField0.SortPriority = (vQuerySpecification.IsPaged) ? 1 : -1;
            vQuerySpecification.Fields.Add(vFindField0);

            // Name field
            FindField vFindField1 = new FindField();
            vFindField1.Name = "Name";
            vFindField1.ItemType = FindItemType.Object;
            vFindField1.FieldType = FindFieldType.Name;
            vQuerySpecification.Fields.Add(vFindField1);

            // Description field
            FindField vFindField2 = new FindField();
            vFindField2.Name = "Description";
            vFindField2.ItemType = FindItemType.Object;
            vFindField2.FieldType = FindFieldType.Description;
            vQuerySpecification.Fields.Add(vFindField2);

            // Type_Id field
            FindField vFindField3 = new FindField();
            // TypeId is read back as column 3 and TypeName (next) as column 4.
            vFindField3.Name = "TypeId";
            vFindField3.ItemType = FindItemType.Object;
            vFindField3.FieldType = FindFieldType.TypeId;
            vQuerySpecification.Fields.Add(vFindField3);

            // Type_Name field
            FindField vFindField4 = new FindField();
            vFindField4.Name = "TypeName";
            vFindField4.ItemType = FindItemType.Object;
            vFindField4.FieldType = FindFieldType.TypeName;
            vQuerySpecification.Fields.Add(vFindField4);

            // Folder_Id field
            FindField vFindField5 = new FindField();
            // FolderId is column 5 of the result rows.
            vFindField5.Name = "FolderId";
            vFindField5.ItemType = FindItemType.Object;
            vFindField5.FieldType = FindFieldType.FolderId;
            vQuerySpecification.Fields.Add(vFindField5);

            // CreatedBy field
            FindField vFindField6 = new FindField();
            // CreatedBy is column 6, and CreatedOn (next) is column 7, cast to DateTime when read.
            vFindField6.Name = "CreatedBy";
            vFindField6.ItemType = FindItemType.Object;
            vFindField6.FieldType = FindFieldType.CreatedBy;
            vQuerySpecification.Fields.Add(vFindField6);

            // CreatedOn field
            FindField vFindField7 = new FindField();
            vFindField7.Name = "CreatedOn";
            vFindField7.ItemType = FindItemType.Object;
            vFindField7.FieldType = FindFieldType.CreatedOn;
            vQuerySpecification.Fields.Add(vFindField7);

            // ChangedBy field
            FindField vFindField8 = new FindField();
            vFindField8.Name = "ChangedBy";
            vFindField8.ItemType = FindItemType.Object;
            vFindField8.FieldType = FindFieldType.ChangedBy;
            vQuerySpecification.Fields.Add(vFindField8);

            // ChangedOn field
            FindField vFindField9 = new FindField();
            vFindField9.Name = "ChangedOn";
            vFindField9.ItemType = FindItemType.Object;
            vFindField9.FieldType = FindFieldType.ChangedOn;
            vQuerySpecification.Fields.Add(vFindField9);

            // TypeDisplayName field
            FindField vFindField10 = new FindField();
            // TypeDisplayName is column 10, and it is added after ChangedOn, so it does not sit
            // next to TypeName.
            vFindField10.Name = "TypeDisplayName";
            vFindField10.ItemType = FindItemType.Object;
            vFindField10.FieldType = FindFieldType.TypeDisplayName;
            vQuerySpecification.Fields.Add(vFindField10);

            // LockedBy field
            FindField vFindField11 = new FindField();
            // LockedBy is column 11 and LockedOn column 12; the row mapping handles a null
            // LockedOn cell.
            vFindField11.Name = "LockedBy";
            vFindField11.ItemType = FindItemType.Object;
            vFindField11.FieldType = FindFieldType.LockedBy;
            vQuerySpecification.Fields.Add(vFindField11);

            // LockedOn field
            FindField vFindField12 = new FindField();
            vFindField12.Name = "LockedOn";
            vFindField12.ItemType = FindItemType.Object;
            vFindField12.FieldType = FindFieldType.LockedOn;
            vQuerySpecification.Fields.Add(vFindField12);


            // Parameters
            FindQueryParameters vQueryParameters = (FindQueryParameters)vQuerySpecification.GetParameters();
            // The folder id is passed as given, including "0" for a global search.
            vQueryParameters.FolderId = aFolderId;
            vQueryParameters.UserName = this.IceNetUserName;
            vQueryParameters.MinAuthLevel = AuthorizationLevel.Read;
            // The offset and the result limit come straight from the caller. For example,
            // aStartIndex 40 with aPageSpec 20 skips 40 rows and returns at most 20.
            vQueryParameters.PagingOffset = aStartIndex;
            vQueryParameters.MaxResults = aPageSpec;
            if (aQueryInfo.ObjName.AttrValues != null && aQueryInfo.ObjName.AttrValues.Length > 0 &&
                !String.IsNullOrEmpty(aQueryInfo.ObjName.AttrValues[0]))
            {
                // This value is keyed "name" to match Parameter0Name of the name constraint built
                // above.
                vQueryParameters.ConstraintValues.Add(new FindConstraintValue("name", aQueryInfo.ObjName.AttrValues[0]));
            }
            if (aQueryInfo.ObjDescription.AttrValues != null && aQueryInfo.ObjDescription.AttrValues.Length > 0 &&
                !String.IsNullOrEmpty(aQueryInfo.ObjDescription.AttrValues[0]))
            {
                vQueryParameters.ConstraintValues.Add(new FindConstraintValue("description", aQueryInfo.ObjDescription.AttrValues[0]));
            }
            // Supplies the values for the attribute constraints, using the same index i as the
            // constraint loop.
            for (int i = 0; i < aQueryInfo.AttrQueries.Length; i++)
            {
                // At most two values per attribute query are used; any values after the second are
                // ignored. When a query has only one value, j = 1 is skipped, so only "attr_i_0"
                // gets a value.
                for (int j = 0; j < 2; j++)
                {
                    if (j >= aQueryInfo.AttrQueries[i].AttrValues.Length)
                        continue;
                    object vValue = null;
                    // Values for the built-in audit attributes are converted by a fixed type:
                    // String for the *By fields and DateTime for the *On fields.
                    if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "CreatedBy")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.String, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "CreatedOn")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.DateTime, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "ChangedBy")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.String, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "ChangedOn")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.DateTime, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "LockedBy")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.String, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else if (aQueryInfo.AttrQueries[i].AttrDefDeclTypeName == "Core.Object" && aQueryInfo.AttrQueries[i].AttrDefName == "LockedOn")
                        vValue = StudioServiceConvert.AttrValueWs2Md(AttrValueType.DateTime, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    else
                    {
                        // Any other attribute's value type is read from its definition, which is
                        // looked up by declaring type name and attribute name in the Repository.
                        IAttrDef vAttrDef = Repository.GetObjTypeByName(aQueryInfo.AttrQueries[i].AttrDefDeclTypeName).GetAttrDefByName(aQueryInfo.AttrQueries[i].AttrDefName);
                        vValue = StudioServiceConvert.AttrValueWs2Md(vAttrDef.AttrType.ValueType, aQueryInfo.AttrQueries[i].AttrValues[j]);
                    }
                    // The value key rebuilds the constraint's parameter name. For example, i = 1
                    // and j = 0 give "attr_1_0".
                    vQueryParameters.ConstraintValues.Add(new FindConstraintValue("attr_" + i.ToString() + "_" + j.ToString(), vValue));
                }
            }

            // Execute query
            DbTable vQueryResult = (DbTable)Repository.ExecuteQuery(vQuerySpecification, vQueryParameters);
            // The result array has one entry per returned row; with no rows it is empty, not null.
            aQueryResult = new ObjectInfoEx[vQueryResult.Rows.Count];
            for (int i = 0; i < vQueryResult.Rows.Count; i++)
            {
                ObjectInfoEx vObjectInfoEx = new ObjectInfoEx();
                // Columns are read by position, following the order of the fields added above (0 =
                // Id through 12 = LockedOn).
                vObjectInfoEx.Id = (string)vQueryResult.Rows[i].Items[0];
                vObjectInfoEx.Name = (string)vQueryResult.Rows[i].Items[1];
                vObjectInfoEx.Description = (string)vQueryResult.Rows[i].Items[2];
                vObjectInfoEx.ObjTypeId = (string)vQueryResult.Rows[i].Items[3];
                vObjectInfoEx.ObjTypeName = (string)vQueryResult.Rows[i].Items[4];
                vObjectInfoEx.FolderId = (string)vQueryResult.Rows[i].Items[5];
                vObjectInfoEx.CreatedBy = (string)vQueryResult.Rows[i].Items[6];
                // CreatedOn and ChangedOn are cast to DateTime directly and serialized with
                // DateTimeUtils.SerializeUtc.
                vObjectInfoEx.CreatedOn = DateTimeUtils.SerializeUtc((DateTime)vQueryResult.Rows[i].Items[7]);
                vObjectInfoEx.ChangedBy = (string)vQueryResult.Rows[i].Items[8];
                vObjectInfoEx.ChangedOn = DateTimeUtils.SerializeUtc((DateTime)vQueryResult.Rows[i].Items[9]);
                vObjectInfoEx.ObjTypeDisplayName = (string)vQueryResult.Rows[i].Items[10];
                vObjectInfoEx.LockedBy = (string)vQueryResult.Rows[i].Items[11];
                // A null LockedOn cell is replaced by DateTimeUtils.MinValueUtc before
                // serializing, so LockedOn always gets a serialized value.
                vObjectInfoEx.LockedOn = DateTimeUtils.SerializeUtc(((object[])vQueryResult.Rows[i].Items)[12] != null ? (DateTime)((object[])vQueryResult.Rows[i].Items)[12] : DateTimeUtils.MinValueUtc);
                aQueryResult[i] = vObjectInfoEx;
            }

            // Get total count
            aTotalCount = 0;
            if (aDoCount)
            {
                // The count reuses the same specification, with its constraints and fields, and
                // the same parameters, only switched to IsCount. The specification is local, so
                // leaving IsCount set has no effect elsewhere.
                vQuerySpecification.IsCount = true;
                FindCountQueryResult vQueryCountResult = (FindCountQueryResult)Repository.ExecuteQuery(vQuerySpecification, vQueryParameters);
                aTotalCount = vQueryCountResult.Count;
            }
        }

        /// <summary>
        /// Requires write access on System.Development. It runs the XML model import inside
        /// Repository.ExecuteTransaction, using the schema, base package manifest and base package
        /// content file names from DevelopmentConfig.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void ServiceImportDevelopmentModel()
        {
            CheckAuthorization("System.Development", AuthorizationLevel.Write);

            Repository.ExecuteTransaction(new Transactional(delegate
            {
                DevelopmentXmlModelImporter vDevelopmentXmlModelImporter = new DevelopmentXmlModelImporter(Repository,
                    DevelopmentConfig.Settings.GetXmlModelSchemaFileName(),
                    DevelopmentConfig.Settings.GetBasePackageManifestFileName(),
                    DevelopmentConfig.Settings.GetBasePackageContentFileName());
                vDevelopmentXmlModelImporter.Import();
            }));
        }

        /// <summary>
        /// Builds one of two named HTML reports, wraps it into a page, and returns it zipped with
        /// ReportWrapper. The caller needs read access on System.All.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void ReportCreate([ServiceParameter("Name")] string reportName, [ServiceParameter("Parameters")] ReportParam[] aReportParams, [ServiceParameter("XmlContent")] out byte[] aBinaryReport)
        {
            aBinaryReport = null;
            this.CheckAuthorization("System.All", AuthorizationLevel.Read);

            // Build report page
            string vHtmlPage;
            // Only "PackageDependencies" and "ModelHappiness" are recognized, with a
            // case-sensitive comparison. Any other name throws an ApplicationException before any
            // output is produced.
            if (reportName == "PackageDependencies")
                vHtmlPage = new PackageDependencyReport(Repository).ExecuteHtml();
            else if (reportName == "ModelHappiness")
                vHtmlPage = new ModelHappinessReport(Repository).ExecuteHtml();
            else
                throw new ApplicationException(String.Format("Report [Name={0}] is not available.", reportName));
            // The report HTML is turned into page bytes first; those bytes are then packed into
            // the returned zip.
            byte[] vHtmlPageData = ReportWrapper.CreateHtmlPage(vHtmlPage);

            // Zip html page and other resources
            aBinaryReport = ReportWrapper.CreateZipFile(vHtmlPageData);
        }

        /// <summary>
        /// Resolves the named packages and passes them, with the prefix settings and the Oracle
        /// flag, to SqlBridgeViewGenerator. The generated view text comes back in sqlBridgeViews.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void SqlBridgeGenerateViews([ServiceParameter("PackageNames")] string[] packageNames,
            [ServiceParameter("ObjTypePrefix")] string objTypePrefix, [ServiceParameter("RelTypePrefix")] string relTypePrefix, [ServiceParameter("PackagePrefix")] bool usePackagePrefix,
            [ServiceParameter("TablePrefix")] string tablePrefix, [ServiceParameter("DatabaseServer")] string databaseServer,
            [ServiceParameter("SqlBridgeViews")] out string sqlBridgeViews)
        {
            // vIsOracle is true only when databaseServer is exactly "Oracle"; every other value,
            // including other spellings, gives false.
            bool vIsOracle;
            List<IPackage> vPackages = new List<IPackage>();
            sqlBridgeViews = null;

            // Check database server
            if (databaseServer.Equals("Oracle"))
                vIsOracle = true;
            else
                vIsOracle = false;

            // Find packages for given names
            foreach (string vPackageName in packageNames)
            {
                // Names that do not resolve to a package are skipped silently. For example,
                // ["Core", "Unknown"] keeps only the Core package, if it exists.
                IPackage vPackage = this.Repository.GetPackageByName(vPackageName);
                if (vPackage != null)
                    vPackages.Add(vPackage);
            }
            // The exception is raised only when none of the names resolve, whether the array is
            // empty or every name is unknown.
            if (vPackages.Count == 0)
                throw new ApplicationException("SqlBridgeGenerateViews: method requires non-empty PackageNames parameter.");

            // Generate view with sql-bridge generator
            SqlBridgeViewGenerator vSqlBridgeViewGenerator = new SqlBridgeViewGenerator();
            // The generator receives the packages in the order their names were given; the
            // prefixes and flags are passed through unchanged.
            vSqlBridgeViewGenerator.Packages.AddRange(vPackages);
            vSqlBridgeViewGenerator.ViewPrefixOT = objTypePrefix;
            vSqlBridgeViewGenerator.ViewPrefixRT = relTypePrefix;
            vSqlBridgeViewGenerator.UsePackagePrefix = usePackagePrefix;
            vSqlBridgeViewGenerator.TablePrefix = tablePrefix;
            vSqlBridgeViewGenerator.IsOracle = vIsOracle;
            sqlBridgeViews = vSqlBridgeViewGenerator.GenerateView();
        }

        /// <summary>
        /// Lists the documentations visible to the caller. Whether the caller has write access on
        /// System.All is passed as the query's first argument, along with the user name and a Read
        /// minimum level.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DocumentationGetList([ServiceParameter("Documentations")] out DocumentationInfo[] aDocumentations)
        {
            aDocumentations = null;
            List<DocumentationInfo> vDocumentations = new List<DocumentationInfo>();

            // Find all documentations
            FindDocumentationsQueryResult[] vFindDocumentationsQueryResults = new FindDocumentationsQuery(this.Repository).Execute(
                this.HasAuthorization("System.All", AuthorizationLevel.Write), this.IceNetUserName,
                AuthorizationLevel.Read, 0);
            // Each query row becomes one DocumentationInfo carrying id, name, description, and its
            // folder's id and name.
            foreach (FindDocumentationsQueryResult vFindDocumentationsQueryResult in vFindDocumentationsQueryResults)
            {
                DocumentationInfo vDocumentationInfo = new DocumentationInfo();
                vDocumentationInfo.Id = vFindDocumentationsQueryResult.Id;
                vDocumentationInfo.Name = vFindDocumentationsQueryResult.Name;
                vDocumentationInfo.Description = vFindDocumentationsQueryResult.Description;
                vDocumentationInfo.FolderId = vFindDocumentationsQueryResult.FolderId;
                vDocumentationInfo.FolderName = vFindDocumentationsQueryResult.FolderName;
                vDocumentations.Add(vDocumentationInfo);
            }

            // Convert to array
            aDocumentations = vDocumentations.ToArray();
        }

        /// <summary>
        /// Builds the whole HTML zip synchronously within this request; the Start/GetResult pair
        /// below does the same work on a separate thread.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentDocumentationGenerate([ServiceParameter("DocumentationId")] string documentationId, [ServiceParameter("HtmlZipContent")] out byte[] aHtmlZipContent)
        {
            aHtmlZipContent = null;
            IDocumentation vDocumentation = this.Repository.Get<IDocumentation>(documentationId);
            aHtmlZipContent = vDocumentation.BuildHtmlZip();
        }

        /// <summary>
        /// Same as DevelopmentDocumentationGenerate but returns the XML zip from BuildXmlZip.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentDocumentationGenerateXml([ServiceParameter("DocumentationId")] string documentationId, [ServiceParameter("XmlZipContent")] out byte[] aXmlZipContent)
        {
            aXmlZipContent = null;
            IDocumentation vDocumentation = this.Repository.Get<IDocumentation>(documentationId);
            aXmlZipContent = vDocumentation.BuildXmlZip();
        }

        /// <summary>
        /// Stores markup text for one documented item. The web service item type is converted to
        /// the development type, and the item id is resolved to an item name. The text is saved
        /// under that type and name inside a repository transaction.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentMarkupTextSave([ServiceParameter("DocumentationId")] string documentationId,
            [ServiceParameter("ItemType")] DocumentableItemType itemType, [ServiceParameter("ItemId")] string itemId, [ServiceParameter("MarkupText")] string markupText)
        {
            // The documentation is loaded before the transaction starts; only SaveMarkupText runs
            // inside it.
            IDocumentation vDocumentation = this.Repository.Get<IDocumentation>(documentationId);
            this.Repository.ExecuteTransaction(new Transactional(delegate
            {
                vDocumentation.SaveMarkupText(StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType),
                    DocumentableItemUtils.GetItemName(Repository, StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType), itemId), markupText);
            }));
        }

        /// <summary>
        /// Reads markup text using the same key as DevelopmentMarkupTextSave: the converted item
        /// type plus the item name resolved from itemId. Text saved for a given type and id is
        /// therefore read back with the same pair.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentMarkupTextGet([ServiceParameter("DocumentationId")] string documentationId,
            [ServiceParameter("ItemType")] DocumentableItemType itemType, [ServiceParameter("ItemId")] string itemId, [ServiceParameter("MarkupText")] out string markupText)
        {
            // markupText starts as an empty string and is then replaced by whatever GetMarkupText
            // returns.
            markupText = String.Empty;
            IDocumentation vDocumentation = this.Repository.Get<IDocumentation>(documentationId);
            markupText = vDocumentation.GetMarkupText(StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType),
                DocumentableItemUtils.GetItemName(Repository, StudioServiceConvert.DocumentableItemTypeWs2Dev(itemType), itemId));
        }

        /// <summary>
        /// Lists the charts of one package that the caller may read and maps each to an
        /// ObjectInfoEx.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentPackageGetCharts([ServiceParameter("PackageName")] string packageName, [ServiceParameter("ChartList")] out ObjectInfoEx[] aCharts)
        {
            aCharts = null;

            // Find all charts of given package
            FindPackageChartsQueryResult[] vFindResult = new FindPackageChartsQuery(this.Repository).Execute(
                this.HasAuthorization("System.All", AuthorizationLevel.Write), this.IceNetUserName,
                AuthorizationLevel.Read, packageName, 0);
            // Only id, name, description, type and folder are filled; the created, changed and
            // locked fields of each ObjectInfoEx keep their defaults.
            aCharts = new ObjectInfoEx[vFindResult.Length];
            for (int i = 0; i < vFindResult.Length; i++)
            {
                aCharts[i] = new ObjectInfoEx();
                aCharts[i].Id = vFindResult[i].Id;
                aCharts[i].Name = vFindResult[i].Name;
                aCharts[i].Description = vFindResult[i].Description;
                aCharts[i].ObjTypeId = vFindResult[i].TypeId;
                aCharts[i].ObjTypeName = vFindResult[i].TypeName;
                aCharts[i].ObjTypeDisplayName = vFindResult[i].TypeDisplayName;
                aCharts[i].FolderId = vFindResult[i].FolderId;
            }
        }

        /// <summary>
        /// Returns at once with a new GUID as job id and starts a thread that generates the
        /// documentation. The client then polls DevelopmentDocumentationGenerateGetResult with that
        /// id.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentDocumentationGenerateStart([ServiceParameter("DocumentationId")] string documentationId, [ServiceParameter("DocumentationFormat")] DocumentionFormat documentationFormat, [ServiceParameter("JobId")] out string jobId)
        {
            jobId = Guid.NewGuid().ToString();

            System.Threading.Thread vThread = new System.Threading.Thread(this.DevelopmentDocumentationGenerate_DoWork);
            // The argument array order (repository, job id, documentation id, format) is the order
            // DevelopmentDocumentationGenerate_DoWork unpacks it in, so the two must change
            // together.
            vThread.Start(new object[] { Repository, jobId, documentationId, documentationFormat });
        }

        /// <summary>
        /// A thread is used because ws-accel will cause problems when generating doc.
        ///  The amount of files is too big and ws-accel counts the out-buffer operations accross the whole nav proxy process.
        ///  When this process is starting really many html pages, ws-accel will cause a timeout and the request
        ///  only receives the xml header, the rest of the data is lost.
        ///  The background thread retrieves the doc, but as the service still runs all together, ws-accel has no chance
        ///  to split the request the same way as if doc gen would run directly.
        ///  
        /// The thread generates the doc in the background and saves it to a temporary file.
        ///  The actual service only checks that file. If the file is found, it is returned to the client.
        ///  If the doc generation failed, an error file is written and its content is returned.
        /// </summary>
        public void DevelopmentDocumentationGenerate_DoWork(object argument)
        {
            // Unpacks the array built in DevelopmentDocumentationGenerateStart by position; the
            // repository arrives as an argument instead of being read from this instance.
            IRepository vRepository = (IRepository)((object[])argument)[0];
            string vJobId = (string)((object[])argument)[1];
            string vDocumentationId = (string)((object[])argument)[2];
            DocumentionFormat vDocumentationFormat = (DocumentionFormat)((object[])argument)[3];

            // The result name is built from the temp path and job id exactly as in
            // DevelopmentDocumentationGenerateGetResult, giving <temp>/icedocgen_<jobId>.zip.
            string vRezultFileName = Path.Combine(Path.GetTempPath(), "icedocgen_" + vJobId + ".zip");

            try
            {
                IDocumentation vDocumentation = vRepository.Get<IDocumentation>(vDocumentationId);
                byte[] vResult;
                // Html selects BuildHtmlZip; any other format value produces the XML zip.
                if (vDocumentationFormat == DocumentionFormat.Html)
                    vResult = vDocumentation.BuildHtmlZip();
                else vResult = vDocumentation.BuildXmlZip();

                //  Write result to file that will be read by the validate method
                File.WriteAllBytes(vRezultFileName + "_tmp", vResult);
                // The zip is first written under a "_tmp" name and then moved to the final name.
                // The final file therefore appears only when complete, and GetResult, which checks
                // for that name, never reads a partly written zip.
                File.Move(vRezultFileName + "_tmp", vRezultFileName);
            }
            catch (Exception ex)
            {
                // Indicate error by writing an error file
                File.WriteAllText(vRezultFileName + ".error", ex.ToString());
            }
        }

        /// <summary>
        /// Polls a job started by DevelopmentDocumentationGenerateStart by looking for its result
        /// or error file in the temp folder. If neither exists, it returns finished false with no
        /// content, which is also what an unknown id yields.
        /// </summary>
        [ServiceMethod]
        [ServiceCategory(DefaultServiceCategories.Studio)]
        public void DevelopmentDocumentationGenerateGetResult([ServiceParameter("JobId")] string jobId, [ServiceParameter("Finished")] out bool finished, [ServiceParameter("Success")] out bool success, [ServiceParameter("ErrorMessage")] out string errorMessage, [ServiceParameter("ZipContent")] out byte[] aZipContent)
        {
            finished = false;
            success = false;
            errorMessage = "";
            aZipContent = null;

            Guid vJobGuid;
            // The job id must parse as a GUID, so the file name below is built only from a
            // GUID-formatted string; anything else throws.
            if (!Guid.TryParse(jobId, out vJobGuid))
                throw new ApplicationException(String.Format("Job [Id={0}] is not valid.", jobId));

            string vRezultFileName = Path.Combine(Path.GetTempPath(), "icedocgen_" + jobId + ".zip");

            // The result file is checked before the error file; a finished zip counts as success.
            if (File.Exists(vRezultFileName))
            {
                // Consider job successful
                finished = true;
                success = true;

                // Read result and delete temp result file
                aZipContent = File.ReadAllBytes(vRezultFileName);
                // Unless the KeepTempFiles debug setting is "true", the zip is deleted after
                // reading, so a second poll with the same id reports finished false.
                if (! DevelopmentConfig.Settings.DebugSettingEquals("KeepTempFiles", "true"))
                {
                    File.Delete(vRezultFileName);
                }
            }
            else if (File.Exists(vRezultFileName + ".error"))
            {
                // Consider job failed => read error
                finished = true;
                success = false;
                // The error text is the full exception string written by
                // DevelopmentDocumentationGenerate_DoWork.
                errorMessage = File.ReadAllText(vRezultFileName + ".error");

                // Delete error file
                if (!DevelopmentConfig.Settings.DebugSettingEquals("KeepTempFiles", "true"))
                {
                    // Follows the same KeepTempFiles rule as the result file: without it, the
                    // error file is removed after its text has been read.
                    File.Delete(vRezultFileName + ".error");
                }
            }
        }

    }

}
