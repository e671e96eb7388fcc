/*
 * Compiles a join query specification into one SQL SELECT for Oracle, PostgreSQL or SQL Server.
 * GenerateSql validates the spec and records, per path step and per chain of extra steps, which
 * tables constraints need inner-joined and fields need outer-joined. Only then does it write
 * columns, joins, WHERE conditions, grouping, sorting and paging from those records. Aliases and
 * parameter names are written with a tilde that is swapped for Prefix at the end. Set constraints
 * compile nested QEJoin or FindQueryImpl instances under longer prefixes, and these share the
 * symbol dictionary and array-parameter list with this one.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using RaltaDor.IceNet.CoreImpl.Sdk.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Sdk {

    /// <summary>
    /// Holds the state of one compilation. A second GenerateSql on the same instance would meet its
    /// own symbols in ProvidedQuerySymbols and report them as duplicates. It would also append to
    /// FieldTypes and ProvidedSymbolParameters again. Compile once per instance.
    /// </summary>
    internal class QEJoin : IQueryImpl {
        /// <summary>
        /// Static, so every instance shares it. In this class it only receives the debug dump of
        /// each compiled statement at the end of GenerateSql.
        /// </summary>
        static ILogger logger = qwqhmi.semqkr ("ic.db.qy");

        /// <summary>
        /// Source of the schema lookups by name or id (object types, relationship types, attribute
        /// definitions). It also provides the IsExtended test that chooses between per-type tables
        /// and generic tables, and the database family read in the constructor and by the ORDER BY
        /// builder.
        /// </summary>
        internal IDatabaseRepository Database;
        /// <summary>
        /// The query being compiled. It is not treated as read-only: for a subquery,
        /// PEnsureAnchorConstraint may append a constraint to the step that the first field
        /// references.
        /// </summary>
        internal JoinQuerySpecification Spec;
        /// <summary>
        /// Join bookkeeping with the same shape as Spec.Paths, indexed [path][step] and rebuilt by
        /// each GenerateSql. Joins on the shared root object are all recorded at [0][last step of
        /// path 0], whichever path asked for them. The last-step entries of the other paths only
        /// get flags from relationship constraints and fields of their own path.
        /// </summary>
        internal JoinStepInfo[][] StepInfos;
        /// <summary>
        /// At most one of the three family flags is true. For any other family all stay false, and
        /// the set-anchor and InSet branches then report an unsupported database. IsOracle also
        /// selects ':' instead of '@' as the parameter marker everywhere in the text.
        /// </summary>
        internal bool IsOracle;
        internal bool IsPostgreSql;
        internal bool IsMsSql;
        /// <summary>
        /// True when this instance compiles the inner SELECT of a set constraint. It then adds the
        /// anchor constraint, forbids paging, strips the row-limit placeholders and leaves
        /// array-parameter declarations to the outermost query.
        /// </summary>
        internal bool IsSubquery;
        /// <summary>
        /// Replaces every tilde in the emitted SQL and in stored symbols. Nested queries get Prefix
        /// plus a running number plus an underscore. With a prefix of q_, the first two subqueries
        /// use q_0_ and q_1_, so their aliases cannot collide with this query's.
        /// </summary>
        internal string Prefix;
        /// <summary>
        /// Counter for the nested prefixes. It is reset at the start of GenerateSql and advanced by
        /// PConstraintSql once per set constraint, in the order the constraints are written.
        /// </summary>
        internal int SubqueryCount;
        /// <summary>
        /// Maps a symbol name to its SQL expression, with the prefix already applied. The same
        /// dictionary object is handed to nested queries, so names must be unique across the whole
        /// query tree. SQL constraints can also use symbols that subqueries compiled earlier in the
        /// WHERE pass have added.
        /// </summary>
        internal Dictionary<string, string> ProvidedQuerySymbols;
        /// <summary>
        /// Array-valued parameters (set anchors and InSet constraints) from this query and every
        /// nested one, pooled through the shared list. Only a non-subquery instance turns them into
        /// the SQL Server prolog or the Oracle block.
        /// </summary>
        internal List<StoredProcParam> ProvidedSymbolParameters;
        /// <summary>
        /// Maps the caller's parameter names to the prefixed SQL parameter names and their value
        /// types. GenerateSql fills it, including entries copied from nested subqueries.
        /// </summary>
        internal QueryParameterMap PInit = new QueryParameterMap ();
        /// <summary>
        /// Value type of each output field, in Spec.Fields order. Entries are appended by every
        /// GenerateSql call.
        /// </summary>
        internal List<AttrValueType> FieldTypes = new List<AttrValueType> ();

        /// <summary>
        /// Top-level callers may omit the two shared collections and get fresh empty ones.
        /// PConstraintSql passes its own instances down, so symbols and array parameters pool
        /// across nesting levels.
        /// </summary>
        public QEJoin (IDatabaseRepository database, JoinQuerySpecification spec, bool isSubquery, string prefix,
                Dictionary<string, string> providedQuerySymbols = null, List<StoredProcParam> providedSymbolParameters = null) {
            Database = database;
            Spec = spec;
            IsSubquery = isSubquery;
            Prefix = prefix;
            ProvidedQuerySymbols = providedQuerySymbols ?? new Dictionary<string, string> ();
            ProvidedSymbolParameters = providedSymbolParameters ?? new List<StoredProcParam> ();
            IsOracle = database.Database.DatabaseFamily == DatabaseFamily.Oracle;
            IsPostgreSql = database.Database.DatabaseFamily == DatabaseFamily.Postgres;
            IsMsSql = database.Database.DatabaseFamily == DatabaseFamily.SqlServer;
        }

        /// <summary>
        /// Only meaningful after GenerateSql has run, since PInit is filled there. PConstraintSql
        /// reads a subquery's map right after generating that subquery's SQL.
        /// </summary>
        public QueryParameterMap ParameterMap { get { return PInit; } }

        /// <summary>
        /// Works in fixed phases: validate, add the anchor constraint for subqueries, build
        /// StepInfos and subpaths, merge shared subpath prefixes and mark joins. It then writes the
        /// SELECT list, FROM, inner joins, outer joins, WHERE, the authorization and qualification
        /// filters, GROUP BY, ORDER BY and paging. Finally it fills PInit and FieldTypes and
        /// applies the prefix. Marking must finish before writing starts, because the join flags
        /// decide which aliases exist for the column and WHERE expressions.
        /// </summary>
        public string GenerateSql () {
            // Validation runs first because everything below indexes Spec.Paths by each field's
            // PathRefIndex and StepRefIndex. It also assumes the naming and parameter rules
            // checked there.
            PValidateSpec ();
            // The added constraint is in place before subpaths are collected, so its extra steps
            // and join flags are handled like those of any user constraint.
            if (IsSubquery) {
                // Make sure the anchor field is available as a constraint.
                PEnsureAnchorConstraint ();
            }

            // Allocate join information per step.
            StepInfos = new JoinStepInfo[Spec.Paths.Count][];
            // One JoinStepInfo per step of every path. Paths may differ in length, hence the
            // jagged array.
            for (int pix = 0; pix < StepInfos.Length; pix++) {
                StepInfos[pix] = new JoinStepInfo[Spec.Paths[pix].Steps.Count];
                for (int six = 0; six < StepInfos[pix].Length; six++) {
                    StepInfos[pix][six] = new JoinStepInfo ();
                }
            }

            // Collect subpaths of constraints and fields using additional steps.
            // Everything on the root object is collected at the last step of the first path.
            for (int pix = 0; pix < StepInfos.Length; pix++) {
                for (int six = 0; six < StepInfos[pix].Length; six++) {
                    // The subpath list and its constraint count are reset for every step. This
                    // includes last steps of paths other than path 0, which keep an empty list
                    // because their root-object subpaths go to path 0.
                    JoinStepInfo info = StepInfos[pix][six];
                    info.InnerSubpathCount = 0;
                    info.Subpaths = new List<JoinSubpath> ();
                    // For a step before the last one, only constraints attached to that step can
                    // start a subpath there. Each such constraint becomes a subpath whose steps
                    // copy the constraint's AddSteps.
                    if (six < Spec.Paths[pix].Steps.Count - 1) {
                        foreach (JoinConstraint c in Spec.Paths[pix].Steps[six].Constraints) {
                            if (c.AddSteps != null && c.AddSteps.Count > 0) {
                                JoinSubpath sp = new JoinSubpath ();
                                sp.Kind = SubpathKind.Constraint;
                                sp.Constraint = c;
                                foreach (JoinAddStep a in c.AddSteps) {
                                    sp.Steps.Add (new JoinAddStepInfo (a));
                                }
                                // Counts constraint subpaths. They are appended before any field
                                // subpath of the same step, so indices below InnerSubpathCount
                                // hold constraint subpaths, joined with INNER JOIN. The rest
                                // belong to fields and are joined with LEFT OUTER JOIN.
                                info.InnerSubpathCount++;
                                info.Subpaths.Add (sp);
                            }
                        }
                    } else if (pix == 0) {
                        // The last step of every path ends at the same root object. Constraints
                        // with extra steps on any path's last step are therefore gathered here,
                        // path by path.
                        for (int ax = 0; ax < StepInfos.Length; ax++) {
                            foreach (JoinConstraint c in Spec.Paths[ax].Steps[Spec.Paths[ax].Steps.Count - 1].Constraints) {
                                if (c.AddSteps != null && c.AddSteps.Count > 0) {
                                    JoinSubpath sp = new JoinSubpath ();
                                    sp.Kind = SubpathKind.Constraint;
                                    sp.Constraint = c;
                                    foreach (JoinAddStep a in c.AddSteps) {
                                        sp.Steps.Add (new JoinAddStepInfo (a));
                                    }
                                    info.InnerSubpathCount++;
                                    info.Subpaths.Add (sp);
                                }
                            }
                        }
                    }
                    if (six < Spec.Paths[pix].Steps.Count - 1) {
                        foreach (JoinField f in Spec.Fields) {
                            // A field's subpath belongs to exactly the step the field references.
                            // Field subpaths do not raise InnerSubpathCount, which keeps them
                            // behind the constraint subpaths.
                            if (f.AddSteps != null && f.AddSteps.Count > 0 && f.PathRefIndex == pix && f.StepRefIndex == six) {
                                JoinSubpath sp = new JoinSubpath ();
                                sp.Kind = SubpathKind.Field;
                                sp.Field = f;
                                foreach (JoinAddStep a in f.AddSteps) {
                                    sp.Steps.Add (new JoinAddStepInfo (a));
                                }
                                info.Subpaths.Add (sp);
                            }
                        }
                    } else if (pix == 0) {
                        foreach (JoinField f in Spec.Fields) {
                            // Fields that reference the last step of their own path start at the
                            // root object, so they are gathered here whatever their PathRefIndex.
                            if (f.AddSteps != null && f.AddSteps.Count > 0 && f.StepRefIndex == Spec.Paths[f.PathRefIndex].Steps.Count - 1) {
                                JoinSubpath sp = new JoinSubpath ();
                                sp.Kind = SubpathKind.Field;
                                sp.Field = f;
                                foreach (JoinAddStep a in f.AddSteps) {
                                    sp.Steps.Add (new JoinAddStepInfo (a));
                                }
                                info.Subpaths.Add (sp);
                            }
                        }
                    }
                }
            }

            // Find common prefixes of subpaths and mark the required joins.
            for (int pix = 0; pix < StepInfos.Length; pix++) {
                // Each subpath is compared only with earlier ones in the same step list, so the
                // first of several equal prefixes owns the shared joins.
                for (int six = 0; six < StepInfos[pix].Length; six++) {
                    List<JoinSubpath> subpaths = StepInfos[pix][six].Subpaths;
                    for (int jix = 0; jix < subpaths.Count; jix++) {
                        JoinSubpath sp = subpaths[jix];
                        int bestIndex = -1;
                        int bestLength = 0;
                        for (int kix = 0; kix < jix; kix++) {
                            int length = 0;
                            // Counts the leading extra steps that agree on both relationship type
                            // name and direction. The first difference ends the count.
                            for (int ax = 0; ax < Math.Min (sp.Steps.Count, subpaths[kix].Steps.Count); ax++) {
                                if (sp.Steps[ax].RelTypeName != subpaths[kix].Steps[ax].RelTypeName ||
                                        sp.Steps[ax].RelDirection != subpaths[kix].Steps[ax].RelDirection) {
                                    break;
                                }
                                length++;
                            }
                            // Only a strictly longer match replaces the best one, so ties keep the
                            // earliest subpath. Example: A = [R1 forward, R2 forward] and B = [R1
                            // forward, R3 backward] give B SharedIndex 0 and SharedLength 1. C =
                            // [R1 forward] then matches A over one step, which is all of C, so C
                            // is identical to A.
                            if (length > bestLength) {
                                bestIndex = kix;
                                bestLength = length;
                            }
                        }
                        // SharedIndex and SharedLength are only set when some earlier subpath
                        // matches at least one step. A subpath is identical when its whole length
                        // matches, even if the earlier subpath is longer. An identical subpath
                        // emits no joins of its own.
                        if (bestIndex >= 0) {
                            sp.SharedIndex = bestIndex;
                            sp.SharedLength = bestLength;
                            sp.IsIdentical = bestLength == sp.Steps.Count;
                        }
                        // An identical subpath records its needs on the subpath it matches, at its
                        // own last depth. In the example above, C's marks go to A's first step.
                        // The SQL built later for C's constraint or field reads A's aliases for
                        // the same reason.
                        JoinSubpath target = sp.IsIdentical ? subpaths[sp.SharedIndex] : sp;
                        if (sp.Kind == SubpathKind.Constraint) {
                            // Marks go to the last extra step only, because a constraint or field
                            // with extra steps reads its value from the object or relationship
                            // reached at the end of the chain.
                            PMarkSubpathConstraint (sp.Constraint, target, sp.Steps.Count - 1);
                        } else {
                            PMarkSubpathField (sp.Field, target, sp.Steps.Count - 1);
                        }
                    }
                }
            }

            // Mark the joins required by constraints and fields directly on the steps.
            for (int pix = 0; pix < StepInfos.Length; pix++) {
                for (int six = 0; six < StepInfos[pix].Length; six++) {
                    bool isLast = six == Spec.Paths[pix].Steps.Count - 1;
                    foreach (JoinConstraint c in Spec.Paths[pix].Steps[six].Constraints) {
                        // Object constraints on a last step concern the shared root object and are
                        // marked below under path 0. Relationship constraints there still belong
                        // to this path's own last relationship.
                        if (!isLast || c.ItemType == JoinItemType.Relationship) {
                            // Constraints with extra steps were already marked through their
                            // subpaths.
                            if (c.AddSteps == null || c.AddSteps.Count == 0) {
                                PMarkStepConstraint (pix, six, c, StepInfos[pix][six]);
                            }
                        }
                    }
                    // Reached once, at the last step of path 0, after that step's own relationship
                    // constraints. The root-object constraints of all paths are marked into this
                    // one info.
                    if (pix == 0 && isLast) {
                        for (int ax = 0; ax < StepInfos.Length; ax++) {
                            foreach (JoinConstraint c in Spec.Paths[ax].Steps[Spec.Paths[ax].Steps.Count - 1].Constraints) {
                                if (c.ItemType == JoinItemType.Object) {
                                    if (c.AddSteps == null || c.AddSteps.Count == 0) {
                                        // The path and step arguments name the constraint's own
                                        // path, but the flags go into the root info of path 0.
                                        PMarkStepConstraint (ax, Spec.Paths[ax].Steps.Count - 1, c, StepInfos[pix][six]);
                                    }
                                }
                            }
                        }
                    }
                    // Fields are marked after all constraints of the same info. The outer flags
                    // they set are skipped wherever a constraint already asked for the inner join,
                    // so each alias is joined once.
                    foreach (JoinField f in Spec.Fields) {
                        if (f.PathRefIndex == pix && f.StepRefIndex == six) {
                            if (!isLast || f.ItemType == JoinItemType.Relationship) {
                                if (f.AddSteps == null || f.AddSteps.Count == 0) {
                                    PMarkStepField (pix, six, f, StepInfos[pix][six]);
                                }
                            }
                        }
                    }
                    // Root-object fields of every path are marked last, after every root
                    // constraint has been seen.
                    if (pix == 0 && isLast) {
                        foreach (JoinField f in Spec.Fields) {
                            if (f.StepRefIndex == Spec.Paths[f.PathRefIndex].Steps.Count - 1 && f.ItemType == JoinItemType.Object) {
                                if (f.AddSteps == null || f.AddSteps.Count == 0) {
                                    PMarkStepField (f.PathRefIndex, f.StepRefIndex, f, StepInfos[pix][six]);
                                }
                            }
                        }
                    }
                }
            }

            // Nested prefixes restart from 0 for each compilation.
            SubqueryCount = 0;
            StringBuilder sb = new StringBuilder ();

            // A count query wraps the whole select in a derived table named to_be_counted. The
            // closing parenthesis is written after the paging section.
            if (Spec.IsCount) {
                sb.AppendLine ("SELECT COUNT(*) FROM");
                sb.AppendLine ("(");
            }

            // The top variable carries placeholders, not SQL. The Oracle hint placeholder is used
            // with or without paging. The SQL Server top placeholder is used only without paging,
            // because paged output ends with OFFSET ... FETCH. Count queries get neither. A
            // subquery removes them at the end; otherwise they are returned unchanged.
            string distinct = Spec.IsDistinct ? "DISTINCT" : "";
            string top = "";
            if (!Spec.IsCount) {
                if (Spec.IsPaged) {
                    top = IsOracle ? " ${oracle_first_rows_hint}" : "";
                } else {
                    top = IsOracle ? " ${oracle_first_rows_hint}" : (IsMsSql ? " ${sql_top}" : "");
                }
            }
            // DISTINCT and the placeholder may both be empty, leaving only spaces after SELECT.
            sb.AppendLine ("SELECT " + distinct + " " + top);

            // Output columns list.
            string[] fdns = new string[Spec.Fields.Count];
            // Field i becomes column alias ~fd_i, or ~fd_i_j for the eleven columns of an Object
            // field. fdns[i] keeps the source expression for GROUP BY and for the symbol table.
            for (int i = 0; i < Spec.Fields.Count; i++) {
                JoinField f = Spec.Fields[i];
                // The separator written after the field's last column. The final field gets none.
                string comma = i != Spec.Fields.Count - 1 ? "," : "";
                string[] colns = null;
                // Fields without extra steps read from path-step aliases. The else branch reads
                // from the aliases of their subpath.
                if (f.AddSteps == null || f.AddSteps.Count == 0) {
                    int pix = f.PathRefIndex;
                    int six = f.StepRefIndex;
                    if (f.ItemType == JoinItemType.Object) {
                        // A field on a path's last step targets the root object, so its aliases
                        // are rewritten to path 0's last step, where the root joins were marked.
                        // Example: path 0 with 3 steps and a FolderName field on step 1 of a
                        // 2-step path 1 give ~f_0_2.c_name. Columns on the root row itself use
                        // plain ~o.
                        bool isRoot = six == Spec.Paths[pix].Steps.Count - 1;
                        string stpStr = isRoot ? "" : "_" + pix + "_" + six;
                        if (isRoot) {
                            pix = 0;
                            six = Spec.Paths[0].Steps.Count - 1;
                        }
                        // ps names the step whose join aliases hold this field's extra tables,
                        // e.g. 0_2 in ~ot_0_2.
                        string ps = pix + "_" + six;
                        switch (f.FieldType) {
                            case JoinFieldType.Id:
                                // The object id is read from the step relationship's end on the
                                // object side: the to-column for a forward step, the from-column
                                // otherwise. No object join is needed, which matches
                                // PMarkStepField returning early for Id.
                                fdns[i] = "~r_" + ps + ".c_obj" + (Spec.Paths[pix].Steps[six].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                break;
                            case JoinFieldType.Name:
                                fdns[i] = "~o" + stpStr + ".c_name";
                                break;
                            case JoinFieldType.Description:
                                fdns[i] = "~o" + stpStr + ".c_descr";
                                break;
                            case JoinFieldType.Attribute: {
                                // Attributes of extended object types are columns of a per-type
                                // table aliased ~xo_<step>_<type id>. Other attributes sit in the
                                // value tables joined as ~a_<step>_<attribute id>, with the table
                                // chosen by PGetAttrSheetForAttrType.
                                IAttrDef attrDef = Database.GetObjTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                                if (Database.IsExtended (attrDef.ObjType)) {
                                    fdns[i] = "~xo_" + ps + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                } else {
                                    fdns[i] = "~a_" + ps + "_" + attrDef.Id + ".c_value";
                                }
                                break;
                            }
                            case JoinFieldType.FolderId:
                                fdns[i] = "~o" + stpStr + ".c_folderid";
                                break;
                            case JoinFieldType.FolderName:
                                fdns[i] = "~f_" + ps + ".c_name";
                                break;
                            case JoinFieldType.FolderParentId:
                                fdns[i] = "~f_" + ps + ".c_parentid";
                                break;
                            case JoinFieldType.TypeId:
                                fdns[i] = "~o" + stpStr + ".c_objtypeid";
                                break;
                            case JoinFieldType.ObjTypeName:
                                fdns[i] = "~ot_" + ps + ".c_name";
                                break;
                            case JoinFieldType.ObjTypeDisplayName:
                                fdns[i] = "~ot_" + ps + ".c_dispname";
                                break;
                            case JoinFieldType.CreatedByLogin:
                                fdns[i] = "~opc_" + ps + ".c_name";
                                break;
                            case JoinFieldType.CreatedOn:
                                fdns[i] = "~o" + stpStr + ".c_crtd_on";
                                break;
                            case JoinFieldType.ModifiedByLogin:
                                fdns[i] = "~opm_" + ps + ".c_name";
                                break;
                            case JoinFieldType.ModifiedOn:
                                fdns[i] = "~o" + stpStr + ".c_mdfd_on";
                                break;
                            case JoinFieldType.LockedByLogin:
                                fdns[i] = "~pl_" + ps + ".c_name";
                                break;
                            case JoinFieldType.LockedOn:
                                fdns[i] = "~l_" + ps + ".c_timestamp";
                                break;
                            case JoinFieldType.ContentVersion:
                                fdns[i] = "~fv_" + ps + ".c_version";
                                break;
                            case JoinFieldType.ContentFilename:
                                fdns[i] = "~fv_" + ps + ".c_filename";
                                break;
                            case JoinFieldType.ContentId:
                                fdns[i] = "~fv_" + ps + ".c_contentid";
                                break;
                            case JoinFieldType.ContentVaultId:
                                fdns[i] = "~fc_" + ps + ".c_vaultid";
                                break;
                            case JoinFieldType.ContentUuid:
                                fdns[i] = "~fc_" + ps + ".c_uuid";
                                break;
                            case JoinFieldType.ContentSize:
                                fdns[i] = "~fc_" + ps + ".c_size";
                                break;
                            case JoinFieldType.ContentChecksum:
                                fdns[i] = "~fc_" + ps + ".c_hash";
                                break;
                            case JoinFieldType.Alias:
                                fdns[i] = "~k_" + ps + ".c_aliasid";
                                break;
                            // An Object field expands into eleven columns. fdns keeps only the id
                            // expression, and ORDER BY (through suffix _0), GROUP BY and the
                            // symbol table use that.
                            case JoinFieldType.Object:
                                fdns[i] = "~o" + stpStr + ".c_id";
                                colns = new string[] {
                                    "~o" + stpStr + ".c_id", "~o" + stpStr + ".c_name", "~o" + stpStr + ".c_descr",
                                    "~o" + stpStr + ".c_folderid", "~o" + stpStr + ".c_objtypeid", "~opc_" + ps + ".c_name",
                                    "~o" + stpStr + ".c_crtd_on", "~opm_" + ps + ".c_name", "~o" + stpStr + ".c_mdfd_on",
                                    "~pl_" + ps + ".c_name", "~l_" + ps + ".c_timestamp"};
                                break;
                            default:
                                // Any field type not listed for objects, for example Position, is
                                // reported as a mismatch.
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Field specification mismatch: ItemType=Object, FieldType=" + f.FieldType + ".");
                                break;
                        }
                    } else {
                        // Relationship fields are never moved to the root, because every path has
                        // its own last relationship. ps stays the path and step given by the
                        // field.
                        string ps = pix + "_" + six;
                        IRelType rtype = Database.GetRelTypeByName (Spec.Paths[pix].Steps[six].RelTypeName);
                        switch (f.FieldType) {
                            case JoinFieldType.Id:
                                // Per-type relationship tables provide c_localid as the id column.
                                // The generic t_relinst provides c_id.
                                fdns[i] = Database.IsExtended (rtype) ? "~r_" + ps + ".c_localid" : "~r_" + ps + ".c_id";
                                break;
                            case JoinFieldType.Description:
                                fdns[i] = "~r_" + ps + ".c_descr";
                                break;
                            case JoinFieldType.Attribute: {
                                string attrId = Database.GetRelTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName).Id;
                                if (Database.IsExtended (rtype)) {
                                    fdns[i] = "~r_" + ps + ".c_a_" + attrId;
                                } else {
                                    fdns[i] = "~b_" + ps + "_" + attrId + ".c_value";
                                }
                                break;
                            }
                            case JoinFieldType.TypeId:
                                // A per-type relationship table has no type column, so the type id
                                // itself is selected as a constant expression.
                                fdns[i] = Database.IsExtended (rtype) ? rtype.Id : "~r_" + ps + ".c_reltypeid";
                                break;
                            case JoinFieldType.ObjTypeName:
                                fdns[i] = "~rt_" + ps + ".c_name";
                                break;
                            case JoinFieldType.ObjTypeDisplayName:
                                fdns[i] = "~rt_" + ps + ".c_dispname";
                                break;
                            case JoinFieldType.CreatedByLogin:
                                fdns[i] = "~rpc_" + ps + ".c_name";
                                break;
                            case JoinFieldType.CreatedOn:
                                fdns[i] = "~r_" + ps + ".c_crtd_on";
                                break;
                            case JoinFieldType.ModifiedByLogin:
                                fdns[i] = "~rpm_" + ps + ".c_name";
                                break;
                            case JoinFieldType.ModifiedOn:
                                fdns[i] = "~r_" + ps + ".c_mdfd_on";
                                break;
                            case JoinFieldType.Position:
                                fdns[i] = "~r_" + ps + ".c_posfrom";
                                break;
                            case JoinFieldType.PositionAlt:
                                fdns[i] = "~r_" + ps + ".c_posto";
                                break;
                            default:
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Field specification mismatch: ItemType=Relationship, FieldType=" + f.FieldType + ".");
                                break;
                        }
                    }
                } else {
                    // Field using additional steps; find the corresponding subpath.
                    int pix = f.PathRefIndex;
                    int six = f.StepRefIndex;
                    // Root-level subpaths were collected at path 0's last step, so the lookup
                    // moves there as well.
                    if (six == Spec.Paths[pix].Steps.Count - 1) {
                        pix = 0;
                        six = Spec.Paths[0].Steps.Count - 1;
                    }
                    int jn = -1;
                    JoinSubpath subpath = null;
                    // Each field is added to at most one subpath list, and only once, so at most
                    // one entry matches. The scan does not stop early but cannot change the
                    // result.
                    for (int jix = 0; jix < StepInfos[pix][six].Subpaths.Count; jix++) {
                        if (f == StepInfos[pix][six].Subpaths[jix].Field) {
                            jn = jix;
                            subpath = StepInfos[pix][six].Subpaths[jn];
                        }
                    }
                    // Switch to proper subpath, if this subpath is identical with another subpath.
                    if (subpath.IsIdentical) {
                        jn = subpath.SharedIndex;
                        subpath = StepInfos[pix][six].Subpaths[jn];
                    }
                    // Alias key of the value: step, subpath index and last extra step. Example: a
                    // field with two extra steps, found as subpath 1 at path 0 step 2, uses key
                    // 0_2_1_1, so its name column is ~oa_0_2_1_1.c_name.
                    string key = pix + "_" + six + "_" + jn + "_" + (f.AddSteps.Count - 1);
                    // The column choice mirrors the direct case but uses the a-suffixed alias
                    // families (~oa_, ~fa_, ~la_ and so on) keyed by the subpath key.
                    if (f.ItemType == JoinItemType.Object) {
                        switch (f.FieldType) {
                            case JoinFieldType.Id:
                                // The reached object's id is read from the far end of the last
                                // extra relationship, to for forward and from for backward,
                                // without an object join.
                                fdns[i] = "~ra_" + key + ".c_obj" + (f.AddSteps[f.AddSteps.Count - 1].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                break;
                            case JoinFieldType.Name:
                                fdns[i] = "~oa_" + key + ".c_name";
                                break;
                            case JoinFieldType.Description:
                                fdns[i] = "~oa_" + key + ".c_descr";
                                break;
                            case JoinFieldType.Attribute: {
                                IAttrDef attrDef = Database.GetObjTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                                if (Database.IsExtended (attrDef.ObjType)) {
                                    fdns[i] = "~xoa_" + key + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                } else {
                                    fdns[i] = "~aa_" + key + "_" + attrDef.Id + ".c_value";
                                }
                                break;
                            }
                            case JoinFieldType.FolderId:
                                fdns[i] = "~oa_" + key + ".c_folderid";
                                break;
                            case JoinFieldType.FolderName:
                                fdns[i] = "~fa_" + key + ".c_name";
                                break;
                            case JoinFieldType.FolderParentId:
                                fdns[i] = "~fa_" + key + ".c_parentid";
                                break;
                            case JoinFieldType.TypeId:
                                fdns[i] = "~oa_" + key + ".c_objtypeid";
                                break;
                            case JoinFieldType.ObjTypeName:
                                fdns[i] = "~ota_" + key + ".c_name";
                                break;
                            case JoinFieldType.ObjTypeDisplayName:
                                fdns[i] = "~ota_" + key + ".c_dispname";
                                break;
                            case JoinFieldType.CreatedByLogin:
                                fdns[i] = "~opca_" + key + ".c_name";
                                break;
                            case JoinFieldType.CreatedOn:
                                fdns[i] = "~oa_" + key + ".c_crtd_on";
                                break;
                            case JoinFieldType.ModifiedByLogin:
                                fdns[i] = "~opma_" + key + ".c_name";
                                break;
                            case JoinFieldType.ModifiedOn:
                                fdns[i] = "~oa_" + key + ".c_mdfd_on";
                                break;
                            case JoinFieldType.LockedByLogin:
                                fdns[i] = "~pla_" + key + ".c_name";
                                break;
                            case JoinFieldType.LockedOn:
                                fdns[i] = "~la_" + key + ".c_timestamp";
                                break;
                            case JoinFieldType.ContentVersion:
                                fdns[i] = "~fva_" + key + ".c_version";
                                break;
                            case JoinFieldType.ContentFilename:
                                fdns[i] = "~fva_" + key + ".c_filename";
                                break;
                            case JoinFieldType.ContentId:
                                fdns[i] = "~fva_" + key + ".c_contentid";
                                break;
                            case JoinFieldType.ContentVaultId:
                                fdns[i] = "~fca_" + key + ".c_vaultid";
                                break;
                            case JoinFieldType.ContentUuid:
                                fdns[i] = "~fca_" + key + ".c_uuid";
                                break;
                            case JoinFieldType.ContentSize:
                                fdns[i] = "~fca_" + key + ".c_size";
                                break;
                            case JoinFieldType.ContentChecksum:
                                fdns[i] = "~fca_" + key + ".c_hash";
                                break;
                            case JoinFieldType.Alias:
                                fdns[i] = "~ka_" + key + ".c_aliasid";
                                break;
                            case JoinFieldType.Object:
                                fdns[i] = "~oa_" + key + ".c_id";
                                colns = new string[] {
                                    "~oa_" + key + ".c_id", "~oa_" + key + ".c_name", "~oa_" + key + ".c_descr",
                                    "~oa_" + key + ".c_folderid", "~oa_" + key + ".c_objtypeid", "~opca_" + key + ".c_name",
                                    "~oa_" + key + ".c_crtd_on", "~opma_" + key + ".c_name", "~oa_" + key + ".c_mdfd_on",
                                    "~pla_" + key + ".c_name", "~la_" + key + ".c_timestamp"};
                                break;
                            default:
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Field specification mismatch: ItemType=Object, FieldType=" + f.FieldType + ".");
                                break;
                        }
                    } else {
                        // For relationship fields, the type that decides extended storage is the
                        // relationship type of the last extra step.
                        IRelType rtype = Database.GetRelTypeByName (f.AddSteps[f.AddSteps.Count - 1].RelTypeName);
                        switch (f.FieldType) {
                            case JoinFieldType.Id:
                                fdns[i] = Database.IsExtended (rtype) ? "~ra_" + key + ".c_localid" : "~ra_" + key + ".c_id";
                                break;
                            case JoinFieldType.Description:
                                fdns[i] = "~ra_" + key + ".c_descr";
                                break;
                            case JoinFieldType.Attribute: {
                                string attrId = Database.GetRelTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName).Id;
                                if (Database.IsExtended (rtype)) {
                                    fdns[i] = "~ra_" + key + ".c_a_" + attrId;
                                } else {
                                    fdns[i] = "~ba_" + key + "_" + attrId + ".c_value";
                                }
                                break;
                            }
                            case JoinFieldType.TypeId:
                                fdns[i] = Database.IsExtended (rtype) ? rtype.Id : "~ra_" + key + ".c_reltypeid";
                                break;
                            case JoinFieldType.ObjTypeName:
                                fdns[i] = "~rta_" + key + ".c_name";
                                break;
                            case JoinFieldType.ObjTypeDisplayName:
                                fdns[i] = "~rta_" + key + ".c_dispname";
                                break;
                            case JoinFieldType.CreatedByLogin:
                                fdns[i] = "~rpca_" + key + ".c_name";
                                break;
                            case JoinFieldType.CreatedOn:
                                fdns[i] = "~ra_" + key + ".c_crtd_on";
                                break;
                            case JoinFieldType.ModifiedByLogin:
                                fdns[i] = "~rpma_" + key + ".c_name";
                                break;
                            case JoinFieldType.ModifiedOn:
                                fdns[i] = "~ra_" + key + ".c_mdfd_on";
                                break;
                            case JoinFieldType.Position:
                                fdns[i] = "~ra_" + key + ".c_posfrom";
                                break;
                            case JoinFieldType.PositionAlt:
                                fdns[i] = "~ra_" + key + ".c_posto";
                                break;
                            default:
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Field specification mismatch: ItemType=Relationship, FieldType=" + f.FieldType + ".");
                                break;
                        }
                    }
                }
                // Object fields write their eleven columns as ~fd_i_0 to ~fd_i_10, and only the
                // last column takes the field separator. Aggregation is applied only to
                // single-column fields.
                if (f.FieldType == JoinFieldType.Object) {
                    for (int j = 0; j < colns.Length; j++) {
                        sb.AppendLine ("        " + colns[j] + " AS ~fd_" + i + "_" + j + ((j < colns.Length - 1) ? "," : comma));
                    }
                } else if (f.Aggregation != Aggregation.None) {
                    sb.AppendLine ("        " + QueryImplUtils.GetSqlAggregation (f.Aggregation) + "(" + fdns[i] + ") AS ~fd_" + i + comma);
                } else {
                    sb.AppendLine ("        " + fdns[i] + " AS ~fd_" + i + comma);
                }
                // Registers the field name as a symbol for this query's SQL constraints and for
                // every query sharing the dictionary. A duplicate name ends in an error.
                PAddProdSym (f.Name, fdns[i]);
            }

            // ~o is the root object that every path ends at. All path joins hang off it.
            sb.AppendLine ("FROM t_objinst ~o");

            // Construct inner joins of paths.
            for (int pix = 0; pix < Spec.Paths.Count; pix++) {
                // Steps are joined from the last one backwards. Each earlier step's relationship
                // is tied to the next step's relationship, which must already be in the FROM list.
                for (int six = Spec.Paths[pix].Steps.Count - 1; six >= 0; six--) {
                    JoinStep step = Spec.Paths[pix].Steps[six];
                    JoinStepInfo info = StepInfos[pix][six];
                    IRelType dtype = Database.GetRelTypeByName (step.RelTypeName);
                    string relOper = step.RelDirection == RelDirection.Forward ? "to" : "from";
                    string lhboid;
                    // Before the last step, the joining point is the far end of the next step's
                    // relationship: from for a forward step, to for a backward one, i.e. the side
                    // away from the root. At the last step it is the root id itself. Example: if
                    // step 1 of a 2-step path is forward, step 0 joins on ~r_<path>_1.c_objfromid.
                    if (six != Spec.Paths[pix].Steps.Count - 1) {
                        lhboid = "~r_" + pix + "_" + (six + 1) + ".c_obj" + (Spec.Paths[pix].Steps[six + 1].RelDirection == RelDirection.Forward ? "from" : "to") + "id";
                    } else {
                        lhboid = "~o.c_id";
                    }
                    // The object of a step is ~o for the last step and ~o_<path>_<step> otherwise.
                    // The object-level tables below hang off this alias.
                    string rboid = six == Spec.Paths[pix].Steps.Count - 1 ? "~o" : "~o_" + pix + "_" + six;
                    string ps = pix + "_" + six;

                    // Base relationship-reference.
                    if (Database.IsExtended (dtype)) {
                        // Extended relationship types get their own table t_xr_<type id>, used
                        // without a type filter. The generic t_relinst is narrowed by c_reltypeid.
                        sb.AppendLine ("INNER JOIN t_xr_" + dtype.Id + " ~r_" + ps + " ON ~r_" + ps + ".c_obj" + relOper + "id = " + lhboid);
                    } else {
                        sb.AppendLine ("INNER JOIN t_relinst ~r_" + ps + " ON ~r_" + ps + ".c_obj" + relOper + "id = " + lhboid + " AND ~r_" + ps + ".c_reltypeid = " + dtype.Id);
                    }

                    // If the object is required, create the join.
                    if (step.IsObjTypeRelevant || info.InnerObj) {
                        // The last step's object is the root ~o, already in FROM, so it is never
                        // joined again.
                        if (six < Spec.Paths[pix].Steps.Count - 1) {
                            // The object sits at the end of the relationship nearer the root. The
                            // InnerObj test in PMarkStepField keeps a second, outer join of the
                            // same alias from being requested.
                            sb.AppendLine ("INNER JOIN t_objinst ~o_" + ps + " ON ~r_" + ps + ".c_obj" + relOper + "id = ~o_" + ps + ".c_id");
                        }
                    }
                    // Each flag adds one table under an alias keyed by path and step. The order
                    // matters where one join reads another's alias: t_filecontent reads ~fv_ and
                    // the locker's t_partyinfo reads ~l_, so file comes before content and lock
                    // before locker.
                    if (info.InnerObjType) {
                        sb.AppendLine ("INNER JOIN t_objtype ~ot_" + ps + " ON " + rboid + ".c_objtypeid = ~ot_" + ps + ".c_id");
                    }
                    if (info.InnerRelType) {
                        // Type names come from t_reltype. For an extended type, the constant type
                        // id stands in for the missing type column.
                        sb.AppendLine ("INNER JOIN t_reltype ~rt_" + ps + " ON " + (Database.IsExtended (dtype) ? dtype.Id : "~r_" + ps + ".c_reltypeid") + " = ~rt_" + ps + ".c_id");
                    }
                    if (info.InnerFolder) {
                        sb.AppendLine ("INNER JOIN t_folder ~f_" + ps + " ON " + rboid + ".c_folderid = ~f_" + ps + ".c_id");
                    }
                    if (info.InnerFile) {
                        // t_file rows match the object by c_objid. The t_filecontent join below
                        // reads c_contentid from this alias.
                        sb.AppendLine ("INNER JOIN t_file ~fv_" + ps + " ON " + rboid + ".c_id = ~fv_" + ps + ".c_objid");
                    }
                    if (info.InnerFileContent) {
                        sb.AppendLine ("INNER JOIN t_filecontent ~fc_" + ps + " ON ~fv_" + ps + ".c_contentid = ~fc_" + ps + ".c_id");
                    }
                    if (info.InnerAlias) {
                        sb.AppendLine ("INNER JOIN t_alias_object ~k_" + ps + " ON " + rboid + ".c_id = ~k_" + ps + ".c_id");
                    }
                    if (info.InnerLock) {
                        // The lock row carries c_userid, which the locker join below resolves to a
                        // party name.
                        sb.AppendLine ("INNER JOIN t_lock ~l_" + ps + " ON " + rboid + ".c_id = ~l_" + ps + ".c_objid");
                    }
                    if (info.InnerCreator) {
                        sb.AppendLine ("INNER JOIN t_partyinfo ~opc_" + ps + " ON " + rboid + ".c_crtd_by = ~opc_" + ps + ".c_id");
                    }
                    if (info.InnerModifier) {
                        sb.AppendLine ("INNER JOIN t_partyinfo ~opm_" + ps + " ON " + rboid + ".c_mdfd_by = ~opm_" + ps + ".c_id");
                    }
                    if (info.InnerLocker) {
                        sb.AppendLine ("INNER JOIN t_partyinfo ~pl_" + ps + " ON ~l_" + ps + ".c_userid = ~pl_" + ps + ".c_id");
                    }
                    if (info.InnerRelCreator) {
                        sb.AppendLine ("INNER JOIN t_partyinfo ~rpc_" + ps + " ON ~r_" + ps + ".c_crtd_by = ~rpc_" + ps + ".c_id");
                    }
                    if (info.InnerRelModifier) {
                        sb.AppendLine ("INNER JOIN t_partyinfo ~rpm_" + ps + " ON ~r_" + ps + ".c_mdfd_by = ~rpm_" + ps + ".c_id");
                    }
                    // One join per extended object type whose attribute columns are needed, keyed
                    // by type id. The marking helpers keep these ids unique per step.
                    foreach (string s in info.InnerExtObjTypes) {
                        sb.AppendLine ("INNER JOIN t_xo_" + s + " ~xo_" + ps + "_" + s + " ON " + rboid + ".c_id = ~xo_" + ps + "_" + s + ".c_id");
                    }
                    // Generic attribute values are stored one row per attribute, so each attribute
                    // id needs its own join filtered by c_attrdefid.
                    foreach (string s in info.InnerObjAttrs) {
                        string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Object);
                        sb.AppendLine ("INNER JOIN " + attrsheet + " ~a_" + ps + "_" + s + " ON " + rboid + ".c_id = ~a_" + ps + "_" + s + ".c_objid AND ~a_" + ps + "_" + s + ".c_attrdefid = " + s);
                    }
                    foreach (string s in info.InnerRelAttrs) {
                        string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Relationship);
                        // Generic relationship attributes are matched by c_relid against the
                        // step's relationship alias.
                        sb.AppendLine ("INNER JOIN " + attrsheet + " ~b_" + ps + "_" + s + " ON  ~r_" + ps + ".c_id = ~b_" + ps + "_" + s + ".c_relid AND ~b_" + ps + "_" + s + ".c_attrdefid = " + s);
                    }

                    // Use cached objtype.
                    if (step.IsObjTypeRelevant) {
                        // Restricts the step's object type: only objects whose type id appears as
                        // c_subtypeid in a cache row for the step's declared type id pass. The
                        // join reads rboid, which is why the plain object join above also fires
                        // for type-relevant steps.
                        IObjType otype = Database.GetObjTypeByName (step.ObjTypeName);
                        sb.AppendLine ("INNER JOIN t_objtype_cache ~otc_" + ps + " ON " +
                            "~otc_" + ps + ".c_subtypeid = " + rboid + ".c_objtypeid AND " +
                            "~otc_" + ps + ".c_objtypeid = " + otype.Id);
                    }

                    // Subpaths required by constraints.
                    List<JoinSubpath> subpaths = info.Subpaths;
                    // Only constraint subpaths are joined here, as inner joins. A row survives
                    // only if every step of every constrained chain exists.
                    for (int jix = 0; jix < info.InnerSubpathCount; jix++) {
                        JoinSubpath sp = subpaths[jix];
                        // Identical subpaths own no aliases. Their constraints and fields use the
                        // subpath they match.
                        if (!sp.IsIdentical) {
                            // Steps inside the shared prefix reuse the owner's joins. Only the
                            // remaining steps get new aliases ~ra_<step>_<subpath>_<extra step>.
                            for (int kix = sp.SharedLength; kix < sp.Steps.Count; kix++) {
                                // Find boid to be joined.
                                string lhboidx = "";
                                if (kix == 0) {
                                    // 1) previous is the step relationship
                                    lhboidx = "~r_" + ps + ".c_obj" + relOper + "id";
                                } else if (kix == sp.SharedLength && sp.SharedIndex >= 0) {
                                    // 2) previous step belongs to a subpath sharing the same prefix
                                    int pathIx = sp.SharedIndex;
                                    // Example: B shares one step with subpath 0, so its loop
                                    // starts at step 1 and joins on the far end of ~ra_<step>_0_0.
                                    int kixx = sp.SharedLength;
                                    string relOperOp = subpaths[pathIx].Steps[kixx - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                                    lhboidx = "~ra_" + ps + "_" + pathIx + "_" + (kixx - 1) + ".c_obj" + relOperOp + "id";
                                } else {
                                    // 3) in all other cases; the lhboid column comes from the previous step of this subpath
                                    string relOperOp = sp.Steps[kix - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                                    lhboidx = "~ra_" + ps + "_" + jix + "_" + (kix - 1) + ".c_obj" + relOperOp + "id";
                                }

                                IRelType rtypex = Database.GetRelTypeByName (sp.Steps[kix].RelTypeName);
                                // The new relationship is attached by its near end, from for a
                                // forward step and to for a backward one. The object reached is at
                                // the opposite end.
                                string rboidx = sp.Steps[kix].RelDirection == RelDirection.Forward ? "from" : "to";
                                string srkey = ps + "_" + jix + "_" + kix;

                                // Base relationship-reference.
                                if (Database.IsExtended (rtypex)) {
                                    sb.AppendLine ("INNER JOIN t_xr_" + rtypex.Id + " ~ra_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidx + "id = " + lhboidx);
                                } else {
                                    sb.AppendLine ("INNER JOIN t_relinst ~ra_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidx + "id = " + lhboidx + " AND ~ra_" + srkey + ".c_reltypeid = " + rtypex.Id);
                                }

                                // The far end, which gives the object reached by this extra step.
                                string rboidxx = sp.Steps[kix].RelDirection == RelDirection.Forward ? "to" : "from";
                                JoinAddStepInfo st = sp.Steps[kix];
                                // The same table set as on path steps, under the a-suffixed
                                // aliases keyed by srkey. File content and locker again depend on
                                // the file and lock aliases written just before them.
                                if (st.InnerObj) {
                                    sb.AppendLine ("INNER JOIN t_objinst ~oa_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidxx + "id = ~oa_" + srkey + ".c_id");
                                }
                                if (st.InnerObjType) {
                                    sb.AppendLine ("INNER JOIN t_objtype ~ota_" + srkey + " ON ~oa_" + srkey + ".c_objtypeid = ~ota_" + srkey + ".c_id");
                                }
                                if (st.InnerRelType) {
                                    if (Database.IsExtended (rtypex)) {
                                        sb.AppendLine ("INNER JOIN t_reltype ~rta_" + srkey + " ON " + rtypex.Id + " = ~rta_" + srkey + ".c_id");
                                    } else {
                                        sb.AppendLine ("INNER JOIN t_reltype ~rta_" + srkey + " ON ~ra_" + srkey + ".c_reltypeid = ~rta_" + srkey + ".c_id");
                                    }
                                }
                                if (st.InnerFolder) {
                                    sb.AppendLine ("INNER JOIN t_folder ~fa_" + srkey + " ON ~oa_" + srkey + ".c_folderid = ~fa_" + srkey + ".c_id");
                                }
                                if (st.InnerFile) {
                                    sb.AppendLine ("INNER JOIN t_file ~fva_" + srkey + " ON ~oa_" + srkey + ".c_id = ~fva_" + srkey + ".c_objid");
                                }
                                if (st.InnerFileContent) {
                                    sb.AppendLine ("INNER JOIN t_filecontent ~fca_" + srkey + " ON ~fva_" + srkey + ".c_contentid = ~fca_" + srkey + ".c_id");
                                }
                                if (st.InnerAlias) {
                                    sb.AppendLine ("INNER JOIN t_alias_object ~ka_" + srkey + " ON ~oa_" + srkey + ".c_id = ~ka_" + srkey + ".c_id");
                                }
                                if (st.InnerLock) {
                                    sb.AppendLine ("INNER JOIN t_lock ~la_" + srkey + " ON ~oa_" + srkey + ".c_id = ~la_" + srkey + ".c_objid");
                                }
                                if (st.InnerCreator) {
                                    sb.AppendLine ("INNER JOIN t_partyinfo ~opca_" + srkey + " ON ~oa_" + srkey + ".c_crtd_by = ~opca_" + srkey + ".c_id");
                                }
                                if (st.InnerModifier) {
                                    sb.AppendLine ("INNER JOIN t_partyinfo ~opma_" + srkey + " ON ~oa_" + srkey + ".c_mdfd_by = ~opma_" + srkey + ".c_id");
                                }
                                if (st.InnerLocker) {
                                    sb.AppendLine ("INNER JOIN t_partyinfo ~pla_" + srkey + " ON ~la_" + srkey + ".c_userid = ~pla_" + srkey + ".c_id");
                                }
                                if (st.InnerRelCreator) {
                                    sb.AppendLine ("INNER JOIN t_partyinfo ~rpca_" + srkey + " ON ~ra_" + srkey + ".c_crtd_by = ~rpca_" + srkey + ".c_id");
                                }
                                if (st.InnerRelModifier) {
                                    sb.AppendLine ("INNER JOIN t_partyinfo ~rpma_" + srkey + " ON ~ra_" + srkey + ".c_mdfd_by = ~rpma_" + srkey + ".c_id");
                                }
                                foreach (string s in st.InnerExtObjTypes) {
                                    sb.AppendLine ("INNER JOIN t_xo_" + s + " ~xoa_" + srkey + "_" + s + " ON ~oa_" + srkey + ".c_id = ~xoa_" + srkey + "_" + s + ".c_id");
                                }
                                foreach (string s in st.InnerObjAttrs) {
                                    string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Object);
                                    sb.AppendLine ("INNER JOIN " + attrsheet + " ~aa_" + srkey + "_" + s + " ON ~oa_" + srkey + ".c_id = ~aa_" + srkey + "_" + s + ".c_objid AND ~aa_" + srkey + "_" + s + ".c_attrdefid = " + s);
                                }
                                foreach (string s in st.InnerRelAttrs) {
                                    string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Relationship);
                                    sb.AppendLine ("INNER JOIN " + attrsheet + " ~ba_" + srkey + "_" + s + " ON ~ra_" + srkey + ".c_id = ~ba_" + srkey + "_" + s + ".c_relid AND ~ba_" + srkey + "_" + s + ".c_attrdefid = " + s);
                                }
                            }
                        }
                    }
                }
            }

            // Outer joins required by fields.
            for (int pix = 0; pix < Spec.Paths.Count; pix++) {
                // Outer joins come only after every inner join of all paths, because they
                // reference ~r_, ~o_ and ~l_ aliases that the inner pass may have created.
                for (int six = 0; six < Spec.Paths[pix].Steps.Count; six++) {
                    JoinStep step = Spec.Paths[pix].Steps[six];
                    JoinStepInfo info = StepInfos[pix][six];
                    string relOper = step.RelDirection == RelDirection.Forward ? "to" : "from";
                    string rboid = six == Spec.Paths[pix].Steps.Count - 1 ? "~o" : "~o_" + pix + "_" + six;
                    string ps = pix + "_" + six;

                    // A type-relevant step already got the inner object join, and the last step's
                    // object is ~o, so both cases are excluded.
                    if (info.OuterObj && !step.IsObjTypeRelevant && six < Spec.Paths[pix].Steps.Count - 1) {
                        sb.AppendLine ("LEFT OUTER JOIN t_objinst ~o_" + ps + " ON ~r_" + ps + ".c_obj" + relOper + "id = ~o_" + ps + ".c_id");
                    }
                    if (info.OuterObjType) {
                        sb.AppendLine ("LEFT OUTER JOIN t_objtype ~ot_" + ps + " ON " + rboid + ".c_objtypeid = ~ot_" + ps + ".c_id");
                    }
                    if (info.OuterRelType) {
                        IRelType steptype = Database.GetRelTypeByName (step.RelTypeName);
                        sb.AppendLine ("LEFT OUTER JOIN t_reltype ~rt_" + ps + " ON " + (Database.IsExtended (steptype) ? steptype.Id : "~r_" + ps + ".c_reltypeid") + " = ~rt_" + ps + ".c_id");
                    }
                    if (info.OuterFolder) {
                        sb.AppendLine ("LEFT OUTER JOIN t_folder ~f_" + ps + " ON " + rboid + ".c_folderid = ~f_" + ps + ".c_id");
                    }
                    if (info.OuterFile) {
                        sb.AppendLine ("LEFT OUTER JOIN t_file ~fv_" + ps + " ON " + rboid + ".c_id = ~fv_" + ps + ".c_objid");
                    }
                    if (info.OuterFileContent) {
                        sb.AppendLine ("LEFT OUTER JOIN t_filecontent ~fc_" + ps + " ON ~fv_" + ps + ".c_contentid = ~fc_" + ps + ".c_id");
                    }
                    if (info.OuterAlias) {
                        sb.AppendLine ("LEFT OUTER JOIN t_alias_object ~k_" + ps + " ON " + rboid + ".c_id = ~k_" + ps + ".c_id");
                    }
                    if (info.OuterLock) {
                        sb.AppendLine ("LEFT OUTER JOIN t_lock ~l_" + ps + " ON " + rboid + ".c_id = ~l_" + ps + ".c_objid");
                    }
                    if (info.OuterCreator) {
                        sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~opc_" + ps + " ON " + rboid + ".c_crtd_by = ~opc_" + ps + ".c_id");
                    }
                    if (info.OuterModifier) {
                        sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~opm_" + ps + " ON " + rboid + ".c_mdfd_by = ~opm_" + ps + ".c_id");
                    }
                    if (info.OuterLocker) {
                        sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~pl_" + ps + " ON ~l_" + ps + ".c_userid = ~pl_" + ps + ".c_id");
                    }
                    if (info.OuterRelCreator) {
                        sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~rpc_" + ps + " ON ~r_" + ps + ".c_crtd_by = ~rpc_" + ps + ".c_id");
                    }
                    if (info.OuterRelModifier) {
                        sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~rpm_" + ps + " ON ~r_" + ps + ".c_mdfd_by = ~rpm_" + ps + ".c_id");
                    }
                    foreach (string s in info.OuterExtObjTypes) {
                        sb.AppendLine ("LEFT OUTER JOIN t_xo_" + s + " ~xo_" + ps + "_" + s + " ON " + rboid + ".c_id = ~xo_" + ps + "_" + s + ".c_id");
                    }
                    foreach (string s in info.OuterObjAttrs) {
                        string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Object);
                        sb.AppendLine ("LEFT OUTER JOIN " + attrsheet + " ~a_" + ps + "_" + s + " ON " + rboid + ".c_id = ~a_" + ps + "_" + s + ".c_objid AND ~a_" + ps + "_" + s + ".c_attrdefid = " + s);
                    }
                    foreach (string s in info.OuterRelAttrs) {
                        string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Relationship);
                        sb.AppendLine ("LEFT OUTER JOIN " + attrsheet + " ~b_" + ps + "_" + s + " ON ~r_" + ps + ".c_id = ~b_" + ps + "_" + s + ".c_relid AND ~b_" + ps + "_" + s + ".c_attrdefid = " + s);
                    }

                    // Relationships of subpaths required by fields only.
                    List<JoinSubpath> subpaths = info.Subpaths;
                    // Field subpaths follow the constraint subpaths in the list. Their
                    // relationships are LEFT OUTER joins, so a missing chain yields NULL columns
                    // instead of dropping the row.
                    for (int jix = info.InnerSubpathCount; jix < subpaths.Count; jix++) {
                        JoinSubpath sp = subpaths[jix];
                        if (!sp.IsIdentical) {
                            // The three joining-point cases are the same as in the inner pass. A
                            // field subpath may share a prefix with a constraint subpath, whose
                            // ~ra_ alias then comes from the inner pass.
                            for (int kix = sp.SharedLength; kix < sp.Steps.Count; kix++) {
                                string lhboidx = "";
                                if (kix == 0) {
                                    lhboidx = "~r_" + ps + ".c_obj" + relOper + "id";
                                } else if (kix == sp.SharedLength && sp.SharedIndex >= 0) {
                                    int pathIx = sp.SharedIndex;
                                    int kixx = sp.SharedLength;
                                    string relOperOp = subpaths[pathIx].Steps[kixx - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                                    lhboidx = "~ra_" + ps + "_" + pathIx + "_" + (kixx - 1) + ".c_obj" + relOperOp + "id";
                                } else {
                                    string relOperOp = sp.Steps[kix - 1].RelDirection == RelDirection.Forward ? "to" : "from";
                                    lhboidx = "~ra_" + ps + "_" + jix + "_" + (kix - 1) + ".c_obj" + relOperOp + "id";
                                }

                                IRelType rtypex = Database.GetRelTypeByName (sp.Steps[kix].RelTypeName);
                                string rboidx = sp.Steps[kix].RelDirection == RelDirection.Forward ? "from" : "to";
                                string srkey = ps + "_" + jix + "_" + kix;
                                if (Database.IsExtended (rtypex)) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_xr_" + rtypex.Id + " ~ra_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidx + "id = " + lhboidx);
                                } else {
                                    sb.AppendLine ("LEFT OUTER JOIN t_relinst ~ra_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidx + "id = " + lhboidx + " AND ~ra_" + srkey + ".c_reltypeid = " + rtypex.Id);
                                }
                            }
                        }
                    }

                    // Further joins of all subpaths required by fields.
                    for (int jix = 0; jix < subpaths.Count; jix++) {
                        JoinSubpath sp = subpaths[jix];
                        if (!sp.IsIdentical) {
                            for (int kix = sp.SharedLength; kix < sp.Steps.Count; kix++) {
                                IRelType rtypex = Database.GetRelTypeByName (sp.Steps[kix].RelTypeName);
                                string srkey = ps + "_" + jix + "_" + kix;
                                string rboidxx = sp.Steps[kix].RelDirection == RelDirection.Forward ? "to" : "from";
                                JoinAddStepInfo st = sp.Steps[kix];
                                if (st.OuterObj) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_objinst ~oa_" + srkey + " ON ~ra_" + srkey + ".c_obj" + rboidxx + "id = ~oa_" + srkey + ".c_id");
                                }
                                if (st.OuterObjType) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_objtype ~ota_" + srkey + " ON ~oa_" + srkey + ".c_objtypeid = ~ota_" + srkey + ".c_id");
                                }
                                if (st.OuterRelType) {
                                    if (Database.IsExtended (rtypex)) {
                                        sb.AppendLine ("LEFT OUTER JOIN t_reltype ~rta_" + srkey + " ON " + rtypex.Id + " = ~rta_" + srkey + ".c_id");
                                    } else {
                                        sb.AppendLine ("LEFT OUTER JOIN t_reltype ~rta_" + srkey + " ON ~ra_" + srkey + ".c_reltypeid = ~rta_" + srkey + ".c_id");
                                    }
                                }
                                if (st.OuterFolder) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_folder ~fa_" + srkey + " ON ~oa_" + srkey + ".c_folderid = ~fa_" + srkey + ".c_id");
                                }
                                if (st.OuterFile) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_file ~fva_" + srkey + " ON ~oa_" + srkey + ".c_id = ~fva_" + srkey + ".c_objid");
                                }
                                if (st.OuterFileContent) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_filecontent ~fca_" + srkey + " ON ~fva_" + srkey + ".c_contentid = ~fca_" + srkey + ".c_id");
                                }
                                if (st.OuterAlias) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_alias_object ~ka_" + srkey + " ON ~oa_" + srkey + ".c_id = ~ka_" + srkey + ".c_id");
                                }
                                if (st.OuterLock) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_lock ~la_" + srkey + " ON ~oa_" + srkey + ".c_id = ~la_" + srkey + ".c_objid");
                                }
                                if (st.OuterCreator) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~opca_" + srkey + " ON ~oa_" + srkey + ".c_crtd_by = ~opca_" + srkey + ".c_id");
                                }
                                if (st.OuterModifier) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~opma_" + srkey + " ON ~oa_" + srkey + ".c_mdfd_by = ~opma_" + srkey + ".c_id");
                                }
                                if (st.OuterLocker) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~pla_" + srkey + " ON ~la_" + srkey + ".c_userid = ~pla_" + srkey + ".c_id");
                                }
                                if (st.OuterRelCreator) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~rpca_" + srkey + " ON ~ra_" + srkey + ".c_crtd_by = ~rpca_" + srkey + ".c_id");
                                }
                                if (st.OuterRelModifier) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_partyinfo ~rpma_" + srkey + " ON ~ra_" + srkey + ".c_mdfd_by = ~rpma_" + srkey + ".c_id");
                                }
                                foreach (string s in st.OuterExtObjTypes) {
                                    sb.AppendLine ("LEFT OUTER JOIN t_xo_" + s + " ~xoa_" + srkey + "_" + s + " ON ~oa_" + srkey + ".c_id = ~xoa_" + srkey + "_" + s + ".c_id");
                                }
                                foreach (string s in st.OuterObjAttrs) {
                                    string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Object);
                                    sb.AppendLine ("LEFT OUTER JOIN " + attrsheet + " ~aa_" + srkey + "_" + s + " ON ~oa_" + srkey + ".c_id = ~aa_" + srkey + "_" + s + ".c_objid AND ~aa_" + srkey + "_" + s + ".c_attrdefid = " + s);
                                }
                                foreach (string s in st.OuterRelAttrs) {
                                    string attrsheet = PGetAttrSheetForAttrType (s, JoinItemType.Relationship);
                                    sb.AppendLine ("LEFT OUTER JOIN " + attrsheet + " ~ba_" + srkey + "_" + s + " ON ~ra_" + srkey + ".c_id = ~ba_" + srkey + "_" + s + ".c_relid AND ~ba_" + srkey + "_" + s + ".c_attrdefid = " + s);
                                }
                            }
                        }
                    }
                }
            }

            // Provided parameter symbol(s)
            string qvpsy = IsOracle ? ":" : "@";
            // SQL parameters become symbols whose expression is the parameter marker, e.g. @~sp_0
            // for the first one outside Oracle. SQL constraints can then write {name} to use them.
            for (int i = 0; i < Spec.SqlParameters.Count; i++) {
                PAddProdSym (Spec.SqlParameters[i].Name, qvpsy + "~sp_" + i);
            }

            // Outermost WHERE-Conditions on path anchors.
            for (int pix = 0; pix < Spec.Paths.Count; pix++) {
                // The anchor sits at the end of step 0 away from the root: from for a forward
                // step, to for a backward one.
                string relOper = Spec.Paths[pix].Steps[0].RelDirection == RelDirection.Forward ? "from" : "to";
                string lhboid = "~r_" + pix + "_0.c_obj" + relOper + "id";

                string v = string.Empty;
                // A set anchor compares against an array parameter in the dialect's form: an
                // Oracle collection table, a PostgreSQL ANY over an array, or a SQL Server table
                // variable.
                if (Spec.Paths[pix].AnchorType == JoinAnchorType.Set) {
                    if (IsOracle) {
                        v = lhboid + " IN (SELECT /*+ CARDINALITY(t, 100) */ t.column_value FROM TABLE(l_table_~anchor_" + pix + ") t) ";
                    } else if (IsPostgreSql) {
                        v = lhboid + " = ANY(@~anchor_" + pix + ")";
                    } else if (IsMsSql) {
                        v = lhboid + " IN (SELECT c_value FROM @t_set_~anchor_" + pix + ")";
                    } else {
                        ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Database implementation not supported by FindQuery.");
                    }
                    // The array parameter goes into the shared list, so the outermost query
                    // declares it in its prolog or block.
                    ProvidedSymbolParameters.Add (new StoredProcParam (Prefix, "~anchor_" + pix, ParameterType.Int, AttrValueType.Integer, false));
                } else {
                    // A single anchor is a plain equality with the parameter ~anchor_<path>.
                    v = lhboid + " = " + qvpsy + "~anchor_" + pix;
                }
                // The first path opens the WHERE clause, and every later condition, here and
                // below, starts with AND. The text therefore relies on the spec having at least
                // one path.
                sb.AppendLine ((pix == 0 ? "WHERE " : "AND ") + v);
            }

            // Create WHERE constraints.
            for (int pix = 0; pix < Spec.Paths.Count; pix++) {
                for (int six = 0; six < Spec.Paths[pix].Steps.Count; six++) {
                    // Steps without a constraint list are skipped here.
                    if (Spec.Paths[pix].Steps[six].Constraints != null) {
                        for (int cix = 0; cix < Spec.Paths[pix].Steps[six].Constraints.Count; cix++) {
                            JoinConstraint c = Spec.Paths[pix].Steps[six].Constraints[cix];
                            string constraint = "";
                            AttrValueType constraintAVT = AttrValueType.String;

                            // Direct constraints read columns from the step's own aliases. The
                            // root remapping and alias choice mirror the output column list.
                            if (c.AddSteps == null || c.AddSteps.Count == 0) {
                                if (c.ItemType == JoinItemType.Object) {
                                    // Root-object constraints use the aliases at path 0's last
                                    // step, where PMarkStepConstraint recorded their joins.
                                    bool isRoot = six == Spec.Paths[pix].Steps.Count - 1;
                                    string ps = isRoot ? "0_" + (Spec.Paths[0].Steps.Count - 1) : pix + "_" + six;
                                    string stpStr = isRoot ? "" : "_" + ps;

                                    switch (c.FieldType) {
                                        case JoinFieldType.Id:
                                            constraintAVT = AttrValueType.Integer;
                                            // Id reads this path's own step relationship, even for
                                            // the root. For the root, that end is joined to
                                            // ~o.c_id, so the value equals the root id.
                                            constraint = "~r_" + pix + "_" + six + ".c_obj" + (Spec.Paths[pix].Steps[six].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                            break;
                                        case JoinFieldType.Name:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~o" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.Description:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~o" + stpStr + ".c_descr";
                                            break;
                                        case JoinFieldType.TypeId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~o" + stpStr + ".c_objtypeid";
                                            break;
                                        case JoinFieldType.FolderId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~o" + stpStr + ".c_folderid";
                                            break;
                                        case JoinFieldType.CreatedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~opc_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.CreatedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~o" + stpStr + ".c_crtd_on";
                                            break;
                                        case JoinFieldType.ModifiedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~opm_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.ModifiedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~o" + stpStr + ".c_mdfd_on";
                                            break;
                                        case JoinFieldType.LockedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~pl_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.LockedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~l_" + ps + ".c_timestamp";
                                            break;
                                        case JoinFieldType.ObjTypeName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ot_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.ObjTypeDisplayName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ot_" + ps + ".c_dispname";
                                            break;
                                        case JoinFieldType.FolderName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~f_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.FolderParentId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~f_" + ps + ".c_parentid";
                                            break;
                                        case JoinFieldType.ContentVersion:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fv_" + ps + ".c_version";
                                            break;
                                        case JoinFieldType.ContentFilename:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fv_" + ps + ".c_filename";
                                            break;
                                        case JoinFieldType.ContentId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fv_" + ps + ".c_contentid";
                                            break;
                                        case JoinFieldType.ContentVaultId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fc_" + ps + ".c_vaultid";
                                            break;
                                        case JoinFieldType.ContentUuid:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fc_" + ps + ".c_uuid";
                                            break;
                                        case JoinFieldType.ContentSize:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fc_" + ps + ".c_size";
                                            break;
                                        case JoinFieldType.ContentChecksum:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fc_" + ps + ".c_hash";
                                            break;
                                        case JoinFieldType.Alias:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~k_" + ps + ".c_aliasid";
                                            break;
                                        // The comparison type follows the attribute's declared
                                        // value type, which later picks the SQL operator in
                                        // PConstraintSql.
                                        case JoinFieldType.Attribute: {
                                            IAttrDef attrDef = Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                                            IAttrType attrType = attrDef.AttrType;
                                            constraintAVT = attrType.ValueType;
                                            if (Database.IsExtended (attrDef.ObjType)) {
                                                constraint = "~xo_" + ps + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                            } else {
                                                constraint = "~a_" + ps + "_" + attrDef.Id + ".c_value";
                                            }
                                            break;
                                        }
                                        default:
                                            throw ExceptionHelper.CreateDatabaseError4700 (null, Spec.Name,
                                                "Constraint specification mismatch: ItemType=Object, FieldType=" + c.FieldType + ".");
                                    }
                                } else {
                                    // Relationship constraints stay on this path's step, as
                                    // relationship fields do.
                                    string ps = pix + "_" + six;
                                    switch (c.FieldType) {
                                        case JoinFieldType.Id:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~r_" + ps + ".c_id";
                                            break;
                                        case JoinFieldType.Description:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~r_" + ps + ".c_descr";
                                            break;
                                        case JoinFieldType.TypeId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~r_" + ps + ".c_reltypeid";
                                            break;
                                        case JoinFieldType.CreatedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rpc_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.CreatedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~r_" + ps + ".c_crtd_on";
                                            break;
                                        case JoinFieldType.ModifiedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rpm_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.ModifiedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~r_" + ps + ".c_mdfd_on";
                                            break;
                                        case JoinFieldType.Position:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~r_" + ps + ".c_posfrom";
                                            break;
                                        case JoinFieldType.PositionAlt:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~r_" + ps + ".c_posto";
                                            break;
                                        case JoinFieldType.ObjTypeName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rt_" + ps + ".c_name";
                                            break;
                                        case JoinFieldType.ObjTypeDisplayName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rt_" + ps + ".c_dispname";
                                            break;
                                        case JoinFieldType.Attribute: {
                                            IRelAttrDef relAttrDef = Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                                            IAttrType attrType = relAttrDef.AttrType;
                                            constraintAVT = attrType.ValueType;
                                            if (Database.IsExtended (relAttrDef.RelType)) {
                                                constraint = "~r_" + ps + ".c_a_" + relAttrDef.Id;
                                            } else {
                                                constraint = "~b_" + ps + "_" + relAttrDef.Id + ".c_value";
                                            }
                                            break;
                                        }
                                        default:
                                            throw ExceptionHelper.CreateDatabaseError4700 (null, Spec.Name,
                                                "Constraint specification mismatch: ItemType=Relationship, FieldType=" + c.FieldType + ".");
                                    }
                                    // Extended relationship types have no type column; use the type id itself.
                                    IRelType rtype = Database.GetRelTypeByName (Spec.Paths[pix].Steps[six].RelTypeName);
                                    // Only Id and TypeId are affected. Id is reported as an error
                                    // even though the switch produced a c_id expression for it.
                                    if (Database.IsExtended (rtype)) {
                                        if (c.FieldType == JoinFieldType.Id) {
                                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Relationship constraints containing field type [Id] not possible with extended relationship type.");
                                        } else if (c.FieldType == JoinFieldType.TypeId) {
                                            constraint = rtype.Id;
                                        }
                                    }
                                }
                            } else {
                                // Constraint using additional steps; find the corresponding subpath.
                                int jn = -1;
                                // Subpaths of root-level constraints were collected at path 0's
                                // last step; the others sit at their own step.
                                bool spIsRoot = six == Spec.Paths[pix].Steps.Count - 1;
                                int spix = spIsRoot ? 0 : pix;
                                int ssix = spIsRoot ? Spec.Paths[0].Steps.Count - 1 : six;
                                JoinSubpath pProperSubpath = null;
                                // Finds the subpath built from this very constraint object. At
                                // most one exists per list.
                                for (int i = 0; i < StepInfos[spix][ssix].Subpaths.Count; i++) {
                                    if (c == StepInfos[spix][ssix].Subpaths[i].Constraint) {
                                        jn = i;
                                        pProperSubpath = StepInfos[spix][ssix].Subpaths[jn];
                                    }
                                }
                                // Switch to proper subpath, if this subpath is identical with another subpath.
                                if (pProperSubpath.IsIdentical) {
                                    jn = pProperSubpath.SharedIndex;
                                    pProperSubpath = StepInfos[spix][ssix].Subpaths[jn];
                                }

                                // Key of the alias at the end of the chain, e.g. 0_1_0_2 for
                                // subpath 0 of path 0 step 1 with three extra steps.
                                string stpStr = spix + "_" + ssix + "_" + jn + "_" + (c.AddSteps.Count - 1);

                                // The column choice mirrors the direct constraint case with the
                                // a-suffixed aliases. As for fields, an identical subpath has been
                                // swapped for the one it shares.
                                if (c.ItemType == JoinItemType.Object) {
                                    switch (c.FieldType) {
                                        case JoinFieldType.Id:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~ra_" + stpStr + ".c_obj" + (c.AddSteps[c.AddSteps.Count - 1].RelDirection == RelDirection.Forward ? "to" : "from") + "id";
                                            break;
                                        case JoinFieldType.Name:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~oa_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.Description:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~oa_" + stpStr + ".c_descr";
                                            break;
                                        case JoinFieldType.TypeId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~oa_" + stpStr + ".c_objtypeid";
                                            break;
                                        case JoinFieldType.FolderId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~oa_" + stpStr + ".c_folderid";
                                            break;
                                        case JoinFieldType.CreatedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~opca_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.CreatedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~oa_" + stpStr + ".c_crtd_on";
                                            break;
                                        case JoinFieldType.ModifiedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~opma_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.ModifiedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~oa_" + stpStr + ".c_mdfd_on";
                                            break;
                                        case JoinFieldType.LockedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~pla_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.LockedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~la_" + stpStr + ".c_timestamp";
                                            break;
                                        case JoinFieldType.ObjTypeName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ota_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.ObjTypeDisplayName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ota_" + stpStr + ".c_dispname";
                                            break;
                                        case JoinFieldType.FolderName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fa_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.FolderParentId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fa_" + stpStr + ".c_parentid";
                                            break;
                                        case JoinFieldType.ContentVersion:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fva_" + stpStr + ".c_version";
                                            break;
                                        case JoinFieldType.ContentFilename:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fva_" + stpStr + ".c_filename";
                                            break;
                                        case JoinFieldType.ContentId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fva_" + stpStr + ".c_contentid";
                                            break;
                                        case JoinFieldType.ContentVaultId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fca_" + stpStr + ".c_vaultid";
                                            break;
                                        case JoinFieldType.ContentUuid:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fca_" + stpStr + ".c_uuid";
                                            break;
                                        case JoinFieldType.ContentSize:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~fca_" + stpStr + ".c_size";
                                            break;
                                        case JoinFieldType.ContentChecksum:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~fca_" + stpStr + ".c_hash";
                                            break;
                                        case JoinFieldType.Alias:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ka_" + stpStr + ".c_aliasid";
                                            break;
                                        case JoinFieldType.Attribute: {
                                            IAttrDef attrDef = Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                                            IAttrType attrType = attrDef.AttrType;
                                            constraintAVT = attrType.ValueType;
                                            if (Database.IsExtended (attrDef.ObjType)) {
                                                constraint = "~xoa_" + stpStr + "_" + attrDef.ObjType.Id + ".c_a_" + attrDef.Id;
                                            } else {
                                                constraint = "~aa_" + stpStr + "_" + attrDef.Id + ".c_value";
                                            }
                                            break;
                                        }
                                        default:
                                            throw ExceptionHelper.CreateDatabaseError4700 (null, Spec.Name,
                                                "Constraint specification mismatch: ItemType=Object, FieldType=" + c.FieldType + ".");
                                    }
                                } else {
                                    switch (c.FieldType) {
                                        case JoinFieldType.Id:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~ra_" + stpStr + ".c_id";
                                            break;
                                        case JoinFieldType.Description:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~ra_" + stpStr + ".c_descr";
                                            break;
                                        case JoinFieldType.TypeId:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~ra_" + stpStr + ".c_reltypeid";
                                            break;
                                        case JoinFieldType.CreatedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rpca_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.CreatedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~ra_" + stpStr + ".c_crtd_on";
                                            break;
                                        case JoinFieldType.ModifiedByLogin:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rpma_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.ModifiedOn:
                                            constraintAVT = AttrValueType.DateTime;
                                            constraint = "~ra_" + stpStr + ".c_mdfd_on";
                                            break;
                                        case JoinFieldType.Position:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~ra_" + stpStr + ".c_posfrom";
                                            break;
                                        case JoinFieldType.PositionAlt:
                                            constraintAVT = AttrValueType.Integer;
                                            constraint = "~ra_" + stpStr + ".c_posto";
                                            break;
                                        case JoinFieldType.ObjTypeName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rta_" + stpStr + ".c_name";
                                            break;
                                        case JoinFieldType.ObjTypeDisplayName:
                                            constraintAVT = AttrValueType.String;
                                            constraint = "~rta_" + stpStr + ".c_dispname";
                                            break;
                                        case JoinFieldType.Attribute: {
                                            IRelAttrDef relAttrDef = Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                                            IAttrType attrType = relAttrDef.AttrType;
                                            constraintAVT = attrType.ValueType;
                                            if (Database.IsExtended (relAttrDef.RelType)) {
                                                constraint = "~ra_" + stpStr + ".c_a_" + relAttrDef.Id;
                                            } else {
                                                constraint = "~ba_" + stpStr + "_" + relAttrDef.Id + ".c_value";
                                            }
                                            break;
                                        }
                                        default:
                                            throw ExceptionHelper.CreateDatabaseError4700 (null, Spec.Name,
                                                "Constraint specification mismatch: ItemType=Relationship, FieldType=" + c.FieldType + ".");
                                    }
                                    // Check if relationship type is extended and replace reltype with its id.
                                    IRelType rtype = Database.GetRelTypeByName (c.AddSteps[c.AddSteps.Count - 1].RelTypeName);
                                    if (Database.IsExtended (rtype)) {
                                        if (c.FieldType == JoinFieldType.Id) {
                                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Relationship constraints containing field type [Id] not possible with extended relationship type.");
                                        } else if (c.FieldType == JoinFieldType.TypeId) {
                                            constraint = rtype.Id;
                                        }
                                    }
                                }
                            }

                            // Symbol constraints emit no condition. They make a column available
                            // by name, and their marking still makes the joins behind that column
                            // inner joins.
                            if (c.ConstraintType != JoinConstraintType.Symbol) {
                                // Parameter names encode path, step and constraint index plus 0 or
                                // 1 for the second operand, so they are unique within the query.
                                // After the tilde is replaced, they match the names entered into
                                // PInit below.
                                string constraintSql = PConstraintSql (c, constraint, c.ConstraintType, constraintAVT,
                                    "~cp_" + pix + "_" + six + "_" + cix + "_0", "~cp_" + pix + "_" + six + "_" + cix + "_1");
                                sb.AppendLine ("AND " + constraintSql);
                            }
                            // Named constraints of any type also become symbols. The stored
                            // expression is the constraint's column, not the condition.
                            if (!string.IsNullOrEmpty (c.Name)) {
                                PAddProdSym (c.Name, constraint);
                            }
                        }
                    }
                }
            }

            // Add SQL constraints.
            for (int pix = 0; pix < Spec.SqlConstraints.Count; pix++) {
                // Each {symbol} in the expression is replaced textually by its SQL expression.
                // This covers fields, constraints, SQL parameters and any enclosing or earlier
                // nested query. Braces with an unknown name stay as written.
                string expr = Spec.SqlConstraints[pix].SqlExpression;

                // Replace provided symbols, if any.
                foreach (string sym in ProvidedQuerySymbols.Keys) {
                    expr = expr.Replace ("{" + sym + "}", ProvidedQuerySymbols[sym]);
                }
                sb.AppendLine ("AND (" + expr + ")");
            }

            // Limits the root object to rows the user given by ~userid may access with at least
            // level ~minauthlevel. The target decides whether object, policy or folder ACLs apply.
            if (Spec.CheckAuthorization) {
                if (Spec.AuthorizationTarget == AuthorizedItemType.Object) {
                    sb.AppendLine ("AND ~o.c_id IN");
                    sb.AppendLine ("    ( SELECT     ~acl.c_objid");
                    sb.AppendLine ("      FROM       t_obj_acl      ~acl");
                    sb.AppendLine ("      INNER JOIN t_member_cache ~uc  ON ~acl.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine ("      WHERE      ~acl.c_auth   >= " + qvpsy + "~minauthlevel");
                    sb.AppendLine ("      AND        ~uc.c_userid   = " + qvpsy + "~userid )");
                } else if (Spec.AuthorizationTarget == AuthorizedItemType.Policy) {
                    // Special join with policy assignment.
                    sb.AppendLine ("AND EXISTS");
                    // The policy variants use the plain aliases po, acl, mc and qla, without a
                    // tilde, so they are never prefixed. They are scoped to their EXISTS subquery.
                    sb.AppendLine ("    ( SELECT 1");
                    sb.AppendLine ("      FROM t_policy_obj_ass po");
                    sb.AppendLine ("      WHERE po.c_objid = ~o.c_id");
                    sb.AppendLine ("      AND po.c_policyid IN");
                    sb.AppendLine ("        ( SELECT acl.c_policyid");
                    sb.AppendLine ("          FROM t_pol_acl acl");
                    sb.AppendLine ("          INNER JOIN t_member_cache mc ON acl.c_partyid = mc.c_partyid");
                    sb.AppendLine ("          WHERE acl.c_auth >= " + qvpsy + "~minauthlevel");
                    sb.AppendLine ("          AND   mc.c_userid = " + qvpsy + "~userid");
                    sb.AppendLine ("        )");
                    sb.AppendLine ("    )");
                } else { // AuthorizedItemType.Folder
                    // Any remaining target is treated as Folder. PValidateSpec allows only the
                    // three targets.
                    sb.AppendLine ("AND ~o.c_folderid IN");
                    sb.AppendLine ("    ( SELECT     ~acl.c_folderid");
                    sb.AppendLine ("      FROM       t_fol_acl      ~acl");
                    sb.AppendLine ("      INNER JOIN t_member_cache ~uc  ON ~acl.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine ("      WHERE      ~acl.c_auth   >= " + qvpsy + "~minauthlevel");
                    sb.AppendLine ("      AND        ~uc.c_userid   = " + qvpsy + "~userid )");
                }
            }

            if (Spec.CheckQualifications.Count > 0) {
                // Qualification checks use the same three targets. The comparison on c_qualiid is
                // built by QueryImplUtils from the required qualifications.
                string qconstr = QueryImplUtils.BuildQualificationComparison (Database, Spec.CheckQualifications.ToArray ());
                if (Spec.QualificationTarget == AuthorizedItemType.Object) {
                    sb.AppendLine ("AND ~o.c_id IN");
                    sb.AppendLine ("    ( SELECT     ~qa.c_objid");
                    sb.AppendLine ("      FROM       t_obj_qlass    ~qa");
                    sb.AppendLine ("      INNER JOIN t_member_cache ~uc  ON ~qa.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine ("      WHERE      ~qa.c_qualiid  " + qconstr);
                    sb.AppendLine ("      AND        ~uc.c_userid   = " + qvpsy + "~userid )");
                } else if (Spec.QualificationTarget == AuthorizedItemType.Policy) {
                    // Special join with policy assignment.
                    sb.AppendLine ("AND EXISTS");
                    sb.AppendLine ("    ( SELECT 1");
                    sb.AppendLine ("      FROM t_policy_obj_ass po");
                    sb.AppendLine ("      WHERE po.c_objid = ~o.c_id");
                    sb.AppendLine ("      AND po.c_policyid IN");
                    sb.AppendLine ("        ( SELECT qla.c_policyid");
                    sb.AppendLine ("          FROM t_pol_qlass qla");
                    sb.AppendLine ("          INNER JOIN t_member_cache mc ON qla.c_partyid = mc.c_partyid");
                    sb.AppendLine ("          WHERE qla.c_qualiid " + qconstr);
                    sb.AppendLine ("          AND   mc.c_userid = " + qvpsy + "~userid");
                    sb.AppendLine ("        )");
                    sb.AppendLine ("    )");
                } else { // AuthorizedItemType.Folder
                    sb.AppendLine ("AND ~o.c_folderid IN");
                    sb.AppendLine ("    ( SELECT     ~qa.c_folderid");
                    sb.AppendLine ("      FROM       t_fol_qlass    ~qa");
                    sb.AppendLine ("      INNER JOIN t_member_cache ~uc  ON ~qa.c_partyid  = ~uc.c_partyid");
                    sb.AppendLine ("      WHERE      ~qa.c_qualiid  " + qconstr);
                    sb.AppendLine ("      AND        ~uc.c_userid   = " + qvpsy + "~userid )");
                }
            }

            // GROUP BY
            List<int> groupedFieldIndices = new List<int> ();
            // Fields with a non-negative GroupPriority are grouped. PValidateSpec refuses grouping
            // and aggregation together with paging or counting.
            for (int ix = 0; ix < Spec.Fields.Count; ix++) {
                if (Spec.Fields[ix].GroupPriority >= 0) {
                    groupedFieldIndices.Add (ix);
                }
            }
            if (groupedFieldIndices.Count > 0) {
                // Sort by group priority.
                groupedFieldIndices.Sort (delegate (int a, int b) {
                    return Spec.Fields[a].GroupPriority.CompareTo (Spec.Fields[b].GroupPriority);
                });
                // Create groupby clause.
                string gbc = "";
                for (int ix = 0; ix < groupedFieldIndices.Count; ix++) {
                    // GROUP BY repeats the source expressions, not the ~fd_ aliases. For an Object
                    // field only its id expression is listed.
                    gbc += ((ix > 0) ? ", " : "") + fdns[groupedFieldIndices[ix]];
                }
                sb.AppendLine ("GROUP BY " + gbc);
            }

            // ORDER BY 
            if (!Spec.IsCount) {
                // Position sorting comes first, in path and step order, and is always ascending.
                // PValidateSpec forbids it together with DISTINCT; these columns are not in the
                // SELECT list.
                List<KeyValuePair<string, RelDirection>> outputPosFields = new List<KeyValuePair<string, RelDirection>> ();
                for (int ix = 0; ix < Spec.Paths.Count; ix++) {
                    for (int jx = 0; jx < Spec.Paths[ix].Steps.Count; jx++) {
                        if (Spec.Paths[ix].Steps[jx].SortByPosition) {
                            outputPosFields.Add (new KeyValuePair<string, RelDirection> (
                                "~r_" + ix + "_" + jx, Spec.Paths[ix].Steps[jx].RelDirection));
                        }
                    }
                }
                // Fields with a non-negative SortPriority are kept together with their index, so
                // their ~fd_ alias can be written.
                List<KeyValuePair<int, JoinField>> outputSortPriFields = new List<KeyValuePair<int, JoinField>> ();
                for (int ix = 0; ix < Spec.Fields.Count; ix++) {
                    if (Spec.Fields[ix].SortPriority >= 0) {
                        outputSortPriFields.Add (new KeyValuePair<int, JoinField> (ix, Spec.Fields[ix]));
                    }
                }
                // Also sorted with the unstable List.Sort, so equal priorities have no fixed
                // order.
                outputSortPriFields.Sort (delegate (KeyValuePair<int, JoinField> a, KeyValuePair<int, JoinField> b) {
                    return a.Value.SortPriority.CompareTo (b.Value.SortPriority);
                });
                // No ORDER BY is written when neither source contributes a key.
                if (outputPosFields.Count + outputSortPriFields.Count > 0) {
                    bool first = true;
                    string obc = "";
                    for (int ix = 0; ix < outputPosFields.Count; ix++) {
                        // A forward step sorts by c_posto, a backward one by c_posfrom. Example: a
                        // forward step 1 of path 0 plus field 2 with SortPriority 0 give ORDER BY
                        // ~r_0_1.c_posto ASC, ~fd_2 followed by the keyword from GetSqlSortOrder.
                        obc += (first ? "" : ", ") + outputPosFields[ix].Key + ".c_pos" +
                            (outputPosFields[ix].Value == RelDirection.Forward ? "to" : "from") + " ASC";
                        first = false;
                    }
                    for (int ix = 0; ix < outputSortPriFields.Count; ix++) {
                        // Sorting refers to output aliases. An Object field sorts by its id column
                        // ~fd_i_0.
                        obc += ((first) ? "" : ", ") + "~fd_" + outputSortPriFields[ix].Key +
                            (outputSortPriFields[ix].Value.FieldType == JoinFieldType.Object ? "_0" : "") + " " +
                            QueryImplUtils.GetSqlSortOrder (Database.Database.DatabaseFamily, Spec.Name, outputSortPriFields[ix].Value.SortOrder);
                        first = false;
                    }
                    sb.AppendLine ("ORDER BY " + obc);
                }
            }
            // Paging appends OFFSET/FETCH with parameters pg_offset and pg_rows. They carry no
            // tilde and so are not prefixed. Validation guarantees a sort key, so an ORDER BY
            // always comes before them.
            if (!Spec.IsCount && Spec.IsPaged) {
                sb.AppendLine ("OFFSET " + qvpsy + "pg_offset ROWS FETCH NEXT " + qvpsy + "pg_rows ROWS ONLY");
            }
            // Unpaged Oracle and PostgreSQL queries end with a row-limit placeholder. SQL Server
            // uses the top placeholder after SELECT instead.
            if (!Spec.IsCount && !Spec.IsPaged) {
                if (IsOracle || IsPostgreSql) {
                    sb.AppendLine ("${fetch_first_rows_only}");
                }
            }

            // Closes the derived table that the count wrapper opened.
            if (Spec.IsCount) {
                sb.AppendLine (") to_be_counted");
            }

            // Constraint value parameters.
            for (int pix = 0; pix < Spec.Paths.Count; pix++) {
                // Runs after the WHERE pass, so parameters of nested subqueries are already in
                // PInit.
                for (int six = 0; six < Spec.Paths[pix].Steps.Count; six++) {
                    if (Spec.Paths[pix].Steps[six].Constraints != null) {
                        for (int cix = 0; cix < Spec.Paths[pix].Steps[six].Constraints.Count; cix++) {
                            JoinConstraint c = Spec.Paths[pix].Steps[six].Constraints[cix];

                            // Determine attribute type.
                            AttrValueType atype = AttrValueType.String;
                            // The parameter value type is derived from the field type. Position,
                            // PositionAlt, ContentVersion and ContentSize give Integer, the three
                            // timestamps give DateTime, Attribute gives the attribute's value
                            // type, and every other type stays String. This table is kept apart
                            // from the one used for the WHERE text.
                            if (c.FieldType == JoinFieldType.Id ||
                                    c.FieldType == JoinFieldType.Name ||
                                    c.FieldType == JoinFieldType.Description ||
                                    c.FieldType == JoinFieldType.TypeId ||
                                    c.FieldType == JoinFieldType.ObjTypeName ||
                                    c.FieldType == JoinFieldType.ObjTypeDisplayName ||
                                    c.FieldType == JoinFieldType.FolderId ||
                                    c.FieldType == JoinFieldType.FolderName ||
                                    c.FieldType == JoinFieldType.FolderParentId ||
                                    c.FieldType == JoinFieldType.ContentFilename ||
                                    c.FieldType == JoinFieldType.ContentId ||
                                    c.FieldType == JoinFieldType.ContentVaultId ||
                                    c.FieldType == JoinFieldType.ContentUuid ||
                                    c.FieldType == JoinFieldType.ContentChecksum ||
                                    c.FieldType == JoinFieldType.Alias ||
                                    c.FieldType == JoinFieldType.ModifiedByLogin ||
                                    c.FieldType == JoinFieldType.CreatedByLogin ||
                                    c.FieldType == JoinFieldType.LockedByLogin) {
                                atype = AttrValueType.String;
                            } else if (c.FieldType == JoinFieldType.Position ||
                                    c.FieldType == JoinFieldType.PositionAlt) {
                                atype = AttrValueType.Integer;
                            } else if (c.FieldType == JoinFieldType.ContentVersion ||
                                    c.FieldType == JoinFieldType.ContentSize) {
                                atype = AttrValueType.Integer;
                            } else if (c.FieldType == JoinFieldType.CreatedOn ||
                                    c.FieldType == JoinFieldType.ModifiedOn ||
                                    c.FieldType == JoinFieldType.LockedOn) {
                                atype = AttrValueType.DateTime;
                            } else if (c.FieldType == JoinFieldType.Attribute) {
                                if (c.ItemType == JoinItemType.Object) {
                                    atype = Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName).AttrType.ValueType;
                                } else {
                                    atype = Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName).AttrType.ValueType;
                                }
                            }

                            // The caller's Parameter0Name maps to the SQL name without the marker.
                            // Example: with prefix q_, constraint 2 of path 0 step 1 maps to
                            // q_cp_0_1_2_0, matching @q_cp_0_1_2_0 in the text.
                            if (!string.IsNullOrEmpty (c.Parameter0Name)) {
                                PInit.Parameters[c.Parameter0Name] = new QueryParameterMap.Entry (
                                    Prefix + "cp_" + pix + "_" + six + "_" + cix + "_0", atype);
                            }
                            if (!string.IsNullOrEmpty (c.Parameter1Name)) {
                                PInit.Parameters[c.Parameter1Name] = new QueryParameterMap.Entry (
                                    Prefix + "cp_" + pix + "_" + six + "_" + cix + "_1", atype);
                            }
                        }
                    }
                }
            }

            // Provided SQL value constraint parameters.
            for (int i = 0; i < Spec.SqlParameters.Count; i++) {
                // SQL parameters map their own name to the prefixed sp_<index> name and their
                // declared value type.
                PInit.Parameters[Spec.SqlParameters[i].Name] = new QueryParameterMap.Entry (
                    Prefix + "sp_" + i, Spec.SqlParameters[i].ValueType);
            }

            // List of output field value types.
            for (int ix = 0; ix < Spec.Fields.Count; ix++) {
                // Same derivation as for constraint parameters. An Object field also stays String,
                // although it outputs eleven columns.
                AttrValueType type = AttrValueType.String;

                if (Spec.Fields[ix].FieldType == JoinFieldType.Id ||
                    Spec.Fields[ix].FieldType == JoinFieldType.Name ||
                    Spec.Fields[ix].FieldType == JoinFieldType.Description ||
                    Spec.Fields[ix].FieldType == JoinFieldType.TypeId ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ObjTypeName ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ObjTypeDisplayName ||
                    Spec.Fields[ix].FieldType == JoinFieldType.FolderId ||
                    Spec.Fields[ix].FieldType == JoinFieldType.FolderName ||
                    Spec.Fields[ix].FieldType == JoinFieldType.FolderParentId ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ContentFilename ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ContentId ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ContentVaultId ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ContentUuid ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ContentChecksum ||
                    Spec.Fields[ix].FieldType == JoinFieldType.Alias ||
                    Spec.Fields[ix].FieldType == JoinFieldType.ModifiedByLogin ||
                    Spec.Fields[ix].FieldType == JoinFieldType.CreatedByLogin ||
                    Spec.Fields[ix].FieldType == JoinFieldType.LockedByLogin) {
                    type = AttrValueType.String;
                } else if (Spec.Fields[ix].FieldType == JoinFieldType.Position ||
                        Spec.Fields[ix].FieldType == JoinFieldType.PositionAlt) {
                    type = AttrValueType.Integer;
                } else if (Spec.Fields[ix].FieldType == JoinFieldType.ContentVersion ||
                        Spec.Fields[ix].FieldType == JoinFieldType.ContentSize) {
                    type = AttrValueType.Integer;
                } else if (Spec.Fields[ix].FieldType == JoinFieldType.CreatedOn ||
                        Spec.Fields[ix].FieldType == JoinFieldType.ModifiedOn ||
                        Spec.Fields[ix].FieldType == JoinFieldType.LockedOn) {
                    type = AttrValueType.DateTime;
                } else if (Spec.Fields[ix].FieldType == JoinFieldType.Attribute) {
                    if (Spec.Fields[ix].ItemType == JoinItemType.Object) {
                        type = Database.GetObjTypeByName (Spec.Fields[ix].AttrDefDeclTypeName).GetAttrDefByName (Spec.Fields[ix].AttrDefName).AttrType.ValueType;
                    } else {
                        type = Database.GetRelTypeByName (Spec.Fields[ix].AttrDefDeclTypeName).GetAttrDefByName (Spec.Fields[ix].AttrDefName).AttrType.ValueType;
                    }
                }
                FieldTypes.Add (type);
            }

            // Result.
            string assqlq = sb.ToString ();
            // Only the outermost query on SQL Server prepends declarations for the pooled array
            // parameters. This happens before the tilde replacement, so tildes in the prolog get
            // the prefix too.
            if (!IsSubquery && IsMsSql) {
                assqlq = QueryImplUtils.BuildArrayParamPrologSql (ProvidedSymbolParameters) + assqlq;
            }
            // Text from QEJoin subqueries was already prefixed by their own instance and holds no
            // tilde, so only this level's names change.
            assqlq = assqlq.Replace ("~", Prefix);
            // Set constraints embed a subquery's text inside IN (...), so with IsSubquery set the
            // row-limit placeholders are removed. Otherwise they are returned unchanged.
            if (IsSubquery) {
                assqlq = assqlq.Replace ("${sql_top}", "");
                assqlq = assqlq.Replace ("${fetch_first_rows_only}", "");
                assqlq = assqlq.Replace ("${oracle_first_rows_hint}", "");
            }

            // The Oracle array-parameter wrapper is added after prefixing, only at the outermost
            // level, and only when the pooled list is not empty.
            if (!IsSubquery && IsOracle && ProvidedSymbolParameters.Count > 0) {
                assqlq = QueryImplUtils.BuildOracleArrayParamBlock (assqlq, ProvidedSymbolParameters);
            }

            // AppendLine writes Environment.NewLine, which is \r\n on Windows. Removing \r leaves
            // plain \n line ends on every platform.
            assqlq = assqlq.Replace ("\r", "");

            // Logged after all rewriting, so the log shows exactly the text returned.
            logger.Debug ("Compiled Join Query: [" + Spec.Name + "]; SQL:\n\n" + assqlq);
            return assqlq;
        }

        /// <summary>
        /// Stores an output symbol with the prefix already applied. The dictionary is shared by the
        /// whole query tree, so a name used by both a parent and a subquery is reported here.
        /// PValidateSpec only checks names within one spec.
        /// </summary>
        private void PAddProdSym (string sym, string sqlExpression) {
            if (ProvidedQuerySymbols.ContainsKey (sym)) {
                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Duplicate symbol [" + sym + "].");
            }
            ProvidedQuerySymbols[sym] = sqlExpression.Replace ("~", Prefix);
        }

        /// <summary>
        /// Checks the rules the SQL writer relies on: at least one field, sorting when paged,
        /// DISTINCT without position sorting, and no grouping with paging or counting. It also
        /// checks the authorization target, field references, one namespace for symbol names,
        /// unique parameter names, standard attribute storage, complete set subqueries and valid
        /// field types. Each violation goes through ThrowDatabaseError4700 with the spec name.
        /// </summary>
        private void PValidateSpec () {
            // At least one field is needed.
            if (Spec.Fields.Count == 0) {
                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: At least one field is required.");
            }

            // Some checks on paging and sorting.
            if (Spec.IsPaged) {
                // A position sort on any step or any field with a non-negative SortPriority counts
                // as sorting.
                bool hasSorting = false;
                foreach (JoinPath p in Spec.Paths) {
                    foreach (JoinStep s in p.Steps) {
                        if (s.SortByPosition) {
                            hasSorting = true;
                        }
                    }
                }
                foreach (JoinField f in Spec.Fields) {
                    if (f.SortPriority >= 0) {
                        hasSorting = true;
                    }
                }
                if (!hasSorting) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Cannot use paging without any sorting info.");
                }
            }

            // Check for DISTINCT condition.
            if (Spec.IsDistinct) {
                // DISTINCT with position sorting is refused. The ORDER BY would use relationship
                // position columns that are not selected.
                foreach (JoinPath p in Spec.Paths) {
                    foreach (JoinStep s in p.Steps) {
                        if (s.SortByPosition) {
                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Cannot use DISTINCT together with SortByPosition.");
                        }
                    }
                }
            }

            // GROUP BY and aggregation checks.
            if (Spec.IsPaged || Spec.IsCount) {
                // Any aggregated or grouped field is refused in a paged or counting query.
                foreach (JoinField f in Spec.Fields) {
                    if (f.Aggregation != Aggregation.None || f.GroupPriority >= 0) {
                        ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field [" + f.Name + "]: Cannot use paging or IsCount together with grouping and aggregation.");
                    }
                }
            }

            // AuthorizationTarget check.
            if (Spec.AuthorizationTarget != AuthorizedItemType.Folder &&
                    Spec.AuthorizationTarget != AuthorizedItemType.Object &&
                    Spec.AuthorizationTarget != AuthorizedItemType.Policy) {
                // Folder, Object and Policy are the only targets GenerateSql writes, and it treats
                // any other value as Folder. The target is checked here even when no authorization
                // check is requested.
                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Authorization target " + Spec.AuthorizationTarget + " is not allowed. Only Folder, Object and Policy target is alowed.");
            }

            // Check for valid paths and steps.
            foreach (JoinField f in Spec.Fields) {
                // Indexes beyond the last path or step are reported. The step test reads
                // Spec.Paths at the field's path index.
                if (f.PathRefIndex > Spec.Paths.Count - 1) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field [" + f.Name + "] references invalid path index [" + f.PathRefIndex + "].");
                }
                if (f.StepRefIndex > Spec.Paths[f.PathRefIndex].Steps.Count - 1) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field [" + f.Name + "] references invalid step index [" + f.StepRefIndex + "].");
                }
            }

            // Check for name uniqueness.
            UniqueSet<string> names = new UniqueSet<string> ();
            // Field names, constraint names and SQL parameter names share this one set, because
            // all of them become symbols.
            foreach (JoinField f in Spec.Fields) {
                if (string.IsNullOrEmpty (f.Name)) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field without name is not allowed.");
                }
                if (names.Contains (f.Name)) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field name [" + f.Name + "] is a duplicate symbol.");
                }
                names.Add (f.Name);
            }
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        // Unnamed constraints are allowed except Symbol constraints. The anchor
                        // constraint added for subqueries is unnamed, but it is appended after
                        // this check.
                        if (string.IsNullOrEmpty (c.Name)) {
                            if (c.ConstraintType == JoinConstraintType.Symbol) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint with ConstrainType = Symbol and without name is not allowed.");
                            }
                        } else {
                            if (names.Contains (c.Name)) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint name [" + c.Name + "] is a duplicate symbol.");
                            }
                            names.Add (c.Name);
                        }
                    }
                }
            }
            // SQL parameters must be named and share the symbol namespace, since GenerateSql
            // registers each of them as a symbol.
            foreach (JoinSqlParameter p in Spec.SqlParameters) {
                if (string.IsNullOrEmpty (p.Name)) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: SqlParameter without name is not allowed.");
                } else {
                    if (names.Contains (p.Name)) {
                        ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: SqlParameter name [" + p.Name + "] is a duplicate symbol.");
                    }
                    names.Add (p.Name);
                }
            }

            // Check for parameter uniqueness.
            UniqueSet<string> parns = new UniqueSet<string> ();
            // A second set for parameter names. Every constraint other than Symbol and the two
            // subquery set types needs Parameter0Name, and Range also needs Parameter1Name.
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        if (c.ConstraintType != JoinConstraintType.Symbol &&
                                c.ConstraintType != JoinConstraintType.IsIncludedInSet &&
                                c.ConstraintType != JoinConstraintType.IsExcludedFromSet) {
                            if (string.IsNullOrEmpty (c.Parameter0Name)) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint without Parameter0Name property is not allowed.");
                            }
                            if (parns.Contains (c.Parameter0Name)) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Parameter0Name name [" + c.Parameter0Name + "] is a duplicate parameter.");
                            }
                            parns.Add (c.Parameter0Name);
                        }
                        if (c.ConstraintType == JoinConstraintType.Range) {
                            if (string.IsNullOrEmpty (c.Parameter1Name)) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint without Parameter1Name property is not allowed.");
                            }
                            if (parns.Contains (c.Parameter1Name)) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Parameter1Name name [" + c.Parameter1Name + "] is a duplicate parameter.");
                            }
                            parns.Add (c.Parameter1Name);
                        }
                    }
                }
            }
            // SQL parameter names must not reuse a constraint parameter name, because PInit keys
            // both kinds by these names.
            foreach (JoinSqlParameter p in Spec.SqlParameters) {
                if (parns.Contains (p.Name)) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: SqlParameter name [" + p.Name + "] is a duplicate parameter.");
                }
                parns.Add (p.Name);
            }

            // Check for attribute storage type.
            foreach (JoinField f in Spec.Fields) {
                // Bulk or table attributes are refused for fields. The joins built here read only
                // the value tables and extended-type columns.
                if (f.FieldType == JoinFieldType.Attribute && f.ItemType == JoinItemType.Object &&
                        Database.GetObjTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName).StorageType != AttrStorageType.Standard) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field [" + f.Name + "] refers to a bulk or table attribute.");
                }
                if (f.FieldType == JoinFieldType.Attribute && f.ItemType == JoinItemType.Relationship &&
                        Database.GetRelTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName).StorageType != AttrStorageType.Standard) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Field [" + f.Name + "] refers to a bulk or table attribute.");
                }
            }
            // The same storage rule for constraints on objects and relationships.
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        if (c.FieldType == JoinFieldType.Attribute && c.ItemType == JoinItemType.Object &&
                                Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName).StorageType != AttrStorageType.Standard) {
                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint refers to a bulk or table attribute.");
                        }
                        if (c.FieldType == JoinFieldType.Attribute && c.ItemType == JoinItemType.Relationship &&
                                Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName).StorageType != AttrStorageType.Standard) {
                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint refers to a bulk or table attribute.");
                        }
                    }
                }
            }

            // Check for required subquery objects.
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        // IsIncludedInSet and IsExcludedFromSet compile their Subquery in
                        // PConstraintSql and compare against its first column.
                        if (c.ConstraintType == JoinConstraintType.IsIncludedInSet || c.ConstraintType == JoinConstraintType.IsExcludedFromSet) {
                            if (c.Subquery == null) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Constraint of type [" + c.ConstraintType + "] requires subquery specification.");
                            }
                            if (string.IsNullOrEmpty (QueryImplUtils.GetName (c.Subquery))) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Subquery must have non-empty name.");
                            }
                            int fieldCount = QueryImplUtils.GetNumberOfFields (c.Subquery);
                            // && binds tighter than ||, so zero fields is always an error and more
                            // than one only when MatchFirstSubqueryField is false. Example: two
                            // fields with MatchFirstSubqueryField true pass, and PConstraintSql
                            // wraps the subquery to pick field 0.
                            if (fieldCount < 1 || !c.MatchFirstSubqueryField && fieldCount > 1) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Subquery [Name=" + QueryImplUtils.GetName (c.Subquery) + "] must produce " +
                                    (c.MatchFirstSubqueryField ? "at least" : "exactly") + " one field.");
                            }
                        }
                    }
                }
            }
            // PConstraintSql embeds subquery text in an IN condition, where no paging clause can
            // be written.
            if (IsSubquery && Spec.IsPaged) {
                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: Paging is not allowed in subquery [" + Spec.Name + "].");
            }

            // Check for TypeOf validity.
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        if (c.ConstraintType == JoinConstraintType.TypeOf) {
                            // TypeOf compares the object's type id against the type cache, so it
                            // needs both Object and TypeId.
                            if (c.FieldType != JoinFieldType.TypeId || c.ItemType != JoinItemType.Object) {
                                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: JoinConstraintType.TypeOf is only valid for JoinItemType.Object and JoinFieldType.TypeId.");
                            }
                        }
                    }
                }
            }

            // Check for valid constraint field types.
            foreach (JoinPath p in Spec.Paths) {
                foreach (JoinStep s in p.Steps) {
                    foreach (JoinConstraint c in s.Constraints) {
                        // Object fields span eleven columns and have no single column to compare.
                        if (c.FieldType == JoinFieldType.Object) {
                            ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: JoinFieldType.Object is not valid for constraints.");
                        }
                    }
                }
            }

            // Check for valid field types.
            foreach (JoinField f in Spec.Fields) {
                // The eleven-column Object expansion exists only for objects.
                if (f.ItemType == JoinItemType.Relationship && f.FieldType == JoinFieldType.Object) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "JoinQuery: JoinFieldType.Object is not valid for fields with FieldType = JoinItemType.Relationship.");
                }
            }
        }

        /// <summary>
        /// Doubles single quotes for use inside a SQL string literal, e.g. it's becomes it''s. It
        /// does not add the surrounding quotes.
        /// </summary>
        internal string PEscapeSqlString (string value) {
            return value.Replace ("'", "''");
        }

        /// <summary>
        /// Picks the generic attribute value table for an attribute definition id: the t_attrinst
        /// family for objects and the t_attrinst_r family for relationships. String and Enum use
        /// the base table, Bool and Integer _int, Real _real and DateTime _date. Any other value
        /// type yields the empty string.
        /// </summary>
        private string PGetAttrSheetForAttrType (string attrDefId, JoinItemType itemType) {
            string attrsheet = string.Empty;
            IAttrType attrType = itemType == JoinItemType.Object ?
                Database.GetObjAttrDefById (attrDefId).AttrType :
                Database.GetRelAttrDefById (attrDefId).AttrType;
            if (itemType == JoinItemType.Object) {
                switch (attrType.ValueType) {
                    case AttrValueType.String:
                    case AttrValueType.Enum:
                        attrsheet = "t_attrinst";
                        break;
                    case AttrValueType.Bool:
                    case AttrValueType.Integer:
                        attrsheet = "t_attrinst_int";
                        break;
                    case AttrValueType.Real:
                        attrsheet = "t_attrinst_real";
                        break;
                    case AttrValueType.DateTime:
                        attrsheet = "t_attrinst_date";
                        break;
                }
            } else {
                switch (attrType.ValueType) {
                    case AttrValueType.String:
                    case AttrValueType.Enum:
                        attrsheet = "t_attrinst_r";
                        break;
                    case AttrValueType.Bool:
                    case AttrValueType.Integer:
                        attrsheet = "t_attrinst_r_int";
                        break;
                    case AttrValueType.Real:
                        attrsheet = "t_attrinst_r_real";
                        break;
                    case AttrValueType.DateTime:
                        attrsheet = "t_attrinst_r_date";
                        break;
                }
            }
            return attrsheet;
        }

        // Marks the inner joins required by a constraint at the given step of a subpath.
        internal void PMarkSubpathConstraint (JoinConstraint c, JoinSubpath subpath, int kix) {
            // Sets inner-join flags on one extra step so the constraint's column exists. Object Id
            // needs nothing, because it comes from the relationship; every other listed object
            // value needs the object row plus the table holding it. For relationship items, only
            // type names, creator and modifier logins and generic attributes need extra tables.
            JoinAddStepInfo st = subpath.Steps[kix];
            if (c.ItemType == JoinItemType.Object) {
                switch (c.FieldType) {
                    case JoinFieldType.Name:
                    case JoinFieldType.Description:
                    case JoinFieldType.CreatedOn:
                    case JoinFieldType.ModifiedOn:
                    case JoinFieldType.FolderId:
                    case JoinFieldType.TypeId:
                        st.InnerObj = true;
                        break;
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        st.InnerObj = true;
                        st.InnerObjType = true;
                        break;
                    case JoinFieldType.FolderName:
                    case JoinFieldType.FolderParentId:
                        st.InnerObj = true;
                        st.InnerFolder = true;
                        break;
                    case JoinFieldType.ContentVersion:
                    case JoinFieldType.ContentFilename:
                    case JoinFieldType.ContentId:
                        st.InnerObj = true;
                        st.InnerFile = true;
                        break;
                    case JoinFieldType.ContentVaultId:
                    case JoinFieldType.ContentUuid:
                    case JoinFieldType.ContentSize:
                    case JoinFieldType.ContentChecksum:
                        st.InnerObj = true;
                        st.InnerFile = true;
                        st.InnerFileContent = true;
                        break;
                    case JoinFieldType.Alias:
                        st.InnerObj = true;
                        st.InnerAlias = true;
                        break;
                    case JoinFieldType.LockedOn:
                        st.InnerObj = true;
                        st.InnerLock = true;
                        break;
                    case JoinFieldType.CreatedByLogin:
                        st.InnerObj = true;
                        st.InnerCreator = true;
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        st.InnerObj = true;
                        st.InnerModifier = true;
                        break;
                    case JoinFieldType.LockedByLogin:
                        st.InnerObj = true;
                        st.InnerLock = true;
                        st.InnerLocker = true;
                        break;
                    // Extended types are joined once per type id and generic attributes once per
                    // attribute id. The Contains checks keep both lists free of duplicates.
                    case JoinFieldType.Attribute: {
                        st.InnerObj = true;
                        IAttrDef attrDef = Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                        if (Database.IsExtended (attrDef.ObjType)) {
                            if (!st.InnerExtObjTypes.Contains (attrDef.ObjType.Id)) {
                                st.InnerExtObjTypes.Add (attrDef.ObjType.Id);
                            }
                        } else if (!st.InnerObjAttrs.Contains (attrDef.Id)) {
                            st.InnerObjAttrs.Add (attrDef.Id);
                        }
                        break;
                    }
                }
            } else {
                switch (c.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        st.InnerRelType = true;
                        break;
                    case JoinFieldType.CreatedByLogin:
                        st.InnerRelCreator = true;
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        st.InnerRelModifier = true;
                        break;
                    case JoinFieldType.Attribute: {
                        IRelAttrDef relAttrDef = Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                        // Attributes of an extended relationship type are columns of the
                        // relationship's own table, so only generic ones need a join.
                        if (!Database.IsExtended (relAttrDef.RelType) && !st.InnerRelAttrs.Contains (relAttrDef.Id)) {
                            st.InnerRelAttrs.Add (relAttrDef.Id);
                        }
                        break;
                    }
                }
            }
        }

        // Marks the outer joins required by a field at the given step of a subpath.
        internal void PMarkSubpathField (JoinField f, JoinSubpath subpath, int kix) {
            // Sets outer-join flags for a field on one extra step, skipping every table the step
            // already joins as inner, so an alias is never joined twice. It relies on all
            // constraint marking having run first.
            JoinAddStepInfo st = subpath.Steps[kix];
            if (f.ItemType == JoinItemType.Object) {
                // An object id is read from the relationship end, so no object join is needed.
                if (f.FieldType == JoinFieldType.Id) {
                    return;
                }
                if (!st.InnerObj) {
                    st.OuterObj = true;
                }
                switch (f.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        if (!st.InnerObjType) {
                            st.OuterObjType = true;
                        }
                        break;
                    case JoinFieldType.FolderName:
                    case JoinFieldType.FolderParentId:
                        if (!st.InnerFolder) {
                            st.OuterFolder = true;
                        }
                        break;
                    case JoinFieldType.ContentVersion:
                    case JoinFieldType.ContentFilename:
                    case JoinFieldType.ContentId:
                        if (!st.InnerFile) {
                            st.OuterFile = true;
                        }
                        break;
                    case JoinFieldType.ContentVaultId:
                    case JoinFieldType.ContentUuid:
                    case JoinFieldType.ContentSize:
                    case JoinFieldType.ContentChecksum:
                        if (!st.InnerFile) {
                            st.OuterFile = true;
                        }
                        if (!st.InnerFileContent) {
                            st.OuterFileContent = true;
                        }
                        break;
                    case JoinFieldType.Alias:
                        if (!st.InnerAlias) {
                            st.OuterAlias = true;
                        }
                        break;
                    case JoinFieldType.LockedOn:
                        if (!st.InnerLock) {
                            st.OuterLock = true;
                        }
                        break;
                    case JoinFieldType.CreatedByLogin:
                        if (!st.InnerCreator) {
                            st.OuterCreator = true;
                        }
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        if (!st.InnerModifier) {
                            st.OuterModifier = true;
                        }
                        break;
                    case JoinFieldType.LockedByLogin:
                        if (!st.InnerLock) {
                            st.OuterLock = true;
                        }
                        if (!st.InnerLocker) {
                            st.OuterLocker = true;
                        }
                        break;
                    case JoinFieldType.Attribute: {
                        IAttrDef attrDef = Database.GetObjTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                        if (Database.IsExtended (attrDef.ObjType)) {
                            if (!st.InnerExtObjTypes.Contains (attrDef.ObjType.Id) && !st.OuterExtObjTypes.Contains (attrDef.ObjType.Id)) {
                                st.OuterExtObjTypes.Add (attrDef.ObjType.Id);
                            }
                        } else if (!st.InnerObjAttrs.Contains (attrDef.Id) && !st.OuterObjAttrs.Contains (attrDef.Id)) {
                            st.OuterObjAttrs.Add (attrDef.Id);
                        }
                        break;
                    }
                    // The eleven Object columns include the creator, modifier and locker names and
                    // the lock time. The object row itself is covered by OuterObj above, and
                    // folder, file and alias tables are not needed.
                    case JoinFieldType.Object:
                        if (!st.InnerCreator) {
                            st.OuterCreator = true;
                        }
                        if (!st.InnerModifier) {
                            st.OuterModifier = true;
                        }
                        if (!st.InnerLock) {
                            st.OuterLock = true;
                        }
                        if (!st.InnerLocker) {
                            st.OuterLocker = true;
                        }
                        break;
                }
            } else {
                // Relationship fields need extra tables only for type names, creator and modifier
                // names and generic attributes. The remaining columns are on the relationship row.
                switch (f.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        if (!st.InnerRelType) {
                            st.OuterRelType = true;
                        }
                        break;
                    case JoinFieldType.CreatedByLogin:
                        if (!st.InnerRelCreator) {
                            st.OuterRelCreator = true;
                        }
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        if (!st.InnerRelModifier) {
                            st.OuterRelModifier = true;
                        }
                        break;
                    case JoinFieldType.Attribute: {
                        IRelAttrDef relAttrDef = Database.GetRelTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                        if (!Database.IsExtended (relAttrDef.RelType) && !st.InnerRelAttrs.Contains (relAttrDef.Id) && !st.OuterRelAttrs.Contains (relAttrDef.Id)) {
                            st.OuterRelAttrs.Add (relAttrDef.Id);
                        }
                        break;
                    }
                }
            }
        }

        // Marks the inner joins required by a constraint directly on a step.
        internal void PMarkStepConstraint (int pix, int six, JoinConstraint c, JoinStepInfo info) {
            // Same rules as PMarkSubpathConstraint, applied to the join flags of a path step. The
            // flags depend only on the constraint and the info passed in.
            if (c.ItemType == JoinItemType.Object) {
                switch (c.FieldType) {
                    case JoinFieldType.Name:
                    case JoinFieldType.Description:
                    case JoinFieldType.CreatedOn:
                    case JoinFieldType.ModifiedOn:
                    case JoinFieldType.FolderId:
                    case JoinFieldType.TypeId:
                        info.InnerObj = true;
                        break;
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        info.InnerObj = true;
                        info.InnerObjType = true;
                        break;
                    case JoinFieldType.FolderName:
                    case JoinFieldType.FolderParentId:
                        info.InnerObj = true;
                        info.InnerFolder = true;
                        break;
                    case JoinFieldType.ContentVersion:
                    case JoinFieldType.ContentFilename:
                    case JoinFieldType.ContentId:
                        info.InnerObj = true;
                        info.InnerFile = true;
                        break;
                    case JoinFieldType.ContentVaultId:
                    case JoinFieldType.ContentUuid:
                    case JoinFieldType.ContentSize:
                    case JoinFieldType.ContentChecksum:
                        info.InnerObj = true;
                        info.InnerFile = true;
                        info.InnerFileContent = true;
                        break;
                    case JoinFieldType.Alias:
                        info.InnerObj = true;
                        info.InnerAlias = true;
                        break;
                    case JoinFieldType.LockedOn:
                        info.InnerObj = true;
                        info.InnerLock = true;
                        break;
                    case JoinFieldType.CreatedByLogin:
                        info.InnerObj = true;
                        info.InnerCreator = true;
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        info.InnerObj = true;
                        info.InnerModifier = true;
                        break;
                    case JoinFieldType.LockedByLogin:
                        info.InnerObj = true;
                        info.InnerLock = true;
                        info.InnerLocker = true;
                        break;
                    case JoinFieldType.Attribute: {
                        info.InnerObj = true;
                        IAttrDef attrDef = Database.GetObjTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                        if (Database.IsExtended (attrDef.ObjType)) {
                            if (!info.InnerExtObjTypes.Contains (attrDef.ObjType.Id)) {
                                info.InnerExtObjTypes.Add (attrDef.ObjType.Id);
                            }
                        } else if (!info.InnerObjAttrs.Contains (attrDef.Id)) {
                            info.InnerObjAttrs.Add (attrDef.Id);
                        }
                        break;
                    }
                }
            } else {
                // As with subpaths, relationship constraints on the other columns read the step's
                // relationship row directly.
                switch (c.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        info.InnerRelType = true;
                        break;
                    case JoinFieldType.CreatedByLogin:
                        info.InnerRelCreator = true;
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        info.InnerRelModifier = true;
                        break;
                    case JoinFieldType.Attribute: {
                        IRelAttrDef relAttrDef = Database.GetRelTypeByName (c.AttrDefDeclTypeName).GetAttrDefByName (c.AttrDefName);
                        if (!Database.IsExtended (relAttrDef.RelType) && !info.InnerRelAttrs.Contains (relAttrDef.Id)) {
                            info.InnerRelAttrs.Add (relAttrDef.Id);
                        }
                        break;
                    }
                }
            }
        }

        // Marks the outer joins required by a field directly on a step.
        internal void PMarkStepField (int pix, int six, JoinField f, JoinStepInfo info) {
            // Same rules as PMarkSubpathField, on a path step's info, again setting outer flags
            // only where no inner join exists.
            if (f.ItemType == JoinItemType.Object) {
                if (f.FieldType == JoinFieldType.Id) {
                    return;
                }
                if (!info.InnerObj) {
                    info.OuterObj = true;
                }
                switch (f.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        if (!info.InnerObjType) {
                            info.OuterObjType = true;
                        }
                        break;
                    case JoinFieldType.FolderName:
                    case JoinFieldType.FolderParentId:
                        if (!info.InnerFolder) {
                            info.OuterFolder = true;
                        }
                        break;
                    case JoinFieldType.ContentVersion:
                    case JoinFieldType.ContentFilename:
                    case JoinFieldType.ContentId:
                        if (!info.InnerFile) {
                            info.OuterFile = true;
                        }
                        break;
                    case JoinFieldType.ContentVaultId:
                    case JoinFieldType.ContentUuid:
                    case JoinFieldType.ContentSize:
                    case JoinFieldType.ContentChecksum:
                        if (!info.InnerFile) {
                            info.OuterFile = true;
                        }
                        if (!info.InnerFileContent) {
                            info.OuterFileContent = true;
                        }
                        break;
                    case JoinFieldType.Alias:
                        if (!info.InnerAlias) {
                            info.OuterAlias = true;
                        }
                        break;
                    case JoinFieldType.LockedOn:
                        if (!info.InnerLock) {
                            info.OuterLock = true;
                        }
                        break;
                    case JoinFieldType.CreatedByLogin:
                        if (!info.InnerCreator) {
                            info.OuterCreator = true;
                        }
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        if (!info.InnerModifier) {
                            info.OuterModifier = true;
                        }
                        break;
                    case JoinFieldType.LockedByLogin:
                        if (!info.InnerLock) {
                            info.OuterLock = true;
                        }
                        if (!info.InnerLocker) {
                            info.OuterLocker = true;
                        }
                        break;
                    case JoinFieldType.Attribute: {
                        IAttrDef attrDef = Database.GetObjTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                        if (Database.IsExtended (attrDef.ObjType)) {
                            if (!info.InnerExtObjTypes.Contains (attrDef.ObjType.Id) && !info.OuterExtObjTypes.Contains (attrDef.ObjType.Id)) {
                                info.OuterExtObjTypes.Add (attrDef.ObjType.Id);
                            }
                        } else if (!info.InnerObjAttrs.Contains (attrDef.Id) && !info.OuterObjAttrs.Contains (attrDef.Id)) {
                            info.OuterObjAttrs.Add (attrDef.Id);
                        }
                        break;
                    }
                    case JoinFieldType.Object:
                        if (!info.InnerCreator) {
                            info.OuterCreator = true;
                        }
                        if (!info.InnerModifier) {
                            info.OuterModifier = true;
                        }
                        if (!info.InnerLock) {
                            info.OuterLock = true;
                        }
                        if (!info.InnerLocker) {
                            info.OuterLocker = true;
                        }
                        break;
                }
            } else {
                // Relationship items other than these four field types add no table.
                switch (f.FieldType) {
                    case JoinFieldType.ObjTypeName:
                    case JoinFieldType.ObjTypeDisplayName:
                        if (!info.InnerRelType) {
                            info.OuterRelType = true;
                        }
                        break;
                    case JoinFieldType.CreatedByLogin:
                        if (!info.InnerRelCreator) {
                            info.OuterRelCreator = true;
                        }
                        break;
                    case JoinFieldType.ModifiedByLogin:
                        if (!info.InnerRelModifier) {
                            info.OuterRelModifier = true;
                        }
                        break;
                    case JoinFieldType.Attribute: {
                        IRelAttrDef relAttrDef = Database.GetRelTypeByName (f.AttrDefDeclTypeName).GetAttrDefByName (f.AttrDefName);
                        if (!Database.IsExtended (relAttrDef.RelType) && !info.InnerRelAttrs.Contains (relAttrDef.Id) && !info.OuterRelAttrs.Contains (relAttrDef.Id)) {
                            info.OuterRelAttrs.Add (relAttrDef.Id);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Turns one constraint into a SQL condition on the given column expression, choosing the
        /// operator from the value type and constraint type. pn0 and pn1 are tilde-named parameter
        /// names for the first and second operand. Set constraints also compile a nested query and
        /// merge its parameters.
        /// </summary>
        internal string PConstraintSql (JoinConstraint c, string field, JoinConstraintType ctype, AttrValueType atype, string pn0, string pn1) {
            string sql = "";
            // ':' is the bind marker for Oracle; '@' is used for the other families.
            string pm = IsOracle ? ":" : "@";
            string nationalPrefix = "N";
            // PValidateSpec allows TypeOf only on an object's TypeId, whose comparison type is
            // Integer. The test then checks membership among the cache rows of the requested type.
            if (atype == AttrValueType.Integer && ctype == JoinConstraintType.TypeOf) {
                // Object type cache table for polymorphism support.
                sql = field + " IN ( SELECT c_subtypeid FROM t_objtype_cache WHERE c_objtypeid = " + pm + pn0 + " ) ";
            } else if (atype == AttrValueType.Bool && ctype == JoinConstraintType.Equal) {
                // Bool supports only Equal. Combinations not listed in this chain, such as Equal
                // on a Real value, continue to the set checks and otherwise end in the no-match
                // error.
                sql = field + " = " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Enum && ctype == JoinConstraintType.Equal) {
                sql = field + " = " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Enum && ctype == JoinConstraintType.NotEqual) {
                sql = field + " != " + pm + pn0 + " ";
            } else if (atype == AttrValueType.String && ctype == JoinConstraintType.Equal) {
                sql = field + " = " + pm + pn0 + " ";
            } else if (atype == AttrValueType.String && ctype == JoinConstraintType.NotEqual) {
                sql = field + " != " + pm + pn0 + " ";
            } else if (atype == AttrValueType.String && ctype == JoinConstraintType.ValueIsLike) {
                // The pipe is the escape character for LIKE, written as a national string literal.
                sql = field + " LIKE " + pm + pn0 + " ESCAPE " + nationalPrefix + "'|' ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.Equal) {
                sql = field + " = " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.NotEqual) {
                sql = field + " != " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.LessThan) {
                sql = field + " < " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.LessThanOrEqual) {
                sql = field + " <= " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.GreaterThan) {
                sql = field + " > " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.GreaterThanOrEqual) {
                sql = field + " >= " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Integer && ctype == JoinConstraintType.Range) {
                // Range is inclusive at both ends. Example: with pn0 ~cp_0_1_2_0 and pn1
                // ~cp_0_1_2_1, it yields field >= @~cp_0_1_2_0 AND field <= @~cp_0_1_2_1 before
                // prefixing.
                sql = field + " >= " + pm + pn0 + " AND " + field + " <= " + pm + pn1 + " ";
            } else if (atype == AttrValueType.Real && ctype == JoinConstraintType.LessThan) {
                sql = field + " < " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Real && ctype == JoinConstraintType.GreaterThan) {
                sql = field + " > " + pm + pn0 + " ";
            } else if (atype == AttrValueType.Real && ctype == JoinConstraintType.Range) {
                sql = field + " >= " + pm + pn0 + " AND " + field + " <= " + pm + pn1 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.Equal) {
                sql = field + " = " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.NotEqual) {
                sql = field + " != " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.LessThan) {
                sql = field + " < " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.LessThanOrEqual) {
                sql = field + " <= " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.GreaterThan) {
                sql = field + " > " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.GreaterThanOrEqual) {
                sql = field + " >= " + pm + pn0 + " ";
            } else if (atype == AttrValueType.DateTime && ctype == JoinConstraintType.Range) {
                sql = field + " >= " + pm + pn0 + " AND " + field + " <= " + pm + pn1 + " ";
            } else if (ctype == JoinConstraintType.InSet) {
                if (atype == AttrValueType.Enum || atype == AttrValueType.String || atype == AttrValueType.Integer) {
                    if (IsOracle) {
                        sql = field + " IN (SELECT /*+ CARDINALITY(t, 100) */ t.column_value FROM TABLE(l_table_" + pn0 + ") t)";
                    } else if (IsPostgreSql) {
                        sql = field + " = ANY(" + pm + pn0 + ")";
                    } else if (IsMsSql) {
                        sql = field + " IN (SELECT c_value FROM " + pm + "t_set_" + pn0 + ")";
                    } else {
                        ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Database implementation not supported by FindQuery.");
                    }
                } else {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "BuildConstraintSql: JoinConstraintType.InSet is only valid for AttrValueTypes String, Enum and Integer.");
                }
                // The parameter goes into the shared list so the outermost query declares the
                // array. Its parameter type comes from QueryImplUtils.GetParameterType.
                ProvidedSymbolParameters.Add (new StoredProcParam (Prefix, pn0, QueryImplUtils.GetParameterType (c, atype), atype, false));
            } else if (QueryImplUtils.IsSetConstraint (c)) {
                IQueryImpl sq = null;
                // Each subquery gets Prefix plus the running count, e.g. the third subquery under
                // prefix q_ uses q_2_. A subquery nested inside it extends that to q_2_0_.
                string qprefix = Prefix + SubqueryCount + "_";
                SubqueryCount++;
                if (c.Subquery is ExpandQuerySpecification) {
                    // An ExpandQuerySpecification is compiled through its JoinQuerySpecification.
                    // Every variant shares this instance's symbol dictionary and array-parameter
                    // list.
                    sq = new QEJoin (Database, ((ExpandQuerySpecification) c.Subquery).GetJoinQuerySpecification (), true, qprefix, ProvidedQuerySymbols, ProvidedSymbolParameters);
                } else if (c.Subquery is FindQuerySpecification) {
                    sq = new FindQueryImpl (Database, (FindQuerySpecification) c.Subquery, true, qprefix, ProvidedQuerySymbols, ProvidedSymbolParameters);
                } else if (c.Subquery is JoinQuerySpecification) {
                    sq = new QEJoin (Database, (JoinQuerySpecification) c.Subquery, true, qprefix, ProvidedQuerySymbols, ProvidedSymbolParameters);
                } else {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Invalid subquery class.");
                }
                if (string.IsNullOrEmpty (QueryImplUtils.GetName (c.Subquery))) {
                    ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "Subquery without names are not allowed.");
                }
                // The nested SQL is generated during this query's WHERE pass. Its symbols and
                // parameters therefore exist before this query writes its SQL constraints and its
                // own parameter map.
                string subsql = sq.GenerateSql ();
                // With several output fields, the subquery is wrapped in a derived table aliased
                // <prefix>sq, and only its column <prefix>fd_0 is selected.
                if (QueryImplUtils.GetNumberOfFields (c.Subquery) > 1) {
                    // Match the first field of the subquery only.
                    subsql = "SELECT " + qprefix + "sq." + qprefix + "fd_0 FROM ( " + subsql + " ) " + qprefix + "sq";
                }
                // IsExcludedFromSet becomes NOT IN and the other set constraint becomes IN. The
                // nested text starts on a new line.
                sql = field + (ctype == JoinConstraintType.IsExcludedFromSet ? " NOT" : "") + " IN (\n" + subsql + ") ";
                // Nested parameter names join this query's map. A name already present is reported
                // instead of being overwritten.
                foreach (string pname in sq.ParameterMap.Parameters.Keys) {
                    if (PInit.Parameters.ContainsKey (pname)) {
                        ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, string.Format ("Constraint parameter names must be unique. Duplicate name [{0}] is not allowed.", pname));
                    }
                    PInit.Parameters[pname] = sq.ParameterMap.Parameters[pname];
                }
            } else {
                ExceptionHelper.ThrowDatabaseError4700 (null, Spec.Name, "BuildConstraintSql: no match for [" + atype + "] and [" + ctype + "].");
            }
            return sql;
        }

        // Adds a symbol constraint for the first field, so that a parent query can reference it.
        private void PEnsureAnchorConstraint () {
            // Looks on the first field's step for a constraint that reads the same value: same
            // item type, field type and extra-step chain, and for attributes the same attribute.
            // If none exists, an unnamed Symbol constraint mirroring the field is appended. It
            // emits no WHERE text, but its marking makes the joins behind the first field inner
            // joins, so rows lacking those tables are dropped.
            JoinField anchor = Spec.Fields[0];
            JoinStep step = Spec.Paths[anchor.PathRefIndex].Steps[anchor.StepRefIndex];
            bool found = false;
            foreach (JoinConstraint c in step.Constraints) {
                // PAddStepCount treats a null step list as zero steps, so null and empty lists
                // compare equal.
                if (c.ItemType == anchor.ItemType && c.FieldType == anchor.FieldType && PAddStepCount (c.AddSteps) == PAddStepCount (anchor.AddSteps)) {
                    if (c.FieldType != JoinFieldType.Attribute ||
                            c.AttrDefDeclTypeName == anchor.AttrDefDeclTypeName && c.AttrDefName == anchor.AttrDefName) {
                        bool sameSteps = true;
                        for (int i = 0; i < PAddStepCount (c.AddSteps); i++) {
                            if (c.AddSteps[i].RelTypeName != anchor.AddSteps[i].RelTypeName ||
                                    c.AddSteps[i].RelDirection != anchor.AddSteps[i].RelDirection) {
                                sameSteps = false;
                            }
                        }
                        // A chain matches only if every step agrees on relationship type and
                        // direction. The |= keeps an earlier match.
                        found |= sameSteps;
                    }
                }
            }
            if (!found) {
                JoinConstraint c = new JoinConstraint ();
                c.ConstraintType = JoinConstraintType.Symbol;
                c.ItemType = anchor.ItemType;
                c.FieldType = anchor.FieldType;
                c.AttrDefDeclTypeName = anchor.AttrDefDeclTypeName;
                c.AttrDefName = anchor.AttrDefName;
                for (int i = 0; i < PAddStepCount (anchor.AddSteps); i++) {
                    if (c.AddSteps == null) {
                        c.AddSteps = new List<JoinAddStep> ();
                    }
                    JoinAddStep a = new JoinAddStep ();
                    a.RelTypeName = anchor.AddSteps[i].RelTypeName;
                    a.RelDirection = anchor.AddSteps[i].RelDirection;
                    c.AddSteps.Add (a);
                }
                // Appending changes the spec, so a later compilation of the same spec finds this
                // constraint and adds no second one.
                step.Constraints.Add (c);
            }
        }

        /// <summary>
        /// Number of extra steps, with null counting as none.
        /// </summary>
        private int PAddStepCount (List<JoinAddStep> addSteps) {
            if (addSteps == null) {
                return 0;
            }
            return addSteps.Count;
        }
    }
}
