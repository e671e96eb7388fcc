using System;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Database.Query
{
    /// <summary>
    /// SQL text generator of one query; subqueries are generated through it and merge their
    /// parameter map into the caller's.
    /// </summary>
    internal interface IQueryImpl
    {
        String GenerateSql();
        QueryParameterMap ParameterMap { get; }
    }

    /// <summary>
    /// Caller-facing parameter names mapped to the bind names and value types of the generated SQL.
    /// </summary>
    internal class QueryParameterMap
    {
        internal class Entry
        {
            internal String ParameterName;
            internal AttrValueType BaseValueType;

            internal Entry(String parameterName, AttrValueType baseValueType)
            {
                ParameterName = parameterName;
                BaseValueType = baseValueType;
            }
        }

        internal Dictionary<String, Entry> Parameters = new Dictionary<String, Entry>();
    }

    /// <summary>
    /// Query parameters that bind themselves to a command of the compiled SQL, and subquery
    /// parameters recursively.
    /// </summary>
    internal interface IQueryParametersImpl
    {
        void Dump(System.Text.StringBuilder rDumpBuf, IQuerySpecification iSpec, int iIndent);
        void SetParameterValues(RaltaDor.IceNet.Core.Database.IDatabaseRepository iDatabase, System.Data.IDbCommand iDbCmd, ICommandFactory iCmdFactory,
                                IQuerySpecificationImpl iQuerySpec, string iPrefix, QueryParameterMap iCompiledQuery);
    }

    internal partial class FindQueryImpl
    {
        internal enum JoinPathKind { Constraint, Field }

        /// <summary>
        /// The joins a find query needs: flags for the tables joined to the main object, and one path
        /// per constraint or field that follows relationships.
        /// </summary>
        internal class JoinPlan
        {
            internal List<JoinPath> Paths;
            internal Int32 ConstraintPathCount;
            internal Boolean ConstraintUsesObject, FieldUsesObject;
            internal Boolean InnerAlias, InnerCreator, InnerFile, InnerFileContent, InnerFolder, InnerLock, InnerLocker, InnerModifier, InnerObjType;
            internal Boolean OuterAlias, OuterCreator, OuterFile, OuterFileContent, OuterFolder, OuterLock, OuterLocker, OuterModifier, OuterObjType;
            internal List<String> InnerAttrDefs = new List<String>(), OuterAttrDefs = new List<String>();
            internal List<String> InnerExtendedTypes = new List<String>(), OuterExtendedTypes = new List<String>();
            internal List<QualificationJoin> InnerQualifications = new List<QualificationJoin>(), OuterQualifications = new List<QualificationJoin>();
        }

        /// <summary>
        /// The relationship navigation of one constraint or field; it may share a prefix of steps with
        /// an earlier path.
        /// </summary>
        internal class JoinPath
        {
            internal JoinPathKind Kind;
            internal FindConstraint Constraint;
            internal FindField Field;
            internal List<JoinStep> Steps = new List<JoinStep>();
            internal Int32 SharedPathIndex = -1;
            internal Int32 SharedStepCount;
            internal Boolean IsFullyShared;
        }

        /// <summary>
        /// One relationship step of a path with flags for the tables joined at its end.
        /// </summary>
        internal class JoinStep
        {
            internal String RelTypeName;
            internal RelDirection RelDirection;
            internal Boolean InnerObject, InnerAlias, InnerFile, InnerFileContent, InnerFolder, InnerLock, InnerLocker, InnerObjCreator, InnerObjModifier, InnerObjType, InnerRelType, InnerRelCreator, InnerRelModifier;
            internal Boolean OuterObject, OuterAlias, OuterFile, OuterFileContent, OuterFolder, OuterLock, OuterLocker, OuterObjCreator, OuterObjModifier, OuterObjType, OuterRelType, OuterRelCreator, OuterRelModifier;
            internal List<String> InnerObjAttrDefs = new List<String>(), OuterObjAttrDefs = new List<String>();
            internal List<String> InnerRelAttrDefs = new List<String>(), OuterRelAttrDefs = new List<String>();
            internal List<String> InnerExtendedTypes = new List<String>(), OuterExtendedTypes = new List<String>();
            internal List<QualificationJoin> InnerQualifications = new List<QualificationJoin>(), OuterQualifications = new List<QualificationJoin>();

            internal JoinStep(FindAddStep step)
            {
                RelTypeName = step.RelTypeName;
                RelDirection = step.RelDirection;
            }
        }
    }
}

namespace RaltaDor.IceNet.CoreImpl.Sdk
{
    /// <summary>
    /// A query specification that compiles from a deep copy of itself.
    /// </summary>
    public interface ICopyableQuerySpecification : IQuerySpecification
    {
        ICopyableQuerySpecification Copy();
    }

    internal enum SubpathKind { Constraint, Field }

    internal class CollectStepSortInfo { }

    /// <summary>
    /// Join flags of one step of a join path, with the constraint and field subpaths that start
    /// at it (inner ones first).
    /// </summary>
    internal class JoinStepInfo
    {
        internal List<JoinSubpath> Subpaths;
        internal int InnerSubpathCount;
        internal bool InnerObj, InnerAlias, InnerFile, InnerFileContent, InnerFolder, InnerLock, InnerLocker, InnerCreator, InnerModifier, InnerObjType, InnerRelType, InnerRelCreator, InnerRelModifier;
        internal bool OuterObj, OuterAlias, OuterFile, OuterFileContent, OuterFolder, OuterLock, OuterLocker, OuterCreator, OuterModifier, OuterObjType, OuterRelType, OuterRelCreator, OuterRelModifier;
        internal List<string> InnerObjAttrs = new List<string>(), OuterObjAttrs = new List<string>();
        internal List<string> InnerRelAttrs = new List<string>(), OuterRelAttrs = new List<string>();
        internal List<string> InnerExtObjTypes = new List<string>(), OuterExtObjTypes = new List<string>();
    }

    /// <summary>
    /// One relationship hop of a subpath, with the same join flags as a path step.
    /// </summary>
    internal class JoinAddStepInfo : JoinStepInfo
    {
        internal string RelTypeName;
        internal RelDirection RelDirection;

        internal JoinAddStepInfo(JoinAddStep step)
        {
            RelTypeName = step.RelTypeName;
            RelDirection = step.RelDirection;
        }
    }

    /// <summary>
    /// The additional steps of one constraint or field; it may share a prefix with an earlier
    /// subpath of the same step.
    /// </summary>
    internal class JoinSubpath
    {
        internal SubpathKind Kind;
        internal JoinConstraint Constraint;
        internal JoinField Field;
        internal List<JoinAddStepInfo> Steps = new List<JoinAddStepInfo>();
        internal int SharedIndex = -1;
        internal int SharedLength;
        internal bool IsIdentical;
    }

    /// <summary>
    /// A set parameter (IN-set constraint) that SQL Server and Oracle declare before the statement.
    /// </summary>
    internal class StoredProcParam
    {
        internal String Prefix;
        internal String Name;
        internal ParameterType ParameterType;
        internal Boolean IsCaseSensitive;

        internal StoredProcParam(String prefix, String name, ParameterType parameterType, AttrValueType valueType, Boolean isCaseSensitive)
        {
            Prefix = prefix;
            Name = name;
            ParameterType = parameterType;
            IsCaseSensitive = isCaseSensitive;
        }
    }

    /// <summary>
    /// A join of the qualification assignments for one set of qualification names.
    /// </summary>
    internal class QualificationJoin
    {
        internal String[] Qualifications;
        internal Boolean QlassJoinedInner;
        internal Boolean WithMemberCache;
        internal String QualificationSql;
        internal String Key;
    }
}
