/*
 * Turns an XML description of one or more stored queries into a report: it builds the list of
 * input parameters the report needs, fills each query's parameter object from the values the user
 * gives, runs the queries and writes their rows to an XML file. The constructor parses every Query
 * element into a specification and then reads the Params section. Everything per query is kept in
 * parallel lists that share one index, assigned in file order. GetParamStructure and GetParams
 * both go through GetQueryParamStructure, which also adds default anchor entries to those lists,
 * so parameter lookups see the same names the report advertised. ProduceReport writes the
 * parameter values first and then one result element per query, running the queries in index
 * order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Database.Query;

namespace RaltaDor.IceNet.Domain.Reporting
{
    public class QuerySpecReport : Report
    {
        /// <summary>
        /// Key prefix for anchor parameters; the path number is appended, so path 2 is stored under
        /// "AnchorObjectId2".
        /// </summary>
        private const string m_cAnchorObjectId = "AnchorObjectId";
        private const string m_cObjTypeId = "ObjTypeId";
        /// <summary>
        /// Default name of the folder parameter for every query, and the key used for a FolderId
        /// parameter description.
        /// </summary>
        private const string m_cFolderId = "FolderId";

        /// <summary>
        /// The Type attribute of a Param or Constrain element is parsed into this enum with
        /// Enum.Parse, which is case-sensitive, so the attribute text must match a member name
        /// exactly or parsing throws.
        /// </summary>
        protected enum QuerySpecParametersTypes
        {
            AnchorObjectId,
            ObjTypeId,
            FolderId,
            Constraint
        }

        /// <summary>
        /// Description of one report parameter as read from XML, or as built as a default for an
        /// anchor path that has no configuration.
        /// </summary>
        protected class ParamConfig
        {
            public string Name;
            public string DisplayName;
            public string Description;
            public string Type;
            /// <summary>
            /// For anchor parameters, the zero-based join path the value belongs to; GetParams uses
            /// it as the slot in the anchor array.
            /// </summary>
            public int Path;
        }

        /// <summary>
        /// The lists and maps below are indexed by query position: ReadQuerySpec appends exactly
        /// one entry to each list per query, so entry i in every list belongs to m_aQuerySpecs[i].
        /// </summary>
        private List<IQuerySpecification> m_aQuerySpecs = new List<IQuerySpecification>();
        private List<string> m_aQuerySpecNames = new List<string>();

        /// <summary>
        /// Per query, parameter descriptions keyed by anchor key (prefix plus path), constraint
        /// parameter name, or the FolderId or ObjTypeId constants.
        /// </summary>
        private List<Dictionary<string, ParamConfig>> m_mapParamDescr = new List<Dictionary<string, ParamConfig>>();
        /// <summary>
        /// Per query, only the anchor parameters, keyed by the parameter name that the incoming
        /// values will carry.
        /// </summary>
        private List<Dictionary<string, ParamConfig>> m_mapAnchorObjIds = new List<Dictionary<string, ParamConfig>>();
        /// <summary>
        /// Maps a query's Name attribute to its index; a second query with the same name makes
        /// Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, int> m_aQueryIndexes = new Dictionary<string, int>();
        /// <summary>
        /// Per query, the name of the incoming value that carries the folder id; starts as
        /// "FolderId" and is replaced by a FolderId parameter's Name.
        /// </summary>
        private List<string> m_folderIdParamName = new List<string>();
        /// <summary>
        /// Per query, the name of the incoming value that carries the object type id; stays null
        /// unless an ObjTypeId parameter is configured, and a null entry means no type-id parameter
        /// is offered.
        /// </summary>
        private List<string> m_objTypeIdParamName = new List<string>();

        /// <summary>
        /// Builds the report from XML held in memory; the bytes are handed to XmlDocument.Load
        /// through a stream, so the encoding declaration in the XML decides how they are read.
        /// </summary>
        public QuerySpecReport(byte[] xmlInput)
        {
            XmlDocument xdQuery = new XmlDocument();
            xdQuery.Load(new MemoryStream(xmlInput));
            CreateQueries(xdQuery);
        }

        /// <summary>
        /// Builds the report from an XML file path or URI, which XmlDocument.Load opens.
        /// </summary>
        public QuerySpecReport(string queryFile)
        {
            XmlDocument xdQuery = new XmlDocument();
            xdQuery.Load(queryFile);
            CreateQueries(xdQuery);
        }

        /// <summary>
        /// Queries are read before parameters because AddConstrainParam looks up query indexes and
        /// per-query maps that only exist once every query has been added.
        /// </summary>
        private void CreateQueries(XmlDocument xdQuery)
        {
            // With a Queries container, every direct Query child becomes one query, in document
            // order, so the first one gets index 0; without it, only the first Query child of the
            // root is read.
            XmlElement xeQueries = xdQuery.DocumentElement["Queries"];
            if (xeQueries != null)
            {
                foreach (XmlElement xeQuery in xeQueries.SelectNodes("Query"))
                {
                    this.ReadQuerySpec(xeQuery);
                }
            }
            else
            {
                XmlElement xeQuery = xdQuery.DocumentElement["Query"];
                this.ReadQuerySpec(xeQuery);
            }
            this.ReadReportParams(xdQuery.DocumentElement);
        }

        /// <summary>
        /// Picks the reader from either a dedicated element name (ExpandQuery, JoinQuery,
        /// FindQuery) or a Query element whose Type attribute is Expand, Join or Find; any other
        /// combination throws, so no entry is added for it.
        /// </summary>
        private IQuerySpecification ReadQuerySpec(XmlElement xeQuery)
        {
            IQuerySpecification result;
            if (xeQuery.LocalName == "ExpandQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Expand"))
            {
                result = QuerySpecXmlReader.ReadExpandSpec(xeQuery);
            }
            else
            {
                if (!(xeQuery.LocalName == "JoinQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Join")))
                {
                    if (xeQuery.LocalName == "FindQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Find"))
                    {
                        result = QuerySpecXmlReader.ReadFindSpec(xeQuery);
                    }
                    else
                    {
                        throw new ApplicationException("QueryTableSpec XML error: invalid query type.");
                    }
                }
                else
                {
                    result = QuerySpecXmlReader.ReadJoinSpec(xeQuery);
                }
            }
            // The spec, its name and empty per-query maps are appended together so that every
            // parallel list grows by one and keeps the same index.
            this.m_aQuerySpecs.Add(result);
            // The index is taken from the count before the name is added, so the first query gets
            // 0, the second 1, and so on.
            this.m_aQueryIndexes.Add(xeQuery.GetAttribute("Name"), this.m_aQuerySpecNames.Count);
            this.m_aQuerySpecNames.Add(xeQuery.GetAttribute("Name"));
            this.m_mapAnchorObjIds.Add(new Dictionary<string, ParamConfig>());
            this.m_mapParamDescr.Add(new Dictionary<string, ParamConfig>());
            this.m_folderIdParamName.Add(m_cFolderId);
            // Null means no object type id parameter for this query until an ObjTypeId parameter
            // sets a name.
            this.m_objTypeIdParamName.Add(null);
            return result;
        }

        /// <summary>
        /// Reads every Params/Param element under the root; each one becomes one ParamConfig whose
        /// display texts are shared by all the constraints it is attached to.
        /// </summary>
        private void ReadReportParams(XmlElement xeControl)
        {
            foreach (XmlElement xeParam in xeControl.SelectNodes("Params/Param"))
            {
                ParamConfig pParamConfig = new ParamConfig
                {
                    Name = xeParam.GetAttribute("Name"),
                    DisplayName = xeParam.GetAttribute("DisplayName"),
                    Description = xeParam.GetAttribute("Description"),
                    Type = xeParam.GetAttribute("Type")
                };

                // A Param with Constrain children attaches the same config once per child, so one
                // user value can feed several queries; a Param without children is attached using
                // its own Type, Query and Path attributes.
                XmlNodeList nlConstrainParams = xeParam.SelectNodes("Constrain");
                if (nlConstrainParams.Count > 0)
                    foreach (XmlElement xeConstrain in nlConstrainParams)
                        this.AddConstrainParam(xeConstrain, pParamConfig);
                else
                    this.AddConstrainParam(xeParam, pParamConfig);
            }
        }

        /// <summary>
        /// Files one parameter description under the query named by the element's Query attribute,
        /// choosing the key and side effects by the element's Type.
        /// </summary>
        private void AddConstrainParam(XmlElement xeConstrain, ParamConfig pParamConfig)
        {
            QuerySpecParametersTypes pParamType = (QuerySpecParametersTypes)Enum.Parse(typeof(QuerySpecParametersTypes), xeConstrain.GetAttribute("Type"));

            // An empty Query attribute, or a name that is not found, leaves index 0 because
            // TryGetValue sets the out value to its default, so the parameter goes to the first
            // query.
            int index = 0;
            string queryName = xeConstrain.GetAttribute("Query");
            if (!string.IsNullOrEmpty(queryName))
            {
                m_aQueryIndexes.TryGetValue(queryName, out index);
            }

            var paramDescr = m_mapParamDescr[index];
            switch (pParamType)
            {
                // The Path attribute, if present, is written into the shared config, so with
                // several Constrain children the last parsed path stays on that config; with no
                // Path the config keeps 0.
                case QuerySpecParametersTypes.AnchorObjectId:
                    if (!string.IsNullOrEmpty(xeConstrain.GetAttribute("Path")))
                    {
                        pParamConfig.Path = int.Parse(xeConstrain.GetAttribute("Path"));
                    }
                    // Example: Path="1" gives the key "AnchorObjectId1", which is what
                    // GetParamStructure looks for on the second join path.
                    string key = m_cAnchorObjectId + pParamConfig.Path.ToString();
                    paramDescr.Add(key, pParamConfig);
                    // Anchors are also indexed by the element's own Name, because incoming values
                    // are matched by name; adding a second anchor with the same name to the same
                    // query throws.
                    m_mapAnchorObjIds[index].Add(xeConstrain.GetAttribute("Name"), pParamConfig);
                    break;

                case QuerySpecParametersTypes.Constraint:
                    // Constraint parameters are keyed by name, which must equal a constraint's
                    // Parameter0Name or Parameter1Name to take effect in FillReportParamConstaint.
                    paramDescr.Add(xeConstrain.GetAttribute("Name"), pParamConfig);
                    break;

                case QuerySpecParametersTypes.FolderId:
                    // Only one FolderId parameter per query is possible; a second one makes
                    // Dictionary.Add throw on the fixed key.
                    paramDescr.Add(m_cFolderId, pParamConfig);
                    m_folderIdParamName[index] = pParamConfig.Name;
                    break;

                case QuerySpecParametersTypes.ObjTypeId:
                    // Recording the name here is what makes GetParamStructure offer an object type
                    // id parameter for a find query.
                    paramDescr.Add(m_cObjTypeId, pParamConfig);
                    m_objTypeIdParamName[index] = pParamConfig.Name;
                    break;
            }
        }

        /// <summary>
        /// Reads display name, description and value type from the repository's attribute
        /// definition, looking up an object type when isObject is true and a relation type
        /// otherwise; the type and attribute must exist there by name.
        /// </summary>
        private void AssignParamAttributes(out string displayName, out string descr, out AttrValueType valueType, bool isObject, string attrDefDeclTypeName, string attrDefName)
        {
            if (isObject)
            {
                IAttrDef pAttrDef = this.Repository.GetObjTypeByName(attrDefDeclTypeName).GetAttrDefByName(attrDefName);
                displayName = pAttrDef.DisplayName;
                descr = pAttrDef.Description;
                valueType = pAttrDef.AttrType.ValueType;
            }
            else
            {
                IRelAttrDef pRelAttrDef = base.Repository.GetRelTypeByName(attrDefDeclTypeName).GetAttrDefByName(attrDefName);
                displayName = pRelAttrDef.DisplayName;
                descr = pRelAttrDef.Description;
                valueType = pRelAttrDef.AttrType.ValueType;
            }
        }

        /// <summary>
        /// Produces one required integer anchor parameter per join path, followed by one parameter
        /// for each constraint value on that path's steps, and two for range constraints that name
        /// a second parameter.
        /// </summary>
        private ReportParam[] GetParamStructure(JoinQuerySpecification pQuerySpec, int index)
        {
            List<ReportParam> list = new List<ReportParam>();
            int num = 0;
            while (num < pQuerySpec.Paths.Count)
            {
                JoinPath pJoinPath = pQuerySpec.Paths[num];
                ReportParam reportParam = new ReportParam(this);
                string key = m_cAnchorObjectId + num.ToString();
                ParamConfig paramConfig;
                // A path with no configured anchor gets a default named after its key, such as
                // "AnchorObjectId0" shown as "Path 0", and the default is stored so GetParams can
                // map the value back to its path.
                if (!m_mapParamDescr[index].TryGetValue(key, out paramConfig))
                {
                    paramConfig = new ParamConfig
                    {
                        Name = key,
                        DisplayName = "Path " + num.ToString(),
                        Description = "",
                        Type = QuerySpecParametersTypes.AnchorObjectId.ToString(),
                        Path = num
                    };

                    // Stored only when missing, so repeated calls reuse the default and
                    // Dictionary.Add never sees the key twice.
                    m_mapParamDescr[index].Add(key, paramConfig);
                    m_mapAnchorObjIds[index].Add(key, paramConfig);
                }

                reportParam.Name = paramConfig.Name;
                reportParam.DisplayName = paramConfig.DisplayName;
                reportParam.Description = paramConfig.Description;
                reportParam.TypeName = paramConfig.Type;
                reportParam.Optional = false;
                reportParam.Type = AttrValueType.Integer;
                reportParam.ItemType = ReportParamItemType.Object;
                reportParam.FieldType = ReportParamFieldType.Id;
                list.Add(reportParam);
                // Constraints are listed in step order and, within a step, in constraint order,
                // which sets the order of the returned parameters.
                foreach (JoinStep joinStep in pJoinPath.Steps)
                {
                    foreach (JoinConstraint joinConstraint in joinStep.Constraints)
                    {
                        // DateTime remains the value type for any field type the switch does not
                        // list; attribute constraints take their type from the repository
                        // definition instead.
                        AttrValueType constraintAttrValueType = AttrValueType.DateTime;
                        string displayName = "";
                        string constraintDescription = "";
                        switch (joinConstraint.FieldType)
                        {
                            case JoinFieldType.Attribute:
                                this.AssignParamAttributes(out displayName, out constraintDescription, out constraintAttrValueType, joinConstraint.ItemType == JoinItemType.Object, joinConstraint.AttrDefDeclTypeName, joinConstraint.AttrDefName);
                                break;
                            // Numbers: the join fields with Int and Long parameters in the query engine; text: the name, lock owner and alias.
                            case JoinFieldType.Id:
                            case JoinFieldType.TypeId:
                            case JoinFieldType.FolderParentId:
                            case JoinFieldType.ObjectId:
                            case JoinFieldType.RelatedObjectId:
                            case JoinFieldType.Position:
                            case JoinFieldType.PositionAlt:
                            case JoinFieldType.FolderId:
                            case JoinFieldType.ObjectTypeId:
                            case JoinFieldType.RelatedObjectTypeId:
                            case JoinFieldType.ContentVersion:
                            case JoinFieldType.ContentSize:
                                constraintAttrValueType = AttrValueType.Integer;
                                displayName = joinConstraint.FieldType.ToString();
                                break;
                            case JoinFieldType.Name:
                            case JoinFieldType.LockedByLogin:
                            case JoinFieldType.Alias:
                                constraintAttrValueType = AttrValueType.String;
                                displayName = joinConstraint.FieldType.ToString();
                                break;
                        }
                        // The parameter name comes from the constraint itself; the value type and
                        // texts computed above are only used when no configuration is stored under
                        // that name.
                        reportParam = this.FillReportParamConstaint(joinStep, joinConstraint, constraintAttrValueType, joinConstraint.Parameter0Name, constraintDescription, displayName, index);
                        list.Add(reportParam);
                        // A second parameter name marks a two-valued constraint; both values share
                        // the type and default texts.
                        if (!string.IsNullOrEmpty(joinConstraint.Parameter1Name))
                        {
                            reportParam = this.FillReportParamConstaint(joinStep, joinConstraint, constraintAttrValueType, joinConstraint.Parameter1Name, constraintDescription, displayName, index);
                            list.Add(reportParam);
                        }
                    }
                }
                num++;
            }
            return list.ToArray();
        }

        /// <summary>
        /// Builds the report parameter for one join constraint value; a stored ParamConfig with the
        /// same name supplies display name, description and type name, otherwise the defaults
        /// passed in are used.
        /// </summary>
        private ReportParam FillReportParamConstaint(JoinStep pStep, JoinConstraint pJoinConstraint, AttrValueType constraintAttrValueType, string paramName, string constraintDescription, string constraintDisplayName, int index)
        {
            ReportParam reportParam = new ReportParam(this);
            reportParam.Name = paramName;
            reportParam.Optional = false;
            ParamConfig paramConfig;
            if (m_mapParamDescr[index].TryGetValue(paramName, out paramConfig))
            {
                reportParam.Description = paramConfig.Description;
                reportParam.DisplayName = paramConfig.DisplayName;
                reportParam.TypeName = paramConfig.Type;
            }
            else
            {
                reportParam.Description = constraintDescription;
                reportParam.DisplayName = constraintDisplayName;
            }
            // When no configured type name is set, falls back to the step's object type for object
            // constraints and its relation type for relation constraints.
            if (reportParam.TypeName == null)
                reportParam.TypeName = pJoinConstraint.ItemType == JoinItemType.Object ? pStep.ObjTypeName : pStep.RelTypeName;

            reportParam.Type = constraintAttrValueType;
            // The item and field kinds are converted by numeric value, so the report enums must
            // keep the same member order and numbering as the join enums for the meaning to carry
            // over.
            reportParam.ItemType = (ReportParamItemType)Enum.ToObject(typeof(ReportParamItemType), (int)pJoinConstraint.ItemType);
            reportParam.FieldType = (ReportParamFieldType)Enum.ToObject(typeof(ReportParamFieldType), (int)pJoinConstraint.FieldType);
            reportParam.AttrDefDeclTypeName = pJoinConstraint.AttrDefDeclTypeName;
            reportParam.AttrDefName = pJoinConstraint.AttrDefName;
            return reportParam;
        }

        /// <summary>
        /// Find counterpart of the join version; the fallback type name is always the query's
        /// object type because a find query has no steps.
        /// </summary>
        private ReportParam FillReportParamConstaint(FindQuerySpecification pQuerySpec, FindConstraint pJoinConstraint, AttrValueType constraintAttrValueType, string paramName, string constraintDescription, string constraintDisplayName, int index)
        {
            ReportParam reportParam = new ReportParam(this);
            reportParam.Name = paramName;
            reportParam.Optional = false;
            ParamConfig paramConfig;
            if (m_mapParamDescr[index].TryGetValue(paramName, out paramConfig))
            {
                reportParam.Description = paramConfig.Description;
                reportParam.DisplayName = paramConfig.DisplayName;
                reportParam.TypeName = paramConfig.Type;
            }
            else
            {
                reportParam.Description = constraintDescription;
                reportParam.DisplayName = constraintDisplayName;
            }
            if (reportParam.TypeName == null)
                reportParam.TypeName = pQuerySpec.ObjTypeName;

            reportParam.Type = constraintAttrValueType;
            reportParam.ItemType = (ReportParamItemType)Enum.ToObject(typeof(ReportParamItemType), (int)pJoinConstraint.ItemType);
            reportParam.FieldType = (ReportParamFieldType)Enum.ToObject(typeof(ReportParamFieldType), (int)pJoinConstraint.FieldType);
            reportParam.AttrDefDeclTypeName = pJoinConstraint.AttrDefDeclTypeName;
            reportParam.AttrDefName = pJoinConstraint.AttrDefName;
            return reportParam;
        }

        /// <summary>
        /// Expand counterpart of the join version; the fallback type name comes from the step, as
        /// with joins.
        /// </summary>
        private ReportParam FillReportParamConstaint(ExpandStep pStep, ExpandConstraint pJoinConstraint, AttrValueType constraintAttrValueType, string paramName, string constraintDescription, string constraintDisplayName, int index)
        {
            ReportParam reportParam = new ReportParam(this);
            reportParam.Name = paramName;
            reportParam.Optional = false;
            ParamConfig paramConfig;
            if (m_mapParamDescr[index].TryGetValue(paramName, out paramConfig))
            {
                reportParam.Description = paramConfig.Description;
                reportParam.DisplayName = paramConfig.DisplayName;
                reportParam.TypeName = paramConfig.Type;
            }
            else
            {
                reportParam.Description = constraintDescription;
                reportParam.DisplayName = constraintDisplayName;
            }
            if (reportParam.TypeName == null)
                reportParam.TypeName = pJoinConstraint.ItemType == ExpandItemType.Object ? pStep.ObjTypeName : pStep.RelTypeName;

            reportParam.Type = constraintAttrValueType;
            reportParam.ItemType = (ReportParamItemType)Enum.ToObject(typeof(ReportParamItemType), (int)pJoinConstraint.ItemType);
            reportParam.FieldType = (ReportParamFieldType)Enum.ToObject(typeof(ReportParamFieldType), (int)pJoinConstraint.FieldType);
            reportParam.AttrDefDeclTypeName = pJoinConstraint.AttrDefDeclTypeName;
            reportParam.AttrDefName = pJoinConstraint.AttrDefName;
            return reportParam;
        }

        /// <summary>
        /// An expand query has a single anchor, kept under "AnchorObjectId0", followed by one
        /// parameter per constraint value over all steps.
        /// </summary>
        private ReportParam[] GetParamStructure(ExpandQuerySpecification pQuerySpec, int index)
        {
            List<ReportParam> list = new List<ReportParam>();
            ReportParam reportParam = new ReportParam(this);
            // This name is replaced below by the stored or default config's name; the default
            // config is keyed and named "AnchorObjectId0".
            reportParam.Name = m_cAnchorObjectId;
            reportParam.Optional = false;
            reportParam.Type = AttrValueType.Integer;
            reportParam.ItemType = ReportParamItemType.Object;
            reportParam.FieldType = ReportParamFieldType.Id;
            ParamConfig paramConfig;
            string key = m_cAnchorObjectId + "0";
            if (!m_mapParamDescr[index].TryGetValue(key, out paramConfig))
            {
                // The default config leaves Path at 0, so GetParams places the anchor value in
                // slot 0, which is the slot the expand branch reads.
                paramConfig = new ParamConfig();
                paramConfig.Name = key;
                paramConfig.DisplayName = "Anchor Object Id";
                paramConfig.Description = "";
                paramConfig.Type = QuerySpecParametersTypes.AnchorObjectId.ToString();
                m_mapParamDescr[index].Add(key, paramConfig);
                m_mapAnchorObjIds[index].Add(key, paramConfig);
            }

            reportParam.Name = paramConfig.Name;
            reportParam.Description = paramConfig.Description;
            reportParam.DisplayName = paramConfig.DisplayName;
            reportParam.TypeName = paramConfig.Type;
            list.Add(reportParam);
            // Steps are walked in order and each constraint yields one or two parameters, the same
            // way as for joins.
            foreach (var step in pQuerySpec.Steps)
            {
                foreach(var constraint in step.Constraints)
                {
                    AttrValueType constraintAttrValueType = AttrValueType.DateTime;
                    string displayName = "";
                    string constraintDescription = "";

                    switch (constraint.FieldType)
                    {
                        case ExpandFieldType.Attribute:
                            this.AssignParamAttributes(out displayName, out constraintDescription, out constraintAttrValueType, constraint.ItemType == ExpandItemType.Object, constraint.AttrDefDeclTypeName, constraint.AttrDefName);
                            break;
                        // Parent, child and link ids are the expand fields of those names; the others are expand fields of their own.
                        case ExpandFieldType.Id:
                        case ExpandFieldType.TypeId:
                        case ExpandFieldType.ParentObjectIds:
                        case ExpandFieldType.ObjId1:
                        case ExpandFieldType.ObjId2:
                        case ExpandFieldType.LinkIds:
                        case ExpandFieldType.RelTypeId:
                        case ExpandFieldType.FolderId:
                        case ExpandFieldType.ObjType1:
                        case ExpandFieldType.ObjType2:
                        case ExpandFieldType.ObjName:
                        case ExpandFieldType.ChildObjectIds:
                            constraintAttrValueType = AttrValueType.Integer;
                            displayName = constraint.FieldType.ToString();
                            break;
                        case ExpandFieldType.Name:
                        case ExpandFieldType.Access:
                        case ExpandFieldType.Num:
                            constraintAttrValueType = AttrValueType.String;
                            displayName = constraint.FieldType.ToString();
                            break;
                    }
                    reportParam = this.FillReportParamConstaint(step, constraint, constraintAttrValueType, constraint.Parameter0Name, constraintDescription, displayName, index);
                    list.Add(reportParam);
                    if (!string.IsNullOrEmpty(constraint.Parameter1Name))
                    {
                        reportParam = this.FillReportParamConstaint(step, constraint, constraintAttrValueType, constraint.Parameter1Name, constraintDescription, displayName, index);
                        list.Add(reportParam);
                    }
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// A find query offers a folder id parameter unless its range is global, then an object
        /// type id parameter if one was configured, then its constraint values.
        /// </summary>
        private ReportParam[] GetParamStructure(FindQuerySpecification pQuerySpec, int index)
        {
            List<ReportParam> list = new List<ReportParam>();
            ReportParam reportParam = null;
            ParamConfig paramConfig = null;
            // With no FolderId configuration the parameter is named "FolderId", which is also the
            // name m_folderIdParamName starts with, so values under that name still reach FolderId
            // in GetParams.
            if (pQuerySpec.Range != FindRange.Global)
            {
                reportParam = new ReportParam(this);
                reportParam.Optional = false;
                reportParam.Type = AttrValueType.Integer;
                reportParam.ItemType = ReportParamItemType.Object;
                reportParam.FieldType = ReportParamFieldType.FolderId;
                if (!m_mapParamDescr[index].TryGetValue(m_cFolderId, out paramConfig))
                {
                    reportParam.Name = m_cFolderId;
                    reportParam.DisplayName = "Folder Id";
                }
                else
                {
                    reportParam.Name = paramConfig.Name;
                    reportParam.Description = paramConfig.Description;
                    reportParam.DisplayName = paramConfig.DisplayName;
                    reportParam.TypeName = paramConfig.Type;
                }
                if (reportParam.TypeName == null)
                {
                    reportParam.TypeName = pQuerySpec.ObjTypeName;
                }
                list.Add(reportParam);
            }
            // Unlike the folder parameter, there is no default name here: without an ObjTypeId
            // parameter in the XML this block is skipped entirely.
            if (m_objTypeIdParamName[index] != null)
            {
                reportParam = new ReportParam(this);
                reportParam.Optional = false;
                reportParam.Type = AttrValueType.Integer;
                reportParam.ItemType = ReportParamItemType.Object;
                reportParam.FieldType = ReportParamFieldType.TypeId;
                if (!m_mapParamDescr[index].TryGetValue(m_cObjTypeId, out paramConfig))
                {
                    reportParam.Name = m_cObjTypeId;
                    reportParam.DisplayName = "Object Type Id";
                }
                else
                {
                    reportParam.Name = paramConfig.Name;
                    reportParam.Description = paramConfig.Description;
                    reportParam.DisplayName = paramConfig.DisplayName;
                    reportParam.TypeName = paramConfig.Type;
                }
                if (reportParam.TypeName == null)
                {
                    reportParam.TypeName = pQuerySpec.ObjTypeName;
                }
                list.Add(reportParam);
            }
            // Constraint parameters follow the fixed ones in the query's constraint order.
            foreach (var constraint in pQuerySpec.Constraints)
            {
                AttrValueType constraintAttrValueType = AttrValueType.DateTime;
                string displayName = "";
                string constraintDescription = "";

                switch (constraint.FieldType)
                {
                    case FindFieldType.Attribute:
                        this.AssignParamAttributes(out displayName, out constraintDescription, out constraintAttrValueType, constraint.ItemType == FindItemType.Object, constraint.AttrDefDeclTypeName, constraint.AttrDefName);
                        break;
                    // Numbers: the find fields with Int and Long parameters in the query engine; text: the name, lock owner and alias.
                    case FindFieldType.Id:
                    case FindFieldType.TypeId:
                    case FindFieldType.FolderParentId:
                    case FindFieldType.PositionFrom:
                    case FindFieldType.PositionTo:
                    case FindFieldType.ObjectQualifiedPartyId:
                    case FindFieldType.EffectiveObjectQualifiedPartyId:
                    case FindFieldType.FolderId:
                    case FindFieldType.FileContentId:
                    case FindFieldType.FileContentVaultId:
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileContentSize:
                        constraintAttrValueType = AttrValueType.Integer;
                        displayName = constraint.FieldType.ToString();
                        break;
                    case FindFieldType.Name:
                    case FindFieldType.LockedBy:
                    case FindFieldType.Key:
                        constraintAttrValueType = AttrValueType.String;
                        displayName = constraint.FieldType.ToString();
                        break;
                }
                // The spec itself is passed instead of a step so the type name can fall back to
                // the query's object type.
                reportParam = this.FillReportParamConstaint(pQuerySpec, constraint, constraintAttrValueType, constraint.Parameter0Name, constraintDescription, displayName, index);
                list.Add(reportParam);
                if (!string.IsNullOrEmpty(constraint.Parameter1Name))
                {
                    reportParam = this.FillReportParamConstaint(pQuerySpec, constraint, constraintAttrValueType, constraint.Parameter1Name, constraintDescription, displayName, index);
                    list.Add(reportParam);
                }
            }
            return list.ToArray();
        }

        /// <summary>
        /// Merges the parameters of every query into one set keyed by name; when two queries use
        /// the same name, the first query's parameter is kept, which is how one user value feeds
        /// several queries.
        /// </summary>
        public override ReportParam[] GetParamStructure()
        {
            Dictionary<string, ReportParam> dictionary = new Dictionary<string, ReportParam>();
            for (int i = 0; i < this.m_aQuerySpecs.Count; i++)
            {
                IQuerySpecification pQuerySpec = this.m_aQuerySpecs[i];
                foreach (ReportParam current in this.GetQueryParamStructure(pQuerySpec, i))
                {
                    if (!dictionary.ContainsKey(current.Name))
                    {
                        dictionary.Add(current.Name, current);
                    }
                }
            }
            List<ReportParam> list = new List<ReportParam>();
            list.AddRange(dictionary.Values);
            return list.ToArray();
        }

        /// <summary>
        /// Dispatches to the join, expand or find overload by the runtime type of the spec and
        /// returns null for any other kind.
        /// </summary>
        private ReportParam[] GetQueryParamStructure(IQuerySpecification pQuerySpec, int index)
        {
            if (pQuerySpec is JoinQuerySpecification)
            {
                JoinQuerySpecification pQuerySpec2 = (JoinQuerySpecification)pQuerySpec;
                return this.GetParamStructure(pQuerySpec2, index);
            }
            if (pQuerySpec is ExpandQuerySpecification)
            {
                ExpandQuerySpecification pQuerySpec3 = (ExpandQuerySpecification)pQuerySpec;
                return this.GetParamStructure(pQuerySpec3, index);
            }
            if (pQuerySpec is FindQuerySpecification)
            {
                FindQuerySpecification pQuerySpec4 = (FindQuerySpecification)pQuerySpec;
                return this.GetParamStructure(pQuerySpec4, index);
            }
            return null;
        }

        /// <summary>
        /// Fills the spec's own parameter object from the user's values: anchor values go into
        /// slots by path, recognised constraint names into constraint values, and names that belong
        /// to no parameter of this query are ignored.
        /// </summary>
        private T GetParams<T>(ReportParamValue[] aParams, IQuerySpecification pQuerySpec, int index) where T : RaltaDor.IceNet.Core.Database.Query.IQueryParameters
        {
            List<string> list = new List<string>();
            // This call must come first: besides listing the valid names, it adds default anchor
            // entries to m_mapAnchorObjIds, and the anchor array below is sized from that map.
            foreach (ReportParam current in GetQueryParamStructure(pQuerySpec, index))
            {
                list.Add(current.Name);
            }
            RaltaDor.IceNet.Core.Database.Query.IQueryParameters result = null;
            RaltaDor.IceNet.Core.Database.Query.IQueryParameters queryParams = pQuerySpec.GetParameters();
            // Joins and expands share anchor handling; find queries use folder and type ids
            // instead.
            if (queryParams is JoinQueryParameters || queryParams is ExpandQueryParameters)
            {
                // One slot per anchor entry; with two join paths the array holds two entries and a
                // value whose config has Path 1 lands in slot 1.
                string[] anchors = new string[m_mapAnchorObjIds[index].Count];
                Dictionary<string, object> constraints = new Dictionary<string, object>();
                foreach (ReportParamValue reportParamValue in aParams)
                {
                    // Anchor names are checked before constraint names, so a name used as both is
                    // treated as an anchor; anchor values must be strings or the cast throws.
                    if (m_mapAnchorObjIds[index].ContainsKey(reportParamValue.Name))
                    {
                        anchors[m_mapAnchorObjIds[index][reportParamValue.Name].Path] = (string)reportParamValue.Value;
                    }
                    else if (list.Contains(reportParamValue.Name))
                    {
                        // A value name repeated in aParams makes Dictionary.Add throw.
                        constraints.Add(reportParamValue.Name, reportParamValue.Value);
                    }
                }
                if (queryParams is JoinQueryParameters)
                {
                    JoinQueryParameters parameters = (JoinQueryParameters)queryParams;
                    if (anchors != null)
                    {
                        // One anchor entry is added per slot in slot order, including slots for
                        // which no value was given, which stay null.
                        foreach (string anchor in anchors)
                            parameters.AnchorParameters.Add(new JoinAnchorParameters(anchor));
                    }
                    foreach (string join in constraints.Keys)
                    {
                        parameters.ConstraintValues.Add(new JoinConstraintValue(join, constraints[join]));
                    }
                    result = parameters;
                }
                else
                {
                    if (queryParams is ExpandQueryParameters)
                    {
                        ExpandQueryParameters parameters = (ExpandQueryParameters)queryParams;
                        // Only slot 0 is used for an expand query.
                        parameters.AnchorObjectId = anchors[0];
                        foreach (string constraint in constraints.Keys)
                        {
                            parameters.ConstraintValues.Add(new ExpandConstraintValue(constraint, constraints[constraint]));
                        }
                        result = parameters;
                    }
                }
            }
            else
            {
                // For find queries the folder and type values are recognised by their configured
                // names, not by the constant keys.
                if (queryParams is FindQueryParameters)
                {
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    string folderId = null;
                    string objTypeId = null;
                    foreach (ReportParamValue reportParamValue2 in aParams)
                    {
                        // The folder name is checked first; a null type-id name never equals a
                        // value's name, so type ids are only picked up when configured.
                        if (reportParamValue2.Name.Equals(m_folderIdParamName[index]))
                        {
                            folderId = (string)reportParamValue2.Value;
                        }
                        else if (reportParamValue2.Name.Equals(m_objTypeIdParamName[index]))
                        {
                            objTypeId = (string)reportParamValue2.Value;
                        }
                        else if (list.Contains(reportParamValue2.Name))
                        {
                            dictionary.Add(reportParamValue2.Name, reportParamValue2.Value);
                        }
                    }
                    FindQueryParameters findQueryParameters = (FindQueryParameters)queryParams;
                    findQueryParameters.FolderId = folderId;
                    findQueryParameters.ObjTypeId = objTypeId;
                    // The user name passed to a find query is set to an empty string here rather
                    // than taken from the report data.
                    findQueryParameters.UserName = "";
                    foreach (string text in dictionary.Keys)
                    {
                        findQueryParameters.ConstraintValues.Add(new FindConstraintValue(text, dictionary[text]));
                    }
                    result = findQueryParameters;
                }
            }
            return (T)result;
        }

        /// <summary>
        /// Maps result column positions to the field names of the spec, so column 0 is named after
        /// Fields[0]; the same mapping is built for find and expand specs below.
        /// </summary>
        private Dictionary<int, string> MapColumnsToNames(JoinQuerySpecification pQuerySpec)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            for (int num = 0; num < pQuerySpec.Fields.Count; num++)
            {
                dictionary.Add(num, pQuerySpec.Fields[num].Name);
            }
            return dictionary;
        }

        private Dictionary<int, string> MapColumnsToNames(FindQuerySpecification pQuerySpec)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            for (int num = 0; num < pQuerySpec.Fields.Count; num++)
            {
                dictionary.Add(num, pQuerySpec.Fields[num].Name);
            }
            return dictionary;
        }

        private Dictionary<int, string> MapColumnsToNames(ExpandQuerySpecification pQuerySpec)
        {
            Dictionary<int, string> dictionary = new Dictionary<int, string>();
            for (int num = 0; num < pQuerySpec.Fields.Count; num++)
            {
                dictionary.Add(num, pQuerySpec.Fields[num].Name);
            }
            return dictionary;
        }

        /// <summary>
        /// Writes the report as "&lt;reportResultId&gt;.xml" in the given directory;
        /// FileMode.Create replaces any existing file of that name.
        /// </summary>
        public override void ProduceReport(string reportsDirectoryPath, string reportResultId, ReportData pReportData, DateTime reportDate)
        {
            using (var outputStream = File.Open(Path.Combine(reportsDirectoryPath, reportResultId + ".xml"), FileMode.Create))
            {
                ProduceReport(outputStream, pReportData, reportDate);
                outputStream.Close();
            }
        }

        /// <summary>
        /// Runs one query with parameters translated for its kind and returns the result table
        /// together with the column-name map; for an unrecognised spec kind both stay null.
        /// </summary>
        private DbTable ExecuteQuery(IQuerySpecification pQuerySpec, ReportParamValue[] aParams, int index, out Dictionary<int, string> mapIndexToName)
        {
            DbTable pReportData = null;
            mapIndexToName = null;

            if (pQuerySpec is JoinQuerySpecification)
            {
                JoinQuerySpecification pJoinQuerySpec = (JoinQuerySpecification)pQuerySpec;
                var prms = this.GetParams<JoinQueryParameters>(aParams, pQuerySpec, index);
                prms.MaxResults = 9999;
                // The repository result is cast to DbTable, so a different result type makes the
                // cast throw.
                pReportData = (DbTable)Repository.ExecuteQuery(pJoinQuerySpec, prms);
                mapIndexToName = this.MapColumnsToNames(pJoinQuerySpec);
            }
            else
            {
                if (pQuerySpec is ExpandQuerySpecification)
                {
                    ExpandQuerySpecification pExpandQuerySpec = (ExpandQuerySpecification)pQuerySpec;
                    var prms = this.GetParams<ExpandQueryParameters>(aParams, pQuerySpec, index);
                    prms.MaxResults = 9999;
                    pReportData = (DbTable)Repository.ExecuteQuery(pExpandQuerySpec, prms);
                    mapIndexToName = this.MapColumnsToNames(pExpandQuerySpec);
                }
                else
                {
                    if (pQuerySpec is FindQuerySpecification)
                    {
                        FindQuerySpecification pFindQuerySpec = (FindQuerySpecification)pQuerySpec;
                        var prms = this.GetParams<FindQueryParameters>(aParams, pQuerySpec, index);
                        prms.MaxResults = 9999;
                        pReportData = (DbTable)Repository.ExecuteQuery(pFindQuerySpec, prms);
                        mapIndexToName = this.MapColumnsToNames(pFindQuerySpec);
                    }
                }
            }
            return pReportData;
        }

        /// <summary>
        /// Writes one Report document: header fields, then the parameter values, then one result
        /// element per query in index order, each of which runs its query while writing.
        /// </summary>
        private void ProduceReport(Stream pStream, ReportData pReportData, DateTime reportDate)
        {
            ReportParamValue[] aParams = pReportData.ReportParamValues;
            string userName = pReportData.UserName;
            using (XmlWriter xmlWriter = new XmlTextWriter(pStream, Encoding.UTF8))
            {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("Report");
                xmlWriter.WriteElementString("Name", this.Name);
                xmlWriter.WriteElementString("DisplayName", this.DisplayName);
                xmlWriter.WriteElementString("Description", this.Description);
                // DateTime.ToString() without a format uses the current culture, so the text of
                // the date depends on the machine's settings.
                xmlWriter.WriteElementString("Date", reportDate.ToString());
                this.WriteQueryParams(xmlWriter, aParams);
                for (int i = 0; i < this.m_aQuerySpecs.Count; i++)
                {
                    this.WriteQueryResults(xmlWriter, aParams, i);
                }
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
                xmlWriter.Close();
            }
        }

        /// <summary>
        /// Lists every report parameter with its display texts and the supplied value, writing an
        /// empty Value attribute for parameters the user did not supply; values whose names match
        /// no parameter are not written, and duplicate value names make Dictionary.Add throw.
        /// </summary>
        public void WriteQueryParams(XmlWriter writer, ReportParamValue[] aParams)
        {
            Dictionary<string, object> dictionary = new Dictionary<string, object>();
            ReportParamValue[] array = aParams;
            for (int i = 0; i < array.Length; i++)
            {
                ReportParamValue reportParamValue = array[i];
                dictionary.Add(reportParamValue.Name, reportParamValue.Value);
            }
            writer.WriteStartElement("Params");
            ReportParam[] paramStructure = this.GetParamStructure();
            foreach (ReportParam current in paramStructure)
            {
                writer.WriteStartElement("Param");
                writer.WriteAttributeString("Name", current.Name);
                writer.WriteAttributeString("DisplayName", current.DisplayName);
                writer.WriteAttributeString("Description", current.Description);
                object obj = null;
                dictionary.TryGetValue(current.Name, out obj);
                writer.WriteAttributeString("Value", (obj != null) ? obj.ToString() : "");
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Gives callers the filled parameter object for a given query index without running the
        /// query; ix must be that spec's index in this report so the per-query maps match.
        /// </summary>
        public RaltaDor.IceNet.Core.Database.Query.IQueryParameters TranslateParameters(IQuerySpecification pQuerySpec, ReportParamValue[] aParams, int ix)
        {
            if (pQuerySpec is JoinQuerySpecification)
            {
                return this.GetParams<JoinQueryParameters>(aParams, pQuerySpec, ix);
            }
            if (pQuerySpec is ExpandQuerySpecification)
            {
                return this.GetParams<ExpandQueryParameters>(aParams, pQuerySpec, ix);
            }
            if (pQuerySpec is FindQuerySpecification)
            {
                return this.GetParams<FindQueryParameters>(aParams, pQuerySpec, ix);
            }
            return null;
        }

        /// <summary>
        /// Runs the query at position ix; ix must be between 0 and the number of queries minus one.
        /// </summary>
        public DbTable ExecuteQuery(ReportParamValue[] aParams, int ix, out Dictionary<int, string> mapIndexToName)
        {
            IQuerySpecification pQuerySpec = this.m_aQuerySpecs[ix];
            return ExecuteQuery(pQuerySpec, aParams, ix, out mapIndexToName);
        }

        /// <summary>
        /// Writes one element named after the query's Name attribute, so that name must be a valid
        /// XML element name; each row becomes a Row element with one child per column.
        /// </summary>
        public void WriteQueryResults(XmlWriter writer, ReportParamValue[] aParams, int ix)
        {
            IQuerySpecification pQuerySpec = m_aQuerySpecs[ix];

            Dictionary<int, string> mapIndexToName;
            DbTable reportData = ExecuteQuery(pQuerySpec, aParams, ix, out mapIndexToName);

            writer.WriteStartElement(m_aQuerySpecNames[ix]);
            for (int i = 0; i < reportData.Rows.Count; i++)
            {
                writer.WriteStartElement("Row");
                // Each cell index is looked up in the column map, so a row must not have more
                // items than the spec has fields.
                for (int j = 0; j < reportData[i].Items.Length; j++)
                {
                    string text = mapIndexToName[j];
                    // A null cell is written as an empty element so every row keeps all its column
                    // elements.
                    if (reportData[i][j] != null)
                    {
                        writer.WriteElementString(text, reportData[i][j].ToString());
                    }
                    else
                    {
                        writer.WriteStartElement(text);
                        writer.WriteEndElement();
                    }
                }
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }
    }
}
