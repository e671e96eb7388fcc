using System;
using System.Data;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    using Implementation = RaltaDor.IceNet.Core.Database.Implementation;
    using Runtime = RaltaDor.IceNet.Core.Runtime;

    /// <summary>
    /// Database implementation for SQL databases.
    /// </summary>
    /// 
    public partial class SqlDatabase : Implementation.IDatabase, ICommandFactory
    {
        /* ########################################
            IDatabase implementation part
        ######################################## */

        /// <summary>
        /// Selects the details of a relation type attribute definition from the database.
        /// </summary>
        /// 
        /// <param name="attrDefId">
        /// Reference to the attribute definition record to select the details from.
        /// </param>
        /// 
        /// <param name="isFound">
        /// Receives <c>true</c> if the attribute definition was found in database.
        /// </param>
        /// 
        /// <param name="sAttrDef">
        /// Receives the database data.
        /// </param>
        /// 
        /// <exception cref="Runtime.IceNetRuntimeException">
        /// If the input data violate the contracts something wrong has happend in the client
        /// application and an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        /// <exception cref="Implementation.DatabaseImplException">
        /// If the database server has detected something that should not be violated
        /// an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        public void RelTypeGetAttrDef(string attrDefId, out bool isFound, out Implementation.RelAttrDefRecord sAttrDef)
        {
            CheckBeforeCall();

            // Argument must be non-null, and 'attrDefId' argument is mandatory.
            Contract.ArgNotNull("attrDefId", attrDefId, true);

            isFound = false;
            sAttrDef = new Implementation.RelAttrDefRecord();

            int nId;
            if (!DatabaseUtils.SafeParse(attrDefId, out nId))
                return;

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_reltype_attrdef_getdetail");
                Microsoft.Data.SqlClient.SqlParameter param1 = AddInput(cmd, "@adid", xsbynebqtoqi, nId);
                Microsoft.Data.SqlClient.SqlParameter param2 = AddOutput(cmd, "@reltypeid", xsbynebqtoqi);
                Microsoft.Data.SqlClient.SqlParameter param3 = AddOutput(cmd, "@name", xsbynebqtoqj);
                Microsoft.Data.SqlClient.SqlParameter param4 = AddOutput(cmd, "@dispname", xsbynebqtoqk);
                Microsoft.Data.SqlClient.SqlParameter param5 = AddOutput(cmd, "@descr", xsbynebqtoqm);
                Microsoft.Data.SqlClient.SqlParameter param6 = AddOutput(cmd, "@storagetype", xsbynebqtoqv);
                Microsoft.Data.SqlClient.SqlParameter param7 = AddOutput(cmd, "@indexed", xsbynebqtorr);
                Microsoft.Data.SqlClient.SqlParameter param8 = AddOutput(cmd, "@pos", xsbynebqtorj);
                Microsoft.Data.SqlClient.SqlParameter param9 = AddOutput(cmd, "@at_id", xsbynebqtoqi);
                Microsoft.Data.SqlClient.SqlParameter param10 = AddOutput(cmd, "@at_name", xsbynebqtoqj);
                Microsoft.Data.SqlClient.SqlParameter param11 = AddOutput(cmd, "@at_dispname", xsbynebqtoqk);
                Microsoft.Data.SqlClient.SqlParameter param12 = AddOutput(cmd, "@at_descr", xsbynebqtoqm);
                Microsoft.Data.SqlClient.SqlParameter param13 = AddOutput(cmd, "@at_valtype", xsbynebqtoqs);
                Microsoft.Data.SqlClient.SqlParameter param14 = AddOutput(cmd, "@at_uom", xsbynebqtoqt);
                Microsoft.Data.SqlClient.SqlParameter param15 = AddOutput(cmd, "@at_rangespec", xsbynebqtoqu);
                Microsoft.Data.SqlClient.SqlParameter param16 = AddOutput(cmd, "@at_packid", xsbynebqtoqi);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(param3.Value);
                if (isFound)
                {
                    sAttrDef.Id = ((int)param1.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sAttrDef.RelTypeId = ((int)param2.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sAttrDef.AttrTypeId = ((int)param9.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);

                    sAttrDef.Name = (string)param3.Value;
                    sAttrDef.DisplayName = (string)param4.Value;
                    sAttrDef.Description = (string)param5.Value;
                    sAttrDef.StorageType = DatabaseUtils.StringToStorageType(((string)param6.Value).TrimEnd());
                    sAttrDef.IsIndexed = (bool)param7.Value;
                    sAttrDef.Position = (int)param8.Value;

                    sAttrDef.AttrType.Id = ((int)param9.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sAttrDef.AttrType.Name = (string)param10.Value;
                    sAttrDef.AttrType.DisplayName = (string)param11.Value;
                    sAttrDef.AttrType.Description = (string)param12.Value;
                    sAttrDef.AttrType.ValueType = DatabaseUtils.StringToValueType(((string)param13.Value).TrimEnd());
                    sAttrDef.AttrType.Uom = (string)param14.Value;
                    sAttrDef.AttrType.RangeSpec = (string)param15.Value;
                    sAttrDef.AttrType.PackageId = ((int)param16.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Creates a new subfolder in a parent folder.
        /// </summary>
        /// 
        /// <param name="parentId">
        /// Reference to the parent folder record to create the folder in.
        /// </param>
        /// 
        /// <param name="name">
        /// The name of the folder.
        /// </param>
        /// 
        /// <param name="description">
        /// The description of the folder.
        /// </param>
        /// 
        /// <param name="id">
        /// Receives the identifier of the newly created directory.
        /// </param>
        /// 
        /// <exception cref="Runtime.IceNetRuntimeException">
        /// If the input data violate the contracts something wrong has happend in the client
        /// application and an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        /// <exception cref="Implementation.DatabaseImplException">
        /// If the database server has detected something that should not be violated
        /// an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        public void FolderCreate(string parentId, string name, string description, out string id)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("parentId", parentId, true);

            Contract.ArgNotNull("name", name, true);

            Contract.ArgNotNull("description", description);

            CheckedLoggedOn();

            id = "";

            int nParentFolderId = DatabaseUtils.SafeParse(parentId, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_create");
                AddInput(cmd, "@name", xsbynebqtoql, name);
                AddInput(cmd, "@descr", xsbynebqtoqm, description);
                AddInput(cmd, "@parentid", xsbynebqtoqi, nParentFolderId);
                AddInput(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.mUserId);
                AddInput(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
                Microsoft.Data.SqlClient.SqlParameter param1 = AddOutput(cmd, "@id", xsbynebqtoqi);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();

                id = ((int)param1.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_ADM_USRID_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidUserException(LoggedOnUserName, x));
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_PRFLD_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidParentFolderException(parentId, x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Deletes a child folder from its parent folder.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the child folder record to be deleted.
        /// </param>
        /// 
        /// <exception cref="Runtime.IceNetRuntimeException">
        /// If the input data violate the contracts something wrong has happend in the client
        /// application and an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        /// <exception cref="Implementation.DatabaseImplException">
        /// If the database server has detected something that should not be violated
        /// an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        public void FolderDelete(string id)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            CheckedLoggedOn();

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_delete");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidFolderException(id, x));
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_RFD",
                    (x) => DatabaseExceptionMappings.ThrowRootFolderException(x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Sets the name and description of a folder.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to update.
        /// </param>
        /// 
        /// <param name="name">
        /// The new name of the folder.
        /// </param>
        /// 
        /// <param name="description">
        /// The new description of the folder.
        /// </param>
        /// 
        public void FolderUpdate(string id, string name, string description)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            Contract.ArgNotNull("name", name, true);

            Contract.ArgNotNull("description", description);

            CheckedLoggedOn();

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_update");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AddInput(cmd, "@name", xsbynebqtoql, name);
                AddInput(cmd, "@descr", xsbynebqtoqm, description);
                AddInput(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.mUserId);
                AddInput(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_ADM_USRID_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidUserException(LoggedOnUserName, x));
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidFolderException(id, x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Sets the changed data of a folder.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to update.
        /// </param>
        /// 
        /// <exception cref="Runtime.IceNetRuntimeException">
        /// If the input data violate the contracts something wrong has happend in the client
        /// application and an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        /// <exception cref="Implementation.DatabaseImplException">
        /// If the database server has detected something that should not be violated
        /// an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        public void FolderTouch(string id)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            CheckedLoggedOn();

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_touch");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AddInput(cmd, "@userid", xsbynebqtoqi, waskdqranyqi.mUserId);
                AddInput(cmd, "@timestamp", xsbynebqtorq, waskdqranyqi.Timestamp);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_ADM_USRID_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidUserException(LoggedOnUserName, x));
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidFolderException(id, x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Moves a folder to another parent folder.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to move.
        /// </param>
        /// 
        /// <param name="parentId">
        /// Reference to the new parent folder record to move the folder to.
        /// </param>
        /// 
        public void FolderMove(string id, string parentId)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            Contract.ArgNotNull("parentId", parentId, true);

            CheckedLoggedOn();

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);
            int nParentFolderId = DatabaseUtils.SafeParse(parentId, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_move");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AddInput(cmd, "@newparentid", xsbynebqtoqi, nParentFolderId);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidFolderException(id, x));
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_PRFLD_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidNewParentFolderException(parentId, x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Sets the sequence position of a folder.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to set.
        /// </param>
        /// 
        /// <param name="position">
        /// The new sequence position.
        /// </param>
        /// 
        public void FolderSetPos(string id, int position)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            CheckedLoggedOn();

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_setpos");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AddInput(cmd, "@pos", xsbynebqtorj, position);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            {
                DatabaseUtils.MapExceptionToResult(
                    exc,
                    "PDTX_INS_FOLDR_NEX",
                    (x) => DatabaseExceptionMappings.ThrowInvalidFolderException(id, x));
                DatabaseUtils.ThrowException(exc);
            }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Selects the details of a folder from the database.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to select the details from.
        /// </param>
        /// 
        /// <param name="isFound">
        /// Receives <c>true</c> if the folder was found in database.
        /// </param>
        /// 
        /// <param name="sFolder">
        /// Receives the database data.
        /// </param>
        /// 
        public void FolderGetDetails(string id, out bool isFound, out Implementation.FolderRecord sFolder)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            isFound = false;
            sFolder = new Implementation.FolderRecord();

            int nFolderId;
            if (!DatabaseUtils.SafeParse(id, out nFolderId))
                return;

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_getdetail");
                Microsoft.Data.SqlClient.SqlParameter param1 = AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                Microsoft.Data.SqlClient.SqlParameter param2 = AddOutput(cmd, "@name", xsbynebqtoql);
                Microsoft.Data.SqlClient.SqlParameter param3 = AddOutput(cmd, "@descr", xsbynebqtoqm);
                Microsoft.Data.SqlClient.SqlParameter param4 = AddOutput(cmd, "@crtd_by", xsbynebqtoqw);
                Microsoft.Data.SqlClient.SqlParameter param5 = AddOutput(cmd, "@crtd_on", xsbynebqtorq);
                Microsoft.Data.SqlClient.SqlParameter param6 = AddOutput(cmd, "@mdfd_by", xsbynebqtoqw);
                Microsoft.Data.SqlClient.SqlParameter param7 = AddOutput(cmd, "@mdfd_on", xsbynebqtorq);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(param2.Value);
                if (isFound)
                {
                    sFolder.Id = ((int)param1.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sFolder.Name = (string)param2.Value;
                    sFolder.Description = (string)param3.Value;
                    sFolder.CreatedBy = ((string)param4.Value).TrimEnd();
                    sFolder.CreatedOn = DatabaseConverter.ToAppDateTime((System.DateTime)param5.Value);
                    sFolder.ChangedBy = ((string)param6.Value).TrimEnd();
                    sFolder.ChangedOn = DatabaseConverter.ToAppDateTime((System.DateTime)param7.Value);
                }
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Selects the parent folder of a folder from the database.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to get the parent folder for.
        /// </param>
        /// 
        /// <param name="isFound">
        /// Receives <c>true</c> if the folder was found in database.
        /// </param>
        /// 
        /// <param name="sParentFolder">
        /// Receives the database data of the parent folder.
        /// </param>
        /// 
        /// <exception cref="Runtime.IceNetRuntimeException">
        /// If the input data violate the contracts something wrong has happend in the client
        /// application and an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        /// <exception cref="Implementation.DatabaseImplException">
        /// If the database server has detected something that should not be violated
        /// an exception is thrown that signals this case to the caller.
        /// </exception>
        /// 
        public void FolderGetParent(string id, out bool isFound, out Implementation.FolderRecord sParentFolder)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            isFound = false;
            sParentFolder = new Implementation.FolderRecord();

            int nFolderId;
            if (!DatabaseUtils.SafeParse(id, out nFolderId))
                return;

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_get_parent");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                Microsoft.Data.SqlClient.SqlParameter param1 = AddOutput(cmd, "@parentid", xsbynebqtoqi);
                Microsoft.Data.SqlClient.SqlParameter param2 = AddOutput(cmd, "@parentname", xsbynebqtoql);
                Microsoft.Data.SqlClient.SqlParameter param3 = AddOutput(cmd, "@parentdescr", xsbynebqtoqm);
                Microsoft.Data.SqlClient.SqlParameter param4 = AddOutput(cmd, "@parentcrtd_by", xsbynebqtoqw);
                Microsoft.Data.SqlClient.SqlParameter param5 = AddOutput(cmd, "@parentcrtd_on", xsbynebqtorq);
                Microsoft.Data.SqlClient.SqlParameter param6 = AddOutput(cmd, "@parentmdfd_by", xsbynebqtoqw);
                Microsoft.Data.SqlClient.SqlParameter param7 = AddOutput(cmd, "@parentmdfd_on", xsbynebqtorq);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();

                isFound = !Convert.IsDBNull(param2.Value);
                if (isFound)
                {
                    sParentFolder.Id = ((int)param1.Value).ToString(System.Globalization.CultureInfo.InvariantCulture);
                    sParentFolder.Name = (string)param2.Value;
                    sParentFolder.Description = (string)param3.Value;
                    sParentFolder.CreatedBy = ((string)param4.Value).TrimEnd();
                    sParentFolder.CreatedOn = DatabaseConverter.ToAppDateTime((System.DateTime)param5.Value);
                    sParentFolder.ChangedBy = ((string)param6.Value).TrimEnd();
                    sParentFolder.ChangedOn = DatabaseConverter.ToAppDateTime((System.DateTime)param7.Value);
                }
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Selects all child folders of a folder from the database.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to get the children for.
        /// </param>
        /// 
        /// <param name="aChildFolders">
        /// Receives the database data of the child folders.
        /// </param>
        /// 
        public void FolderGetChildren(string id, out Implementation.FolderRecord[] aChildFolders)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var list = new System.Collections.Generic.List<Implementation.FolderRecord>();

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_get_children");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AfterConnectionOpened(connection);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var sFolder = new Implementation.FolderRecord();
                        sFolder.Id = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sFolder.Name = reader.GetString(1);
                        sFolder.Description = reader.GetString(2);
                        sFolder.CreatedBy = reader.GetString(3).TrimEnd();
                        sFolder.CreatedOn = DatabaseConverter.ToAppDateTime(reader.GetDateTime(4));
                        sFolder.ChangedBy = reader.GetString(5).TrimEnd();
                        sFolder.ChangedOn = DatabaseConverter.ToAppDateTime(reader.GetDateTime(6));
                        list.Add(sFolder);
                    }
                }
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }

            aChildFolders = list.ToArray();
        }

        /// <summary>
        /// Selects the count of all objects stored in a folder from the database.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to count the objects for.
        /// </param>
        /// 
        /// <param name="count">
        /// Receives the count of objects.
        /// </param>
        /// 
        public void FolderGetObjsCount(string id, out int count)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            count = -1;

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_getobjscount");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                Microsoft.Data.SqlClient.SqlParameter param1 = AddOutput(cmd, "@count", xsbynebqtors);
                AfterConnectionOpened(connection);

                cmd.ExecuteNonQuery();

                count = (int)param1.Value;
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }
        }

        /// <summary>
        /// Selects all objects stored in a folder from the database.
        /// </summary>
        /// 
        /// <param name="id">
        /// Reference to the folder record to get objects for.
        /// </param>
        /// 
        /// <param name="maxCount">
        /// The maximum count of objects to be returned.
        /// </param>
        /// 
        /// <param name="aObjects">
        /// Receives the database data of the objects.
        /// </param>
        /// 
        public void FolderGetObjs(
            string id, int maxCount, out Implementation.ObjectRecord[] aObjects)
        {
            CheckBeforeCall();

            // Arguments must be non-null, and all arguments are mandatory.
            Contract.ArgNotNull("id", id, true);

            int nFolderId = DatabaseUtils.SafeParse(id, Contract.ThrowInvalidArg);

            var list = new System.Collections.Generic.List<Implementation.ObjectRecord>();

            var connection = OpenConnection();
            try
            {
                var cmd = CreateProcCommand(connection, "up_spdm_folder_getobjs");
                AddInput(cmd, "@id", xsbynebqtoqi, nFolderId);
                AddInput(cmd, "@max_count", xsbynebqtors, maxCount);
                AfterConnectionOpened(connection);

                using (var reader = cmd.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var sObject = new Implementation.ObjectRecord();
                        sObject.ObjId = reader.GetInt32(0).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sObject.TypeId = reader.GetInt32(1).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sObject.FolderId = reader.GetInt32(2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                        sObject.Name = reader.GetString(3);
                        sObject.Description = reader.GetString(4);
                        sObject.CreatedBy = reader.GetString(5);
                        sObject.CreatedOn = DatabaseConverter.ToAppDateTime(reader.GetDateTime(6));
                        sObject.ChangedBy = reader.GetString(7);
                        sObject.ChangedOn = DatabaseConverter.ToAppDateTime(reader.GetDateTime(8));
                        sObject.LockedBy = reader.IsDBNull(9) ? "" : reader.GetString(9);
                        sObject.LockedOn = reader.IsDBNull(10) ? DatabaseConverter.EmptyDateTime : DatabaseConverter.ToAppDateTime(reader.GetDateTime(10));
                        list.Add(sObject);
                    }
                }
            }
            catch (Runtime.IceNetRuntimeException)
            { throw; }
            catch (Implementation.DatabaseImplException)
            { throw; }
            catch (Exception exc)
            { DatabaseUtils.ThrowException(exc); }
            finally
            {
                CloseConnection(connection);
            }

            aObjects = list.ToArray();
        }
    }
}
