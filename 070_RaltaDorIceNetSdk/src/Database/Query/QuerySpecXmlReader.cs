/*
 * Builds expand, join and find query specification objects from XML elements, copying attributes
 * and child elements into objects created by IceNetSdk. Each public reader sets the query-level
 * flags first. It then walks child elements in document order, adding a new list entry each time
 * and addressing it through a running counter. Constraints whose ConstraintType is In or NotIn
 * pass their nested query element to readQuerySpecification, which calls back into the matching
 * public reader, so subqueries of any kind can nest to any depth. Private helpers turn direction,
 * authorization-target and qualification attributes into typed values and throw
 * ApplicationException on text they do not recognise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Database.Query;
using ExpandQuerySpecification = RaltaDor.IceNet.Core.Database.Query.ExpandQuerySpecification;
using JoinQuerySpecification = RaltaDor.IceNet.Core.Database.Query.JoinQuerySpecification;
using FindQuerySpecification = RaltaDor.IceNet.Core.Database.Query.FindQuerySpecification;

namespace RaltaDor.IceNet.Sdk.Database.Query
{
    /// <summary>
    /// Every member is static and there are no fields, so calls share no state and each call
    /// returns a freshly created specification.
    /// </summary>
    public sealed class QuerySpecXmlReader
    {
        /// <summary>
        /// Returns an expand query specification read from the given XML element.
        /// </summary>
        public static ExpandQuerySpecification ReadExpandSpec(System.Xml.XmlElement xeQuery)
        {
            // Reads in four passes over direct children of xeQuery: Step elements with their
            // constraints, the same Step elements again for their Field children, then
            // SqlParameter, then SqlConstraint. GetAttribute returns an empty string for a missing
            // attribute, so any string property not given in the XML becomes "" rather than null.
            ExpandQuerySpecification expandSpec;

            // read expand query attributes
            expandSpec = IceNetSdk.CreateExpandQuerySpecification();
            // Name is copied as given and may be empty.
            expandSpec.Name = xeQuery.GetAttribute("Name");
            // Each flag is true only when its attribute equals "true" ignoring case; a missing
            // attribute, "1" or "yes" all give false.
            expandSpec.IsDistinct = string.Equals(xeQuery.GetAttribute("IsDistinct"), "true", StringComparison.OrdinalIgnoreCase);
            expandSpec.IsCount = string.Equals(xeQuery.GetAttribute("IsCount"), "true", StringComparison.OrdinalIgnoreCase);
            expandSpec.IsPaged = string.Equals(xeQuery.GetAttribute("IsPaged"), "true", StringComparison.OrdinalIgnoreCase);
            expandSpec.CheckAuthorization = string.Equals(xeQuery.GetAttribute("CheckAuthorization"), "true", StringComparison.OrdinalIgnoreCase);
            // Authorization and qualification targets fall back to Folder when the attribute is
            // absent or empty; unknown text throws, as ParseAuthorizationTarget shows.
            expandSpec.AuthorizationTarget = ParseAuthorizationTarget(xeQuery, "AuthorizationTarget");
            // CheckQualifications always goes through TextUtils.GetSeparatedNames, even for an
            // empty attribute, whereas per-item Qualifications in find queries become null on
            // empty input.
            expandSpec.CheckQualifications = TextUtils.GetSeparatedNames(xeQuery.GetAttribute("CheckQualifications"), new char[] {' ', '\t', ','});
            expandSpec.QualificationTarget = ParseAuthorizationTarget(xeQuery, "QualificationTarget");
            // Only the value ObjectSet, in any case, selects ExpandAnchorType.All; a missing or
            // any other value gives Any without error.
            expandSpec.AnchorType = string.Equals(xeQuery.GetAttribute("AnchorType"), "ObjectSet", StringComparison.OrdinalIgnoreCase)
                ? ExpandAnchorType.All : ExpandAnchorType.Any;

            // read query steps
            int stepRefIndex = 0;
            // SelectNodes("Step") matches direct children only, so Step elements deeper in the
            // tree, such as those inside a subquery element, are not read into this specification.
            foreach (System.Xml.XmlElement xeStep in xeQuery.SelectNodes("Step"))
            {
                // The new step is addressed by stepRefIndex rather than by Count-1, which relies
                // on Steps starting empty and on the counter rising exactly once per added step.
                expandSpec.Steps.Add(new ExpandStep());
                expandSpec.Steps[stepRefIndex].RelTypeName = xeStep.GetAttribute("RelTypeName");
                // Each step must carry RelDirection or Direction; ParseDirection throws when both
                // are missing.
                expandSpec.Steps[stepRefIndex].RelDirection = ParseDirection(xeStep, "Direction", "RelDirection");
                expandSpec.Steps[stepRefIndex].IsObjTypeRelevant = string.Equals(xeStep.GetAttribute("IsObjTypeRelevant"), "true", StringComparison.OrdinalIgnoreCase);
                expandSpec.Steps[stepRefIndex].ObjTypeName = xeStep.GetAttribute("ObjTypeName");
                expandSpec.Steps[stepRefIndex].SortByPosition = string.Equals(xeStep.GetAttribute("SortByPosition"), "true", StringComparison.OrdinalIgnoreCase);

                // constrRefIndex restarts at 0 for every step because it indexes that step's own
                // Constraints list.
                int constrRefIndex = 0;
                foreach (System.Xml.XmlElement xeConstraint in xeStep.SelectNodes("Constraint"))
                {
                    expandSpec.Steps[stepRefIndex].Constraints.Add(new ExpandConstraint());
                    // The attribute form defines one add-step from AddStepRelTypeName plus
                    // AddStepDirection or AddStepRelDirection.
                    if (xeConstraint.GetAttribute("AddStepRelTypeName") != "")
                    {
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps = new List<ExpandAddStep>();
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps.Add(new ExpandAddStep());
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[0].RelTypeName = xeConstraint.GetAttribute("AddStepRelTypeName");
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[0].RelDirection = ParseDirection(xeConstraint, "AddStepDirection", "AddStepRelDirection");
                    }
                    // This is not an else branch: when a constraint has both the attribute form
                    // and AddSteps/AddStep children, the list built here replaces the single
                    // add-step created above.
                    if (xeConstraint.SelectNodes("AddSteps/AddStep").Count != 0)
                    {
                        // addStepRefIndex rises only for entries actually added, so it stays equal
                        // to the list position. Example: three AddStep elements with the middle
                        // one lacking RelTypeName give two entries at indices 0 and 1; if every
                        // element lacks it, AddSteps ends as an empty list, not null.
                        int addStepRefIndex = 0;
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps = new List<ExpandAddStep>();
                        foreach (System.Xml.XmlElement xeAddStep in xeConstraint.SelectNodes("AddSteps/AddStep"))
                        {
                            if (xeAddStep.GetAttribute("RelTypeName") != "")
                            {
                                expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps.Add(new ExpandAddStep());
                                expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[addStepRefIndex].RelTypeName = xeAddStep.GetAttribute("RelTypeName");
                                // Direction here comes only from the RelDirection attribute via
                                // Enum.Parse, with no Direction fallback; a missing attribute
                                // reads as "" and Enum.Parse throws ArgumentException.
                                expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[addStepRefIndex].RelDirection = (RelDirection)Enum.Parse(typeof(RelDirection), xeAddStep.GetAttribute("RelDirection"));
                                addStepRefIndex++;
                            }
                        }
                    }
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].Name = xeConstraint.GetAttribute("Name");
                    // ItemType, FieldType and ConstraintType are in effect required: this
                    // Enum.Parse overload is case-sensitive and throws ArgumentException for an
                    // empty or unknown name.
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].ItemType = (ExpandItemType)Enum.Parse(typeof(ExpandItemType), xeConstraint.GetAttribute("ItemType"));
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].FieldType = (ExpandFieldType)Enum.Parse(typeof(ExpandFieldType), xeConstraint.GetAttribute("FieldType"));
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AttrDefDeclTypeName = xeConstraint.GetAttribute("AttrDefDeclTypeName");
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].AttrDefName = xeConstraint.GetAttribute("AttrDefName");
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].ConstraintType = (ExpandConstraintType)Enum.Parse(typeof(ExpandConstraintType), xeConstraint.GetAttribute("ConstraintType"));
                    // Parameter names are stored as plain strings; this method does not match them
                    // against the SqlParameter elements read later.
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].Parameter0Name = xeConstraint.GetAttribute("Parameter0Name");
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].Parameter1Name = xeConstraint.GetAttribute("Parameter1Name");
                    expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].MatchFirstSubqueryField = string.Equals(xeConstraint.GetAttribute("MatchFirstSubqueryField"), "true", StringComparison.OrdinalIgnoreCase);

                    // read subquery (IN/NOT IN)
                    if (isSubqueryConstraintType(xeConstraint))
                    {
                        // The XPath takes the first child element named Query, ExpandQuery,
                        // JoinQuery or FindQuery in document order. readQuerySpecification reads
                        // the element's LocalName at once, so an In or NotIn constraint must
                        // contain one of these.
                        IQuerySpecification subqSpec = readQuerySpecification((System.Xml.XmlElement)xeConstraint.SelectSingleNode("*[self::Query or self::ExpandQuery or self::JoinQuery or self::FindQuery]"));
                        expandSpec.Steps[stepRefIndex].Constraints[constrRefIndex].Subquery = subqSpec;
                    }

                    // Raised only after the constraint is complete, so it always equals the index
                    // of the constraint just filled.
                    constrRefIndex++;
                }

                stepRefIndex++;
            }

            // read query fields (with optional add-steps)
            int fieldRefIndex = 0;
            // Resetting stepRefIndex makes the second pass over the same Step elements number them
            // exactly as the first pass did, so each field's StepRefIndex points at the matching
            // entry in Steps.
            stepRefIndex = 0;
            // Fields from all steps go into one flat Fields list. Example: steps holding two, zero
            // and one Field elements give Fields[0] and Fields[1] with StepRefIndex 0 and
            // Fields[2] with StepRefIndex 2.
            foreach (object node in xeQuery.SelectNodes("Step"))
            {
                foreach (System.Xml.XmlElement xeField in ((System.Xml.XmlElement)node).SelectNodes("Field"))
                {
                    // True when either add-step form is present. Inside, the attribute form wins
                    // and AddSteps children are then ignored, unlike the constraint handling
                    // above, where the child list replaces the single add-step.
                    bool fieldHasAddSteps = (xeField.GetAttribute("AddStepRelTypeName") != "" || xeField.SelectNodes("AddSteps/AddStep").Count > 0);

                    expandSpec.Fields.Add(new ExpandField());
                    expandSpec.Fields[fieldRefIndex].Name = xeField.GetAttribute("Name");
                    if (fieldHasAddSteps)
                    {
                        if (xeField.GetAttribute("AddStepRelTypeName") != "")
                        {
                            // The list is created only when add-steps exist, so a field without
                            // them keeps whatever AddSteps value a new ExpandField has.
                            expandSpec.Fields[fieldRefIndex].AddSteps = new List<ExpandAddStep>();
                            expandSpec.Fields[fieldRefIndex].AddSteps.Add(new ExpandAddStep());
                            expandSpec.Fields[fieldRefIndex].AddSteps[0].RelTypeName = xeField.GetAttribute("AddStepRelTypeName");
                            expandSpec.Fields[fieldRefIndex].AddSteps[0].RelDirection = ParseDirection(xeField, "AddStepDirection", "AddStepRelDirection");
                        }
                        else
                        {
                            // Every AddStep child becomes an entry in document order, so list
                            // index ari matches the node index.
                            System.Xml.XmlNodeList xnAddSteps = xeField.SelectNodes("AddSteps/AddStep");
                            expandSpec.Fields[fieldRefIndex].AddSteps = new List<ExpandAddStep>();
                            for (int ari = 0; ari < xnAddSteps.Count; ari++)
                            {
                                expandSpec.Fields[fieldRefIndex].AddSteps.Add(new ExpandAddStep());
                                // Each AddStep child here must carry RelTypeName: the Attributes
                                // indexer returns null for a missing attribute, and reading Value
                                // then throws NullReferenceException. Unlike constraint add-steps,
                                // such elements are not skipped.
                                expandSpec.Fields[fieldRefIndex].AddSteps[ari].RelTypeName = xnAddSteps[ari].Attributes["RelTypeName"].Value;
                                // Field add-step elements accept either RelDirection or Direction
                                // through ParseDirection, unlike constraint add-step elements
                                // above.
                                expandSpec.Fields[fieldRefIndex].AddSteps[ari].RelDirection = ParseDirection((System.Xml.XmlElement)xnAddSteps[ari], "Direction", "RelDirection");
                            }
                        }
                    }
                    // Records the position of the enclosing Step, tying the field to
                    // Steps[stepRefIndex] from the first pass.
                    expandSpec.Fields[fieldRefIndex].StepRefIndex = stepRefIndex;
                    expandSpec.Fields[fieldRefIndex].ItemType = (ExpandItemType)Enum.Parse(typeof(ExpandItemType), xeField.GetAttribute("ItemType"));
                    expandSpec.Fields[fieldRefIndex].FieldType = (ExpandFieldType)Enum.Parse(typeof(ExpandFieldType), xeField.GetAttribute("FieldType"));
                    expandSpec.Fields[fieldRefIndex].AttrDefDeclTypeName = xeField.GetAttribute("AttrDefDeclTypeName");
                    expandSpec.Fields[fieldRefIndex].AttrDefName = xeField.GetAttribute("AttrDefName");
                    // Sort, aggregation and grouping settings are optional: each is set only when
                    // its attribute is non-empty, so absent ones keep the defaults of a new
                    // ExpandField.
                    if (!string.IsNullOrEmpty(xeField.GetAttribute("SortOrder")))
                    {
                        expandSpec.Fields[fieldRefIndex].SortOrder = (SortOrder)Enum.Parse(typeof(SortOrder), xeField.GetAttribute("SortOrder"));
                    }
                    if (!string.IsNullOrEmpty(xeField.GetAttribute("SortPriority")))
                    {
                        // int.Parse uses the current culture and throws FormatException for
                        // non-numeric text and OverflowException outside the Int32 range.
                        expandSpec.Fields[fieldRefIndex].SortPriority = int.Parse(xeField.GetAttribute("SortPriority"));
                    }
                    if (!string.IsNullOrEmpty(xeField.GetAttribute("Aggregation")))
                    {
                        expandSpec.Fields[fieldRefIndex].Aggregation = (Aggregation)Enum.Parse(typeof(Aggregation), xeField.GetAttribute("Aggregation"));
                    }
                    if (!string.IsNullOrEmpty(xeField.GetAttribute("GroupPriority")))
                    {
                        expandSpec.Fields[fieldRefIndex].GroupPriority = int.Parse(xeField.GetAttribute("GroupPriority"));
                    }
                    fieldRefIndex++;
                }
                stepRefIndex++;
            }

            // read parameters
            int paramRefIndex = 0;
            // Parameters and SQL constraints take their values through
            // XmlUtils.GetRequiredAttribute, so Name, ValueType and SqlExpression are treated as
            // required attributes.
            foreach (System.Xml.XmlElement xeSqlParam in xeQuery.SelectNodes("SqlParameter"))
            {
                expandSpec.SqlParameters.Add(new ExpandSqlParameter());
                expandSpec.SqlParameters[paramRefIndex].Name = XmlUtils.GetRequiredAttribute(xeSqlParam, "Name");
                expandSpec.SqlParameters[paramRefIndex].ValueType = CollectionUtils.ParseEnum<AttrValueType>(XmlUtils.GetRequiredAttribute(xeSqlParam, "ValueType"), false);
                paramRefIndex++;
            }
            // read SQL constraints
            int constrIndex = 0;
            // SqlExpression text is stored verbatim; no parsing or checking of it happens here.
            foreach (System.Xml.XmlElement xeSqlConstr in xeQuery.SelectNodes("SqlConstraint"))
            {
                expandSpec.SqlConstraints.Add(new ExpandSqlConstraint());
                expandSpec.SqlConstraints[constrIndex].SqlExpression = XmlUtils.GetRequiredAttribute(xeSqlConstr, "SqlExpression");
                constrIndex++;
            }

            return expandSpec;
        }

        /// <summary>
        /// Returns a join query specification read from the given XML element.
        /// </summary>
        public static JoinQuerySpecification ReadJoinSpec(System.Xml.XmlElement xeQuery)
        {
            // Join queries group steps under Path elements. The method reads paths with their
            // steps and constraints, walks the same paths again for fields, then reads
            // SqlParameter and SqlConstraint children as the expand reader does.
            JoinQuerySpecification joinSpec;

            // read join query attributes
            joinSpec = IceNetSdk.CreateJoinQuerySpecification();
            joinSpec.Name = xeQuery.GetAttribute("Name");
            // Same rule as the expand reader: only "true", ignoring case, sets a flag.
            joinSpec.IsDistinct = string.Equals(xeQuery.GetAttribute("IsDistinct"), "true", StringComparison.OrdinalIgnoreCase);
            joinSpec.IsCount = string.Equals(xeQuery.GetAttribute("IsCount"), "true", StringComparison.OrdinalIgnoreCase);
            joinSpec.IsPaged = string.Equals(xeQuery.GetAttribute("IsPaged"), "true", StringComparison.OrdinalIgnoreCase);
            joinSpec.CheckAuthorization = string.Equals(xeQuery.GetAttribute("CheckAuthorization"), "true", StringComparison.OrdinalIgnoreCase);
            joinSpec.AuthorizationTarget = ParseAuthorizationTarget(xeQuery, "AuthorizationTarget");
            joinSpec.CheckQualifications = TextUtils.GetSeparatedNames(xeQuery.GetAttribute("CheckQualifications"), new char[] { ' ', '\t', ',' });
            joinSpec.QualificationTarget = ParseAuthorizationTarget(xeQuery, "QualificationTarget");

            // read join query steps
            int pathRefIndex = 0;
            foreach (System.Xml.XmlElement xePath in xeQuery.SelectNodes("Path"))
            {
                joinSpec.Paths.Add(new JoinPath());
                // Each path has its own anchor type: ObjectSet in any case gives
                // JoinAnchorType.Set, and anything else, including a missing attribute, gives
                // OneObject.
                joinSpec.Paths[pathRefIndex].AnchorType = string.Equals(xePath.GetAttribute("AnchorType"), "ObjectSet", StringComparison.OrdinalIgnoreCase)
                    ? JoinAnchorType.Set : JoinAnchorType.OneObject;

                // Step numbering restarts at 0 in every path because steps are indexed within
                // Paths[pathRefIndex].Steps.
                int stepRefIndex = 0;
                foreach (System.Xml.XmlElement xeStep in xePath.SelectNodes("Step"))
                {
                    joinSpec.Paths[pathRefIndex].Steps.Add(new JoinStep());
                    joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].RelTypeName = xeStep.GetAttribute("RelTypeName");
                    // A step with neither RelDirection nor Direction makes ParseDirection throw.
                    joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].RelDirection = ParseDirection(xeStep, "Direction", "RelDirection");
                    joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].IsObjTypeRelevant = string.Equals(xeStep.GetAttribute("IsObjTypeRelevant"), "true", StringComparison.OrdinalIgnoreCase);
                    joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].ObjTypeName = xeStep.GetAttribute("ObjTypeName");
                    joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].SortByPosition = string.Equals(xeStep.GetAttribute("SortByPosition"), "true", StringComparison.OrdinalIgnoreCase);

                    int constrRefIndex = 0;
                    foreach (System.Xml.XmlElement xeConstraint in xeStep.SelectNodes("Constraint"))
                    {
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints.Add(new JoinConstraint());
                        // Join constraints read only the single add-step attribute form;
                        // AddSteps/AddStep children of a Constraint element are not read by this
                        // method.
                        if (xeConstraint.GetAttribute("AddStepRelTypeName") != "")
                        {
                            joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps = new List<JoinAddStep>();
                            joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps.Add(new JoinAddStep());
                            joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[0].RelTypeName = xeConstraint.GetAttribute("AddStepRelTypeName");
                            joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AddSteps[0].RelDirection = ParseDirection(xeConstraint, "AddStepDirection", "AddStepRelDirection");
                        }
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].Name = xeConstraint.GetAttribute("Name");
                        // Enum.Parse is case-sensitive here and throws for a missing or unknown
                        // ItemType, FieldType or ConstraintType.
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].ItemType = (JoinItemType)Enum.Parse(typeof(JoinItemType), xeConstraint.GetAttribute("ItemType"));
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].FieldType = (JoinFieldType)Enum.Parse(typeof(JoinFieldType), xeConstraint.GetAttribute("FieldType"));
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AttrDefDeclTypeName = xeConstraint.GetAttribute("AttrDefDeclTypeName");
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].AttrDefName = xeConstraint.GetAttribute("AttrDefName");
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].ConstraintType = (JoinConstraintType)Enum.Parse(typeof(JoinConstraintType), xeConstraint.GetAttribute("ConstraintType"));
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].Parameter0Name = xeConstraint.GetAttribute("Parameter0Name");
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].Parameter1Name = xeConstraint.GetAttribute("Parameter1Name");
                        joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].MatchFirstSubqueryField = string.Equals(xeConstraint.GetAttribute("MatchFirstSubqueryField"), "true", StringComparison.OrdinalIgnoreCase);

                        // read subquery (IN/NOT IN)
                        if (isSubqueryConstraintType(xeConstraint))
                        {
                            // Nested queries recurse through readQuerySpecification, so a join
                            // constraint may hold an expand, join or find subquery; the chosen
                            // child must exist.
                            IQuerySpecification subqSpec = readQuerySpecification((System.Xml.XmlElement)xeConstraint.SelectSingleNode("*[self::Query or self::ExpandQuery or self::JoinQuery or self::FindQuery]"));
                            joinSpec.Paths[pathRefIndex].Steps[stepRefIndex].Constraints[constrRefIndex].Subquery = subqSpec;
                        }

                        constrRefIndex++;
                    }
                    stepRefIndex++;
                }
                pathRefIndex++;
            }

            // read query fields (with optional add-steps)
            int fieldRefIndex = 0;
            // Resetting pathRefIndex makes the second walk number paths exactly as the first did.
            pathRefIndex = 0;
            // Fields from every path and step form one flat list tagged with both indices.
            // Example: Path 0 with steps A and B, where B has one field, and Path 1 with one step
            // holding two fields give index pairs (0,1), (1,0) and (1,0).
            foreach (System.Xml.XmlElement xePath in xeQuery.SelectNodes("Path"))
            {
                // Restarts per path to match the first pass, so a field's pair of indices
                // addresses Paths[p].Steps[s].
                int stepRefIndex = 0;
                foreach (object node in xePath.SelectNodes("Step"))
                {
                    foreach (System.Xml.XmlElement xeField in ((System.Xml.XmlElement)node).SelectNodes("Field"))
                    {
                        // Either form sets the flag; below, the attribute form wins over AddSteps
                        // children.
                        bool fieldHasAddSteps = (xeField.GetAttribute("AddStepRelTypeName") != "" || xeField.SelectNodes("AddSteps/AddStep").Count > 0);

                        joinSpec.Fields.Add(new JoinField());
                        joinSpec.Fields[fieldRefIndex].Name = xeField.GetAttribute("Name");
                        if (fieldHasAddSteps)
                        {
                            if (xeField.GetAttribute("AddStepRelTypeName") != "")
                            {
                                joinSpec.Fields[fieldRefIndex].AddSteps = new List<JoinAddStep>();
                                joinSpec.Fields[fieldRefIndex].AddSteps.Add(new JoinAddStep());
                                joinSpec.Fields[fieldRefIndex].AddSteps[0].RelTypeName = xeField.GetAttribute("AddStepRelTypeName");
                                joinSpec.Fields[fieldRefIndex].AddSteps[0].RelDirection = ParseDirection(xeField, "AddStepDirection", "AddStepRelDirection");
                            }
                            else
                            {
                                System.Xml.XmlNodeList xnAddSteps = xeField.SelectNodes("AddSteps/AddStep");
                                joinSpec.Fields[fieldRefIndex].AddSteps = new List<JoinAddStep>();
                                for (int ari = 0; ari < xnAddSteps.Count; ari++)
                                {
                                    joinSpec.Fields[fieldRefIndex].AddSteps.Add(new JoinAddStep());
                                    // RelTypeName is required on each AddStep child; a missing
                                    // attribute yields null from the indexer and reading Value
                                    // throws.
                                    joinSpec.Fields[fieldRefIndex].AddSteps[ari].RelTypeName = xnAddSteps[ari].Attributes["RelTypeName"].Value;
                                    joinSpec.Fields[fieldRefIndex].AddSteps[ari].RelDirection = ParseDirection((System.Xml.XmlElement)xnAddSteps[ari], "Direction", "RelDirection");
                                }
                            }
                        }
                        // PathRefIndex and StepRefIndex together locate the step this field
                        // belongs to.
                        joinSpec.Fields[fieldRefIndex].PathRefIndex = pathRefIndex;
                        joinSpec.Fields[fieldRefIndex].StepRefIndex = stepRefIndex;
                        joinSpec.Fields[fieldRefIndex].ItemType = (JoinItemType)Enum.Parse(typeof(JoinItemType), xeField.GetAttribute("ItemType"));
                        joinSpec.Fields[fieldRefIndex].FieldType = (JoinFieldType)Enum.Parse(typeof(JoinFieldType), xeField.GetAttribute("FieldType"));
                        joinSpec.Fields[fieldRefIndex].AttrDefDeclTypeName = xeField.GetAttribute("AttrDefDeclTypeName");
                        joinSpec.Fields[fieldRefIndex].AttrDefName = xeField.GetAttribute("AttrDefName");
                        // Optional settings are assigned only when their attribute is non-empty;
                        // int.Parse throws on non-numeric priorities.
                        if (!string.IsNullOrEmpty(xeField.GetAttribute("SortOrder")))
                        {
                            joinSpec.Fields[fieldRefIndex].SortOrder = (SortOrder)Enum.Parse(typeof(SortOrder), xeField.GetAttribute("SortOrder"));
                        }
                        if (!string.IsNullOrEmpty(xeField.GetAttribute("SortPriority")))
                        {
                            joinSpec.Fields[fieldRefIndex].SortPriority = int.Parse(xeField.GetAttribute("SortPriority"));
                        }
                        if (!string.IsNullOrEmpty(xeField.GetAttribute("Aggregation")))
                        {
                            joinSpec.Fields[fieldRefIndex].Aggregation = (Aggregation)Enum.Parse(typeof(Aggregation), xeField.GetAttribute("Aggregation"));
                        }
                        if (!string.IsNullOrEmpty(xeField.GetAttribute("GroupPriority")))
                        {
                            joinSpec.Fields[fieldRefIndex].GroupPriority = int.Parse(xeField.GetAttribute("GroupPriority"));
                        }
                        fieldRefIndex++;
                    }
                    stepRefIndex++;
                }
                pathRefIndex++;
            }

            // read parameters
            int paramRefIndex = 0;
            // Reads SqlParameter children as in the expand reader, into JoinSqlParameter entries.
            foreach (System.Xml.XmlElement xeSqlParam in xeQuery.SelectNodes("SqlParameter"))
            {
                joinSpec.SqlParameters.Add(new JoinSqlParameter());
                joinSpec.SqlParameters[paramRefIndex].Name = XmlUtils.GetRequiredAttribute(xeSqlParam, "Name");
                joinSpec.SqlParameters[paramRefIndex].ValueType = CollectionUtils.ParseEnum<AttrValueType>(XmlUtils.GetRequiredAttribute(xeSqlParam, "ValueType"), false);
                paramRefIndex++;
            }
            // read SQL constraints
            int constrIndex = 0;
            // Reads each SqlConstraint child's expression into its own entry, in document order.
            foreach (System.Xml.XmlElement xeSqlConstr in xeQuery.SelectNodes("SqlConstraint"))
            {
                joinSpec.SqlConstraints.Add(new JoinSqlConstraint());
                joinSpec.SqlConstraints[constrIndex].SqlExpression = XmlUtils.GetRequiredAttribute(xeSqlConstr, "SqlExpression");
                constrIndex++;
            }

            return joinSpec;
        }

        /// <summary>
        /// Returns a find query specification read from the given XML element.
        /// </summary>
        public static FindQuerySpecification ReadFindSpec(System.Xml.XmlElement xeQuery)
        {
            // Find queries have no steps or paths: constraints and fields are direct children of
            // the query element and apply to objects of ObjTypeName. Constraints, SQL parameters,
            // SQL constraints and fields are read in that order, each into its own list, so the
            // order does not change the result.
            FindQuerySpecification findSpec;

            // read find query attributes
            findSpec = IceNetSdk.CreateFindQuerySpecification();
            findSpec.Name = xeQuery.GetAttribute("Name");
            // ObjTypeName is copied as given; an absent attribute leaves it empty.
            findSpec.ObjTypeName = xeQuery.GetAttribute("ObjTypeName");
            findSpec.IsCount = string.Equals(xeQuery.GetAttribute("IsCount"), "true", StringComparison.OrdinalIgnoreCase);
            findSpec.IsExactType = string.Equals(xeQuery.GetAttribute("IsExactType"), "true", StringComparison.OrdinalIgnoreCase);
            findSpec.IsPaged = string.Equals(xeQuery.GetAttribute("IsPaged"), "true", StringComparison.OrdinalIgnoreCase);
            findSpec.IsDistinct = string.Equals(xeQuery.GetAttribute("IsDistinct"), "true", StringComparison.OrdinalIgnoreCase);
            // Range is required: Enum.Parse throws ArgumentException when the attribute is missing
            // or not an exact, case-sensitive FindRange name. No query-level attribute of the
            // other two readers is parsed this way.
            findSpec.Range = (FindRange)Enum.Parse(typeof(FindRange), xeQuery.GetAttribute("Range"));
            findSpec.CheckAuthorization = string.Equals(xeQuery.GetAttribute("CheckAuthorization"), "true", StringComparison.OrdinalIgnoreCase);
            findSpec.AuthorizationTarget = ParseAuthorizationTarget(xeQuery, "AuthorizationTarget");
            findSpec.CheckQualifications = TextUtils.GetSeparatedNames(xeQuery.GetAttribute("CheckQualifications"), new char[] { ' ', '\t', ',' });
            findSpec.QualificationTarget = ParseAuthorizationTarget(xeQuery, "QualificationTarget");

            // read query constraints (optionally with add-steps)
            int constrRefIndex = 0;
            // Only direct Constraint children are read; constraints inside a nested subquery
            // belong to that subquery's own specification.
            foreach (System.Xml.XmlElement xeConstraint in xeQuery.SelectNodes("Constraint"))
            {
                findSpec.Constraints.Add(new FindConstraint());
                findSpec.Constraints[constrRefIndex].Name = xeConstraint.GetAttribute("Name");
                findSpec.Constraints[constrRefIndex].ItemType = (FindItemType)Enum.Parse(typeof(FindItemType), xeConstraint.GetAttribute("ItemType"));
                findSpec.Constraints[constrRefIndex].FieldType = (FindFieldType)Enum.Parse(typeof(FindFieldType), xeConstraint.GetAttribute("FieldType"));
                findSpec.Constraints[constrRefIndex].AttrDefDeclTypeName = xeConstraint.GetAttribute("AttrDefDeclTypeName");
                findSpec.Constraints[constrRefIndex].AttrDefName = xeConstraint.GetAttribute("AttrDefName");
                // Qualifications stays null when the attribute is empty; otherwise it holds the
                // names split on space, tab and comma.
                findSpec.Constraints[constrRefIndex].Qualifications = ParseQualificationVars(xeConstraint.GetAttribute("Qualifications"));
                findSpec.Constraints[constrRefIndex].ConstraintType = (FindConstraintType)Enum.Parse(typeof(FindConstraintType), xeConstraint.GetAttribute("ConstraintType"));
                findSpec.Constraints[constrRefIndex].Parameter0Name = xeConstraint.GetAttribute("Parameter0Name");
                findSpec.Constraints[constrRefIndex].Parameter1Name = xeConstraint.GetAttribute("Parameter1Name");
                findSpec.Constraints[constrRefIndex].MatchFirstSubqueryField = string.Equals(xeConstraint.GetAttribute("MatchFirstSubqueryField"), "true", StringComparison.OrdinalIgnoreCase);
                // add steps
                if (xeConstraint.GetAttribute("AddStepRelTypeName") != "")
                {
                    // Unlike the expand reader, the two add-step forms are exclusive here: because
                    // of the else-if, AddSteps children are ignored whenever AddStepRelTypeName is
                    // set.
                    findSpec.Constraints[constrRefIndex].AddSteps = new List<FindAddStep>();
                    findSpec.Constraints[constrRefIndex].AddSteps.Add(new FindAddStep());
                    findSpec.Constraints[constrRefIndex].AddSteps[0].RelTypeName = xeConstraint.GetAttribute("AddStepRelTypeName");
                    findSpec.Constraints[constrRefIndex].AddSteps[0].RelDirection = ParseDirection(xeConstraint, "AddStepDirection", "AddStepRelDirection");
                }
                else if (xeConstraint.SelectNodes("AddSteps/AddStep").Count > 0)
                {
                    findSpec.Constraints[constrRefIndex].AddSteps = new List<FindAddStep>();
                    System.Xml.XmlNodeList xnAddSteps = xeConstraint.SelectNodes("AddSteps/AddStep");
                    for (int ari = 0; ari < xnAddSteps.Count; ari++)
                    {
                        findSpec.Constraints[constrRefIndex].AddSteps.Add(new FindAddStep());
                        // Each AddStep child must carry RelTypeName, or reading Value on the null
                        // attribute throws NullReferenceException; directions may use RelDirection
                        // or Direction.
                        findSpec.Constraints[constrRefIndex].AddSteps[ari].RelTypeName = xnAddSteps[ari].Attributes["RelTypeName"].Value;
                        findSpec.Constraints[constrRefIndex].AddSteps[ari].RelDirection = ParseDirection((System.Xml.XmlElement)xnAddSteps[ari], "Direction", "RelDirection");
                    }
                }

                // read subquery (IN/NOT IN)
                if (isSubqueryConstraintType(xeConstraint))
                {
                    // As in the other readers, an In or NotIn constraint must contain a query
                    // element, which is read recursively.
                    IQuerySpecification subqSpec = readQuerySpecification((System.Xml.XmlElement)xeConstraint.SelectSingleNode("*[self::Query or self::ExpandQuery or self::JoinQuery or self::FindQuery]"));
                    findSpec.Constraints[constrRefIndex].Subquery = subqSpec;
                }

                constrRefIndex++;
            }

            // read parameters
            int paramRefIndex = 0;
            // Parameters use XmlUtils.GetRequiredAttribute for Name and ValueType, the same as in
            // the other readers.
            foreach (System.Xml.XmlElement xeSqlParam in xeQuery.SelectNodes("SqlParameter"))
            {
                findSpec.SqlParameters.Add(new FindSqlParameter());
                findSpec.SqlParameters[paramRefIndex].Name = XmlUtils.GetRequiredAttribute(xeSqlParam, "Name");
                findSpec.SqlParameters[paramRefIndex].ValueType = CollectionUtils.ParseEnum<AttrValueType>(XmlUtils.GetRequiredAttribute(xeSqlParam, "ValueType"), false);
                paramRefIndex++;
            }
            // read SQL constraints
            int sqlConstrIndex = 0;
            // A separate counter name keeps this loop apart from constrRefIndex, which still
            // counts the Constraint elements above.
            foreach (System.Xml.XmlElement xeSqlConstr in xeQuery.SelectNodes("SqlConstraint"))
            {
                findSpec.SqlConstraints.Add(new FindSqlConstraint());
                findSpec.SqlConstraints[sqlConstrIndex].SqlExpression = XmlUtils.GetRequiredAttribute(xeSqlConstr, "SqlExpression");
                sqlConstrIndex++;
            }

            // read query fields (with optional add-steps)
            int fieldRefIndex = 0;
            // Fields are read last and carry no step index, since find queries have a single
            // level.
            foreach (System.Xml.XmlElement xeField in xeQuery.SelectNodes("Field"))
            {
                findSpec.Fields.Add(new FindField());
                findSpec.Fields[fieldRefIndex].Name = xeField.GetAttribute("Name");
                findSpec.Fields[fieldRefIndex].ItemType = (FindItemType)Enum.Parse(typeof(FindItemType), xeField.GetAttribute("ItemType"));
                findSpec.Fields[fieldRefIndex].FieldType = (FindFieldType)Enum.Parse(typeof(FindFieldType), xeField.GetAttribute("FieldType"));
                findSpec.Fields[fieldRefIndex].AttrDefDeclTypeName = xeField.GetAttribute("AttrDefDeclTypeName");
                findSpec.Fields[fieldRefIndex].AttrDefName = xeField.GetAttribute("AttrDefName");
                // Same null-on-empty rule as constraint qualifications.
                findSpec.Fields[fieldRefIndex].Qualifications = ParseQualificationVars(xeField.GetAttribute("Qualifications"));
                if (!string.IsNullOrEmpty(xeField.GetAttribute("SortOrder")))
                {
                    findSpec.Fields[fieldRefIndex].SortOrder = (SortOrder)Enum.Parse(typeof(SortOrder), xeField.GetAttribute("SortOrder"));
                }
                if (!string.IsNullOrEmpty(xeField.GetAttribute("SortPriority")))
                {
                    findSpec.Fields[fieldRefIndex].SortPriority = int.Parse(xeField.GetAttribute("SortPriority"));
                }
                if (!string.IsNullOrEmpty(xeField.GetAttribute("Aggregation")))
                {
                    findSpec.Fields[fieldRefIndex].Aggregation = (Aggregation)Enum.Parse(typeof(Aggregation), xeField.GetAttribute("Aggregation"));
                }
                if (!string.IsNullOrEmpty(xeField.GetAttribute("GroupPriority")))
                {
                    findSpec.Fields[fieldRefIndex].GroupPriority = int.Parse(xeField.GetAttribute("GroupPriority"));
                }
                // The attribute form takes precedence; AddSteps children are read only when
                // AddStepRelTypeName is empty.
                if (xeField.GetAttribute("AddStepRelTypeName") != "")
                {
                    findSpec.Fields[fieldRefIndex].AddSteps = new List<FindAddStep>();
                    findSpec.Fields[fieldRefIndex].AddSteps.Add(new FindAddStep());
                    findSpec.Fields[fieldRefIndex].AddSteps[0].RelTypeName = xeField.GetAttribute("AddStepRelTypeName");
                    findSpec.Fields[fieldRefIndex].AddSteps[0].RelDirection = ParseDirection(xeField, "AddStepDirection", "AddStepRelDirection");
                }
                else if (xeField.SelectNodes("AddSteps/AddStep").Count > 0)
                {
                    findSpec.Fields[fieldRefIndex].AddSteps = new List<FindAddStep>();
                    System.Xml.XmlNodeList xnAddSteps = xeField.SelectNodes("AddSteps/AddStep");
                    for (int ari = 0; ari < xnAddSteps.Count; ari++)
                    {
                        findSpec.Fields[fieldRefIndex].AddSteps.Add(new FindAddStep());
                        // RelTypeName is required on each AddStep child here as well.
                        findSpec.Fields[fieldRefIndex].AddSteps[ari].RelTypeName = xnAddSteps[ari].Attributes["RelTypeName"].Value;
                        findSpec.Fields[fieldRefIndex].AddSteps[ari].RelDirection = ParseDirection((System.Xml.XmlElement)xnAddSteps[ari], "Direction", "RelDirection");
                    }
                }
                fieldRefIndex++;
            }

            return findSpec;
        }

        #region private methods

        /// <summary>
        /// Returns true if the given constraint is one of the subquery type constratins such as IN, NOT IN, ...
        /// </summary>
        private static bool isSubqueryConstraintType(System.Xml.XmlElement xeConstraint)
        {
            // Compares the raw attribute text exactly and case-sensitively against In and NotIn;
            // each caller has already run the same text through a case-sensitive Enum.Parse of
            // ConstraintType before calling this.
            return xeConstraint.GetAttribute("ConstraintType") == "In" || xeConstraint.GetAttribute("ConstraintType") == "NotIn";
        }

        /// <summary>
        /// Reads and returns a query specification from the given XML element (which is a descendant of a query constraint element).
        /// </summary>
        private static IQuerySpecification readQuerySpecification(System.Xml.XmlElement xeSubquery)
        {
            // Accepts either a typed element name (ExpandQuery, JoinQuery, FindQuery) or a generic
            // Query element whose Type attribute is Expand, Join or Find, compared
            // case-sensitively. Because this calls back into the public readers, subqueries
            // recurse once per nesting level.
            IQuerySpecification querySpec = null;
            if (xeSubquery.LocalName == "ExpandQuery" || (xeSubquery.LocalName == "Query" && xeSubquery.GetAttribute("Type") == "Expand"))
            {
                querySpec = ReadExpandSpec(xeSubquery);
            }
            else if (xeSubquery.LocalName == "JoinQuery" || (xeSubquery.LocalName == "Query" && xeSubquery.GetAttribute("Type") == "Join"))
            {
                querySpec = ReadJoinSpec(xeSubquery);
            }
            else if (xeSubquery.LocalName == "FindQuery" || (xeSubquery.LocalName == "Query" && xeSubquery.GetAttribute("Type") == "Find"))
            {
                querySpec = ReadFindSpec(xeSubquery);
            }
            else
            {
                // Reached for a Query element whose Type is missing or not one of the three names;
                // the element name cannot be anything else, given the XPath the callers use.
                throw new ApplicationException("QuerySpecXmlReader XML error: invalid query type.");
            }
            return querySpec;
        }

        /// <summary>
        /// Parses and returns the direction value from the given XML element. The method expects one of the two attributes,
        /// and parses the other one if the first one is missing.
        /// </summary>
        private static RelDirection ParseDirection(System.Xml.XmlElement xeEntity, string dirAttr, string relDirAttr)
        {
            // Forward is only an initial value: every branch below either assigns or throws, so an
            // element with neither attribute never quietly ends up as Forward.
            RelDirection direction = RelDirection.Forward;
            // RelDirection takes precedence: when both attributes are present, dirAttr is ignored.
            if (xeEntity.HasAttribute(relDirAttr))
            {
                direction = (RelDirection)Enum.Parse(typeof(RelDirection), xeEntity.GetAttribute(relDirAttr));
            }
            else if (xeEntity.HasAttribute(dirAttr))
            {
                // The Direction value is mapped, not copied: From gives Forward, and any other
                // name that parses as Direction gives Reverse. Enum.Parse throws ArgumentException
                // for text that is not a Direction name, including an empty value.
                direction = (Direction)Enum.Parse(typeof(Direction), xeEntity.GetAttribute(dirAttr)) == Direction.From ?
                    RelDirection.Forward : RelDirection.Reverse;
            }
            else
            {
                // The message names the element and both accepted attributes, so the caller can
                // see which attribute pair was missing.
                throw new ApplicationException("XML element [" + xeEntity.LocalName + "] error: Attributes [" + dirAttr + "] or [" + relDirAttr + "] required.");
            }
            return direction;
        }

        /// <summary>
        /// Maps the named attribute to an AuthorizedItemType, ignoring case. Example: "policy"
        /// gives Policy, an absent or empty attribute gives Folder, and "Group" throws
        /// ApplicationException. Used for both AuthorizationTarget and QualificationTarget.
        /// </summary>
        private static AuthorizedItemType ParseAuthorizationTarget(System.Xml.XmlElement xeQuery, string attr)
        {
            AuthorizedItemType target = AuthorizedItemType.Folder;
            string targetTypeStr = xeQuery.GetAttribute(attr);
            if (!string.IsNullOrEmpty(targetTypeStr))
            {
                if (string.Equals(targetTypeStr, "Object", StringComparison.OrdinalIgnoreCase))
                {
                    target = AuthorizedItemType.Object;
                }
                else if (string.Equals(targetTypeStr, "Policy", StringComparison.OrdinalIgnoreCase))
                {
                    target = AuthorizedItemType.Policy;
                }
                else if (string.Equals(targetTypeStr, "Folder", StringComparison.OrdinalIgnoreCase))
                {
                    target = AuthorizedItemType.Folder;
                }
                else
                {
                    throw new ApplicationException("Invalid AuthorizedItemType for authorization/qualification target.");
                }
            }
            return target;
        }

        /// <summary>
        /// Returns null rather than an empty array for null or empty input, which leaves the
        /// property null when the attribute is absent. Non-empty input is split on space, tab and
        /// comma by TextUtils.GetSeparatedNames. Since GetAttribute yields "" for a missing
        /// attribute, the empty case is the one that occurs in this class.
        /// </summary>
        private static string[] ParseQualificationVars(string qualsStr)
        {
            string[] quals = null;
            if (!string.IsNullOrEmpty(qualsStr))
            {
                quals = TextUtils.GetSeparatedNames(qualsStr, new char[] { ' ', '\t', ',' }).ToArray();
            }
            return quals;
        }


        #endregion private methods


    } // class
}
