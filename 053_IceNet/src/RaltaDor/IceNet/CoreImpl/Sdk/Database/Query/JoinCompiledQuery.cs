/*
 * Runs a precompiled join query against SQL Server, Oracle or Postgres and returns the rows as a
 * DbTable whose columns follow the specification's field list. Execute picks one of two SQL texts,
 * binds parameters through IQueryParametersImpl.SetParameterValues, then reads each reader row
 * field by field, turning raw column values into strings, numbers, flags, converted timestamps or
 * ObjectRecord instances. After reading, PostExecuteRelTypeFig rewrites some Id values in place,
 * and QueryImplUtils.ResolveObjectRecords runs only when an ObjectRecord was produced.
 * GetConstraintByParamName is a static lookup over a specification's paths, steps and constraints
 * by parameter name.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using System.Data;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Database.Query {
	/// <summary>
	/// Holds a join specification with its SQL and the per-field value types; the instance is read
	/// but not changed by Execute.
	/// </summary>
	internal class JoinCompiledQuery : ICompiledQueryImpl {
		/// <summary>
		/// Supplies the field list, the name used in logs and errors, and the paths read by
		/// PostExecuteRelTypeFig.
		/// </summary>
		internal JoinQuerySpecification mSpec;
		/// <summary>
		/// Stored by the constructor; Execute and PostExecuteRelTypeFig read mSpec, not this one.
		/// </summary>
		internal JoinQuerySpecification mSpecAuth;
		/// <summary>
		/// SQL text run when the parameters' SkipAuthCheck is false.
		/// </summary>
		internal string mSQL;
		/// <summary>
		/// SQL text run when the parameters' SkipAuthCheck is true.
		/// </summary>
		internal string mSQLAuth;
		/// <summary>
		/// One value type per result field, matched to mSpec.Fields by index, so it needs at least
		/// as many entries as there are fields.
		/// </summary>
		internal List<AttrValueType> mParamDBTypes;
		/// <summary>
		/// Passed unchanged to SetParameterValues for each execution.
		/// </summary>
		internal QueryParameterMap mCompileState;

		/// <summary>
		/// Stores all arguments as given, with no checks for null or for a match in count between
		/// fields and types.
		/// </summary>
		internal JoinCompiledQuery( JoinQuerySpecification aSpec, JoinQuerySpecification aSpecAuth, string aSQL, string aSQLAuth,
			QueryParameterMap aCompileState, List<AttrValueType> aParamDBTypes ) {
			mSpec = aSpec;
			mSpecAuth = aSpecAuth;
			mSQL = aSQL;
			mSQLAuth = aSQLAuth;
			mCompileState = aCompileState;
			mParamDBTypes = aParamDBTypes;
		}

		/// <summary>
		/// The parameters must be a JoinQueryParameters; otherwise the cast on the next line fails
		/// with InvalidCastException. The three database branches differ only in a few reads, so a
		/// change to the read logic usually has to be made in each branch.
		/// </summary>
		public IQueryResult Execute( IDatabaseRepository aRepo, IDbConnection aConn, ICommandFactory aCommandFactory, IQueryParameters aParams ) {
			JoinQueryParameters vJoinParams = (JoinQueryParameters)aParams;

			// SkipAuthCheck true runs mSQLAuth; false runs mSQL.
			string vSQL = vJoinParams.SkipAuthCheck ? mSQLAuth : mSQL;
			String vAlias = "q_0_";
			// The parameter dump is built only when debug logging is on, so its cost is skipped
			// otherwise.
			if ( mLog.IsDebugEnabled ) {
				System.Text.StringBuilder vParamStr = new System.Text.StringBuilder();
				((IQueryParametersImpl)aParams).Dump( vParamStr, mSpec, 0 );
				mLog.Debug( "JoinCompiledQuery.Execute(...); Query: [" + mSpec.Name + "]; SQL:\n\n" + vSQL + "\nParameters:\n\n" + vParamStr.ToString() );
			}

			// Stays null only when the database family is none of the three handled below.
			DbTable vResult = 	null;
			// SQL Server branch: bind, build typed columns, read rows, then post-process.
			if ( aRepo.Database.DatabaseFamily == DatabaseFamily.SqlServer ) {
				IDbCommand vCommand = aCommandFactory.CreateCommand( aConn );
				vCommand.CommandType = CommandType.Text;
				vCommand.CommandText = vSQL;
				((IQueryParametersImpl)aParams).SetParameterValues( aRepo, vCommand, aCommandFactory, mSpec, vAlias, mCompileState );

				// Column names come from the specification fields and types from mParamDBTypes at
				// the same index, e.g. field 0 "Title" with type String yields column ("Title",
				// String).
				DbTableColumn[] vResultColumns = new DbTableColumn[mSpec.Fields.Count];
				for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
					String vColumnName = mSpec.Fields[i].Name;
					AttrValueType vValueType = mParamDBTypes[i];
					vResultColumns[i] = new DbTableColumn( vColumnName, vValueType );
				}
				vResult = new DbTable( vResultColumns );

				// Set only when at least one row holds an ObjectRecord, so an empty result never
				// triggers ResolveObjectRecords.
				bool vHasObjectColumn = false;
				mLog.DebugFormat( "...executing SQL:\n\n{0}", vCommand.CommandText );
				using ( IDataReader vDataReader = vCommand.ExecuteReader() ) {
					while ( vDataReader.Read() ) {
						// One slot per specification field, not per reader column; a slot left
						// unset stays null.
						object[] vItems = new object[mSpec.Fields.Count];
						// Reader column index, which runs ahead of the field index i whenever an
						// Object field has been read.
						int vItemIdx = 0;
						for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
							// Only the first reader column of a field is tested; for an Object
							// field that is the object id column.
							if ( !vDataReader.IsDBNull( vItemIdx ) ) {
								// Checked before the field type, so a counted field is read as
								// Int32 whatever its FieldType is.
								if ( mSpec.Fields[i].Aggregation == Aggregation.Count ) {
									vItems[i] = vDataReader.GetInt32( vItemIdx );
								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Id ||
									mSpec.Fields[i].FieldType == JoinFieldType.TypeId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderParentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentVaultId ) {

									// Id-like values are stored as invariant-culture strings, e.g.
									// 42 becomes "42"; PostExecuteRelTypeFig casts Id values to
									// string and depends on this.
									vItems[i] = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Alias ||
									mSpec.Fields[i].FieldType == JoinFieldType.Name ||
									mSpec.Fields[i].FieldType == JoinFieldType.Description ||
									mSpec.Fields[i].FieldType == JoinFieldType.CreatedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentFilename ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentUuid ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentChecksum ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeDisplayName ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedByLogin
									) {

									vItems[i] = vDataReader.GetString( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Position ||
									mSpec.Fields[i].FieldType == JoinFieldType.PositionAlt ) {

									// Positions are read as Int32 but stored widened to long, so
									// callers see the same type as for Int64 fields.
									vItems[i] = (long)vDataReader.GetInt32( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.ContentVersion ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentSize ) {

									// Version and size are read as Int64 straight away.
									vItems[i] = vDataReader.GetInt64( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.CreatedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedOn ) {

									// The timestamp goes through qwqhkk.pypmtc before storage, as
									// with every other date read in this method.
									vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Attribute ) {
									// Attribute values are read by the column's declared value
									// type from mParamDBTypes, not by the reader's column type; a
									// value type outside these five leaves the slot null.
									if ( vResultColumns[i].ValueType == AttrValueType.String || vResultColumns[i].ValueType == AttrValueType.Enum ) {
										vItems[i] = vDataReader.GetString( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Bool ) {
										// Booleans are read as a number: 0 gives false, any other
										// value, e.g. 1 or -1, gives true.
										vItems[i] = (vDataReader.GetInt64( vItemIdx ) != 0);
									} else if ( vResultColumns[i].ValueType == AttrValueType.Integer ) {
										vItems[i] = vDataReader.GetInt64( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Real ) {
										// On SQL Server real numbers are read through the command
										// factory; the Oracle and Postgres branches call GetDouble
										// directly.
										vItems[i] = aCommandFactory.ReadDouble( vDataReader, vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.DateTime ) {
										vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );
									}

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Object ) {
									// An Object field spans eleven consecutive reader columns at
									// offsets 0 to 10: id, name, description, folder id, type id,
									// creator, creation time, changer, change time, lock holder,
									// lock time.
									ObjectRecord vObjRecord = new ObjectRecord();
									vObjRecord.ObjId = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.Name = vDataReader.GetString( vItemIdx + 1 );
									// A null description becomes an empty string in this branch.
									vObjRecord.Description = vDataReader.IsDBNull( vItemIdx + 2 ) ? "" : vDataReader.GetString( vItemIdx + 2 );
									vObjRecord.FolderId = vDataReader.GetInt32( vItemIdx + 3 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.TypeId = vDataReader.GetInt32( vItemIdx + 4 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.CreatedBy = vDataReader.GetString( vItemIdx + 5 );
									vObjRecord.CreatedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 6 ) );
									vObjRecord.ChangedBy = vDataReader.GetString( vItemIdx + 7 );
									vObjRecord.ChangedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 8 ) );
									// An unlocked object gets an empty LockedBy string rather than
									// null.
									vObjRecord.LockedBy = vDataReader.IsDBNull( vItemIdx + 9 ) ? "" : vDataReader.GetString( vItemIdx + 9 );
									// An unlocked object gets qwqhkk.sjfjjl instead
									// of a null timestamp.
									vObjRecord.LockedOn = vDataReader.IsDBNull( vItemIdx + 10 ) ? qwqhkk.sjfjjl : qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 10 ) );
									vItems[i] = vObjRecord;
									vHasObjectColumn = true;
								} else {
									// Any field type not covered above is reported through
									// ThrowDatabaseError4701 naming the query and the field.
									ExceptionHelper.ThrowDatabaseError4701( null, mSpec.Name, "JoinCompiledQuery.Execute: result field [Name=" + mSpec.Fields[i].Name + "] type mismatch." );
								}
							} else {
								// null value
								if ( mSpec.Fields[i].FieldType == JoinFieldType.Name ) {
									// In this branch a null Name becomes an empty string; null
									// values of every other type leave their slot null.
									vItems[i] = "";
								}
							}
							// Advances past the columns this field used, e.g. fields [Id, Object,
							// Name] read reader columns 0, 1 to 11, and 12.
							vItemIdx += (mSpec.Fields[i].FieldType == JoinFieldType.Object ? 11 : 1);
						}
						// Rows are added in reader order, so any ordering comes from the SQL.
						vResult.Rows.Add( new DbTableRow( vItems ) );
					}
				}
				// Runs after all rows are read, since it rewrites whole columns of the finished
				// table.
				PostExecuteRelTypeFig( aRepo, vResult );
				// Skipped entirely when no row carried an ObjectRecord.
				if ( vHasObjectColumn ) {
					// fill-in schema IDs
					QueryImplUtils.ResolveObjectRecords( aRepo, vResult );
				}

			} else if ( aRepo.Database.DatabaseFamily == DatabaseFamily.Oracle ) {
				// Oracle branch; same steps as SQL Server, except that Real attributes use
				// GetDouble and null values are not replaced.
				IDbCommand vCommand = aCommandFactory.CreateCommand( aConn  );
				vCommand.CommandType = CommandType.Text;
				vCommand.CommandText = vSQL;
				((IQueryParametersImpl)aParams).SetParameterValues( aRepo, vCommand, aCommandFactory, mSpec, vAlias, mCompileState );

				DbTableColumn[] vResultColumns = new DbTableColumn[mSpec.Fields.Count];
				for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
					String vColumnName = mSpec.Fields[i].Name;
					AttrValueType vValueType = mParamDBTypes[i];
					vResultColumns[i] = new DbTableColumn( vColumnName, vValueType );
				}
				// Same column layout as the SQL Server branch, taken from mSpec.Fields and
				// mParamDBTypes.
				vResult = new DbTable( vResultColumns );

				bool vHasObjectColumn = false;
				mLog.DebugFormat( "...executing SQL:\n\n{0}", vCommand.CommandText );
				using ( IDataReader vDataReader = vCommand.ExecuteReader() ) {
					while ( vDataReader.Read() ) {
						object[] vItems = new object[mSpec.Fields.Count];
						int vItemIdx = 0;
						for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
							if ( !vDataReader.IsDBNull( vItemIdx ) ) {
								if ( mSpec.Fields[i].Aggregation == Aggregation.Count ) {
									vItems[i] = vDataReader.GetInt32( vItemIdx );
								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Id ||
									mSpec.Fields[i].FieldType == JoinFieldType.TypeId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderParentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentVaultId ) {

									vItems[i] = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Alias ||
									mSpec.Fields[i].FieldType == JoinFieldType.Name ||
									mSpec.Fields[i].FieldType == JoinFieldType.Description ||
									mSpec.Fields[i].FieldType == JoinFieldType.CreatedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentFilename ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentUuid ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentChecksum ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeDisplayName ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedByLogin
									) {

									vItems[i] = vDataReader.GetString( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Position ||
									mSpec.Fields[i].FieldType == JoinFieldType.PositionAlt ) {

									vItems[i] = (long)vDataReader.GetInt32( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.ContentVersion ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentSize ) {

									vItems[i] = vDataReader.GetInt64( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.CreatedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedOn ) {

									vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Attribute ) {
									if ( vResultColumns[i].ValueType == AttrValueType.String || vResultColumns[i].ValueType == AttrValueType.Enum ) {
										vItems[i] = vDataReader.GetString( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Bool ) {
										vItems[i] = (vDataReader.GetInt64( vItemIdx ) != 0);
									} else if ( vResultColumns[i].ValueType == AttrValueType.Integer ) {
										vItems[i] = vDataReader.GetInt64( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Real ) {
										// Reads the real value directly from the reader.
										vItems[i] = vDataReader.GetDouble( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.DateTime ) {
										vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );
									}

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Object ) {
									ObjectRecord vObjRecord = new ObjectRecord();
									vObjRecord.ObjId = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.Name = vDataReader.GetString( vItemIdx + 1 );
									// Description is read here without a null test, unlike the
									// lock columns below.
									vObjRecord.Description = vDataReader.GetString( vItemIdx + 2 );
									vObjRecord.FolderId = vDataReader.GetInt32( vItemIdx + 3 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.TypeId = vDataReader.GetInt32( vItemIdx + 4 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.CreatedBy = vDataReader.GetString( vItemIdx + 5 );
									vObjRecord.CreatedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 6 ) );
									vObjRecord.ChangedBy = vDataReader.GetString( vItemIdx + 7 );
									vObjRecord.ChangedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 8 ) );
									vObjRecord.LockedBy = vDataReader.IsDBNull( vItemIdx + 9 ) ? "" : vDataReader.GetString( vItemIdx + 9 );
									vObjRecord.LockedOn = vDataReader.IsDBNull( vItemIdx + 10 ) ? qwqhkk.sjfjjl : qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 10 ) );
									vItems[i] = vObjRecord;
									vHasObjectColumn = true;
								} else {
									ExceptionHelper.ThrowDatabaseError4701( null, mSpec.Name, "JoinCompiledQuery.Execute: result field [Name=" + mSpec.Fields[i].Name + "] type mismatch." );
								}
							}
							// Same column advance as in the SQL Server branch: eleven for an
							// Object field, one otherwise.
							vItemIdx += (mSpec.Fields[i].FieldType == JoinFieldType.Object ? 11 : 1);
						}
						vResult.Rows.Add( new DbTableRow( vItems ) );
					}
				}
				PostExecuteRelTypeFig( aRepo, vResult );
				if ( vHasObjectColumn ) {
					// fill-in schema IDs
					QueryImplUtils.ResolveObjectRecords( aRepo, vResult );
				}

			} else if ( aRepo.Database.DatabaseFamily == DatabaseFamily.Postgres ) {
				// Postgres branch; it follows the Oracle branch step for step.
				IDbCommand vCommand = aCommandFactory.CreateCommand( aConn  );
				vCommand.CommandType = CommandType.Text;
				vCommand.CommandText = vSQL;
				((IQueryParametersImpl)aParams).SetParameterValues( aRepo, vCommand, aCommandFactory, mSpec, vAlias, mCompileState );

				DbTableColumn[] vResultColumns = new DbTableColumn[mSpec.Fields.Count];
				for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
					String vColumnName = mSpec.Fields[i].Name;
					AttrValueType vValueType = mParamDBTypes[i];
					vResultColumns[i] = new DbTableColumn( vColumnName, vValueType );
				}
				vResult = new DbTable( vResultColumns );

				bool vHasObjectColumn = false;
				mLog.DebugFormat( "...executing SQL:\n\n{0}", vCommand.CommandText );
				using ( IDataReader vDataReader = vCommand.ExecuteReader() ) {
					while ( vDataReader.Read() ) {
						object[] vItems = new object[mSpec.Fields.Count];
						int vItemIdx = 0;
						for ( int i = 0; i < mSpec.Fields.Count; i++ ) {
							if ( !vDataReader.IsDBNull( vItemIdx ) ) {
								if ( mSpec.Fields[i].Aggregation == Aggregation.Count ) {
									vItems[i] = vDataReader.GetInt32( vItemIdx );
								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Id ||
									mSpec.Fields[i].FieldType == JoinFieldType.TypeId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderParentId ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentVaultId ) {

									vItems[i] = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Alias ||
									mSpec.Fields[i].FieldType == JoinFieldType.Name ||
									mSpec.Fields[i].FieldType == JoinFieldType.Description ||
									mSpec.Fields[i].FieldType == JoinFieldType.CreatedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedByLogin ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentFilename ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentUuid ||
									mSpec.Fields[i].FieldType == JoinFieldType.FolderName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeName ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentChecksum ||
									mSpec.Fields[i].FieldType == JoinFieldType.ObjTypeDisplayName ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedByLogin
									) {

									vItems[i] = vDataReader.GetString( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Position ||
									mSpec.Fields[i].FieldType == JoinFieldType.PositionAlt ) {

									vItems[i] = (long)vDataReader.GetInt32( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.ContentVersion ||
									mSpec.Fields[i].FieldType == JoinFieldType.ContentSize ) {

									vItems[i] = vDataReader.GetInt64( vItemIdx );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.CreatedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.ModifiedOn ||
									mSpec.Fields[i].FieldType == JoinFieldType.LockedOn ) {

									vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Attribute ) {
									if ( vResultColumns[i].ValueType == AttrValueType.String || vResultColumns[i].ValueType == AttrValueType.Enum ) {
										vItems[i] = vDataReader.GetString( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Bool ) {
										vItems[i] = (vDataReader.GetInt64( vItemIdx ) != 0);
									} else if ( vResultColumns[i].ValueType == AttrValueType.Integer ) {
										vItems[i] = vDataReader.GetInt64( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.Real ) {
										// Reads the real value directly from the reader, as in the
										// Oracle branch.
										vItems[i] = vDataReader.GetDouble( vItemIdx );
									} else if ( vResultColumns[i].ValueType == AttrValueType.DateTime ) {
										vItems[i] = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx ) );
									}

								} else if ( mSpec.Fields[i].FieldType == JoinFieldType.Object ) {
									ObjectRecord vObjRecord = new ObjectRecord();
									vObjRecord.ObjId = vDataReader.GetInt32( vItemIdx ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.Name = vDataReader.GetString( vItemIdx + 1 );
									vObjRecord.Description = vDataReader.GetString( vItemIdx + 2 );
									vObjRecord.FolderId = vDataReader.GetInt32( vItemIdx + 3 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.TypeId = vDataReader.GetInt32( vItemIdx + 4 ).ToString( System.Globalization.CultureInfo.InvariantCulture );
									vObjRecord.CreatedBy = vDataReader.GetString( vItemIdx + 5 );
									vObjRecord.CreatedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 6 ) );
									vObjRecord.ChangedBy = vDataReader.GetString( vItemIdx + 7 );
									vObjRecord.ChangedOn = qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 8 ) );
									vObjRecord.LockedBy = vDataReader.IsDBNull( vItemIdx + 9 ) ? "" : vDataReader.GetString( vItemIdx + 9 );
									vObjRecord.LockedOn = vDataReader.IsDBNull( vItemIdx + 10 ) ? qwqhkk.sjfjjl : qwqhkk.pypmtc( vDataReader.GetDateTime( vItemIdx + 10 ) );
									vItems[i] = vObjRecord;
									vHasObjectColumn = true;
								} else {
									ExceptionHelper.ThrowDatabaseError4701( null, mSpec.Name, "JoinCompiledQuery.Execute: result field [Name=" + mSpec.Fields[i].Name + "] type mismatch." );
								}
							}
							// Same column advance: eleven for an Object field, one otherwise.
							vItemIdx += (mSpec.Fields[i].FieldType == JoinFieldType.Object ? 11 : 1);
						}
						vResult.Rows.Add( new DbTableRow( vItems ) );
					}
				}
				PostExecuteRelTypeFig( aRepo, vResult );
				if ( vHasObjectColumn ) {
					// fill-in schema IDs
					QueryImplUtils.ResolveObjectRecords( aRepo, vResult );
				}
				
			} else {
				// Database families other than the three above are reported here.
				ExceptionHelper.ThrowDatabaseError4701( null, mSpec.Name, "Database implementation not supported by JoinQuery." );
			}

			// Null only when the family was not handled.
			return vResult;
		}

		/// <summary>
		/// Derived objects are constructed as [RelType ID].[derived object].
		/// </summary>
		/// <param name="aRepo">repository</param>
		/// <param name="aTable">operation result</param>
		private void PostExecuteRelTypeFig( IDatabaseRepository aRepo, DbTable aTable ) {
			// Scans every field, but only Id fields of object items are rewritten.
			for ( int vFieldIdx = 0; vFieldIdx < mSpec.Fields.Count; vFieldIdx++ ) {
				if ( mSpec.Fields[vFieldIdx].ItemType == JoinItemType.Object && mSpec.Fields[vFieldIdx].FieldType == JoinFieldType.Id ) {
					IRelType vExtendedRel = null;
					// With no extra steps the relation type comes from the path and step the field
					// refers to; otherwise it comes from the last extra step.
					if ( mSpec.Fields[vFieldIdx].AddSteps == null || mSpec.Fields[vFieldIdx].AddSteps.Count == 0 ) {
						vExtendedRel = aRepo.GetRelTypeByName( mSpec.Paths[mSpec.Fields[vFieldIdx].PathRefIndex].Steps[mSpec.Fields[vFieldIdx].StepRefIndex].RelTypeName );
					} else {
						vExtendedRel = aRepo.GetRelTypeByName( mSpec.Fields[vFieldIdx].AddSteps[mSpec.Fields[vFieldIdx].AddSteps.Count-1].RelTypeName );
					}
					// Only extended relation types cause a rewrite; others leave the column as
					// read.
					if ( aRepo.IsExtended( vExtendedRel ) ) {
						foreach ( DbTableRow vRow in aTable.Rows ) {
							// Null values are left null; others become "<relTypeId>.<id>", e.g.
							// rel type Id 7 and value "42" give "7.42"; the string cast relies on
							// Execute storing Id values as strings.
							if ( ((object[])vRow.Items)[vFieldIdx] != null ) {
								((object[])vRow.Items)[vFieldIdx] = vExtendedRel.Id + "." + (string)((object[])vRow.Items)[vFieldIdx];
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Hands the call straight to the specification, so callers get mSpec's parameter object,
		/// which Execute later casts to JoinQueryParameters.
		/// </summary>
		public IQueryParameters GetParameters() {
			return mSpec.GetParameters();
		}

		/// <summary>
		/// Matches a constraint when either of its two parameter names equals the given name.
		/// </summary>
		internal static JoinConstraint GetConstraintByParamName( RaltaDor.IceNet.Core.Database.Query.JoinQuerySpecification aJoinSpec, string aParameterName ) {
			JoinConstraint vFoundConstraint = null;
			foreach ( JoinPath vPath in aJoinSpec.Paths ) {
				foreach ( JoinStep vStep in vPath.Steps ) {
					foreach ( JoinConstraint vConstraint in vStep.Constraints ) {
						// No early exit, so when several constraints match, the last one visited
						// across all paths and steps wins, e.g. matches in path 0 and path 1 give
						// the path 1 constraint.
						if ( vConstraint.Parameter0Name == aParameterName || vConstraint.Parameter1Name == aParameterName ) {
							vFoundConstraint = vConstraint;
						}
					}
				}
			}
			// No match is reported through ThrowDatabaseError4701 naming the specification and the
			// parameter.
			if ( vFoundConstraint == null ) {
				ExceptionHelper.ThrowDatabaseError4701( null, aJoinSpec.Name, "Constraint parameter name [" + aParameterName + "] not found in specification" );
			}
			return vFoundConstraint;
		}
		
		/// <summary>
		/// A single logger shared by all instances, obtained from qwqhmi.semqkr with the category
		/// "ic.db.qy".
		/// </summary>
		internal static readonly ILogger mLog = qwqhmi.semqkr( "ic.db.qy" );

	}
}
