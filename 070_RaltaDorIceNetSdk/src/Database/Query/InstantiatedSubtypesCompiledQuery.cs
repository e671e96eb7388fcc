/*
 * Runs the instantiated-subtypes query by hand over an open connection. Execute chooses the
 * placeholder style by database family, binds the object type and folder IDs as integers parsed
 * from the string parameters, and copies each reader row into a three-column DbTable of strings.
 * The SQL comes from m_sql, which Execute reads but nothing here assigns, so it has to be set
 * before Execute runs.
 */
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using System;
using System.Data;
using System.Data.Common;
using System.Globalization;



namespace RaltaDor.IceNet.Sdk.Database.Query {
    internal class InstantiatedSubtypesCompiledQuery : ICompiledQueryImpl {
        /// <summary>
        /// Written with @ placeholders; the Oracle branch turns them into colon markers.
        /// </summary>
        internal System.String m_sql;
        public InstantiatedSubtypesCompiledQuery() : base() {
        }
        public IQueryParameters GetParameters() {
            return new InstantiatedSubtypesQueryParameters();
        }
        public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters) {
            // The as cast yields null for any other parameter type, so the first ID access then
            // throws NullReferenceException.
            InstantiatedSubtypesQueryParameters queryParameters = (pParameters as InstantiatedSubtypesQueryParameters);
            DbTable result = null;
            if ((pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)) {
                IDbCommand cmdInstantiatedSubtypes = pCommandFactory.CreateCommand(pOpenConnection);
                // Oracle bind variables use a colon, so every @ in the text becomes a colon,
                // turning @objtypeid into :objtypeid.
                cmdInstantiatedSubtypes.CommandText = m_sql.Replace("@", ":");
                // int.Parse throws FormatException for a non-numeric ID and OverflowException
                // beyond the Int32 range; "42" binds as 42.
                pCommandFactory.AddInputParameter(cmdInstantiatedSubtypes, ":objtypeid", ParameterType.Int, 4, int.Parse(queryParameters.ObjTypeId));
                pCommandFactory.AddInputParameter(cmdInstantiatedSubtypes, ":folderid", ParameterType.Int, 4, int.Parse(queryParameters.FolderId));
                using (var dr = cmdInstantiatedSubtypes.ExecuteReader()) {
                    result = (new DbTable(new DbTableColumn[] {
                                        new DbTableColumn("ObjTypeId", AttrValueType.String),
                                        new DbTableColumn("ObjTypeName", AttrValueType.String),
                                        new DbTableColumn("ObjTypeDisplayName", AttrValueType.String)}));
                    while (dr.Read()) {
                        // The integer ID is turned back into an invariant-culture string, 42 to
                        // "42", to match the String column type declared for ObjTypeId.
                        Object[] values = new Object[] {
                                dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                                dr.GetString(1),
                                dr.GetString(2)};
                        result.Rows.Add(new DbTableRow(values));
                    }
                }
            } else if ((pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)) {
                IDbCommand cmdInstantiatedSubtypes = pCommandFactory.CreateCommand(pOpenConnection);
                cmdInstantiatedSubtypes.CommandText = m_sql;
                pCommandFactory.AddInputParameter(cmdInstantiatedSubtypes, "@objtypeid", ParameterType.Int, 4, int.Parse(queryParameters.ObjTypeId));
                pCommandFactory.AddInputParameter(cmdInstantiatedSubtypes, "@folderid", ParameterType.Int, 4, int.Parse(queryParameters.FolderId));
                using (var dr = cmdInstantiatedSubtypes.ExecuteReader()) {
                    result = (new DbTable(new DbTableColumn[] {
                                        new DbTableColumn("ObjTypeId", AttrValueType.String),
                                        new DbTableColumn("ObjTypeName", AttrValueType.String),
                                        new DbTableColumn("ObjTypeDisplayName", AttrValueType.String)}));
                    while (dr.Read()) {
                        Object[] values = new Object[] {
                                dr.GetInt32(0).ToString(CultureInfo.InvariantCulture),
                                dr.GetString(1),
                                dr.GetString(2)};
                        result.Rows.Add(new DbTableRow(values));
                    }
                }
            } else {
                // Any family other than Oracle and SqlServer fails here, before a command is
                // created.
                throw new ArgumentException("Unsupported Database Provider");
            }
            // A query with no matching rows returns an empty DbTable, not null.
            return result;
        }
    }
}
