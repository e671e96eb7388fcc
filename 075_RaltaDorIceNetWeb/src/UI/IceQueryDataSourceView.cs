/*
 * Supplies an ASP.NET data source view that runs an XML-described query against the page's
 * database repository and returns the rows to data-bound controls. The XML comes from a file, an
 * embedded assembly resource or an inline string. It is parsed once, on first use, into a table
 * specification that every later call reuses. Each select builds query parameters from the owner's
 * select parameters, marks the requested sort field on the specification, optionally runs a count
 * variant of the query, and then runs the query itself. The repository table is copied into a
 * DataTable and returned as a sorted DataView. The specification and the parameter object are
 * changed in place on every select rather than rebuilt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.Common;
using System.Reflection;
using System.IO;
using System.Xml;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Data source view whose owner must be an IceQueryDataSource placed on an IceNetWebPage,
    /// because the page, the repository and the select parameters are all reached by casting the
    /// owner.
    /// </summary>
    public class IceQueryDataSourceView : DataSourceView
    {
        #region member attributes

        /// <summary>
        /// Owning data source, kept as the interface type and cast wherever its page or select
        /// parameters are needed.
        /// </summary>
        private IDataSource ownerSource;

        /// <summary>
        /// Resource reference written as "resource name, assembly name"; Load uses it only when no
        /// query file is set.
        /// </summary>
        private string queryResource;

        /// <summary>
        /// Path of an XML query file; it takes precedence over both the resource and the inline
        /// XML.
        /// </summary>
        private string queryFile;

        /// <summary>
        /// Inline XML query text, used only when neither a file nor a resource is set.
        /// </summary>
        private string queryData;

        /// <summary>
        /// Parsed specification, null until TableSpec is first read.
        /// </summary>
        private QueryTableSpec tableSpec;

        /// <summary>
        /// Parameter object reused across selects; see Parameters.
        /// </summary>
        private IQueryParameters cachedParameters;

        #endregion

        #region properties

        public string ResourceName
        {
            get
            {
                return queryResource;
            }
            set
            {
                queryResource = value;
            }
        }
        public string QueryFile
        {
            get
            {
                return queryFile;
            }
            set
            {
                queryFile = value;
            }
        }
        public string QueryData
        {
            get
            {
                return queryData;
            }
            set
            {
                queryData = value;
            }
        }

        /// <summary>
        /// Loads on first access and returns the cached specification afterwards. Changing
        /// QueryFile, ResourceName or QueryData after the first access therefore has no effect on
        /// this view.
        /// </summary>
        private QueryTableSpec TableSpec
        {
            get
            {
                if (tableSpec == null)
                {
                    Load();
                }

                return tableSpec;
            }
        }

        /// <summary>
        /// Casts twice, so an owner of another type, or a page that is not an IceNetWebPage, fails
        /// with InvalidCastException.
        /// </summary>
        public IceNetWebPage IceNetPage
        {
            get
            {
                return (IceNetWebPage)((IceQueryDataSource)ownerSource).Page;
            }
        }

        /// <summary>
        /// Repository used both to parse the specification in Load and to execute every query.
        /// </summary>
        public IDatabaseRepository Repository
        {
            get
            {
                return IceNetPage.Repository;
            }
        }
        public string IceNetUserName
        {
            get
            {
                return IceNetPage.IceNetUserName;
            }
        }

        #endregion

        #region construction

        public IceQueryDataSourceView(IDataSource pOwnerSource, string viewName) : base(pOwnerSource, viewName)
        {
            ownerSource = pOwnerSource;
        }

        #endregion

        #region public interfaces

        public IQueryParameters Parameters
        {
            get
            {
                // The parameter object comes from the specification once and is reused for the
                // lifetime of the view. GetParameters replaces its anchor and constraint values on
                // every select.
                if (cachedParameters == null)
                {
                    cachedParameters = TableSpec.QuerySpec.GetParameters();
                }

                return cachedParameters;
            }
        }

        /// <summary>
        /// Reports paging from the IsPaged flag of a join, expand or find specification; any other
        /// kind of specification is treated as not pageable.
        /// </summary>
        public override bool CanPage
        {
            get
            {
                bool paged = false;
                if (TableSpec.QuerySpec is JoinQuerySpecification)
                {
                    paged = ((JoinQuerySpecification)tableSpec.QuerySpec).IsPaged;
                }
                else if (TableSpec.QuerySpec is ExpandQuerySpecification)
                {
                    paged = ((ExpandQuerySpecification)tableSpec.QuerySpec).IsPaged;
                }
                else if (TableSpec.QuerySpec is FindQuerySpecification)
                {
                    paged = ((FindQuerySpecification)tableSpec.QuerySpec).IsPaged;
                }

                return paged;

            }
        }

        /// <summary>
        /// Always true, so ExecuteSelect computes a count whenever the caller asks for one, whether
        /// or not paging is supported.
        /// </summary>
        public override bool CanRetrieveTotalRowCount
        {
            get
            {
                return true;
            }
        }

        public override bool CanSort
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region private functions

        /// <summary>
        /// Picks the source in the order file, resource, inline XML, and throws
        /// ArgumentNullException when none is set. A resource value such as "Q.xml, Lib" is split
        /// at its first comma into the resource "Q.xml" and the assembly "Lib", both trimmed.
        /// </summary>
        private void Load()
        {
            XmlDocument xmlDoc = new XmlDocument();
            if (!string.IsNullOrEmpty(queryFile))
            {
                xmlDoc.Load(queryFile);
            }
            else if (!string.IsNullOrEmpty(queryResource))
            {
                string[] res = queryResource.Split(",".ToCharArray(), 2);
                string resourceName = res[0].Trim();
                string assemblyName = res[1].Trim();
                Assembly assembly = null;
                if (!string.IsNullOrEmpty(assemblyName))
                {
                    assembly = ReflectionUtils.LoadAssembly(assemblyName);
                }
                else
                {
                    throw new Exception("Assembly not found:" + assemblyName);
                }

                xmlDoc = LoadResource(assembly, resourceName);
            }
            else if (!string.IsNullOrEmpty(queryData))
            {
                xmlDoc.LoadXml(queryData);
            }
            else
            {
                throw new ArgumentNullException("No query Defined!");
            }

            // Builds the specification from the root element, with the repository, and stores it
            // for TableSpec to cache.
            tableSpec = new QueryTableSpec(Repository, xmlDoc.DocumentElement);
        }

        #endregion

        #region overriden functions
        /// <summary>
        /// Defers to DataSourceView, whose base implementation throws NotSupportedException, so
        /// updates are not supported by this view.
        /// </summary>
        protected override int ExecuteUpdate(IDictionary keys, IDictionary values, IDictionary oldValues)
        {
            return base.ExecuteUpdate(keys, values, oldValues);
        }

        /// <summary>
        /// Same as ExecuteUpdate: deletes fall through to the base view and are not supported.
        /// </summary>
        protected override int ExecuteDelete(IDictionary keys, IDictionary oldValues)
        {
            return base.ExecuteDelete(keys, oldValues);
        }
        /// <summary>
        /// Parameters are built first because the count query and the main query share that one
        /// object, including MaxResults and PagingOffset. Sort fields are marked on the
        /// specification before either query runs.
        /// </summary>
        protected override IEnumerable ExecuteSelect(DataSourceSelectArguments arguments)
        {
            DbTable result = null;
            try
            {
                // Registers on the arguments the capabilities this view reports, before the page,
                // sort and count requests are read below.
                if (CanPage)
                {
                    arguments.AddSupportedCapabilities(DataSourceCapabilities.Page);
                }
                if (CanSort)
                {
                    arguments.AddSupportedCapabilities(DataSourceCapabilities.Sort);
                }
                if (CanRetrieveTotalRowCount)
                {
                    arguments.AddSupportedCapabilities(DataSourceCapabilities.RetrieveTotalRowCount);
                }

                IQueryParameters parameters = GetParameters(arguments);

                PrepareSort(arguments);

                // The count is computed only on request; otherwise TotalRowCount keeps whatever
                // value the arguments already held, and the trimming step below still reads it.
                if (arguments.RetrieveTotalRowCount)
                {
                    arguments.TotalRowCount = GetTotalCount(parameters);
                }

                result = (DbTable)Repository.ExecuteQuery(TableSpec.QuerySpec, parameters);

                // Trims the result when fewer rows remain after StartRowIndex than a full page.
                // Example: TotalRowCount 25, StartRowIndex 20 and MaximumRows 10 give stillToRead
                // 5. If the query returned 7 rows, the loop removes 2 and keeps the last 5.
                if (arguments.MaximumRows > 0)
                {
                    int stillToRead = arguments.TotalRowCount - arguments.StartRowIndex;

                    if (stillToRead < arguments.MaximumRows)
                    {
                        if (result.Rows.Count > stillToRead)
                        {
                            int diff = result.Rows.Count - stillToRead;
                            for (int i = 0; i < diff; i++)
                            {
                                // Removes index 0 on each pass, so rows are dropped from the start
                                // of the result, not from its end.
                                result.Rows.RemoveAt(0);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Hands the exception to ExceptionUtils.Touch; the bare throw then rethrows it
                // with its original stack trace.
                ExceptionUtils.Touch(e);
                throw;
            }

            // Converts the repository table and sorts it again in memory with the same "column
            // [DESC]" expression; an empty expression leaves the row order as returned.
            DataView dataView = new DataView(BuildTable(result));
            dataView.Sort = arguments.SortExpression;

            return dataView;
        }

        /// <summary>
        /// Runs the count variant by setting IsCount on the shared specification, executing it,
        /// casting to the matching count result and clearing IsCount again. The flag must be
        /// cleared because ExecuteSelect runs the main query on the same specification object next.
        /// Returns -1 for any other kind of specification.
        /// </summary>
        private int GetTotalCount(IQueryParameters pParameters)
        {
            int totalcount = -1;

            if (TableSpec.QuerySpec is JoinQuerySpecification)
            {
                JoinQuerySpecification jspec = (JoinQuerySpecification)tableSpec.QuerySpec;

                jspec.IsCount = true;
                totalcount = ((JoinCountQueryResult)Repository.ExecuteQuery(jspec, pParameters)).Count;
                jspec.IsCount = false;

            }
            else if (TableSpec.QuerySpec is ExpandQuerySpecification)
            {
                ExpandQuerySpecification espec = (ExpandQuerySpecification)tableSpec.QuerySpec;

                espec.IsCount = true;
                totalcount = ((ExpandCountQueryResult)Repository.ExecuteQuery(espec, pParameters)).Count;
                espec.IsCount = false;
            }
            else if (TableSpec.QuerySpec is FindQuerySpecification)
            {
                FindQuerySpecification fspec = (FindQuerySpecification)tableSpec.QuerySpec;

                fspec.IsCount = true;
                totalcount = ((FindCountQueryResult)Repository.ExecuteQuery(fspec, pParameters)).Count;
                fspec.IsCount = false;
            }

            return totalcount;
        }

        /// <summary>
        /// Turns the sort expression into a field name and a direction. "Name DESC" gives Name
        /// descending, while "Name", "Name ASC" or "Name desc" give ascending, because only the
        /// exact, case-sensitive word DESC switches the direction. Every field whose name matches
        /// exactly gets sort priority 1 and that order. When no field matches, the specification is
        /// left unchanged.
        /// </summary>
        private void PrepareSort(DataSourceSelectArguments pArguments)
        {
            if (TableSpec.QuerySpec is JoinQuerySpecification)
            {
                JoinQuerySpecification jspec = (JoinQuerySpecification)tableSpec.QuerySpec;

                if (!string.IsNullOrEmpty(pArguments.SortExpression))
                {
                    // Splits into at most two parts at the first space: the column name, and
                    // everything after it as the direction text.
                    string[] sresult = pArguments.SortExpression.Split(" ".ToCharArray(), 2);
                    string sname = sresult[0];
                    SortOrder sorder = SortOrder.Ascending;
                    if (sresult.Length > 1 && sresult[1].Equals("DESC"))
                    {
                        sorder = SortOrder.Descending;
                    }

                    foreach (JoinField jfield in jspec.Fields)
                    {
                        if (jfield.Name.Equals(sname))
                        {
                            jfield.SortPriority = 1;
                            jfield.SortOrder = sorder;
                        }
                    }
                }
            }
            else if (TableSpec.QuerySpec is ExpandQuerySpecification)
            {
                ExpandQuerySpecification espec = (ExpandQuerySpecification)tableSpec.QuerySpec;

                if (!string.IsNullOrEmpty(pArguments.SortExpression))
                {
                    string[] sresult = pArguments.SortExpression.Split(" ".ToCharArray(), 2);
                    string sname = sresult[0];
                    SortOrder sorder = SortOrder.Ascending;
                    if (sresult.Length > 1 && sresult[1].Equals("DESC"))
                    {
                        sorder = SortOrder.Descending;
                    }

                    foreach (ExpandField efield in espec.Fields)
                    {
                        if (efield.Name.Equals(sname))
                        {
                            efield.SortPriority = 1;
                            efield.SortOrder = sorder;
                        }
                    }
                }
            }
            else if (TableSpec.QuerySpec is FindQuerySpecification)
            {
                FindQuerySpecification fspec = (FindQuerySpecification)tableSpec.QuerySpec;

                if (!string.IsNullOrEmpty(pArguments.SortExpression))
                {
                    string[] sresult = pArguments.SortExpression.Split(" ".ToCharArray(), 2);
                    string sname = sresult[0];
                    SortOrder sorder = SortOrder.Ascending;
                    if (sresult.Length > 1 && sresult[1].Equals("DESC"))
                    {
                        sorder = SortOrder.Descending;
                    }

                    foreach (FindField ffield in fspec.Fields)
                    {
                        if (ffield.Name.Equals(sname))
                        {
                            ffield.SortPriority = 1;
                            ffield.SortOrder = sorder;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the cached parameter object for the current specification kind from the owner's
        /// select parameters, evaluated for the current request. Each constraint needs its first
        /// parameter, and its second when one is named, among the select parameters; otherwise
        /// InvalidOperationException is thrown. MaxResults is written only when MaximumRows is
        /// positive.
        /// </summary>
        private IQueryParameters GetParameters(DataSourceSelectArguments pArguments)
        {
            IQueryParameters parameters = null;
            // Evaluates every select parameter against the current HTTP context and the owning
            // control, giving name/value pairs.
            IOrderedDictionary queryParameters = ((IceQueryDataSource)ownerSource).SelectParameters.GetValues(
                HttpContext.Current,
                (Control)ownerSource
            );

            if (TableSpec.QuerySpec is JoinQuerySpecification)
            {
                JoinQuerySpecification jspec = (JoinQuerySpecification)tableSpec.QuerySpec;
                JoinQueryParameters jparameters = (JoinQueryParameters)Parameters;
                parameters = jparameters;
                // Cleared because the reused parameter object still holds the anchors and
                // constraint values of the previous select.
                jparameters.AnchorParameters.Clear();
                jparameters.ConstraintValues.Clear();

                // Reads one anchor per join path, from select parameters named "path0", "path1"
                // and so on by path index. Each value is cast to string, so these parameters must
                // evaluate to a string or null.
                for (int i = 0; i < jspec.Paths.Count; i++)
                {
                    JoinPath path = jspec.Paths[i];

                    string anchorName = "path" + i.ToString();
                    Object value = queryParameters[anchorName];
                    jparameters.AnchorParameters.Add(new JoinAnchorParameters((string)value));

                    foreach (JoinStep step in path.Steps)
                    {
                        foreach (JoinConstraint constraint in step.Constraints)
                        {
                            if (!queryParameters.Contains(constraint.Parameter0Name))
                            {
                                throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter0Name);
                            }
                            Object value0 = queryParameters[constraint.Parameter0Name];
                            jparameters.ConstraintValues.Add(new JoinConstraintValue(constraint.Parameter0Name, value0));

                            if (!string.IsNullOrEmpty(constraint.Parameter1Name))
                            {
                                if (!queryParameters.Contains(constraint.Parameter1Name))
                                {
                                    throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter1Name);
                                }
                                Object value1 = queryParameters[constraint.Parameter1Name];
                                jparameters.ConstraintValues.Add(new JoinConstraintValue(constraint.Parameter1Name, value1));
                            }
                        }
                    }
                }

                if (pArguments.MaximumRows > 0)
                {
                    jparameters.MaxResults = pArguments.MaximumRows;
                }

                // The offset is set on every paged call, so a start index of 0 replaces an offset
                // left on the cached parameter object by an earlier call.
                if (CanPage)
                {
                    jparameters.PagingOffset = pArguments.StartRowIndex;
                }
            }

            else if (TableSpec.QuerySpec is ExpandQuerySpecification)
            {
                ExpandQuerySpecification espec = (ExpandQuerySpecification)tableSpec.QuerySpec;
                ExpandQueryParameters eparameters = (ExpandQueryParameters)Parameters;
                parameters = eparameters;
                eparameters.ConstraintValues.Clear();

                if (pArguments.MaximumRows > 0)
                {
                    eparameters.MaxResults = pArguments.MaximumRows;
                }

                if (CanPage)
                {
                    eparameters.PagingOffset = pArguments.StartRowIndex;
                }

                // A select parameter named AnchorObjectId overrides the cached anchor. Without
                // one, the call succeeds only if the parameter object already carries an anchor id
                // or at least one anchor set id.
                string paramName = "AnchorObjectId";
                if (!queryParameters.Contains(paramName))
                {
                    if (
                        string.IsNullOrEmpty(eparameters.AnchorObjectId) &&
                        eparameters.AnchorObjectSetIds.Count == 0
                    )
                    {
                        throw new InvalidOperationException("both AnchorObjectId and AnchorObjectSetIds not set");
                    }
                }
                else
                {
                    Object value = queryParameters[paramName];
                    eparameters.AnchorObjectId = (string)value;
                }

                foreach (ExpandStep step in espec.Steps)
                {
                    foreach (ExpandConstraint constraint in step.Constraints)
                    {
                        if (!queryParameters.Contains(constraint.Parameter0Name))
                        {
                            throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter0Name);
                        }
                        Object value0 = queryParameters[constraint.Parameter0Name];
                        eparameters.ConstraintValues.Add(new ExpandConstraintValue(constraint.Parameter0Name, value0));

                        if (!string.IsNullOrEmpty(constraint.Parameter1Name))
                        {
                            if (!queryParameters.Contains(constraint.Parameter1Name))
                            {
                                throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter1Name);
                            }
                            Object value1 = queryParameters[constraint.Parameter1Name];
                            eparameters.ConstraintValues.Add(new ExpandConstraintValue(constraint.Parameter1Name, value1));
                        }
                    }
                }
            }
            else if (TableSpec.QuerySpec is FindQuerySpecification)
            {
                // Find queries take their constraints directly from the specification, not from
                // paths or steps as the other two kinds do.
                FindQuerySpecification fspec = (FindQuerySpecification)tableSpec.QuerySpec;
                FindQueryParameters fparameters = (FindQueryParameters)Parameters;
                parameters = fparameters;
                fparameters.ConstraintValues.Clear();

                if (pArguments.MaximumRows > 0)
                {
                    fparameters.MaxResults = pArguments.MaximumRows;
                }

                if (CanPage)
                {
                    fparameters.PagingOffset = pArguments.StartRowIndex;
                }

                foreach (FindConstraint constraint in fspec.Constraints)
                {
                    if (!queryParameters.Contains(constraint.Parameter0Name))
                    {
                        throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter0Name);
                    }
                    Object value0 = queryParameters[constraint.Parameter0Name];
                    fparameters.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter0Name, value0));

                    if (!string.IsNullOrEmpty(constraint.Parameter1Name))
                    {
                        if (!queryParameters.Contains(constraint.Parameter1Name))
                        {
                            throw new InvalidOperationException("The query doesn't have a parameter for " + constraint.Parameter1Name);
                        }
                        Object value1 = queryParameters[constraint.Parameter1Name];
                        fparameters.ConstraintValues.Add(new FindConstraintValue(constraint.Parameter1Name, value1));
                    }
                }
            }

            return parameters;
        }

        /// <summary>
        /// Reads the named manifest resource to the end as text and parses it. An unknown name
        /// gives a null stream, which the StreamReader constructor rejects with
        /// ArgumentNullException.
        /// </summary>
        private XmlDocument LoadResource(Assembly pAssembly, string pResourceName)
        {
            XmlDocument xmlDoc = new XmlDocument();

            using (StreamReader sr = new StreamReader(pAssembly.GetManifestResourceStream(pResourceName)))
            {
                string xml = sr.ReadToEnd();
                xmlDoc.LoadXml(xml);
            }

            return xmlDoc;
        }
        #endregion

        /// <summary>
        /// Lets other types in the assembly raise the protected DataSourceViewChanged notification,
        /// which makes bound controls select their data again.
        /// </summary>
        internal void OnDataSourceViewChangedInt()
        {
            OnDataSourceViewChanged(System.EventArgs.Empty);
        }

        /// <summary>
        /// Maps attribute value types to CLR column types: Integer becomes Int64, Real becomes
        /// Double, and Enum is stored as String. Any value without a case gives null.
        /// </summary>
        private Type ConvertType(AttrValueType value)
        {
            Type result = null;
            switch (value)
            {
                case AttrValueType.Bool:
                    result = System.Type.GetType("System.Boolean");
                    break;
                case AttrValueType.DateTime:
                    result = System.Type.GetType("System.DateTime");
                    break;
                case AttrValueType.String:
                case AttrValueType.Enum:
                    result = System.Type.GetType("System.String");
                    break;
                case AttrValueType.Integer:
                    result = System.Type.GetType("System.Int64");
                    break;
                case AttrValueType.Real:
                    result = System.Type.GetType("System.Double");
                    break;
            }
            return result;
        }

        /// <summary>
        /// Copies the column definitions, then the row values by position, so each row's Items must
        /// line up with Columns. A null table gives an empty DataTable with no columns.
        /// </summary>
        private DataTable BuildTable(DbTable pDbTable)
        {
            DataTable dt = new DataTable();

            if (pDbTable != null)
            {
                foreach (DbTableColumn column in pDbTable.Columns)
                {
                    dt.Columns.Add(column.Name, ConvertType(column.ValueType));
                }
            }

            if (pDbTable != null && pDbTable.Rows.Count > 0)
            {
                foreach (DbTableRow dbrow in pDbTable.Rows)
                {
                    DataRow dr = dt.NewRow();

                    for (int i = 0; i < pDbTable.Columns.Count; i++)
                    {
                        dr[i] = dbrow.Items[i];
                    }

                    dt.Rows.Add(dr);
                }
            }

            return dt;
        }
    }
}
