/*
 * Turns an XML query specification, read from an assembly resource or from a byte array decoded as
 * ASCII, into filter descriptions for a page and then into a runnable QueryTableControl.
 * GetListOfColumns lists every Column element with its name and caption. GetListOfFilters builds a
 * dictionary of FieldObject entries keyed by field name: a "QueryType" entry giving the query
 * kind, plus the fields that are both declared by a Filter element and shown through a Text
 * column. GetQueryTableSpec takes such a dictionary, whose field objects carry the page's text
 * boxes and drop-down lists, adds Constraint elements, drops unchecked columns and stamps IsPaged.
 * It then builds the control from the rewritten document and feeds it the matching values through
 * AddConstraintToQuery. Each public method parses its own copy of the XML, and the only state kept
 * between calls is the query element remembered by the last GetQueryTableSpec call.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Database.Query;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk.Utils;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Web.UI.WebControls;
    using System.Xml;

    public class FilterQuery
    {
        /// <summary>
        /// Query element of the document parsed by the most recent GetQueryTableSpec call; the
        /// overload with the extra out parameter reads it back after delegating, so it is only
        /// meaningful right after that call returns.
        /// </summary>
        XmlElement xeQueryConstrains;

        /// <summary>
        /// Same as the overload below, but also hands back the query element it edited, which
        /// belongs to the rewritten document the control was built from.
        /// </summary>
        public void GetQueryTableSpec(IDatabaseRepository pRepository, System.Reflection.Assembly pAssembly, string xmlResourceName, byte[] aBinaryXmlDocument,
            Dictionary<string, FilterBuilder.FieldObject> dictFieldObject, List<CheckBox> ltColBox, bool isPaging,
            out QueryTableControl pQueryTableControl, out List<FieldConstraint> ltConstraint, out System.Xml.XmlElement xeQueryConstrains)
        {
            GetQueryTableSpec(pRepository, pAssembly, xmlResourceName, aBinaryXmlDocument, dictFieldObject, ltColBox, isPaging, out pQueryTableControl, out ltConstraint);
            // Valid only because the delegated call has just reassigned the field for this
            // document.
            xeQueryConstrains = this.xeQueryConstrains;

        }
        
        /// <summary>
        /// Inside this overload the name xeQueryConstrains refers to the instance field, since
        /// there is no out parameter of that name here.
        /// </summary>
        public void GetQueryTableSpec(IDatabaseRepository pRepository, System.Reflection.Assembly pAssembly, string xmlResourceName, byte[] aBinaryXmlDocument,
            Dictionary<string, FilterBuilder.FieldObject> dictFieldObject, List<CheckBox> ltColBox, bool isPaging,
            out QueryTableControl pQueryTableControl, out List<FieldConstraint> ltConstraint)
        {
            ltConstraint = new List<FieldConstraint>();
            string strQueryXmlReport = null;
            // Either source yields the whole XML text; a resource name that matches nothing gives
            // a null stream, and the StreamReader constructor throws on it.
            if (aBinaryXmlDocument == null)
            {
                using (Stream pStream = pAssembly.GetManifestResourceStream(xmlResourceName))
                using (TextReader pTextReader = new StreamReader(pStream))
                {
                    strQueryXmlReport = pTextReader.ReadToEnd();
                    pTextReader.Close();
                    pStream.Close();
                }
            }
            else
            {
                // ASCIIEncoding replaces any byte above 127 with '?', so the byte form only
                // round-trips plain ASCII XML.
                strQueryXmlReport = new System.Text.ASCIIEncoding().GetString(aBinaryXmlDocument);
            }

            XmlDocument pQueryXmlDoc = new System.Xml.XmlDocument();
            pQueryXmlDoc.LoadXml(strQueryXmlReport);
            // Resetting the field first keeps an element from an earlier call from surviving when
            // this document has none of the four query elements. In that case the field stays null
            // and the SetAttribute call below throws.
            xeQueryConstrains = (System.Xml.XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//Query");
            // Picks the first of Query, FindQuery, ExpandQuery and JoinQuery found anywhere in the
            // document, in that priority order.
            if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//Query") != null)
                xeQueryConstrains = (System.Xml.XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//Query");
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//FindQuery") != null)
                xeQueryConstrains = (System.Xml.XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//FindQuery");
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//ExpandQuery") != null)
                xeQueryConstrains = (System.Xml.XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//ExpandQuery");
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//JoinQuery") != null)
                xeQueryConstrains = (System.Xml.XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//JoinQuery");
            // bool.ToString gives "True" or "False", so that is the text the query spec sees in
            // IsPaged.
            xeQueryConstrains.SetAttribute("IsPaged", isPaging.ToString());

            // Defaults to an empty field object so the FieldType checks in the loop below still
            // work when the dictionary has no "QueryType" entry; then no field matches any branch
            // and no constraints are made.
            FilterBuilder.FieldObject fieldType = new FilterBuilder.FieldObject();
            if (dictFieldObject.ContainsKey("QueryType"))
            {
                fieldType = dictFieldObject["QueryType"];
                // Only a Find query gets its object type from the page: a drop-down value other
                // than "*" is looked up in the repository and its Name written onto the query
                // element.
                if (fieldType.FieldType == "Find")
                {
                    //Add the ObjTypeName
                    if (fieldType.DropDownList != null && fieldType.DropDownList.SelectedValue != "*")
                    {
                        IObjType tObjType = pRepository.GetObjTypeById(fieldType.DropDownList.SelectedItem.Value);
                        XmlAttribute att = pQueryXmlDoc.CreateAttribute("ObjTypeName");
                        att.Value = tObjType.Name;
                        xeQueryConstrains.Attributes.Append(att);
                    }
                }
            }

            // The "QueryType" entry is visited too; it only yields a constraint if the XML holds a
            // Field named "QueryType".
            foreach (FilterBuilder.FieldObject field in dictFieldObject.Values)
            {
                // One constraint per dictionary entry; CreateFilterTable fills it and adds it to
                // ltConstraint only when the entry's controls hold a usable value.
                FieldConstraint constraint = new FieldConstraint();
                constraint.Name = field.FieldName;
                if (fieldType.FieldType == "Find")
                {
                    // For a Find query the field is looked up only among the direct Field children
                    // of the query element.
                    XmlElement ele = (System.Xml.XmlElement)xeQueryConstrains.SelectSingleNode("Field[@Name ='" + field.FieldName + "']");
                    CreateFilterTable(ltConstraint, pQueryXmlDoc, xeQueryConstrains, field, constraint, ltColBox, ele);
                }
                else if (fieldType.FieldType == "Expand")
                {
                    // For an Expand query every Step is searched, and the same constraint object
                    // is passed for each; a field present in several steps gets a Constraint
                    // element in each step and is added to the list once per match.
                    foreach (XmlElement ele in pQueryXmlDoc.DocumentElement.SelectNodes("//Step"))
                    {
                        XmlElement fieldNode = (System.Xml.XmlElement)ele.SelectSingleNode("Field[@Name ='" + field.FieldName + "']");
                        CreateFilterTable(ltConstraint, pQueryXmlDoc, xeQueryConstrains, field, constraint, ltColBox, fieldNode);
                    }
                }
                else if (fieldType.FieldType == "Join")
                {
                    // For a Join query the search covers Field children of each Step under each
                    // Path, with the same shared-constraint behaviour as the Expand case.
                    foreach (XmlElement ele in pQueryXmlDoc.DocumentElement.SelectNodes("//Path"))
                    {
                        foreach (XmlElement ele2 in ele.SelectNodes("Step"))
                        {
                            XmlElement fieldNode = (System.Xml.XmlElement)ele2.SelectSingleNode("Field[@Name ='" + field.FieldName + "']");
                            CreateFilterTable(ltConstraint, pQueryXmlDoc, xeQueryConstrains, field, constraint, ltColBox, fieldNode);
                        }
                    }
                }
            }

            //Remove the hidden columns that not be selected
            XmlNode xnColumns = pQueryXmlDoc.DocumentElement.SelectSingleNode("//Columns");
            // Column check boxes carry the column name after a four-character prefix in their ID,
            // so an ID of "colXPrice" gives "Price"; an ID shorter than four characters makes
            // Substring throw.
            foreach (CheckBox cb in ltColBox)
            {
                string colName = cb.ID.Substring(4, cb.ID.Length - 4);
                if (!cb.Checked)
                {
                    // An unchecked box removes every Column whose Name, Caption or CaptionKey
                    // equals that text. RemoveChild requires each match to be a direct child of
                    // the first Columns element found, and throws otherwise.
                    foreach (XmlElement ele in pQueryXmlDoc.DocumentElement.SelectNodes("//Column[@Name='" + colName + "' or @Caption='" + colName + "' or @CaptionKey='" + colName + "']"))
                    {
                        xnColumns.RemoveChild(ele);
                    }
                }
            }

            // The spec is built only after all XML edits, so it sees the added Constraint
            // elements, the removed columns and the IsPaged attribute.
            XmlElement rootQueryCompiled = pQueryXmlDoc.DocumentElement;
            QueryTableControl pQueryTableControl1 = new QueryTableControl(new QueryTableSpec(pRepository, rootQueryCompiled));
            // Values are added after the control exists because they go into its Parameters
            // object, whose concrete type follows the query kind of the spec.
            AddConstraintToQuery(ltConstraint, pQueryTableControl1);

            pQueryTableControl = pQueryTableControl1;
        }

        /// <summary>
        /// Copies each constraint's values into the control's parameters, choosing Find, Expand or
        /// Join value types from the spec's query kind; any other spec type gets nothing. A
        /// constraint with both values adds two entries named by Param0Name and Param1Name. A
        /// constraint with only Param0 adds one entry under Name, turning the strings "true" and
        /// "false" into booleans. A constraint with a null Param0 adds nothing.
        /// </summary>
        public void AddConstraintToQuery(List<FieldConstraint> ltConstraint, QueryTableControl tQueryTableControl)
        {
            //Add the constraint to the query
            foreach (FieldConstraint constraint in ltConstraint)
            {
                if (tQueryTableControl.Specification.QuerySpec is FindQuerySpecification)
                {
                    // Both values present is the Between case, whose names were built from the
                    // field's AttrDefName by CreateFilterTable.
                    if (constraint.Param1 != null && constraint.Param0 != null)
                    {

                        ((FindQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new FindConstraintValue(constraint.Param0Name, constraint.Param0));
                        ((FindQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new FindConstraintValue(constraint.Param1Name, constraint.Param1));
                    }
                    else if (constraint.Param0 != null)
                    {
                        // A DateTime Param0 never prints as "true" or "false", so it falls through
                        // to the last branch unchanged.
                        if (constraint.Param0.ToString() == "true")
                            ((FindQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new FindConstraintValue(constraint.Name, true));
                        else if (constraint.Param0.ToString() == "false")
                            ((FindQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new FindConstraintValue(constraint.Name, false));
                        else
                            ((FindQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new FindConstraintValue(constraint.Name, constraint.Param0));
                    }
                }
                else if (tQueryTableControl.Specification.QuerySpec is ExpandQuerySpecification)
                {
                    // Same rules as the Find case, using Expand parameter and value types.
                    if (constraint.Param1 != null && constraint.Param0 != null)
                    {
                        ((ExpandQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new ExpandConstraintValue(constraint.Param0Name, constraint.Param0));
                        ((ExpandQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new ExpandConstraintValue(constraint.Param1Name, constraint.Param1));
                    }
                    else if (constraint.Param0 != null)
                    {
                        if (constraint.Param0.ToString() == "true")
                            ((ExpandQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new ExpandConstraintValue(constraint.Name, true));
                        else if (constraint.Param0.ToString() == "false")
                            ((ExpandQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new ExpandConstraintValue(constraint.Name, false));
                        else
                            ((ExpandQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new ExpandConstraintValue(constraint.Name, constraint.Param0));
                    }
                }
                else if (tQueryTableControl.Specification.QuerySpec is JoinQuerySpecification)
                {
                    // Same rules as the Find case, using Join parameter and value types.
                    if (constraint.Param1 != null && constraint.Param0 != null)
                    {
                        ((JoinQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new JoinConstraintValue(constraint.Param0Name, constraint.Param0));
                        ((JoinQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new JoinConstraintValue(constraint.Param1Name, constraint.Param1));
                    }
                    else if (constraint.Param0 != null)
                    {
                        if (constraint.Param0.ToString() == "true")
                            ((JoinQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new JoinConstraintValue(constraint.Name, true));
                        else if (constraint.Param0.ToString() == "false")
                            ((JoinQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new JoinConstraintValue(constraint.Name, false));
                        else
                            ((JoinQueryParameters)tQueryTableControl.Parameters).ConstraintValues.Add(new JoinConstraintValue(constraint.Name, constraint.Param0));
                    }
                }
            }
        }

        /// <summary>
        /// Carries one filter's values from CreateFilterTable to AddConstraintToQuery. Name is the
        /// field name and the default parameter name. ConstraintType keeps the raw drop-down value
        /// such as "less_equal". Param1 and the two Param names are set only for a two-value
        /// Between.
        /// </summary>
        public class FieldConstraint
        {
            public string Name;
            public string ConstraintType;
            /// <summary>
            /// A string from the page, or a value from DateTimeUtils.ParseLocal when the field's
            /// value type is DateTime.
            /// </summary>
            public object Param0;
            public object Param1;
            public string Param0Name;
            public string Param1Name;

            public FieldConstraint()
            {
            }
        }

        /// <summary>
        /// Turns one field's page input into a Constraint element next to its Field element, and
        /// records the filled constraint in ltConstraint. A null fieldNode means the field is not
        /// in this part of the query, and nothing happens. rootQueryCompiled is not read here.
        /// </summary>
        private static void CreateFilterTable(List<FieldConstraint> ltConstraint, System.Xml.XmlDocument pQueryXmlDoc2, System.Xml.XmlElement rootQueryCompiled, FilterBuilder.FieldObject field, FieldConstraint constraint, List<CheckBox> ltColBox, XmlElement fieldNode)
        {
            if (fieldNode != null)
            {
                // A field counts as hidden when any Column with IsHidden="true" has a Sort child
                // naming this field.
                bool isHidden = false;
                foreach (System.Xml.XmlElement el in pQueryXmlDoc2.DocumentElement.SelectNodes("//Columns/Column"))
                {
                    if (el.SelectSingleNode("Sort[@FieldName='" + field.FieldName + "']") != null && el.HasAttribute("IsHidden") && el.Attributes["IsHidden"].Value == "true")
                        isHidden = true;
                }

                // A checked column box whose name matches the field's column makes the field
                // visible again; this reads field.Column.Name, so hidden fields need a Column
                // whenever a checked box exists.
                if (isHidden)
                {
                    foreach (CheckBox cb in ltColBox)
                    {
                        if (cb.Checked)
                        {
                            string colName = cb.ID.Substring(4, cb.ID.Length - 4);
                            if (field.Column.Name == colName)
                                isHidden = false;
                        }
                    }
                }

                if (field.TextBox1 != null)
                {
                    // A hidden field with no input has its Field element removed from its parent
                    // element.
                    if (String.IsNullOrEmpty(field.TextBox1.Text) && isHidden == true)
                    {
                        fieldNode.ParentNode.RemoveChild(fieldNode);
                        return;
                    }
                    else if (field.TextBox1.Text != null)
                    {
                        string contraintType = field.DropDownList.SelectedValue;
                        string newConstraintType = null;
                        string param0Name = field.FieldName;
                        string param1Name = null;

                        if (!String.IsNullOrEmpty(field.TextBox1.Text))
                        {
                            constraint.Param0 = field.TextBox1.Text;
                            // Maps the drop-down value to the spec's constraint type. "true" and
                            // "false" both become Equal and rely on the text being turned into a
                            // boolean later. Any other value leaves newConstraintType null.
                            if (contraintType == "equal")
                            {
                                newConstraintType = "Equal";
                            }
                            else if (contraintType == "between")
                            {
                                newConstraintType = "Between";
                                // Between uses two named values only when the second box has text.
                                // For AttrDefName "Price" the names are "PricevalueFrom" and
                                // "PricevalueTo".
                                if (!String.IsNullOrEmpty(field.TextBox2.Text))
                                {
                                    param0Name = field.AttrDefName + "valueFrom";
                                    param1Name = field.AttrDefName + "valueTo";
                                    constraint.Param0 = field.TextBox1.Text;
                                    constraint.Param0Name = param0Name;
                                    constraint.Param1 = field.TextBox2.Text;
                                    constraint.Param1Name = param1Name;
                                }
                                else
                                {
                                    // With the second box empty both names are cleared, so only
                                    // Param0 is set, and AddConstraintToQuery passes it under
                                    // constraint.Name as a single value.
                                    param0Name = null;
                                    param1Name = null;
                                }
                            }
                            else if (contraintType == "less")
                            {
                                newConstraintType = "Less";
                            }
                            else if (contraintType == "less_equal")
                            {
                                newConstraintType = "LessEqual";
                            }
                            else if (contraintType == "greater")
                            {
                                newConstraintType = "Greater";
                            }
                            else if (contraintType == "greater_equal")
                            {
                                newConstraintType = "GreaterEqual";
                            }
                            else if (contraintType == "like")
                            {
                                newConstraintType = "Like";
                            }
                            else if (contraintType == "true")
                            {
                                newConstraintType = "Equal";
                            }
                            else if (contraintType == "false")
                            {
                                newConstraintType = "Equal";
                            }
                            constraint.ConstraintType = contraintType;

                            // The Constraint element copies the Field element's children and every
                            // attribute except Name, then gets the parameter names and type. It is
                            // appended to the same parent, so the original Field element stays
                            // beside it.
                            XmlElement newEle = pQueryXmlDoc2.CreateElement("Constraint");
                            newEle.InnerXml = fieldNode.InnerXml;
                            foreach (XmlAttribute attr in fieldNode.Attributes)
                            {
                                if (!attr.Name.Equals("Name"))
                                {
                                    newEle.SetAttribute(attr.Name, attr.Value);
                                }
                            }
                            newEle.SetAttribute("Parameter0Name", param0Name);
                            if (!string.IsNullOrEmpty(param1Name))
                            {
                                newEle.SetAttribute("Parameter1Name", param1Name);
                            }
                            newEle.SetAttribute("ConstraintType", newConstraintType);
                            fieldNode.ParentNode.AppendChild(newEle);
                            // Adding before the DateTime conversion is fine because the list holds
                            // this same object and sees the converted values.
                            ltConstraint.Add(constraint);
                            if (field.ValueType == AttrValueType.DateTime)
                            {
                                if (constraint.Param0 != null)
                                    constraint.Param0 = DateTimeUtils.ParseLocal((string)constraint.Param0);
                                if (constraint.Param1 != null)
                                    constraint.Param1 = DateTimeUtils.ParseLocal((string)constraint.Param1);
                            }
                        }
                    }
                    else if (field.DropDownList.SelectedValue != "*")
                    {
                        constraint.Param0 = field.DropDownList.SelectedValue;
                        ltConstraint.Add(constraint);
                        return;
                    }
                }
                else if (field.DropDownList != null && field.CheckBox != null)
                {
                    // A drop-down paired with a check box counts only when the box is ticked and a
                    // value other than "*" is chosen. The value passed on is the selected item's
                    // display text, not its Value.
                    if (field.DropDownList.SelectedValue != "*" && field.CheckBox.Checked)
                    {
                        constraint.Param0 = field.DropDownList.SelectedItem.Text;

                        XmlElement newEle = pQueryXmlDoc2.CreateElement("Constraint");
                        newEle.InnerXml = fieldNode.InnerXml;
                        foreach (XmlAttribute attr in fieldNode.Attributes)
                        {
                            if (!attr.Name.Equals("Name"))
                            {
                                newEle.SetAttribute(attr.Name, attr.Value);
                            }
                        }
                        newEle.SetAttribute("Parameter0Name", field.FieldName);
                        newEle.SetAttribute("ConstraintType", "Equal");
                        fieldNode.ParentNode.AppendChild(newEle);
                        ltConstraint.Add(constraint);
                        return;
                    }
                }
                else if (field.DropDownList != null && field.DropDownList.ID.StartsWith("enum"))
                {
                    if (field.DropDownList.SelectedValue != "*")
                    {
                        constraint.Param0 = field.DropDownList.SelectedValue;

                        XmlElement newEle = pQueryXmlDoc2.CreateElement("Constraint");
                        newEle.InnerXml = fieldNode.InnerXml;
                        foreach (XmlAttribute attr in fieldNode.Attributes)
                        {
                            if (!attr.Name.Equals("Name"))
                            {
                                newEle.SetAttribute(attr.Name, attr.Value);
                            }
                        }
                        newEle.SetAttribute("Parameter0Name", field.FieldName);
                        newEle.SetAttribute("ConstraintType", "Equal");
                        fieldNode.ParentNode.AppendChild(newEle);
                        ltConstraint.Add(constraint);
                        return;
                    }
                }
                else if (field.DropDownList != null)
                {
                    // Any other drop-down list is treated as a yes/no choice: only "true" or
                    // "false" make a constraint, which AddConstraintToQuery later turns into a
                    // boolean.
                    if (field.DropDownList.SelectedValue == "true" || field.DropDownList.SelectedValue == "false")
                    {
                        constraint.Param0 = (field.DropDownList.SelectedValue);

                        XmlElement newEle = pQueryXmlDoc2.CreateElement("Constraint");
                        newEle.InnerXml = fieldNode.InnerXml;
                        foreach (XmlAttribute attr in fieldNode.Attributes)
                        {
                            if (!attr.Name.Equals("Name"))
                            {
                                newEle.SetAttribute(attr.Name, attr.Value);
                            }
                        }
                        newEle.SetAttribute("Parameter0Name", field.FieldName);
                        newEle.SetAttribute("ConstraintType", "Equal");
                        fieldNode.ParentNode.AppendChild(newEle);
                        ltConstraint.Add(constraint);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Builds the filter dictionary for a query spec: a "QueryType" entry describing the query
        /// kind, then each field that is both declared by a Filter element and backed by a Text
        /// column. ltColumns supplies the columns that Filter elements name through ColumnName.
        /// </summary>
        public Dictionary<string, FilterBuilder.FieldObject> GetListOfFilters(Assembly pAssembly, string xmlResourceName, byte[] aBinaryXmlDocument, List<FilterBuilder.ColumnObject> ltColumns)
        {
            // Filled by BuildFilter and then dropped; only dictFieldObject is returned.
            Dictionary<string, FilterBuilder.FieldObject> dictFilter = new Dictionary<string, FilterBuilder.FieldObject>();
            Dictionary<string, FilterBuilder.FieldObject> dictAllFields = new Dictionary<string, FilterBuilder.FieldObject>();
            Dictionary<string, FilterBuilder.FieldObject> dictFieldObject = new Dictionary<string, FilterBuilder.FieldObject>();
            string strQueryXmlReport = null;
            // Loads the XML the same way GetQueryTableSpec does, so both see the same document.
            if (aBinaryXmlDocument == null)
            {
                using (Stream pStream = pAssembly.GetManifestResourceStream(xmlResourceName))
                using (TextReader pTextReader = new StreamReader(pStream))
                {
                    strQueryXmlReport = pTextReader.ReadToEnd();
                    pTextReader.Close();
                    pStream.Close();
                }
            }
            else
            {
                strQueryXmlReport = new System.Text.ASCIIEncoding().GetString(aBinaryXmlDocument);
            }

            XmlDocument pQueryXmlDoc = new System.Xml.XmlDocument();
            pQueryXmlDoc.LoadXml(strQueryXmlReport);

            //Get list of filters that are used in the query
            FilterBuilder.FieldObject queryField = new FilterBuilder.FieldObject();
            queryField.FieldName = "QueryType";
            // The query element is chosen with the same priority as in GetQueryTableSpec.
            if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//Query") != null)
            {
                XmlElement xe = (XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//Query");
                foreach (XmlAttribute att in xe.Attributes)
                {
                    string a = att.Name;
                    // A generic Query element gives its kind through the Type attribute. When it
                    // has an ObjTypeName attribute, ItemType holds the literal text "ObjTypeName"
                    // rather than the attribute's value.
                    if (a == "Type") queryField.FieldType = att.Value;
                    if (a == "ObjTypeName") queryField.ItemType = "ObjTypeName";
                }
            }
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//FindQuery") != null)
            {
                XmlElement xe = (XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//FindQuery");
                queryField.FieldType = "Find";
                // A FindQuery must carry ObjTypeName; without it the indexer returns null and
                // reading Value throws.
                queryField.ItemType = xe.Attributes["ObjTypeName"].Value;
            }
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//ExpandQuery") != null)
            {
                XmlElement xe = (XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//ExpandQuery");
                queryField.FieldType = "Expand";
            }
            else if (pQueryXmlDoc.DocumentElement.SelectSingleNode("//JoinQuery") != null)
            {
                XmlElement xe = (XmlElement)pQueryXmlDoc.DocumentElement.SelectSingleNode("//JoinQuery");
                queryField.FieldType = "Join";
            }
            // Added first so it is in the dictionary before BuildFilter adds field keys; a Filter
            // with FieldName "QueryType" would then make that later Add throw.
            dictFieldObject.Add(queryField.FieldName, queryField);
            // Which Field elements are read depends on the kind: any Field anywhere for Find,
            // Step/Field for Expand, Path/Step/Field for Join. Any other kind collects none, so
            // the result holds only the "QueryType" entry.
            if (queryField.FieldType == "Find")
            {
                foreach (XmlElement xe in pQueryXmlDoc.DocumentElement.SelectNodes("//Field"))
                {
                    BuildFieldObject(dictAllFields, pQueryXmlDoc, xe);
                }
            }
            else if (queryField.FieldType == "Expand")
            {
                foreach (XmlElement xe in pQueryXmlDoc.DocumentElement.SelectNodes("//Step"))
                {
                    foreach (XmlElement xeField in xe.SelectNodes("Field"))
                    {
                        BuildFieldObject(dictAllFields, pQueryXmlDoc, xeField);
                    }
                }
            }
            else if (queryField.FieldType == "Join")
            {
                foreach (XmlElement xePath in pQueryXmlDoc.DocumentElement.SelectNodes("//Path"))
                {
                    foreach (XmlElement xeStep in xePath.SelectNodes("Step"))
                    {
                        foreach (XmlElement xeField in xeStep.SelectNodes("Field"))
                        {
                            BuildFieldObject(dictAllFields, pQueryXmlDoc, xeField);
                        }
                    }
                }
            }

            //Check if the filters are used in the query
            BuildFilter(dictFilter, dictAllFields, dictFieldObject, pQueryXmlDoc, ltColumns);

            return dictFieldObject;
        }

        /// <summary>
        /// Reads every Filter element into dictFilter2, then copies into dictFieldObject only the
        /// filter names that BuildFieldObject also found, attaching the filter's column to that
        /// field object.
        /// </summary>
        private static void BuildFilter(Dictionary<string, FilterBuilder.FieldObject> dictFilter2, Dictionary<string, FilterBuilder.FieldObject> dictAllFields, Dictionary<string, FilterBuilder.FieldObject> dictFieldObject, System.Xml.XmlDocument pQueryXmlDoc, List<FilterBuilder.ColumnObject> ltColumns)
        {
            foreach (XmlElement xe in pQueryXmlDoc.DocumentElement.SelectNodes("//Filter"))
            {
                if (xe.InnerText != null)
                {
                    FilterBuilder.FieldObject field = new FilterBuilder.FieldObject();
                    foreach (XmlAttribute att in xe.Attributes)
                    {
                        string a = att.Name;
                        if (a == "FieldName") field.FieldName = att.Value;
                        else if (a == "ColumnName")
                        {
                            // ColumnName is matched against column Name. No match throws
                            // ArgumentException, and more than one match makes SingleOrDefault
                            // throw.
                            FilterBuilder.ColumnObject column = ltColumns.SingleOrDefault(c => c.Name == att.Value);
                            if (column == null)
                            {
                                throw new ArgumentException(string.Format("Column '{0}' not found", att.Value));
                            }
                            field.Column = column;
                        }
                        else if (a == "Caption")
                        {
                            // A Caption attribute creates a column whose Name, Caption and
                            // CaptionKey are all that caption. If both ColumnName and Caption are
                            // present, the one later in attribute order wins.
                            field.Column = new FilterBuilder.ColumnObject() { Caption = att.Value, CaptionKey = att.Value, Name = att.Value };
                        }
                    }
                    // A repeated FieldName throws, and a Filter without FieldName gives a null
                    // key, which Add also rejects.
                    dictFilter2.Add(field.FieldName, field);
                }
            }

            if (dictFilter2.Count != 0 && dictAllFields.Count != 0)
            {
                foreach (string key in dictFilter2.Keys)
                {
                    // Filter names without a matching Text-column field are dropped quietly.
                    if (dictAllFields.ContainsKey(key))
                    {
                        dictAllFields[key].Column = dictFilter2[key].Column;
                        dictFieldObject.Add(key, dictAllFields[key]);
                    }
                }
            }
        }

        /// <summary>
        /// Reads a Field element's attributes into a new FieldObject. The field is stored only when
        /// ItemType is "Object" or "Relationship" and some Column has a Text child whose FieldName
        /// equals the field's Name; otherwise it is skipped.
        /// </summary>
        private static void BuildFieldObject(Dictionary<string, FilterBuilder.FieldObject> dictAllField, System.Xml.XmlDocument pQueryXmlDoc, XmlElement ele)
        {
            if (ele.InnerText != null)
            {
                XmlAttributeCollection atts = ele.Attributes;

                FilterBuilder.FieldObject field = new FilterBuilder.FieldObject();
                string FieldName = "";
                string ItemType = "";

                foreach (XmlAttribute att in atts)
                {
                    string a = att.Name;
                    if (a == "Name")
                    {
                        FieldName = att.Value;
                        field.FieldName = att.Value;
                    }
                    else if (a == "FieldType")
                    {
                        field.FieldType = att.Value;
                    }
                    else if (a == "ItemType")
                    {
                        ItemType = att.Value;
                        field.ItemType = att.Value;
                    }
                    else if (a == "AttrDefName")
                    {
                        field.AttrDefName = att.Value;
                    }
                    else if (a == "AttrDefDeclTypeName")
                    {
                        field.AttrDefDeclTypeName = att.Value;
                    }
                }

                if (ItemType == "Object" || ItemType == "Relationship")
                {
                    foreach (System.Xml.XmlElement el in pQueryXmlDoc.DocumentElement.SelectNodes("//Columns/Column"))
                    {
                        if (el.SelectSingleNode("Text[@FieldName='" + FieldName + "']") != null)
                        {
                            // Hide is overwritten for each matching column, so it ends up
                            // following the last matching column in document order.
                            if (el.HasAttribute("IsHidden") && el.Attributes["IsHidden"].Value == "true")
                                field.Hide = "true";
                            else
                                field.Hide = "false";
                            // The field is stored once per name, so a later column or step
                            // showing the same Text field replaces the earlier entry.
                            dictAllField[FieldName] = field;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lists every Column element anywhere in the document, in document order, with missing
        /// attributes left as empty strings.
        /// </summary>
        public List<FilterBuilder.ColumnObject> GetListOfColumns(Assembly pAssembly, string xmlResourceName, byte[] aBinaryXmlDocument)
        {
            List<FilterBuilder.ColumnObject> ltColumns = new List<FilterBuilder.ColumnObject>();
            string strQueryXmlReport = null;
            if (aBinaryXmlDocument == null)
            {
                using (Stream pStream = pAssembly.GetManifestResourceStream(xmlResourceName))
                using (TextReader pTextReader = new StreamReader(pStream))
                {
                    strQueryXmlReport = pTextReader.ReadToEnd();
                    pTextReader.Close();
                    pStream.Close();
                }
            }
            else
            {
                strQueryXmlReport = new System.Text.ASCIIEncoding().GetString(aBinaryXmlDocument);
            }

            XmlDocument xmlDocQuerySpec = new System.Xml.XmlDocument();
            xmlDocQuerySpec.LoadXml(strQueryXmlReport);
            foreach (XmlElement xe in xmlDocQuerySpec.DocumentElement.SelectNodes("//Column"))
            {
                if (xe.InnerText != null)
                {
                    string columnName = string.Empty;
                    string columnCaption = string.Empty;
                    string columnCaptionKey = string.Empty;
                    foreach (XmlAttribute att in xe.Attributes)
                    {
                        string a = att.Name;
                        if (a == "Name") columnName = att.Value;
                        else if (a == "Caption") columnCaption = att.Value;
                        else if (a == "CaptionKey") columnCaptionKey = att.Value;
                    }
                    // Caption falls back to CaptionKey when empty, so a column with only
                    // CaptionKey "K1" gets Caption "K1" and CaptionKey "K1".
                    ltColumns.Add(new FilterBuilder.ColumnObject()
                    {
                        Name = columnName,
                        Caption = string.IsNullOrEmpty(columnCaption) ? columnCaptionKey : columnCaption,
                        CaptionKey = columnCaptionKey
                    });
                }
            }

            return ltColumns;
        }
    }
}
