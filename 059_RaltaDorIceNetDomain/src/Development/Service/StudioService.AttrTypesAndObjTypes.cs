/*
 * Exposes attribute-type and object-type metadata as service operations. Every method that changes
 * the model first resolves its targets through Repository, then calls CheckAuthorization for
 * "System.Development" and for each package involved, and only then makes the change inside
 * Repository.ExecuteTransaction. Read methods call no authorization check: they copy model
 * properties into info structs, or convert them with StudioServiceConvert, and hand them back
 * through out parameters. When a value is produced inside a transaction lambda, it is first stored
 * in a local and assigned to the out parameter after the transaction returns, because C# lambdas
 * cannot capture out parameters.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using Model = RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.Service;

//========================//    
//     Studio Service     //
//========================//

public partial class StudioService : IceNetService
{
    #region AttrType

    /// <summary>
    /// Only Name, DisplayName and Description are copied from sInfo, so any ValueType, Uom,
    /// RangeSpec or PackageId in the argument is ignored. The three assignments run in one
    /// transaction so they are applied together.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Updates the properties of an attribute type.")]
    public void AttrTypeUpdate(
        [ServiceParameter("AttrTypeInfo")] AttrTypeInfo sInfo)
    {
        // The attribute type is resolved before authorization because the package check needs its
        // Package.
        var attrType = Repository.GetAttrTypeById(sInfo.Id);

        // Two checks are made: write access to the development area in general, and write access
        // to the package that owns this attribute type.
        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

        // The assignments go to the live model object, so they are wrapped in the repository
        // transaction and not made directly.
        Repository.ExecuteTransaction(() =>
        {
            attrType.Name = sInfo.Name;
            attrType.DisplayName = sInfo.DisplayName;
            attrType.Description = sInfo.Description;
        });
    }

    /// <summary>
    /// Builds an info array with one element per attribute type, at the same index as in the
    /// repository result. An empty repository result yields an empty array, not null. No
    /// authorization check is made.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves all attribute types (of all packages).")]
    public void AttrTypeGetList(
        [ServiceParameter("AttrTypeList")] out AttrTypeInfo[] aAttrTypes)
    {
        aAttrTypes = null;

        var attrTypesData = Repository.GetAttrTypes();

        // The array is sized from the fetched data, so the loop fills every slot exactly once.
        aAttrTypes = new AttrTypeInfo[attrTypesData.Length];
        for (var i = 0; i < attrTypesData.Length; i++)
        {
            // Each element starts from the default value and receives the same eight fields that
            // AttrTypeGetInfo copies.
            AttrTypeInfo sInfo = default;
            sInfo.Id = attrTypesData[i].Id;
            sInfo.Name = attrTypesData[i].Name;
            sInfo.DisplayName = attrTypesData[i].DisplayName;
            sInfo.Description = attrTypesData[i].Description;
            // The package reference is flattened to its Id, so callers receive only the package
            // identifier.
            sInfo.PackageId = attrTypesData[i].Package.Id;
            sInfo.ValueType = attrTypesData[i].ValueType;
            sInfo.Uom = attrTypesData[i].Uom;
            sInfo.RangeSpec = attrTypesData[i].RangeSpec;
            aAttrTypes[i] = sInfo;
        }
    }

    /// <summary>
    /// Copies the same eight fields as one entry of AttrTypeGetList, for a single attribute type
    /// looked up by Id. No authorization check is made.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the data of a specific attribute type aidentified by its ID.")]
    public void AttrTypeGetInfo(
        [ServiceParameter("Id")] string id,
        [ServiceParameter("AttrTypeInfo")] out AttrTypeInfo sAttrType)
    {
        sAttrType = new AttrTypeInfo();

        var attrType = Repository.GetAttrTypeById(id);

        sAttrType.Id = attrType.Id;
        sAttrType.Name = attrType.Name;
        sAttrType.DisplayName = attrType.DisplayName;
        sAttrType.Description = attrType.Description;
        sAttrType.PackageId = attrType.Package.Id;
        sAttrType.ValueType = attrType.ValueType;
        sAttrType.Uom = attrType.Uom;
        sAttrType.RangeSpec = attrType.RangeSpec;
    }

    /// <summary>
    /// Same field mapping as AttrTypeGetInfo, but the lookup goes through
    /// Repository.GetAttrTypeByName.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the data of a specific attribute type aidentified by its name.")]
    public void AttrTypeGetInfoByName(
        [ServiceParameter("Name")] string name,
        [ServiceParameter("AttrTypeInfo")] out AttrTypeInfo sAttrType)
    {
        sAttrType = new AttrTypeInfo();

        var attrType = Repository.GetAttrTypeByName(name);

        sAttrType.Id = attrType.Id;
        sAttrType.Name = attrType.Name;
        sAttrType.DisplayName = attrType.DisplayName;
        sAttrType.Description = attrType.Description;
        sAttrType.PackageId = attrType.Package.Id;
        sAttrType.ValueType = attrType.ValueType;
        sAttrType.Uom = attrType.Uom;
        sAttrType.RangeSpec = attrType.RangeSpec;
    }

    /// <summary>
    /// The model returns two separate arrays, one for object-type attribute definitions and one for
    /// relationship-type attribute definitions. Each array is converted element by element, so each
    /// output array has the same length and order as its source.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the list of attribute definitions (of object types and relationship types) that use a specific attribute type.")]
    public void AttrTypeGetWhereUsedList(
        [ServiceParameter("Id")] string id,
        [ServiceParameter("ObjAttrDefs")] out AttrDefInfo[] aObjAttrDefs,
        [ServiceParameter("RelAttrDefs")] out RelAttrDefInfo[] aRelAttrDefs)
    {
        aObjAttrDefs = null;
        aRelAttrDefs = null;

        var attrType = Repository.GetAttrTypeById(id);

        Model.IAttrDef[] objAttrDefsA;
        Model.IRelAttrDef[] relAttrDefsA;
        // Both arrays are filled by the model call, and their Length is read right afterwards to
        // size the outputs.
        attrType.GetWhereUsedList(out objAttrDefsA, out relAttrDefsA);

        // Object attribute definitions go through AttrDefMd2Ws; relationship ones go through
        // RelAttrDefMd2Ws in the second loop.
        aObjAttrDefs = new AttrDefInfo[objAttrDefsA.Length];
        for (var i = 0; i < objAttrDefsA.Length; i++)
        {
            aObjAttrDefs[i] = StudioServiceConvert.AttrDefMd2Ws(objAttrDefsA[i]);
        }

        aRelAttrDefs = new RelAttrDefInfo[relAttrDefsA.Length];
        for (var i = 0; i < relAttrDefsA.Length; i++)
        {
            aRelAttrDefs[i] = StudioServiceConvert.RelAttrDefMd2Ws(relAttrDefsA[i]);
        }
    }

    /// <summary>
    /// The service passes enumValue through unchanged and does not check the value type itself. Any
    /// rule tied to the value type is left to attrType.AddEnumValue.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Adds a reference value to an attribute type. This is only allowed if the value type is [Enum].")]
    public void AttrTypeAddEnumValue(
        [ServiceParameter("Id")] string attrTypeId,
        [ServiceParameter("EnumValue")] string enumValue)
    {
        // Resolved first so that its Package is available for the second authorization check.
        var attrType = Repository.GetAttrTypeById(attrTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            attrType.AddEnumValue(enumValue));
    }

    /// <summary>
    /// Mirrors AttrTypeAddEnumValue: the same lookup, the same two checks and one transaction, with
    /// RemoveEnumValue as the model call.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Removes a reference value from an attribute type. This is only allowed if the value type is [Enum].")]
    public void AttrTypeRemoveEnumValue(
        [ServiceParameter("Id")] string attrTypeId,
        [ServiceParameter("EnumValue")] string enumValue)
    {
        var attrType = Repository.GetAttrTypeById(attrTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            attrType.RemoveEnumValue(enumValue));
    }

    /// <summary>
    /// The array order is the requested sequence. For example, passing {"B", "A", "C"} asks for B
    /// first, then A, then C. The array is forwarded as is, and this method does no checking of its
    /// contents.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Sets the ordering sequence of the reference values. This is only allowed if the value type is [Enum]. All values must be included in the [EnumValueList] parameter.")]
    public void AttrTypeSetEnumValueIndices(
        [ServiceParameter("Id")] string attrTypeId,
        [ServiceParameter("EnumValueList")] string[] aEnumValues)
    {
        var attrType = Repository.GetAttrTypeById(attrTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(attrType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            attrType.SetEnumValueIndices(aEnumValues));
    }

    /// <summary>
    /// A read-only call with no authorization check. The array produced by the model is returned
    /// directly.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves all reference values from an attribute type. This is only allowed if the value type is [Enum].")]
    public void AttrTypeGetEnumValues(
        [ServiceParameter("Id")] string attrTypeId,
        [ServiceParameter("EnumValueList")] out string[] aEnumValues)
    {
        aEnumValues = null;

        var attrType = Repository.GetAttrTypeById(attrTypeId);
        aEnumValues = attrType.GetEnumValues();
    }

    #endregion
    #region ObjDef

    /// <summary>
    /// Creates the object type inside a transaction and returns its converted info. Description and
    /// isAbstract are passed to CreateObjType and then assigned again on the result. isBulk is only
    /// applied by the assignment after creation.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Creates an object type and returns its ID.")]
    public void ObjTypeCreate(
        [ServiceParameter("Name")] string objTypeName,
        [ServiceParameter("DisplayName")] string objTypeDisplayName,
        [ServiceParameter("Description")] string objTypeDescr,
        [ServiceParameter("Abstract")] bool isAbstract,
        [ServiceParameter("Bulk")] bool isBulk,
        [ServiceParameter("PackageId")] string packageId,
        [ServiceParameter("ObjTypeInfo")] out ObjTypeInfo sObjTypeInfo)
    {
        // The out parameter gets an empty info first and is replaced after the transaction
        // succeeds.
        sObjTypeInfo = new ObjTypeInfo();
        
        // The package is resolved before authorization because the package write check needs it.
        var package = Repository.GetPackageById(packageId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(package, AuthorizationLevel.Write);

        // A local that the lambda can capture, since the out parameter sObjTypeInfo cannot be used
        // inside the lambda.
        var createdInfo = new ObjTypeInfo();
        Repository.ExecuteTransaction(() =>
            {
                var objDef = Repository.CreateObjType(objTypeName, objTypeDisplayName, objTypeDescr, isAbstract, package);
                objDef.Description = objTypeDescr;
                objDef.IsAbstract = isAbstract;
                objDef.IsBulk = isBulk;
                // The conversion runs inside the transaction, while objDef is the freshly created
                // model object.
                createdInfo = StudioServiceConvert.ObjTypeMd2WsInfo(objDef);
            }
        );
        // Copied out only after ExecuteTransaction returns.
        sObjTypeInfo = createdInfo;
    }

    /// <summary>
    /// Deletes the object type through its own Destroy call, after write checks on the development
    /// area and on the owning package.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes a specific object type.")]
    public void ObjTypeDestroy(
        [ServiceParameter("Id")] string objTypeId)
    {
        var objType = Repository.GetObjTypeById(objTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() => objType.Destroy());
    }

    /// <summary>
    /// Three checks are made: the development area, the target package and the current package of
    /// the object type, so the caller needs write access on both ends of the move.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Moves an object type to another package.")]
    public void ObjTypeMoveTo(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("PackageId")] string packageId)
    {
        var objType = Repository.GetObjTypeById(objTypeId);
        var package = Repository.GetPackageById(packageId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(package, AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            objType.MoveToPackage(package));
    }

    /// <summary>
    /// Updates five properties from sInfo. sInfo.PackageId is not applied here; changing the
    /// package goes through ObjTypeMoveTo.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Updates the properties of an object type.")]
    public void ObjTypeUpdate(
        [ServiceParameter("ObjTypeInfo")] ObjTypeInfo sInfo)
    {
        var objType = Repository.GetObjTypeById(sInfo.Id);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
        {
            objType.Name = sInfo.Name;
            objType.DisplayName = sInfo.DisplayName;
            objType.Description = sInfo.Description;
            objType.IsAbstract = sInfo.IsAbstract;
            objType.IsBulk = sInfo.IsBulk;
        });
    }

    /// <summary>
    /// Only the subtype's package is checked for write access. The supertype is only resolved and
    /// linked.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Adds a supertype to an object type.")]
    public void ObjTypeAddSupertype(
        [ServiceParameter("Id")] string subTypeId,
        [ServiceParameter("SupertypeId")] string superTypeId)
    {
        // Both types are resolved before the checks, and subType supplies the package to check.
        var superType = Repository.GetObjTypeById(superTypeId);
        var subType = Repository.GetObjTypeById(subTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(subType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            subType.AddSupertype(superType));
    }

    /// <summary>
    /// Mirrors ObjTypeAddSupertype with the same lookups and checks, calling RemoveSupertype.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Removes a supertype from an object type.")]
    public void ObjTypeRemoveSupertype(
        [ServiceParameter("Id")] string subTypeId,
        [ServiceParameter("SupertypeId")] string superTypeId)
    {
        var superType = Repository.GetObjTypeById(superTypeId);
        var subType = Repository.GetObjTypeById(subTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(subType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            subType.RemoveSupertype(superType));
    }

    /// <summary>
    /// Creates an attribute definition on the object type and returns its Id. The service-level
    /// storage type is translated to the model enum by AttrStorageTypeWs2Md. Only the object type's
    /// package is checked; the attribute type is just resolved and referenced.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Creates an attribute definition for an object type and returns its ID.")]
    public void ObjTypeCreateAttrDef(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("AttrDefName")] string attrDefName,
        [ServiceParameter("AttrDefDisplayName")] string attrDefDisplayName,
        [ServiceParameter("AttrDefDescription")] string attrDefDescr,
        [ServiceParameter("AttrDefStorageType")] AttrStorageType storageType,
        [ServiceParameter("AttrTypeId")] string attrTypeId,
        [ServiceParameter("AttrDefId")] out string attrDefId)
    {
        // The out parameter starts as an empty string and is set to the real Id only after the
        // transaction completes.
        attrDefId = "";

        var objType = Repository.GetObjTypeById(objTypeId);
        var attrType = Repository.GetAttrTypeById(attrTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        // A local captured by the lambda that carries the new Id out of the transaction.
        var newAttrDefId = "";
        Repository.ExecuteTransaction(() =>
        {
            var attrDef = objType.CreateAttrDef(attrDefName, attrDefDisplayName, attrType, StudioServiceConvert.AttrStorageTypeWs2Md(storageType));
            // The description is not a CreateAttrDef argument, so it is set on the created
            // definition within the same transaction.
            attrDef.Description = attrDefDescr;
            newAttrDefId = attrDef.Id;
        });
        attrDefId = newAttrDefId;
    }

    /// <summary>
    /// Checks write access both on the package of the object type that owns the definition and on
    /// the package of objTypeId. The definition that is destroyed is always the one found by
    /// attrDefId; objTypeId is used only for the authorization check.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Deletes an attribute definition of an object type.")]
    public void ObjTypeRemoveAttrDef(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("AttrDefId")] string attrDefId)
    {
        var objType = Repository.GetObjTypeById(objTypeId);
        var objAttrDef = Repository.GetObjAttrDefById(attrDefId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objAttrDef.ObjType.Package, AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            objAttrDef.Destroy());
    }

    /// <summary>
    /// Updates four properties of the definition found by attrDefId. The authorization checks are
    /// the same as in ObjTypeRemoveAttrDef, and objTypeId again serves only those checks.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Updates the properties of an attribute definition of an object type.")]
    public void ObjTypeUpdateAttrDef(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("AttrDefId")] string attrDefId,
        [ServiceParameter("AttrDefName")] string name,
        [ServiceParameter("AttrDefDisplayName")] string displayName,
        [ServiceParameter("AttrDefDescription")] string description,
        [ServiceParameter("AttrDefStorageType")] AttrStorageType storageType)
    {
        var objType = Repository.GetObjTypeById(objTypeId);
        var objAttrDef = Repository.GetObjAttrDefById(attrDefId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objAttrDef.ObjType.Package, AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
        {
            objAttrDef.Name = name;
            objAttrDef.DisplayName = displayName;
            objAttrDef.Description = description;
            // The storage type is converted to the model enum in the same way as in
            // ObjTypeCreateAttrDef.
            objAttrDef.StorageType = StudioServiceConvert.AttrStorageTypeWs2Md(storageType);
        });
    }

    /// <summary>
    /// The source package comes from the definition's current ObjType and the target package from
    /// the target object type. Write access is required on both, as well as on the development
    /// area.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Moves an attribute definition to another object type.")]
    public void ObjTypeMoveAttrDef(
        [ServiceParameter("AttrDefId")] string attrDefId,
        [ServiceParameter("TargetObjTypeId")] string tgtObjTypeId)
    {
        var objAttrDef = Repository.GetObjAttrDefById(attrDefId);
        var objType = Repository.GetObjTypeById(tgtObjTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objAttrDef.ObjType.Package, AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            objAttrDef.MoveToObjType(objType));
    }

    /// <summary>
    /// The IDs are resolved and the order applied inside one transaction by the SetAttrDefIndices
    /// helper.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Sets the ordering sequence of the attribute definitions of an object type.")]
    public void ObjTypeSetAttrDefIndices(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("AttrDefIds")] string[] aAttrDefIds)
    {
        var objType = Repository.GetObjTypeById(objTypeId);

        CheckAuthorization("System.Development", AuthorizationLevel.Write);
        CheckAuthorization(objType.Package, AuthorizationLevel.Write);

        Repository.ExecuteTransaction(() =>
            this.SetAttrDefIndices(objType, aAttrDefIds));
    }

    /// <summary>
    /// Orders the attribute definitions of an object type as given by their IDs.
    /// </summary>
    private void SetAttrDefIndices(IObjType pObjType, string[] aAttrDefIds)
    {
        // ConvertAll resolves each Id in turn, so the array handed to the model has the same
        // length and order as aAttrDefIds. For example, {"a2", "a1"} becomes the definitions of a2
        // and then a1.
        pObjType.SetAttrDefIndices(System.Array.ConvertAll(aAttrDefIds, attrDefId => Repository.GetObjAttrDefById(attrDefId)));
    }

    /// <summary>
    /// Returns the object type's own info together with its supertypes, its subtypes and its
    /// attribute definitions. The inherited flag is passed to GetAttrDefs and decides which
    /// definitions are included. No authorization check is made.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the detailed data of an object type identified by its ID.")]
    public void ObjTypeGetDetails(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("Inherited")] bool inherited,
        [ServiceParameter("ObjTypeInfo")] out ObjTypeInfo sInfo,
        [ServiceParameter("SupertypesList")] out ObjTypeInfo[] aSupertypes,
        [ServiceParameter("SubtypesList")] out ObjTypeInfo[] aSubtypes,
        [ServiceParameter("AttrDefList")] out AttrDefInfo[] aAttrDefs)
    {
        sInfo = new ObjTypeInfo();
        aSupertypes = null;
        aSubtypes = null;
        aAttrDefs = null;

        var objType = Repository.GetObjTypeById(objTypeId);

        // These seven fields are the same set that ObjTypeGetInfo copies.
        sInfo.Id = objType.Id;
        sInfo.Name = objType.Name;
        sInfo.DisplayName = objType.DisplayName;
        sInfo.Description = objType.Description;
        sInfo.IsAbstract = objType.IsAbstract;
        sInfo.IsBulk = objType.IsBulk;
        sInfo.PackageId = objType.Package.Id;

        var superTypes = objType.GetSupertypes();
        var subTypes = objType.GetSubtypes();

        // Supertypes and subtypes are turned into info arrays by CreateObjTypeArray, which assigns
        // the out arrays directly.
        this.CreateObjTypeArray(superTypes, out aSupertypes);
        this.CreateObjTypeArray(subTypes, out aSubtypes);

        // The inherited flag is forwarded unchanged to the model, which chooses the definitions to
        // return.
        var attrDefs = objType.GetAttrDefs(inherited);

        // Converted index by index, so the output keeps the model's order.
        aAttrDefs = new AttrDefInfo[attrDefs.Length];
        for (var i = 0; i < attrDefs.Length; i++)
        {
            aAttrDefs[i] = StudioServiceConvert.AttrDefMd2Ws(attrDefs[i]);
        }
    }

    /// <summary>
    /// Copies the same seven fields as the first part of ObjTypeGetDetails, without supertypes,
    /// subtypes or attribute definitions.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the data of an object type identified by its ID.")]
    public void ObjTypeGetInfo(
        [ServiceParameter("Id")] string objTypeId,
        [ServiceParameter("ObjTypeInfo")] out ObjTypeInfo sInfo)
    {
        sInfo = new ObjTypeInfo();

        var objType = Repository.GetObjTypeById(objTypeId);

        sInfo.Id = objType.Id;
        sInfo.Name = objType.Name;
        sInfo.DisplayName = objType.DisplayName;
        sInfo.Description = objType.Description;
        sInfo.IsAbstract = objType.IsAbstract;
        sInfo.IsBulk = objType.IsBulk;
        sInfo.PackageId = objType.Package.Id;
    }

    /// <summary>
    /// Same mapping as ObjTypeGetInfo, but the object type is found through
    /// Repository.GetObjTypeByName.
    /// </summary>
    [ServiceMethod]
    [ServiceCategory("IceNet.API")]
    [ServiceCategory("IceNet.Studio")]
    [Description("Retrieves the data of an object type identified by its name.")]
    public void ObjTypeGetInfoByName(
        [ServiceParameter("Name")] string objTypeName,
        [ServiceParameter("ObjTypeInfo")] out ObjTypeInfo sInfo)
    {
        sInfo = new ObjTypeInfo();

        var objType = Repository.GetObjTypeByName(objTypeName);

        sInfo.Id = objType.Id;
        sInfo.Name = objType.Name;
        sInfo.DisplayName = objType.DisplayName;
        sInfo.Description = objType.Description;
        sInfo.IsAbstract = objType.IsAbstract;
        sInfo.IsBulk = objType.IsBulk;
        sInfo.PackageId = objType.Package.Id;
    }

    #endregion
}
