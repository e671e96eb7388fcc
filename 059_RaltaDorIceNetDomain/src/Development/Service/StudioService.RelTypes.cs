/*
 * Exposes relationship-type modelling as service methods: listing and reading relationship types,
 * creating, updating, moving and deleting them, managing their attribute definitions, and linking
 * object types to their From and To ends. Read methods look model objects up through Repository
 * and copy their fields into the transfer objects RelTypeInfo, ObjTypeInfo and RelAttrDefInfo,
 * converting enum values with the StudioServiceConvert Md2Ws helpers. Write methods keep a fixed
 * order: resolve every id first, then call CheckAuthorization for "System.Development" and for
 * each package involved, and only then apply the change inside one Repository.ExecuteTransaction
 * delegate. Ids produced inside a delegate are passed out through a captured local.
 */
using System.ComponentModel;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    public partial class StudioService : IceNetService
    {
        #region relattrdef methods

        /// <summary>
        /// Retrieves the attribute definitions of a relationship type.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="aAttrDefs">Attribute definitions.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the attribute definitions of a relationship type.")]
        public void RelTypeGetAttrDefs([ServiceParameter("Id")] string relTypeId,
                                       [ServiceParameter("AttrDefList")] out RelAttrDefInfo[] aAttrDefs)
        {
            // The out parameter is assigned before any lookup, as C# requires for an out parameter
            // on every normal return path.
            aAttrDefs = null;
            // The relationship type is resolved by id and its attribute definitions are read in
            // one chain, so the model interfaces are used directly with no transaction, because
            // nothing is written here.
            IRelAttrDef[] attrDefs = Repository.GetRelTypeById(relTypeId).GetAttrDefs();
            // The result array has exactly one slot per definition. For example, three definitions
            // give a length-3 array filled in the same order GetAttrDefs returned them, and an
            // empty definition list yields an empty array, not null.
            aAttrDefs = new RelAttrDefInfo[attrDefs.Length];
            for (int i = 0; i < attrDefs.Length; ++i)
            {
                // Each model definition is turned into its service-side RelAttrDefInfo by
                // StudioServiceConvert, which keeps the model interface out of what the caller
                // receives.
                aAttrDefs[i] = StudioServiceConvert.RelAttrDefMd2Ws(attrDefs[i]);
            }
        }

        /// <summary>
        /// Creates an attribute definition for a relationship type and returns its ID.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="attrDefName">Attribute definition name.</param>
        /// <param name="attrDefDisplayName">Attribute definition display name.</param>
        /// <param name="attrDefDescr">Attribute definition description.</param>
        /// <param name="storageType">Attribute storage type.</param>
        /// <param name="attrTypeId">Attribute type ID.</param>
        /// <param name="attrDefId">Attribute definition Id.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates an attribute definition for a relationship type and returns its ID.")]
        public void RelTypeCreateAttrDef([ServiceParameter("Id")] string relTypeId,
                                         [ServiceParameter("AttrDefName")] string attrDefName,
                                         [ServiceParameter("AttrDefDisplayName")] string attrDefDisplayName,
                                         [ServiceParameter("AttrDefDescription")] string attrDefDescr,
                                         [ServiceParameter("AttrDefStorageType")] AttrStorageType storageType,
                                         [ServiceParameter("AttrTypeId")] string attrTypeId,
                                         [ServiceParameter("AttrDefId")] out string attrDefId)
        {
            // Empty string is the out value until the transaction finishes. Only after
            // ExecuteTransaction returns does the real id replace it.
            attrDefId = "";
            // Both lookups run before the authorization checks, because the second check needs the
            // package of the resolved relationship type.
            IRelType relType = Repository.GetRelTypeById(relTypeId);
            // The attribute type is resolved outside the transaction and captured by the delegate
            // below, so the transaction body only creates and configures the definition.
            IAttrType attrType = Repository.GetAttrTypeById(attrTypeId);

            // Two checks are made: one against the fixed "System.Development" name and one against
            // the package that owns the relationship type. Both run before ExecuteTransaction, so
            // no change is started unless both calls return.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // C# does not let an anonymous method capture an out parameter, so the new id is
            // written to this captured local inside the delegate and copied to attrDefId
            // afterwards.
            string newAttrDefId = "";
            // Creation and the storage-type assignment share one transaction, so they are
            // committed or discarded together as a single change.
            Repository.ExecuteTransaction(delegate
            {
                // The relationship type creates the definition itself from name, display name,
                // description and attribute type; the storage type is not one of its arguments and
                // is set on the next line.
                IRelAttrDef attrDef = relType.CreateAttrDef(attrDefName, attrDefDisplayName, attrDefDescr, attrType);
                // The service enum AttrStorageType is mapped to the model value by
                // AttrStorageTypeWs2Md, the reverse direction of the Md2Ws helpers used by the
                // read methods.
                attrDef.StorageType = StudioServiceConvert.AttrStorageTypeWs2Md(storageType);
                // The id is read from the created definition while still inside the transaction
                // and kept in the captured local.
                newAttrDefId = attrDef.Id;
            });
            // Runs only after ExecuteTransaction has returned, so the caller receives the id of
            // the definition created in that transaction.
            attrDefId = newAttrDefId;
        }

        /// <summary>
        /// Deletes an attribute definition of a relationship type.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="attrDefId">Attribute definition Id.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Deletes an attribute definition of a relationship type.")]
        public void RelTypeRemoveAttrDef([ServiceParameter("Id")] string relTypeId,
                                         [ServiceParameter("AttrDefId")] string attrDefId)
        {
            // Both the relationship type and the attribute definition are resolved by id
            // independently. That the definition belongs to this relationship type is checked
            // afterwards by CheckRelAttrDefOwner.
            IRelType relType = Repository.GetRelTypeById(relTypeId);
            IRelAttrDef attrDef = Repository.GetRelAttrDefById(attrDefId);

            // Write permission is required both for "System.Development" and for the relationship
            // type's package before any change is made.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);
            // The ownership check runs after the authorization checks and before the transaction.
            // A definition id that belongs to another relationship type therefore raises
            // ArgumentException and nothing is destroyed.
            CheckRelAttrDefOwner(relType, attrDef);

            Repository.ExecuteTransaction(delegate
            {
                // Destroy runs inside the transaction, so the removal is applied as one unit.
                attrDef.Destroy();
            });
        }

        /// <summary>
        /// Updates the properties of an attribute definition of a relationship type.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="attrDefId">Attribute definition ID.</param>
        /// <param name="name">Attribute definition name.</param>
        /// <param name="displayName">Attribute definition display name.</param>
        /// <param name="description">Attribute definition description.</param>
        /// <param name="storageType">Attribute storage type.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates the properties of an attribute definition of a relationship type.")]
        public void RelTypeUpdateAttrDef([ServiceParameter("Id")] string relTypeId,
                                         [ServiceParameter("AttrDefId")] string attrDefId,
                                         [ServiceParameter("AttrDefName")] string name,
                                         [ServiceParameter("AttrDefDisplayName")] string displayName,
                                         [ServiceParameter("AttrDefDescription")] string description,
                                         [ServiceParameter("AttrDefStorageType")] AttrStorageType storageType)
        {
            // Both objects are looked up first, because the authorization and ownership checks
            // below need the resolved relationship type and definition.
            IRelType relType = Repository.GetRelTypeById(relTypeId);
            IRelAttrDef attrDef = Repository.GetRelAttrDefById(attrDefId);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);
            // Rejects an attribute definition id that is not among this relationship type's
            // definitions, using the same check as the delete method.
            CheckRelAttrDefOwner(relType, attrDef);

            // All four properties are written in one transaction, so a caller never ends up with
            // only some of them changed by this call.
            Repository.ExecuteTransaction(delegate
            {
                // Every property is overwritten with the value passed in, including the
                // description and display name. A caller that wants to keep a value must send the
                // current one back.
                attrDef.Name = name;
                attrDef.DisplayName = displayName;
                attrDef.Description = description;
                // The storage type goes through the same Ws2Md conversion as in creation, so
                // update and create accept the same set of service enum values.
                attrDef.StorageType = StudioServiceConvert.AttrStorageTypeWs2Md(storageType);
            });
        }

        /// <summary>
        /// Confirms that attrDef is one of relType's own attribute definitions by comparing ids,
        /// and throws ArgumentException naming the parameter "attrDefId" when it is not. It returns
        /// normally on the first match.
        /// </summary>
        private static void CheckRelAttrDefOwner(IRelType relType, IRelAttrDef attrDef)
        {
            // Linear scan over the definitions returned by GetAttrDefs. For example, with
            // definitions having ids a, b and c and attrDef.Id equal to b, the loop returns on the
            // second pass.
            foreach (IRelAttrDef def in relType.GetAttrDefs())
            {
                // Matching is by Id string equality, not by object reference, so a definition
                // instance obtained through a separate lookup still matches.
                if (def.Id == attrDef.Id)
                    return;
            }
            // Reached when no definition matched, including when the relationship type has no
            // attribute definitions at all. The second argument is the parameter name reported in
            // the exception.
            throw new System.ArgumentException("The attribute definition does not belong to the relationship type.", "attrDefId");
        }
        #endregion

        #region other methods  =========================
        /// <summary>
        /// Retrieves the connected relationship types of an object type.
        /// </summary>
        /// <param name="objTypeId">Object type ID.</param>
        /// <param name="relDirection">Direction of relationship.</param>
        /// <param name="inherited">Whether to also include inherited relationship types or not.</param>
        /// <param name="aRelTypeInfo">List of relationship type info objects.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the connected relationship types of an object type.")]
        public void ObjTypeGetRoles([ServiceParameter("Id")] string objTypeId,
                                         [ServiceParameter("RelDirection")] RelDirection relDirection,
                                         [ServiceParameter("Inherited")] bool inherited,
                                         [ServiceParameter("RelTypeList")] out RelTypeInfo[] aRelTypeInfo)
        {
            // The out array is set to null first and replaced with a fully built array only after
            // all lookups succeed.
            aRelTypeInfo = null;
            // The service RelDirection is mapped to the model RelDirection, which is the type
            // objType.GetRelTypes expects.
            RaltaDor.IceNet.Core.Model.RelDirection dir = StudioServiceConvert.RelDirectionWs2Md(relDirection);
            // The object type is resolved by id. Only its relationship types are used to build the
            // returned list.
            IObjType objType = Repository.GetObjTypeById(objTypeId);
            // An ObjTypeInfo for the object type itself is filled in, using the same seven fields
            // copied for every ObjTypeInfo in this file.
            ObjTypeInfo currentObjectTypeInfo = new ObjTypeInfo();
            currentObjectTypeInfo.Id = objType.Id;
            currentObjectTypeInfo.Name = objType.Name;
            currentObjectTypeInfo.DisplayName = objType.DisplayName;
            currentObjectTypeInfo.Description = objType.Description;
            currentObjectTypeInfo.IsAbstract = objType.IsAbstract;
            currentObjectTypeInfo.IsBulk = objType.IsBulk;
            currentObjectTypeInfo.PackageId = objType.Package.Id;

            // The direction and the inherited flag are passed straight to the model, which decides
            // which relationship types are returned. This method only converts the result.
            IRelType[] relTypes = objType.GetRelTypes(dir, inherited);
            // One RelTypeInfo per relationship type, in model order. When no relationship types
            // come back, the caller receives an empty array.
            aRelTypeInfo = new RelTypeInfo[relTypes.Length];
            for (int i = 0; i < relTypes.Length; ++i)
            {
                IRelType relType = relTypes[i];
                aRelTypeInfo[i] = new RelTypeInfo();
                aRelTypeInfo[i].Id = relType.Id;
                aRelTypeInfo[i].Name = relType.Name;
                aRelTypeInfo[i].DisplayName = relType.DisplayName;
                aRelTypeInfo[i].Description = relType.Description;
                aRelTypeInfo[i].PackageId = relType.Package.Id;
                aRelTypeInfo[i].RoleDescrFrom = relType.DescriptionFrom;
                aRelTypeInfo[i].RoleDescrTo = relType.DescriptionTo;
                aRelTypeInfo[i].CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityFrom);
                aRelTypeInfo[i].CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityTo);
                aRelTypeInfo[i].IsOrderedFrom = relType.IsOrderedFrom;
                aRelTypeInfo[i].IsOrderedTo = relType.IsOrderedTo;

                // Unlike ObjTypeGetConnectableObjTypes, both ends are filled here regardless of
                // the requested direction, each from GetRelatedTypes with Direction.From and
                // Direction.To respectively.
                IObjType[] objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
                aRelTypeInfo[i].ObjTypesFrom = new ObjTypeInfo[objTypes.Length];
                for (int j = 0; j < objTypes.Length; ++j)
                {
                    IObjType tmpObjType = objTypes[j];
                    aRelTypeInfo[i].ObjTypesFrom[j] = new ObjTypeInfo();
                    aRelTypeInfo[i].ObjTypesFrom[j].Id = tmpObjType.Id;
                    aRelTypeInfo[i].ObjTypesFrom[j].Name = tmpObjType.Name;
                    aRelTypeInfo[i].ObjTypesFrom[j].DisplayName = tmpObjType.DisplayName;
                    aRelTypeInfo[i].ObjTypesFrom[j].Description = tmpObjType.Description;
                    aRelTypeInfo[i].ObjTypesFrom[j].IsAbstract = tmpObjType.IsAbstract;
                    aRelTypeInfo[i].ObjTypesFrom[j].IsBulk = tmpObjType.IsBulk;
                    aRelTypeInfo[i].ObjTypesFrom[j].PackageId = tmpObjType.Package.Id;
                }
                // The objTypes variable is reused for the To end. The From array built above
                // already holds copies of its elements, so overwriting the variable loses nothing.
                objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
                aRelTypeInfo[i].ObjTypesTo = new ObjTypeInfo[objTypes.Length];
                for (int j = 0; j < objTypes.Length; ++j)
                {
                    IObjType tmpObjType = objTypes[j];
                    aRelTypeInfo[i].ObjTypesTo[j] = new ObjTypeInfo();
                    aRelTypeInfo[i].ObjTypesTo[j].Id = tmpObjType.Id;
                    aRelTypeInfo[i].ObjTypesTo[j].Name = tmpObjType.Name;
                    aRelTypeInfo[i].ObjTypesTo[j].DisplayName = tmpObjType.DisplayName;
                    aRelTypeInfo[i].ObjTypesTo[j].Description = tmpObjType.Description;
                    aRelTypeInfo[i].ObjTypesTo[j].IsAbstract = tmpObjType.IsAbstract;
                    aRelTypeInfo[i].ObjTypesTo[j].IsBulk = tmpObjType.IsBulk;
                    aRelTypeInfo[i].ObjTypesTo[j].PackageId = tmpObjType.Package.Id;
                }
            }
        }

        /// <summary>
        /// Retrieves the connectable objects together with relationship type information. It expands the
        /// subtype hierarchy and filters out any abstract object types. The <see cref="RelTypeInfo"/> result structures
        /// contain only object type information on the relevant direction. This method is used mainly to support advanced
        /// GUI actions and therefore not part of the ice.NET API.
        /// </summary>
        /// <param name="objTypeId">Bject type ID.</param>
        /// <param name="relDirection">Direction of relationship.</param>
        /// <param name="aRelTypeInfo">List of relationship types.</param>
        [ServiceMethod, ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the connectable objects together with relationship type information. It expands the subtype hierarchy and filters out any abstract object types. " +
                     "The [RelTypeInfo] result structures contain only object type information on the relevant direction. " +
                     "This method is used mainly to support advanced GUI actions and therefore not part of the ice.NET API.")]
        public void ObjTypeGetConnectableObjTypes([ServiceParameter("Id")] string objTypeId,
                                                  [ServiceParameter("RelDirection")] RelDirection relDirection,
                                                  [ServiceParameter("RelTypeList")] out RelTypeInfo[] aRelTypeInfo)
        {
            // Same start as ObjTypeGetRoles, but the inherited flag is fixed to true further down,
            // so relationship types obtained through inheritance are always included.
            aRelTypeInfo = null;
            RaltaDor.IceNet.Core.Model.RelDirection dir = StudioServiceConvert.RelDirectionWs2Md(relDirection);
            IObjType objType = Repository.GetObjTypeById(objTypeId);
            ObjTypeInfo currentObjectTypeInfo = new ObjTypeInfo();
            currentObjectTypeInfo.Id = objType.Id;
            currentObjectTypeInfo.Name = objType.Name;
            currentObjectTypeInfo.DisplayName = objType.DisplayName;
            currentObjectTypeInfo.Description = objType.Description;
            currentObjectTypeInfo.IsAbstract = objType.IsAbstract;
            currentObjectTypeInfo.IsBulk = objType.IsBulk;
            currentObjectTypeInfo.PackageId = objType.Package.Id;

            // The second argument is hard-wired to true here, whereas ObjTypeGetRoles lets the
            // caller choose it.
            IRelType[] relTypes = objType.GetRelTypes(dir, true);
            aRelTypeInfo = new RelTypeInfo[relTypes.Length];
            for (int i = 0; i < relTypes.Length; ++i)
            {
                IRelType relType = relTypes[i];
                aRelTypeInfo[i] = new RelTypeInfo();
                aRelTypeInfo[i].Id = relType.Id;
                aRelTypeInfo[i].Name = relType.Name;
                aRelTypeInfo[i].DisplayName = relType.DisplayName;
                aRelTypeInfo[i].Description = relType.Description;
                aRelTypeInfo[i].PackageId = relType.Package.Id;
                aRelTypeInfo[i].RoleDescrFrom = relType.DescriptionFrom;
                aRelTypeInfo[i].RoleDescrTo = relType.DescriptionTo;
                aRelTypeInfo[i].CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityFrom);
                aRelTypeInfo[i].CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityTo);
                aRelTypeInfo[i].IsOrderedFrom = relType.IsOrderedFrom;
                aRelTypeInfo[i].IsOrderedTo = relType.IsOrderedTo;
                // Only the Forward value selects this branch, which fills ObjTypesTo. Any other
                // converted direction falls to the else branch, which fills ObjTypesFrom.
                if (dir == RaltaDor.IceNet.Core.Model.RelDirection.Forward)
                {
                    // Wir brauchen nur die Ziele (die sind im "to")!
                    System.Collections.Generic.List<ObjTypeInfo> connectable = new System.Collections.Generic.List<ObjTypeInfo>();
                    // These are the object types registered on the To end of the relationship
                    // type. Each is then passed through ModelUtils.GetAllObjTypesOf before being
                    // added.
                    IObjType[] objTypesTo = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
                    foreach (IObjType tmpOt in objTypesTo)
                    {
                        // The results for each related type are appended in order with no removal
                        // of duplicates. If two To-end types yield the same object type, it
                        // appears twice in the list. For example, related types A and B whose
                        // results are {A, C} and {B, C} give A, C, B, C.
                        foreach (IObjType tmpObjType in ModelUtils.GetAllObjTypesOf(tmpOt, false))
                        {
                            ObjTypeInfo oti = new ObjTypeInfo();
                            oti.Id = tmpObjType.Id;
                            oti.Name = tmpObjType.Name;
                            oti.DisplayName = tmpObjType.DisplayName;
                            oti.Description = tmpObjType.Description;
                            oti.IsAbstract = tmpObjType.IsAbstract;
                            oti.IsBulk = tmpObjType.IsBulk;
                            oti.PackageId = tmpObjType.Package.Id;
                            connectable.Add(oti);
                        }
                    }
                    // The unused end is set to an empty array rather than null, so callers can
                    // iterate both ends without a null check.
                    aRelTypeInfo[i].ObjTypesFrom = new ObjTypeInfo[0];
                    // The collected list becomes the To end of this RelTypeInfo, holding every
                    // object type gathered for the Forward case.
                    aRelTypeInfo[i].ObjTypesTo = connectable.ToArray();
                }
                else
                {
                    // Wir brauchen nur die Quellen (die sind im "from")!
                    System.Collections.Generic.List<ObjTypeInfo> connectable = new System.Collections.Generic.List<ObjTypeInfo>();
                    // Despite the variable name, this reads the From end, because in this branch
                    // the sources are what the caller asked for.
                    IObjType[] objTypesTo = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
                    foreach (IObjType tmpOt in objTypesTo)
                    {
                        foreach (IObjType tmpObjType in ModelUtils.GetAllObjTypesOf(tmpOt, false))
                        {
                            ObjTypeInfo oti = new ObjTypeInfo();
                            oti.Id = tmpObjType.Id;
                            oti.Name = tmpObjType.Name;
                            oti.DisplayName = tmpObjType.DisplayName;
                            oti.Description = tmpObjType.Description;
                            oti.IsAbstract = tmpObjType.IsAbstract;
                            oti.IsBulk = tmpObjType.IsBulk;
                            oti.PackageId = tmpObjType.Package.Id;
                            connectable.Add(oti);
                        }
                    }
                    // Mirror of the Forward branch: the gathered list fills ObjTypesFrom.
                    aRelTypeInfo[i].ObjTypesFrom = connectable.ToArray();
                    // The To end is set to an empty array, as in the other branch.
                    aRelTypeInfo[i].ObjTypesTo = new ObjTypeInfo[0];
                }
            }
        }

        #endregion

        #region reltype methods ========================

        /// <summary>
        /// Creates a relationship type and returns its ID.
        /// </summary>
        /// <param name="relTypeName">Relationship type name.</param>
        /// <param name="relTypeDisplayName">Relationship type display name.</param>
        /// <param name="relTypeDescr">Relationship type description.</param>
        /// <param name="relTypeDescrFrom">Relationship type role description towards source.</param>
        /// <param name="relTypeDescrTo">Relationship type role description towards target.</param>
        /// <param name="relTypeCardFrom">Relationship type cardinality towards source.</param>
        /// <param name="relTypeCardTo">Relationship type cardinality towards target.</param>
        /// <param name="relTypeOrderedFrom">Whether relationship source end is ordered.</param>
        /// <param name="relTypeOrderedTo">Whether relationship target end is ordered.</param>
        /// <param name="packageName">Package Name.</param>
        /// <param name="relTypeId">Relationship type ID.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Creates a relationship type and returns its ID.")]
        public void RelTypeCreate([ServiceParameter("Name")] string relTypeName,
                                  [ServiceParameter("DisplayName")] string relTypeDisplayName,
                                  [ServiceParameter("Description")] string relTypeDescr,
                                  [ServiceParameter("DescriptionFrom")] string relTypeDescrFrom,
                                  [ServiceParameter("DescriptionTo")] string relTypeDescrTo,
                                  [ServiceParameter("CardinalityFrom")] Cardinality relTypeCardFrom,
                                  [ServiceParameter("CardinalityTo")] Cardinality relTypeCardTo,
                                  [ServiceParameter("OrderedFrom")] bool relTypeOrderedFrom,
                                  [ServiceParameter("OrderedTo")] bool relTypeOrderedTo,
                                  [ServiceParameter("PackageName")] string packageName,
                                  [ServiceParameter("Id")] out string relTypeId)
        {
            // The out id stays empty until the creating transaction has returned.
            relTypeId = "";
            // The package is looked up by name here, whereas RelTypeMoveTo looks its target
            // package up by id.
            IPackage package = Repository.GetPackageByName(packageName);

            // The new relationship type has no package yet, so authorization is checked against
            // the package it will be created in.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(package, AuthorizationLevel.Write);

            // Captured local that carries the new id out of the delegate, because the out
            // parameter relTypeId cannot be used inside an anonymous method.
            string newRelTypeId = "";
            // The relationship type is created with all its properties in a single repository call
            // inside the transaction, converting both cardinalities with CardinalityWs2Md.
            Repository.ExecuteTransaction(delegate
            {
                IRelType relType = Repository.CreateRelType(relTypeName, relTypeDisplayName, relTypeDescr,
                                                relTypeDescrFrom, relTypeDescrTo,
                                                StudioServiceConvert.CardinalityWs2Md(relTypeCardFrom),
                                                StudioServiceConvert.CardinalityWs2Md(relTypeCardTo),
                                                relTypeOrderedFrom,
                                                relTypeOrderedTo,
                                                package);
                newRelTypeId = relType.Id;
            });
            // Copies the id out after the transaction returns. If ExecuteTransaction throws, this
            // line is not reached.
            relTypeId = newRelTypeId;
        }


        /// <summary>
        /// Deletes a specific relationship type.
        /// </summary>
        /// <param name="relTypeId">ID of relationship type.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Deletes a specific relationship type.")]
        public void RelTypeDestroy([ServiceParameter("Id")] string relTypeId)
        {
            // The relationship type is resolved first, because its package is needed for the
            // authorization check.
            IRelType relType = Repository.GetRelTypeById(relTypeId);

            // Both checks run before the transaction, so the Destroy call inside it only starts
            // once they have returned.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // Deletion runs in its own transaction, so it is rolled back as a whole if
            // Destroy fails.
            Repository.ExecuteTransaction(delegate { relType.Destroy(); });
        }

        /// <summary>
        /// Moves a relationship type to another package.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="packageId">Package ID.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Moves a relationship type to another package.")]
        public void RelTypeMoveTo([ServiceParameter("Id")] string relTypeId,
                                  [ServiceParameter("PackageId")] string packageId)
        {
            // The relationship type and the target package are both resolved before any check or
            // change.
            IRelType relType = Repository.GetRelTypeById(relTypeId);
            // The target package is looked up by id, unlike RelTypeCreate, which looks its package
            // up by name.
            IPackage target = Repository.GetPackageById(packageId);

            // Three checks are made: "System.Development", the target package and the current
            // package. The move therefore needs write permission on both the package the type
            // leaves and the one it enters.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            // The target package is checked before the source package. Both must pass before the
            // transaction starts.
            CheckAuthorization(target, AuthorizationLevel.Write);
            // relType.Package is read before the move, so this check applies to the package the
            // type currently belongs to.
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // MoveToPackage is the whole move, done inside the transaction so it is applied as
            // one change.
            Repository.ExecuteTransaction(delegate { relType.MoveToPackage(target); });
        }

        /// <summary>
        /// Updates the properties of the relationship type.
        /// </summary>
        /// <param name="sInfo">Relationship type info.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Updates the properties of the relationship type.")]
        public void RelTypeUpdate([ServiceParameter("RelTypeInfo")] RelTypeInfo sInfo)
        {
            // Only sInfo.Id is used to find the relationship type. The PackageId, ObjTypesFrom and
            // ObjTypesTo fields of sInfo are not applied by this method.
            IRelType relType = Repository.GetRelTypeById(sInfo.Id);

            // Authorization is checked against the package the type currently belongs to, before
            // any property is changed.
            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // Every listed property is overwritten from sInfo, so fields the caller left null or
            // default are written as such in the same transaction.
            Repository.ExecuteTransaction(delegate
                                      {
                                          relType.Name = sInfo.Name;
                                          relType.DisplayName = sInfo.DisplayName;
                                          relType.Description = sInfo.Description;
                                          relType.DescriptionFrom = sInfo.RoleDescrFrom;
                                          relType.DescriptionTo = sInfo.RoleDescrTo;
                                          // Cardinalities are converted back with
                                          // CardinalityWs2Md, the inverse of the CardinalityMd2Ws
                                          // mapping the read methods use to fill RelTypeInfo.
                                          relType.CardinalityFrom = StudioServiceConvert.CardinalityWs2Md(sInfo.CardinalityFrom);
                                          relType.CardinalityTo = StudioServiceConvert.CardinalityWs2Md(sInfo.CardinalityTo);
                                          relType.IsOrderedFrom = sInfo.IsOrderedFrom;
                                          relType.IsOrderedTo = sInfo.IsOrderedTo;
                                      });
        }

        /// <summary>
        /// Connects the relationship type with an object type.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="objTypeId">Object type ID.</param>
        /// <param name="direction">Direction of relationship.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Connects the relationship type with an object type.")]
        public void RelTypeAddObjType([ServiceParameter("Id")] string relTypeId,
                                      [ServiceParameter("ObjTypeId")] string objTypeId,
                                      [ServiceParameter("Direction")] Direction direction)
        {
            // Both the relationship type and the object type are resolved before any check.
            IRelType relType = Repository.GetRelTypeById(relTypeId);
            IObjType objType = Repository.GetObjTypeById(objTypeId);
            // The service Direction is converted to the model Direction so it can be compared with
            // the model enum values below.
            RaltaDor.IceNet.Core.Model.Direction dir = StudioServiceConvert.DirectionWs2Md(direction);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // The link is added inside a transaction. Only the relationship type's package is
            // checked here, not the object type's package.
            Repository.ExecuteTransaction(delegate
                                      {
                                          // Direction.From adds the object type to the From end.
                                          // Every other converted value, not only To, adds it to
                                          // the To end.
                                          if (dir == RaltaDor.IceNet.Core.Model.Direction.From)
                                              relType.AddObjType(objType, RaltaDor.IceNet.Core.Model.Direction.From);
                                          else
                                              relType.AddObjType(objType, RaltaDor.IceNet.Core.Model.Direction.To);
                                      });
        }

        /// <summary>
        /// Removes an object type from the list of connectable types.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="objTypeId">Object type ID.</param>
        /// <param name="direction">Direction of relationship.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Removes an object type from the list of connectable types.")]
        public void RelTypeRemoveObjType([ServiceParameter("Id")] string relTypeId,
                                         [ServiceParameter("ObjTypeId")] string objTypeId,
                                         [ServiceParameter("Direction")] Direction direction)
        {
            // The relationship type is resolved by id first, and its package is used for the
            // authorization check below.
            IRelType relType = Repository.GetRelTypeById(relTypeId);

            IObjType objType = Repository.GetObjTypeById(objTypeId);
            // The direction is converted as in RelTypeAddObjType, and the same From-or-else
            // branching decides which end loses the object type.
            RaltaDor.IceNet.Core.Model.Direction dir = StudioServiceConvert.DirectionWs2Md(direction);

            CheckAuthorization("System.Development", AuthorizationLevel.Write);
            CheckAuthorization(relType.Package, AuthorizationLevel.Write);

            // The removal runs in its own transaction after both authorization checks have
            // returned.
            Repository.ExecuteTransaction(delegate
                                      {
                                          if (dir == RaltaDor.IceNet.Core.Model.Direction.From)
                                              relType.RemoveObjType(objType, RaltaDor.IceNet.Core.Model.Direction.From);
                                          else
                                              relType.RemoveObjType(objType, RaltaDor.IceNet.Core.Model.Direction.To);

                                      });
        }

        /// <summary>
        /// Retrieves the data of a relationship type identified by ID.
        /// </summary>
        /// <param name="relTypeId">Relationship type ID.</param>
        /// <param name="sRelTypeInfo">Relationship type info.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the data of a relationship type identified by ID.")]
        public void RelTypeGetInfo([ServiceParameter("Id")] string relTypeId,
                                    [ServiceParameter("RelTypeInfo")] out RelTypeInfo sRelTypeInfo)
        {
            // The result object is created before the lookup, so the out parameter is assigned on
            // every normal return path.
            sRelTypeInfo = new RelTypeInfo();
            // This and RelTypeGetInfoByName differ only in this lookup: by id here, by name there.
            // Everything after it is the same copy logic.
            IRelType relType = Repository.GetRelTypeById(relTypeId);

            sRelTypeInfo.Id = relType.Id;
            sRelTypeInfo.Name = relType.Name;
            sRelTypeInfo.DisplayName = relType.DisplayName;
            sRelTypeInfo.Description = relType.Description;
            sRelTypeInfo.PackageId = relType.Package.Id;
            sRelTypeInfo.RoleDescrFrom = relType.DescriptionFrom;
            sRelTypeInfo.RoleDescrTo = relType.DescriptionTo;
            sRelTypeInfo.CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityFrom);
            sRelTypeInfo.CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityTo);
            sRelTypeInfo.IsOrderedFrom = relType.IsOrderedFrom;
            sRelTypeInfo.IsOrderedTo = relType.IsOrderedTo;
            // The two arrays are set to null here and then replaced just below with arrays sized
            // from GetRelatedTypes, so on normal return they are never null but may be empty.
            sRelTypeInfo.ObjTypesFrom = null;
            sRelTypeInfo.ObjTypesTo = null;

            // The From end is filled first, then the To end. Each ObjTypeInfo copies id, name,
            // display name, description, the IsAbstract and IsBulk flags, and the owning package's
            // id.
            IObjType[] objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
            sRelTypeInfo.ObjTypesFrom = new ObjTypeInfo[objTypes.Length];
            for (int i = 0; i < objTypes.Length; ++i)
            {
                IObjType tmpObjType = objTypes[i];
                sRelTypeInfo.ObjTypesFrom[i] = new ObjTypeInfo();
                sRelTypeInfo.ObjTypesFrom[i].Id = tmpObjType.Id;
                sRelTypeInfo.ObjTypesFrom[i].Name = tmpObjType.Name;
                sRelTypeInfo.ObjTypesFrom[i].DisplayName = tmpObjType.DisplayName;
                sRelTypeInfo.ObjTypesFrom[i].Description = tmpObjType.Description;
                sRelTypeInfo.ObjTypesFrom[i].IsAbstract = tmpObjType.IsAbstract;
                sRelTypeInfo.ObjTypesFrom[i].IsBulk = tmpObjType.IsBulk;
                sRelTypeInfo.ObjTypesFrom[i].PackageId = tmpObjType.Package.Id;
            }

            // The variable is reused for the To end, in the same way as in ObjTypeGetRoles.
            objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
            sRelTypeInfo.ObjTypesTo = new ObjTypeInfo[objTypes.Length];
            for (int i = 0; i < objTypes.Length; ++i)
            {
                IObjType tmpObjType = objTypes[i];
                sRelTypeInfo.ObjTypesTo[i] = new ObjTypeInfo();
                sRelTypeInfo.ObjTypesTo[i].Id = tmpObjType.Id;
                sRelTypeInfo.ObjTypesTo[i].Name = tmpObjType.Name;
                sRelTypeInfo.ObjTypesTo[i].DisplayName = tmpObjType.DisplayName;
                sRelTypeInfo.ObjTypesTo[i].Description = tmpObjType.Description;
                sRelTypeInfo.ObjTypesTo[i].IsAbstract = tmpObjType.IsAbstract;
                sRelTypeInfo.ObjTypesTo[i].IsBulk = tmpObjType.IsBulk;
                sRelTypeInfo.ObjTypesTo[i].PackageId = tmpObjType.Package.Id;
            }
        }

        /// <summary>
        /// Retrieves the data of a relationship type identified by name.
        /// </summary>
        /// <param name="relTypeName">Relationship type name.</param>
        /// <param name="sRelTypeInfo">Relationship type info.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves the data of a relationship type identified by name.")]
        public void RelTypeGetInfoByName([ServiceParameter("Name")] string relTypeName,
                                         [ServiceParameter("RelTypeInfo")] out RelTypeInfo sRelTypeInfo)
        {
            // The result is created up front, as in RelTypeGetInfo.
            sRelTypeInfo = new RelTypeInfo();
            // Resolves the relationship type by name instead of by id. The rest of the method
            // produces the same RelTypeInfo shape as RelTypeGetInfo.
            IRelType relType = Repository.GetRelTypeByName(relTypeName);

            sRelTypeInfo.Id = relType.Id;
            sRelTypeInfo.Name = relType.Name;
            sRelTypeInfo.DisplayName = relType.DisplayName;
            sRelTypeInfo.Description = relType.Description;
            sRelTypeInfo.PackageId = relType.Package.Id;
            sRelTypeInfo.RoleDescrFrom = relType.DescriptionFrom;
            sRelTypeInfo.RoleDescrTo = relType.DescriptionTo;
            sRelTypeInfo.CardinalityFrom = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityFrom);
            sRelTypeInfo.CardinalityTo = StudioServiceConvert.CardinalityMd2Ws(relType.CardinalityTo);
            sRelTypeInfo.IsOrderedFrom = relType.IsOrderedFrom;
            sRelTypeInfo.IsOrderedTo = relType.IsOrderedTo;
            // As in RelTypeGetInfo, both ends are filled with fresh arrays below, so these null
            // values are replaced on normal return.
            sRelTypeInfo.ObjTypesFrom = null;
            sRelTypeInfo.ObjTypesTo = null;

            IObjType[] objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.From);
            sRelTypeInfo.ObjTypesFrom = new ObjTypeInfo[objTypes.Length];
            for (int i = 0; i < objTypes.Length; ++i)
            {
                IObjType tmpObjType = objTypes[i];
                sRelTypeInfo.ObjTypesFrom[i] = new ObjTypeInfo();
                sRelTypeInfo.ObjTypesFrom[i].Id = tmpObjType.Id;
                sRelTypeInfo.ObjTypesFrom[i].Name = tmpObjType.Name;
                sRelTypeInfo.ObjTypesFrom[i].DisplayName = tmpObjType.DisplayName;
                sRelTypeInfo.ObjTypesFrom[i].Description = tmpObjType.Description;
                sRelTypeInfo.ObjTypesFrom[i].IsAbstract = tmpObjType.IsAbstract;
                sRelTypeInfo.ObjTypesFrom[i].IsBulk = tmpObjType.IsBulk;
                sRelTypeInfo.ObjTypesFrom[i].PackageId = tmpObjType.Package.Id;
            }

            objTypes = relType.GetRelatedTypes(RaltaDor.IceNet.Core.Model.Direction.To);
            sRelTypeInfo.ObjTypesTo = new ObjTypeInfo[objTypes.Length];
            for (int i = 0; i < objTypes.Length; ++i)
            {
                IObjType tmpObjType = objTypes[i];
                sRelTypeInfo.ObjTypesTo[i] = new ObjTypeInfo();
                sRelTypeInfo.ObjTypesTo[i].Id = tmpObjType.Id;
                sRelTypeInfo.ObjTypesTo[i].Name = tmpObjType.Name;
                sRelTypeInfo.ObjTypesTo[i].DisplayName = tmpObjType.DisplayName;
                sRelTypeInfo.ObjTypesTo[i].Description = tmpObjType.Description;
                sRelTypeInfo.ObjTypesTo[i].IsAbstract = tmpObjType.IsAbstract;
                sRelTypeInfo.ObjTypesTo[i].IsBulk = tmpObjType.IsBulk;
                sRelTypeInfo.ObjTypesTo[i].PackageId = tmpObjType.Package.Id;
            }
        }

        /// <summary>
        /// Retrieves all relationship types.
        /// </summary>
        /// <param name="aRelTypeInfo">Relationship type info.</param>
        [ServiceMethod, ServiceCategory("IceNet.API"), ServiceCategory("IceNet.Studio")]
        [Description("Retrieves all relationship types.")]
        public void RelTypeGetList([ServiceParameter("RelTypeList")] out RelTypeInfo[] aRelTypeInfo)
        {
            // The out parameter is assigned null before the repository call and then filled by
            // CreateRelTypeArray.
            aRelTypeInfo = null;
            // Every relationship type the repository returns is used, with no filtering by package
            // or direction in this method.
            IRelType[] relTypes = Repository.GetRelTypes();
            // The conversion to RelTypeInfo is handed to CreateRelTypeArray, which receives the
            // out parameter directly and produces the result array from relTypes.
            CreateRelTypeArray(relTypes, out aRelTypeInfo);
        }
        #endregion
    }
}
