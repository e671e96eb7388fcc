/*
 * Runs a fixed find query over objects of type Test.CAD.CADMaster, with IsExactType off, and keeps
 * those whose name, type name and folder id each fall in a set the caller passes. Each returned
 * row becomes an AllMastersWithNameSetQueryResult holding id, name and type. The first Execute
 * overload compiles the CreateSpecification query once into a static field that all instances
 * share. The second overload, together with GetParameters and CreateSpecification, lets a caller
 * build or alter the specification and parameters, and that path compiles on every call.
 */
using System;
using System.Threading;
using System.Collections.Generic;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Cad;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
	public class AllMastersWithNameSetQuery
	{
		public AllMastersWithNameSetQuery(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		/// <summary>
		/// Binds the three sets and the result cap to the shared compiled query, runs it through
		/// this instance's repository and copies each row into a result object.
		/// </summary>
		public AllMastersWithNameSetQueryResult[] Execute(string[] nameSet, string[] typeNameSet, string[] folderIdSet, int maxResults)
		{
			// Double-checked locking. The unlocked test keeps later calls free of the lock, and
			// the second test inside the lock stops two threads that both saw null from compiling
			// twice. The query is compiled through the repository of whichever instance gets here
			// first.
			if (s_pCompiledQuery == null)
			{
				lock (s_lock)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiledQuery = CreateCompiledQuery();
						// The barrier keeps the writes that build the compiled query from moving
						// after the publishing store, so a thread that passes the unlocked test
						// never sees a half-built object.
						Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiledQuery;
					}
				}
			}
			// Each constraint value's Name matches a Parameter0Name set in CreateSpecification.
			FindQueryParameters pParams = (FindQueryParameters) s_pCompiledQuery.GetParameters();
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "nameSet";
			  value.Value = nameSet; 
			  pParams.ConstraintValues.Add(value); }
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "typeNameSet";
			  value.Value = typeNameSet; 
			  pParams.ConstraintValues.Add(value); }
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "folderIdSet";
			  value.Value = folderIdSet; 
			  pParams.ConstraintValues.Add(value); }
			// The other parameters get fixed empty or zero defaults, and PagingOffset 0 fits the
			// unpaged specification; only MaxResults comes from the caller.
			pParams.ObjTypeId = "";
			pParams.FolderId = "";
			pParams.MaxFolderLevel = 0;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);
			// The table's row count sizes the array, so no matches give an empty array rather than
			// null.
			AllMastersWithNameSetQueryResult[] result = new AllMastersWithNameSetQueryResult[table.Rows.Count];
			for (int iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				AllMastersWithNameSetQueryResult row = new AllMastersWithNameSetQueryResult();
				// Columns 0, 1 and 2 are MasterId, MasterName and MasterType, in the order
				// CreateSpecification adds its fields. A null cell becomes an empty string.
				if (table[iRow][0] != null)
				{
					row.MasterId = (string) table[iRow][0];
				}
				else
				{
					row.MasterId = "";
				}
				if (table[iRow][1] != null)
				{
					row.MasterName = (string) table[iRow][1];
				}
				else
				{
					row.MasterName = "";
				}
				if (table[iRow][2] != null)
				{
					row.MasterType = (string) table[iRow][2];
				}
				else
				{
					row.MasterType = "";
				}
				result[iRow] = row;
			}
			return result;
		}

		/// <summary>
		/// Compiles the given specification on each call instead of using the shared query, then
		/// maps rows like the first overload. The specification must still yield strings in columns
		/// 0 to 2 for the casts to succeed.
		/// </summary>
		public AllMastersWithNameSetQueryResult[] Execute(FindQuerySpecification pQuerySpec, FindQueryParameters pParams)
		{
			ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(pCompiledQuery, pParams);
			AllMastersWithNameSetQueryResult[] result = new AllMastersWithNameSetQueryResult[table.Rows.Count];
			for (int iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				AllMastersWithNameSetQueryResult row = new AllMastersWithNameSetQueryResult();
				if (table[iRow][0] != null)
				{
					row.MasterId = (string) table[iRow][0];
				}
				else
				{
					row.MasterId = "";
				}
				if (table[iRow][1] != null)
				{
					row.MasterName = (string) table[iRow][1];
				}
				else
				{
					row.MasterName = "";
				}
				if (table[iRow][2] != null)
				{
					row.MasterType = (string) table[iRow][2];
				}
				else
				{
					row.MasterType = "";
				}
				result[iRow] = row;
			}
			return result;
		}

		/// <summary>
		/// Takes its parameters from the specification rather than from a compiled query and fills
		/// them exactly as the first Execute overload does, ready to pass to the second overload.
		/// </summary>
		public FindQueryParameters GetParameters(FindQuerySpecification pQuerySpec, string[] nameSet, string[] typeNameSet, string[] folderIdSet, int maxResults)
		{
			FindQueryParameters pParams = (FindQueryParameters) pQuerySpec.GetParameters();
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "nameSet";
			  value.Value = nameSet; 
			  pParams.ConstraintValues.Add(value); }
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "typeNameSet";
			  value.Value = typeNameSet; 
			  pParams.ConstraintValues.Add(value); }
			{ FindConstraintValue value = new FindConstraintValue();
			  value.Name = "folderIdSet";
			  value.Value = folderIdSet; 
			  pParams.ConstraintValues.Add(value); }
			pParams.ObjTypeId = "";
			pParams.FolderId = "";
			pParams.MaxFolderLevel = 0;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;
			return pParams;
		}

		/// <summary>
		/// Builds a non-counting, unpaged, non-distinct global find with authorization checks off
		/// and no qualifications, three in-set constraints and three output fields.
		/// </summary>
		public FindQuerySpecification CreateSpecification()
		{
			FindQuerySpecification pQuerySpec = IceNetSdk.CreateFindQuerySpecification();
			pQuerySpec.Name = "AllMastersWithNameSet";
			pQuerySpec.IsCount = false;
			pQuerySpec.IsPaged = false;
			pQuerySpec.IsDistinct = false;
			pQuerySpec.ObjTypeName = "Test.CAD.CADMaster";
			pQuerySpec.IsExactType = false;
			pQuerySpec.Range = FindRange.Global;
			pQuerySpec.CheckAuthorization = false;
			pQuerySpec.AuthorizationTarget = AuthorizedItemType.Folder;
			pQuerySpec.CheckQualifications.AddRange(new string[] { });
			pQuerySpec.QualificationTarget = AuthorizedItemType.Folder;
			// Each constraint is addressed by index right after its Add, so indices 0, 1 and 2
			// depend on this order.
			pQuerySpec.Constraints.Add(new FindConstraint());
			pQuerySpec.Constraints[0].Name = "";
			pQuerySpec.Constraints[0].ItemType = FindItemType.Object;
			pQuerySpec.Constraints[0].FieldType = FindFieldType.Name;
			pQuerySpec.Constraints[0].AttrDefDeclTypeName = "";
			pQuerySpec.Constraints[0].AttrDefName = "";
			pQuerySpec.Constraints[0].Qualifications = null;
			pQuerySpec.Constraints[0].ConstraintType = FindConstraintType.InSet;
			pQuerySpec.Constraints[0].Parameter0Name = "nameSet";
			pQuerySpec.Constraints[0].Parameter1Name = "";
			pQuerySpec.Constraints.Add(new FindConstraint());
			pQuerySpec.Constraints[1].Name = "";
			pQuerySpec.Constraints[1].ItemType = FindItemType.Object;
			pQuerySpec.Constraints[1].FieldType = FindFieldType.TypeName;
			pQuerySpec.Constraints[1].AttrDefDeclTypeName = "";
			pQuerySpec.Constraints[1].AttrDefName = "";
			pQuerySpec.Constraints[1].Qualifications = null;
			pQuerySpec.Constraints[1].ConstraintType = FindConstraintType.InSet;
			pQuerySpec.Constraints[1].Parameter0Name = "typeNameSet";
			pQuerySpec.Constraints[1].Parameter1Name = "";
			pQuerySpec.Constraints.Add(new FindConstraint());
			pQuerySpec.Constraints[2].Name = "";
			pQuerySpec.Constraints[2].ItemType = FindItemType.Object;
			pQuerySpec.Constraints[2].FieldType = FindFieldType.FolderId;
			pQuerySpec.Constraints[2].AttrDefDeclTypeName = "";
			pQuerySpec.Constraints[2].AttrDefName = "";
			pQuerySpec.Constraints[2].Qualifications = null;
			pQuerySpec.Constraints[2].ConstraintType = FindConstraintType.InSet;
			pQuerySpec.Constraints[2].Parameter0Name = "folderIdSet";
			pQuerySpec.Constraints[2].Parameter1Name = "";
			// The order of these Add calls fixes the column order that Execute reads back: 0 id, 1
			// name, 2 type name.
			pQuerySpec.Fields.Add(new FindField());
			pQuerySpec.Fields[0].Name = "MasterId";
			pQuerySpec.Fields[0].ItemType = FindItemType.Object;
			pQuerySpec.Fields[0].FieldType = FindFieldType.Id;
			pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[0].AttrDefName = "";
			pQuerySpec.Fields[0].Qualifications = null;
			pQuerySpec.Fields.Add(new FindField());
			pQuerySpec.Fields[1].Name = "MasterName";
			pQuerySpec.Fields[1].ItemType = FindItemType.Object;
			pQuerySpec.Fields[1].FieldType = FindFieldType.Name;
			pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[1].AttrDefName = "";
			pQuerySpec.Fields[1].Qualifications = null;
			pQuerySpec.Fields.Add(new FindField());
			pQuerySpec.Fields[2].Name = "MasterType";
			pQuerySpec.Fields[2].ItemType = FindItemType.Object;
			pQuerySpec.Fields[2].FieldType = FindFieldType.TypeName;
			pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[2].AttrDefName = "";
			pQuerySpec.Fields[2].Qualifications = null;
			return pQuerySpec;
		}

		/// <summary>
		/// Called only from the locked section of the first Execute overload.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			FindQuerySpecification pQuerySpec = CreateSpecification();
			return m_pRepository.CompileQuery(pQuerySpec);
		}
		private IDatabaseRepository m_pRepository;

		/// <summary>
		/// Static, so one compiled query serves every instance; it is written only inside the lock,
		/// after the barrier.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;

		private static object s_lock = new object();
	}
}
