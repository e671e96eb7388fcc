/*
 * Runs a fixed expand query that starts at an anchor object the caller passes and follows
 * Test.CAD.AssemblyStructure relations forward for one step. It keeps related objects whose type
 * name is in a set the caller passes and maps each row to a ComponentsOfTypeSetQueryResult with
 * id, name and type. The first Execute overload compiles CreateSpecification once into a static
 * field that all instances share. The second overload, with GetParameters and CreateSpecification,
 * lets a caller supply its own specification and parameters, and that path compiles on every call.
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
	/// <summary>
	/// One output row; both Execute overloads fill every field and use an empty string where the
	/// column was null.
	/// </summary>
	public class ComponentsOfTypeSetQueryResult
	{
		public string ComponentId;
		public string ComponentName;
		public string ComponentType;
	}
	public class ComponentsOfTypeSetQuery
	{
		public ComponentsOfTypeSetQuery(IDatabaseRepository pRepository)
		{
			m_pRepository = pRepository;
		}

		public ComponentsOfTypeSetQueryResult[] Execute(string anchorObjectId, string[] componentTypeNameSet, int maxResults)
		{
			// Double-checked locking: only the first caller, inside the lock, compiles the query,
			// and the barrier keeps the reference from being published before the query is fully
			// built.
			if (s_pCompiledQuery == null)
			{
				lock (s_lock)
				{
					if (s_pCompiledQuery == null)
					{
						ICompiledQuery pCompiledQuery = CreateCompiledQuery();
						Thread.MemoryBarrier();
						s_pCompiledQuery = pCompiledQuery;
					}
				}
			}
			// The anchor comes per call rather than from the specification, which only sets
			// AnchorType Any. The constraint value name componentTypeNameSet matches the step
			// constraint's Parameter0Name.
			ExpandQueryParameters pParams = (ExpandQueryParameters) s_pCompiledQuery.GetParameters();
			pParams.AnchorObjectId = anchorObjectId;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			{ ExpandConstraintValue value = new ExpandConstraintValue();
			  value.Name = "componentTypeNameSet";
			  value.Value = componentTypeNameSet; 
			  pParams.ConstraintValues.Add(value); }
			// Offset 0 fits the unpaged specification; maxResults passes through unchanged.
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(s_pCompiledQuery, pParams);
			// The row count sizes the array, so no matches give an empty array.
			ComponentsOfTypeSetQueryResult[] result = new ComponentsOfTypeSetQueryResult[table.Rows.Count];
			for (int iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				ComponentsOfTypeSetQueryResult row = new ComponentsOfTypeSetQueryResult();
				// Columns 0, 1 and 2 are the three fields added in CreateSpecification, all taken
				// from step 0.
				if (table[iRow][0] != null)
				{
					row.ComponentId = (string) table[iRow][0];
				}
				else
				{
					row.ComponentId = "";
				}
				if (table[iRow][1] != null)
				{
					row.ComponentName = (string) table[iRow][1];
				}
				else
				{
					row.ComponentName = "";
				}
				if (table[iRow][2] != null)
				{
					row.ComponentType = (string) table[iRow][2];
				}
				else
				{
					row.ComponentType = "";
				}
				result[iRow] = row;
			}
			return result;
		}

		/// <summary>
		/// Compiles the supplied specification on each call and maps rows like the first overload,
		/// so its fields must still give strings in columns 0 to 2.
		/// </summary>
		public ComponentsOfTypeSetQueryResult[] Execute(ExpandQuerySpecification pQuerySpec, ExpandQueryParameters pParams)
		{
			ICompiledQuery pCompiledQuery = m_pRepository.CompileQuery(pQuerySpec);
			DbTable table = (DbTable) m_pRepository.ExecuteQuery(pCompiledQuery, pParams);
			ComponentsOfTypeSetQueryResult[] result = new ComponentsOfTypeSetQueryResult[table.Rows.Count];
			for (int iRow = 0; iRow < table.Rows.Count; iRow++)
			{
				ComponentsOfTypeSetQueryResult row = new ComponentsOfTypeSetQueryResult();
				if (table[iRow][0] != null)
				{
					row.ComponentId = (string) table[iRow][0];
				}
				else
				{
					row.ComponentId = "";
				}
				if (table[iRow][1] != null)
				{
					row.ComponentName = (string) table[iRow][1];
				}
				else
				{
					row.ComponentName = "";
				}
				if (table[iRow][2] != null)
				{
					row.ComponentType = (string) table[iRow][2];
				}
				else
				{
					row.ComponentType = "";
				}
				result[iRow] = row;
			}
			return result;
		}

		/// <summary>
		/// Fills parameters taken from the specification with the same anchor, constraint value and
		/// defaults that the first Execute overload sets.
		/// </summary>
		public ExpandQueryParameters GetParameters(ExpandQuerySpecification pQuerySpec, string anchorObjectId, string[] componentTypeNameSet, int maxResults)
		{
			ExpandQueryParameters pParams = (ExpandQueryParameters) pQuerySpec.GetParameters();
			pParams.AnchorObjectId = anchorObjectId;
			pParams.SkipAuthCheck = false;
			pParams.UserName = "";
			pParams.MinAuthLevel = 0;
			{ ExpandConstraintValue value = new ExpandConstraintValue();
			  value.Name = "componentTypeNameSet";
			  value.Value = componentTypeNameSet; 
			  pParams.ConstraintValues.Add(value); }
			pParams.PagingOffset = 0;
			pParams.MaxResults = maxResults;
			return pParams;
		}

		/// <summary>
		/// Builds an unpaged, non-distinct expansion with authorization checks off and no
		/// qualifications, one step and three output fields.
		/// </summary>
		public ExpandQuerySpecification CreateSpecification()
		{
			ExpandQuerySpecification pQuerySpec = IceNetSdk.CreateExpandQuerySpecification();
			pQuerySpec.Name = "ComponentsOfTypeSet";
			pQuerySpec.IsCount = false;
			pQuerySpec.IsPaged = false;
			pQuerySpec.IsDistinct = false;
			pQuerySpec.AnchorType = ExpandAnchorType.Any;
			pQuerySpec.CheckAuthorization = false;
			pQuerySpec.AuthorizationTarget = AuthorizedItemType.Folder;
			pQuerySpec.CheckQualifications.AddRange(new string[] { });
			pQuerySpec.QualificationTarget = AuthorizedItemType.Folder;
			// The step is addressed by index right after its Add, and index 0 is the StepRefIndex
			// that every field below points to.
			pQuerySpec.Steps.Add(new ExpandStep());
			pQuerySpec.Steps[0].RelTypeName = "Test.CAD.AssemblyStructure";
			pQuerySpec.Steps[0].RelDirection = RelDirection.Forward;
			pQuerySpec.Steps[0].IsObjTypeRelevant = false;
			pQuerySpec.Steps[0].ObjTypeName = "";
			pQuerySpec.Steps[0].SortByPosition = false;
			// The only filter requires the related object's type name to be in the set bound as
			// componentTypeNameSet.
			pQuerySpec.Steps[0].Constraints.Add(new ExpandConstraint());
			pQuerySpec.Steps[0].Constraints[0].Name = "";
			pQuerySpec.Steps[0].Constraints[0].ItemType = ExpandItemType.Object;
			pQuerySpec.Steps[0].Constraints[0].FieldType = ExpandFieldType.TypeName;
			pQuerySpec.Steps[0].Constraints[0].AttrDefDeclTypeName = "";
			pQuerySpec.Steps[0].Constraints[0].AttrDefName = "";
			pQuerySpec.Steps[0].Constraints[0].ConstraintType = ExpandConstraintType.InSet;
			pQuerySpec.Steps[0].Constraints[0].Parameter0Name = "componentTypeNameSet";
			pQuerySpec.Steps[0].Constraints[0].Parameter1Name = "";
			// Field order sets the column order that Execute reads: 0 id, 1 name, 2 type name.
			pQuerySpec.Fields.Add(new ExpandField());
			pQuerySpec.Fields[0].Name = "ComponentId";
			pQuerySpec.Fields[0].StepRefIndex = 0;
			pQuerySpec.Fields[0].ItemType = ExpandItemType.Object;
			pQuerySpec.Fields[0].FieldType = ExpandFieldType.Id;
			pQuerySpec.Fields[0].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[0].AttrDefName = "";
			pQuerySpec.Fields.Add(new ExpandField());
			pQuerySpec.Fields[1].Name = "ComponentName";
			pQuerySpec.Fields[1].StepRefIndex = 0;
			pQuerySpec.Fields[1].ItemType = ExpandItemType.Object;
			pQuerySpec.Fields[1].FieldType = ExpandFieldType.Name;
			pQuerySpec.Fields[1].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[1].AttrDefName = "";
			pQuerySpec.Fields.Add(new ExpandField());
			pQuerySpec.Fields[2].Name = "ComponentType";
			pQuerySpec.Fields[2].StepRefIndex = 0;
			pQuerySpec.Fields[2].ItemType = ExpandItemType.Object;
			pQuerySpec.Fields[2].FieldType = ExpandFieldType.TypeName;
			pQuerySpec.Fields[2].AttrDefDeclTypeName = "";
			pQuerySpec.Fields[2].AttrDefName = "";
			return pQuerySpec;
		}

		/// <summary>
		/// Called only from the locked section of the first Execute overload.
		/// </summary>
		private ICompiledQuery CreateCompiledQuery()
		{
			ExpandQuerySpecification pQuerySpec = CreateSpecification();
			return m_pRepository.CompileQuery(pQuerySpec);
		}
		private IDatabaseRepository m_pRepository;

		/// <summary>
		/// Shared by all instances and written once under s_lock.
		/// </summary>
		private static ICompiledQuery s_pCompiledQuery = null;

		private static object s_lock = new object();
	}
}
