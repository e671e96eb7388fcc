/*
 * Implements the relationship-type, attribute-definition and folder operations of
 * CDesktopServiceImpl on top of the Repository model. Every operation resolves its model objects
 * by id or name and runs inside a try block. Write operations call CheckModifyable on the objects
 * they change, perform the change and then raise m_Touched. Read operations copy model data into
 * RelTypeInfo, ObjectTypeInfo, AttrDefInfo, FolderInfo or ObjectInfo results, using Cvt for enum
 * and object conversion. A caught exception is passed to LogWebServiceResult(false, true,
 * message), and a success entry is logged after the try/catch.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Client.Studio.WebProxy;

public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
{

    #region Object Types

    /// <inheritdoc/>
    public bool ObjTypeMoveAttrDef(string attrDefId, string objTypeId)
    {
        // The lookups, the modifiability checks and the move all sit in one try block. The first
        // lookup or check that throws skips every later step, including the m_Touched
        // notification.
        try
        {
            var oAttrDef = Repository.GetObjAttrDefById(attrDefId);
            var oObjType = Repository.GetObjTypeById(objTypeId);
            // Both the attribute definition and the target object type are checked before
            // MoveToObjType runs, so a failed check leaves the model unchanged.
            CheckModifyable(oAttrDef);
            CheckModifyable(oObjType);
            oAttrDef.MoveToObjType(oObjType);
            // m_Touched is raised only after the change has completed, because it is the last
            // statement in the try. The null-conditional call means that having no subscriber is
            // not an error.
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            // Exceptions are logged here with the first flag false. Execution then continues to
            // the success entry below whenever this call returns.
            LogWebServiceResult(false, true, ex.Message);
        }
        // This line is reached after the try completes, or after the catch if its logging call
        // returns.
        LogWebServiceResult(true, false, $"Object type definition {attrDefId} moved.");
        return true;
    }

    /// <inheritdoc/>
    public bool ObjTypeSetAttrDefIndices(string objTypeId, string[] aAttrDefIds)
    {
        try
        {
            // Only the object type is passed to CheckModifyable. The attribute definitions being
            // reordered are looked up but not checked.
            var oObjType = Repository.GetObjTypeById(objTypeId);
            CheckModifyable(oObjType);
            // The array has the same length and order as aAttrDefIds. For example, ids ["b","a"]
            // become [def b, def a], which is the order handed to SetAttrDefIndices.
            var aAttrDefs = new IAttrDef[aAttrDefIds.Length];
            for (int i = 0; i < aAttrDefIds.Length; i++)
            {
                // Every id is resolved before SetAttrDefIndices is called. An unknown id therefore
                // throws inside the loop and no reordering takes place.
                aAttrDefs[i] = Repository.GetObjAttrDefById(aAttrDefIds[i]);
            }
            // The new order is applied in a single call, after the whole array has been built.
            oObjType.SetAttrDefIndices(aAttrDefs);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "...completed.");
        return true;
    }

    /// <inheritdoc/>
    public void ObjTypeUpdateAndMoveTo(ObjectTypeInfo sInfo, string packageId)
    {
        try
        {
            // The object type to update and move is identified by sInfo.Id, not by a separate
            // parameter.
            string objTypeId = sInfo.Id;
            var oObjType = Repository.GetObjTypeById(objTypeId);
            var oPackage = Repository.GetPackageById(packageId);
            // The object type and the destination package are both checked before any change. A
            // failure here leaves both the update and the move undone.
            CheckModifyable(oObjType);
            CheckModifyable(oPackage);
            // The field update runs before the move, through ObjTypeUpdate. If the update throws,
            // the move is skipped because it comes later in the same try block.
            ObjTypeUpdate(sInfo);
            // The package is resolved by id here, whereas RelTypeCreate resolves packages by name.
            oObjType.MoveToPackage(oPackage);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "Object type moved.");
    }

    /// <inheritdoc/>
    public bool ObjectTypeGetConnectableObjectTypes(string objTypeId, RelDirection direction, out RelTypeInfo[] aRelTypeInfo)
    {
        // Don't check modifyablility here! If you get the object connected to most other object types, it would make no sense to declare it always locked...

        aRelTypeInfo = null;
        try
        {
            // The incoming direction is converted once with Cvt.RelDirectionWs2Md. The converted
            // value controls both the GetRelTypes query and the Forward branch below.
            var realDirection = Cvt.RelDirectionWs2Md(direction);
            var oObjType = Repository.GetObjTypeById(objTypeId);
            ObjectTypeInfo sOtInfo = new ObjectTypeInfo
        {
                Id = oObjType.Id,
                Name = oObjType.Name,
                DisplayName = oObjType.DisplayName,
                Description = oObjType.Description,
                IsAbstract = oObjType.IsAbstract,
                IsBulk = oObjType.IsBulk,
                PackageId = oObjType.GetPackage().Id
            };

            // The second argument is fixed at true here, while ObjTypeGetRoles passes its
            // inherited parameter in the same position. The result array has one slot per returned
            // relationship type.
            var aResult = oObjType.GetRelTypes(realDirection, true);
            // aRelTypeInfo is allocated before the loop fills it. If a later iteration throws, the
            // slots that were not reached stay null.
            aRelTypeInfo = new RelTypeInfo[aResult.Length];
            for (int i = 0; i < aResult.Length; i++)
            {
                IRelType oItem = aResult[i];
                {
                    RelTypeInfo sInfo = new RelTypeInfo
        {
                        Id = oItem.Id,
                        Name = oItem.Name,
                        DisplayName = oItem.DisplayName,
                        Description = oItem.Description,
                        PackageId = oItem.GetPackage().Id,
                        RoleDescrFrom = oItem.DescriptionFrom,
                        RoleDescrTo = oItem.DescriptionTo,
                        CardinalityFrom = Cvt.CardinalityMd2Ws(oItem.CardinalityFrom),
                        CardinalityTo = Cvt.CardinalityMd2Ws(oItem.CardinalityTo),
                        IsOrderedFrom = oItem.IsOrderedFrom,
                        IsOrderedTo = oItem.IsOrderedTo,

                    };

                    // Only Forward takes this branch. Every other converted direction falls into
                    // the else branch and reads the From side.
                    if (realDirection == RaltaDor.IceNet.Core.Model.RelDirection.Forward)
                    {
                        var aTargetTypes = new System.Collections.Generic.List<ObjectTypeInfo>();
                        // In the forward case, only the To side of each relationship type is
                        // collected.
                        foreach (var oType in oItem.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To))
                        {
                            // Each related type is expanded through ModelUtils.GetAllObjTypesOf
                            // with false, and every type it yields is appended without
                            // deduplication. If related types A and B yield [A, A1] and [B, A1],
                            // ObjTypesTo becomes [A, A1, B, A1].
                            foreach (var subType in ModelUtils.GetAllObjTypesOf(oType, false))
                            {
                                ObjectTypeInfo sVarInfo = new ObjectTypeInfo
        {
                                    Id = subType.Id,
                                    Name = subType.Name,
                                    DisplayName = subType.DisplayName,
                                    Description = subType.Description,
                                    IsAbstract = subType.IsAbstract,
                                    IsBulk = subType.IsBulk,
                                    PackageId = subType.GetPackage().Id
                                };
                                aTargetTypes.Add(sVarInfo);
                            }
                        }

                        // The side that was not queried is set to an empty array rather than null,
                        // so callers can enumerate both sides.
                        sInfo.ObjTypesFrom = Array.Empty<ObjectTypeInfo>();
                        sInfo.ObjTypesTo = aTargetTypes.ToArray();
                    }
                    else
                    {
                        var aTargetTypes = new System.Collections.Generic.List<ObjectTypeInfo>();
                        // This mirrors the forward branch: the From-side related types are
                        // expanded through GetAllObjTypesOf, and ObjTypesTo stays empty.
                        foreach (var oType in oItem.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From))
                        {
                            foreach (var subType in ModelUtils.GetAllObjTypesOf(oType, false))
                            {
                                ObjectTypeInfo sVarInfo = new ObjectTypeInfo
        {
                                    Id = subType.Id,
                                    Name = subType.Name,
                                    DisplayName = subType.DisplayName,
                                    Description = subType.Description,
                                    IsAbstract = subType.IsAbstract,
                                    IsBulk = subType.IsBulk,
                                    PackageId = subType.GetPackage().Id
                                };
                                aTargetTypes.Add(sVarInfo);
                            }
                        }

                        sInfo.ObjTypesFrom = aTargetTypes.ToArray();
                        sInfo.ObjTypesTo = Array.Empty<ObjectTypeInfo>();
                    }

                    // Slot i corresponds to aResult[i], so the output keeps the order returned by
                    // GetRelTypes.
                    aRelTypeInfo[i] = sInfo;
                }
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Object type {objTypeId} received connectable object types.");
        return true;
    }

    /// <inheritdoc/>
    public bool ObjTypeGetRoles(string objTypeId, RelDirection direction, bool inherited, out RelTypeInfo[] aRelTypeInfo)
    {
        aRelTypeInfo = null;
        try
        {
            // The same conversion as in ObjectTypeGetConnectableObjectTypes. Here, however, the
            // direction only filters which relationship types are returned, not which sides are
            // filled.
            var realDirection = Cvt.RelDirectionWs2Md(direction);
            var oObjType = Repository.GetObjTypeById(objTypeId);
            ObjectTypeInfo sOtInfo = new ObjectTypeInfo
        {
                Id = oObjType.Id,
                Name = oObjType.Name,
                DisplayName = oObjType.DisplayName,
                Description = oObjType.Description,
                IsAbstract = oObjType.IsAbstract,
                IsBulk = oObjType.IsBulk,
                PackageId = oObjType.GetPackage().Id
            };

            // The inherited flag is passed straight through to GetRelTypes.
            var aResult = oObjType.GetRelTypes(realDirection, inherited);
            aRelTypeInfo = new RelTypeInfo[aResult.Length];
            for (int i = 0; i < aResult.Length; i++)
            {
                var oItem = aResult[i];
                {
                    RelTypeInfo sInfo = new RelTypeInfo
        {
                        Id = oItem.Id,
                        Name = oItem.Name,
                        DisplayName = oItem.DisplayName,
                        Description = oItem.Description,
                        PackageId = oItem.GetPackage().Id,
                        RoleDescrFrom = oItem.DescriptionFrom,
                        RoleDescrTo = oItem.DescriptionTo,
                        CardinalityFrom = Cvt.CardinalityMd2Ws(oItem.CardinalityFrom),
                        CardinalityTo = Cvt.CardinalityMd2Ws(oItem.CardinalityTo),
                        IsOrderedFrom = oItem.IsOrderedFrom,
                        IsOrderedTo = oItem.IsOrderedTo,
                    };

                    // Unlike ObjectTypeGetConnectableObjectTypes, both sides are filled, and each
                    // side lists exactly the types GetRelatedTypes returns, with no
                    // GetAllObjTypesOf expansion.
                    var aTypesFrom = oItem.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
                    sInfo.ObjTypesFrom = new ObjectTypeInfo[aTypesFrom.Length];
                    for (int j = 0; j < aTypesFrom.Length; j++)
                    {
                        IObjType oObjTypeItem = aTypesFrom[j];
                        ObjectTypeInfo sOtInfoItem = new ObjectTypeInfo
                        {
                            Id = oObjTypeItem.Id,
                            Name = oObjTypeItem.Name,
                            DisplayName = oObjTypeItem.DisplayName,
                            Description = oObjTypeItem.Description,
                            IsAbstract = oObjTypeItem.IsAbstract,
                            IsBulk = oObjTypeItem.IsBulk,
                            PackageId = oObjTypeItem.GetPackage().Id
                        };
                        sInfo.ObjTypesFrom[j] = sOtInfoItem;
                    }

                    // The To side is filled by the same copy loop as the From side, so both arrays
                    // have the length of their GetRelatedTypes result.
                    var aTypesTo = oItem.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
                    sInfo.ObjTypesTo = new ObjectTypeInfo[aTypesTo.Length];
                    for (int j = 0; j < aTypesTo.Length; j++)
                    {
                        IObjType oObjTypeItem = aTypesTo[j];
                        ObjectTypeInfo sOtInfoItem = new ObjectTypeInfo
                        {
                            Id = oObjTypeItem.Id,
                            Name = oObjTypeItem.Name,
                            DisplayName = oObjTypeItem.DisplayName,
                            Description = oObjTypeItem.Description,
                            IsAbstract = oObjTypeItem.IsAbstract,
                            IsBulk = oObjTypeItem.IsBulk,
                            PackageId = oObjTypeItem.GetPackage().Id
                        };
                        sInfo.ObjTypesTo[j] = sOtInfoItem;
                    }

                    // Each slot is assigned only after both side arrays are complete. An exception
                    // while building one entry leaves that slot null.
                    aRelTypeInfo[i] = sInfo;
                }
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Object type {objTypeId} received roles.");
        return true;
    }

    #endregion


    #region Attribute Definitions

    /// <inheritdoc/>
    public bool AttrDefGetInfo(string attrDefId, out AttrDefInfo sAttrDefInfo)
    {
        // The out value starts as an empty AttrDefInfo. It is replaced only if both the lookup and
        // AttrDefMd2Ws succeed.
        sAttrDefInfo = new AttrDefInfo();
        try
        {
            // The conversion is delegated to AttrDefMd2Ws, which receives the definition returned
            // by GetObjAttrDefById.
            sAttrDefInfo = AttrDefMd2Ws(Repository.GetObjAttrDefById(attrDefId));
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "Attribute definition details " + attrDefId + " received.");
        return true;
    }

    /// <inheritdoc/>
    public bool AttrDefChangeAttrType(string attrDefId, string attrTypeId)
    {
        try
        {
            // The attribute type is resolved before the checks, so an unknown attrTypeId throws
            // before CheckModifyable runs.
            var oAttrDef = Repository.GetObjAttrDefById(attrDefId);
            var oAttrType = Repository.GetAttrTypeById(attrTypeId);
            // Only the attribute definition is checked. The target attribute type is not passed to
            // CheckModifyable.
            CheckModifyable(oAttrDef);
            oAttrDef.ChangeAttrType(oAttrType);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "...completed.");
        return true;
    }

    #endregion

    #region Relationships

    /// <inheritdoc/>
    public bool RelTypeCreate(string name, string displayName, string description, string descriptionFrom, string descriptionTo, Cardinality cardinalityFrom,
        Cardinality cardinalityTo, string packageName, out string relTypeId)
    {
        // relTypeId stays null unless CreateRelType returns. The success message below then shows
        // an empty id.
        relTypeId = null;
        try
        {
            // The package is resolved by name and checked for modifiability before anything is
            // created.
            var package = Repository.GetPackageByName(packageName);
            CheckModifyable(package);
            // The two false arguments are fixed for every relationship type created here. The
            // package argument is looked up again by the same name instead of reusing the variable
            // above.
            IRelType reltype = Repository.CreateRelType(
                    name,
                    displayName,
                    description,
                    descriptionFrom,
                    descriptionTo,
                    Cvt.CardinalityWs2Md(cardinalityFrom),
                    Cvt.CardinalityWs2Md(cardinalityTo),
                    false,
                    false,
                    Repository.GetPackageByName(packageName));
            // The id is taken from the created object, so it is only set once creation has
            // succeeded.
            relTypeId = reltype.Id;
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship type {relTypeId} created.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeDestroy(string relTypeId)
    {
        try
        {
            // Destroy runs only after CheckModifyable on the same relationship type has returned.
            var oRelType = Repository.GetRelTypeById(relTypeId);
            CheckModifyable(oRelType);
            oRelType.Destroy();
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship {relTypeId} destroyed.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeUpdate(RelTypeInfo sRelTypeInfo)
    {
        try
        {
            // The target is chosen by sRelTypeInfo.Id. Its PackageId and ObjTypesFrom/To fields
            // are not applied by this method.
            var oRelType = Repository.GetRelTypeById(sRelTypeInfo.Id);
            CheckModifyable(oRelType);
            // The fields are assigned one at a time. If a later setter throws, the earlier
            // assignments have already taken effect and m_Touched is not raised.
            oRelType.Name = sRelTypeInfo.Name;
            oRelType.DisplayName = sRelTypeInfo.DisplayName;
            oRelType.Description = sRelTypeInfo.Description;
            oRelType.DescriptionFrom = sRelTypeInfo.RoleDescrFrom;
            oRelType.DescriptionTo = sRelTypeInfo.RoleDescrTo;
            // Cardinalities are converted back with Cvt.CardinalityWs2Md, the reverse of the
            // CardinalityMd2Ws calls used when reading.
            oRelType.CardinalityFrom = Cvt.CardinalityWs2Md(sRelTypeInfo.CardinalityFrom);
            oRelType.CardinalityTo = Cvt.CardinalityWs2Md(sRelTypeInfo.CardinalityTo);
            oRelType.IsOrderedFrom = sRelTypeInfo.IsOrderedFrom;
            oRelType.IsOrderedTo = sRelTypeInfo.IsOrderedTo;

            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relation type [{sRelTypeInfo.Id}] updated");
        return true;
    }

    /// <inheritdoc/>
    public void RelTypeUpdateAndMoveTo(RelTypeInfo sInfo, string packageId)
    {
        try
        {
            // The relationship type is identified by sInfo.Id, which is the same id RelTypeUpdate
            // resolves again.
            string typeId = sInfo.Id;
            var oRelType = Repository.GetRelTypeById(typeId);
            var oPackage = Repository.GetPackageById(packageId);
            // Both the relationship type and the destination package must pass CheckModifyable
            // before the update or the move runs.
            CheckModifyable(oRelType);
            CheckModifyable(oPackage);
            // RelTypeUpdate has its own try/catch and logging. An exception inside it is logged
            // there and does not stop the move below, and it writes its own success entry in
            // addition to the one this method writes.
            RelTypeUpdate(sInfo);
            // The move happens after the field update, so the type is renamed before it changes
            // package.
            oRelType.MoveToPackage(oPackage);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "Relationship type moved.");
    }

    /// <inheritdoc/>
    public bool RelTypeAddObjType(string relTypeId, string objTypeId, Direction direction)
    {
        try
        {
            var oRelType = Repository.GetRelTypeById(relTypeId);
            var oObjType = Repository.GetObjTypeById(objTypeId);
            // The direction is converted with Cvt.DirectionWs2Md and decides which side of the
            // relationship the object type joins.
            var realDirection = Cvt.DirectionWs2Md(direction);
            CheckModifyable(oRelType);
            // RequirePackageDependency receives the relationship type's package first and the
            // object type's package second. AddObjType runs only if that call returns.
            RequirePackageDependency(oRelType.Package, oObjType.Package);
            // Only the relationship type was checked for modifiability. The object type being
            // attached is not passed to CheckModifyable.
            oRelType.AddObjType(oObjType, realDirection);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship {relTypeId} created.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeRemoveObjType(string relTypeId, string objTypeId, Direction direction)
    {
        try
        {
            var oRelType = Repository.GetRelTypeById(relTypeId);
            var oObjType = Repository.GetObjTypeById(objTypeId);
            var realDirection = Cvt.DirectionWs2Md(direction);
            // Removal checks only the relationship type and, unlike RelTypeAddObjType, calls no
            // package dependency method.
            CheckModifyable(oRelType);
            oRelType.RemoveObjType(oObjType, realDirection);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship between {relTypeId} and {objTypeId} destroyed.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeGetList(out RelTypeInfo[] aRelTypeInfo)
    {
        aRelTypeInfo = null;
        try
        {
            // The full relationship-type list is fetched and then converted by CreateRelTypeArray,
            // which fills aRelTypeInfo through its out parameter.
            var types = Repository.GetRelTypes();
            CreateRelTypeArray(types, out aRelTypeInfo);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "Relationship list received.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeGetInfo(string relTypeId, out RelTypeInfo sRelTypeInfo)
    {
        // A new RelTypeInfo is created up front, so on failure the caller receives an object whose
        // fields were set only up to the failing step.
        sRelTypeInfo = new RelTypeInfo();
        try
        {
            IRelType oRelType = Repository.GetRelTypeById(relTypeId);
            sRelTypeInfo.Id = oRelType.Id;
            sRelTypeInfo.Name = oRelType.Name;
            sRelTypeInfo.DisplayName = oRelType.DisplayName;
            sRelTypeInfo.Description = oRelType.Description;
            sRelTypeInfo.PackageId = oRelType.GetPackage().Id;
            sRelTypeInfo.RoleDescrFrom = oRelType.DescriptionFrom;
            sRelTypeInfo.RoleDescrTo = oRelType.DescriptionTo;
            sRelTypeInfo.CardinalityFrom = Cvt.CardinalityMd2Ws(oRelType.CardinalityFrom);
            sRelTypeInfo.CardinalityTo = Cvt.CardinalityMd2Ws(oRelType.CardinalityTo);
            sRelTypeInfo.IsOrderedFrom = oRelType.IsOrderedFrom;
            sRelTypeInfo.IsOrderedTo = oRelType.IsOrderedTo;
            // Both side arrays are cleared before being rebuilt, so an exception during the From
            // loop leaves ObjTypesTo null.
            sRelTypeInfo.ObjTypesFrom = null;
            sRelTypeInfo.ObjTypesTo = null;

            // Each side array is sized from GetRelatedTypes, and every related type is copied
            // field by field into an ObjectTypeInfo in the same order.
            var aTypesFrom = oRelType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
            sRelTypeInfo.ObjTypesFrom = new ObjectTypeInfo[aTypesFrom.Length];
            for (int i = 0; i < aTypesFrom.Length; i++)
            {
                IObjType oObjType = aTypesFrom[i];
                ObjectTypeInfo sInfo = new ObjectTypeInfo
        {
                    Id = oObjType.Id,
                    Name = oObjType.Name,
                    DisplayName = oObjType.DisplayName,
                    Description = oObjType.Description,
                    IsAbstract = oObjType.IsAbstract,
                    IsBulk = oObjType.IsBulk,
                    PackageId = oObjType.GetPackage().Id
                };
                sRelTypeInfo.ObjTypesFrom[i] = sInfo;
            }

            // The To side repeats the From-side copy using Direction.To.
            var aTypesTo = oRelType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
            sRelTypeInfo.ObjTypesTo = new ObjectTypeInfo[aTypesTo.Length];
            for (int i = 0; i < aTypesTo.Length; i++)
            {
                IObjType oObjType = aTypesTo[i];
                ObjectTypeInfo sInfo = new ObjectTypeInfo
        {
                    Id = oObjType.Id,
                    Name = oObjType.Name,
                    DisplayName = oObjType.DisplayName,
                    Description = oObjType.Description,
                    IsAbstract = oObjType.IsAbstract,
                    IsBulk = oObjType.IsBulk,
                    PackageId = oObjType.GetPackage().Id
                };
                sRelTypeInfo.ObjTypesTo[i] = sInfo;
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship type info for {relTypeId} received.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeGetInfoByName(string relTypeName, out RelTypeInfo sRelTypeInfo)
    {
        // The out value is replaced by the result of RelTypeGetInfo once the name has been
        // resolved.
        sRelTypeInfo = new RelTypeInfo();
        try
        {
            // The name is resolved to a relationship type, and only its Id is used. The full
            // details are read by RelTypeGetInfo.
            var oRelType = Repository.GetRelTypeByName(relTypeName);
            // RelTypeGetInfo catches and logs its own exceptions and writes its own success entry,
            // so a successful call produces two success log lines.
            RelTypeGetInfo(oRelType.Id, out sRelTypeInfo);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Relationship type info for {relTypeName} received.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeGetAttrDefs(string relTypeId, out RelAttrDefInfo[] aAttrDefs)
    {
        aAttrDefs = null;
        try
        {
            // The relationship type is looked up and its attribute definitions read in one
            // expression. An unknown id throws here, before the array is allocated.
            var attrDefs = Repository.GetRelTypeById(relTypeId).GetAttrDefs();
            aAttrDefs = new RelAttrDefInfo[attrDefs.Length];
            for (int i = 0; i < attrDefs.Length; ++i)
            {
                // GetAttrType() is called once per attribute-type field. All five values come from
                // the attribute type of definition i.
                aAttrDefs[i] = new RelAttrDefInfo
        {
                    Id = attrDefs[i].Id,
                    Name = attrDefs[i].Name,
                    DisplayName = attrDefs[i].DisplayName,
                    Description = attrDefs[i].Description,
                    StorageType = Cvt.AttrStorageTypeMd2Ws(attrDefs[i].StorageType),
                    RelTypeId = attrDefs[i].GetRelType().Id,
                    AttrTypeId = attrDefs[i].GetAttrType().Id,
                    AttrTypeName = attrDefs[i].GetAttrType().Name,
                    AttrTypeDisplayName = attrDefs[i].GetAttrType().DisplayName,
                    AttrTypeUom = attrDefs[i].GetAttrType().Uom,
                    AttrTypeRangeSpec = attrDefs[i].GetAttrType().RangeSpec,
                    AttrTypeValueType = Cvt.AttrValueTypeMd2Ws(attrDefs[i].GetAttrType().ValueType),
                };
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Attribute Definitions for RelType {relTypeId} received.");
        return true;
    }

    /// <summary>
    /// Creates an attribute definition on a relationship type. It checks the relationship type for
    /// modifiability, requires a package dependency from the relationship type's package to the
    /// attribute type's package, creates the definition and returns its id through attrDefId. The
    /// storage type is written only when it differs from Standard.
    /// </summary>
    public bool RelTypeCreateAttrDef(string relTypeId, string attrDefName, string attrDefDisplayName, string attrDefDescr,
        AttrStorageType attrDefStorageType, string attrTypeId, out string attrDefId)
    {
        attrDefId = null;
        try
        {
            var oRelType = Repository.GetRelTypeById(relTypeId);
            CheckModifyable(oRelType);
            var oAttrType = Repository.GetAttrTypeById(attrTypeId);
            // The dependency is required before CreateAttrDef, so a refusal here prevents the
            // definition from being created.
            RequirePackageDependency(oRelType.Package, oAttrType.Package);
            IRelAttrDef attrDef = oRelType.CreateAttrDef(attrDefName, attrDefDisplayName, attrDefDescr, oAttrType);
            // With Standard, no StorageType assignment is made, and the definition keeps whatever
            // CreateAttrDef gave it. Any other value is converted with Cvt.AttrStorageTypeWs2Md
            // and assigned.
            if (attrDefStorageType != AttrStorageType.Standard)
                attrDef.StorageType = Cvt.AttrStorageTypeWs2Md(attrDefStorageType);
            // attrDefId is set only after creation and the optional storage-type change have both
            // succeeded.
            attrDefId = attrDef.Id;
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Attribute Definitions for RelType {relTypeId} received.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeRemoveAttrDef(string relTypeId, string attrDefId)
    {
        try
        {
            // An unknown relTypeId throws here, before the attribute definition is looked up or
            // destroyed.
            var oRelType = Repository.GetRelTypeById(relTypeId);
            var oAttrDef = Repository.GetRelAttrDefById(attrDefId);
            // Modifiability is checked on the attribute definition itself, not on the relationship
            // type that was looked up above.
            CheckModifyable(oAttrDef);
            oAttrDef.Destroy();
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Attribute definition {attrDefId} removed.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeUpdateAttrDef(string relTypeId, string attrDefId, string name, string displayName, string description,
        AttrStorageType storageType)
    {
        try
        {
            var oRelType = Repository.GetRelTypeById(relTypeId);
            var oAttrDef = Repository.GetRelAttrDefById(attrDefId);
            // As with removal, only the attribute definition is checked. The relationship type
            // lookup only has to succeed.
            CheckModifyable(oAttrDef);
            oAttrDef.Name = name;
            oAttrDef.DisplayName = displayName;
            oAttrDef.Description = description;
            // Unlike RelTypeCreateAttrDef, the storage type is always assigned, including when it
            // is Standard.
            oAttrDef.StorageType = Cvt.AttrStorageTypeWs2Md(storageType);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Attribute definition {attrDefId} updated.");
        return true;
    }

    /// <inheritdoc/>
    public bool RelTypeSetAttrDefIndices(string relTypeId, string[] aAttrDefIds)
    {
        try
        {
            var oRelType = Repository.GetRelTypeById(relTypeId);
            CheckModifyable(oRelType);
            // Ids are resolved in order into an array of the same length, and that array is passed
            // to SetAttrDefIndices as the new order. An unknown id throws before any reordering
            // takes place.
            var aAttrDefs = new IRelAttrDef[aAttrDefIds.Length];
            for (int i = 0; i < aAttrDefIds.Length; i++)
            {
                aAttrDefs[i] = Repository.GetRelAttrDefById(aAttrDefIds[i]);
            }
            oRelType.SetAttrDefIndices(aAttrDefs);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "...completed.");

        return true;
    }

    #endregion


    #region Relationship Attribute Definitions

    /// <inheritdoc/>
    public bool RelAttrDefGetInfo(string relAttrDefId, out RelAttrDefInfo sRelAttrDefInfo)
    {
        // There is no try/catch here, so an exception from the lookup or from RelAttrDefMd2Ws
        // reaches the caller instead of being logged.
        sRelAttrDefInfo = RelAttrDefMd2Ws(Repository.GetRelAttrDefById(relAttrDefId));
        LogWebServiceResult(true, false, $"Relationship attribute definition details {relAttrDefId} received.");
        return true;
    }

    /// <summary>
    /// Switches a relationship attribute definition to another attribute type. The definition and
    /// the type are resolved by id, only the definition is checked with CheckModifyable, and
    /// ChangeAttrType is called.
    /// </summary>
    public bool RelAttrDefChangeAttrType(string relAttrDefId, string attrTypeId)
    {
        try
        {
            var oAttrDef = Repository.GetRelAttrDefById(relAttrDefId);
            var oAttrType = Repository.GetAttrTypeById(attrTypeId);
            // The attribute type was already resolved above, so an unknown attrTypeId throws
            // before this check runs.
            CheckModifyable(oAttrDef);
            oAttrDef.ChangeAttrType(oAttrType);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, "...completed.");
        return true;
    }

    #endregion


    #region Folders

    /// <inheritdoc/>
    public string RootFolderId => Repository.GetRootFolder().Id;

    /// <inheritdoc/>
    public bool FolderCreate(string parentId, string name, string description, out string folderId)
    {
        folderId = null;
        try
        {
            // The parent folder is resolved and the child is created in one expression. No
            // CheckModifyable call is made for folders in these methods.
            var oChild = Repository.GetFolder(parentId).CreateChild(name, description);
            folderId = oChild.Id;
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder [{folderId}] created.");
        return true;
    }

    /// <summary>
    /// Destroys a folder subtree depth-first, visiting every child before destroying the folder
    /// itself. A folder A with child B, which has child C, is destroyed in the order C, B, A. An
    /// exception while walking children is logged, and the call then goes on to pFolder.Destroy.
    /// </summary>
    private void FolderDestroyRec(IFolder pFolder)
    {
        try
        {
            // Each child is handled by a recursive call, so its own children are destroyed before
            // it is.
            foreach (var child in pFolder.GetChildFolders())
            {
                FolderDestroyRec(child);
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        // This call sits outside the try, so an exception from Destroy propagates to the caller,
        // which is FolderDestroy or the parent level of the recursion.
        pFolder.Destroy();
    }

    /// <summary>
    /// Deletes a folder and all of its child folders by passing the resolved folder to
    /// FolderDestroyRec. m_Touched is raised only if the whole recursion returns without throwing.
    /// </summary>
    public bool FolderDestroy(string folderId)
    {
        try
        {
            IFolder oFolder = Repository.GetFolder(folderId);
            FolderDestroyRec(oFolder);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder [{folderId}] deleted.");
        return true;
    }

    /// <inheritdoc/>
    public bool FolderUpdate(FolderInfo sFolderInfo)
    {
        try
        {
            var oFolder = Repository.GetFolder(sFolderInfo.Id);
            // Only Name and Description are copied from sFolderInfo. Moving a folder goes through
            // FolderMoveTo.
            oFolder.Name = sFolderInfo.Name;
            oFolder.Description = sFolderInfo.Description;
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder [{sFolderInfo.Id}] updated");
        return true;
    }

    /// <inheritdoc/>
    public bool FolderMoveTo(string folderId, string newParentFolderId)
    {
        try
        {
            var oFolder = Repository.GetFolder(folderId);
            var oParentFolder = Repository.GetFolder(newParentFolderId);
            // Both folders are resolved before MoveTo, so an unknown id on either side throws
            // before anything moves.
            oFolder.MoveTo(oParentFolder);
            m_Touched?.Invoke(this);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder [{folderId}] moved to [{newParentFolderId}].");
        return true;
    }

    /// <inheritdoc/>
    public bool FolderGetObjects(string folderId, out ObjectInfo[] aObjInfo)
    {
        aObjInfo = null;
        try
        {
            // GetObjects without a limit returns every object in the folder, and the result array
            // has the same length.
            IObject[] aObjs = Repository.GetFolder(folderId).GetObjects();
            aObjInfo = new ObjectInfo[aObjs.Length];
            for (int i = 0; i < aObjs.Length; ++i)
            {
                // Each slot gets a new ObjectInfo first, and Cvt.ObjectMd2Ws then fills it through
                // ref, so the converter writes straight into the array element.
                aObjInfo[i] = new ObjectInfo();
                Cvt.ObjectMd2Ws(ref aObjInfo[i], aObjs[i]);
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder {folderId} received objects.");
        return true;
    }

    /// <inheritdoc/>
    public bool FolderGetSomeObjects(string folderId, int maxCount, out ObjectInfo[] aObjInfo)
    {
        aObjInfo = null;
        try
        {
            // maxCount is passed to GetObjects, and the output is sized from what that call
            // returns, not from maxCount.
            IObject[] aObjs = Repository.GetFolder(folderId).GetObjects(maxCount);
            aObjInfo = new ObjectInfo[aObjs.Length];
            for (int i = 0; i < aObjs.Length; ++i)
            {
                aObjInfo[i] = new ObjectInfo();
                Cvt.ObjectMd2Ws(ref aObjInfo[i], aObjs[i]);
            }
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder {folderId} received objects.");
        return true;
    }

    /// <inheritdoc/>
    public bool FolderGetInfo(string folderId, out FolderInfo sFolderInfo)
    {
        sFolderInfo = new FolderInfo();
        try
        {
            // The lookup has its own try/catch, so a failed GetFolder is logged with the folder id
            // and does not skip the conversion below.
            IFolder oFolder = null;
            try
            {
                oFolder = Repository.GetFolder(folderId);
            }
            catch (Exception e)
            {
                // When this path is taken, oFolder is still null when it is passed to
                // Cvt.FolderMd2Ws.
                LogWebServiceResult(false, true, $"Failed searching for folder with id [{folderId}] - {e.Message}");
            }
            // A new FolderInfo replaces the one created at the start of the method before
            // Cvt.FolderMd2Ws fills it through ref.
            sFolderInfo = new FolderInfo();
            Cvt.FolderMd2Ws(ref sFolderInfo, oFolder);
        }
        catch (Exception ex)
        {
            LogWebServiceResult(false, true, ex.Message);
        }
        LogWebServiceResult(true, false, $"Folder details for [{folderId}] received.");
        return true;
    }

    #endregion
}
