/*
 * Runs an expand query as a join query: the expand specification's join specification and the
 * expand parameters are turned into their join equivalents, and the join query does the work.
 * `ExpandCompiledQuery` converts `ExpandParameters` into `JoinSpecificationParameters` through
 * `ToExpandParameters`, runs the wrapped query and renames a join count result as an expand count
 * result. `SearchByMetaInformationQuerySpecification` builds a `JoinQuerySpecification` once in
 * its constructor and forwards `GetIDValue` and `ValueConstraints` to it. The constraint
 * dictionary and list it receives are the same objects the join specification holds.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using RaltaDor.IceNet.Core.Database.Sql;
using RaltaDor.IceNet.Core.Model;

using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Base.Types;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Configuration;

using Operator = RaltaDor.IceNet.Core.Model.Operator;

#pragma warning disable



namespace RaltaDor.IceNet.CoreImpl.Sdk
{
  /// <summary>
  /// Holds one value constraint: the attribute, its string value, the parameter type used to bind
  /// it and whether the `UseLower` flag is set.
  /// </summary>
  internal class ValueConstraint
  {
    public string IDA_Attr;
    public string Value;
    public ParameterType ParameterType;
    public AttrValueType AttrValueType;
    public bool UseLower;

    public ValueConstraint(string pIdaAttr, string pValue, ParameterType pParameterType, AttrValueType pAttrValueType, bool pUseLower)
    {
      IDA_Attr = pIdaAttr;
      Value = pValue;
      ParameterType = pParameterType;
      AttrValueType = pAttrValueType;
      UseLower = pUseLower;
    }
  }

  /// <summary>
  /// Maps a string key to a value and its value type; a key can appear only once, and assigning an
  /// existing key replaces its entry.
  /// </summary>
  internal class ValueConstraints
  {
    internal struct ValueConstraintProperties
    {
      internal string Value;
      internal AttrValueType AttrValueType;

      internal ValueConstraintProperties(string pValue, AttrValueType pAttrValueType)
      {
        Value = pValue;
        AttrValueType = pAttrValueType;
      }
    }
    
    internal Dictionary<string, ValueConstraintProperties> Map = new Dictionary<string, ValueConstraintProperties>();
  }

  /// <summary>
  /// Wraps an already compiled join query so that expand callers can run it with expand parameters
  /// and get expand results back.
  /// </summary>
  internal class ExpandCompiledQuery : ICompiledQueryImpl
  {
    private ExpandJoinQuerySpecification fQuerySpecification;


    private ICompiledQueryImpl fExpandSpec;


    public ExpandCompiledQuery(ExpandJoinQuerySpecification pQuerySpecification, ICompiledQueryImpl pExpandSpec )
    {        
      fQuerySpecification = pQuerySpecification;
      fExpandSpec = pExpandSpec;
    }
      


    public IQueryResult Execute(
      IDatabaseRepository pRepository,
      IDbConnection pOpenConnection,
      ICommandFactory pCommandFactory,
      IQueryParameters pParameters)
    {
      // The parameters must be `ExpandParameters`, or the cast throws `InvalidCastException`; they
      // become a single-anchor join parameter set before delegation.
      var lQueryParameters = ((ExpandParameters)pParameters).ToExpandParameters();
      var lResult = fExpandSpec.Execute(pRepository, pOpenConnection, pCommandFactory, lQueryParameters);

      // Only a count result is converted, by copying its `Count` into a new
      // `ExpandCountQueryResult`; any other result is returned unchanged.
      if (lResult is JoinCountQueryResult)
      {
        var lCount = (lResult as JoinCountQueryResult).Count;
        lResult = new ExpandCountQueryResult();
        (lResult as ExpandCountQueryResult).Count = lCount;
      }


      return lResult;
    }


    /// <summary>
    /// Parameters come from the expand specification, not the wrapped query, so callers fill in
    /// `ExpandParameters`, which `Execute` casts to.
    /// </summary>
    public IQueryParameters GetParameters()
    {
      return fQuerySpecification.GetParameters();
    }

    internal static readonly ILogger ilog = LoggerFactory.GetLogger("ic.db.qy");
  }

  /// <summary>
  /// Holds the search settings and the join specification derived from them, and answers
  /// `IValueConstraintProvider` calls from that join specification.
  /// </summary>
  internal class SearchByMetaInformationQuerySpecification : IValueConstraintProvider
  {
    internal IDatabaseRepository fRepository;
    internal ExpandJoinQuerySpecification fExpandSpec;
    internal bool fUseLower;
    internal string fNamespace;
    internal Dictionary<string, string> fConstraintValues;
    internal List<ValueConstraint> fValueConstraints;
    internal JoinQuerySpecification fJoinSpec;

    internal SearchByMetaInformationQuerySpecification(
      IDatabaseRepository pRepository, 
      ExpandJoinQuerySpecification pExpandSpec, 
      bool pUseLower, 
      string pNamespace, 
      Dictionary<string, string> pConstraintValues, 
      List<ValueConstraint> pValueConstraints)
    {
      fRepository = pRepository;
      fExpandSpec = pExpandSpec;
      fUseLower = pUseLower;
      fNamespace = pNamespace;
      // Null inputs become empty collections, so the join specification and later readers never
      // see null here.
      fConstraintValues = pConstraintValues ?? new Dictionary<string, string>();
      fValueConstraints = pValueConstraints ?? new List<ValueConstraint>();

      // The join specification receives these same dictionary and list instances, so later changes
      // to either collection are visible to both objects.
      fJoinSpec = new JoinQuerySpecification(
        pRepository,
        pExpandSpec.GetJoinSpecification(), 
        pUseLower, 
        pNamespace, 
        fConstraintValues, 
        fValueConstraints);
    }


    public string GetIDValue()
    {
      return fJoinSpec.GetIDValue();
    }

    public ValueConstraints ValueConstraints
    {
      get
      {
        return fJoinSpec.ValueConstraints;
      }
    }
  }

  internal class ExpandParameters : ExpandQueryParameters, IQuerySpecificationParameterUtil
  {      
    public void AppendQuerySpecification(StringBuilder pResultSql, IQuerySpecification pQuerySpecification, int pRequestFlags)
    {
      ToExpandParameters().AppendQuerySpecification(pResultSql, ((ExpandJoinQuerySpecification)pQuerySpecification).GetJoinSpecification(), pRequestFlags);
    }

    public void GenerateParameters(IDatabaseRepository pRepository,
                                    IDbCommand pCommand,
                                    ICommandFactory pCommandFactory,
                                    IQuerySpecificationImpl pQuerySpecification, string pUserName,
                                    ValueConstraints pValueConstraints)
    {
      ToExpandParameters().GenerateParameters(pRepository, pCommand, pCommandFactory, ((ExpandJoinQuerySpecification)pQuerySpecification).GetJoinSpecification(), pUserName, pValueConstraints);
    }

    /// <summary>
    /// Copies the anchor, user, auth, paging, constraint and subquery settings into a new join
    /// parameter object; for example, two constraint values become two new `JoinConstraintValue`
    /// entries with the same names and values.
    /// </summary>
    internal JoinSpecificationParameters ToExpandParameters()
    {
      var lResult = new JoinSpecificationParameters();

      // An expand query has exactly one anchor, so one anchor entry is created and index 0 is
      // filled.
      lResult.AnchorParameters.Add(new JoinAnchorParameters());

      lResult.AnchorParameters[0].ObjectId = AnchorObjectId;
      lResult.AnchorParameters[0].ObjectSetIds.AddRange(AnchorObjectSetIds);

      lResult.UserName = UserName;
      lResult.MinAuthLevel = MinAuthLevel;
      lResult.SkipAuthCheck = SkipAuthCheck;

      lResult.MaxResults = MaxResults;
      lResult.PagingOffset = PagingOffset;

      foreach (var lConstraint in ConstraintValues)
      {
        var lNewValue = new JoinConstraintValue();

        lNewValue.Name = lConstraint.Name;
        lNewValue.Value = lConstraint.Value;

        lResult.ConstraintValues.Add(lNewValue);
      }

      // Assigning by key overwrites rather than adds, so a key already in the result is replaced
      // instead of throwing.
      foreach (var lKey in SubqueryParameters.Keys)
      {
        lResult.SubqueryParameters[lKey] = SubqueryParameters[lKey];
      }

      return lResult;
    }

  }
}
