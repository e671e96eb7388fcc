/*
 * Turns a FindQuerySpecification into the text of one SQL statement for Oracle, PostgreSQL or SQL
 * Server, and records how the caller's parameter names map to the generated placeholders.
 * GenerateSql first validates the specification. It then builds a JoinPlan of relationship
 * navigations that reuse common prefixes, and marks each join as inner (needed by a constraint) or
 * outer (needed only by a field). It writes prolog, select list, joins, WHERE conditions, GROUP
 * BY, ORDER BY and paging in that order. In and IsExcludedFromSet constraints recurse into nested
 * generators that share this instance's symbol table and array-parameter list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Database.Query
{
    #region internal class FindQueryImpl

    internal partial class FindQueryImpl : IQueryImpl
    {
        #region Fields

        /// <summary>
        /// Source of object types, relationship types and attribute definitions, and of the
        /// database family. Every type id and attribute id written into the SQL is looked up
        /// through it.
        /// </summary>
        internal IDatabaseRepository _repository;
        /// <summary>
        /// The specification being translated. For a subquery, GenerateSql appends a Symbol
        /// constraint to its Constraints list, so generation changes this object.
        /// </summary>
        internal FindQuerySpecification _findQuery;
        /// <summary>
        /// Built fresh at the start of GenerateSql. It holds one JoinPath per navigated constraint
        /// or field, with constraint paths first, plus the inner and outer join flags of the main
        /// object ~o. It must be complete before the select list is written, because the column
        /// aliases depend on path indexes and sharing.
        /// </summary>
        internal JoinPlan _joinPlan;
        /// <summary>
        /// At most one of the three family flags is true. For any other family all three stay
        /// false: placeholders then use '@', and an InSet condition throws.
        /// </summary>
        internal Boolean _isOracle;
        internal Boolean _isPostgreSql;
        internal Boolean _isMsSql;
        /// <summary>
        /// True when this instance writes the body of an IN condition for an enclosing query. It
        /// then adds a Symbol constraint for the first field, rejects paging and FolderTree,
        /// removes row-limit markers and leaves array-parameter handling to the outermost query.
        /// </summary>
        internal Boolean _isSubquery;
        /// <summary>
        /// Replaces every '~' in the finished SQL and in stored symbols, and prefixes every
        /// ParameterMap entry. Each subquery gets this value plus its counter and '_', so with
        /// 'x0_' here the first nested subquery uses 'x0_0_' and the second 'x0_1_'.
        /// </summary>
        internal String _paramPrepend;
        /// <summary>
        /// Numbers the subqueries of this statement in the order their constraints are written. It
        /// is reset at the start of GenerateSql, so the prepends start at 0.
        /// </summary>
        internal Int32 _subqueryCounter;
        /// <summary>
        /// Maps each symbol name (field names, named constraints, SQL parameter names) to a ready
        /// column or placeholder text, which SqlConstraints use as {name}. The same dictionary
        /// instance is passed to every subquery, so a name may occur only once in the whole query
        /// tree.
        /// </summary>
        internal Dictionary<String, String> _symbols;
        /// <summary>
        /// Array parameters from the InSet constraints of this query and of all its subqueries,
        /// since the list instance is shared. Only the outermost query turns them into the SQL
        /// Server prolog or the Oracle block at the end of GenerateSql.
        /// </summary>
        internal List<StoredProcParam> _storedProcParams;
        /// <summary>
        /// Maps each caller parameter name to a generated name and value type. Subquery entries are
        /// merged in while their conditions are built, and this query's own entries are added after
        /// the SQL text is complete.
        /// </summary>
        internal QueryParameterMap _parameterMap = new QueryParameterMap();
        /// <summary>
        /// One value type per constraint in Constraints order, including a Symbol constraint that
        /// AddFirstFieldConstraint may have appended. It is filled after the SQL text is built.
        /// </summary>
        internal List<AttrValueType> _constraintValueTypes = new List<AttrValueType>();
        /// <summary>
        /// One value type per field in Fields order, filled after the SQL text is built.
        /// </summary>
        internal List<AttrValueType> _fieldValueTypes = new List<AttrValueType>();
        /// <summary>
        /// Consumed by WhereOrAnd: the first condition written gets WHERE and all later ones get
        /// AND.
        /// </summary>
        internal Boolean _firstCondition = true;

        /// <summary>
        /// Shared by all instances. GenerateSql logs the finished statement at debug level under
        /// the query name.
        /// </summary>
        private static readonly ILogger logger =
            qwqhmi.semqkr("ic.db.qy");

        #endregion

        #region Constructor

        /// <summary>
        /// Stores the inputs and derives the family flags from repository.Database. A caller that
        /// passes no symbol table or parameter list gets fresh ones. BuildConstraintSql passes this
        /// instance's collections on to each subquery, so all of them write into the same
        /// instances.
        /// </summary>
        internal FindQueryImpl(IDatabaseRepository repository, FindQuerySpecification findQuery, Boolean isSubquery, String paramPrepend,
            Dictionary<String, String> symbols, List<StoredProcParam> storedProcParams)
        {
            _repository = repository;
            _findQuery = findQuery;
            _isSubquery = isSubquery;
            _paramPrepend = paramPrepend;
            // A null symbol table becomes an empty one; a given table is used as is and extended,
            // never copied.
            _symbols = symbols ?? new Dictionary<String, String>();
            _storedProcParams = storedProcParams ?? new List<StoredProcParam>();
            _isOracle = repository.Database.DatabaseFamily == DatabaseFamily.Oracle;
            _isPostgreSql = repository.Database.DatabaseFamily == DatabaseFamily.Postgres;
            _isMsSql = repository.Database.DatabaseFamily == DatabaseFamily.SqlServer;
        }

        #endregion

        /// <summary>
        /// Empty until GenerateSql has run. An enclosing query reads it after generating this
        /// instance as a subquery and copies every entry into its own map.
        /// </summary>
        public QueryParameterMap ParameterMap
        {
            get { return _parameterMap; }
        }

        #region Query generation

        /// <summary>
        /// Writes the statement in fixed sections. The order matters: WhereOrAnd gives WHERE to the
        /// first condition only, the join plan must exist before aliases are resolved, and fields
        /// and constraints must fill the symbol table before SqlConstraints are expanded. State
        /// such as _firstCondition, the symbol table and the value-type lists is not reset, so a
        /// second call on the same instance fails at AddToSymbolTable with a duplicate symbol.
        /// Invalid input throws through ExceptionHelper.
        /// </summary>
        public String GenerateSql()
        {
            // Validation runs before AddFirstFieldConstraint. The unnamed Symbol constraint that
            // method may add is therefore not checked against the rule that Symbol constraints
            // need a name.
            ValidateInput();

            if (_isSubquery)
            {
                // This must happen before the join plan is built. The added constraint gets inner
                // joins like any other constraint, so rows where the first field's table or
                // navigation has no match are dropped rather than delivering NULL to the enclosing
                // IN.
                AddFirstFieldConstraint();
            }

            //
            // Collect the relationship navigations: constraints first, then fields.
            //
            _joinPlan = new JoinPlan();
            // ConstraintPathCount splits Paths. Indexes below it are constraint paths, whose joins
            // are written as INNER JOIN; the rest are field paths, whose relationship joins are
            // LEFT OUTER JOIN.
            _joinPlan.ConstraintPathCount = 0;
            _joinPlan.Paths = new List<JoinPath>();

            // Only constraints with navigation steps get a path. Constraints without steps are
            // handled by AddConstraintJoins further down.
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.AddSteps != null && constraint.AddSteps.Count > 0)
                {
                    JoinPath path = new JoinPath();
                    path.Kind = JoinPathKind.Constraint;
                    path.Constraint = constraint;
                    foreach (FindAddStep step in constraint.AddSteps)
                    {
                        // Each FindAddStep is wrapped in a JoinStep. The JoinStep carries that
                        // step's inner and outer join flags and the lists of attribute, type and
                        // qualification joins.
                        path.Steps.Add(new JoinStep(step));
                    }
                    _joinPlan.ConstraintPathCount++;
                    _joinPlan.Paths.Add(path);
                }
            }
            // Field paths are added after all constraint paths. A field can therefore reuse the
            // inner joins of a constraint path's prefix, while a constraint can never end up on a
            // field path's outer joins.
            foreach (FindField field in _findQuery.Fields)
            {
                if (field.AddSteps != null && field.AddSteps.Count > 0)
                {
                    JoinPath path = new JoinPath();
                    path.Kind = JoinPathKind.Field;
                    path.Field = field;
                    foreach (FindAddStep step in field.AddSteps)
                    {
                        path.Steps.Add(new JoinStep(step));
                    }
                    _joinPlan.Paths.Add(path);
                }
            }

            //
            // Reuse the longest common navigation prefix of a previous path.
            //
            for (Int32 i = 0; i < _joinPlan.Paths.Count; i++)
            {
                // For each path, finds the earlier path with the longest run of equal leading
                // steps (same RelTypeName and RelDirection). Example: path 0 = [A fwd, B fwd],
                // path 1 = [A fwd, C back], path 2 = [A fwd]. Path 1 shares 1 step with path 0 and
                // writes joins only for its step 1. Path 2 shares 1 of its 1 steps, so it is fully
                // shared and uses path 0's aliases.
                JoinPath path = _joinPlan.Paths[i];
                Int32 bestIndex = -1;
                Int32 bestCount = 0;
                for (Int32 j = 0; j < i; j++)
                {
                    Int32 count = 0;
                    // Comparison stops at the shorter path's length; a longer path can still fully
                    // contain a shorter one.
                    for (Int32 k = 0; k < Math.Min(path.Steps.Count, _joinPlan.Paths[j].Steps.Count); k++)
                    {
                        if (path.Steps[k].RelTypeName != _joinPlan.Paths[j].Steps[k].RelTypeName ||
                            path.Steps[k].RelDirection != _joinPlan.Paths[j].Steps[k].RelDirection)
                        {
                            break;
                        }
                        count++;
                    }
                    // Strict comparison: on equal counts the earliest candidate path is kept.
                    if (count > bestCount)
                    {
                        bestIndex = j;
                        bestCount = count;
                    }
                }
                // Only a path that matches at least one step with an earlier path gets sharing
                // information.
                if (bestIndex >= 0)
                {
                    path.SharedPathIndex = bestIndex;
                    path.SharedStepCount = bestCount;
                    // Fully shared means every step of this path is a prefix of the other path. No
                    // joins are written for it, and its columns use the other path's aliases.
                    path.IsFullyShared = bestCount == path.Steps.Count;
                }

                // The join flags for the last step go to the path whose aliases are actually
                // written: the shared path when fully shared, otherwise this one. Index
                // Steps.Count - 1 exists in the shared path because it has at least as many steps.
                // Paths are visited in index order, so constraint flags are already set when a
                // field checks for an existing inner join.
                JoinPath target = path.IsFullyShared ? _joinPlan.Paths[path.SharedPathIndex] : path;
                if (path.Kind == JoinPathKind.Constraint)
                {
                    AddConstraintStepJoins(path.Constraint, target, path.Steps.Count - 1);
                }
                else
                {
                    AddFieldStepJoins(path.Field, target, path.Steps.Count - 1);
                }
            }

            // Constraints without steps set the main object's inner flags before any field without
            // steps is looked at. A field then asks for an outer join only when no constraint
            // joins that table inner already.
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.AddSteps == null || constraint.AddSteps.Count == 0)
                {
                    AddConstraintJoins(constraint);
                }
            }
            foreach (FindField field in _findQuery.Fields)
            {
                if (field.AddSteps == null || field.AddSteps.Count == 0)
                {
                    AddFieldJoins(field);
                }
            }

            Boolean hasObjTypeName = !String.IsNullOrEmpty(_findQuery.ObjTypeName);
            // Without a type name, the type id comes from the ~objtypeid parameter. The check is
            // dropped only for a non-exact query on Core.Object. Example: ObjTypeName =
            // Core.Object and IsExactType = false give checkObjType = false, so neither the
            // t_objtype_cache join nor a type condition is written.
            Boolean checkObjType = !hasObjTypeName || _findQuery.ObjTypeName != "Core.Object" || _findQuery.IsExactType;
            // Reset so the subquery prepends of this statement start at 0.
            _subqueryCounter = 0;
            StringBuilder sb = new StringBuilder();

            //
            // Folder tree prolog (MS SQL and PostgreSQL).
            //
            if (_findQuery.Range == FindRange.FolderTree && (_isMsSql || _isPostgreSql))
            {
                // For FolderTree, SQL Server and PostgreSQL compute the folder set before the main
                // SELECT. SQL Server uses an embedded template whose result is joined as
                // #tt_folders. PostgreSQL uses the recursive CTE cte_folders. Oracle gets a
                // CONNECT BY subquery in the WHERE part instead.
                String prolog = null;
                String treeJoin = "";
                String treeConstraints = "";

                if (_isMsSql)
                {
                    prolog = GetSqlTemplate("FindQuery_FolderTreeProlog_Sql");
                }
                else
                {
                    // The anchor row is the start folder at level 0, and each recursion adds the
                    // children of folders already found. With max_level = 2, levels 0, 1 and 2 are
                    // returned; a value <= 0 means no limit. The condition c_parentid != c_id
                    // keeps a folder that is its own parent from joining to itself again.
                    prolog = "WITH RECURSIVE cte_folders(c_folderid, c_level) AS\n(\n    SELECT f1.c_id, 0\n    FROM t_folder f1\n    WHERE f1.c_id = @~folderid\n\n    UNION ALL\n\n    SELECT fol.c_id, tc.c_level + 1\n    FROM t_folder fol\n    INNER JOIN cte_folders tc ON fol.c_parentid = tc.c_folderid\n    ${auth_tree_join}\n    WHERE fol.c_parentid != fol.c_id\n    AND (@~max_level <= 0 OR tc.c_level < @~max_level)\n    ${auth_tree_constraints}\n)";
                }

                // A folder-targeted authorization check for a tree goes into the recursive part. A
                // folder that fails it is not added, and its subfolders are not reached through
                // it. The later folder checks in WHERE skip FolderTree, so the check is not
                // applied twice.
                if (_findQuery.CheckAuthorization && _findQuery.AuthorizationTarget == AuthorizedItemType.Folder)
                {
                    treeJoin += "INNER JOIN  t_fol_acl       acl ON fol.c_id = acl.c_folderid\n";
                    treeJoin += "    INNER JOIN  t_member_cache  uc  ON acl.c_partyid = uc.c_partyid\n";
                    treeConstraints += "AND         acl.c_auth  >= @~minauthlevel\n";
                    treeConstraints += "    AND         uc.c_userid  = @~userid\n";
                }
                // Same treatment for folder-targeted qualification checks, with a second member
                // cache alias ucq so it can coexist with the authorization join.
                if (_findQuery.CheckQualifications.Count > 0 && _findQuery.QualificationTarget == AuthorizedItemType.Folder)
                {
                    treeJoin += "INNER JOIN  t_fol_qlass     qla ON fol.c_id = qla.c_folderid\n";
                    treeJoin += "    INNER JOIN  t_member_cache  ucq ON qla.c_partyid = ucq.c_partyid\n";
                    // BuildQualificationComparison returns the operator and right-hand side that
                    // follow c_qualiid.
                    treeConstraints = treeConstraints + "AND         qla.c_qualiid " + QueryImplUtils.BuildQualificationComparison(_repository, _findQuery.CheckQualifications.ToArray()) + "\n";
                    treeConstraints += "    AND         ucq.c_userid  = @~userid\n";
                }

                // When no folder check applies, both markers become empty text. Replace leaves a
                // prolog without these markers unchanged.
                prolog = prolog.Replace("${auth_tree_join}", treeJoin).Replace("${auth_tree_constraints}", treeConstraints);
                sb.AppendLine(prolog);
            }

            // A count wraps the whole SELECT in SELECT COUNT(*) FROM ( ... ) to_be_counted. The
            // closing part is written after the paging section, and ORDER BY and row limits are
            // not written inside it.
            if (_findQuery.IsCount)
            {
                sb.AppendLine("SELECT COUNT(*) FROM");
                sb.AppendLine("(");
            }

            // Row-limit markers stay in the returned text of a top-level query and are removed for
            // a subquery at the end. Oracle gets a hint marker whether paged or not. SQL Server
            // gets ${sql_top} only when unpaged, because paging uses OFFSET/FETCH. Example:
            // DISTINCT on SQL Server without paging gives 'SELECT DISTINCT  ${sql_top}'.
            String distinct = _findQuery.IsDistinct ? "DISTINCT" : "";
            String hint = "";
            if (!_findQuery.IsCount)
            {
                if (_findQuery.IsPaged)
                {
                    hint = _isOracle ? " ${oracle_first_rows_hint}" : "";
                }
                else
                {
                    hint = _isOracle ? " ${oracle_first_rows_hint}" : (_isMsSql ? " ${sql_top}" : "");
                }
            }
            sb.AppendLine("SELECT " + distinct + " " + hint);

            //
            // Select list.
            //
            String[] fieldColumns = new String[_findQuery.Fields.Count];

            for (Int32 i = 0; i < _findQuery.Fields.Count; i++)
            {
                FindField field = _findQuery.Fields[i];
                // No comma after the last field; Object fields place this separator after their
                // last column.
                String separator = i != _findQuery.Fields.Count - 1 ? "," : "";
                String[] objectColumns = null;

                // Fields without steps read from the main object ~o or from tables joined to it
                // under fixed aliases (~f folder, ~fv file, ~fc content, ~ot type, ~pc/~pm/~pl
                // parties, ~l lock, ~k alias). These joins exist only if AddFieldJoins or
                // AddConstraintJoins set the matching flag.
                if (field.AddSteps == null || field.AddSteps.Count == 0)
                {
                    switch (field.FieldType)
                    {
                        case FindFieldType.Id: fieldColumns[i] = "~o.c_id"; break;
                        case FindFieldType.Name: fieldColumns[i] = "~o.c_name"; break;
                        case FindFieldType.Description: fieldColumns[i] = "~o.c_descr"; break;
                        case FindFieldType.Attribute:
                            // Attributes of an extended object type are columns c_a_<attrdef id>
                            // of one table per type, ~xo_<type id>. Other attributes come from one
                            // joined value row per attribute definition, ~a_<attrdef id>.c_value.
                            IAttrDef attrDef = _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                            if (_repository.IsExtended(attrDef.ObjType))
                            {
                                fieldColumns[i] = "~xo_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                            }
                            else
                            {
                                fieldColumns[i] = "~a_" + attrDef.Id + ".c_value";
                            }
                            break;
                        case FindFieldType.FolderId: fieldColumns[i] = "~o.c_folderid"; break;
                        case FindFieldType.FolderName: fieldColumns[i] = "~f.c_name"; break;
                        case FindFieldType.FolderParentId: fieldColumns[i] = "~f.c_parentid"; break;
                        case FindFieldType.FileVersion: fieldColumns[i] = "~fv.c_version"; break;
                        case FindFieldType.FileName: fieldColumns[i] = "~fv.c_filename"; break;
                        case FindFieldType.FileContentId: fieldColumns[i] = "~fv.c_contentid"; break;
                        case FindFieldType.FileContentVaultId: fieldColumns[i] = "~fc.c_vaultid"; break;
                        case FindFieldType.FileUuid: fieldColumns[i] = "~fc.c_uuid"; break;
                        case FindFieldType.FileContentSize: fieldColumns[i] = "~fc.c_size"; break;
                        case FindFieldType.FileContentHash: fieldColumns[i] = "~fc.c_hash"; break;
                        case FindFieldType.TypeId: fieldColumns[i] = "~o.c_objtypeid"; break;
                        case FindFieldType.TypeName: fieldColumns[i] = "~ot.c_name"; break;
                        case FindFieldType.TypeDisplayName: fieldColumns[i] = "~ot.c_dispname"; break;
                        case FindFieldType.CreatedBy: fieldColumns[i] = "~pc.c_name"; break;
                        case FindFieldType.CreatedOn: fieldColumns[i] = "~o.c_crtd_on"; break;
                        case FindFieldType.ChangedBy: fieldColumns[i] = "~pm.c_name"; break;
                        case FindFieldType.ChangedOn: fieldColumns[i] = "~o.c_mdfd_on"; break;
                        case FindFieldType.LockedBy: fieldColumns[i] = "~pl.c_name"; break;
                        case FindFieldType.LockedOn: fieldColumns[i] = "~l.c_timestamp"; break;
                        case FindFieldType.Key: fieldColumns[i] = "~k.c_aliasid"; break;
                        // The qualification key is part of the alias. Fields with different
                        // qualification sets therefore read from different t_obj_qlass joins, and
                        // the alias must equal the one written for the join from
                        // QualificationJoin.Key.
                        case FindFieldType.ObjectQualifiedPartyId:
                            fieldColumns[i] = "~qoa_" + GetQualificationKey(field.Qualifications) + ".c_partyid";
                            break;
                        case FindFieldType.EffectiveObjectQualifiedPartyId:
                            fieldColumns[i] = "~qoam_" + GetQualificationKey(field.Qualifications) + ".c_userid";
                            break;
                        // An Object field expands to 11 columns. fieldColumns keeps only its id,
                        // which is what GROUP BY and the symbol table use.
                        case FindFieldType.Object:
                            fieldColumns[i] = "~o.c_id";
                            objectColumns = new String[] { "~o.c_id", "~o.c_name", "~o.c_descr", "~o.c_folderid", "~o.c_objtypeid", "~pc.c_name", "~o.c_crtd_on", "~pm.c_name", "~o.c_mdfd_on", "~pl.c_name", "~l.c_timestamp" };
                            break;
                        default:
                            // Field types without a column for a main-object field are rejected
                            // through ExceptionHelper.
                            ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Field specification mismatch: ItemType=Object, FieldType=" + field.FieldType.ToString() + ".");
                            break;
                    }
                }
                else
                {
                    // Finds the JoinPath built for this exact field object by reference. If that
                    // path is fully shared, the shared path's index is used instead. The alias is
                    // <path index>_<last step index>. Example: a two-step field on path 0 reads
                    // the reached object's name from ~oa_0_1.c_name.
                    Int32 pathIndex = -1;
                    JoinPath path = null;
                    for (Int32 k = 0; k < _joinPlan.Paths.Count; k++)
                    {
                        if (Object.ReferenceEquals(field, _joinPlan.Paths[k].Field))
                        {
                            pathIndex = k;
                            path = _joinPlan.Paths[pathIndex];
                        }
                    }
                    if (path.IsFullyShared)
                    {
                        pathIndex = path.SharedPathIndex;
                        path = _joinPlan.Paths[pathIndex];
                    }
                    // The last step index comes from the field's own step count. For a fully
                    // shared path, that step exists at the same depth in the shared path.
                    String alias = pathIndex.ToString() + "_" + (field.AddSteps.Count - 1).ToString();

                    if (field.ItemType == FindItemType.Object)
                    {
                        switch (field.FieldType)
                        {
                            case FindFieldType.Id:
                                // The reached object's id is read from the relationship row, so no
                                // object join is needed. A forward step joins on c_objfromid and
                                // reaches the object at c_objtoid; a backward step does the
                                // reverse. This matches AddFieldStepJoins, which skips the object
                                // join for Id.
                                fieldColumns[i] = "~ra_" + alias + ".c_obj" + (field.AddSteps[field.AddSteps.Count - 1].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                break;
                            case FindFieldType.Name: fieldColumns[i] = "~oa_" + alias + ".c_name"; break;
                            case FindFieldType.Description: fieldColumns[i] = "~oa_" + alias + ".c_descr"; break;
                            case FindFieldType.Attribute:
                                // Same attribute rule as for the main object, with the step alias
                                // added: ~xoa_<alias>_<type id> for extended types,
                                // ~aa_<alias>_<attrdef id> otherwise.
                                IAttrDef attrDef = _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                                if (_repository.IsExtended(attrDef.ObjType))
                                {
                                    fieldColumns[i] = "~xoa_" + alias + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                }
                                else
                                {
                                    fieldColumns[i] = "~aa_" + alias + "_" + attrDef.Id + ".c_value";
                                }
                                break;
                            case FindFieldType.FolderId: fieldColumns[i] = "~oa_" + alias + ".c_folderid"; break;
                            case FindFieldType.FolderName: fieldColumns[i] = "~fa_" + alias + ".c_name"; break;
                            case FindFieldType.FolderParentId: fieldColumns[i] = "~fa_" + alias + ".c_parentid"; break;
                            case FindFieldType.FileVersion: fieldColumns[i] = "~fva_" + alias + ".c_version"; break;
                            case FindFieldType.FileName: fieldColumns[i] = "~fva_" + alias + ".c_filename"; break;
                            case FindFieldType.FileContentId: fieldColumns[i] = "~fva_" + alias + ".c_contentid"; break;
                            case FindFieldType.FileContentVaultId: fieldColumns[i] = "~fca_" + alias + ".c_vaultid"; break;
                            case FindFieldType.FileUuid: fieldColumns[i] = "~fca_" + alias + ".c_uuid"; break;
                            case FindFieldType.FileContentSize: fieldColumns[i] = "~fca_" + alias + ".c_size"; break;
                            case FindFieldType.FileContentHash: fieldColumns[i] = "~fca_" + alias + ".c_hash"; break;
                            case FindFieldType.TypeId: fieldColumns[i] = "~oa_" + alias + ".c_objtypeid"; break;
                            case FindFieldType.TypeName: fieldColumns[i] = "~ota_" + alias + ".c_name"; break;
                            case FindFieldType.TypeDisplayName: fieldColumns[i] = "~ota_" + alias + ".c_dispname"; break;
                            case FindFieldType.CreatedBy: fieldColumns[i] = "~opca_" + alias + ".c_name"; break;
                            case FindFieldType.CreatedOn: fieldColumns[i] = "~oa_" + alias + ".c_crtd_on"; break;
                            case FindFieldType.ChangedBy: fieldColumns[i] = "~opma_" + alias + ".c_name"; break;
                            case FindFieldType.ChangedOn: fieldColumns[i] = "~oa_" + alias + ".c_mdfd_on"; break;
                            case FindFieldType.LockedBy: fieldColumns[i] = "~pla_" + alias + ".c_name"; break;
                            case FindFieldType.LockedOn: fieldColumns[i] = "~la_" + alias + ".c_timestamp"; break;
                            case FindFieldType.Key: fieldColumns[i] = "~ka_" + alias + ".c_aliasid"; break;
                            case FindFieldType.ObjectQualifiedPartyId:
                                fieldColumns[i] = "~qoaa_" + alias + "_" + GetQualificationKey(field.Qualifications) + ".c_partyid";
                                break;
                            case FindFieldType.EffectiveObjectQualifiedPartyId:
                                fieldColumns[i] = "~qoama_" + alias + "_" + GetQualificationKey(field.Qualifications) + ".c_userid";
                                break;
                            case FindFieldType.Object:
                                fieldColumns[i] = "~oa_" + alias + ".c_id";
                                objectColumns = new String[] { "~oa_" + alias + ".c_id", "~oa_" + alias + ".c_name", "~oa_" + alias + ".c_descr", "~oa_" + alias + ".c_folderid", "~oa_" + alias + ".c_objtypeid", "~opca_" + alias + ".c_name", "~oa_" + alias + ".c_crtd_on", "~opma_" + alias + ".c_name", "~oa_" + alias + ".c_mdfd_on", "~pla_" + alias + ".c_name", "~la_" + alias + ".c_timestamp" };
                                break;
                            default:
                                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Field specification mismatch: ItemType=Object, FieldType=" + field.FieldType.ToString() + ".");
                                break;
                        }
                    }
                    else
                    {
                        // For relationship items, the relationship type of the last step decides
                        // the column layout. An extended type reads id and attributes from ~ra_
                        // itself (c_localid, c_a_<id>); t_relinst rows use c_id, and each
                        // attribute value comes from a separate ~ba_ join.
                        IRelType relType = _repository.GetRelTypeByName(field.AddSteps[field.AddSteps.Count - 1].RelTypeName);
                        switch (field.FieldType)
                        {
                            case FindFieldType.Id:
                                if (_repository.IsExtended(relType))
                                {
                                    fieldColumns[i] = "~ra_" + alias + ".c_localid";
                                }
                                else
                                {
                                    fieldColumns[i] = "~ra_" + alias + ".c_id";
                                }
                                break;
                            case FindFieldType.Description: fieldColumns[i] = "~ra_" + alias + ".c_descr"; break;
                            case FindFieldType.Attribute:
                                // The attribute definition is looked up on the declaring
                                // relationship type named by the field, not on the last step's
                                // type; only the storage layout is taken from the step's type.
                                String relAttrDefId = _repository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).Id;
                                if (_repository.IsExtended(relType))
                                {
                                    fieldColumns[i] = "~ra_" + alias + ".c_a_" + relAttrDefId;
                                }
                                else
                                {
                                    fieldColumns[i] = "~ba_" + alias + "_" + relAttrDefId + ".c_value";
                                }
                                break;
                            case FindFieldType.TypeId:
                                if (_repository.IsExtended(relType))
                                {
                                    // For an extended relationship type, the select list gets the
                                    // relationship type id as a literal instead of a column.
                                    fieldColumns[i] = relType.Id;
                                }
                                else
                                {
                                    fieldColumns[i] = "~ra_" + alias + ".c_reltypeid";
                                }
                                break;
                            case FindFieldType.TypeName: fieldColumns[i] = "~rta_" + alias + ".c_name"; break;
                            case FindFieldType.TypeDisplayName: fieldColumns[i] = "~rta_" + alias + ".c_dispname"; break;
                            case FindFieldType.CreatedBy: fieldColumns[i] = "~rpca_" + alias + ".c_name"; break;
                            case FindFieldType.CreatedOn: fieldColumns[i] = "~ra_" + alias + ".c_crtd_on"; break;
                            case FindFieldType.ChangedBy: fieldColumns[i] = "~rpma_" + alias + ".c_name"; break;
                            case FindFieldType.ChangedOn: fieldColumns[i] = "~ra_" + alias + ".c_mdfd_on"; break;
                            case FindFieldType.PositionFrom: fieldColumns[i] = "~ra_" + alias + ".c_posfrom"; break;
                            case FindFieldType.PositionTo: fieldColumns[i] = "~ra_" + alias + ".c_posto"; break;
                            default:
                                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Field specification mismatch: ItemType=Relationship, FieldType=" + field.FieldType.ToString() + ".");
                                break;
                        }
                    }
                }

                // Object fields get aliases ~fd_<i>_<k> for k = 0..10, with commas between them
                // and the field separator after the last. Other fields get ~fd_<i>, wrapped in the
                // aggregate function when one is set. Example: field 2 with an aggregation writes
                // '<function>(<column>) AS ~fd_2'.
                if (field.FieldType == FindFieldType.Object)
                {
                    for (Int32 k = 0; k < objectColumns.Length; k++)
                    {
                        sb.AppendLine("        " + objectColumns[k] + " AS ~fd_" + i.ToString() + "_" + k.ToString() + (k < objectColumns.Length - 1 ? "," : separator));
                    }
                }
                else if (field.Aggregation != Aggregation.None)
                {
                    sb.AppendLine("        " + QueryImplUtils.GetSqlAggregation(field.Aggregation) + "(" + fieldColumns[i] + ") AS ~fd_" + i.ToString() + separator);
                }
                else
                {
                    sb.AppendLine("        " + fieldColumns[i] + " AS ~fd_" + i.ToString() + separator);
                }

                // Registers the field name for SqlConstraints. The stored text is the column
                // expression, not the select alias, and carries no aggregate function.
                AddToSymbolTable(field.Name, fieldColumns[i]);
            }

            //
            // Inner joins for the main object.
            //
            sb.AppendLine("FROM t_objinst ~o");
            // The type cache join is needed only for a check that includes subtypes; an exact
            // check compares ~o.c_objtypeid directly.
            if (checkObjType && !_findQuery.IsExactType)
            {
                sb.AppendLine("INNER JOIN t_objtype_cache ~otc ON ~o.c_objtypeid = ~otc.c_subtypeid");
            }
            // Restricts the result to folders computed in the prolog: the temporary table from the
            // SQL Server template, or the PostgreSQL CTE.
            if (_findQuery.Range == FindRange.FolderTree && _isMsSql)
            {
                sb.AppendLine("INNER JOIN #tt_folders ttf ON ~o.c_folderid = ttf.c_folderid");
            }
            if (_findQuery.Range == FindRange.FolderTree && _isPostgreSql)
            {
                sb.AppendLine("INNER JOIN cte_folders ttf ON ~o.c_folderid = ttf.c_folderid");
            }
            // ~fol is used later by the ChildFolders condition on ~fol.c_parentid.
            if (_findQuery.Range == FindRange.ChildFolders)
            {
                sb.AppendLine("INNER JOIN t_folder ~fol ON ~o.c_folderid = ~fol.c_id");
            }
            // Inner joins required by constraints without steps. Each table is joined at most once
            // under one alias, and a field on the same table reuses that join instead of adding an
            // outer one.
            if (_joinPlan.InnerObjType)
            {
                sb.AppendLine("INNER JOIN t_objtype ~ot ON ~o.c_objtypeid = ~ot.c_id");
            }
            if (_joinPlan.InnerFolder)
            {
                sb.AppendLine("INNER JOIN t_folder ~f ON ~o.c_folderid = ~f.c_id");
            }
            if (_joinPlan.InnerFile)
            {
                sb.AppendLine("INNER JOIN t_file ~fv ON ~o.c_id = ~fv.c_objid");
            }
            // ~fc refers to ~fv, so the file join must come first. AddConstraintJoins sets
            // InnerFile whenever it sets InnerFileContent.
            if (_joinPlan.InnerFileContent)
            {
                sb.AppendLine("INNER JOIN t_filecontent ~fc ON ~fv.c_contentid = ~fc.c_id");
            }
            if (_joinPlan.InnerAlias)
            {
                sb.AppendLine("INNER JOIN t_alias_object ~k ON ~o.c_id = ~k.c_id");
            }
            if (_joinPlan.InnerLock)
            {
                sb.AppendLine("INNER JOIN t_lock ~l ON ~o.c_id = ~l.c_objid");
            }
            // One t_obj_qlass join per distinct qualification set, restricted in its ON clause by
            // the qualification comparison. A member cache join is added when an effective-party
            // column, which reads c_userid, needs it.
            foreach (QualificationJoin qualification in _joinPlan.InnerQualifications)
            {
                sb.AppendLine("INNER JOIN t_obj_qlass ~qoa_" + qualification.Key + " ON ~o.c_id = ~qoa_" + qualification.Key + ".c_objid AND ~qoa_" + qualification.Key + ".c_qualiid " + qualification.QualificationSql);
                if (qualification.WithMemberCache)
                {
                    sb.AppendLine("INNER JOIN t_member_cache ~qoam_" + qualification.Key + " ON ~qoa_" + qualification.Key + ".c_partyid = ~qoam_" + qualification.Key + ".c_partyid");
                }
            }
            if (_joinPlan.InnerCreator)
            {
                sb.AppendLine("INNER JOIN t_partyinfo ~pc ON ~o.c_crtd_by = ~pc.c_id");
            }
            if (_joinPlan.InnerModifier)
            {
                sb.AppendLine("INNER JOIN t_partyinfo ~pm ON ~o.c_mdfd_by = ~pm.c_id");
            }
            // ~pl refers to ~l. InnerLocker is only set together with InnerLock, so the lock join
            // is already present.
            if (_joinPlan.InnerLocker)
            {
                sb.AppendLine("INNER JOIN t_partyinfo ~pl ON ~l.c_userid = ~pl.c_id");
            }
            // One join per extended object type, shared by all attributes of that type. After that
            // comes one join per non-extended attribute definition, filtered by c_attrdefid.
            foreach (String objTypeId in _joinPlan.InnerExtendedTypes)
            {
                sb.AppendLine("INNER JOIN t_xo_" + objTypeId + " ~xo_" + objTypeId + " ON ~o.c_id = ~xo_" + objTypeId + ".c_id");
            }
            foreach (String attrDefId in _joinPlan.InnerAttrDefs)
            {
                // The value table depends on the attribute's value type; see GetAttrValueTable.
                String table = GetAttrValueTable(attrDefId, FindItemType.Object);
                sb.AppendLine("INNER JOIN " + table + " ~a_" + attrDefId + " ON ~o.c_id = ~a_" + attrDefId + ".c_objid AND ~a_" + attrDefId + ".c_attrdefid = " + attrDefId);
            }

            //
            // Inner joins along the navigations of constraints.
            //
            for (Int32 i = 0; i < _joinPlan.ConstraintPathCount; i++)
            {
                // Constraint paths occupy indexes 0 to ConstraintPathCount - 1. A fully shared
                // path writes nothing, and a partially shared one starts after its shared prefix.
                JoinPath path = _joinPlan.Paths[i];
                if (path.IsFullyShared)
                {
                    continue;
                }

                for (Int32 k = path.SharedStepCount; k < path.Steps.Count; k++)
                {
                    JoinStep step = path.Steps[k];
                    String source = "";

                    // The first step starts at the main object. The first own step of a partially
                    // shared path starts at the far end of the shared path's last common step. Any
                    // other step continues from this path's previous step. Example: path 1 sharing
                    // 2 steps with path 0, whose step 1 is forward, starts at ~ra_0_1.c_objtoid.
                    if (k == 0)
                    {
                        source = "~o.c_id";
                    }
                    else if (k == path.SharedStepCount && path.SharedPathIndex >= 0)
                    {
                        Int32 sharedIndex = path.SharedPathIndex;
                        Int32 sharedCount = path.SharedStepCount;
                        String sharedEnd = _joinPlan.Paths[sharedIndex].Steps[sharedCount - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                        source = "~ra_" + sharedIndex.ToString() + "_" + (sharedCount - 1).ToString() + ".c_obj" + sharedEnd + "id";
                    }
                    else
                    {
                        String previousEnd = path.Steps[k - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                        source = "~ra_" + i.ToString() + "_" + (k - 1).ToString() + ".c_obj" + previousEnd + "id";
                    }

                    IRelType relType = _repository.GetRelTypeByName(step.RelTypeName);
                    // A forward step matches its from-end to the source and reaches the object at
                    // its to-end; a backward step does the reverse. Example: a forward first step
                    // of path 0 writes 'ON ~ra_0_0.c_objfromid = ~o.c_id'.
                    String joinEnd = step.RelDirection == RelDirection.Forward ? "from" : "to";
                    String alias = i.ToString() + "_" + k.ToString();

                    // An extended relationship type has its own table t_xr_<type id>, so no type
                    // filter is added. t_relinst holds all types and is filtered by c_reltypeid.
                    if (_repository.IsExtended(relType))
                    {
                        sb.AppendLine("INNER JOIN t_xr_" + relType.Id + " ~ra_" + alias + " ON ~ra_" + alias + ".c_obj" + joinEnd + "id = " + source);
                    }
                    else
                    {
                        sb.AppendLine("INNER JOIN t_relinst ~ra_" + alias + " ON ~ra_" + alias + ".c_obj" + joinEnd + "id = " + source + " AND ~ra_" + alias + ".c_reltypeid = " + relType.Id);
                    }

                    String otherEnd = step.RelDirection == RelDirection.Forward ? "to" : "from";

                    // Per-step joins carry the step alias, so the same table joined at different
                    // steps gets distinct names, such as ~oa_0_0 and ~oa_0_1.
                    if (step.InnerObject)
                    {
                        sb.AppendLine("INNER JOIN t_objinst ~oa_" + alias + " ON ~ra_" + alias + ".c_obj" + otherEnd + "id = ~oa_" + alias + ".c_id");
                    }
                    if (step.InnerObjType)
                    {
                        sb.AppendLine("INNER JOIN t_objtype ~ota_" + alias + " ON ~oa_" + alias + ".c_objtypeid = ~ota_" + alias + ".c_id");
                    }
                    if (step.InnerRelType)
                    {
                        // For an extended relationship type, the type row is matched by the
                        // literal type id.
                        if (_repository.IsExtended(relType))
                        {
                            sb.AppendLine("INNER JOIN t_reltype ~rta_" + alias + " ON " + relType.Id + " = ~rta_" + alias + ".c_id");
                        }
                        else
                        {
                            sb.AppendLine("INNER JOIN t_reltype ~rta_" + alias + " ON ~ra_" + alias + ".c_reltypeid = ~rta_" + alias + ".c_id");
                        }
                    }
                    if (step.InnerFolder)
                    {
                        sb.AppendLine("INNER JOIN t_folder ~fa_" + alias + " ON ~oa_" + alias + ".c_folderid = ~fa_" + alias + ".c_id");
                    }
                    if (step.InnerFile)
                    {
                        sb.AppendLine("INNER JOIN t_file ~fva_" + alias + " ON ~oa_" + alias + ".c_id = ~fva_" + alias + ".c_objid");
                    }
                    if (step.InnerFileContent)
                    {
                        sb.AppendLine("INNER JOIN t_filecontent ~fca_" + alias + " ON ~fva_" + alias + ".c_contentid = ~fca_" + alias + ".c_id");
                    }
                    if (step.InnerAlias)
                    {
                        sb.AppendLine("INNER JOIN t_alias_object ~ka_" + alias + " ON ~oa_" + alias + ".c_id = ~ka_" + alias + ".c_id");
                    }
                    if (step.InnerLock)
                    {
                        sb.AppendLine("INNER JOIN t_lock ~la_" + alias + " ON ~oa_" + alias + ".c_id = ~la_" + alias + ".c_objid");
                    }
                    // The same qualification rules as for the main object apply, with the step
                    // alias placed before the qualification key.
                    foreach (QualificationJoin qualification in step.InnerQualifications)
                    {
                        sb.AppendLine("INNER JOIN t_obj_qlass ~qoaa_" + alias + "_" + qualification.Key + " ON ~oa_" + alias + ".c_id = ~qoaa_" + alias + "_" + qualification.Key + ".c_objid AND ~qoaa_" + alias + "_" + qualification.Key + ".c_qualiid " + qualification.QualificationSql);
                        if (qualification.WithMemberCache)
                        {
                            sb.AppendLine("INNER JOIN t_member_cache ~qoama_" + alias + "_" + qualification.Key + " ON ~qoaa_" + alias + "_" + qualification.Key + ".c_partyid = ~qoama_" + alias + "_" + qualification.Key + ".c_partyid");
                        }
                    }
                    if (step.InnerObjCreator)
                    {
                        sb.AppendLine("INNER JOIN t_partyinfo ~opca_" + alias + " ON ~oa_" + alias + ".c_crtd_by = ~opca_" + alias + ".c_id");
                    }
                    if (step.InnerObjModifier)
                    {
                        sb.AppendLine("INNER JOIN t_partyinfo ~opma_" + alias + " ON ~oa_" + alias + ".c_mdfd_by = ~opma_" + alias + ".c_id");
                    }
                    if (step.InnerLocker)
                    {
                        sb.AppendLine("INNER JOIN t_partyinfo ~pla_" + alias + " ON ~la_" + alias + ".c_userid = ~pla_" + alias + ".c_id");
                    }
                    if (step.InnerRelCreator)
                    {
                        sb.AppendLine("INNER JOIN t_partyinfo ~rpca_" + alias + " ON ~ra_" + alias + ".c_crtd_by = ~rpca_" + alias + ".c_id");
                    }
                    if (step.InnerRelModifier)
                    {
                        sb.AppendLine("INNER JOIN t_partyinfo ~rpma_" + alias + " ON ~ra_" + alias + ".c_mdfd_by = ~rpma_" + alias + ".c_id");
                    }
                    foreach (String objTypeId in step.InnerExtendedTypes)
                    {
                        sb.AppendLine("INNER JOIN t_xo_" + objTypeId + " ~xoa_" + alias + "_" + objTypeId + " ON ~oa_" + alias + ".c_id = ~xoa_" + alias + "_" + objTypeId + ".c_id");
                    }
                    foreach (String attrDefId in step.InnerObjAttrDefs)
                    {
                        String table = GetAttrValueTable(attrDefId, FindItemType.Object);
                        sb.AppendLine("INNER JOIN " + table + " ~aa_" + alias + "_" + attrDefId + " ON ~oa_" + alias + ".c_id = ~aa_" + alias + "_" + attrDefId + ".c_objid AND ~aa_" + alias + "_" + attrDefId + ".c_attrdefid = " + attrDefId);
                    }
                    // Relationship attribute values are joined by c_relid to the relationship row.
                    // Extended relationship types never appear here, because
                    // AddConstraintStepJoins skips them; their attributes are columns of ~ra_.
                    foreach (String attrDefId in step.InnerRelAttrDefs)
                    {
                        String table = GetAttrValueTable(attrDefId, FindItemType.Relationship);
                        sb.AppendLine("INNER JOIN " + table + " ~ba_" + alias + "_" + attrDefId + " ON ~ra_" + alias + ".c_id = ~ba_" + alias + "_" + attrDefId + ".c_relid AND ~ba_" + alias + "_" + attrDefId + ".c_attrdefid = " + attrDefId);
                    }
                }
            }

            //
            // Outer joins for the main object.
            //
            if (_joinPlan.OuterObjType)
            {
                // Outer joins for fields of the main object come after all inner joins. Each flag
                // is only set when no inner join of the same table exists.
                sb.AppendLine("LEFT OUTER JOIN t_objtype ~ot ON ~o.c_objtypeid = ~ot.c_id");
            }
            if (_joinPlan.OuterFolder)
            {
                sb.AppendLine("LEFT OUTER JOIN t_folder ~f ON ~o.c_folderid = ~f.c_id");
            }
            if (_joinPlan.OuterFile)
            {
                sb.AppendLine("LEFT OUTER JOIN t_file ~fv ON ~o.c_id = ~fv.c_objid");
            }
            if (_joinPlan.OuterFileContent)
            {
                sb.AppendLine("LEFT OUTER JOIN t_filecontent ~fc ON ~fv.c_contentid = ~fc.c_id");
            }
            if (_joinPlan.OuterAlias)
            {
                sb.AppendLine("LEFT OUTER JOIN t_alias_object ~k ON ~o.c_id = ~k.c_id");
            }
            if (_joinPlan.OuterLock)
            {
                sb.AppendLine("LEFT OUTER JOIN t_lock ~l ON ~o.c_id = ~l.c_objid");
            }
            foreach (QualificationJoin qualification in _joinPlan.OuterQualifications)
            {
                // QlassJoinedInner means an inner join for the same qualification set already
                // provides ~qoa_<key>. Only the outer member cache join is then added on top of
                // it.
                if (!qualification.QlassJoinedInner)
                {
                    sb.AppendLine("LEFT OUTER JOIN t_obj_qlass ~qoa_" + qualification.Key + " ON ~o.c_id = ~qoa_" + qualification.Key + ".c_objid AND ~qoa_" + qualification.Key + ".c_qualiid " + qualification.QualificationSql);
                }
                if (qualification.WithMemberCache)
                {
                    sb.AppendLine("LEFT OUTER JOIN t_member_cache ~qoam_" + qualification.Key + " ON ~qoa_" + qualification.Key + ".c_partyid = ~qoam_" + qualification.Key + ".c_partyid");
                }
            }
            if (_joinPlan.OuterCreator)
            {
                sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~pc ON ~o.c_crtd_by = ~pc.c_id");
            }
            if (_joinPlan.OuterModifier)
            {
                sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~pm ON ~o.c_mdfd_by = ~pm.c_id");
            }
            if (_joinPlan.OuterLocker)
            {
                sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~pl ON ~l.c_userid = ~pl.c_id");
            }
            foreach (String objTypeId in _joinPlan.OuterExtendedTypes)
            {
                sb.AppendLine("LEFT OUTER JOIN t_xo_" + objTypeId + " ~xo_" + objTypeId + " ON ~o.c_id = ~xo_" + objTypeId + ".c_id");
            }
            foreach (String attrDefId in _joinPlan.OuterAttrDefs)
            {
                String table = GetAttrValueTable(attrDefId, FindItemType.Object);
                sb.AppendLine("LEFT OUTER JOIN " + table + " ~a_" + attrDefId + " ON ~o.c_id = ~a_" + attrDefId + ".c_objid AND ~a_" + attrDefId + ".c_attrdefid = " + attrDefId);
            }

            //
            // Outer relationship joins along the navigations of fields.
            //
            for (Int32 i = _joinPlan.ConstraintPathCount; i < _joinPlan.Paths.Count; i++)
            {
                // Relationship rows for field paths are outer joined, so objects without the
                // relationship still appear with NULL columns. A field path sharing a prefix with
                // a constraint path continues from that path's inner aliases. Only relationship
                // rows are written here; the tables reached through them follow in the next loop.
                JoinPath path = _joinPlan.Paths[i];
                if (path.IsFullyShared)
                {
                    continue;
                }

                for (Int32 k = path.SharedStepCount; k < path.Steps.Count; k++)
                {
                    String source = "";

                    // Same choice of source column as for constraint paths.
                    if (k == 0)
                    {
                        source = "~o.c_id";
                    }
                    else if (k == path.SharedStepCount && path.SharedPathIndex >= 0)
                    {
                        Int32 sharedIndex = path.SharedPathIndex;
                        Int32 sharedCount = path.SharedStepCount;
                        String sharedEnd = _joinPlan.Paths[sharedIndex].Steps[sharedCount - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                        source = "~ra_" + sharedIndex.ToString() + "_" + (sharedCount - 1).ToString() + ".c_obj" + sharedEnd + "id";
                    }
                    else
                    {
                        String previousEnd = path.Steps[k - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                        source = "~ra_" + i.ToString() + "_" + (k - 1).ToString() + ".c_obj" + previousEnd + "id";
                    }

                    IRelType relType = _repository.GetRelTypeByName(path.Steps[k].RelTypeName);
                    String joinEnd = path.Steps[k].RelDirection == RelDirection.Forward ? "from" : "to";
                    String alias = i.ToString() + "_" + k.ToString();

                    if (_repository.IsExtended(relType))
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_xr_" + relType.Id + " ~ra_" + alias + " ON ~ra_" + alias + ".c_obj" + joinEnd + "id = " + source);
                    }
                    else
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_relinst ~ra_" + alias + " ON ~ra_" + alias + ".c_obj" + joinEnd + "id = " + source + " AND ~ra_" + alias + ".c_reltypeid = " + relType.Id);
                    }
                }
            }

            //
            // Outer joins of the navigated items.
            //
            for (Int32 i = 0; i < _joinPlan.Paths.Count; i++)
            {
                // Runs over all paths, constraint paths included. A field fully shared with a
                // constraint path sets outer flags on that path's step, and those joins are
                // written here. All ~ra_ aliases exist by now, so every reference in these joins
                // resolves.
                JoinPath path = _joinPlan.Paths[i];
                if (path.IsFullyShared)
                {
                    continue;
                }

                for (Int32 k = path.SharedStepCount; k < path.Steps.Count; k++)
                {
                    JoinStep step = path.Steps[k];
                    IRelType relType = _repository.GetRelTypeByName(step.RelTypeName);
                    String alias = i.ToString() + "_" + k.ToString();
                    String otherEnd = step.RelDirection == RelDirection.Forward ? "to" : "from";

                    if (step.OuterObject)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_objinst ~oa_" + alias + " ON ~ra_" + alias + ".c_obj" + otherEnd + "id = ~oa_" + alias + ".c_id");
                    }
                    if (step.OuterObjType)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_objtype ~ota_" + alias + " ON ~oa_" + alias + ".c_objtypeid = ~ota_" + alias + ".c_id");
                    }
                    if (step.OuterRelType)
                    {
                        // An extended relationship type again matches its type row by the literal
                        // type id.
                        if (_repository.IsExtended(relType))
                        {
                            sb.AppendLine("LEFT OUTER JOIN t_reltype ~rta_" + alias + " ON " + relType.Id + " = ~rta_" + alias + ".c_id");
                        }
                        else
                        {
                            sb.AppendLine("LEFT OUTER JOIN t_reltype ~rta_" + alias + " ON ~ra_" + alias + ".c_reltypeid = ~rta_" + alias + ".c_id");
                        }
                    }
                    if (step.OuterFolder)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_folder ~fa_" + alias + " ON ~oa_" + alias + ".c_folderid = ~fa_" + alias + ".c_id");
                    }
                    if (step.OuterFile)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_file ~fva_" + alias + " ON ~oa_" + alias + ".c_id = ~fva_" + alias + ".c_objid");
                    }
                    if (step.OuterFileContent)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_filecontent ~fca_" + alias + " ON ~fva_" + alias + ".c_contentid = ~fca_" + alias + ".c_id");
                    }
                    if (step.OuterAlias)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_alias_object ~ka_" + alias + " ON ~oa_" + alias + ".c_id = ~ka_" + alias + ".c_id");
                    }
                    if (step.OuterLock)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_lock ~la_" + alias + " ON ~oa_" + alias + ".c_id = ~la_" + alias + ".c_objid");
                    }
                    foreach (QualificationJoin qualification in step.OuterQualifications)
                    {
                        if (!qualification.QlassJoinedInner)
                        {
                            sb.AppendLine("LEFT OUTER JOIN t_obj_qlass ~qoaa_" + alias + "_" + qualification.Key + " ON ~oa_" + alias + ".c_id = ~qoaa_" + alias + "_" + qualification.Key + ".c_objid AND ~qoaa_" + alias + "_" + qualification.Key + ".c_qualiid " + qualification.QualificationSql);
                        }
                        if (qualification.WithMemberCache)
                        {
                            sb.AppendLine("LEFT OUTER JOIN t_member_cache ~qoama_" + alias + "_" + qualification.Key + " ON ~qoaa_" + alias + "_" + qualification.Key + ".c_partyid = ~qoama_" + alias + "_" + qualification.Key + ".c_partyid");
                        }
                    }
                    if (step.OuterObjCreator)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~opca_" + alias + " ON ~oa_" + alias + ".c_crtd_by = ~opca_" + alias + ".c_id");
                    }
                    if (step.OuterObjModifier)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~opma_" + alias + " ON ~oa_" + alias + ".c_mdfd_by = ~opma_" + alias + ".c_id");
                    }
                    if (step.OuterLocker)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~pla_" + alias + " ON ~la_" + alias + ".c_userid = ~pla_" + alias + ".c_id");
                    }
                    if (step.OuterRelCreator)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~rpca_" + alias + " ON ~ra_" + alias + ".c_crtd_by = ~rpca_" + alias + ".c_id");
                    }
                    if (step.OuterRelModifier)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_partyinfo ~rpma_" + alias + " ON ~ra_" + alias + ".c_mdfd_by = ~rpma_" + alias + ".c_id");
                    }
                    foreach (String objTypeId in step.OuterExtendedTypes)
                    {
                        sb.AppendLine("LEFT OUTER JOIN t_xo_" + objTypeId + " ~xoa_" + alias + "_" + objTypeId + " ON ~oa_" + alias + ".c_id = ~xoa_" + alias + "_" + objTypeId + ".c_id");
                    }
                    foreach (String attrDefId in step.OuterObjAttrDefs)
                    {
                        String table = GetAttrValueTable(attrDefId, FindItemType.Object);
                        sb.AppendLine("LEFT OUTER JOIN " + table + " ~aa_" + alias + "_" + attrDefId + " ON ~oa_" + alias + ".c_id = ~aa_" + alias + "_" + attrDefId + ".c_objid AND ~aa_" + alias + "_" + attrDefId + ".c_attrdefid = " + attrDefId);
                    }
                    foreach (String attrDefId in step.OuterRelAttrDefs)
                    {
                        String table = GetAttrValueTable(attrDefId, FindItemType.Relationship);
                        sb.AppendLine("LEFT OUTER JOIN " + table + " ~ba_" + alias + "_" + attrDefId + " ON ~ra_" + alias + ".c_id = ~ba_" + alias + "_" + attrDefId + ".c_relid AND ~ba_" + alias + "_" + attrDefId + ".c_attrdefid = " + attrDefId);
                    }
                }
            }

            // SQL parameters become symbols for SqlConstraints, e.g. ':x sp_0' style text is
            // avoided: on Oracle with prepend 'x' the symbol holds ':xsp_0', elsewhere '@xsp_0'.
            String parameterPrefix = _isOracle ? ":" : "@";
            for (Int32 i = 0; i < _findQuery.SqlParameters.Count; i++)
            {
                AddToSymbolTable(_findQuery.SqlParameters[i].Name, parameterPrefix + "~sp_" + i.ToString());
            }

            //
            // Type restriction.
            //
            if (checkObjType)
            {
                // A given type name is resolved now and its id written inline. Otherwise the id is
                // bound through the ~objtypeid parameter.
                String objTypeId = hasObjTypeName ? _repository.GetObjTypeByName(_findQuery.ObjTypeName).Id : (_isOracle ? ":" : "@") + "~objtypeid";
                if (_findQuery.IsExactType)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_objtypeid = " + objTypeId);
                }
                else
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~otc.c_objtypeid = " + objTypeId);
                }
            }

            //
            // Authorization.
            //
            if (_findQuery.CheckAuthorization)
            {
                // The authorization check keeps rows whose object, policy or folder grants at
                // least ~minauthlevel to a party listed for ~userid in t_member_cache.
                // ValidateInput lets only these three targets through.
                if (_findQuery.AuthorizationTarget == AuthorizedItemType.Object)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_id IN");
                    sb.AppendLine("    ( SELECT     ~acl.c_objid");
                    sb.AppendLine("      FROM       t_obj_acl      ~acl");
                    sb.AppendLine("      INNER JOIN t_member_cache ~uc  ON ~acl.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine("      WHERE      ~acl.c_auth   >= " + (_isOracle ? ":" : "@") + "~minauthlevel");
                    sb.AppendLine("      AND        ~uc.c_userid   = " + (_isOracle ? ":" : "@") + "~userid )");
                }
                else if (_findQuery.AuthorizationTarget == AuthorizedItemType.Policy)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " EXISTS");
                    sb.AppendLine("    ( SELECT 1");
                    sb.AppendLine("      FROM t_policy_obj_ass po");
                    sb.AppendLine("      WHERE po.c_objid = ~o.c_id");
                    sb.AppendLine("      AND po.c_policyid IN");
                    sb.AppendLine("        ( SELECT acl.c_policyid");
                    sb.AppendLine("          FROM t_pol_acl acl");
                    sb.AppendLine("          INNER JOIN t_member_cache mc ON acl.c_partyid = mc.c_partyid");
                    sb.AppendLine("          WHERE acl.c_auth >= " + (_isOracle ? ":" : "@") + "~minauthlevel");
                    sb.AppendLine("          AND   mc.c_userid = " + (_isOracle ? ":" : "@") + "~userid");
                    sb.AppendLine("        )");
                    sb.AppendLine("    )");
                }
                else if (_findQuery.AuthorizationTarget == AuthorizedItemType.Folder && _findQuery.Range != FindRange.FolderTree)
                {
                    // For FolderTree, the folder check is already part of the tree (in the prolog
                    // or in the CONNECT BY filter).
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_folderid IN");
                    sb.AppendLine("    ( SELECT     ~acl.c_folderid");
                    sb.AppendLine("      FROM       t_fol_acl      ~acl");
                    sb.AppendLine("      INNER JOIN t_member_cache ~uc  ON ~acl.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine("      WHERE      ~acl.c_auth   >= " + (_isOracle ? ":" : "@") + "~minauthlevel");
                    sb.AppendLine("      AND        ~uc.c_userid   = " + (_isOracle ? ":" : "@") + "~userid )");
                }
            }

            //
            // Qualifications.
            //
            if (_findQuery.CheckQualifications.Count > 0)
            {
                // The comparison text is built once and used by whichever target applies.
                String qualificationSql = QueryImplUtils.BuildQualificationComparison(_repository, _findQuery.CheckQualifications.ToArray());
                if (_findQuery.QualificationTarget == AuthorizedItemType.Object)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_id IN");
                    sb.AppendLine("    ( SELECT     ~qa.c_objid");
                    sb.AppendLine("      FROM       t_obj_qlass    ~qa");
                    sb.AppendLine("      INNER JOIN t_member_cache ~uc  ON ~qa.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine("      WHERE      ~qa.c_qualiid  " + qualificationSql);
                    sb.AppendLine("      AND        ~uc.c_userid   = " + (_isOracle ? ":" : "@") + "~userid )");
                }
                else if (_findQuery.QualificationTarget == AuthorizedItemType.Policy)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " EXISTS");
                    sb.AppendLine("    ( SELECT 1");
                    sb.AppendLine("      FROM t_policy_obj_ass po");
                    sb.AppendLine("      WHERE po.c_objid = ~o.c_id");
                    sb.AppendLine("      AND po.c_policyid IN");
                    sb.AppendLine("        ( SELECT qla.c_policyid");
                    sb.AppendLine("          FROM t_pol_qlass qla");
                    sb.AppendLine("          INNER JOIN t_member_cache mc ON qla.c_partyid = mc.c_partyid");
                    sb.AppendLine("          WHERE qla.c_qualiid " + qualificationSql);
                    sb.AppendLine("          AND   mc.c_userid = " + (_isOracle ? ":" : "@") + "~userid");
                    sb.AppendLine("        )");
                    sb.AppendLine("    )");
                }
                else if (_findQuery.QualificationTarget == AuthorizedItemType.Folder && _findQuery.Range != FindRange.FolderTree)
                {
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_folderid IN");
                    sb.AppendLine("    ( SELECT     ~qa.c_folderid");
                    sb.AppendLine("      FROM       t_fol_qlass    ~qa");
                    sb.AppendLine("      INNER JOIN t_member_cache ~uc  ON ~qa.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine("      WHERE      ~qa.c_qualiid  " + qualificationSql);
                    sb.AppendLine("      AND        ~uc.c_userid   = " + (_isOracle ? ":" : "@") + "~userid )");
                }
            }

            //
            // Folder range.
            //
            if (_findQuery.Range == FindRange.ChildFolders)
            {
                // ChildFolders keeps objects whose folder is a direct child of ~folderid, using
                // the ~fol join written above. Folder keeps objects directly in ~folderid.
                sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~fol.c_parentid = " + (_isOracle ? ":" : "@") + "~folderid");
            }
            if (_findQuery.Range == FindRange.Folder)
            {
                sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_folderid = " + (_isOracle ? ":" : "@") + "~folderid");
            }
            // Oracle computes the tree inline with CONNECT BY. LEVEL is 1 for the start folder, so
            // LEVEL <= max_level + 1 with max_level = 2 keeps levels 1 to 3: the same depth as the
            // PostgreSQL CTE's levels 0 to 2. A max_level <= 0 means no limit.
            if (_findQuery.Range == FindRange.FolderTree && _isOracle)
            {
                StringBuilder treeFilter = new StringBuilder();
                Boolean firstFilter = true;

                // Folder filters go into a WHERE inside the hierarchical subquery, and firstFilter
                // switches the second one to AND. Oracle applies such a WHERE to the rows after
                // CONNECT BY has walked the hierarchy.
                if (_findQuery.CheckAuthorization && _findQuery.AuthorizationTarget == AuthorizedItemType.Folder)
                {
                    treeFilter.AppendLine("      " + (firstFilter ? "WHERE" : "AND") + " ~fol.c_id IN");
                    treeFilter.AppendLine("          ( SELECT     ~acl.c_folderid");
                    treeFilter.AppendLine("            FROM       t_fol_acl      ~acl");
                    treeFilter.AppendLine("            INNER JOIN t_member_cache ~uc  ON ~acl.c_partyid  = ~uc.c_partyid");
                    treeFilter.AppendLine("            WHERE      ~acl.c_auth   >= :~minauthlevel");
                    treeFilter.AppendLine("            AND        ~uc.c_userid   = :~userid )");
                    firstFilter = false;
                }
                if (_findQuery.CheckQualifications.Count > 0 && _findQuery.QualificationTarget == AuthorizedItemType.Folder)
                {
                    treeFilter.AppendLine("      " + (firstFilter ? "WHERE" : "AND") + " ~fol.c_id IN");
                    treeFilter.AppendLine("          ( SELECT     ~qla.c_folderid");
                    treeFilter.AppendLine("            FROM       t_fol_qlass    ~qla");
                    treeFilter.AppendLine("            INNER JOIN t_member_cache ~uc  ON ~qla.c_partyid  = ~uc.c_partyid");
                    treeFilter.AppendLine("            WHERE      ~qla.c_qualiid " + QueryImplUtils.BuildQualificationComparison(_repository, _findQuery.CheckQualifications.ToArray()));
                    treeFilter.AppendLine("            AND        ~uc.c_userid  = :~userid )");
                    firstFilter = false;
                }

                // The tree subquery is the only condition here that uses Oracle's ':' directly,
                // since this block is written only for Oracle.
                sb.AppendLine(WhereOrAnd("WHERE", "AND") + " ~o.c_folderid IN");
                sb.AppendLine("    ( SELECT             ~fol.c_id");
                sb.AppendLine("      FROM               t_folder ~fol");
                sb.Append(treeFilter.ToString());
                sb.AppendLine("      START WITH         ~fol.c_id       = :~folderid");
                sb.AppendLine("      CONNECT BY         ~fol.c_parentid = PRIOR ~fol.c_id AND ~fol.c_id != 0 AND (:~max_level <= 0 OR LEVEL <= :~max_level + 1) )");
            }

            //
            // Constraints.
            //
            for (Int32 i = 0; i < _findQuery.Constraints.Count; i++)
            {
                // Each constraint resolves its column and value type in the same way as fields.
                // Unless it is only a Symbol, it then adds a condition with the placeholders
                // ~cp_<i>_0 and ~cp_<i>_1.
                FindConstraint constraint = _findQuery.Constraints[i];
                String column = "";
                // Starting value; every accepted case below sets it.
                AttrValueType valueType = AttrValueType.String;

                if (constraint.AddSteps == null || constraint.AddSteps.Count == 0)
                {
                    if (constraint.ItemType == FindItemType.Object)
                    {
                        switch (constraint.FieldType)
                        {
                            case FindFieldType.Id: valueType = AttrValueType.Integer; column = "~o.c_id"; break;
                            case FindFieldType.Name: valueType = AttrValueType.String; column = "~o.c_name"; break;
                            case FindFieldType.Description: valueType = AttrValueType.String; column = "~o.c_descr"; break;
                            case FindFieldType.TypeId: valueType = AttrValueType.Integer; column = "~o.c_objtypeid"; break;
                            case FindFieldType.FolderId: valueType = AttrValueType.Integer; column = "~o.c_folderid"; break;
                            case FindFieldType.CreatedBy: valueType = AttrValueType.String; column = "~pc.c_name"; break;
                            case FindFieldType.CreatedOn: valueType = AttrValueType.DateTime; column = "~o.c_crtd_on"; break;
                            case FindFieldType.ChangedBy: valueType = AttrValueType.String; column = "~pm.c_name"; break;
                            case FindFieldType.ChangedOn: valueType = AttrValueType.DateTime; column = "~o.c_mdfd_on"; break;
                            case FindFieldType.LockedBy: valueType = AttrValueType.String; column = "~pl.c_name"; break;
                            case FindFieldType.LockedOn: valueType = AttrValueType.DateTime; column = "~l.c_timestamp"; break;
                            case FindFieldType.TypeName: valueType = AttrValueType.String; column = "~ot.c_name"; break;
                            case FindFieldType.TypeDisplayName: valueType = AttrValueType.String; column = "~ot.c_dispname"; break;
                            case FindFieldType.FolderName: valueType = AttrValueType.String; column = "~f.c_name"; break;
                            case FindFieldType.FolderParentId: valueType = AttrValueType.Integer; column = "~f.c_parentid"; break;
                            case FindFieldType.FileVersion: valueType = AttrValueType.Integer; column = "~fv.c_version"; break;
                            case FindFieldType.FileName: valueType = AttrValueType.String; column = "~fv.c_filename"; break;
                            case FindFieldType.FileContentId: valueType = AttrValueType.Integer; column = "~fv.c_contentid"; break;
                            case FindFieldType.FileContentVaultId: valueType = AttrValueType.Integer; column = "~fc.c_vaultid"; break;
                            case FindFieldType.FileUuid: valueType = AttrValueType.String; column = "~fc.c_uuid"; break;
                            case FindFieldType.FileContentSize: valueType = AttrValueType.Integer; column = "~fc.c_size"; break;
                            case FindFieldType.FileContentHash: valueType = AttrValueType.String; column = "~fc.c_hash"; break;
                            case FindFieldType.Key: valueType = AttrValueType.String; column = "~k.c_aliasid"; break;
                            case FindFieldType.ObjectQualifiedPartyId:
                                valueType = AttrValueType.String;
                                // The qualification alias must match the join that
                                // AddConstraintJoins requested for the same qualification set.
                                column = "~qoa_" + GetQualificationKey(constraint.Qualifications) + ".c_partyid";
                                break;
                            case FindFieldType.EffectiveObjectQualifiedPartyId:
                                valueType = AttrValueType.String;
                                column = "~qoam_" + GetQualificationKey(constraint.Qualifications) + ".c_userid";
                                break;
                            case FindFieldType.Attribute:
                                IAttrDef attrDef = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                                valueType = attrDef.AttrType.ValueType;
                                if (_repository.IsExtended(attrDef.ObjType))
                                {
                                    column = "~xo_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                }
                                else
                                {
                                    column = "~a_" + attrDef.Id + ".c_value";
                                }
                                break;
                            default:
                                throw ExceptionHelper.CreateDatabaseError4700(null, _findQuery.Name, "Constraint specification mismatch: ItemType=Object, FieldType=" + constraint.FieldType.ToString() + ".");
                        }
                    }
                    else
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Relationship constraints not possible without additional steps.");
                    }
                }
                else
                {
                    // Same path lookup and alias rule as for navigated fields.
                    Int32 pathIndex = -1;
                    JoinPath path = null;
                    for (Int32 k = 0; k < _joinPlan.Paths.Count; k++)
                    {
                        if (Object.ReferenceEquals(constraint, _joinPlan.Paths[k].Constraint))
                        {
                            pathIndex = k;
                            path = _joinPlan.Paths[pathIndex];
                        }
                    }
                    if (path.IsFullyShared)
                    {
                        pathIndex = path.SharedPathIndex;
                        path = _joinPlan.Paths[pathIndex];
                    }
                    String alias = pathIndex.ToString() + "_" + (constraint.AddSteps.Count - 1).ToString();

                    if (constraint.ItemType == FindItemType.Object)
                    {
                        switch (constraint.FieldType)
                        {
                            case FindFieldType.Id:
                                valueType = AttrValueType.Integer;
                                // The reached object's id is read from the relationship row, as
                                // for fields, so AddConstraintStepJoins adds no object join for
                                // Id.
                                column = "~ra_" + alias + ".c_obj" + (constraint.AddSteps[constraint.AddSteps.Count - 1].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                break;
                            case FindFieldType.Name: valueType = AttrValueType.String; column = "~oa_" + alias + ".c_name"; break;
                            case FindFieldType.Description: valueType = AttrValueType.String; column = "~oa_" + alias + ".c_descr"; break;
                            case FindFieldType.TypeId: valueType = AttrValueType.Integer; column = "~oa_" + alias + ".c_objtypeid"; break;
                            case FindFieldType.FolderId: valueType = AttrValueType.Integer; column = "~oa_" + alias + ".c_folderid"; break;
                            case FindFieldType.CreatedBy: valueType = AttrValueType.String; column = "~opca_" + alias + ".c_name"; break;
                            case FindFieldType.CreatedOn: valueType = AttrValueType.DateTime; column = "~oa_" + alias + ".c_crtd_on"; break;
                            case FindFieldType.ChangedBy: valueType = AttrValueType.String; column = "~opma_" + alias + ".c_name"; break;
                            case FindFieldType.ChangedOn: valueType = AttrValueType.DateTime; column = "~oa_" + alias + ".c_mdfd_on"; break;
                            case FindFieldType.LockedBy: valueType = AttrValueType.String; column = "~pla_" + alias + ".c_name"; break;
                            case FindFieldType.LockedOn: valueType = AttrValueType.DateTime; column = "~la_" + alias + ".c_timestamp"; break;
                            case FindFieldType.TypeName: valueType = AttrValueType.String; column = "~ota_" + alias + ".c_name"; break;
                            case FindFieldType.TypeDisplayName: valueType = AttrValueType.String; column = "~ota_" + alias + ".c_dispname"; break;
                            case FindFieldType.FolderName: valueType = AttrValueType.String; column = "~fa_" + alias + ".c_name"; break;
                            case FindFieldType.FolderParentId: valueType = AttrValueType.Integer; column = "~fa_" + alias + ".c_parentid"; break;
                            case FindFieldType.FileVersion: valueType = AttrValueType.Integer; column = "~fva_" + alias + ".c_version"; break;
                            case FindFieldType.FileName: valueType = AttrValueType.String; column = "~fva_" + alias + ".c_filename"; break;
                            case FindFieldType.FileContentId: valueType = AttrValueType.Integer; column = "~fva_" + alias + ".c_contentid"; break;
                            case FindFieldType.FileContentVaultId: valueType = AttrValueType.Integer; column = "~fca_" + alias + ".c_vaultid"; break;
                            case FindFieldType.FileUuid: valueType = AttrValueType.String; column = "~fca_" + alias + ".c_uuid"; break;
                            case FindFieldType.FileContentSize: valueType = AttrValueType.Integer; column = "~fca_" + alias + ".c_size"; break;
                            case FindFieldType.FileContentHash: valueType = AttrValueType.String; column = "~fca_" + alias + ".c_hash"; break;
                            case FindFieldType.Key: valueType = AttrValueType.String; column = "~ka_" + alias + ".c_aliasid"; break;
                            case FindFieldType.ObjectQualifiedPartyId:
                                valueType = AttrValueType.String;
                                column = "~qoaa_" + alias + "_" + GetQualificationKey(constraint.Qualifications) + ".c_partyid";
                                break;
                            case FindFieldType.EffectiveObjectQualifiedPartyId:
                                valueType = AttrValueType.String;
                                column = "~qoama_" + alias + "_" + GetQualificationKey(constraint.Qualifications) + ".c_userid";
                                break;
                            case FindFieldType.Attribute:
                                IAttrDef attrDef = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                                valueType = attrDef.AttrType.ValueType;
                                if (_repository.IsExtended(attrDef.ObjType))
                                {
                                    column = "~xoa_" + alias + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                }
                                else
                                {
                                    column = "~aa_" + alias + "_" + attrDef.Id + ".c_value";
                                }
                                break;
                            default:
                                throw ExceptionHelper.CreateDatabaseError4700(null, _findQuery.Name, "Constraint specification mismatch: ItemType=Object, FieldType=" + constraint.FieldType.ToString() + ".");
                        }
                    }
                    else
                    {
                        switch (constraint.FieldType)
                        {
                            case FindFieldType.Id: valueType = AttrValueType.Integer; column = "~ra_" + alias + ".c_id"; break;
                            case FindFieldType.Description: valueType = AttrValueType.String; column = "~ra_" + alias + ".c_descr"; break;
                            case FindFieldType.TypeId: valueType = AttrValueType.Integer; column = "~ra_" + alias + ".c_reltypeid"; break;
                            case FindFieldType.CreatedBy: valueType = AttrValueType.String; column = "~rpca_" + alias + ".c_name"; break;
                            case FindFieldType.CreatedOn: valueType = AttrValueType.DateTime; column = "~ra_" + alias + ".c_crtd_on"; break;
                            case FindFieldType.ChangedBy: valueType = AttrValueType.String; column = "~rpma_" + alias + ".c_name"; break;
                            case FindFieldType.ChangedOn: valueType = AttrValueType.DateTime; column = "~ra_" + alias + ".c_mdfd_on"; break;
                            case FindFieldType.PositionFrom: valueType = AttrValueType.Integer; column = "~ra_" + alias + ".c_posfrom"; break;
                            case FindFieldType.PositionTo: valueType = AttrValueType.Integer; column = "~ra_" + alias + ".c_posto"; break;
                            case FindFieldType.TypeName: valueType = AttrValueType.String; column = "~rta_" + alias + ".c_name"; break;
                            case FindFieldType.TypeDisplayName: valueType = AttrValueType.String; column = "~rta_" + alias + ".c_dispname"; break;
                            case FindFieldType.Attribute:
                                IRelAttrDef relAttrDef = _repository.GetRelTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                                valueType = relAttrDef.AttrType.ValueType;
                                if (_repository.IsExtended(relAttrDef.RelType))
                                {
                                    column = "~ra_" + alias + ".c_a_" + relAttrDef.Id;
                                }
                                else
                                {
                                    column = "~ba_" + alias + "_" + relAttrDef.Id + ".c_value";
                                }
                                break;
                            default:
                                throw ExceptionHelper.CreateDatabaseError4700(null, _findQuery.Name, "Constraint specification mismatch: ItemType=Relationship, FieldType=" + constraint.FieldType.ToString() + ".");
                        }

                        // For an extended relationship type, Id constraints are rejected, and
                        // TypeId compares the literal type id instead of c_reltypeid.
                        IRelType relType = _repository.GetRelTypeByName(constraint.AddSteps[constraint.AddSteps.Count - 1].RelTypeName);
                        if (_repository.IsExtended(relType))
                        {
                            if (constraint.FieldType == FindFieldType.Id)
                            {
                                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Relationship constraints containing field type [Id] not possible with extended relationship type.");
                            }
                            else if (constraint.FieldType == FindFieldType.TypeId)
                            {
                                column = relType.Id;
                            }
                        }
                    }
                }

                // Symbol constraints only contribute joins and a symbol and write no condition.
                // Placeholders carry the constraint index: constraint 3 with Between uses ~cp_3_0
                // and ~cp_3_1.
                if (constraint.ConstraintType != FindConstraintType.Symbol)
                {
                    String condition = BuildConstraintSql(constraint, column, constraint.ConstraintType, valueType, "~cp_" + i.ToString() + "_0", "~cp_" + i.ToString() + "_1");
                    sb.AppendLine(WhereOrAnd("WHERE", "AND") + " " + condition);
                }
                if (!String.IsNullOrEmpty(constraint.Name))
                {
                    // Named constraints become symbols for SqlConstraints and point at their
                    // column.
                    AddToSymbolTable(constraint.Name, column);
                }
            }

            //
            // Sql constraints.
            //
            for (Int32 i = 0; i < _findQuery.SqlConstraints.Count; i++)
            {
                // Each {name} is replaced with the text stored for it, and names not in the table
                // stay as written. The expression is wrapped in parentheses, so an OR inside it
                // stays within its own condition in the AND chain.
                String sqlConstraint = _findQuery.SqlConstraints[i].SqlExpression;

                foreach (String symbol in _symbols.Keys)
                {
                    sqlConstraint = sqlConstraint.Replace("{" + symbol + "}", _symbols[symbol]);
                }

                sb.AppendLine(WhereOrAnd("WHERE", "AND") + " (" + sqlConstraint + ")");
            }

            //
            // Group by.
            //
            List<Int32> groupIndexes = new List<Int32>();
            // Fields with GroupPriority >= 0 form the GROUP BY, ordered by priority, with their
            // column expressions repeated. ValidateInput rejects grouping together with paging or
            // count.
            for (Int32 i = 0; i < _findQuery.Fields.Count; i++)
            {
                if (_findQuery.Fields[i].GroupPriority >= 0)
                {
                    groupIndexes.Add(i);
                }
            }
            if (groupIndexes.Count > 0)
            {
                // List.Sort is not stable, so fields with equal priority keep no fixed order among
                // themselves.
                groupIndexes.Sort(CompareGroupPriority);
                String groupBy = "";
                for (Int32 i = 0; i < groupIndexes.Count; i++)
                {
                    groupBy = groupBy + (i > 0 ? ", " : "") + fieldColumns[groupIndexes[i]];
                }
                sb.AppendLine("GROUP BY " + groupBy);
            }

            //
            // Order by.
            //
            if (!_findQuery.IsCount)
            {
                List<Int32> sortIndexes = new List<Int32>();
                for (Int32 i = 0; i < _findQuery.Fields.Count; i++)
                {
                    if (_findQuery.Fields[i].SortPriority >= 0)
                    {
                        sortIndexes.Add(i);
                    }
                }
                if (sortIndexes.Count > 0)
                {
                    // Lower SortPriority sorts first; equal priorities again have no fixed order.
                    sortIndexes.Sort(CompareSortPriority);
                    String orderBy = "";
                    for (Int32 i = 0; i < sortIndexes.Count; i++)
                    {
                        FindField sortField = _findQuery.Fields[sortIndexes[i]];
                        // Sorting refers to the select alias ~fd_<index> (~fd_<index>_0 for an Object field). The text for the
                        // direction depends on the database family.
                        orderBy = orderBy + (i > 0 ? ", " : "") + "~fd_" + sortIndexes[i].ToString() +
                            (sortField.FieldType == FindFieldType.Object ? "_0" : "") + " " +
                            QueryImplUtils.GetSqlSortOrder(_repository.Database.DatabaseFamily, _findQuery.Name, sortField.SortOrder);
                    }
                    sb.AppendLine("ORDER BY " + orderBy);
                }
            }

            //
            // Paging and row limitation.
            //
            if (!_findQuery.IsCount && _findQuery.IsPaged)
            {
                // pg_offset and pg_rows are written without '~', so their names are not changed by
                // the prepend. ValidateInput ensures that an ORDER BY exists whenever paging is
                // on.
                sb.AppendLine("OFFSET " + (_isOracle ? ":" : "@") + "pg_offset ROWS FETCH NEXT " + (_isOracle ? ":" : "@") + "pg_rows ROWS ONLY");
            }
            if (!_findQuery.IsCount && !_findQuery.IsPaged)
            {
                // Oracle and PostgreSQL limit unpaged rows through the ${fetch_first_rows_only}
                // marker at the end. SQL Server already got ${sql_top} in the SELECT line.
                if (_isOracle || _isPostgreSql)
                {
                    sb.AppendLine("${fetch_first_rows_only}");
                }
            }
            if (_findQuery.IsCount)
            {
                // Closes the count wrapper after paging and limits have been skipped.
                sb.AppendLine(") to_be_counted");
            }
            if (_findQuery.Range == FindRange.FolderTree && _isMsSql)
            {
                // The SQL Server epilog template comes after everything else, including the count
                // wrapper.
                sb.AppendLine(GetSqlTemplate("FindQuery_FolderTreeEpilog_Sql"));
            }

            //
            // Parameter definitions.
            //
            for (Int32 i = 0; i < _findQuery.Constraints.Count; i++)
            {
                // Caller names in Parameter0Name and Parameter1Name map to cp_<i>_0 and cp_<i>_1
                // with this query's prepend. Example with prepend 'x': constraint 1 with
                // Parameter0Name 'minDate' maps to 'xcp_1_0', which matches '@xcp_1_0' in the SQL
                // once '~' is replaced.
                FindConstraint constraint = _findQuery.Constraints[i];
                AttrValueType valueType = AttrValueType.String;

                // The value type here is derived from FieldType: positions, file version and
                // content size give Integer; the three date fields give DateTime; attributes take
                // their definition's type; every other field type gives String.
                switch (constraint.FieldType)
                {
                    case FindFieldType.PositionFrom:
                    case FindFieldType.PositionTo:
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileContentSize:
                        valueType = AttrValueType.Integer;
                        break;
                    case FindFieldType.CreatedOn:
                    case FindFieldType.ChangedOn:
                    case FindFieldType.LockedOn:
                        valueType = AttrValueType.DateTime;
                        break;
                    case FindFieldType.Attribute:
                        if (constraint.ItemType == FindItemType.Object)
                        {
                            valueType = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).AttrType.ValueType;
                        }
                        else
                        {
                            valueType = _repository.GetRelTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).AttrType.ValueType;
                        }
                        break;
                }

                String parameter0Name = constraint.Parameter0Name;
                String parameter1Name = constraint.Parameter1Name;
                if (!String.IsNullOrEmpty(parameter0Name))
                {
                    _parameterMap.Parameters[parameter0Name] = new QueryParameterMap.Entry(_paramPrepend + "cp_" + i.ToString() + "_0", valueType);
                }
                if (!String.IsNullOrEmpty(parameter1Name))
                {
                    _parameterMap.Parameters[parameter1Name] = new QueryParameterMap.Entry(_paramPrepend + "cp_" + i.ToString() + "_1", valueType);
                }
            }
            // SQL parameters map to sp_<i> with the value type declared on the parameter itself.
            for (Int32 i = 0; i < _findQuery.SqlParameters.Count; i++)
            {
                _parameterMap.Parameters[_findQuery.SqlParameters[i].Name] = new QueryParameterMap.Entry(_paramPrepend + "sp_" + i.ToString(), _findQuery.SqlParameters[i].ValueType);
            }

            //
            // Value types of constraints and fields.
            //
            for (Int32 i = 0; i < _findQuery.Constraints.Count; i++)
            {
                // Same derivation as for the parameter map; the results line up with Constraints
                // by index.
                FindConstraint constraint = _findQuery.Constraints[i];
                AttrValueType valueType = AttrValueType.String;

                switch (constraint.FieldType)
                {
                    case FindFieldType.PositionFrom:
                    case FindFieldType.PositionTo:
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileContentSize:
                        valueType = AttrValueType.Integer;
                        break;
                    case FindFieldType.CreatedOn:
                    case FindFieldType.ChangedOn:
                    case FindFieldType.LockedOn:
                        valueType = AttrValueType.DateTime;
                        break;
                    case FindFieldType.Attribute:
                        if (constraint.ItemType == FindItemType.Object)
                        {
                            valueType = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).AttrType.ValueType;
                        }
                        else
                        {
                            valueType = _repository.GetRelTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).AttrType.ValueType;
                        }
                        break;
                }

                _constraintValueTypes.Add(valueType);
            }
            for (Int32 i = 0; i < _findQuery.Fields.Count; i++)
            {
                FindField field = _findQuery.Fields[i];
                AttrValueType valueType = AttrValueType.String;

                // For fields, FileVersion and FileContentSize give Integer, the three date fields
                // DateTime, attributes their definition's type, and every other field type String.
                switch (field.FieldType)
                {
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileContentSize:
                        valueType = AttrValueType.Integer;
                        break;
                    case FindFieldType.CreatedOn:
                    case FindFieldType.ChangedOn:
                    case FindFieldType.LockedOn:
                        valueType = AttrValueType.DateTime;
                        break;
                    case FindFieldType.Attribute:
                        if (field.ItemType == FindItemType.Object)
                        {
                            valueType = _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType.ValueType;
                        }
                        else
                        {
                            valueType = _repository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).AttrType.ValueType;
                        }
                        break;
                }

                _fieldValueTypes.Add(valueType);
            }

            String resultAsString = sb.ToString();

            // Only the outermost SQL Server query prepends the array-parameter prolog. Subqueries
            // have added their InSet entries to the shared list, so the prolog covers them as
            // well.
            if (!_isSubquery && _isMsSql)
            {
                resultAsString = QueryImplUtils.BuildArrayParamPrologSql(_storedProcParams) + resultAsString;
            }

            // '~' marks every alias and placeholder of this query; replacing it gives them this
            // query's prepend. Subquery text embedded earlier already had its own replacement
            // done, and symbols were stored with it applied.
            resultAsString = resultAsString.Replace("~", _paramPrepend);

            // A subquery inside IN must carry no row limits or hints, so its markers are removed.
            // A top-level query keeps them in the returned text.
            if (_isSubquery)
            {
                resultAsString = resultAsString.Replace("${sql_top}", "");
                resultAsString = resultAsString.Replace("${fetch_first_rows_only}", "");
                resultAsString = resultAsString.Replace("${oracle_first_rows_hint}", "");
            }

            // For Oracle, the statement and the collected array parameters go to
            // BuildOracleArrayParamBlock, whose result becomes the returned text.
            if (!_isSubquery && _isOracle && _storedProcParams.Count > 0)
            {
                resultAsString = QueryImplUtils.BuildOracleArrayParamBlock(resultAsString, _storedProcParams);
            }

            // AppendLine writes Environment.NewLine, which is "\r\n" on Windows. Removing '\r'
            // leaves '\n' line ends on every platform.
            resultAsString = resultAsString.Replace("\r", "");

            FindQueryImpl.logger.Debug("Compiled Find Query: [" + _findQuery.Name + "]; SQL:\n\n" + resultAsString);

            return resultAsString;
        }

        #endregion

        #region Add to symbol table

        /// <summary>
        /// Stores a symbol with this query's prepend already applied, because an enclosing query
        /// may paste the value into its own text, and that text's final replacement uses a
        /// different prepend. A name already in the shared table throws. ValidateInput covers one
        /// query, while this check also catches clashes with subqueries and the parent query.
        /// </summary>
        private void AddToSymbolTable(String symbolName, String symbolValue)
        {
            if (_symbols.ContainsKey(symbolName))
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Duplicate symbol [" + symbolName + "].");
            }

            _symbols[symbolName] = symbolValue.Replace("~", _paramPrepend);
        }

        #endregion

        #region Validate Sql generator input

        /// <summary>
        /// Rejects inputs that the generator cannot turn into valid SQL. Each check throws through
        /// ExceptionHelper.ThrowDatabaseError4700, and later checks can rely on the earlier ones having passed.
        /// </summary>
        private void ValidateInput()
        {
            //
            // At least one field.
            //
            if (_findQuery.Fields.Count == 0)
            {
                // SELECT needs at least one column, and a subquery delivers Fields[0].
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: At least one field is required.");
            }

            //
            // It is not allowed to make security related query with range 'Folder'.
            //
            if (_findQuery.Range == FindRange.Folder && _findQuery.CheckAuthorization && _findQuery.AuthorizationTarget == AuthorizedItemType.Folder)
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindRange = Folder and AuthorizationTarget = Folder is conflicting.");
            }
            if (_findQuery.Range == FindRange.Folder && _findQuery.CheckQualifications.Count > 0 && _findQuery.QualificationTarget == AuthorizedItemType.Folder)
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindRange = Folder and QualificationTarget = Folder is conflicting.");
            }

            //
            // Paging is just possible if there is at least one field with sort information.
            //
            if (_findQuery.IsPaged)
            {
                // OFFSET/FETCH follows ORDER BY, and ORDER BY is written only when some field has
                // SortPriority >= 0.
                if (!_findQuery.Fields.Exists(field => field.SortPriority >= 0))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: For paging support at least one field with SortPriority >= 0 is required.");
                }
            }

            //
            // Used by paging and count:
            // Grouping and agregation is not allowed.
            //
            if (_findQuery.IsPaged || _findQuery.IsCount)
            {
                foreach (FindField field in _findQuery.Fields)
                {
                    if (field.Aggregation != Aggregation.None || field.GroupPriority >= 0)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Field [" + field.Name + "]: Cannot use paging or IsCount together with grouping and aggregation.");
                    }
                }
            }

            //
            // Check authorization target.
            //
            if (_findQuery.AuthorizationTarget != AuthorizedItemType.Folder &&
                _findQuery.AuthorizationTarget != AuthorizedItemType.Object &&
                _findQuery.AuthorizationTarget != AuthorizedItemType.Policy)
            {
                // This check runs even when CheckAuthorization is false, so AuthorizationTarget
                // must always hold Folder, Object or Policy.
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Authorization target " + _findQuery.AuthorizationTarget.ToString() + " is not allowed. Only Folder, Object and Policy target is alowed.");
            }

            //
            // The symbols used in conditions must be unique.
            //
            var fieldNames = new UniqueSet<String>();
            // One set covers field, constraint and SQL parameter names, because all of them go
            // into the symbol table. For example, a field and a constraint both named 'n' are
            // rejected.
            foreach (FindField field in _findQuery.Fields)
            {
                if (String.IsNullOrEmpty(field.Name))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Field without name is not allowed.");
                }
                if (fieldNames.Contains(field.Name))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Field name [" + field.Name + "] is a duplicate symbol.");
                }
                fieldNames.Add(field.Name);
            }

            //
            // .. constraint symbols ..
            //
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                // Unnamed constraints are allowed, except Symbol constraints, which exist only to
                // provide a name.
                if (String.IsNullOrEmpty(constraint.Name))
                {
                    if (constraint.ConstraintType == FindConstraintType.Symbol)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint with ConstrainType = Symbol and without name is not allowed.");
                    }
                }
                else
                {
                    if (fieldNames.Contains(constraint.Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint name [" + constraint.Name + "] is a duplicate symbol.");
                    }
                    fieldNames.Add(constraint.Name);
                }
            }

            //
            // .. sql parameters ..
            //
            foreach (FindSqlParameter sqlParameter in _findQuery.SqlParameters)
            {
                if (String.IsNullOrEmpty(sqlParameter.Name))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: SqlParameter without name is not allowed.");
                }
                else
                {
                    if (fieldNames.Contains(sqlParameter.Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: SqlParameter name [" + sqlParameter.Name + "] is a duplicate symbol.");
                    }
                    fieldNames.Add(sqlParameter.Name);
                }
            }

            // ----------------------------------------------------------------
            // The names of the parameters must be unique.
            // ----------------------------------------------------------------
            var paramNames = new UniqueSet<String>();
            // Parameter names form their own namespace. Every constraint except Symbol, In and
            // IsExcludedFromSet needs a unique Parameter0Name, Between also needs a
            // Parameter1Name, and SQL parameter names must not clash with either. A field or
            // constraint may share its name with a parameter.
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.ConstraintType != FindConstraintType.Symbol &&
                    constraint.ConstraintType != FindConstraintType.In &&
                    constraint.ConstraintType != FindConstraintType.IsExcludedFromSet)
                {
                    if (String.IsNullOrEmpty(constraint.Parameter0Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint without Parameter0Name property is not allowed.");
                    }
                    if (paramNames.Contains(constraint.Parameter0Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Parameter0Name name [" + constraint.Parameter0Name + "] is a duplicate parameter.");
                    }
                    paramNames.Add(constraint.Parameter0Name);
                }
                if (constraint.ConstraintType == FindConstraintType.Between)
                {
                    if (String.IsNullOrEmpty(constraint.Parameter1Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint without Parameter1Name property is not allowed.");
                    }
                    if (paramNames.Contains(constraint.Parameter1Name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Parameter1Name name [" + constraint.Parameter1Name + "] is a duplicate parameter.");
                    }
                    paramNames.Add(constraint.Parameter1Name);
                }
            }
            foreach (FindSqlParameter sqlParameter in _findQuery.SqlParameters)
            {
                if (paramNames.Contains(sqlParameter.Name))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: SqlParameter name [" + sqlParameter.Name + "] is a duplicate parameter.");
                }
                paramNames.Add(sqlParameter.Name);
            }

            // ----------------------------------------------------------------
            // Only narrow attributes can be used in fields and constraints.
            // ----------------------------------------------------------------
            foreach (FindField field in _findQuery.Fields)
            {
                if (field.FieldType == FindFieldType.Attribute && field.ItemType == FindItemType.Object &&
                    _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).StorageType
                    != AttrStorageType.Standard)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Field [" + field.Name + "] refers to a bulk or table attribute.");
                }
                if (field.FieldType == FindFieldType.Attribute && field.ItemType == FindItemType.Relationship &&
                    _repository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName).StorageType
                    != AttrStorageType.Standard)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Field [" + field.Name + "] refers to a bulk or table attribute.");
                }
            }
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.FieldType == FindFieldType.Attribute && constraint.ItemType == FindItemType.Object &&
                    _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).StorageType
                    != AttrStorageType.Standard)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint refers to a bulk or table attribute.");
                }
                if (constraint.FieldType == FindFieldType.Attribute && constraint.ItemType == FindItemType.Relationship &&
                    _repository.GetRelTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName).StorageType
                    != AttrStorageType.Standard)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint refers to a bulk or table attribute.");
                }
            }

            // ----------------------------------------------------------------
            // Subqueryies must not be empty
            // ----------------------------------------------------------------
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                // MatchFirstSubqueryField allows a wider subquery, of which only the first column
                // is used; otherwise exactly one field is required. Example: a subquery with 3
                // fields throws without the flag and passes with it.
                if (constraint.ConstraintType == FindConstraintType.In ||
                    constraint.ConstraintType == FindConstraintType.IsExcludedFromSet)
                {
                    if (constraint.Subquery == null)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Constraint of type [" + constraint.ConstraintType.ToString() + "] requires subquery specification.");
                    }
                    if (String.IsNullOrEmpty(QueryImplUtils.GetName(constraint.Subquery)))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Subquery must have non-empty name.");
                    }
                    Int32 subqueryFieldCount = QueryImplUtils.GetNumberOfFields(constraint.Subquery);
                    if (subqueryFieldCount < 1 || (!constraint.MatchFirstSubqueryField && subqueryFieldCount > 1))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Subquery [Name=" + QueryImplUtils.GetName(constraint.Subquery) + "] must produce " +
                            (constraint.MatchFirstSubqueryField ? "at least" : "exactly") + " one field.");
                    }
                }
            }

            // ----------------------------------------------------------------
            // Limitations for subquery
            // ----------------------------------------------------------------
            //   Paging and FolderTree is not allowed for subqueries
            // ----------------------------------------------------------------
            if (_isSubquery)
            {
                // FolderTree adds a prolog in front of the SELECT on SQL Server and PostgreSQL,
                // and paging adds OFFSET/FETCH. Neither is produced for a subquery.
                if (_findQuery.IsPaged)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: Paging is not allowed in subquery [" + _findQuery.Name + "].");
                }
                if (_findQuery.Range == FindRange.FolderTree)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindRange.FolderTree is not allowed in subquery [" + _findQuery.Name + "].");
                }
            }

            // ----------------------------------------------------------------
            // The type check constraint is only valid for the object type id.
            // ----------------------------------------------------------------
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                // TypeOf compares against t_objtype_cache, which BuildConstraintSql queries by
                // object type id only.
                if (constraint.ConstraintType == FindConstraintType.TypeOf)
                {
                    if (constraint.FieldType != FindFieldType.TypeId || constraint.ItemType != FindItemType.Object)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindConstraintType.TypeOf is only valid for FindItemType.Object and FindFieldType.TypeId.");
                    }
                }
            }

            // Object expands to 11 columns and has no single column for a condition.
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.FieldType == FindFieldType.Object)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindFieldType.Object is not valid for constraints.");
                }
            }
            foreach (FindField field in _findQuery.Fields)
            {
                if (field.ItemType == FindItemType.Relationship && field.FieldType == FindFieldType.Object)
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: FindFieldType.Object is not valid for fields with FieldType = FindItemType.Relationship.");
                }
            }

            // ----------------------------------------------------------------
            // Object qualification constraints and fields need qualifications
            // and are only valid for objects.
            // ----------------------------------------------------------------
            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.FieldType == FindFieldType.ObjectQualifiedPartyId ||
                    constraint.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                {
                    // The qualification set names the t_obj_qlass join; without one, no such join
                    // can be built.
                    if (constraint.Qualifications == null || constraint.Qualifications.Length == 0)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: ObjectQualifiedPartyId/EffectiveObjectQualifiedPartyId is not valid without non-empty Qualifications property.");
                    }
                    if (constraint.ItemType == FindItemType.Relationship)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: ObjectQualifiedPartyId/EffectiveObjectQualifiedPartyId is not valid for constraints with FieldType = FindItemType.Relationship.");
                    }
                }
            }
            foreach (FindField field in _findQuery.Fields)
            {
                if (field.FieldType == FindFieldType.ObjectQualifiedPartyId ||
                    field.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                {
                    if (field.Qualifications == null || field.Qualifications.Length == 0)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: ObjectQualifiedPartyId/EffectiveObjectQualifiedPartyId is not valid without non-empty Qualifications property.");
                    }
                    if (field.ItemType == FindItemType.Relationship)
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "FindQuery: ObjectQualifiedPartyId/EffectiveObjectQualifiedPartyId is not valid for fields with FieldType = FindItemType.Relationship.");
                    }
                }
            }
        }

        #endregion

        #region Join collection

        /// <summary>
        /// Sets inner join flags on one step of a navigated constraint. Every object field type
        /// except Id needs the reached object (~oa_) inner joined, plus the table holding the
        /// value. Id is read from the relationship row instead. Flags accumulate across
        /// constraints, and the lists are kept free of duplicates so that each join is written
        /// once.
        /// </summary>
        internal void AddConstraintStepJoins(FindConstraint constraint, JoinPath path, Int32 stepIndex)
        {
            JoinStep step = path.Steps[stepIndex];

            if (constraint.ItemType == FindItemType.Object)
            {
                switch (constraint.FieldType)
                {
                    case FindFieldType.Name:
                    case FindFieldType.Description:
                    case FindFieldType.CreatedOn:
                    case FindFieldType.ChangedOn:
                    case FindFieldType.FolderId:
                    case FindFieldType.TypeId:
                        step.InnerObject = true;
                        break;
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        step.InnerObject = true;
                        step.InnerObjType = true;
                        break;
                    case FindFieldType.FolderName:
                    case FindFieldType.FolderParentId:
                        step.InnerObject = true;
                        step.InnerFolder = true;
                        break;
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileName:
                    case FindFieldType.FileContentId:
                        step.InnerObject = true;
                        step.InnerFile = true;
                        break;
                    case FindFieldType.FileContentVaultId:
                    case FindFieldType.FileUuid:
                    case FindFieldType.FileContentSize:
                    case FindFieldType.FileContentHash:
                        step.InnerObject = true;
                        step.InnerFile = true;
                        step.InnerFileContent = true;
                        break;
                    case FindFieldType.Key:
                        step.InnerObject = true;
                        step.InnerAlias = true;
                        break;
                    case FindFieldType.ObjectQualifiedPartyId:
                    case FindFieldType.EffectiveObjectQualifiedPartyId:
                        step.InnerObject = true;
                        // A qualification set already joined at this step is reused. An
                        // effective-party constraint on it additionally switches on the member
                        // cache join.
                        QualificationJoin qualification = QueryImplUtils.FindIndex(step.InnerQualifications, constraint.Qualifications);
                        if (qualification == null)
                        {
                            step.InnerQualifications.Add(QueryImplUtils.GetIndexInfo(_repository, constraint.FieldType, constraint.Qualifications, false));
                        }
                        else if (constraint.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                        {
                            qualification.WithMemberCache = true;
                        }
                        break;
                    case FindFieldType.LockedOn:
                        step.InnerObject = true;
                        step.InnerLock = true;
                        break;
                    case FindFieldType.CreatedBy:
                        step.InnerObject = true;
                        step.InnerObjCreator = true;
                        break;
                    case FindFieldType.ChangedBy:
                        step.InnerObject = true;
                        step.InnerObjModifier = true;
                        break;
                    case FindFieldType.LockedBy:
                        step.InnerObject = true;
                        step.InnerLock = true;
                        step.InnerLocker = true;
                        break;
                    case FindFieldType.Attribute:
                        step.InnerObject = true;
                        IAttrDef attrDef = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                        // Extended types collect the type id, giving one table per type. Others
                        // collect the attribute definition id, giving one value join each.
                        if (_repository.IsExtended(attrDef.ObjType))
                        {
                            if (!step.InnerExtendedTypes.Contains(attrDef.ObjType.Id))
                            {
                                step.InnerExtendedTypes.Add(attrDef.ObjType.Id);
                            }
                        }
                        else if (!step.InnerObjAttrDefs.Contains(attrDef.Id))
                        {
                            step.InnerObjAttrDefs.Add(attrDef.Id);
                        }
                        break;
                }
            }
            else
            {
                // Relationship constraints need only the relationship row, which the step joins
                // anyway, plus the type, party or value join for the value being compared.
                switch (constraint.FieldType)
                {
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        step.InnerRelType = true;
                        break;
                    case FindFieldType.CreatedBy:
                        step.InnerRelCreator = true;
                        break;
                    case FindFieldType.ChangedBy:
                        step.InnerRelModifier = true;
                        break;
                    case FindFieldType.Attribute:
                        IRelAttrDef relAttrDef = _repository.GetRelTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                        if (!_repository.IsExtended(relAttrDef.RelType) && !step.InnerRelAttrDefs.Contains(relAttrDef.Id))
                        {
                            step.InnerRelAttrDefs.Add(relAttrDef.Id);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sets outer join flags for a navigated field, but only where the same step has no inner
        /// join of that table. This relies on all constraint flags of the step being set first,
        /// which the path order in GenerateSql ensures. An existing inner join then serves the
        /// field as well.
        /// </summary>
        internal void AddFieldStepJoins(FindField field, JoinPath path, Int32 stepIndex)
        {
            JoinStep step = path.Steps[stepIndex];

            if (field.ItemType == FindItemType.Object)
            {
                // Every object field except Id needs the reached object row; this check also
                // covers Object fields.
                if (field.FieldType != FindFieldType.Id && !step.InnerObject)
                {
                    step.OuterObject = true;
                }

                switch (field.FieldType)
                {
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        if (!step.InnerObjType)
                        {
                            step.OuterObjType = true;
                        }
                        break;
                    case FindFieldType.FolderName:
                    case FindFieldType.FolderParentId:
                        if (!step.InnerFolder)
                        {
                            step.OuterFolder = true;
                        }
                        break;
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileName:
                    case FindFieldType.FileContentId:
                        if (!step.InnerFile)
                        {
                            step.OuterFile = true;
                        }
                        break;
                    case FindFieldType.FileContentVaultId:
                    case FindFieldType.FileUuid:
                    case FindFieldType.FileContentSize:
                    case FindFieldType.FileContentHash:
                        if (!step.InnerFile)
                        {
                            step.OuterFile = true;
                        }
                        if (!step.InnerFileContent)
                        {
                            step.OuterFileContent = true;
                        }
                        break;
                    case FindFieldType.Key:
                        if (!step.InnerAlias)
                        {
                            step.OuterAlias = true;
                        }
                        break;
                    case FindFieldType.ObjectQualifiedPartyId:
                    case FindFieldType.EffectiveObjectQualifiedPartyId:
                        // Three cases. If no inner join exists for the set, an outer qlass join is
                        // added, or found if already added. If an inner join without member cache
                        // exists and the field is an effective party, an outer entry with
                        // QlassJoinedInner = true adds only the member cache join. If the inner
                        // join already suffices, nothing is added.
                        QualificationJoin innerQualification = QueryImplUtils.FindIndex(step.InnerQualifications, field.Qualifications);
                        QualificationJoin outerQualification = QueryImplUtils.FindIndex(step.OuterQualifications, field.Qualifications);
                        if (innerQualification == null || (!innerQualification.WithMemberCache && field.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId))
                        {
                            Boolean qlassJoinedInner = innerQualification != null;
                            if (outerQualification == null)
                            {
                                step.OuterQualifications.Add(QueryImplUtils.GetIndexInfo(_repository, field.FieldType, field.Qualifications, qlassJoinedInner));
                            }
                            else if (field.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                            {
                                outerQualification.WithMemberCache = true;
                                outerQualification.QlassJoinedInner = qlassJoinedInner;
                            }
                        }
                        break;
                    case FindFieldType.LockedOn:
                        if (!step.InnerLock)
                        {
                            step.OuterLock = true;
                        }
                        break;
                    case FindFieldType.CreatedBy:
                        if (!step.InnerObjCreator)
                        {
                            step.OuterObjCreator = true;
                        }
                        break;
                    case FindFieldType.ChangedBy:
                        if (!step.InnerObjModifier)
                        {
                            step.OuterObjModifier = true;
                        }
                        break;
                    case FindFieldType.LockedBy:
                        if (!step.InnerLock)
                        {
                            step.OuterLock = true;
                        }
                        if (!step.InnerLocker)
                        {
                            step.OuterLocker = true;
                        }
                        break;
                    case FindFieldType.Attribute:
                        IAttrDef attrDef = _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                        if (_repository.IsExtended(attrDef.ObjType))
                        {
                            if (!step.InnerExtendedTypes.Contains(attrDef.ObjType.Id) && !step.OuterExtendedTypes.Contains(attrDef.ObjType.Id))
                            {
                                step.OuterExtendedTypes.Add(attrDef.ObjType.Id);
                            }
                        }
                        else if (!step.InnerObjAttrDefs.Contains(attrDef.Id) && !step.OuterObjAttrDefs.Contains(attrDef.Id))
                        {
                            step.OuterObjAttrDefs.Add(attrDef.Id);
                        }
                        break;
                    // An Object field reads creator, modifier, lock and locker columns, so all
                    // four are outer joined unless inner joins exist.
                    case FindFieldType.Object:
                        if (!step.InnerObjCreator)
                        {
                            step.OuterObjCreator = true;
                        }
                        if (!step.InnerObjModifier)
                        {
                            step.OuterObjModifier = true;
                        }
                        if (!step.InnerLock)
                        {
                            step.OuterLock = true;
                        }
                        if (!step.InnerLocker)
                        {
                            step.OuterLocker = true;
                        }
                        break;
                }
            }
            else
            {
                switch (field.FieldType)
                {
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        if (!step.InnerRelType)
                        {
                            step.OuterRelType = true;
                        }
                        break;
                    case FindFieldType.CreatedBy:
                        if (!step.InnerRelCreator)
                        {
                            step.OuterRelCreator = true;
                        }
                        break;
                    case FindFieldType.ChangedBy:
                        if (!step.InnerRelModifier)
                        {
                            step.OuterRelModifier = true;
                        }
                        break;
                    case FindFieldType.Attribute:
                        IRelAttrDef relAttrDef = _repository.GetRelTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                        if (!_repository.IsExtended(relAttrDef.RelType) && !step.InnerRelAttrDefs.Contains(relAttrDef.Id) && !step.OuterRelAttrDefs.Contains(relAttrDef.Id))
                        {
                            step.OuterRelAttrDefs.Add(relAttrDef.Id);
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Counterpart of AddConstraintStepJoins for the main object: sets the join plan's inner
        /// flags for constraints without steps. ConstraintUsesObject records that a constraint
        /// reads the main object. A relationship constraint without steps has no relationship row
        /// to read and throws.
        /// </summary>
        internal void AddConstraintJoins(FindConstraint constraint)
        {
            if (constraint.ItemType == FindItemType.Object)
            {
                switch (constraint.FieldType)
                {
                    case FindFieldType.Name:
                    case FindFieldType.Description:
                    case FindFieldType.CreatedOn:
                    case FindFieldType.ChangedOn:
                    case FindFieldType.FolderId:
                    case FindFieldType.TypeId:
                        _joinPlan.ConstraintUsesObject = true;
                        break;
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerObjType = true;
                        break;
                    case FindFieldType.FolderName:
                    case FindFieldType.FolderParentId:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerFolder = true;
                        break;
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileName:
                    case FindFieldType.FileContentId:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerFile = true;
                        break;
                    case FindFieldType.FileContentVaultId:
                    case FindFieldType.FileUuid:
                    case FindFieldType.FileContentSize:
                    case FindFieldType.FileContentHash:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerFile = true;
                        _joinPlan.InnerFileContent = true;
                        break;
                    case FindFieldType.Key:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerAlias = true;
                        break;
                    case FindFieldType.ObjectQualifiedPartyId:
                    case FindFieldType.EffectiveObjectQualifiedPartyId:
                        _joinPlan.ConstraintUsesObject = true;
                        // A qualification set already joined inner is reused, and an
                        // effective-party constraint on it adds the member cache join.
                        QualificationJoin qualification = QueryImplUtils.FindIndex(_joinPlan.InnerQualifications, constraint.Qualifications);
                        if (qualification == null)
                        {
                            _joinPlan.InnerQualifications.Add(QueryImplUtils.GetIndexInfo(_repository, constraint.FieldType, constraint.Qualifications, false));
                        }
                        else if (constraint.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                        {
                            qualification.WithMemberCache = true;
                        }
                        break;
                    case FindFieldType.LockedOn:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerLock = true;
                        break;
                    case FindFieldType.CreatedBy:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerCreator = true;
                        break;
                    case FindFieldType.ChangedBy:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerModifier = true;
                        break;
                    case FindFieldType.LockedBy:
                        _joinPlan.ConstraintUsesObject = true;
                        _joinPlan.InnerLock = true;
                        _joinPlan.InnerLocker = true;
                        break;
                    case FindFieldType.Attribute:
                        _joinPlan.ConstraintUsesObject = true;
                        IAttrDef attrDef = _repository.GetObjTypeByName(constraint.AttrDefDeclTypeName).GetAttrDefByName(constraint.AttrDefName);
                        if (_repository.IsExtended(attrDef.ObjType))
                        {
                            if (!_joinPlan.InnerExtendedTypes.Contains(attrDef.ObjType.Id))
                            {
                                _joinPlan.InnerExtendedTypes.Add(attrDef.ObjType.Id);
                            }
                        }
                        else if (!_joinPlan.InnerAttrDefs.Contains(attrDef.Id))
                        {
                            _joinPlan.InnerAttrDefs.Add(attrDef.Id);
                        }
                        break;
                }
            }
            else
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Find queries cannot have relationship constraints without additional steps.");
            }
        }

        /// <summary>
        /// Outer counterpart for fields without steps. It must run after AddConstraintJoins so that
        /// inner flags are visible. A relationship field without steps throws.
        /// </summary>
        internal void AddFieldJoins(FindField field)
        {
            if (field.ItemType == FindItemType.Object)
            {
                if (field.FieldType != FindFieldType.Id && !_joinPlan.ConstraintUsesObject)
                {
                    _joinPlan.FieldUsesObject = true;
                }

                switch (field.FieldType)
                {
                    case FindFieldType.TypeName:
                    case FindFieldType.TypeDisplayName:
                        if (!_joinPlan.InnerObjType)
                        {
                            _joinPlan.OuterObjType = true;
                        }
                        break;
                    case FindFieldType.FolderName:
                    case FindFieldType.FolderParentId:
                        if (!_joinPlan.InnerFolder)
                        {
                            _joinPlan.OuterFolder = true;
                        }
                        break;
                    case FindFieldType.FileVersion:
                    case FindFieldType.FileName:
                    case FindFieldType.FileContentId:
                        if (!_joinPlan.InnerFile)
                        {
                            _joinPlan.OuterFile = true;
                        }
                        break;
                    case FindFieldType.FileContentVaultId:
                    case FindFieldType.FileUuid:
                    case FindFieldType.FileContentSize:
                    case FindFieldType.FileContentHash:
                        if (!_joinPlan.InnerFile)
                        {
                            _joinPlan.OuterFile = true;
                        }
                        if (!_joinPlan.InnerFileContent)
                        {
                            _joinPlan.OuterFileContent = true;
                        }
                        break;
                    case FindFieldType.Key:
                        if (!_joinPlan.InnerAlias)
                        {
                            _joinPlan.OuterAlias = true;
                        }
                        break;
                    case FindFieldType.ObjectQualifiedPartyId:
                    case FindFieldType.EffectiveObjectQualifiedPartyId:
                        QualificationJoin innerQualification = QueryImplUtils.FindIndex(_joinPlan.InnerQualifications, field.Qualifications);
                        QualificationJoin outerQualification = QueryImplUtils.FindIndex(_joinPlan.OuterQualifications, field.Qualifications);
                        // Same three cases as in AddFieldStepJoins, applied to the main object's
                        // qualification lists.
                        if (innerQualification == null || (!innerQualification.WithMemberCache && field.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId))
                        {
                            Boolean qlassJoinedInner = innerQualification != null;
                            if (outerQualification == null)
                            {
                                _joinPlan.OuterQualifications.Add(QueryImplUtils.GetIndexInfo(_repository, field.FieldType, field.Qualifications, qlassJoinedInner));
                            }
                            else if (field.FieldType == FindFieldType.EffectiveObjectQualifiedPartyId)
                            {
                                outerQualification.WithMemberCache = true;
                                outerQualification.QlassJoinedInner = qlassJoinedInner;
                            }
                        }
                        break;
                    case FindFieldType.LockedOn:
                        if (!_joinPlan.InnerLock)
                        {
                            _joinPlan.OuterLock = true;
                        }
                        break;
                    case FindFieldType.CreatedBy:
                        if (!_joinPlan.InnerCreator)
                        {
                            _joinPlan.OuterCreator = true;
                        }
                        break;
                    case FindFieldType.ChangedBy:
                        if (!_joinPlan.InnerModifier)
                        {
                            _joinPlan.OuterModifier = true;
                        }
                        break;
                    case FindFieldType.LockedBy:
                        if (!_joinPlan.InnerLock)
                        {
                            _joinPlan.OuterLock = true;
                        }
                        if (!_joinPlan.InnerLocker)
                        {
                            _joinPlan.OuterLocker = true;
                        }
                        break;
                    case FindFieldType.Attribute:
                        IAttrDef attrDef = _repository.GetObjTypeByName(field.AttrDefDeclTypeName).GetAttrDefByName(field.AttrDefName);
                        if (_repository.IsExtended(attrDef.ObjType))
                        {
                            if (!_joinPlan.InnerExtendedTypes.Contains(attrDef.ObjType.Id) && !_joinPlan.OuterExtendedTypes.Contains(attrDef.ObjType.Id))
                            {
                                _joinPlan.OuterExtendedTypes.Add(attrDef.ObjType.Id);
                            }
                        }
                        else if (!_joinPlan.InnerAttrDefs.Contains(attrDef.Id) && !_joinPlan.OuterAttrDefs.Contains(attrDef.Id))
                        {
                            _joinPlan.OuterAttrDefs.Add(attrDef.Id);
                        }
                        break;
                    case FindFieldType.Object:
                        if (!_joinPlan.InnerCreator)
                        {
                            _joinPlan.OuterCreator = true;
                        }
                        if (!_joinPlan.InnerModifier)
                        {
                            _joinPlan.OuterModifier = true;
                        }
                        if (!_joinPlan.InnerLock)
                        {
                            _joinPlan.OuterLock = true;
                        }
                        if (!_joinPlan.InnerLocker)
                        {
                            _joinPlan.OuterLocker = true;
                        }
                        break;
                }
            }
            else
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Find queries cannot have relationship fields without additional steps.");
            }
        }

        #endregion

        #region Sql helpers

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal; for example, it's becomes
        /// it''s. A null value throws.
        /// </summary>
        internal String EscapeString(String value)
        {
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Chooses the value table of a non-extended attribute from its value type. Object
        /// attributes use the t_attrinst tables, relationship attributes the t_attrinst_r tables.
        /// String and Enum share one table, and so do Bool and Integer. Any other value type leaves
        /// the result empty.
        /// </summary>
        private String GetAttrValueTable(String attrDefId, FindItemType itemType)
        {
            String table = String.Empty;
            IAttrType attrType = itemType == FindItemType.Object
                ? _repository.GetObjAttrDefById(attrDefId).AttrType
                : _repository.GetRelAttrDefById(attrDefId).AttrType;

            if (itemType == FindItemType.Object)
            {
                switch (attrType.ValueType)
                {
                    case AttrValueType.String: table = "t_attrinst"; break;
                    case AttrValueType.Enum: table = "t_attrinst"; break;
                    case AttrValueType.Bool: table = "t_attrinst_int"; break;
                    case AttrValueType.Integer: table = "t_attrinst_int"; break;
                    case AttrValueType.Real: table = "t_attrinst_real"; break;
                    case AttrValueType.DateTime: table = "t_attrinst_date"; break;
                }
            }
            else
            {
                switch (attrType.ValueType)
                {
                    case AttrValueType.String: table = "t_attrinst_r"; break;
                    case AttrValueType.Enum: table = "t_attrinst_r"; break;
                    case AttrValueType.Bool: table = "t_attrinst_r_int"; break;
                    case AttrValueType.Integer: table = "t_attrinst_r_int"; break;
                    case AttrValueType.Real: table = "t_attrinst_r_real"; break;
                    case AttrValueType.DateTime: table = "t_attrinst_r_date"; break;
                }
            }

            return table;
        }

        /// <summary>
        /// Returns one condition comparing column with prefix+parameter0, or with both placeholders
        /// for Between. Accepted pairs: TypeOf on Integer; Equal on Bool; Equal and NotEqual on
        /// Enum; Equal, NotEqual and Like on String; every comparison and Between on Integer and
        /// DateTime; Less, Greater and Between on Real; InSet on Enum, String and Integer; and set
        /// constraints with a subquery. Anything else throws, for example Real with Equal.
        /// </summary>
        internal String BuildConstraintSql(FindConstraint constraint, String column, FindConstraintType constraintType, AttrValueType valueType, String parameter0, String parameter1)
        {
            String condition = "";
            String prefix = _isOracle ? ":" : "@";
            String unicode = "N";

            if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.TypeOf)
            {
                // Matches any c_subtypeid that t_objtype_cache lists for the bound type id.
                condition = column + " IN ( SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = " + prefix + parameter0 + " ) ";
            }
            else if (valueType == AttrValueType.Bool && constraintType == FindConstraintType.Equal)
            {
                condition = column + " = " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Enum && constraintType == FindConstraintType.Equal)
            {
                condition = column + " = " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Enum && constraintType == FindConstraintType.NotEqual)
            {
                condition = column + " != " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.String && constraintType == FindConstraintType.Equal)
            {
                condition = column + " = " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.String && constraintType == FindConstraintType.NotEqual)
            {
                condition = column + " != " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.String && constraintType == FindConstraintType.Like)
            {
                // '|' is the escape character, so a pattern value must write |% or |_ for a
                // literal % or _.
                condition = column + " LIKE " + prefix + parameter0 + " ESCAPE " + unicode + "'|' ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.Equal)
            {
                condition = column + " = " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.NotEqual)
            {
                condition = column + " != " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.Less)
            {
                condition = column + " < " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.LessOrEqual)
            {
                condition = column + " <= " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.Greater)
            {
                condition = column + " > " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.GreaterOrEqual)
            {
                condition = column + " >= " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Integer && constraintType == FindConstraintType.Between)
            {
                condition = column + " >= " + prefix + parameter0 + " AND " + column + " <= " + prefix + parameter1 + " ";
            }
            else if (valueType == AttrValueType.Real && constraintType == FindConstraintType.Less)
            {
                condition = column + " < " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Real && constraintType == FindConstraintType.Greater)
            {
                condition = column + " > " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.Real && constraintType == FindConstraintType.Between)
            {
                condition = column + " >= " + prefix + parameter0 + " AND " + column + " <= " + prefix + parameter1 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.Equal)
            {
                condition = column + " = " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.NotEqual)
            {
                condition = column + " != " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.Less)
            {
                condition = column + " < " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.LessOrEqual)
            {
                condition = column + " <= " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.Greater)
            {
                condition = column + " > " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.GreaterOrEqual)
            {
                condition = column + " >= " + prefix + parameter0 + " ";
            }
            else if (valueType == AttrValueType.DateTime && constraintType == FindConstraintType.Between)
            {
                condition = column + " >= " + prefix + parameter0 + " AND " + column + " <= " + prefix + parameter1 + " ";
            }
            else if (constraintType == FindConstraintType.InSet)
            {
                // The array parameter takes a different form per family: an Oracle collection read
                // through TABLE(l_table_<name>), a PostgreSQL array compared with = ANY(), or a
                // SQL Server table variable @t_set_<name>.
                if (valueType == AttrValueType.Enum || valueType == AttrValueType.String || valueType == AttrValueType.Integer)
                {
                    if (_isOracle)
                    {
                        condition = column + " IN (SELECT /*+ CARDINALITY(t, 100) */ t.column_value FROM TABLE(l_table_" + parameter0 + ") t)";
                    }
                    else if (_isPostgreSql)
                    {
                        condition = column + " = ANY(" + prefix + parameter0 + ")";
                    }
                    else if (_isMsSql)
                    {
                        condition = column + " IN (SELECT c_value FROM " + prefix + "t_set_" + parameter0 + ")";
                    }
                    else
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Database implementation not supported by FindQuery.");
                    }
                }
                else
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "BuildConstraintSql: FindConstraintType.InSet is only valid for AttrValueTypes String, Enum and Integer.");
                }

                // The recorded entry is what the outermost query later passes to
                // BuildArrayParamPrologSql or BuildOracleArrayParamBlock.
                _storedProcParams.Add(new StoredProcParam(_paramPrepend, parameter0, QueryImplUtils.GetParameterType(constraint, valueType), valueType, false));
            }
            else if (QueryImplUtils.IsSetConstraint(constraint))
            {
                // Each subquery gets this prepend plus the running counter, so the aliases and
                // parameters of sibling subqueries stay distinct. It shares this query's symbol
                // table and array-parameter list.
                IQueryImpl subqueryImpl = null;
                String subqueryPrepend = _paramPrepend + (_subqueryCounter++).ToString() + "_";

                if (constraint.Subquery is ExpandQuerySpecification)
                {
                    subqueryImpl = new QEJoin(_repository, ((ExpandQuerySpecification)constraint.Subquery).GetJoinQuerySpecification(), true, subqueryPrepend, _symbols, _storedProcParams);
                }
                else if (constraint.Subquery is FindQuerySpecification)
                {
                    subqueryImpl = new FindQueryImpl(_repository, (FindQuerySpecification)constraint.Subquery, true, subqueryPrepend, _symbols, _storedProcParams);
                }
                else if (constraint.Subquery is JoinQuerySpecification)
                {
                    subqueryImpl = new QEJoin(_repository, (JoinQuerySpecification)constraint.Subquery, true, subqueryPrepend, _symbols, _storedProcParams);
                }
                else
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Invalid subquery class.");
                }

                if (String.IsNullOrEmpty(QueryImplUtils.GetName(constraint.Subquery)))
                {
                    ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "Subquery without names are not allowed.");
                }

                // When the subquery has several fields, only its first column, aliased
                // <prepend>fd_0, is selected from it, because IN compares a single column.
                String subquerySql = subqueryImpl.GenerateSql();
                if (QueryImplUtils.GetNumberOfFields(constraint.Subquery) > 1)
                {
                    subquerySql = "SELECT " + subqueryPrepend + "sq." + subqueryPrepend + "fd_0 FROM ( " + subquerySql + " ) " + subqueryPrepend + "sq";
                }

                // IsExcludedFromSet gives NOT IN; the subquery text starts on its own line.
                condition = column + (constraintType == FindConstraintType.IsExcludedFromSet ? " NOT" : "") + " IN (\n" + subquerySql + ") ";

                // Copies the subquery's parameters into this map. A caller name already present
                // here throws.
                foreach (String name in subqueryImpl.ParameterMap.Parameters.Keys)
                {
                    if (_parameterMap.Parameters.ContainsKey(name))
                    {
                        ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, String.Format("Constraint parameter names must be unique. Duplicate name [{0}] is not allowed.", name));
                    }
                    _parameterMap.Parameters[name] = subqueryImpl.ParameterMap.Parameters[name];
                }
            }
            else
            {
                ExceptionHelper.ThrowDatabaseError4700(null, _findQuery.Name, "BuildConstraintSql: no match for [" + valueType.ToString() + "] and [" + constraintType.ToString() + "].");
            }

            return condition;
        }

        private String GetSqlTemplate(String name)
        {
            // Reads the embedded resource '<namespace>.Resources.<name>.sql' from this assembly.
            // GetManifestResourceStream returns null for an unknown name, so the template must be
            // embedded under exactly this name.
            Stream stream = Assembly.GetAssembly(GetType()).GetManifestResourceStream("RaltaDor.IceNet.CoreImpl.Sdk.Database.Query.Resources." + name + ".sql");
            Byte[] buffer = new Byte[stream.Length];
            stream.Read(buffer, 0, (Int32)stream.Length);
            stream.Close();
            // ASCII decoding turns any non-ASCII byte into '?'.
            return Encoding.ASCII.GetString(buffer);
        }

        //
        // A subquery delivers its first field; make sure a symbol constraint
        // for that field exists so that its joins are inner joins.
        //
        private void AddFirstFieldConstraint()
        {
            // A constraint counts as matching when item type, field type, step count and every
            // step's relationship type and direction agree, and for attributes the attribute
            // definition as well. Fields[0] exists because ValidateInput requires at least one
            // field.
            FindField firstField = _findQuery.Fields[0];
            Boolean found = false;

            foreach (FindConstraint constraint in _findQuery.Constraints)
            {
                if (constraint.ItemType == firstField.ItemType && constraint.FieldType == firstField.FieldType &&
                    GetStepCount(constraint.AddSteps) == GetStepCount(firstField.AddSteps))
                {
                    if (constraint.FieldType != FindFieldType.Attribute ||
                        (constraint.AttrDefDeclTypeName == firstField.AttrDefDeclTypeName && constraint.AttrDefName == firstField.AttrDefName))
                    {
                        Boolean sameSteps = true;
                        for (Int32 i = 0; i < GetStepCount(constraint.AddSteps); i++)
                        {
                            if (constraint.AddSteps[i].RelTypeName != firstField.AddSteps[i].RelTypeName ||
                                constraint.AddSteps[i].RelDirection != firstField.AddSteps[i].RelDirection)
                            {
                                sameSteps = false;
                            }
                        }
                        found |= sameSteps;
                    }
                }
            }

            if (!found)
            {
                // The added constraint has no name and no parameters, so it adds no symbol and no
                // parameter entry. It is appended to the specification itself.
                FindConstraint symbolConstraint = new FindConstraint();
                symbolConstraint.ConstraintType = FindConstraintType.Symbol;
                symbolConstraint.ItemType = firstField.ItemType;
                symbolConstraint.FieldType = firstField.FieldType;
                symbolConstraint.AttrDefDeclTypeName = firstField.AttrDefDeclTypeName;
                symbolConstraint.AttrDefName = firstField.AttrDefName;
                for (Int32 i = 0; i < GetStepCount(firstField.AddSteps); i++)
                {
                    if (symbolConstraint.AddSteps == null)
                    {
                        symbolConstraint.AddSteps = new List<FindAddStep>();
                    }
                    FindAddStep step = new FindAddStep();
                    step.RelTypeName = firstField.AddSteps[i].RelTypeName;
                    step.RelDirection = firstField.AddSteps[i].RelDirection;
                    symbolConstraint.AddSteps.Add(step);
                }
                _findQuery.Constraints.Add(symbolConstraint);
            }
        }

        /// <summary>
        /// A null step list counts as zero steps.
        /// </summary>
        private Int32 GetStepCount(List<FindAddStep> steps)
        {
            if (steps == null)
            {
                return 0;
            }
            return steps.Count;
        }

        /// <summary>
        /// Returns first once per instance, then next. Every condition of this query must go
        /// through it so that exactly one WHERE is written; a subquery has its own instance and
        /// flag.
        /// </summary>
        private String WhereOrAnd(String first, String next)
        {
            if (_firstCondition)
            {
                _firstCondition = false;
                return first;
            }
            return next;
        }

        /// <summary>
        /// The returned key becomes part of qualification aliases (~qoa_, ~qoam_ and their per-step
        /// forms).
        /// </summary>
        private String GetQualificationKey(String[] qualifications)
        {
            return qwqhkh.ktywii(qualifications);
        }

        /// <summary>
        /// Orders field indexes by ascending GroupPriority for List.Sort.
        /// </summary>
        private Int32 CompareGroupPriority(Int32 x, Int32 y)
        {
            return _findQuery.Fields[x].GroupPriority.CompareTo(_findQuery.Fields[y].GroupPriority);
        }

        /// <summary>
        /// Orders field indexes by ascending SortPriority for List.Sort.
        /// </summary>
        private Int32 CompareSortPriority(Int32 x, Int32 y)
        {
            return _findQuery.Fields[x].SortPriority.CompareTo(_findQuery.Fields[y].SortPriority);
        }

        #endregion
    }

    #endregion
}
