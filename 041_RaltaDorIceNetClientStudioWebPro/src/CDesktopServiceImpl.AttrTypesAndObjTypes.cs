/*
 * Serves web-service requests against the metadata repository: annotation lookups, package
 * details, attribute types with their enum values and usage, object types with their supertypes,
 * and the attribute definitions of object types. Each public method looks up the model element in
 * this.Repository by id or name, copies fields between the model interfaces and the flat Info
 * records, and converts enums through Cvt. Methods that change data first pass the element, or for
 * a cross-package link the package pair, through CheckModifyable or RequirePackageDependency, and
 * raise m_Touched only after the change has gone through. Most public methods catch any exception
 * and log its message as a failure, then still log their success message and return true, so their
 * out values may be partly filled or left at their initial values. The private annotation helpers
 * share one type switch over the six annotation target kinds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
	public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
	{

    public bool AnnotationTargetFindAnnotated(
      AnnotationTargetType targetType,
      string annotationTypeId,
      out AnnotationTargetInfo[] annotatedTargets)
    {
      // The annotation type is resolved as an object type, and that object type is the key the
      // repository uses to find annotated elements of each kind.
      IObjType objType = this.Repository.GetObjTypeById(annotationTypeId);
      List<AnnotationTargetInfo> targetInfoList = new List<AnnotationTargetInfo>();
      // Exactly one kind of element is collected, chosen by targetType. A value that matches no
      // case adds nothing, so the caller gets an empty array rather than an error.
      switch (targetType)
      {
        case AnnotationTargetType.AttrType:
          IAttrType[] annotated1 = this.Repository.GetAnnotated<IAttrType>(objType);
          // Each element is passed to MakeAnnotationTargetInfo, which takes it as
          // IAnnotationTarget and tags it again with its kind. The other five cases follow the
          // same pattern.
          targetInfoList.AddRange(annotated1.Select<IAttrType, AnnotationTargetInfo>(new Func<IAttrType, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
        case AnnotationTargetType.ObjAttrDef:
          IAttrDef[] annotated2 = this.Repository.GetAnnotated<IAttrDef>(objType);
          targetInfoList.AddRange(annotated2.Select<IAttrDef, AnnotationTargetInfo>(new Func<IAttrDef, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
        case AnnotationTargetType.ObjType:
          IObjType[] annotated3 = this.Repository.GetAnnotated<IObjType>(objType);
          targetInfoList.AddRange(annotated3.Select<IObjType, AnnotationTargetInfo>(new Func<IObjType, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
        case AnnotationTargetType.Package:
          IPackage[] annotated4 = this.Repository.GetAnnotated<IPackage>(objType);
          targetInfoList.AddRange(annotated4.Select<IPackage, AnnotationTargetInfo>(new Func<IPackage, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
        case AnnotationTargetType.RelType:
          IRelType[] annotated5 = this.Repository.GetAnnotated<IRelType>(objType);
          targetInfoList.AddRange(annotated5.Select<IRelType, AnnotationTargetInfo>(new Func<IRelType, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
        case AnnotationTargetType.RelAttrDef:
          IRelAttrDef[] annotated6 = this.Repository.GetAnnotated<IRelAttrDef>(objType);
          targetInfoList.AddRange(annotated6.Select<IRelAttrDef, AnnotationTargetInfo>(new Func<IRelAttrDef, AnnotationTargetInfo>(this.MakeAnnotationTargetInfo)));
          break;
      }
      // This method has no try/catch. A repository failure or an unsupported target propagates to
      // the caller instead of being logged, and the method only reaches true when the lookup
      // succeeds.
      annotatedTargets = targetInfoList.ToArray();
      return true;
    }

    /// <summary>
    /// Builds the flat record for one annotation around an already built target record. Both
    /// annotation.ObjType and annotation.Package are dereferenced, so an annotation that lacks
    /// either one throws NullReferenceException here.
    /// </summary>
    private AnnotationInfo MakeAnnotationInfo(
      IAnnotation annotation,
      AnnotationTargetInfo targetInfo)
    {
      return new AnnotationInfo()
      {
        Id = annotation.Id,
        Name = annotation.Name,
        Description = annotation.Description,
        ObjTypeId = annotation.ObjType.Id,
        ObjTypeName = annotation.ObjType.Name,
        ObjTypeDisplayName = annotation.ObjType.DisplayName,
        Target = targetInfo,
        PackageId = annotation.Package.Id,
        PackageName = annotation.Package.Name,
        PackageDisplayName = annotation.Package.DisplayName
      };
    }

    /// <summary>
    /// The name is filled first through GetAnnotationTargetName, which throws on an unsupported
    /// target before the id and kind are ever set.
    /// </summary>
    private AnnotationTargetInfo MakeAnnotationTargetInfo(IAnnotationTarget target)
    {
      AnnotationTargetInfo info = new AnnotationTargetInfo()
      {
        Name = this.GetAnnotationTargetName(target)
      };
      // C# tries type patterns in order and takes the first that matches. An object implementing
      // more than one of these interfaces is therefore tagged with the earliest matching case, and
      // reordering the cases can change its tag.
      switch (target)
      {
        case IAttrType attrType:
          info.Id = attrType.Id;
          info.TargetType = AnnotationTargetType.AttrType;
          break;
        case IObjType objType:
          info.Id = objType.Id;
          info.TargetType = AnnotationTargetType.ObjType;
          break;
        case IRelType relType:
          info.Id = relType.Id;
          info.TargetType = AnnotationTargetType.RelType;
          break;
        case IPackage package:
          info.Id = package.Id;
          info.TargetType = AnnotationTargetType.Package;
          break;
        case IAttrDef attrDef:
          info.Id = attrDef.Id;
          info.TargetType = AnnotationTargetType.ObjAttrDef;
          break;
        case IRelAttrDef relAttrDef:
          info.Id = relAttrDef.Id;
          info.TargetType = AnnotationTargetType.RelAttrDef;
          break;
        default:
          // Keeps this switch in step with GetAnnotationTargetName and
          // getAnnotationTargetContainerPackage. A new target kind has to be added to all three,
          // or it fails here.
          throw new ArgumentException($"Unsupported annotation target: {target}");
      }
      return info;
    }

    /// <summary>
    /// Reverse of MakeAnnotationTargetInfo: maps a kind and an id back to the model element through
    /// the repository lookup for that kind.
    /// </summary>
    private IAnnotationTarget GetAnnotationTarget(
      AnnotationTargetType targetType,
      string targetId)
    {
      switch (targetType)
      {
        case AnnotationTargetType.AttrType:
          // A null returned by the lookup passes through the cast unchanged, so callers must
          // handle a missing element themselves.
          return (IAnnotationTarget) this.Repository.GetAttrTypeById(targetId);
        case AnnotationTargetType.ObjType:
          return (IAnnotationTarget) this.Repository.GetObjTypeById(targetId);
        case AnnotationTargetType.RelType:
          return (IAnnotationTarget) this.Repository.GetRelTypeById(targetId);
        case AnnotationTargetType.Package:
          return (IAnnotationTarget) this.Repository.GetPackageById(targetId);
        case AnnotationTargetType.ObjAttrDef:
          return (IAnnotationTarget) this.Repository.GetObjAttrDefById(targetId);
        case AnnotationTargetType.RelAttrDef:
          return (IAnnotationTarget) this.Repository.GetRelAttrDefById(targetId);
        default:
          throw new ArgumentException($"Unsupported target type: {targetType}");
      }
    }

    /// <summary>
    /// Plain names for types and packages. Attribute definitions are prefixed with their owner's
    /// name so that names stay distinct across owners, for example object type Pump and definition
    /// Pressure give "Pump,Pressure".
    /// </summary>
    private string GetAnnotationTargetName(IAnnotationTarget target)
    {
      switch (target)
      {
        case IAttrType attrType:
          return attrType.Name;
        case IObjType objType:
          return objType.Name;
        case IRelType relType:
          return relType.Name;
        case IPackage package:
          return package.Name;
        case IAttrDef attrDef:
          return attrDef.ObjType.Name + "," + attrDef.Name;
        case IRelAttrDef relAttrDef:
          return relAttrDef.RelType.Name + "," + relAttrDef.Name;
        default:
          throw new ArgumentException($"Unsupported annotation target: {target}");
      }
    }

    /// <summary>
    /// True when the target's kind (as MakeAnnotationTargetInfo tags it) is one of the given kinds.
    /// </summary>
    private bool isOfTargetType(IAnnotationTarget target, AnnotationTargetType[] targetTypes)
    {
      // A full info record is built only to read its tag, so an unsupported target throws
      // ArgumentException here rather than returning false.
      AnnotationTargetType targetType = this.MakeAnnotationTargetInfo(target).TargetType;
      // A null kind list matches nothing and returns false. Otherwise Array.IndexOf checks whether
      // the tag is in the list.
      return targetTypes != null && Array.IndexOf(targetTypes, targetType) >= 0;
    }

    /// <summary>
    /// The package that holds the target: the package itself, the package of a type, and the
    /// package of the owning type for an attribute definition.
    /// </summary>
    private IPackage getAnnotationTargetContainerPackage(IAnnotationTarget target)
    {
      switch (target)
      {
        case IAttrType attrType:
          return attrType.GetPackage();
        case IObjType objType:
          return objType.GetPackage();
        case IRelType relType:
          return relType.GetPackage();
        case IPackage package:
          return package;
        case IAttrDef attrDef:
          return attrDef.ObjType.GetPackage();
        case IRelAttrDef relAttrDef:
          return relAttrDef.RelType.GetPackage();
        default:
          throw new ArgumentException($"Unsupported annotation target: {target}");
      }
    }

		public bool PackageGetInfo(string packageId, out PackageInfo sPackage)
		{
            // The record is created before the lookup, so the out value is never null. If the
            // lookup or a read fails, the fields keep their defaults.
            sPackage = new PackageInfo(); 
            try
            {
            IPackage ePackage = this.Repository.GetPackageById(packageId);

            sPackage.Id = ePackage.Id;
            sPackage.Name = ePackage.Name;
            sPackage.DisplayName = ePackage.DisplayName;
            sPackage.Description = ePackage.Description;
            // Version is copied as well, which the AttrType and ObjType records further down do
            // not carry.
            sPackage.Version = ePackage.Version;
            }
            catch (Exception x)
            {
                this.LogWebServiceResult(false, true, x.Message);
            }

            this.LogWebServiceResult(true, false, "Package details received.");

            return true;
        }

        /// <summary>
        /// Same copy as PackageGetInfo, but the package is looked up by name.
        /// </summary>
        public bool PackageGetInfoByName(string packageName, out PackageInfo sPackage)
        {
            sPackage = new PackageInfo();
            try
            {
                IPackage ePackage = this.Repository.GetPackageByName(packageName);

                sPackage.Id = ePackage.Id;
                sPackage.Name = ePackage.Name;
                sPackage.DisplayName = ePackage.DisplayName;
                sPackage.Description = ePackage.Description;
                sPackage.Version = ePackage.Version;
            }
            catch (Exception x)
            {
                this.LogWebServiceResult(false, true, x.Message);
            }

            this.LogWebServiceResult(true, false, "Package details received.");

            return true;
        }

		/// <summary>
		/// None of the arguments is read. The call always ends with a null output, an error entry
		/// in the log and false.
		/// </summary>
		public bool SqlBridgeGenerateViews(string[] packageNames, string objTypePrefix, string relTypePrefix, bool usePackagePrefix, string tablePrefix, string databaseServer, out string sqlBridgeViews)
		{
			sqlBridgeViews = null;

            this.LogWebServiceResult(false, true, "SqlBridgeGenerateViews - The method is not serviced.");
            return false;
        }

		/// <summary>
		/// Creates Attribute Type
		/// </summary>
		/// <param name="attrTypeName">The attrTypeName</param>
		/// <param name="attrTypeId">The attrTypeId</param>
		public bool AttrTypeCreate(string attrTypeName, string displayName, string description, string unit, string rangeSpec,
			string packageId, AttrValueType sValueType, out string attrTypeId)
		{
			// Remains null if any step fails, which is how a caller can tell that nothing was
			// created despite the true result.
			attrTypeId = null;

			try
			{
				IPackage package = this.Repository.GetPackageById(packageId);
				// Checked before CreateAttrType, so that no type is added to a package that cannot
				// be modified.
				this.CheckModifyable(package);

				// Cvt.AttrValueTypeWs2Md converts the web-service value type to the model's enum.
				// The value type is set only here, because AttrTypeUpdate does not write it.
				IAttrType attrType = this.Repository.CreateAttrType(attrTypeName, displayName, description, Cvt.AttrValueTypeWs2Md(sValueType), unit, rangeSpec,
					this.Repository.GetPackageById(packageId));

				attrTypeId = attrType.Id;

				// m_Touched is raised only when the change got this far without an exception. A
				// failed change does not notify listeners.
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type " + attrTypeName + " created.");

			return true;
		}

		public bool AttrTypeDelete(string attrTypeId)
		{
			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				this.CheckModifyable(attrType);

				// The repository decides what Destroy does with definitions that still use this
				// type. AttrTypeGetWhereUsedList shows them beforehand.
				attrType.Destroy();
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type deleted.");

            return true;
		}

		public bool AttrTypeUpdate(AttrTypeInfo sInfo)
		{
			try
			{
                IAttrType attrType = this.Repository.GetAttrTypeById(sInfo.Id);
				this.CheckModifyable(attrType);

                // Only name, display name, description, unit and range are written.
                // sInfo.ValueType is ignored, so an update cannot change the value type.
                attrType.Name = sInfo.Name;
                attrType.DisplayName = sInfo.DisplayName;
                attrType.Description = sInfo.Description;
                attrType.Uom = sInfo.Uom;
                attrType.RangeSpec = sInfo.RangeSpec;
								
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type [" + sInfo.Id + "] updated");

            return true;
		}

		/// <summary>
		/// The only public method here that returns nothing. Callers learn of failure only from the
		/// log.
		/// </summary>
		public void AttrTypeUpdateAndMoveTo(AttrTypeInfo sInfo, string packageId)
		{
			try
			{
				string attrTypeId = sInfo.Id;
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				IPackage package = this.Repository.GetPackageById(packageId);
				// Both the type and the target package are checked before anything is written, so
				// a read-only target leaves the type unchanged.
				this.CheckModifyable(attrType);
				this.CheckModifyable(package);

				// AttrTypeUpdate has its own try/catch and logging. If it fails, its error is
				// logged inside it and the move below still runs. When it succeeds, m_Touched is
				// raised there and again below.
				this.AttrTypeUpdate(sInfo);
				// The fields are updated before the move. The move changes only the package the
				// type belongs to.
				attrType.MoveToPackage(package);

				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type moved.");
		}

		public bool AttrTypeGetList(out AttrTypeInfo[] aAttrTypes)
		{
			aAttrTypes = null;

			try
			{
				IAttrType[] attrTypes = this.Repository.GetAttrTypes();
				
				// The output has the same length as the repository array, and index i maps to
				// index i. If a conversion throws partway through, the array is kept with null in
				// the slots that were not reached.
				aAttrTypes = new AttrTypeInfo[attrTypes.Length];

				for (int i = 0; i < attrTypes.Length; i++)
				{
					AttrTypeInfo attrTypeInfo = new AttrTypeInfo();
					attrTypeInfo.Id = attrTypes[i].Id;
					attrTypeInfo.Name = attrTypes[i].Name;
					attrTypeInfo.DisplayName = attrTypes[i].DisplayName;
					attrTypeInfo.Description = attrTypes[i].Description;
					// Cvt.AttrValueTypeMd2Ws is the reverse of the Ws2Md conversion used in
					// AttrTypeCreate.
					attrTypeInfo.ValueType = Cvt.AttrValueTypeMd2Ws(attrTypes[i].ValueType);
					attrTypeInfo.Uom = attrTypes[i].Uom;
					attrTypeInfo.RangeSpec = attrTypes[i].RangeSpec;

					aAttrTypes[i] = attrTypeInfo;
				}
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute types list received.");

            return true;
		}

		public bool AttrTypeGetInfo(string attrTypeId, out AttrTypeInfo sAttrType)
		{
			// Created up front like PackageGetInfo, so a failed lookup returns an empty record
			// rather than null.
			sAttrType = new AttrTypeInfo();

			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);

				sAttrType.Id = attrType.Id;
				sAttrType.Name = attrType.Name;
				sAttrType.DisplayName = attrType.DisplayName;
				sAttrType.Description = attrType.Description;
				sAttrType.ValueType = Cvt.AttrValueTypeMd2Ws(attrType.ValueType);
				sAttrType.Uom = attrType.Uom;
				sAttrType.RangeSpec = attrType.RangeSpec;
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type details received.");

			return true;
		}
		public bool AttrTypeGetInfoByName(string name, out AttrTypeInfo sAttrType)
		{
			sAttrType = new AttrTypeInfo();
			try
			{
				// Same copy as AttrTypeGetInfo, but the type is looked up by name.
				IAttrType attrType = this.Repository.GetAttrTypeByName(name);

				sAttrType.Id = attrType.Id;
				sAttrType.Name = attrType.Name;
				sAttrType.DisplayName = attrType.DisplayName;
				sAttrType.Description = attrType.Description;
				sAttrType.ValueType = Cvt.AttrValueTypeMd2Ws(attrType.ValueType);
				sAttrType.Uom = attrType.Uom;
				sAttrType.RangeSpec = attrType.RangeSpec;
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type details received.");

			return true;
		}

		public bool AttrTypeRemoveEnumValue(string attrTypeId, string enumValue)
		{
			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				this.CheckModifyable(attrType);

				// The value is removed through the model. What happens to an unknown value is left
				// to RemoveEnumValue.
				attrType.RemoveEnumValue(enumValue);
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Enums " + enumValue + " added.");

            return true;
		}

		public bool AttrTypeAddEnumValue(string attrTypeId, string enumValue)
		{
			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				this.CheckModifyable(attrType);

				// The value is passed to AddEnumValue as given. The rules for a duplicate or empty
				// value are left to the model.
				attrType.AddEnumValue(enumValue);
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Enums " + enumValue + " added.");

		    return true;
		}

		public bool AttrTypeGetEnumValues(string attrTypeId, out string[] aEnumValues)
		{
            // Stays null on failure. On success it is whatever array GetEnumValues returns.
            aEnumValues = null;
			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);

				aEnumValues = attrType.GetEnumValues();
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Enums received.");

			return true;
        }

		public bool AttrTypeSetEnumValueIndices(string attrTypeId, string[] aEnumValues)
		{
			try
			{
				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				this.CheckModifyable(attrType);

				// The whole array is handed to the model in the caller's order.
				attrType.SetEnumValueIndices(aEnumValues);
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Enums send.");

			return true;
		}

		public bool AttrTypeGetWhereUsedList(string id, out AttrDefInfo[] aObjAttrDefs, out RelAttrDefInfo[] aRelAttrDefs)
		{
			aObjAttrDefs = null;
			aRelAttrDefs = null;

			try
			{
				// Both arrays are filled by the one GetWhereUsedList call, one for object
				// attribute definitions and one for relation attribute definitions.
				IAttrDef[] objAttrDefs;
				IRelAttrDef[] relAttrDefs;
				IAttrType attrType = this.Repository.GetAttrTypeById(id);
				attrType.GetWhereUsedList(out objAttrDefs, out relAttrDefs);

				// If a failure occurs while this array is being built, aRelAttrDefs is still null
				// when the method returns.
				aObjAttrDefs = new AttrDefInfo[objAttrDefs.Length];
				for (int i = 0; i < objAttrDefs.Length; i++)
				{
					AttrDefInfo attrDefInfo = new AttrDefInfo();
					attrDefInfo.Id = objAttrDefs[i].Id;
					attrDefInfo.Name = objAttrDefs[i].Name;
					attrDefInfo.DisplayName = objAttrDefs[i].DisplayName;
					attrDefInfo.Description = objAttrDefs[i].Description;
					attrDefInfo.StorageType = Cvt.AttrStorageTypeMd2Ws(objAttrDefs[i].StorageType);
					// The owner id comes from the definition itself. Each type field calls
					// GetAttrType again for every field read.
					attrDefInfo.ObjTypeId = objAttrDefs[i].GetObjType().Id;
					attrDefInfo.AttrTypeId = objAttrDefs[i].GetAttrType().Id;
					attrDefInfo.AttrTypeName = objAttrDefs[i].GetAttrType().Name;
					attrDefInfo.AttrTypeDisplayName = objAttrDefs[i].GetAttrType().DisplayName;
					attrDefInfo.AttrTypeUom = objAttrDefs[i].GetAttrType().Uom;
					attrDefInfo.AttrTypeRangeSpec = objAttrDefs[i].GetAttrType().RangeSpec;
					attrDefInfo.AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(objAttrDefs[i].GetAttrType().ValueType);

					aObjAttrDefs[i] = attrDefInfo;
				}

				aRelAttrDefs = new RelAttrDefInfo[relAttrDefs.Length];
				for (int i = 0; i < relAttrDefs.Length; i++)
				{
					RelAttrDefInfo relAttrDefInfo = new RelAttrDefInfo();
					relAttrDefInfo.Id = relAttrDefs[i].Id;
					relAttrDefInfo.Name = relAttrDefs[i].Name;
					relAttrDefInfo.DisplayName = relAttrDefs[i].DisplayName;
					relAttrDefInfo.Description = relAttrDefs[i].Description;
					relAttrDefInfo.StorageType = Cvt.AttrStorageTypeMd2Ws(relAttrDefs[i].StorageType);
					// Mirrors the object loop above, but the owner is the relation type.
					relAttrDefInfo.RelTypeId = relAttrDefs[i].GetRelType().Id;
					relAttrDefInfo.AttrTypeId = relAttrDefs[i].GetAttrType().Id;
					relAttrDefInfo.AttrTypeName = relAttrDefs[i].GetAttrType().Name;
					relAttrDefInfo.AttrTypeDisplayName = relAttrDefs[i].GetAttrType().DisplayName;
					relAttrDefInfo.AttrTypeUom = relAttrDefs[i].GetAttrType().Uom;
					relAttrDefInfo.AttrTypeRangeSpec = relAttrDefs[i].GetAttrType().RangeSpec;
					relAttrDefInfo.AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(relAttrDefs[i].GetAttrType().ValueType);

					aRelAttrDefs[i] = relAttrDefInfo;
				}
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute type where used list received.");

			return true;
		}

		#region Object Type

		public bool ObjTypeCreate(string objTypeName, string displayName, string description, bool isAbstract, bool isBulk, string packageId, out ObjectTypeInfo sInfo)
		{
			// The record is created before the try, so a failure returns an empty record and not
			// null.
			sInfo = new ObjectTypeInfo();

			try
			{
				IPackage package = this.Repository.GetPackageById(packageId);
				this.CheckModifyable(package);

				// CreateObjType takes no bulk flag, so IsBulk is set on the new type straight
				// after creation.
				IObjType objType = this.Repository.CreateObjType(objTypeName, displayName, description, isAbstract, package);
				objType.IsBulk = isBulk;

				// The record is read back from the created type, after the IsBulk write, so it
				// shows the stored values and not the raw arguments.
				sInfo.Id = objType.Id;
				sInfo.Name = objType.Name;
				sInfo.DisplayName = objType.DisplayName;
				sInfo.Description = objType.Description;
				sInfo.IsAbstract = objType.IsAbstract;
				sInfo.IsBulk = objType.IsBulk;
				sInfo.PackageId = objType.GetPackage().Id;

				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type " + objTypeName + " created.");
			return true;
		}

		public bool ObjTypeDestroy(string objTypeId)
		{
			try
			{
				IObjType objType = this.Repository.GetObjTypeById(objTypeId);
				this.CheckModifyable(objType);

				// Whether the type's attribute definitions and subtype links go with it is up to
				// Destroy in the model.
				objType.Destroy();
			
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type destroyed.");
			return true;
		}

		public bool ObjTypeUpdate(ObjectTypeInfo sObjTypeInfo)
		{
			try
			{
                IObjType objType = this.Repository.GetObjTypeById(sObjTypeInfo.Id);
				this.CheckModifyable(objType);

                // All five fields are written from the record. A field the caller leaves at its
                // default overwrites the stored value.
                objType.Name = sObjTypeInfo.Name;
                objType.DisplayName = sObjTypeInfo.DisplayName;
                objType.Description = sObjTypeInfo.Description;
                objType.IsAbstract = sObjTypeInfo.IsAbstract;
                objType.IsBulk = sObjTypeInfo.IsBulk;
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type [" + sObjTypeInfo.Id + "] updated");
			return true;
		}

		public bool ObjTypeAddSupertype(string subTypeId, string superTypeId)
		{
			try
			{
				IObjType superType = this.Repository.GetObjTypeById(superTypeId);
				IObjType subType = this.Repository.GetObjTypeById(subTypeId);
				// Only the subtype is changed, so only its modifiability is checked. The supertype
				// may lie in a read-only package.
				this.CheckModifyable(subType);
				// Before the link is added, the subtype's package must be allowed to depend on the
				// supertype's package. This runs before AddSupertype, so a refused dependency
				// leaves the hierarchy as it was.
				this.RequirePackageDependency(subType.Package, superType.Package);

				subType.AddSupertype(superType);
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Supertypes added.");

            return true;
		}

		public bool ObjTypeRemoveSupertype(string subTypeId, string superTypeId)
		{
			try
			{
				IObjType superType = this.Repository.GetObjTypeById(superTypeId);
				IObjType subType = this.Repository.GetObjTypeById(subTypeId);
                // Removing a link needs no package dependency check, only a modifiable subtype.
                this.CheckModifyable(subType);

				subType.RemoveSupertype(superType);
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type " + subTypeId + " removed.");

            return true;
		}

		public bool ObjTypeGetInfo(string objTypeId, out ObjectTypeInfo sInfo)
		{
			sInfo = new ObjectTypeInfo();
			try
			{
				// As in ObjTypeGetInfo, a failed lookup leaves the empty record that was set
				// before the try.
				IObjType objType = this.Repository.GetObjTypeById(objTypeId);

				sInfo = new ObjectTypeInfo();
				sInfo.Id = objType.Id;
				sInfo.Name = objType.Name;
				sInfo.DisplayName = objType.DisplayName;
				sInfo.Description = objType.Description;
				sInfo.IsAbstract = objType.IsAbstract;
				sInfo.IsBulk = objType.IsBulk;
				sInfo.PackageId = objType.GetPackage().Id;
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type details for " + objTypeId + " received.");
			return true;
		}

		public bool ObjTypeGetInfoByName(string objTypeName, out ObjectTypeInfo sInfo)
		{
			sInfo = new ObjectTypeInfo();
			try
			{
				// Same copy as ObjTypeGetInfo, but the type is looked up by name.
				IObjType objType = this.Repository.GetObjTypeByName(objTypeName);

				sInfo = new ObjectTypeInfo();
				sInfo.Id = objType.Id;
				sInfo.Name = objType.Name;
				sInfo.DisplayName = objType.DisplayName;
				sInfo.Description = objType.Description;
				sInfo.IsAbstract = objType.IsAbstract;
				sInfo.IsBulk = objType.IsBulk;
				sInfo.PackageId = objType.GetPackage().Id;
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type " + objTypeName + " details received.");

			return true;
		}

		public bool ObjTypeGetDetails(string objTypeId, bool inherited, out ObjectTypeInfo[] aSupertypes, out ObjectTypeInfo[] aSubtypes, out AttrDefInfo[] aAttrDefs)
		{
			aSupertypes = null;
			aSubtypes = null;
			aAttrDefs = null;

			try
			{
				// Each of the three outputs stays null if its stage has not been reached. For
				// example, a failure in GetAttrDefs returns both type arrays filled and aAttrDefs
				// null.
				IObjType objType = this.Repository.GetObjTypeById(objTypeId);

				aSupertypes = null;
				aSubtypes = null;
				aAttrDefs = null;

				IObjType[] supertypes = objType.GetSupertypes();
				IObjType[] subtypes = objType.GetSubtypes();
				// CreateObjTypeArray turns each model type into its ObjectTypeInfo record.
				this.CreateObjTypeArray(supertypes, out aSupertypes);
				this.CreateObjTypeArray(subtypes, out aSubtypes);

				// The inherited flag is passed through unchanged to GetAttrDefs, which decides
				// whether definitions from supertypes are included.
				IAttrDef[] attrDefs = objType.GetAttrDefs(inherited);
				
				aAttrDefs = new AttrDefInfo[attrDefs.Length];

				for (int i = 0; i < attrDefs.Length; i++)
				{
					AttrDefInfo attrDefInfo = new AttrDefInfo();
					attrDefInfo.Id = attrDefs[i].Id;
					attrDefInfo.Name = attrDefs[i].Name;
					attrDefInfo.DisplayName = attrDefs[i].DisplayName;
					attrDefInfo.Description = attrDefs[i].Description;
					attrDefInfo.StorageType = Cvt.AttrStorageTypeMd2Ws(attrDefs[i].StorageType);
					// ObjTypeId is taken from each definition's own GetObjType and not from
					// objTypeId, so the records do not all have to carry the requested id.
					attrDefInfo.ObjTypeId = attrDefs[i].GetObjType().Id;
					attrDefInfo.AttrTypeId = attrDefs[i].GetAttrType().Id;
					attrDefInfo.AttrTypeName = attrDefs[i].GetAttrType().Name;
					attrDefInfo.AttrTypeDisplayName = attrDefs[i].GetAttrType().DisplayName;
					attrDefInfo.AttrTypeUom = attrDefs[i].GetAttrType().Uom;
					attrDefInfo.AttrTypeRangeSpec = attrDefs[i].GetAttrType().RangeSpec;
					attrDefInfo.AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(attrDefs[i].GetAttrType().ValueType);

					aAttrDefs[i] = attrDefInfo;
				}
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type " + objTypeId + " details received.");
			return true;
		}

		#region Attribute Definition

		public bool ObjTypeCreateAttrDef(string objTypeId, string attrDefName, string attrDefDisplayName, string attrDefDescr, AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
		{
			attrDefId = null;

			try
			{
				IObjType objType = this.Repository.GetObjTypeById(objTypeId);
				// The owning type must be modifiable, but the attribute type it uses need not be.
				// The link only has to be allowed as a package dependency.
				this.CheckModifyable(objType);

				IAttrType attrType = this.Repository.GetAttrTypeById(attrTypeId);
				// Checked before CreateAttrDef, so a refused dependency leaves the object type
				// without the new definition.
				this.RequirePackageDependency(objType.Package, attrType.Package);

				IAttrDef attrDef = objType.CreateAttrDef(attrDefName, attrDefDisplayName, attrDefDescr, attrType);

				// Standard keeps the storage type chosen by CreateAttrDef. Only an explicit
				// choice is converted and written.
				if (attrDefStorageType != AttrStorageType.Standard)
				{
					attrDef.StorageType = Cvt.AttrStorageTypeWs2Md(attrDefStorageType);
				}

				// Stays null if any step above throws.
				attrDefId = attrDef.Id;
				
				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Attribute definition " + objTypeId + " created.");

            return true;
		}

		public bool ObjTypeRemoveAttrDef(string objTypeId, string attrDefId)
		{
			try
			{
				this.Repository.GetObjTypeById(objTypeId);
				IAttrDef attrDef = this.Repository.GetObjAttrDefById(attrDefId);
				// The check is made on the definition itself rather than on the object type. The
				// definition is looked up by its own id.
				this.CheckModifyable(attrDef);

				attrDef.Destroy();

				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "Object type definition " + attrDefId + " removed.");

            return true;
		}

		public bool ObjTypeUpdateAttrDef(string objTypeId, string attrDefId, string name, string displayName, string description, AttrStorageType storageType)
		{
			try
			{
				this.Repository.GetObjTypeById(objTypeId);
				IAttrDef attrDef = this.Repository.GetObjAttrDefById(attrDefId);
				// As in ObjTypeRemoveAttrDef, the check is made on the definition.
				this.CheckModifyable(attrDef);

				attrDef.Name = name;
				attrDef.DisplayName = displayName;
				attrDef.Description = description;
                // Unlike ObjTypeCreateAttrDef, the storage type is always converted and written
                // here, including Standard.
                attrDef.StorageType = Cvt.AttrStorageTypeWs2Md(storageType);

				if (this.m_Touched != null) this.m_Touched(this);
			}
			catch (System.Exception x)
			{
				this.LogWebServiceResult(false, true, x.Message);
			}

			this.LogWebServiceResult(true, false, "AttrDefs to object [" + objTypeId + "] updated");

            return true;
        }
		#endregion

		#endregion

	}
}
