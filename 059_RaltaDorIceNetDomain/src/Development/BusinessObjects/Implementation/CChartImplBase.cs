/*
 * Gives a chart business object typed access to two attributes: PackageName, owned by
 * IceNet.Development.Chart, and Extension, owned by Core.File. It also manages two kinds of
 * incoming relationship. The single-value accessors go through TryGetAttrValue and SetAttrValue,
 * while SetAttributes and GetAttributes move both values at once to and from a ChartAttributeSet.
 * In the OverviewCharts and PackageCharts members this chart is always the relationship target.
 * Each member fetches the current relationships again on every call.
 */
using System;
using System.Data;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

public abstract class CChartImplBase: CObjectImplBase, IChartBase
{
	public CChartImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
	{
	}


	/// <summary>
	/// The getter ignores the success flag from TryGetAttrValue and returns only the out value, so
	/// an unassigned attribute and a stored null both read as null. TryGetPackageName and
	/// IsPackageNameAssigned return that flag.
	/// </summary>
	public string? PackageName
	{
		get
		{
			string? lValue;
			TryGetAttrValue("IceNet.Development.Chart", "PackageName", out lValue);
			return lValue;
		}
		set
		{
			SetAttrValue("IceNet.Development.Chart", "PackageName", value);
		}
	}

	public bool TryGetPackageName(out string? value)
	{
		return TryGetAttrValue("IceNet.Development.Chart", "PackageName", out value);
	}

	/// <summary>
	/// Reports the success flag of TryGetAttrValue. Setting true keeps any existing value and
	/// stores the string default only when nothing is assigned yet. Setting false stores null.
	/// </summary>
	public bool IsPackageNameAssigned
	{
		get
		{
			string? lValue;
			return TryGetAttrValue("IceNet.Development.Chart", "PackageName", out lValue);
		}
		set
		{
			if(value)
			{
				if(!IsPackageNameAssigned)
				{
					SetAttrValue("IceNet.Development.Chart", "PackageName", ModelUtils.GetDefaultValue(AttrValueType.String));
				}
			}
			else
			{
				SetAttrValue("IceNet.Development.Chart", "PackageName", null);
			}
		}
	}

	/// <summary>
	/// Extension belongs to the Core.File type rather than the chart type, so every Extension
	/// accessor passes Core.File as the owning type name.
	/// </summary>
	public string? Extension
	{
		get
		{
			string? lValue;
			TryGetAttrValue("Core.File", "Extension", out lValue);
			return lValue;
		}
		set
		{
			SetAttrValue("Core.File", "Extension", value);
		}
	}

	public bool TryGetExtension(out string? value)
	{
		return TryGetAttrValue("Core.File", "Extension", out value);
	}

	public bool IsExtensionAssigned
	{
		get
		{
			string? lValue;
			return TryGetAttrValue("Core.File", "Extension", out lValue);
		}
		set
		{
			if(value)
			{
				if(!IsExtensionAssigned)
				{
					SetAttrValue("Core.File", "Extension", ModelUtils.GetDefaultValue(AttrValueType.String));
				}
			}
			else
			{
				SetAttrValue("Core.File", "Extension", null);
			}
		}
	}

	/// <summary>
	/// A null or empty Id in the set skips the identity check, and an empty Name leaves the current
	/// name alone. Description is copied whenever it is not null, so an empty string does replace
	/// it.
	/// </summary>
	public void SetAttributes(ChartAttributeSet pAttributes)
	{
		if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
		{			
			ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id!);
		}
		if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
		{
			Name = pAttributes.Name;
		}
		if (pAttributes.Description != null && Description != pAttributes.Description)
		{
			Description = pAttributes.Description;
		}

		// Slot 0 carries PackageName and slot 1 Extension. A slot keeps a null AttrDef until a
		// definition matches both its owning type name and its attribute name.
		AttrValue[] lAttrValues = new AttrValue[2];
		foreach(IAttrDef lAttrDef in Repository.GetObjTypeByName("IceNet.Development.Chart")!.GetAttrDefs(true))
		{
			if(lAttrDef.ObjType!.Name == "IceNet.Development.Chart" && lAttrDef.Name == "PackageName")
			{
				lAttrValues[0].AttrDef = lAttrDef;
				lAttrValues[0].Value = pAttributes.PackageName;
				lAttrValues[0].IsValueAssigned = pAttributes.IsPackageNameAssigned;
			}
			else if(lAttrDef.ObjType!.Name == "Core.File" && lAttrDef.Name == "Extension")
			{
				lAttrValues[1].AttrDef = lAttrDef;
				lAttrValues[1].Value = pAttributes.Extension;
				lAttrValues[1].IsValueAssigned = pAttributes.IsExtensionAssigned;
			}

		}
		// Nothing is written unless both definitions were found. Because of the else, when both
		// are missing only the PackageName error is raised.
		if(lAttrValues[0].AttrDef == null)
		{
			ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Development.Chart", "PackageName");	
		}
		else if(lAttrValues[1].AttrDef == null)
		{
			ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("Core.File", "Extension");	
		}

		SetAttrValues(lAttrValues);
	}

	/// <summary>
	/// Copies Id, Name and Description, then scans every stored value and picks out the two known
	/// attributes by owning type and name. Other attributes are ignored, and an attribute missing
	/// from GetAttrValues leaves its fields at their defaults.
	/// </summary>
	public ChartAttributeSet GetAttributes()
	{
		ChartAttributeSet lResult = new ChartAttributeSet();
		AttrValue[] lAttrValues = GetAttrValues();
		lResult.Id = Id;
		lResult.Name = Name;
		lResult.Description = Description;
		for(int i = 0; i < lAttrValues.Length; i++)
		{
			if(lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Development.Chart" && lAttrValues[i].AttrDef.Name == "PackageName")
			{
				lResult.PackageName = (string?) lAttrValues[i].Value;
				lResult.IsPackageNameAssigned = lAttrValues[i].IsValueAssigned;
				continue;
			}
			else if(lAttrValues[i].AttrDef.ObjType.Name == "Core.File" && lAttrValues[i].AttrDef.Name == "Extension")
			{
				lResult.Extension = (string?) lAttrValues[i].Value;
				lResult.IsExtensionAssigned = lAttrValues[i].IsValueAssigned;
				continue;
			}

		}
		return lResult;
	}

	/// <summary>
	/// Returns the source object of each OverviewCharts link that targets this chart, in the order
	/// GetRelationships gives them.
	/// </summary>
	public IDocumentation[] OverviewChartsReverse {
		get {
			IRelationship[] lRels = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Reverse);
			IDocumentation[] lResult = new IDocumentation[lRels.Length];
			for (int i = 0; i < lRels.Length; i++)
			{
				lResult[i] = lRels[i].ObjectFrom.Cast<IDocumentation>();
			}
			return lResult;
		}
	}

	/// <summary>
	/// Creates a new link with pItem as source and this chart as target on every call, without
	/// checking Contains first, so repeated calls can add duplicate links.
	/// </summary>
	public IRelationship AddOverviewChartsReverse(IDocumentation pItem)
	{
		return Repository.GetRelTypeByName("IceNet.Development.OverviewCharts").CreateRelationship(pItem, this, "");
	}
	
	/// <summary>
	/// Matches by Id, not by reference, and destroys every matching link. For example, two
	/// duplicate links from one item return 2, and an item that was never linked returns 0.
	/// </summary>
	public int RemoveOverviewChartsReverse(IDocumentation pItem)
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Reverse);
		int lResult = 0;
		foreach (IRelationship lRel in lRels)
		{
			if (lRel.ObjectFrom.Id == pItem.Id)
			{
				lRel.Destroy();
				lResult++;
			}
		}
		return lResult;
	}

	public void ClearOverviewChartsReverse()
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Reverse);
		foreach (IRelationship lRel in lRels)
		{
			lRel.Destroy();
		}
	}
	
	public bool ContainsOverviewChartsReverse(IDocumentation pItem)
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Reverse);
		foreach (IRelationship lRel in lRels)
		{
			if (lRel.ObjectFrom.Id == pItem.Id)
			{
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// The PackageCharts members follow the same pattern as the OverviewCharts group, with modeling
	/// packages as the source objects.
	/// </summary>
	public IModelingPackage[] PackageChartsReverse {
		get {
			IRelationship[] lRels = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Reverse);
			IModelingPackage[] lResult = new IModelingPackage[lRels.Length];
			for (int i = 0; i < lRels.Length; i++)
			{
				lResult[i] = lRels[i].ObjectFrom.Cast<IModelingPackage>();
			}
			return lResult;
		}
	}

	public IRelationship AddPackageChartsReverse(IModelingPackage pItem)
	{
		return Repository.GetRelTypeByName("IceNet.Development.PackageCharts").CreateRelationship(pItem, this, "");
	}
	
	public int RemovePackageChartsReverse(IModelingPackage pItem)
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Reverse);
		int lResult = 0;
		foreach (IRelationship lRel in lRels)
		{
			if (lRel.ObjectFrom.Id == pItem.Id)
			{
				lRel.Destroy();
				lResult++;
			}
		}
		return lResult;
	}

	public void ClearPackageChartsReverse()
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Reverse);
		foreach (IRelationship lRel in lRels)
		{
			lRel.Destroy();
		}
	}
	
	public bool ContainsPackageChartsReverse(IModelingPackage pItem)
	{
		IRelationship[] lRels = GetRelationships("IceNet.Development.PackageCharts", RelDirection.Reverse);
		foreach (IRelationship lRel in lRels)
		{
			if (lRel.ObjectFrom.Id == pItem.Id)
			{
				return true;
			}
		}
		return false;
	}
}
