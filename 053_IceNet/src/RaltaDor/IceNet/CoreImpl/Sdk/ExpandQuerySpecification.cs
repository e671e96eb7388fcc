/*
 * Turns an expand query description into an equivalent join query with a single path, then
 * compiles that join query, so expand queries run through the join machinery. Compile first
 * deep-copies the specification with Copy. It then calls GetJoinQuerySpecification on the copy,
 * which translates the anchor, steps, constraints, fields, SQL parameters and SQL constraints into
 * join objects. The Convert helpers map each enum value and throw a runtime error on any value
 * they do not handle. The translated join spec is cached in JoinSpec on the instance that built
 * it, and GetParameters gathers the parameter sets of set-constraint subqueries.
 */
namespace RaltaDor.IceNet.CoreImpl.Sdk
{
  using System.Collections.Generic;
  using global::RaltaDor.IceNet.Core;
  using global::RaltaDor.IceNet.Core.Database;
  using global::RaltaDor.IceNet.Core.Database.Query;
  using global::RaltaDor.IceNet.Core.Model;
  using global::RaltaDor.IceNet.CoreImpl.Model.Database;

  /// <summary>
  /// The base class has the same simple name in the Core query namespace and is referenced by its
  /// full global name to keep the two apart; this subclass adds compilation, deep copying and
  /// subquery parameter collection.
  /// </summary>
  public class ExpandQuerySpecification : global::RaltaDor.IceNet.Core.Database.Query.ExpandQuerySpecification, ICopyableQuerySpecification, IQuerySpecificationImpl, IQuerySpecification
  {
    /// <summary>
    /// Cache for the result of GetJoinQuerySpecification; it stays null until the first call builds
    /// it. Copy does not carry it over, so every copy starts with no cached join spec.
    /// </summary>
    internal JoinQuerySpecification JoinSpec;

    /// <summary>
    /// Compiles by delegation: the expand spec is rewritten as a join spec and that join spec's own
    /// Compile does the work, then both are wrapped together.
    /// </summary>
    public override ICompiledQuery Compile(IDatabaseRepository pRepository)
    {

      // Working on a copy ties the compiled query to a snapshot of the current steps, fields and
      // lists. Because the copy has a null JoinSpec, the join spec is rebuilt here from the
      // current contents rather than taken from this instance's cache.
      ExpandQuerySpecification lSpec = (ExpandQuerySpecification)Copy();
      JoinQuerySpecification lJoinSpec = lSpec.GetJoinQuerySpecification();
      // The cast requires the join spec's Compile to return an ICompiledQueryImpl; any other
      // result raises InvalidCastException.
      ICompiledQueryImpl lCompiledJoinQuery = (ICompiledQueryImpl)lJoinSpec.Compile(pRepository);
      // The wrapper receives the copied expand spec, not this instance, so later edits to this
      // instance do not reach the compiled query.
      return new JoinCompiledQueryImpl(lSpec, lCompiledJoinQuery);
    }

    /// <summary>
    /// Lazily builds the join form of this expand spec on the first call and returns the cached
    /// object on every later call.
    /// </summary>
    public JoinQuerySpecification GetJoinQuerySpecification()
    {
      JoinQuerySpecification lJoinSpec = this.JoinSpec;
      if (lJoinSpec == null)
      {
        // Create
        lJoinSpec = new bbxesg();
        // Query-level settings carry over one to one; CheckQualifications is copied with AddRange,
        // so the join spec gets its own list holding the same elements.
        lJoinSpec.Name = this.Name;
        lJoinSpec.IsCount = this.IsCount;
        lJoinSpec.IsPaged = this.IsPaged;
        lJoinSpec.IsDistinct = this.IsDistinct;
        lJoinSpec.CheckAuthorization = this.CheckAuthorization;
        lJoinSpec.AuthorizationTarget = this.AuthorizationTarget;
        lJoinSpec.CheckQualifications.AddRange(this.CheckQualifications);
        lJoinSpec.QualificationTarget = this.QualificationTarget;

        // An expand query always becomes exactly one join path at index 0, and every step is
        // appended to it in order. ExpandStep n therefore becomes step n of path 0.
        lJoinSpec.Paths.Add(new JoinPath());
        // The anchor is mapped rather than assigned because the two enums differ;
        // ExpandAnchorType.All becomes JoinAnchorType.Set.
        lJoinSpec.Paths[0].AnchorType = ConvertAnchorType(this.AnchorType);
        foreach (ExpandStep lExpandStep in this.Steps)
        {
          JoinStep lJoinStep = new JoinStep();
          lJoinStep.RelTypeName = lExpandStep.RelTypeName;
          lJoinStep.RelDirection = lExpandStep.RelDirection;
          lJoinStep.IsObjTypeRelevant = lExpandStep.IsObjTypeRelevant;
          lJoinStep.ObjTypeName = lExpandStep.ObjTypeName;
          lJoinStep.SortByPosition = lExpandStep.SortByPosition;
          lJoinSpec.Paths[0].Steps.Add(lJoinStep);
          // Each step's constraints are translated field by field. The Subquery reference is
          // passed on as is and is not copied here; when reached through Compile it already
          // belongs to the copied spec.
          foreach (ExpandConstraint lExpandConstraint in lExpandStep.Constraints)
          {
            JoinConstraint lJoinConstraint = new JoinConstraint();
            lJoinConstraint.Name = lExpandConstraint.Name;
            lJoinConstraint.ItemType = ConvertItemType(lExpandConstraint.ItemType);
            lJoinConstraint.FieldType = ConvertFieldType(lExpandConstraint.FieldType);
            lJoinConstraint.ConstraintType = ConvertConstraintType(lExpandConstraint.ConstraintType);
            lJoinConstraint.AttrDefDeclTypeName = lExpandConstraint.AttrDefDeclTypeName;
            lJoinConstraint.AttrDefName = lExpandConstraint.AttrDefName;
            lJoinConstraint.Parameter0Name = lExpandConstraint.Parameter0Name;
            lJoinConstraint.Parameter1Name = lExpandConstraint.Parameter1Name;
            lJoinConstraint.Subquery = lExpandConstraint.Subquery;
            lJoinConstraint.MatchFirstSubqueryField = lExpandConstraint.MatchFirstSubqueryField;
            lJoinStep.Constraints.Add(lJoinConstraint);
            // AddSteps is only built when the source list exists and has at least one entry. A
            // null or empty source list leaves the join constraint's AddSteps as the
            // JoinConstraint constructor set it.
            if ((lExpandConstraint.AddSteps != null) && (lExpandConstraint.AddSteps.Count > 0))
            {
              // The capacity is preset to the source count because exactly that many join add
              // steps are appended.
              lJoinConstraint.AddSteps = new List<JoinAddStep>(lExpandConstraint.AddSteps.Count);
              foreach (ExpandAddStep lExpandAddStep in lExpandConstraint.AddSteps)
              {
                JoinAddStep lJoinAddStep = new JoinAddStep();
                lJoinAddStep.RelTypeName = lExpandAddStep.RelTypeName;
                lJoinAddStep.RelDirection = lExpandAddStep.RelDirection;
                lJoinConstraint.AddSteps.Add(lJoinAddStep);
              }
            }
          }
        }
        // Fields are translated after all steps have been added, and each one is appended to the
        // join spec's field list in its original order.
        foreach (ExpandField lExpandField in this.Fields)
        {
          JoinField lJoinField = new JoinField();
          lJoinField.Name = lExpandField.Name;
          // PathRefIndex is always 0 because only one path exists. StepRefIndex is passed on
          // unchanged, so it indexes into path 0's steps; for example, a StepRefIndex of 2 refers
          // to the third ExpandStep.
          lJoinField.PathRefIndex = 0;
          lJoinField.StepRefIndex = lExpandField.StepRefIndex;
          lJoinField.ItemType = ConvertItemType(lExpandField.ItemType);
          lJoinField.FieldType = ConvertFieldType(lExpandField.FieldType);
          lJoinField.AttrDefDeclTypeName = lExpandField.AttrDefDeclTypeName;
          lJoinField.AttrDefName = lExpandField.AttrDefName;
          lJoinField.SortPriority = lExpandField.SortPriority;
          lJoinField.SortOrder = lExpandField.SortOrder;
          lJoinField.Aggregation = lExpandField.Aggregation;
          lJoinField.GroupPriority = lExpandField.GroupPriority;
          lJoinSpec.Fields.Add(lJoinField);
          // The same rule applies as for constraints: a null or empty AddSteps list on the field
          // produces no join add steps.
          if ((lExpandField.AddSteps != null) && (lExpandField.AddSteps.Count > 0))
          {
            lJoinField.AddSteps = new List<JoinAddStep>(lExpandField.AddSteps.Count);
            foreach (ExpandAddStep lExpandAddStep in lExpandField.AddSteps)
            {
              JoinAddStep lJoinAddStep = new JoinAddStep();
              lJoinAddStep.RelTypeName = lExpandAddStep.RelTypeName;
              lJoinAddStep.RelDirection = lExpandAddStep.RelDirection;
              lJoinField.AddSteps.Add(lJoinAddStep);
            }
          }
        }
        // SQL parameters keep their name and value type and nothing else, in their original order.
        foreach (ExpandSqlParameter lExpandSqlParameter in this.SqlParameters)
        {
          JoinSqlParameter lJoinSqlParameter = new JoinSqlParameter();
          lJoinSqlParameter.Name = lExpandSqlParameter.Name;
          lJoinSqlParameter.ValueType = lExpandSqlParameter.ValueType;
          lJoinSpec.SqlParameters.Add(lJoinSqlParameter);
        }
        // Raw SQL constraint expressions are copied as text without any translation or checking.
        foreach (ExpandSqlConstraint lExpandSqlConstraint in this.SqlConstraints)
        {
          JoinSqlConstraint lJoinSqlConstraint = new JoinSqlConstraint();
          lJoinSqlConstraint.SqlExpression = lExpandSqlConstraint.SqlExpression;
          lJoinSpec.SqlConstraints.Add(lJoinSqlConstraint);
        }
        // Cache
        JoinSpec = lJoinSpec;
      }
      // Nothing in this class clears JoinSpec once it is set. Edits to Steps, Fields or the
      // settings made after the first call are therefore missing from the returned spec; only a
      // fresh copy, as Compile makes, picks them up.
      return lJoinSpec;
    }

    /// <summary>
    /// Maps Object and Relationship to the join enum values of the same name. The initial value is
    /// never returned, because each case overwrites it and any other value throws through
    /// ExceptionHelper.CreateRuntimeError1001.
    /// </summary>
    private JoinItemType ConvertItemType(ExpandItemType pItemType)
    {
      JoinItemType lItemType = JoinItemType.Object;
      switch (pItemType)
      {
        case ExpandItemType.Object:
          lItemType = JoinItemType.Object;
          break;
        case ExpandItemType.Relationship:
          lItemType = JoinItemType.Relationship;
          break;
        default:
          throw ExceptionHelper.CreateRuntimeError1001(null, "Invalid ExpandItemType");
      }
      return lItemType;
    }

    /// <summary>
    /// Most values map to a join value of the same name, but several are renamed: FileName becomes
    /// ContentFilename, FileContentSize becomes ContentSize, FileContentVaultId becomes
    /// ContentVaultId, FileVersion becomes ContentVersion, FileContentHash becomes ContentChecksum
    /// and TypeName becomes ObjTypeName. Any ExpandFieldType value without a case here throws, so
    /// using one needs a new case.
    /// </summary>
    private JoinFieldType ConvertFieldType(ExpandFieldType pFieldType)
    {
      JoinFieldType lFieldType = JoinFieldType.Id;
      switch (pFieldType)
      {
        case ExpandFieldType.Id:
          lFieldType = JoinFieldType.Id;
          break;
        case ExpandFieldType.LinkIds:
          lFieldType = JoinFieldType.LinkIds;
          break;
        case ExpandFieldType.ChildObjectIds:
          lFieldType = JoinFieldType.ChildObjectIds;
          break;
        case ExpandFieldType.ParentObjectIds:
          lFieldType = JoinFieldType.ParentObjectIds;
          break;
        case ExpandFieldType.ModifyProtocolIds:
          lFieldType = JoinFieldType.ModifyProtocolIds;
          break;
        case ExpandFieldType.ModifyDates:
          lFieldType = JoinFieldType.ModifyDates;
          break;
        case ExpandFieldType.Attribute:
          lFieldType = JoinFieldType.Attribute;
          break;
        case ExpandFieldType.ObjectProperty0Values:
          lFieldType = JoinFieldType.ObjectProperty0Values;
          break;
        case ExpandFieldType.Name:
          lFieldType = JoinFieldType.Name;
          break;
        case ExpandFieldType.Description:
          lFieldType = JoinFieldType.Description;
          break;
        case ExpandFieldType.ObjectProperty3Values:
          lFieldType = JoinFieldType.ObjectProperty3Values;
          break;
        case ExpandFieldType.ObjectProperty4Values:
          lFieldType = JoinFieldType.ObjectProperty4Values;
          break;
        case ExpandFieldType.ObjectProperty5Values:
          lFieldType = JoinFieldType.ObjectProperty5Values;
          break;
        case ExpandFieldType.ObjectProperty6Values:
          lFieldType = JoinFieldType.ObjectProperty6Values;
          break;
        case ExpandFieldType.ObjectProperty7Values:
          lFieldType = JoinFieldType.ObjectProperty7Values;
          break;
        case ExpandFieldType.ObjectProperty8Values:
          lFieldType = JoinFieldType.ObjectProperty8Values;
          break;
        case ExpandFieldType.ObjectProperty9Values:
          lFieldType = JoinFieldType.ObjectProperty9Values;
          break;
        case ExpandFieldType.ObjectProperty10Values:
          lFieldType = JoinFieldType.ObjectProperty10Values;
          break;
        case ExpandFieldType.LinkPropertyValues:
          lFieldType = JoinFieldType.LinkPropertyValues;
          break;
        case ExpandFieldType.LinkProperty0Values:
          lFieldType = JoinFieldType.LinkProperty0Values;
          break;
        case ExpandFieldType.LinkProperty1Values:
          lFieldType = JoinFieldType.LinkProperty1Values;
          break;
        case ExpandFieldType.LinkProperty2Values:
          lFieldType = JoinFieldType.LinkProperty2Values;
          break;
        case ExpandFieldType.LinkProperty3Values:
          lFieldType = JoinFieldType.LinkProperty3Values;
          break;
        case ExpandFieldType.LinkProperty4Values:
          lFieldType = JoinFieldType.LinkProperty4Values;
          break;
        case ExpandFieldType.LinkPropertyFlag0Values:
          lFieldType = JoinFieldType.LinkPropertyFlag0Values;
          break;
        case ExpandFieldType.LinkPropertyFlag1Values:
          lFieldType = JoinFieldType.LinkPropertyFlag1Values;
          break;
        case ExpandFieldType.SqlValues:
          lFieldType = JoinFieldType.SqlValues;
          break;
        case ExpandFieldType.FileName:
          lFieldType = JoinFieldType.ContentFilename;
          break;
        case ExpandFieldType.FileContentSize:
          lFieldType = JoinFieldType.ContentSize;
          break;
        case ExpandFieldType.FileContentVaultId:
          lFieldType = JoinFieldType.ContentVaultId;
          break;
        case ExpandFieldType.TypeName:
          lFieldType = JoinFieldType.ObjTypeName;
          break;
        case ExpandFieldType.Object:
          lFieldType = JoinFieldType.Object;
          break;
        case ExpandFieldType.FileVersion:
          lFieldType = JoinFieldType.ContentVersion;
          break;
        case ExpandFieldType.FileContentHash:
          lFieldType = JoinFieldType.ContentChecksum;
          break;
        case ExpandFieldType.Position:
          lFieldType = JoinFieldType.Position;
          break;
        case ExpandFieldType.TypeId:
          lFieldType = JoinFieldType.TypeId;
          break;
        default:
          throw ExceptionHelper.CreateRuntimeError1001(null, "Invalid ExpandFieldType");
      }
      return lFieldType;
    }

    /// <summary>
    /// Maps each constraint type to its join counterpart. Two are renamed, Like to ValueIsLike and
    /// Less to LessThan, and the rest keep their names. Any value without a case throws, and the
    /// initial IsExcludedFromSet is never returned as a fallback.
    /// </summary>
    private JoinConstraintType ConvertConstraintType(ExpandConstraintType pConstraintType)
    {
      JoinConstraintType lConstraintType = JoinConstraintType.IsExcludedFromSet;
      switch (pConstraintType)
      {
        case ExpandConstraintType.IsIncludedInSet:
          lConstraintType = JoinConstraintType.IsIncludedInSet;
          break;
        case ExpandConstraintType.IsExcludedFromSet:
          lConstraintType = JoinConstraintType.IsExcludedFromSet;
          break;
        case ExpandConstraintType.LinkPropertiesEqualsValue:
          lConstraintType = JoinConstraintType.LinkPropertiesEqualsValue;
          break;
        case ExpandConstraintType.LinkPropertiesNotEqualsValue:
          lConstraintType = JoinConstraintType.LinkPropertiesNotEqualsValue;
          break;
        case ExpandConstraintType.LinkPropertiesGreaterThanValue:
          lConstraintType = JoinConstraintType.LinkPropertiesGreaterThanValue;
          break;
        case ExpandConstraintType.LinkPropertiesGreaterThanEqualsValue:
          lConstraintType = JoinConstraintType.LinkPropertiesGreaterThanEqualsValue;
          break;
        case ExpandConstraintType.LinkPropertiesLessThanValue:
          lConstraintType = JoinConstraintType.LinkPropertiesLessThanValue;
          break;
        case ExpandConstraintType.LinkPropertiesLessThanEqualsValue:
          lConstraintType = JoinConstraintType.LinkPropertiesLessThanEqualsValue;
          break;
        case ExpandConstraintType.LinkPropertiesContainsValue:
          lConstraintType = JoinConstraintType.LinkPropertiesContainsValue;
          break;
        case ExpandConstraintType.LinkPropertiesContainsValueIgnoreCase:
          lConstraintType = JoinConstraintType.LinkPropertiesContainsValueIgnoreCase;
          break;
        case ExpandConstraintType.LinkPropertiesContainedInvariant:
          lConstraintType = JoinConstraintType.LinkPropertiesContainedInvariant;
          break;
        case ExpandConstraintType.LinkPropertiesContainedInvariantIgnoreCase:
          lConstraintType = JoinConstraintType.LinkPropertiesContainedInvariantIgnoreCase;
          break;
        case ExpandConstraintType.Subquery:
          lConstraintType = JoinConstraintType.Subquery;
          break;
        case ExpandConstraintType.Like:
          lConstraintType = JoinConstraintType.ValueIsLike;
          break;
        case ExpandConstraintType.LessThanOrEqual:
          lConstraintType = JoinConstraintType.LessThanOrEqual;
          break;
        case ExpandConstraintType.InSet:
          lConstraintType = JoinConstraintType.InSet;
          break;
        case ExpandConstraintType.Equal:
          lConstraintType = JoinConstraintType.Equal;
          break;
        case ExpandConstraintType.Less:
          lConstraintType = JoinConstraintType.LessThan;
          break;
        case ExpandConstraintType.TypeOf:
          lConstraintType = JoinConstraintType.TypeOf;
          break;
        default:
          throw ExceptionHelper.CreateRuntimeError1001(null, "Invalid ExpandConstraintType");
      }
      return lConstraintType;
    }

    /// <summary>
    /// Only two anchors are accepted: Any stays Any and All becomes Set. Any other value throws a
    /// runtime error instead of falling back to Any.
    /// </summary>
    private JoinAnchorType ConvertAnchorType(ExpandAnchorType pAnchorType)
    {
      JoinAnchorType lAnchorType = JoinAnchorType.Any;
      switch (pAnchorType)
      {
        case ExpandAnchorType.Any:
          lAnchorType = JoinAnchorType.Any;
          break;
        case ExpandAnchorType.All:
          lAnchorType = JoinAnchorType.Set;
          break;
        default:
          throw ExceptionHelper.CreateRuntimeError1001(null, "Invalid ExpandAnchorType");
      }
      return lAnchorType;
    }

    /// <summary>
    /// Builds the parameter object from step constraints only, because fields carry no subqueries.
    /// Each set constraint adds its subquery's parameter object, which comes from that subquery's
    /// own GetParameters and may hold nested subquery parameters of its own, keyed by the
    /// subquery's name.
    /// </summary>
    public override IQueryParameters GetParameters()
    {
      JoinExpandQueryParameters lParameters = new JoinExpandQueryParameters();
      foreach (ExpandStep lExpandStep in this.Steps)
      {
        foreach (ExpandConstraint lExpandConstraint in lExpandStep.Constraints)
        {
          // QueryImplUtils.IsSetConstraint chooses the constraints. The lines below dereference
          // Subquery without a null check, so a constraint that passes this test needs a non-null
          // Subquery.
          if (QueryImplUtils.IsSetConstraint(lExpandConstraint))
          {
            // QueryImplUtils.GetName supplies the key under which this subquery's parameters are
            // filed in SubqueryParameters.
            string lSubqueryParameterSetName = QueryImplUtils.GetName(lExpandConstraint.Subquery);
            lParameters.SubqueryParameters.Add(lSubqueryParameterSetName, lExpandConstraint.Subquery.GetParameters());
          }
        }
      }
      return lParameters;
    }

    /// <summary>
    /// Makes a deep copy: new step, constraint, add step, field, SQL parameter and SQL constraint
    /// objects are created, while strings and enum values are assigned directly. The JoinSpec cache
    /// is not copied, so the copy builds its own join spec on demand.
    /// </summary>
    public ICopyableQuerySpecification Copy()
    {
      ExpandQuerySpecification lSpec = new ExpandQuerySpecification();
      lSpec.AnchorType = this.AnchorType;
      lSpec.IsCount = this.IsCount;
      lSpec.IsDistinct = this.IsDistinct;
      lSpec.IsPaged = this.IsPaged;
      lSpec.Name = this.Name;
      lSpec.CheckAuthorization = this.CheckAuthorization;
      lSpec.AuthorizationTarget = this.AuthorizationTarget;
      // AddRange gives the copy its own CheckQualifications list, so adding or removing entries on
      // either spec leaves the other unchanged.
      lSpec.CheckQualifications.AddRange(this.CheckQualifications);
      lSpec.QualificationTarget = this.QualificationTarget;

      foreach (ExpandStep lExpandStep in this.Steps)
      {
        ExpandStep lCloneStep = new ExpandStep();
        lCloneStep.IsObjTypeRelevant = lExpandStep.IsObjTypeRelevant;
        lCloneStep.ObjTypeName = lExpandStep.ObjTypeName;
        lCloneStep.RelDirection = lExpandStep.RelDirection;
        lCloneStep.RelTypeName = lExpandStep.RelTypeName;
        lCloneStep.SortByPosition = lExpandStep.SortByPosition;
        foreach (ExpandConstraint lExpandConstraint in lExpandStep.Constraints)
        {
          ExpandConstraint lCloneConstraint = new ExpandConstraint();
          lCloneConstraint.AttrDefDeclTypeName = lExpandConstraint.AttrDefDeclTypeName;
          lCloneConstraint.AttrDefName = lExpandConstraint.AttrDefName;
          lCloneConstraint.ConstraintType = lExpandConstraint.ConstraintType;
          lCloneConstraint.FieldType = lExpandConstraint.FieldType;
          lCloneConstraint.ItemType = lExpandConstraint.ItemType;
          lCloneConstraint.Name = lExpandConstraint.Name;
          lCloneConstraint.Parameter0Name = lExpandConstraint.Parameter0Name;
          lCloneConstraint.Parameter1Name = lExpandConstraint.Parameter1Name;
          lCloneConstraint.MatchFirstSubqueryField = lExpandConstraint.MatchFirstSubqueryField;
          // A null AddSteps list stays null, but a non-null empty list is copied as an empty list.
          // GetJoinQuerySpecification treats the null and empty cases the same.
          if (lExpandConstraint.AddSteps != null)
          {
            lCloneConstraint.AddSteps = new List<ExpandAddStep>(lExpandConstraint.AddSteps.Count);
            foreach (ExpandAddStep lExpandAddStep in lExpandConstraint.AddSteps)
            {
              ExpandAddStep lCloneAddStep = new ExpandAddStep();
              lCloneAddStep.RelDirection = lExpandAddStep.RelDirection;
              lCloneAddStep.RelTypeName = lExpandAddStep.RelTypeName;
              lCloneConstraint.AddSteps.Add(lCloneAddStep);
            }
          }
          // Subqueries are copied recursively through their own Copy. The cast requires every
          // subquery to implement ICopyableQuerySpecification; otherwise InvalidCastException is
          // thrown.
          if (lExpandConstraint.Subquery != null)
          {
            lCloneConstraint.Subquery = ((ICopyableQuerySpecification)lExpandConstraint.Subquery).Copy();
          }
          lCloneStep.Constraints.Add(lCloneConstraint);
        }
        lSpec.Steps.Add(lCloneStep);
      }

      // Field copies keep StepRefIndex unchanged, which stays valid because the steps above were
      // copied in the same order.
      foreach (ExpandField lExpandField in this.Fields)
      {
        ExpandField lCloneField = new ExpandField();
        lCloneField.AttrDefDeclTypeName = lExpandField.AttrDefDeclTypeName;
        lCloneField.AttrDefName = lExpandField.AttrDefName;
        lCloneField.FieldType = lExpandField.FieldType;
        lCloneField.FieldType = lExpandField.FieldType;
        lCloneField.ItemType = lExpandField.ItemType;
        lCloneField.Name = lExpandField.Name;
        lCloneField.SortOrder = lExpandField.SortOrder;
        lCloneField.SortPriority = lExpandField.SortPriority;
        lCloneField.StepRefIndex = lExpandField.StepRefIndex;
        lCloneField.Aggregation = lExpandField.Aggregation;
        lCloneField.GroupPriority = lExpandField.GroupPriority;
        // As with constraints, a null AddSteps list stays null and a non-null list is rebuilt
        // entry by entry with fresh ExpandAddStep objects.
        if (lExpandField.AddSteps != null)
        {
          lCloneField.AddSteps = new List<ExpandAddStep>(lExpandField.AddSteps.Count);
          foreach (ExpandAddStep lExpandAddStep in lExpandField.AddSteps)
          {
            ExpandAddStep lCloneAddStep = new ExpandAddStep();
            lCloneAddStep.RelDirection = lExpandAddStep.RelDirection;
            lCloneAddStep.RelTypeName = lExpandAddStep.RelTypeName;
            lCloneField.AddSteps.Add(lCloneAddStep);
          }
        }
        lSpec.Fields.Add(lCloneField);
      }

      // SQL parameters are copied as name and value type only, matching what
      // GetJoinQuerySpecification reads from them.
      foreach (ExpandSqlParameter lExpandSqlParameter in this.SqlParameters)
      {
        ExpandSqlParameter lCloneSqlParameter = new ExpandSqlParameter();
        lCloneSqlParameter.Name = lExpandSqlParameter.Name;
        lCloneSqlParameter.ValueType = lExpandSqlParameter.ValueType;
        lSpec.SqlParameters.Add(lCloneSqlParameter);
      }

      // SQL expressions are strings, so copying the reference is enough to keep the two specs
      // independent.
      foreach (ExpandSqlConstraint lExpandSqlConstraint in this.SqlConstraints)
      {
        ExpandSqlConstraint lCloneSqlConstraint = new ExpandSqlConstraint();
        lCloneSqlConstraint.SqlExpression = lExpandSqlConstraint.SqlExpression;
        lSpec.SqlConstraints.Add(lCloneSqlConstraint);
      }

      return lSpec;
    }
  }

  /// <summary>
  /// Holds a relation type and direction taken from a FindAddStep, together with primary and
  /// secondary name lists, sort info lists and boolean flags. Nothing in this class fills the lists
  /// or sets the flags.
  /// </summary>
  internal class ExpandStepImpl
  {
    /// <summary>
    /// Every list is created empty at construction, so code reading these fields never sees null
    /// unless it assigns null itself.
    /// </summary>
    public List<string> PrimaryNames0 = new List<string>();
    public List<string> PrimaryNames1 = new List<string>();
    public List<string> PrimaryNames2 = new List<string>();
    public List<CollectStepSortInfo> PrimarySortInfos = new List<CollectStepSortInfo>();
    public string RelTypeName;
    public RelDirection RelDirection;
    /// <summary>
    /// The primary flags 0 through 12 and the secondary flags 0 through 12 all start false, since
    /// nothing in the constructor sets them.
    /// </summary>
    public bool PrimaryFlag0;
    public bool PrimaryFlag1;
    public bool PrimaryFlag2;
    public bool PrimaryFlag3;
    public bool PrimaryFlag4;
    public bool PrimaryFlag5;
    public bool PrimaryFlag6;
    public bool PrimaryFlag7;
    public bool PrimaryFlag8;
    public bool PrimaryFlag9;
    public bool PrimaryFlag10;
    public bool PrimaryFlag11;
    public bool PrimaryFlag12;
    public bool SecondaryFlag0;
    public bool SecondaryFlag1;
    public bool SecondaryFlag2;
    public bool SecondaryFlag3;
    public bool SecondaryFlag4;
    public bool SecondaryFlag5;
    public bool SecondaryFlag6;
    public bool SecondaryFlag7;
    public bool SecondaryFlag8;
    public bool SecondaryFlag9;
    public bool SecondaryFlag10;
    public bool SecondaryFlag11;
    public bool SecondaryFlag12;
    public List<string> SecondaryNames0 = new List<string>();
    public List<string> SecondaryNames1 = new List<string>();
    public List<string> SecondaryNames2 = new List<string>();
    public List<CollectStepSortInfo> SecondarySortInfos = new List<CollectStepSortInfo>();

    /// <summary>
    /// Copies only RelTypeName and RelDirection from the given FindAddStep. A null argument raises
    /// NullReferenceException on the first property read.
    /// </summary>
    public ExpandStepImpl(FindAddStep pFindAddStep)
    {
      this.RelTypeName = pFindAddStep.RelTypeName;
      this.RelDirection = pFindAddStep.RelDirection;
    }
  }
}
