#pragma warning disable 436
using System.Runtime.CompilerServices;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

#pragma warning disable 618
namespace RaltaDor.IceNet.CoreImpl.Database.Sql {
#pragma warning disable 169, 219, 414, 618
	public partial class SqlDatabase : IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory {

#if SQL_REPEAT // repeat of RelTypeDeleteAttrDefIndex_Xpm in SqlDatabase.RelTypeXpm.cs (the one built)
		public void RelTypeDeleteAttrDefIndex_Xpm ( string relTypeId, string attrDefId ) {
			// check runtime state
			this.CheckRuntimeState ();

			// check argument
			IceNet_Params.CheckParam ( "relTypeId", relTypeId, true );
			IceNet_Params.CheckParam ( "attrDefId", attrDefId, true );

			// database call a gitt tatsählich
			this.CheckDatabaseUsageCondition ();				// check database usage condition

			// database call durch look up einer id durchführen

			CDatabaseImplHelper.GetDecodedId ( relTypeId, IceNet_Params.InvalidIdError_RelTypeId );
			CDatabaseImplHelper.GetDecodedId ( attrDefId, IceNet_Params.InvalidIdError_AttrDefId );

			// database call durchführen

			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();
			try {
				// Both ids are pasted into the DDL text as parts of the index and table names, so
				// they are checked before any SQL is built.
				CheckSqlIdentifierPart_ ( relTypeId );
				CheckSqlIdentifierPart_ ( attrDefId );

				// S_XSRL_50100: execute database access (SQL: drop previously created attribute index)
				string strSQL	= "DROP INDEX IX_t_xr_" + relTypeId + "_a_" + attrDefId + " ON t_xr_" + relTypeId + ";\n\n";

				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				OpenSqlConnection_ ( iceNetSqlConnection );

				// DDL goes through its own preparation step, unlike the data commands in this
				// file.
				PrepareSqlDdlCommand_ ( objCmd );
				objCmd.ExecuteNonQuery ();
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				// The failure may come from a missing relation type or a missing attribute
				// definition. Each mapping gets the id to report for its own error code, and the
				// generic report follows.
				CDatabaseImplHelper.ConvAndReport_OperatorException ( ex, "PDTX_SCM_RELTP_NEX", () => relTypeId );
				CDatabaseImplHelper.ConvAndReport_OperatorException ( ex, "PDTX_SCM_ATRDF_NEX", () => attrDefId );

				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				// Runs on success and on every failure path, so the connection never outlives the
				// call.
				CloseSqlConnection_ ( iceNetSqlConnection );
			}
		}
#endif

		public void ObjectGetRels_Xpm ( string id, string relTypeId, RelDirection direction, out RelArcRecord[] aArcs ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			IceNet_Params.CheckParam ( "relTypeId", relTypeId, true );

			// database call durch look up einer id durchführen

			int					lngObjInternalId	= CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );
			List<RelArcRecord>	ltrecords			= new List<RelArcRecord> ();

			// database call durchführen
			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();

			try {
				// The relation type id becomes part of the table name t_xr_<id>, so only
				// identifier characters may pass.
				CheckSqlIdentifierPart_ ( relTypeId );

				// S_XSRL_50200: execute database access (SQL: get all object relations)
				string strSQL	= "SELECT" +
									"\t\t\t ri.c_localid," +
									"\n" +
									"\t\t\t\t ri.c_descr," +
									"\n" +
									"\t\t\t\t oi.c_id," +
									"\n" +
									"\t\t\t\t rc.c_name," +
									"\n" +
									"\t\t\t\t ri.c_crtd_on," +
									"\n" +
									"\t\t\t\t rm.c_name," +
									"\n" +
									"\t\t\t\t ri.c_mdfd_on," +
									"\n" +
									"\t\t\t\t oi.c_objtypeid," +
									"\n" +
									"\t\t\t\t oi.c_name," +
									"\n" +
									"\t\t\t\t oi.c_descr," +
									"\n" +
									"\t\t\t\t oi.c_folderid," +
									"\n" +
									"\t\t\t\t oc.c_name," +
									"\n" +
									"\t\t\t\t oi.c_crtd_on," +
									"\n" +
									"\t\t\t\t om.c_name," +
									"\n" +
									"\t\t\t\t oi.c_mdfd_on," +
									"\n" +
									"\t\t\t\t ol.c_name," +
									"\n" +
									"\t\t\t\t lk.c_timestamp\n" +
									"FROM\t\t\t t_xr_" + relTypeId + " ri\n" +
									"INNER JOIN\t\t t_objinst oi ON ri.c_obj" + ( direction == RelDirection.Forward ? "to" : "from" ) + "id = oi.c_id\n" +
									"INNER JOIN      t_partyinfo   rc ON ri.c_crtd_by = rc.c_id\n" +
									"INNER JOIN      t_partyinfo   rm ON ri.c_mdfd_by = rm.c_id\n" +
									"INNER JOIN      t_partyinfo   oc ON oi.c_crtd_by = oc.c_id\n" +
									"INNER JOIN      t_partyinfo   om ON oi.c_mdfd_by = om.c_id\n" +
									"LEFT OUTER JOIN t_lock        lk ON oi.c_id      = lk.c_objid\n" +
									"LEFT OUTER JOIN t_partyinfo   ol ON lk.c_userid  = ol.c_id\n" +
									"WHERE\t\t\t ri.c_obj" + ( direction == RelDirection.Forward ? "from" : "to" ) + "id = @id\n" +
									"ORDER BY\t\t ri.c_pos" + ( direction == RelDirection.Forward ? "to" : "from" );
				// The column order of the select list fixes the reader indices 0 to 16 used below;
				// changing one means changing the other.
				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );

				OpenSqlConnection_ ( iceNetSqlConnection );

				using ( Microsoft.Data.SqlClient.SqlDataReader results = objCmd.ExecuteReader () ) {
					while ( results.Read () ) {
						RelArcRecord	tmparecord	= default ( RelArcRecord );

						tmparecord.RelTypeId		= relTypeId;
						// The relation id is the type id plus the local row id. For example, type
						// "12" and c_localid 7 give "12.7".
						tmparecord.RelId			= relTypeId + "." + results.GetInt32 ( 0 ).ToString ( CultureInfo.InvariantCulture );
						tmparecord.RelDescription	= results.GetString ( 1 );
						tmparecord.Direction		= direction;
						tmparecord.ObjId			= results.GetInt32 ( 2 ).ToString ( CultureInfo.InvariantCulture );
						tmparecord.CreatedBy		= results.GetString ( 3 );
						tmparecord.CreatedOn		= SqlDateTimeConverter.ConvertFrom_SqlDateTime ( results.GetDateTime ( 4 ) );
						tmparecord.ChangedBy		= results.GetString ( 5 );
						tmparecord.ChangedOn		= SqlDateTimeConverter.ConvertFrom_SqlDateTime ( results.GetDateTime ( 6 ) );
						tmparecord.ObjTypeId		= results.GetInt32 ( 7 ).ToString ( CultureInfo.InvariantCulture );
						tmparecord.ObjName			= results.GetString ( 8 );
						tmparecord.ObjDescription	= results.GetString ( 9 );
						tmparecord.ObjFolderId		= results.GetInt32 ( 10 ).ToString ( CultureInfo.InvariantCulture );
						tmparecord.ObjCreatedBy		= results.GetString ( 11 );
						tmparecord.ObjCreatedOn		= SqlDateTimeConverter.ConvertFrom_SqlDateTime ( results.GetDateTime ( 12 ) );
						tmparecord.ObjChangedBy		= results.GetString ( 13 );
						tmparecord.ObjChangedOn		= SqlDateTimeConverter.ConvertFrom_SqlDateTime ( results.GetDateTime ( 14 ) );
						// The lock columns come from left outer joins, so they are NULL for an
						// unlocked object. Such an object gets "" and SqlDateTimeNull instead.
						tmparecord.ObjLockedBy		= results.IsDBNull ( 15 ) ? "" : results.GetString ( 15 );
						tmparecord.ObjLockedOn		= results.IsDBNull ( 16 ) ? SqlDateTimeConverter.SqlDateTimeNull : SqlDateTimeConverter.ConvertFrom_SqlDateTime ( results.GetDateTime ( 16 ) );

						ltrecords.Add ( tmparecord );
					}
				}
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				// Exceptions from the engine itself pass the two handlers above unchanged;
				// everything else is turned into an operator error here.
				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				CloseSqlConnection_ ( iceNetSqlConnection );
			}

			// immediately return the selected data
			aArcs = ltrecords.ToArray ();
		}

		/// <summary>
		/// Deletes the arcs of one relation type where the object is the from end (FORWARD) or the
		/// to end; the related objects stay.
		/// </summary>
		public void ObjectDeleteRels_Xpm ( string id, string relTypeId, RelDirection direction ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			IceNet_Params.CheckParam ( "relTypeId", relTypeId, true );

			// database call a gitt tatsählich
			this.CheckDatabaseUsageCondition ();				// check database usage condition

			// database call durch look up einer id durchführen

			int					lngObjInternalId	= CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );

			// database call durchführen
			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();

			try {
				// The relation type id is pasted into the table name t_xr_<id>.
				CheckSqlIdentifierPart_ ( relTypeId );

				// S_XSRL_50300: execute database access (SQL: delete object relations)
				string strSQL	= "DELETE\n" +
									"FROM   t_xr_" + relTypeId + "\n" +
									"WHERE  c_obj" + ( direction == RelDirection.Forward ? "from" : "to" ) + "id = @id";
				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );

				OpenSqlConnection_ ( iceNetSqlConnection );

				objCmd.ExecuteNonQuery ();
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				CloseSqlConnection_ ( iceNetSqlConnection );
			}
		}

		public void ObjectGetAttrValue_Xpm ( string id,
													string declTypeId,
													string attrDefId,
													AttrValueType attrValueType,
													out object attrValue,
													out bool isAttrValueAssigned ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			IceNet_Params.CheckParam ( "attrDefId", attrDefId, true );
			// Set before any database work, so every type branch below starts from "no value".
			attrValue			= null;
			isAttrValueAssigned	= false;

			// database call durch look up einer id durchführen

			int lngObjInternalId = CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );

			// database call durchführen
			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection		= this.CreateSqlConnection_ ();
			try {
				CheckSqlIdentifierPart_ ( attrDefId );
				// Both ids are pasted into the column and table names of the query.
				CheckSqlIdentifierPart_ ( declTypeId );

				// S_XSRL_50400: execute database access (SQL: get single attribute value for specific object)
				string		strSQL	= "SELECT @value = ai.c_a_" + attrDefId + "\n" +
										"FROM t_xo_" + declTypeId + " ai\n" +
										"WHERE ai.c_id\t= @id";
				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				var	sqldbtypeAttrValue	= xsbynebqtork;
				// Logical and integer values share one database type; logical values are stored as
				// numbers.
				if ( attrValueType == AttrValueType.Bool || attrValueType == AttrValueType.Integer ) {
					sqldbtypeAttrValue	= xsbynebqtorl;
				} else if ( attrValueType == AttrValueType.Real ) {
					sqldbtypeAttrValue	= xsbynebqtorm;
				} else if ( attrValueType == AttrValueType.DateTime ) {
					sqldbtypeAttrValue	= xsbynebqtorn;
				}

				AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );
				Microsoft.Data.SqlClient.SqlParameter parameterValue = AddSqlOutParameter_ ( objCmd, "@value", sqldbtypeAttrValue );

				OpenSqlConnection_ ( iceNetSqlConnection );

				objCmd.ExecuteNonQuery ();

				// immediately return the selected data

				if ( attrValueType == AttrValueType.String || attrValueType == AttrValueType.Enum ) {
					// An unassigned value is reported with isAttrValueAssigned false and a neutral
					// value: "", false, 0, 0.0 or SqlDateTimeNull, depending on the type.
					attrValue	 = Convert.IsDBNull ( parameterValue.Value ) ? "" : ( string ) parameterValue.Value;	// null string converted to empty string
					isAttrValueAssigned	 = !Convert.IsDBNull ( parameterValue.Value );
				} else if ( attrValueType == AttrValueType.Bool ) {
					// Any nonzero stored number reads as true.
					attrValue	 = ( Convert.IsDBNull ( parameterValue.Value ) || (long)parameterValue.Value == 0L ) ? false : true;
					isAttrValueAssigned	 = !Convert.IsDBNull ( parameterValue.Value );
				} else if ( attrValueType == AttrValueType.Integer ) {
					attrValue	 = Convert.IsDBNull ( parameterValue.Value ) ? 0L : ( long ) parameterValue.Value;
					isAttrValueAssigned	 = !Convert.IsDBNull ( parameterValue.Value );
				} else if ( attrValueType == AttrValueType.Real ) {
					attrValue	 = Convert.IsDBNull ( parameterValue.Value ) ? 0.0 : ( double ) parameterValue.Value;
					isAttrValueAssigned	 = !Convert.IsDBNull ( parameterValue.Value );
				} else if ( attrValueType == AttrValueType.DateTime ) {
					// Time values go through the converter meant for parameters, not the one used
					// for reader columns.
					attrValue	 = Convert.IsDBNull ( parameterValue.Value ) ? SqlDateTimeConverter.SqlDateTimeNull : SqlDateTimeConverter.ConvertFrom_SqlDateTimeParam ( ( DateTime ) parameterValue.Value );
					isAttrValueAssigned	 = !Convert.IsDBNull ( parameterValue.Value );
				} else {
					IceNetExceptionHandler.CheckAssertionAndThrowIceNetInternalException ( null,
						"CDatabaseImpl.ObjectGetAttrValue_Orm: unknown attribute value type" );
				}
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				CloseSqlConnection_ ( iceNetSqlConnection );
			}
		}

		public void ObjectGetAttrValues_Xpm ( string id, IObjType pDeclType, out AttrValueRecord[] aAttrValues ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			// Only attribute definitions declared directly on this type are read; inherited ones
			// and those with no internal type are skipped.
			IceNet_Params.CheckParam ( "pDeclType", pDeclType );

			// database call durch look up einer id durchführen

			int						lngObjInternalId	= CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );
			List<AttrValueRecord>	ltrecords			= new List<AttrValueRecord> ();

			// database call durchführen

			// internal variables
			IAttrDef[] aAttrDefs
				= pDeclType.GetAttrDefs ( inherited: false )
					.Where ( attrDef => attrDef.StorageType == AttrStorageType.Standard )
					.ToArray ();

			// With nothing to read, no connection is opened and the result is an empty array.
			if ( aAttrDefs.Length != 0 ) {
				Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();
				try {
					// The type id and every attribute id are pasted into table, column and
					// parameter names.
					CheckSqlIdentifierPart_ ( pDeclType.Id );
					foreach ( IAttrDef attrDef  in aAttrDefs ) {
						CheckSqlIdentifierPart_ ( attrDef.Id );
					}

					// S_XSRL_30393: execute database call (SQL: get all attribute values for specific className)
					StringBuilder strBuilder = new StringBuilder ();
					strBuilder.Append ( "SELECT\n" );
					for ( int i = 0; i < aAttrDefs.Length; i++ ) {
						// One output parameter per attribute; the last line gets no comma. For ids
						// "a" and "b" this gives "@value_a = ai.c_a_a," and "@value_b = ai.c_a_b".
						strBuilder.Append ( "    @value_" + aAttrDefs[i].Id + " = ai.c_a_" + aAttrDefs[i].Id + ( i < aAttrDefs.Length - 1 ? "," : "" ) + "\n" );
					}
					strBuilder.Append ( "FROM t_xo_" + pDeclType.Id + " ai\n" )
						.Append ( "WHERE ai.c_id\t= @id" );

					string strSQL = strBuilder.ToString ();
					LogIceNetSQLText_ ( strSQL );
					Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
					objCmd.CommandText					= strSQL;

					AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );
					foreach ( IAttrDef attrDef  in aAttrDefs ) {
						// The database type mapping must stay the same as in
						// ObjectGetAttrValue_Xpm and ObjectSetAttrValues_Xpm.
						var	sqldbtypeValue	= xsbynebqtork;

						if ( attrDef.AttrType.ValueType == AttrValueType.Bool || attrDef.AttrType.ValueType == AttrValueType.Integer ) {
							sqldbtypeValue	= xsbynebqtorl;
						} else if ( attrDef.AttrType.ValueType == AttrValueType.Real ) {
							sqldbtypeValue	= xsbynebqtorm;
						} else if ( attrDef.AttrType.ValueType == AttrValueType.DateTime ) {
							sqldbtypeValue	= xsbynebqtorn;
						}
						AddSqlOutParameter_ ( objCmd, "@value_" + attrDef.Id, sqldbtypeValue );
					}

					OpenSqlConnection_ ( iceNetSqlConnection );

					objCmd.ExecuteNonQuery ();
					foreach ( IAttrDef attrDef  in aAttrDefs ) {
						// Looked up by the same name under which it was added above.
						Microsoft.Data.SqlClient.SqlParameter parameter = objCmd.Parameters[ "@value_" + attrDef.Id ];

						// immediately return the selected data
						if ( !Convert.IsDBNull ( parameter.Value ) ) {
							AttrValueRecord		tmparecord	= default ( AttrValueRecord );

							tmparecord.ObjId		= id;
							tmparecord.AttrDefId	= attrDef.Id;
							tmparecord.ValueType	= attrDef.AttrType.ValueType;
							if ( attrDef.AttrType.ValueType == AttrValueType.String || attrDef.AttrType.ValueType == AttrValueType.Enum ) {
								tmparecord.AttrValue	= ( string ) parameter.Value;
							} else if ( attrDef.AttrType.ValueType == AttrValueType.Bool ) {
								// Any nonzero stored number reads as true.
								tmparecord.AttrValue	= (long)parameter.Value != 0L;
							} else if ( attrDef.AttrType.ValueType == AttrValueType.Integer ) {
								tmparecord.AttrValue	= (long)parameter.Value;
							} else if ( attrDef.AttrType.ValueType == AttrValueType.Real ) {
								tmparecord.AttrValue = (double)parameter.Value;
							} else if ( attrDef.AttrType.ValueType == AttrValueType.DateTime ) {
								tmparecord.AttrValue = SqlDateTimeConverter.ConvertFrom_SqlDateTimeParam ( ( DateTime ) parameter.Value );
							} else {
								IceNetExceptionHandler.CheckAssertionAndThrowIceNetInternalException ( null,
									"CDatabaseImpl.ObjectGetAttrValues_Xpm: unknown attribute value type" );
							}

							ltrecords.Add ( tmparecord );
						}
					}
				} catch ( Core.Runtime.IceNetRuntimeException ) {
					// do not care about ...
					throw;
				} catch ( DatabaseImplException uex ) {
					// do not care about ...
					throw;
				} catch ( System.Exception ex ) {
					CDatabaseImplHelper.ThrowOperatorException ( ex );
				} finally {
					CloseSqlConnection_ ( iceNetSqlConnection );
				}
			}

			// immediately return the selected data
			aAttrValues = ltrecords.ToArray ();
		}

		public void ObjectSetAttrValues_Xpm ( string id,
														 string declTypeId,
														 AttrValueRecord[] aAttrValues ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			IceNet_Params.CheckParam ( "declTypeId", declTypeId, true );
			IceNet_Params.CheckParam ( "aAttrValues", aAttrValues );

			// database call a gitt tatsählich
			this.CheckDatabaseUsageCondition ();				// check database usage condition

			// database call durch look up einer id durchführen

			int			lngObjInternalId	= CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );

			// do not process empty attributes value collections
			if ( aAttrValues.Length == 0 ) {
				return;
			}

			// database call durchführen

			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();
			try {
				// The type id and every attribute id are pasted into the SQL text.
				CheckSqlIdentifierPart_ ( declTypeId );
				foreach ( AttrValueRecord attrValueRecord  in aAttrValues ) {
					CheckSqlIdentifierPart_ ( attrValueRecord.AttrDefId );
				}

				// S_XSRL_30326: execute database call (SQL: store all attribute values for specific object)
				StringBuilder	strBuilder	= new StringBuilder ();

				// The batch first checks that the object exists at all. If it does not, it raises
				// the error code that the handler below maps to this object's id. RETURN keeps the
				// write from running.
				strBuilder.Append ( "SET NOCOUNT ON\n" )
					.Append ( "\n" )
					.Append ( "IF NOT EXISTS\n" )
					.Append ( "  ( SELECT *\n" )
					.Append ( "    FROM t_objinst oi\n" )
					.Append ( "\t WHERE oi.c_id = @id )\n" )
					.Append ( "BEGIN\n" )
					.Append ( "\tRAISERROR('PDTX_INS_OBJCT_NEX', 16, 1)\n" )
					.Append ( "\tRETURN\n" )
					.Append ( "END\n" )
					.Append ( "\n" );
				// Upsert on the per-type table: update the existing row, or insert a row carrying
				// only the given attributes.
				strBuilder.Append ( "IF EXISTS ( SELECT * FROM t_xo_" + declTypeId + " oi WHERE oi.c_id = @id ) BEGIN\n" )
					.Append ( "    UPDATE t_xo_" + declTypeId + "\n" )
					.Append ( "    SET\n" );
				for ( int i = 0; i < aAttrValues.Length; i++ ) {
					// Columns and parameters are named after the attribute id, so an id listed
					// twice would name the same column twice.
					strBuilder.Append ( "        c_a_" + aAttrValues[ i ].AttrDefId + " = @value_" + aAttrValues[ i ].AttrDefId + ( i < aAttrValues.Length - 1 ? "," : "" ) + "\n" );
				}
				strBuilder.Append ( "    WHERE c_id = @id\n" )
					.Append ( "END ELSE BEGIN\n" )
					.Append ( "    INSERT INTO t_xo_" + declTypeId + "\n" )
					.Append ( "    (\n" )
					.Append ( "        c_id,\n" );
				// The column list and the VALUES list below are built from the same array in the
				// same order, so the two lists line up.
				for ( int i = 0; i < aAttrValues.Length; i++ ) {
					strBuilder.Append ( "        c_a_" + aAttrValues[ i ].AttrDefId + ( i < aAttrValues.Length - 1 ? "," : "" ) + "\n" );
				}
				strBuilder.Append ( "    )\n" )
					.Append ( "    VALUES\n" )
					.Append ( "    (\n" )
					.Append ( "        @id,\n" );
				for ( int i = 0; i < aAttrValues.Length; i++ ) {
					strBuilder.Append ( "        @value_" + aAttrValues[ i ].AttrDefId + ( i < aAttrValues.Length - 1 ? "," : "" ) + "\n" );
				}
				strBuilder.Append ( "    )\n" )
					.Append ( "END" );

				string strSQL = strBuilder.ToString ();
				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );
				foreach ( AttrValueRecord attrValueRecord  in aAttrValues ) {
					if ( attrValueRecord.ValueType == AttrValueType.String || attrValueRecord.ValueType == AttrValueType.Enum ) {
						AddSqlParameter_ ( objCmd, "@value_" + attrValueRecord.AttrDefId, xsbynebqtork, ( string ) attrValueRecord.AttrValue );
					} else if ( attrValueRecord.ValueType == AttrValueType.Bool ) {
						// Booleans are stored as 1 or 0 in the shared logical and integer type.
						AddSqlParameter_ ( objCmd, "@value_" + attrValueRecord.AttrDefId, xsbynebqtorl, ( long ) ( ( bool ) attrValueRecord.AttrValue != false ? 1 : 0 ) );
					} else if ( attrValueRecord.ValueType == AttrValueType.Integer ) {
						AddSqlParameter_ ( objCmd, "@value_" + attrValueRecord.AttrDefId, xsbynebqtorl, ( long ) attrValueRecord.AttrValue );
					} else if ( attrValueRecord.ValueType == AttrValueType.Real ) {
						AddSqlParameter_ ( objCmd, "@value_" + attrValueRecord.AttrDefId, xsbynebqtorm, ( double ) attrValueRecord.AttrValue );
					} else if ( attrValueRecord.ValueType == AttrValueType.DateTime ) {
						Microsoft.Data.SqlClient.SqlParameter parameter = AddSqlParameter_ ( objCmd, "@value_" + attrValueRecord.AttrDefId, xsbynebqtorn, ( DateTime ) attrValueRecord.AttrValue );
						// SQL Server datetime cannot hold dates before SqlDateTime.MinValue, so
						// earlier values are raised to that minimum.
						if ( ( DateTime ) attrValueRecord.AttrValue < ( DateTime ) System.Data.SqlTypes.SqlDateTime.MinValue ) {
							parameter.Value = System.Data.SqlTypes.SqlDateTime.MinValue;
						}
					} else {
						IceNetExceptionHandler.CheckAssertionAndThrowIceNetInternalException ( null,
							"CDatabaseImpl.ObjectSetAttrValues_Xpm: unknown attribute value type" );
					}
				}

				OpenSqlConnection_ ( iceNetSqlConnection );

				objCmd.ExecuteNonQuery ();
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				// Maps the error raised by the existence check to the object id; other failures
				// fall through to the generic report.
				CDatabaseImplHelper.ConvAndReport_OperatorException ( ex, "PDTX_INS_OBJCT_NEX", () => id );
				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				CloseSqlConnection_ ( iceNetSqlConnection );
			}
		}

		// removes explicitly attribute values, so that the object class's default attribute values apply
		public void ObjectRemoveAttrValues_Xpm ( string id, string declTypeId, AttrValueRecord[] aAttrValues ) {
			// check runtime state
			this.TraceFncApi ();

			// check argument
			IceNet_Params.CheckParam ( "id", id, true );
			IceNet_Params.CheckParam ( "declTypeId", declTypeId, true );
			IceNet_Params.CheckParam ( "aAttrValues", aAttrValues );

			// database call a gitt tatsählich
			this.CheckDatabaseUsageCondition ();				// check database usage condition

			// database call durch look up einer id durchführen

			int		lngObjInternalId	= CDatabaseImplHelper.GetDecodedId ( id, IceNet_Params.InvalidIdError_Id );


			// database call durchführen

			// do not process empty attributes value collections
			if ( aAttrValues.Length == 0 ) {
				return;
			}

			Microsoft.Data.SqlClient.SqlConnection		iceNetSqlConnection	= this.CreateSqlConnection_ ();
			try {
				// The type id and every attribute id are pasted into the SQL text; only the ids of
				// the records are used, not their values.
				CheckSqlIdentifierPart_ ( declTypeId );
				foreach ( AttrValueRecord attrValueRecord  in aAttrValues ) {
					CheckSqlIdentifierPart_ ( attrValueRecord.AttrDefId );
				}

				// S_XSRL_30326: execute database call (SQL: remove attribute values for specific object)
				StringBuilder	strBuilder	= new StringBuilder ();

				strBuilder.Append ( "SET NOCOUNT ON\n" )
					.Append ( "\n" )
					.Append ( "IF NOT EXISTS\n" )
					.Append ( "  ( SELECT *\n" )
					.Append ( "    FROM t_objinst oi\n" )
					.Append ( "\t WHERE oi.c_id = @id )\n" )
					.Append ( "BEGIN\n" )
					.Append ( "\tRAISERROR('PDTX_INS_OBJCT_NEX', 16, 1)\n" )
					.Append ( "\tRETURN\n" )
					.Append ( "END\n" )
					.Append ( "\n" );
				// If the object has no row in t_xo_<declType>, nothing is cleared and no error is
				// raised.
				strBuilder.Append ( "IF EXISTS ( SELECT * FROM t_xo_" + declTypeId + " oi WHERE oi.c_id = @id ) BEGIN\n" )
					.Append ( "    UPDATE t_xo_" + declTypeId + "\n" )
					.Append ( "    SET\n" );
				for ( int i = 0; i < aAttrValues.Length; i++ ) {
					// NULL marks the attribute as unassigned, which the read methods report as
					// missing.
					strBuilder.Append ( "        c_a_" + aAttrValues[ i ].AttrDefId + " = NULL" + ( i < aAttrValues.Length - 1 ? "," : "" ) + "\n" );
				}
				strBuilder.Append ( "    WHERE c_id = @id\n" )
					.Append ( "END" );

				string strSQL = strBuilder.ToString ();
				LogIceNetSQLText_ ( strSQL );
				Microsoft.Data.SqlClient.SqlCommand objCmd	= CreateSqlCommand_ ( iceNetSqlConnection );
				objCmd.CommandText					= strSQL;

				AddSqlParameter_ ( objCmd, "@id", xsbynebqtoqi, lngObjInternalId );

				OpenSqlConnection_ ( iceNetSqlConnection );

				objCmd.ExecuteNonQuery ();

				// immediately return the selected data; nothing to do
			} catch ( Core.Runtime.IceNetRuntimeException ) {
				// do not care about ...
				throw;
			} catch ( DatabaseImplException uex ) {
				// do not care about ...
				throw;
			} catch ( System.Exception ex ) {
				// Maps the error raised by the existence check to the object id.
				CDatabaseImplHelper.ConvAndReport_OperatorException ( ex, "PDTX_INS_OBJCT_NEX", () => id );
				CDatabaseImplHelper.ThrowOperatorException ( ex );
			} finally {
				CloseSqlConnection_ ( iceNetSqlConnection );
			}
		}

		// accepts only letters, digits and underscores in parts of table, column and parameter names
		private static void CheckSqlIdentifierPart_ ( string value ) {
			// Null or empty input returns without an exception.
			if ( string.IsNullOrEmpty ( value ) ) {
				return;
			}
			foreach ( char ch in value ) {
				// char.IsLetterOrDigit also accepts non-ASCII letters and digits.
				if ( !char.IsLetterOrDigit ( ch ) && ch != '_' ) {
					throw new ArgumentException ( "invalid identifier: " + value );
				}
			}
		}
	}
#pragma warning restore 169, 219, 414, 618
}
#pragma warning restore 618
#pragma warning restore 436
