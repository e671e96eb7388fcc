/*
 * Maps metamodel operations on object types, their attribute definitions and relationship types
 * onto SQL Server stored procedures, as one part of the partial SqlDatabase class. The methods
 * share one sequence: CheckConnection, argument checks through qwqhki where there are arguments,
 * CheckWritable for changing calls, string IDs converted to int by rlrgli, then a command on a
 * connection from GetConnection, parameters, OpenConnection, execution, and CloseConnection in a
 * finally block. Results come back through out parameters, filled either from reader rows read by
 * column position or from procedure output parameters. IceNetRuntimeException and
 * DatabaseImplException are rethrown unchanged; any other exception is handed to rlrgli.gujekj, in
 * most changing methods after rlrgli.gujeki calls that pair message keys with exception factories.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core.Runtime;
#pragma warning disable 1591 // XML-Comment

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    /// <summary>
    /// Datenbank-Implementierung (Metamodell).
    /// </summary>
    public partial class SqlDatabase
    {
        #region --- Objekt-Typ ---

        /// <summary>Ermittelt die Beziehungs-Typen für einen Objekt-Typ.</summary>
        /// <param name="id">ID des Objekt-Typs.</param>
        /// <param name="direction">Richtung der Beziehung.</param>
        /// <param name="aRoleTypes">Liste der Beziehungs-Typen.</param>
        public void ObjTypeGetRoles(string id, RaltaDor.IceNet.Core.Model.RelDirection direction, out RoleTypeRecord[] aRoleTypes)
        {
            CheckConnection();

            // Required IDs in this file are checked with the flag true; ObjTypeGetAttrDefs is the
            // one caller that passes false, for its optional ID.
            qwqhki.cwiber("id", id, true);
            // The conversion runs before the try block, so a failure here propagates directly
            // instead of through the catch handlers below, and no connection has been taken yet.
            int iId = rlrgli.gujekb(id, qwqhki.cwibfl);

            // Rows are collected here and turned into the out array only after the finally block.
            List<RoleTypeRecord> lstRoleTypes = new List<RoleTypeRecord>();
            // The connection is taken outside the try but released in finally, so CloseConnection
            // runs whether building the command, opening, executing or reading fails.
            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_roles_getlist");
                AddParam(oCmd, "@id", wqydmd, iId);
                // The caller's RelDirection is mapped to the procedure's Direction: Forward
                // becomes From, and any other value becomes To.
                RaltaDor.IceNet.Core.Model.Direction eDirection =
                    direction == RaltaDor.IceNet.Core.Model.RelDirection.Forward
                        ? RaltaDor.IceNet.Core.Model.Direction.From : RaltaDor.IceNet.Core.Model.Direction.To;
                // rlrgli.gujejr turns the mapped Direction into the value bound to the @direction
                // parameter.
                AddParam(oCmd, "@direction", wqydml, rlrgli.gujejr(eDirection));

                // The connection is opened only after the command and all its parameters are
                // built, so it stays open just for execution and reading.
                OpenConnection(oConnection);

                // Columns are read by ordinal 0 to 11, so the procedure's result columns must keep
                // this order; GetString, GetInt32 and GetBoolean throw on SQL NULL, so none of
                // these columns may be NULL.
                using (SqlDataReader oReader = oCmd.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        RoleTypeRecord sRoleType = new RoleTypeRecord();
                        // Integer IDs are returned as invariant-culture strings, so 42 becomes
                        // "42" regardless of the thread's culture.
                        sRoleType.RelTypeId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sRoleType.RelTypeName = oReader.GetString(1);
                        sRoleType.RelTypeDisplayName = oReader.GetString(2);
                        sRoleType.RelTypeDescription = oReader.GetString(3);
                        sRoleType.RelTypeDescriptionFrom = oReader.GetString(4);
                        sRoleType.RelTypeDescriptionTo = oReader.GetString(5);
                        // TrimEnd removes trailing blanks, such as padding from a fixed-length
                        // column, before rlrgli.gujeju maps the text to a cardinality.
                        sRoleType.RelTypeCardinalityFrom = rlrgli.gujeju(oReader.GetString(6).TrimEnd());
                        sRoleType.RelTypeCardinalityTo = rlrgli.gujeju(oReader.GetString(7).TrimEnd());
                        sRoleType.RelTypeIsOrderedFrom = oReader.GetBoolean(8);
                        sRoleType.RelTypeIsOrderedTo = oReader.GetBoolean(9);
                        sRoleType.RelTypePackageId = oReader.GetInt32(10).ToString(CultureInfo.InvariantCulture);
                        sRoleType.RelTypeIsExtended = oReader.GetBoolean(11);
                        // Each record carries the caller's RelDirection, not the Direction value
                        // that was sent to the procedure.
                        sRoleType.Direction = direction;

                        lstRoleTypes.Add(sRoleType);
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx) { rlrgli.gujekj(oEx); }
            finally { CloseConnection(oConnection); }
            // Because the array is built from the list, a query with no rows yields a zero-length
            // array rather than null.
            aRoleTypes = lstRoleTypes.ToArray();
        }

        /// <summary>Legt ein neues Attribut für einen Objekt-Typ an.</summary>
        /// <param name="objTypeId">ID des Objekt-Typs.</param>
        /// <param name="attrTypeId">ID des Attribut-Typen.</param>
        /// <param name="name">Name des Attributs.</param>
        /// <param name="displayName">Anzeige-Name.</param>
        /// <param name="description">Kurzbeschreibung.</param>
        /// <param name="storageType">Speichermodus.</param>
        /// <param name="isIndexed">Indexierter Wert.</param>
        /// <param name="position">Position, an der das neue Attribut einsortiert wird.</param>
        /// <param name="id">ID des neuen Attributs.</param>
        public void ObjTypeCreateAttrDef(string objTypeId, string attrTypeId, string name, string displayName, string description,
            RaltaDor.IceNet.Core.Model.AttrStorageType storageType, bool isIndexed, int position, out string id)
        {
            // Creates an attribute definition on an object type and returns the new definition's
            // ID, which the procedure supplies through the @id output parameter.
            CheckConnection();

            // Object type ID, attribute type ID, name and display name are checked as required;
            // the description goes through cwibeq instead.
            qwqhki.cwiber("objTypeId", objTypeId, true);
            qwqhki.cwiber("attrTypeId", attrTypeId, true);
            qwqhki.cwiber("name", name, true);
            qwqhki.cwiber("displayName", displayName, true);
            qwqhki.cwibeq("description", description);
            // The writable check follows the argument checks and comes before any ID conversion or
            // connection use.
            CheckWritable();

            // Each ID kind is converted with its own qwqhki member: cwibfl for object types and
            // cwibfg for attribute types, the same pairing used throughout this file.
            int iObjTypeId = rlrgli.gujekb(objTypeId, qwqhki.cwibfl);
            int iAttrTypeId = rlrgli.gujekb(attrTypeId, qwqhki.cwibfg);

            // The out parameter is assigned before the try, so it is definitely assigned if the
            // catch path returns normally, as C# requires.
            id = "";
            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_create");
                AddParam(oCmd, "@objtypeid", wqydmd, iObjTypeId);
                AddParam(oCmd, "@attrtypeid", wqydmd, iAttrTypeId);
                AddParam(oCmd, "@name", wqydme, name);
                AddParam(oCmd, "@dispname", wqydmf, displayName);
                AddParam(oCmd, "@descr", wqydmh, description);
                // rlrgli.gujejp turns the storage type enum into the value bound to @storagetype.
                AddParam(oCmd, "@storagetype", wqydmq, rlrgli.gujejp(storageType));
                AddParam(oCmd, "@indexed", wqydnm, isIndexed);
                // The position is passed to the procedure as given; no range check is made here.
                AddParam(oCmd, "@pos", wqydne, position);
                // AddOutParam returns the parameter whose Value holds the new ID once the
                // procedure has run.
                SqlParameter oParam_Id = AddOutParam(oCmd, "@id", wqydmd);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();

                // Read only after ExecuteNonQuery; the unboxing cast requires the procedure to set
                // @id to an int, e.g. 17 becomes "17".
                id = ((int)oParam_Id.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // Each gujeki call pairs a message key with a lambda; the lambda is deferred, so
                // ExceptionLoader.ThrwIns runs only if gujeki invokes it. The keys are tied to the
                // object type ID, the attribute type ID and the new name, and gujekj is called
                // last.
                rlrgli.gujeki(oEx, "PDTX_SCM_OBJTP_NEX", () => ExceptionLoader.ThrwIns(oEx, objTypeId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRTP_NEX", () => ExceptionLoader.ThrwIns(oEx, attrTypeId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_AEX", () => ExceptionLoader.ThrwIns(oEx, name));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Löscht ein Attribut.</summary>
        /// <param name="objTypeId">ID des Objekt-Typs.</param>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        public void ObjTypeDeleteAttrDef(string objTypeId, string attrDefId)
        {
            // Deletes an attribute definition, identified by both its object type and its own ID.
            CheckConnection();

            qwqhki.cwiber("objTypeId", objTypeId, true);
            qwqhki.cwiber("attrDefId", attrDefId, true);
            CheckWritable();

            int iObjTypeId = rlrgli.gujekb(objTypeId, qwqhki.cwibfl);
            // Attribute definition IDs are converted with cwibfp.
            int iAttrDefId = rlrgli.gujekb(attrDefId, qwqhki.cwibfp);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_delete");
                AddParam(oCmd, "@objtypeid", wqydmd, iObjTypeId);
                AddParam(oCmd, "@attrdefid", wqydmd, iAttrDefId);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // Both keys are mapped to ExceptionLoader.ThrwDel, naming the object type ID or
                // the attribute definition ID respectively.
                rlrgli.gujeki(oEx, "PDTX_SCM_OBJTP_NEX", () => ExceptionLoader.ThrwDel(oEx, objTypeId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_NEX", () => ExceptionLoader.ThrwDel(oEx, attrDefId));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Aktualisiert die Stammdaten eines Attributs.</summary>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        /// <param name="name">Name.</param>
        /// <param name="displayName">Anzeige-Name.</param>
        /// <param name="description">Kurzbeschreibung.</param>
        /// <param name="storageType">Speichermodus.</param>
        /// <param name="isIndexed">Indexierter Wert.</param>
        public void ObjTypeUpdateAttrDef(string attrDefId, string name, string displayName, string description,
            RaltaDor.IceNet.Core.Model.AttrStorageType storageType, bool isIndexed)
        {
            // Updates name, display name, description, storage type and index flag of an existing
            // attribute definition; its object type, attribute type and position are changed by
            // other methods.
            CheckConnection();

            qwqhki.cwiber("attrDefId", attrDefId, true);
            qwqhki.cwiber("name", name, true);
            qwqhki.cwiber("displayName", displayName, true);
            qwqhki.cwibeq("description", description);
            CheckWritable();

            // Only the definition ID is converted, since the procedure receives no object type ID.
            int iAttrDefId = rlrgli.gujekb(attrDefId, qwqhki.cwibfp);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_update");
                AddParam(oCmd, "@attrdefid", wqydmd, iAttrDefId);
                AddParam(oCmd, "@name", wqydme, name);
                AddParam(oCmd, "@dispname", wqydmf, displayName);
                AddParam(oCmd, "@descr", wqydmh, description);
                AddParam(oCmd, "@storagetype", wqydmq, rlrgli.gujejp(storageType));
                AddParam(oCmd, "@indexed", wqydnm, isIndexed);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // A missing definition is reported with its ID, a name conflict with the new name.
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_NEX", () => ExceptionLoader.ThrwIns(oEx, attrDefId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_AEX", () => ExceptionLoader.ThrwIns(oEx, name));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Ändert den Attribut-Typen eines Attributs.</summary>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        /// <param name="attrTypeId">ID des neuen Attribut-Typen.</param>
        public void ObjTypeChangeAttrDefAttrType(string attrDefId, string attrTypeId)
        {
            // Replaces the attribute type of an existing attribute definition.
            CheckConnection();

            qwqhki.cwiber("attrDefId", attrDefId, true);
            qwqhki.cwiber("attrTypeId", attrTypeId, true);
            CheckWritable();

            int iAttrDefId = rlrgli.gujekb(attrDefId, qwqhki.cwibfp);
            // The definition ID uses cwibfp and the new attribute type ID uses cwibfg, as in the
            // create method.
            int iAttrTypeId = rlrgli.gujekb(attrTypeId, qwqhki.cwibfg);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_change_attrtype");
                AddParam(oCmd, "@attrdefid", wqydmd, iAttrDefId);
                AddParam(oCmd, "@attrtypeid", wqydmd, iAttrTypeId);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // The keys report either the definition ID or the new attribute type ID.
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_NEX", () => ExceptionLoader.ThrwIns(oEx, attrDefId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRTP_NEX", () => ExceptionLoader.ThrwIns(oEx, attrTypeId));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Verschiebt ein Attribut.</summary>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        /// <param name="objTypeId">ID des neuen Objekt-Typs.</param>
        /// <param name="position">Position, an der das Attribut im neuen Objekt-Typ einsortiert wird.</param>
        public void ObjTypeMoveAttrDef(string attrDefId, string objTypeId, int position)
        {
            // Moves an attribute definition to another object type, inserting it at the given
            // position there.
            CheckConnection();

            qwqhki.cwiber("attrDefId", attrDefId, true);
            qwqhki.cwiber("objTypeId", objTypeId, true);
            CheckWritable();

            int iAttrDefId = rlrgli.gujekb(attrDefId, qwqhki.cwibfp);
            int iObjTypeId = rlrgli.gujekb(objTypeId, qwqhki.cwibfl);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_move");
                AddParam(oCmd, "@attrdefid", wqydmd, iAttrDefId);
                AddParam(oCmd, "@objtypeid", wqydmd, iObjTypeId);
                // The position is passed unchecked and applies within the target object type.
                AddParam(oCmd, "@pos", wqydne, position);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // A missing definition is reported through ThrwUpd, a missing target object type
                // through ThrwIns, and the AEX key through ThrwIns with the definition ID, since
                // this method takes no name.
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_NEX", () => ExceptionLoader.ThrwUpd(oEx, attrDefId));
                rlrgli.gujeki(oEx, "PDTX_SCM_OBJTP_NEX", () => ExceptionLoader.ThrwIns(oEx, objTypeId));
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_AEX", () => ExceptionLoader.ThrwIns(oEx, attrDefId));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Ändert die Position eines Attributs in seinem Objekt-Typ.</summary>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        /// <param name="position">Neue Position.</param>
        public void ObjTypeSetAttrDefPos(string attrDefId, int position)
        {
            // Changes only the position of an attribute definition inside its current object type.
            CheckConnection();

            qwqhki.cwiber("attrDefId", attrDefId, true);
            CheckWritable();

            int iAttrDefId = rlrgli.gujekb(attrDefId, qwqhki.cwibfp);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_setpos");
                AddParam(oCmd, "@attrdefid", wqydmd, iAttrDefId);
                AddParam(oCmd, "@pos", wqydne, position);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // The only mapped key is a missing definition, reported through ThrwUpd.
                rlrgli.gujeki(oEx, "PDTX_SCM_ATRDF_NEX", () => ExceptionLoader.ThrwUpd(oEx, attrDefId));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Gibt alle Attribut-Definitionen aus.</summary>
        /// <param name="id">ID des Objekt-Typs (optional).</param>
        /// <param name="aAttrDefs">Attribut-Definitions-Stammdaten.</param>
        public void ObjTypeGetAttrDefs(string id, out ObjAttrDefRecord[] aAttrDefs)
        {
            // Lists attribute definitions with their attribute type data, for one object type when
            // id is given.
            CheckConnection();

            // The flag false lets an empty id through this check.
            qwqhki.cwiber("id", id, false);
            // A null or empty id is sent as -1; any other id is converted with cwibfl like a
            // required object type ID.
            int iId = string.IsNullOrEmpty(id) ? -1 : rlrgli.gujekb(id, qwqhki.cwibfl);

            List<ObjAttrDefRecord> lstAttrDefs = new List<ObjAttrDefRecord>();
            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_getlist");
                AddParam(oCmd, "@id", wqydmd, iId);

                OpenConnection(oConnection);

                // Columns 0 to 15 are read by ordinal and must keep this order and be non-NULL, as
                // the typed getters throw on SQL NULL.
                using (SqlDataReader oReader = oCmd.ExecuteReader())
                {
                    while (oReader.Read())
                    {
                        ObjAttrDefRecord sObjAttrDef = new ObjAttrDefRecord();
                        sObjAttrDef.ObjTypeId = oReader.GetInt32(0).ToString(CultureInfo.InvariantCulture);
                        sObjAttrDef.AttrTypeId = oReader.GetInt32(1).ToString(CultureInfo.InvariantCulture);
                        sObjAttrDef.Id = oReader.GetInt32(2).ToString(CultureInfo.InvariantCulture);
                        sObjAttrDef.Name = oReader.GetString(3);
                        sObjAttrDef.DisplayName = oReader.GetString(4);
                        sObjAttrDef.Description = oReader.GetString(5);
                        // TrimEnd strips trailing blanks before rlrgli.gujejo maps the text to a
                        // storage type.
                        sObjAttrDef.StorageType = rlrgli.gujejo(oReader.GetString(6).TrimEnd());
                        sObjAttrDef.IsIndexed = oReader.GetBoolean(7);
                        sObjAttrDef.Position = oReader.GetInt32(8);
                        // AttrType
                        sObjAttrDef.AttrType.Id = sObjAttrDef.AttrTypeId;
                        // AttrType.Id is copied from AttrTypeId set above, not read again; columns
                        // 9 to 15 fill the remaining attribute type fields.
                        sObjAttrDef.AttrType.Name = oReader.GetString(9);
                        sObjAttrDef.AttrType.DisplayName = oReader.GetString(10);
                        sObjAttrDef.AttrType.Description = oReader.GetString(11);
                        // rlrgli.gujejk maps the trimmed value type text, the same trim-then-map
                        // step used for storage type.
                        sObjAttrDef.AttrType.ValueType = rlrgli.gujejk(oReader.GetString(12).TrimEnd());
                        sObjAttrDef.AttrType.Uom = oReader.GetString(13);
                        sObjAttrDef.AttrType.RangeSpec = oReader.GetString(14);
                        sObjAttrDef.AttrType.PackageId = oReader.GetInt32(15).ToString(CultureInfo.InvariantCulture);

                        lstAttrDefs.Add(sObjAttrDef);
                    }
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx) { rlrgli.gujekj(oEx); }
            finally { CloseConnection(oConnection); }
            // As in ObjTypeGetRoles, no rows give an empty array, not null.
            aAttrDefs = lstAttrDefs.ToArray();
        }

        /// <summary>Gibt die Daten eines Attributs aus.</summary>
        /// <param name="attrDefId">ID der Attribut-Definition.</param>
        /// <param name="isFound">True, wenn das Attribut gefunden wurde.</param>
        /// <param name="sAttrDef">Attribut-Definitions-Stammdaten.</param>
        public void ObjTypeGetAttrDef(string attrDefId, out bool isFound, out ObjAttrDefRecord sAttrDef)
        {
            // Reads one attribute definition through output parameters instead of a result set and
            // reports through isFound whether it exists.
            CheckConnection();

            qwqhki.cwiber("attrDefId", attrDefId, true);
            // Both out values get defaults before any return, so callers always receive a record
            // even when nothing is found.
            isFound = false;
            sAttrDef = new ObjAttrDefRecord();
            int iAttrDefId;
            // An ID that gujekc cannot convert ends the call with isFound false and no query, so
            // it is reported as not found rather than raising an error.
            if (!rlrgli.gujekc(attrDefId, out iAttrDefId))
                return;

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtype_attrdef_getdetail");
                // The input parameter is kept so its value can be read back as the record's Id.
                SqlParameter oParam_AttrDefId = AddParam(oCmd, "@adid", wqydmd, iAttrDefId);
                // Each output parameter maps to one field of the record or of its AttrType.
                SqlParameter oParam_ObjTypeId = AddOutParam(oCmd, "@objtypeid", wqydmd);
                SqlParameter oParam_Name = AddOutParam(oCmd, "@name", wqydme);
                SqlParameter oParam_DispName = AddOutParam(oCmd, "@dispname", wqydmf);
                SqlParameter oParam_Descr = AddOutParam(oCmd, "@descr", wqydmh);
                SqlParameter oParam_StorageType = AddOutParam(oCmd, "@storagetype", wqydmq);
                SqlParameter oParam_Indexed = AddOutParam(oCmd, "@indexed", wqydnm);
                SqlParameter oParam_Pos = AddOutParam(oCmd, "@pos", wqydne);
                SqlParameter oParam_At_Id = AddOutParam(oCmd, "@at_id", wqydmd);
                SqlParameter oParam_At_Name = AddOutParam(oCmd, "@at_name", wqydme);
                SqlParameter oParam_At_DispName = AddOutParam(oCmd, "@at_dispname", wqydmf);
                SqlParameter oParam_At_Descr = AddOutParam(oCmd, "@at_descr", wqydmh);
                SqlParameter oParam_At_ValType = AddOutParam(oCmd, "@at_valtype", wqydmn);
                SqlParameter oParam_At_UoM = AddOutParam(oCmd, "@at_uom", wqydmo);
                SqlParameter oParam_At_RangeSpec = AddOutParam(oCmd, "@at_rangespec", wqydmp);
                SqlParameter oParam_At_PackId = AddOutParam(oCmd, "@at_packid", wqydmd);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();

                // Existence is judged by @name alone: a DBNull name means no such definition, and
                // the remaining outputs are left unread.
                isFound = !Convert.IsDBNull(oParam_Name.Value);

                // All casts below unbox directly, so when @name is set the procedure must set
                // every other output parameter to a non-NULL value of the matching type.
                if (isFound)
                {
                    sAttrDef.Id = ((int)oParam_AttrDefId.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.ObjTypeId = ((int)oParam_ObjTypeId.Value).ToString(CultureInfo.InvariantCulture);
                    // AttrTypeId and AttrType.Id are both taken from @at_id.
                    sAttrDef.AttrTypeId = ((int)oParam_At_Id.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.Name = (string)oParam_Name.Value;
                    sAttrDef.DisplayName = (string)oParam_DispName.Value;
                    sAttrDef.Description = (string)oParam_Descr.Value;
                    // Storage type and value type are trimmed and mapped with the same helpers as
                    // in ObjTypeGetAttrDefs, so both read paths give the same values.
                    sAttrDef.StorageType = rlrgli.gujejo(((string)oParam_StorageType.Value).TrimEnd());
                    sAttrDef.IsIndexed = (bool)oParam_Indexed.Value;
                    sAttrDef.Position = (int)oParam_Pos.Value;
                    // AttrType
                    sAttrDef.AttrType.Id = ((int)oParam_At_Id.Value).ToString(CultureInfo.InvariantCulture);
                    sAttrDef.AttrType.Name = (string)oParam_At_Name.Value;
                    sAttrDef.AttrType.DisplayName = (string)oParam_At_DispName.Value;
                    sAttrDef.AttrType.Description = (string)oParam_At_Descr.Value;
                    sAttrDef.AttrType.ValueType = rlrgli.gujejk(((string)oParam_At_ValType.Value).TrimEnd());
                    sAttrDef.AttrType.Uom = (string)oParam_At_UoM.Value;
                    sAttrDef.AttrType.RangeSpec = (string)oParam_At_RangeSpec.Value;
                    sAttrDef.AttrType.PackageId = ((int)oParam_At_PackId.Value).ToString(CultureInfo.InvariantCulture);
                }
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx) { rlrgli.gujekj(oEx); }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Erzeugt den Cache der Objekt-Typen neu.</summary>
        public void ObjTypeUpdatePlanCache()
        {
            // Runs the object type cache generation procedure; it takes no arguments, so only the
            // connection and writable checks precede it.
            CheckConnection();
            CheckWritable();

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_objtypecache_generate");

                OpenConnection(oConnection);

                // A table lock is requested on the command after the connection is opened and
                // before the procedure runs.
                this.RequestTableLock(oCmd);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx) { rlrgli.gujekj(oEx); }
            finally { CloseConnection(oConnection); }
        }

        #endregion

        #region --- Beziehungs-Typ ---

        /// <summary>Legt einen neuen Beziehungs-Typ an.</summary>
        /// <param name="name">Name des Beziehungs-Typen.</param>
        /// <param name="displayName">Anzeige-Name des Beziehungs-Typen.</param>
        /// <param name="description">Kurzbeschreibung des Beziehungs-Typen.</param>
        /// <param name="descriptionFrom">Rollen-Beschreibung der Quellseite.</param>
        /// <param name="descriptionTo">Rollen-Beschreibung der Zielseite.</param>
        /// <param name="cardinalityFrom">Kardinalität der Quellseite.</param>
        /// <param name="cardinalityTo">Kardinalität der Zielseite.</param>
        /// <param name="isOrderedFrom">Ist die Quellseite geordnet?</param>
        /// <param name="isOrderedTo">Ist die Zielseite geordnet?</param>
        /// <param name="packageId">ID des Pakets.</param>
        /// <param name="isExtended">Ist der Beziehungs-Typ erweitert?</param>
        /// <param name="id">ID des neuen Beziehungs-Typen.</param>
        public void RelTypeCreate(string name, string displayName, string description,
            string descriptionFrom, string descriptionTo,
            RaltaDor.IceNet.Core.Model.Cardinality cardinalityFrom, RaltaDor.IceNet.Core.Model.Cardinality cardinalityTo,
            bool isOrderedFrom, bool isOrderedTo, string packageId, bool isExtended,
            out string id)
        {
            // Creates a relationship type with both role sides and returns its new ID from the @id
            // output parameter.
            CheckConnection();

            qwqhki.cwiber("name", name, true);
            qwqhki.cwiber("displayName", displayName, true);
            // The three descriptions go through cwibeq, while name, display name and package ID
            // are required.
            qwqhki.cwibeq("description", description);
            qwqhki.cwibeq("descrFrom", descriptionFrom);
            qwqhki.cwibeq("descrTo", descriptionTo);
            qwqhki.cwiber("packageId", packageId, true);
            CheckWritable();

            // Assigned before the try so the out parameter is set on every normal return.
            id = "";
            // The package ID is converted with cwibfc.
            int iPackageId = rlrgli.gujekb(packageId, qwqhki.cwibfc);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_reltype_create");
                AddParam(oCmd, "@name", wqydme, name);
                AddParam(oCmd, "@dispname", wqydmf, displayName);
                AddParam(oCmd, "@descr", wqydmh, description);
                // Both role descriptions are bound with the same parameter type.
                AddParam(oCmd, "@roledescr_from", wqydmk, descriptionFrom);
                AddParam(oCmd, "@roledescr_to", wqydmk, descriptionTo);
                // rlrgli.gujejt maps each side's cardinality enum to its parameter value.
                AddParam(oCmd, "@card_from", wqydmm, rlrgli.gujejt(cardinalityFrom));
                AddParam(oCmd, "@card_to", wqydmm, rlrgli.gujejt(cardinalityTo));
                AddParam(oCmd, "@ordered_from", wqydnm, isOrderedFrom);
                AddParam(oCmd, "@ordered_to", wqydnm, isOrderedTo);
                AddParam(oCmd, "@packid", wqydmd, iPackageId);
                AddParam(oCmd, "@extended", wqydnm, isExtended);
                SqlParameter oParam_Id = AddOutParam(oCmd, "@id", wqydmd);

                OpenConnection(oConnection);

                oCmd.ExecuteNonQuery();

                // The unboxing cast requires the procedure to have set @id to an int.
                id = ((int)oParam_Id.Value).ToString(CultureInfo.InvariantCulture);
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // A missing package is reported with the package ID, an existing relationship type
                // with the requested name.
                rlrgli.gujeki(oEx, "PDTX_SCM_PACKG_NEX", () => ExceptionLoader.ThrwIns(oEx, packageId));
                rlrgli.gujeki(oEx, "PDTX_SCM_RELTP_AEX", () => ExceptionLoader.ThrwIns(oEx, name));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        /// <summary>Löscht einen Beziehungs-Typ.</summary>
        /// <param name="id">ID des Beziehungs-Typ.</param>
        public void RelTypeDelete(string id)
        {
            // Deletes a relationship type by ID.
            CheckConnection();

            qwqhki.cwiber("id", id, true);
            CheckWritable();

            // Relationship type IDs are converted with cwibfr.
            int iId = rlrgli.gujekb(id, qwqhki.cwibfr);

            SqlConnection oConnection = GetConnection();
            try
            {
                SqlCommand oCmd = CreateCommand(oConnection, "up_spdm_reltype_delete");
                AddParam(oCmd, "@id", wqydmd, iId);

                OpenConnection(oConnection);

                // As in cache generation, the table lock is requested after opening and before
                // execution.
                this.RequestTableLock(oCmd);

                oCmd.ExecuteNonQuery();
            }
            catch (IceNetRuntimeException) { throw; }
            catch (DatabaseImplException) { throw; }
            catch (Exception oEx)
            {
                // A missing relationship type is reported through ThrwDel with its ID.
                rlrgli.gujeki(oEx, "PDTX_SCM_RELTP_NEX", () => ExceptionLoader.ThrwDel(oEx, id));
                rlrgli.gujekj(oEx);
            }
            finally { CloseConnection(oConnection); }
        }

        #endregion
    }
}
