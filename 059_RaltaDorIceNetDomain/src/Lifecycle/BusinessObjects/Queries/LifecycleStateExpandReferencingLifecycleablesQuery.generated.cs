/*
 * Runs an expand query that starts at one anchor object, follows
 * IceNet.Lifecycle.LifecycleableState links backwards and returns the id of each object reached.
 * CreateSpecification describes the query, and CreateCompiledQuery compiles it through the
 * repository. Execute compiles it only once, fills its parameters on each call and turns the table
 * rows into result items.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using System;
using System.Collections.Generic;
using System.Threading;
using static RaltaDor.IceNet.Sdk.IceNetSdk;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects.Queries {
/// <summary>
/// Input of Expand Query, which expands a LifecycleState with any Lifecycleable that is currently in that state, and returns the resulting Lifecycleables.
/// </summary>
public class LifecycleStateExpandReferencingLifecycleablesQuery {
    public LifecycleStateExpandReferencingLifecycleablesQuery(IDatabaseRepository pRepository) {
        mRepository = pRepository;
    }

    /// <summary>
    /// The compiled query is static, so it is shared by every instance. The first call compiles it
    /// and later calls reuse it, skipping the lock once the field is set.
    /// </summary>
    public LifecycleStateExpandReferencingLifecycleablesQueryResult[] Execute(string anchorObjectId, int maxResults) {
        if (lazyCompiledQuery == null) {
            lock (lazyCompiledQueryLock) {
                if (lazyCompiledQuery == null) {
                    ICompiledQuery query = CreateCompiledQuery();
                    // The barrier stops the compiled query from being published before it is fully
                    // built, so threads that read the field without the lock see a finished
                    // object.
                    Thread.MemoryBarrier();
                    lazyCompiledQuery = query;
                }
            }
        }
        // Parameters are set again on every call: paging starts at offset 0, and maxResults limits
        // the rows.
        ExpandQueryParameters parameters = (ExpandQueryParameters)lazyCompiledQuery.GetParameters();
        parameters.AnchorObjectId = anchorObjectId;
        parameters.SkipAuthCheck = false;
        parameters.UserName = "";
        parameters.MinAuthLevel = 0;
        parameters.PagingOffset = 0;
        parameters.MaxResults = maxResults;
        DbTable result = (DbTable)mRepository.ExecuteQuery(lazyCompiledQuery, parameters);
        // The array gets one item per row, so an empty table gives an empty array.
        LifecycleStateExpandReferencingLifecycleablesQueryResult[] queryResult = new LifecycleStateExpandReferencingLifecycleablesQueryResult[result.Rows.Count];
        for (int i = 0; i < result.Rows.Count; i++) {
            LifecycleStateExpandReferencingLifecycleablesQueryResult item = new LifecycleStateExpandReferencingLifecycleablesQueryResult();
            // A null id cell becomes an empty string, so LifecycleableId is never null.
            if (result[i][0] != null) {
                item.LifecycleableId = (string)result[i][0];
            }
            else {
                item.LifecycleableId = "";
            }
            queryResult[i] = item;
        }
        return queryResult;
    }

    public ExpandQuerySpecification CreateSpecification() {
        ExpandQuerySpecification spec = IceNetSdk.CreateExpandQuerySpecification();
        spec.Name = "LifecycleStateExpandReferencingLifecycleables";
        spec.IsCount = false;
        spec.IsPaged = false;
        spec.IsDistinct = false;
        spec.AnchorType = ExpandAnchorType.Any;
        spec.CheckAuthorization = false;
        spec.AuthorizationTarget = AuthorizedItemType.Object;
        spec.CheckQualifications.AddRange(new string[] {
        });
        spec.QualificationTarget = AuthorizedItemType.Object;
        // The single step walks LifecycleableState links into the anchor from the other end.
        // Because IsObjTypeRelevant is false, linked objects of any type count; for example, a
        // state linked from three objects yields three rows.
        spec.Steps.Add(new ExpandStep());
        spec.Steps[0].RelTypeName = "IceNet.Lifecycle.LifecycleableState";
        spec.Steps[0].RelDirection = RelDirection.Reverse;
        spec.Steps[0].IsObjTypeRelevant = false;
        spec.Steps[0].ObjTypeName = "";
        spec.Steps[0].SortByPosition = false;
        spec.Fields.Add(new ExpandField());
        spec.Fields[0].Name = "LifecycleableId";
        // StepRefIndex 0 ties this field to the objects that step 0 reaches. This is the value
        // Execute reads from column 0.
        spec.Fields[0].StepRefIndex = 0;
        spec.Fields[0].ItemType = ExpandItemType.Object;
        spec.Fields[0].FieldType = ExpandFieldType.Id;
        spec.Fields[0].AttrDefDeclTypeName = "";
        spec.Fields[0].AttrDefName = "";
        return spec;
    }

    private ICompiledQuery CreateCompiledQuery() {
        ExpandQuerySpecification spec = CreateSpecification();
        return mRepository.CompileQuery(spec);
    }

    private IDatabaseRepository mRepository;
    private static ICompiledQuery? lazyCompiledQuery;
    private static object lazyCompiledQueryLock = new Object();
}
}
