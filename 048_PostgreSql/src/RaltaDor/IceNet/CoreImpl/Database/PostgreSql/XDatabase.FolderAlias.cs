using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Logging;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base.Util;
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.CoreImpl.Database.PostgreSQL.Util;
using ExpressionX = RaltaDor.IceNet.CoreImpl.Database.PostgreSQL.Util.ExpressionX;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class XDatabase
    {
        /// <summary>
        /// Links aliasId to the folder itemId. The server tags a missing folder and an already-used
        /// alias separately, and each tag is mapped to its own error below.
        /// </summary>
        public void FolderAliasCreate(String itemId, String aliasId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            IceNetArgChk.CheckNotNull("itemId", itemId, true);
            this.CheckIsOperational();
            int iFolderItemId = ConvertX.ToI_CheckGt0(itemId, IceNetArgChk.ThrowInvalidFolderId);
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_folder_alias_create");
                
                // The folder id is parsed and range-checked before a connection is taken, so a
                // malformed id never reaches the database.
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iFolderItemId);

                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                // Each Map call converts only when its tag matches, so the order of these calls
                // matters only when an error carries both tags; otherwise the generic conversion
                // below applies.
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_FOLDR_NEX", () => ("Alias Creation", "Identifier", itemId));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_ALIAS_AEX", () => ("Unique Alias", "Alias", aliasId));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        /// <summary>
        /// Works the same way as FolderAliasCreate but for objects, and uses an object-specific
        /// invalid-id check and not-found tag. The alias-exists tag is shared with folders.
        /// </summary>
        public void ObjectAliasCreate(String itemId, String aliasId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            IceNetArgChk.CheckNotNull("itemId", itemId, true);
            this.CheckIsOperational();
            int iObjectItemId = ConvertX.ToI_CheckGt0(itemId, IceNetArgChk.ThrowInvalidObjectId);
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_object_alias_create");
                
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iObjectItemId);
                                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_OBJCT_NEX", () => ("Alias Creation", "Identifier", itemId));
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_ALIAS_AEX", () => ("Unique Alias", "Alias", aliasId));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        } 

        /// <summary>
        /// A nonexistent alias is reported through the alias-not-found tag, which the server
        /// raises, rather than being ignored silently.
        /// </summary>
        public void FolderAliasDelete(String aliasId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            this.CheckIsOperational();
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_folder_alias_delete");
                
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_ALIAS_NEX", () => ("Alias to be deleted", "Alias", aliasId));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }

        public void ObjectAliasDelete(String aliasId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            this.CheckIsOperational();
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_object_alias_delete");
                
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionMap(e, "ALBEVEL_INS_ALIAS_NEX", () => ("Alias to be deleted", "Alias", aliasId));
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e);
            }
            finally
            {
                this.CClose(connection);
            }
        }    
        
        /// <summary>
        /// Returns an empty array, never null, when the folder has no aliases. The array is built
        /// only after the connection is closed.
        /// </summary>
        public void FolderAliasGetList(String itemId, out String[] aAlias)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("itemId", itemId, true);
            int iFolderItemId = ConvertX.ToI_CheckGt0(itemId, IceNetArgChk.ThrowInvalidFolderId);
            List<String> coll = new List<String>();
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_folder_alias_getlist");
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iFolderItemId);
                
                this.CPrepare(connection);
                
                using (var reader = cmd.ExecuteReader()) 
                {
                    while (reader.Read()) 
                    {
                        // GetString throws on a null value, so this relies on the procedure never
                        // returning a null alias.
                        string alias = reader.GetString(0);
                        coll.Add(alias);
                    }
                }
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
            aAlias = coll.ToArray();  
        }               
        
        public void ObjectAliasGetList(String itemId, out String[] aAlias)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("itemId", itemId, true);
            int iObjectItemId = ConvertX.ToI_CheckGt0(itemId, IceNetArgChk.ThrowInvalidObjectId);
            List<String> coll = new List<String>();
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_object_alias_getlist");
                
                this.CAnyNotNull(cmd, "p_id", jqpvwk, iObjectItemId);
                
                this.CPrepare(connection);
                
                using (var reader = cmd.ExecuteReader()) 
                {
                    while (reader.Read()) 
                    {
                        string alias = reader.GetString(0);
                        coll.Add(alias);
                    }
                }
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
            aAlias = coll.ToArray();  
        }            

        /// <summary>
        /// itemId comes back through an output parameter. A DBNull value means the alias is
        /// unknown, and then isFound is false and itemId is an empty string.
        /// </summary>
        public void FolderAliasFind(String aliasId, out Boolean isFound, out String itemId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            isFound = false;
            itemId = "";
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_folder_alias_find");
                              
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                NpgsqlParameter pId =  this.CAOut(cmd, "p_id", jqpvwk);
                                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
                
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    // Formatting with the invariant culture keeps the id in plain digits, matching
                    // the form that ToI_CheckGt0 parses back.
                    itemId = ((int) pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) ;
                }
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
        }
 
        /// <summary>
        /// Works the same way as FolderAliasFind, but against the object alias table through its
        /// own procedure.
        /// </summary>
        public void ObjectAliasFind(String aliasId, out Boolean isFound, out String itemId)
        {
            this.CheckIsOpen();
            IceNetArgChk.CheckNotNull("aliasId", aliasId, true);
            isFound = false;
            itemId = "";
            
            NpgsqlConnection connection = this.CSiten();
            try
            {
                NpgsqlCommand cmd = this.CRSProc(connection, "up_spdm_object_alias_find");
                              
                this.CAnyNotNull(cmd, "p_aliasid", jqpvwp, aliasId);
                NpgsqlParameter pId =  this.CAOut(cmd, "p_id", jqpvwk);
                                
                this.CPrepare(connection);
                cmd.ExecuteNonQuery();
                
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    itemId = ((int) pId.Value).ToString(System.Globalization.CultureInfo.InvariantCulture) ;
                }
            } 
            catch (IceNetRuntimeException e) // cope em, and them rethrow 'em!
            {
                throw;
            }
            catch (DatabaseImplException e) 
            {
                throw;  
            }
            catch (Exception e) 
            {
                ConvertX.ExceptionToDatabaseImplExceptionThrow(e); 
            }
            finally
            {
                this.CClose(connection);
            }
        }         
   }
