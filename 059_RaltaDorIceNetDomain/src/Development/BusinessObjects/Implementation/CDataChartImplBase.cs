/*
 * Gives a data chart business object typed access to the PackageName attribute of
 * IceNet.Development.Chart and the Extension attribute of Core.File. It has no relationship
 * members. Reads and writes go through TryGetAttrValue and SetAttrValue, and SetAttributes and
 * GetAttributes move both values at once to and from a DataChartAttributeSet.
 */
using System;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

public abstract class CDataChartImplBase: CObjectImplBase, IDataChartBase
{
	public CDataChartImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
	{
	}


	/// <summary>
	/// The getter ignores the success flag, so an unassigned value and a null value both read as
	/// null. TryGetPackageName returns the flag.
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
	/// Setting true stores the string default only when no value is assigned, so an existing value
	/// is kept. Setting false stores null.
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
	/// Extension is owned by Core.File, so every Extension accessor passes that type name.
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
	/// A null or empty Id skips the identity check, and an empty Name is not applied. A non-null
	/// Description replaces the current one, even when it is empty.
	/// </summary>
	public void SetAttributes(DataChartAttributeSet pAttributes)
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

		// Slot 0 carries PackageName and slot 1 Extension.
		AttrValue[] lAttrValues = new AttrValue[2];
		// Definitions are read from the IceNet.Development.DataChart type but matched by the type
		// that owns them: Chart for PackageName and Core.File for Extension. A slot stays without
		// an AttrDef until it is matched.
		foreach(IAttrDef lAttrDef in Repository.GetObjTypeByName("IceNet.Development.DataChart")!.GetAttrDefs(true))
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
		// Nothing is written unless both definitions were found. When both are missing, only the
		// PackageName error is raised.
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
	/// Attributes other than the two known ones are skipped. If one of them is missing from
	/// GetAttrValues, its fields keep their defaults.
	/// </summary>
	public DataChartAttributeSet GetAttributes()
	{
		DataChartAttributeSet lResult = new DataChartAttributeSet();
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
}
