/*
 * Links string alias ids to folder and object items through stored routines, with a folder and an
 * object version of create, delete, list and find. Item ids are parsed to integers by
 * ktayok.fubqht before any connection exists. The folder versions pass a lambda that calls
 * ThrowModelError2700 as the parse callback, and the object versions pass qwqhki.cwibgb. Finds
 * preset their out values before the try, and lists collect rows into a List that becomes the
 * array only after the connection is released. On failure, ktayok.fubqia pairs routine markers
 * with folder-specific (2700 to 2702) or object-specific callbacks before ktayok.fubqib receives
 * the exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Transactions;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using Npgsql;
using NpgsqlTypes;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

    public partial class CDatabase
    {
        /// <summary>
        /// Adds aliasId for the folder itemId through up_spdm_folder_alias_create. Parsing itemId
        /// happens before the connection is created.
        /// </summary>
        public void FolderAliasCreate(String itemId, String aliasId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            qwqhki.cwiber("itemId", itemId, true);
            this.NotifyDbModification();
            int iFolderItemId = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_folder_alias_create");
                
                // The alias is sent as text and the folder as its integer key, under names that
                // match the routine's arguments.
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                this.AddInputParam(cmd, "p_id", IntegerParam1, iFolderItemId);

                this.OpenConnectionInternally(connection);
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
                // PDTX_INS_FOLDR_NEX is paired with ThrowModelError2700 for itemId, then
                // PDTX_INS_ALIAS_AEX with ThrowModelError2702 for aliasId. They are tried in that
                // order, and ktayok.fubqib comes last.
                ktayok.fubqia(e, "PDTX_INS_FOLDR_NEX", () => ExceptionHelper.ThrowModelError2700(e, itemId));
                ktayok.fubqia(e, "PDTX_INS_ALIAS_AEX", () => ExceptionHelper.ThrowModelError2702(e, aliasId));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// The object version of FolderAliasCreate, using up_spdm_object_alias_create.
        /// qwqhki.cwibgb serves both as the parse callback and as the callback for the object
        /// marker.
        /// </summary>
        public void ObjectAliasCreate(String itemId, String aliasId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            qwqhki.cwiber("itemId", itemId, true);
            this.NotifyDbModification();
            int iObjectItemId = ktayok.fubqht(itemId, qwqhki.cwibgb);
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_object_alias_create");
                
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                this.AddInputParam(cmd, "p_id", IntegerParam1, iObjectItemId);
                                
                this.OpenConnectionInternally(connection);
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
                ktayok.fubqia(e, "PDTX_INS_OBJCT_NEX", () => qwqhki.cwibgb(e, itemId));
                // The alias marker text is the same as for folders, but its callback calls
                // ThrowModelError2802 instead of 2702.
                ktayok.fubqia(e, "PDTX_INS_ALIAS_AEX", () => ExceptionHelper.ThrowModelError2802(e, aliasId));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        } 

        /// <summary>
        /// Removes aliasId through up_spdm_folder_alias_delete. Only the alias is passed, not the
        /// folder it points to.
        /// </summary>
        public void FolderAliasDelete(String aliasId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            this.NotifyDbModification();
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_folder_alias_delete");
                
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                                
                this.OpenConnectionInternally(connection);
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
                // PDTX_INS_ALIAS_NEX is paired with ThrowModelError2701 here. ObjectAliasDelete
                // uses the same marker with 2801.
                ktayok.fubqia(e, "PDTX_INS_ALIAS_NEX", () => ExceptionHelper.ThrowModelError2701(e, aliasId));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }

        /// <summary>
        /// The object version of FolderAliasDelete, using up_spdm_object_alias_delete.
        /// </summary>
        public void ObjectAliasDelete(String aliasId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            this.NotifyDbModification();
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_object_alias_delete");
                
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                                
                this.OpenConnectionInternally(connection);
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
                ktayok.fubqia(e, "PDTX_INS_ALIAS_NEX", () => ExceptionHelper.ThrowModelError2801(e, aliasId));
                ktayok.fubqib(e);
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }    
        
        /// <summary>
        /// Lists every alias the routine returns for the folder, in the order the rows arrive. A
        /// folder with no aliases yields an empty array.
        /// </summary>
        public void FolderAliasGetList(String itemId, out String[] aAlias)
        {
            this.TraceFncApi();
            qwqhki.cwiber("itemId", itemId, true);
            int iFolderItemId = ktayok.fubqht(itemId, v => ExceptionHelper.ThrowModelError2700(null, v));
            List<String> coll = new List<String>();
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_folder_alias_getlist");
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iFolderItemId);
                
                this.OpenConnectionInternally(connection);
                
                using (var reader = cmd.ExecuteReader()) 
                {
                    while (reader.Read()) 
                    {
                        // The first column of each row becomes one list entry.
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
            // Reached only after finally, so the array is built once the connection has been
            // released. An exception that propagates out of the catch skips it.
            aAlias = coll.ToArray();  
        }               
        
        /// <summary>
        /// Same as FolderAliasGetList but for objects, using up_spdm_object_alias_getlist with
        /// qwqhki.cwibgb as the parse callback.
        /// </summary>
        public void ObjectAliasGetList(String itemId, out String[] aAlias)
        {
            this.TraceFncApi();
            qwqhki.cwiber("itemId", itemId, true);
            int iObjectItemId = ktayok.fubqht(itemId, qwqhki.cwibgb);
            List<String> coll = new List<String>();
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_object_alias_getlist");
                
                this.AddInputParam(cmd, "p_id", IntegerParam1, iObjectItemId);
                
                this.OpenConnectionInternally(connection);
                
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
            aAlias = coll.ToArray();  
        }            

        /// <summary>
        /// Resolves aliasId to a folder item id through the routine's output parameter p_id.
        /// </summary>
        public void FolderAliasFind(String aliasId, out Boolean isFound, out String itemId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            isFound = false;
            itemId = "";
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_folder_alias_find");
                              
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                // p_id is declared as an output and read after execution. A DBNull value is
                // treated as no match.
                NpgsqlParameter pId =  this.AddOutputParam(cmd, "p_id", IntegerParam1);
                                
                this.OpenConnectionInternally(connection);
                // ExecuteNonQuery is enough because the result arrives in the output parameter,
                // not in a row.
                cmd.ExecuteNonQuery();
                
                isFound = !Convert.IsDBNull(pId.Value);
                if (isFound)
                {
                    // Formatted with the invariant culture, so 42 becomes "42" whatever the
                    // thread's culture settings are.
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }
 
        /// <summary>
        /// The object version of FolderAliasFind, with the same DBNull rule and the same
        /// formatting.
        /// </summary>
        public void ObjectAliasFind(String aliasId, out Boolean isFound, out String itemId)
        {
            this.TraceFncApi();
            qwqhki.cwiber("aliasId", aliasId, true);
            isFound = false;
            itemId = "";
            
            NpgsqlConnection connection = this.CreateConnectionInternally();
            try
            {
                NpgsqlCommand cmd = this.CreateSqlCommand(connection, "up_spdm_object_alias_find");
                              
                this.AddInputParam(cmd, "p_aliasid", Varchar256Param3, aliasId);
                NpgsqlParameter pId =  this.AddOutputParam(cmd, "p_id", IntegerParam1);
                                
                this.OpenConnectionInternally(connection);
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
                ktayok.fubqib(e); 
            }
            finally
            {
                this.ReleaseConnectionInternally(connection);
            }
        }         
   }
