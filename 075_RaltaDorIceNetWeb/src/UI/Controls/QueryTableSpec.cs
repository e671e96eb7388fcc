/*
 * Builds a query table's specification from an XmlElement. It reads one of the Expand, Join or
 * Find query forms into QuerySpec, appends companion fields to that query so that type display
 * names can be localized, resolves selection field names to field indices, and reads the column
 * specs. Two dictionaries filled during construction map a displayed field index either to the
 * index of the field holding the raw type name, or to the name of an attribute type that has an
 * enum or reference value list. GetLocalizedText reads these per cell.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model ;

using RaltaDor.IceNet.Sdk.Application ;
using RaltaDor.IceNet.Sdk.Database.Query ;
using RaltaDor.IceNet.Sdk.Implementation ;
using RaltaDor.IceNet.Sdk.Utils ;

namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// Holds the specifications for a QueryTable.
    /// </summary>
    public class QueryTableSpec {

        /// <summary>
        /// Set by the constructor, after which the localization mapping may append fields to it.
        /// Its field count can therefore exceed what the XML declared.
        /// </summary>
        private IQuerySpecification query ;
        /// <summary>
        /// Specifies the database query that retrieves the data to display in the table.
        /// </summary>
        /// <seealso cref="RaltaDor.IceNet.Core.Database.Query.IQuerySpecification"/>
        public IQuerySpecification QuerySpec
        {
            get { return this.query; }
            set {this.query = value;}
        }

 
        /// <summary>
        /// Filled by the constructor with one spec per Columns/Column element, in document order.
        /// </summary>
        private QueryTableColumnSpecCollection columns = new QueryTableColumnSpecCollection();
        /// <summary>
        /// Defines the columns of the table to display.
        /// </summary>
        public QueryTableColumnSpecCollection Columns
        {
            get { return this.columns; }
        }


        /// <summary>
        /// Null when the control element has no Select child.
        /// </summary>
        private string selectValueFormat;
        /// <summary>
        /// If the QueryTable displays data for selection, this specifies the format of the value 
        /// to add to the form on selection.
        /// </summary>
        public string SelectValueFormat
        {
            get { return this.selectValueFormat; }
            set { this.selectValueFormat = value; }
        }


        /// <summary>
        /// In single-field mode this has one entry; in Param mode it has one entry per Param
        /// element, in document order. It stays null when there is no Select element.
        /// </summary>
        private int[] selectValueFieldIndices;
        /// <summary>
        /// If the QueryTable displays data for selection, this specifies the zero-based indices
        /// of the query result table fields.
        /// Use for indexed mode.
        /// </summary>
        public int[] SelectValueFieldIndices
        {
            get { return this.selectValueFieldIndices; }
            set { this.selectValueFieldIndices = value; }
        }

        /// <summary>
        /// If the QueryTable displays data for selection, this specifies the names
        /// of the query result table fields.
        /// Use for named mode.
        /// </summary>
        public string[] SelectValueFieldNames
        {
            // Write-only: it replaces the whole index array, resolving each name against
            // QuerySpec. QuerySpec must therefore be set before this is assigned.
            set 
	        {
		        selectValueFieldIndices = new int[value.Length];
                for (int i = 0; i < value.Length; i++){
                    selectValueFieldIndices[i] = QueryTableColumnSpec.InternalSpec.
                        GetFieldIndex(this.QuerySpec, value[i]);
                }
	        }
        }


        private string selectType;
        /// <summary>
        /// The type of direct select action.
        /// </summary>
        public string SelectType
        {
            get { return this.selectType; }
            set { this.selectType = value; }
        }


        /// <summary>
        /// Read from the optional Text attribute and handed to every column spec built by the
        /// constructor.
        /// </summary>
        private string textId;


        /// <summary>
        /// Constructs a QueryTableSpec instance.
        /// </summary>
        /// <param name="pRepository"></param>
        /// <param name="xeControl"></param>
        public QueryTableSpec(IRepository pRepository, XmlElement xeControl) {

            this.textId = XmlUtils.GetOptionalAttribute(xeControl, "Text", "Web");

            // Read the specification of the query.
            XmlElement xeQuery = (XmlElement)xeControl.SelectSingleNode("*[self::Query or self::ExpandQuery or self::JoinQuery or self::FindQuery]");
            
            // A generic Query element takes its kind from its Type attribute. For example, <Query
            // Type="Join"> follows the same path as <JoinQuery>.
            if (xeQuery.LocalName == "ExpandQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Expand")) {
                this.QuerySpec = QuerySpecXmlReader.ReadExpandSpec(xeQuery);
            } else if (xeQuery.LocalName == "JoinQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Join")) {
                this.QuerySpec = QuerySpecXmlReader.ReadJoinSpec(xeQuery);
            } else if (xeQuery.LocalName == "FindQuery" || (xeQuery.LocalName == "Query" && xeQuery.GetAttribute("Type") == "Find")) {
                this.QuerySpec = QuerySpecXmlReader.ReadFindSpec(xeQuery);
            } else {
                // Reached for a Query element whose Type attribute is not Expand, Join or Find.
                throw new ApplicationException("QueryTableSpec XML error: invalid query type.");
            }


            // enhance the query by localization fields.
            // - map field indices that need to apply localization for value lists
            MapLocalizedValueFields(QuerySpec);

            // - map field indices that have a reference value list
            MapTypedValueFields(pRepository, QuerySpec);


            // Select element : process after localization !
            if (xeControl["Select"] != null) {
                this.selectValueFormat = xeControl["Select"].GetAttribute("ValueFormat");
                
                // A ValueFieldName attribute on Select itself gives a one-element array. Otherwise
                // each Param child supplies its own ValueFieldName, so a Select with neither
                // yields an empty array.
                if (xeControl["Select"].HasAttribute("ValueFieldName")) {
                    // fixed format
                    selectValueFieldIndices = new int[1];
                    selectValueFieldIndices[0] = QueryTableColumnSpec.InternalSpec.
                        GetFieldIndex(this.QuerySpec, xeControl["Select"].GetAttribute("ValueFieldName"));
                } else {
                    // dynamic format
                    XmlNodeList nvalnam = xeControl["Select"].SelectNodes("Param");
                    selectValueFieldIndices = new int[nvalnam.Count];
                    for (int i = 0; i < nvalnam.Count; i++) {
                        selectValueFieldIndices[i] = QueryTableColumnSpec.InternalSpec.
                            GetFieldIndex(this.QuerySpec, ((XmlElement)nvalnam[i]).GetAttribute("ValueFieldName"));
                    }
                }
                
                // Only set when a Select element exists; otherwise selectType keeps its default of
                // null.
                this.selectType = xeControl["Select"].GetAttribute("Type");
            } else {
                this.selectValueFormat = null;
            }

            // get the specifications for each column
            foreach (XmlElement xeColumn in xeControl.SelectNodes("Columns/Column")) {
                // Each column receives the same textId read at the start of the constructor.
                QueryTableColumnSpec colSpec = new QueryTableColumnSpec(xeColumn, this.textId);
                Columns.Add(colSpec);
            }
        }


        /// <summary>
        /// Keys are indices of type display-name fields. Values are the index of the companion
        /// field carrying the raw type name, which may be a field appended by the
        /// Get...LocalReferenceFieldIndex helpers.
        /// </summary>
        IDictionary<int, int> localizedToUnlocalizedValueFieldIndex = new Dictionary<int, int> () ;
        /// <summary>
        /// Keys are indices of attribute fields whose type is an enum or has a configured reference
        /// value list. Values are that attribute type's name.
        /// </summary>
        IDictionary<int, string> localizedToTypedValueFieldIndex = new Dictionary<int, string>();



        // determine the mapping localized to unlocalized for localized value fields
        private void MapLocalizedValueFields(IQuerySpecification pQuery) {
            // Only name-kind fields are mapped. The loop re-reads Fields.Count on every pass, so
            // fields appended by the helpers are visited too. They are Id, ObjTypeName or TypeName
            // fields and are never mapped themselves.
            if (pQuery is ExpandQuerySpecification) {
                
            ExpandQuerySpecification pQueryTyped = (ExpandQuerySpecification)pQuery ;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {

                    if (pQueryTyped.Fields [i].FieldType == ExpandFieldType.Name) {
                        localizedToUnlocalizedValueFieldIndex.Add(i, GetExpandLocalReferenceFieldIndex(
                            pQueryTyped, pQueryTyped.Fields [i]));
                    }
                }
            } else if (pQuery is JoinQuerySpecification) {

                JoinQuerySpecification pQueryTyped = (JoinQuerySpecification)pQuery;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {

                    if (pQueryTyped.Fields[i].FieldType == JoinFieldType.ObjTypeDisplayName) {
                        localizedToUnlocalizedValueFieldIndex.Add(i, GetJoinLocalReferenceFieldIndex(
                            pQueryTyped, pQueryTyped.Fields[i]));
                    }
                }
            } else if (pQuery is FindQuerySpecification) {

                FindQuerySpecification pQueryTyped = (FindQuerySpecification)pQuery;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {

                    if (pQueryTyped.Fields[i].FieldType == FindFieldType.TypeDisplayName) {
                        localizedToUnlocalizedValueFieldIndex.Add(i, GetFindLocalReferenceFieldIndex(
                            pQueryTyped, pQueryTyped.Fields[i]));
                    }
                }
            } else {
                // Any IQuerySpecification other than the three handled kinds is rejected here.
                throw new ApplicationException("QueryTableSpec XML error: query type is not supported.");
            }
        }


        /// <summary>
        /// Two null lists count as equal and a single null list as unequal. Otherwise the lists are
        /// equal when CollectionUtils.CompareElements returns 0 with the supplied comparison.
        /// </summary>
        private bool ListsEqual <A>(List<A> pList1, List<A> pList2, CollectionUtils.MixedComparison<A, A> comparison) {
            if (pList1 == null && pList2 == null) {
                return true;
            } else if ((pList1 == null) != (pList2 == null)) {
                return false;
            } else {
                return CollectionUtils.CompareElements(pList1, pList2, comparison) == 0;
            }
        }


        /// <summary>
        /// Searches for an Id field at the same step whose AddSteps match pField's. Because the
        /// loop does not stop, the last match wins. If nothing matches, a new Id field named after
        /// pField plus "~L10nName" is appended and its index is returned. For example, a query with
        /// 4 fields and no match gains a field at index 4.
        /// </summary>
        private int GetExpandLocalReferenceFieldIndex(ExpandQuerySpecification pQuery, ExpandField pField) {

            int result = -1;
            for (int i = 0; i < pQuery.Fields.Count; i++) {
                ExpandField field = pQuery.Fields[i];

                if (field.FieldType == ExpandFieldType.Id && field.StepRefIndex == pField.StepRefIndex) {
                    // The delegate returns 0 only when both the relation type name and the
                    // direction match. It tests equality, not ordering.
                    if (ListsEqual(field.AddSteps, pField.AddSteps, delegate(ExpandAddStep a1, ExpandAddStep a2) {
                        return (a1.RelTypeName == a2.RelTypeName && a1.RelDirection == a2.RelDirection) ? 0 : 1;
                    })) {
                        result = i;
                    }
                }
            }

            if (result < 0) {
                ExpandField expandField = new ExpandField();
                expandField.Name = pField.Name + "~L10nName";
                // This assigns the same list object as pField.AddSteps, so both fields refer to
                // one list.
                expandField.AddSteps = pField.AddSteps;
                expandField.FieldType = ExpandFieldType.Id;
                expandField.ItemType = pField.ItemType;
                expandField.StepRefIndex = pField.StepRefIndex;
                pQuery.Fields.Add(expandField);
                result = pQuery.Fields.Count - 1;
            }
            return result;
        }


        /// <summary>
        /// Same search-or-append logic as the Expand variant. Here a match must be an ObjTypeName
        /// field with both the same PathRefIndex and the same StepRefIndex.
        /// </summary>
        private int GetJoinLocalReferenceFieldIndex(JoinQuerySpecification pQuery, JoinField pField) {

            int result = -1;
            for (int i = 0; i < pQuery.Fields.Count; i++) {
                JoinField field = pQuery.Fields[i];

                if (field.FieldType == JoinFieldType.ObjTypeName && field.PathRefIndex == pField.PathRefIndex && field.StepRefIndex == pField.StepRefIndex) {
                    if (ListsEqual(field.AddSteps, pField.AddSteps, delegate(JoinAddStep a1, JoinAddStep a2) {
                        return (a1.RelTypeName == a2.RelTypeName && a1.RelDirection == a2.RelDirection) ? 0 : 1;
                    })) {
                        result = i;
                    }
                }
            }

            if (result < 0) {
                JoinField joinField = new JoinField();
                joinField.Name = pField.Name + "~L10nName";
                joinField.AddSteps = pField.AddSteps;
                joinField.FieldType = JoinFieldType.ObjTypeName;
                joinField.ItemType = pField.ItemType;
                joinField.PathRefIndex = pField.PathRefIndex;
                joinField.StepRefIndex = pField.StepRefIndex;
                pQuery.Fields.Add(joinField);
                result = pQuery.Fields.Count - 1;
            }
            return result;
        }


        /// <summary>
        /// Find fields carry no path or step index. Any TypeName field whose AddSteps match is
        /// therefore accepted, and the last one found wins.
        /// </summary>
        private int GetFindLocalReferenceFieldIndex(FindQuerySpecification pQuery, FindField pField) {

            int result = -1;
            for (int i = 0; i < pQuery.Fields.Count; i++) {
                FindField field = pQuery.Fields[i];

                if (field.FieldType == FindFieldType.TypeName) {
                    if (ListsEqual(field.AddSteps, pField.AddSteps, delegate(FindAddStep a1, FindAddStep a2) {
                        return (a1.RelTypeName == a2.RelTypeName && a1.RelDirection == a2.RelDirection) ? 0 : 1;
                    })) {
                        result = i;
                    }
                }
            }

            if (result < 0) {
                FindField findField = new FindField();
                findField.Name = pField.Name + "~L10nName";
                findField.AddSteps = pField.AddSteps;
                findField.FieldType = FindFieldType.TypeName;
                findField.ItemType = pField.ItemType;
                // The appended field goes at the end, so the indices of all existing fields,
                // including pField, stay valid.
                pQuery.Fields.Add(findField);
                result = pQuery.Fields.Count - 1;
            }
            return result;
        }


        /// <summary>
        /// For every attribute field, looks up its attribute type. The lookup goes through the
        /// object type or the relationship type, depending on ItemType. The field is recorded when
        /// that type is an enum or is named in the repository's ReferenceValueLists.
        /// </summary>
        private void MapTypedValueFields(IRepository pRepository, IQuerySpecification pQuery) {
            // The repository's application config is fetched once, before the loops, and supplies
            // ReferenceValueLists.
            ApplicationConfig appConfig = RepositoryConfigBase<ApplicationConfig>.Settings[pRepository];

            if (pQuery is ExpandQuerySpecification) {
                ExpandQuerySpecification pQueryTyped = (ExpandQuerySpecification)pQuery;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {
                    ExpandField field = pQueryTyped.Fields[i];

                    if (field.FieldType == ExpandFieldType.Attribute) {
                        IAttrType attrType;
                        if (field.ItemType == ExpandItemType.Object) {
                            attrType = pRepository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        } else {
                            attrType = pRepository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        }

                        if (attrType.ValueType == AttrValueType.Enum || appConfig.ReferenceValueLists.ContainsKey(attrType.Name)) {
                            // Indexer assignment is used, so writing the same key again overwrites
                            // the entry instead of throwing.
                            localizedToTypedValueFieldIndex[i] = attrType.Name;
                        }
                    }
                }
            } else if (pQuery is JoinQuerySpecification) {
                JoinQuerySpecification pQueryTyped = (JoinQuerySpecification)pQuery;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {
                    JoinField field = pQueryTyped.Fields[i];

                    if (field.FieldType == JoinFieldType.Attribute) {
                        IAttrType attrType;
                        if (field.ItemType == JoinItemType.Object) {
                            attrType = pRepository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        } else {
                            attrType = pRepository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        }

                        if (attrType.ValueType == AttrValueType.Enum || appConfig.ReferenceValueLists.ContainsKey(attrType.Name)) {
                            localizedToTypedValueFieldIndex[i] = attrType.Name;
                        }
                    }
                }
            } else if (pQuery is FindQuerySpecification) {
                FindQuerySpecification pQueryTyped = (FindQuerySpecification)pQuery;

                for (int i = 0; i < pQueryTyped.Fields.Count; i++) {
                    FindField field = pQueryTyped.Fields[i];

                    if (field.FieldType == FindFieldType.Attribute) {
                        IAttrType attrType;
                        if (field.ItemType == FindItemType.Object) {
                            attrType = pRepository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        } else {
                            attrType = pRepository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType;
                        }

                        if (attrType.ValueType == AttrValueType.Enum || appConfig.ReferenceValueLists.ContainsKey(attrType.Name)) {
                            localizedToTypedValueFieldIndex[i] = attrType.Name;
                        }
                    }
                }
            } else {
                // Mirrors the rejection in MapLocalizedValueFields for unsupported query kinds.
                throw new ApplicationException("QueryTableSpec XML error: query type is not supported.");
            }
        }


        /// <summary>
        /// Creates the text
        /// </summary>
        /// <param name="text"></param>
        /// <param name="pRow"></param>
        /// <param name="fieldIndex"></param>
        /// <returns></returns>
        public string GetLocalizedText(string text, DbTableRow pRow, int fieldIndex) {

            // The two dictionaries are keyed by fields of different types (name-kind fields versus
            // attribute fields), so no index appears in both. For example, if display field 2 maps
            // to companion field 5, the row value at 5 is cast to string and passed with text to
            // ModelUtils.GetObjTypeDisplayName.
            if (localizedToUnlocalizedValueFieldIndex.ContainsKey(fieldIndex)) {
                return ModelUtils.GetObjTypeDisplayName((string)pRow[localizedToUnlocalizedValueFieldIndex[fieldIndex]], text);
            } else if (localizedToTypedValueFieldIndex.ContainsKey(fieldIndex)) {
                // Attribute fields with an enum or reference value list have their value
                // translated through the attribute type name.
                return ModelUtils.GetEnumDisplayValue(localizedToTypedValueFieldIndex[fieldIndex], text);
            } else {
                // Fields with no mapping are shown as given.
                return text;
            }
        }
    }
}
