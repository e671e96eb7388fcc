/*
 * Inserts one portlet definition and returns its generated key as a string. GetParameters supplies
 * the empty Parameters to fill. Compile returns a CompiledQuery whose Execute chooses SQL text by
 * the repository's database family, binds the name, display name, description and type with that
 * dialect's prefix, and reads back the key. No per-user position is computed, so each dialect is a
 * single insert plus key retrieval.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
namespace RaltaDor.IceNet.Web.Portal.Query
{
    public class CreatePortletQuery : IQuerySpecificationImpl
    {
        public IQueryParameters GetParameters()
        {
            return new Parameters();
        }

        public ICompiledQuery Compile(IDatabaseRepository pRepository)
        {
            return new CompiledQuery();
        }

        public class Parameters: IQueryParameters
        {
            /// <summary>
            /// Bound as Char with size 128 in every dialect, while DisplayName goes as String with
            /// size 64.
            /// </summary>
            public string Name;
            public string DisplayName;
            public string Description;
            /// <summary>
            /// Sent as a single Char of size 1 in all three branches.
            /// </summary>
            public string PortletType;
        }

        public class Result: IQueryResult
        {
            public string PortletId;
        }

        public class CompiledQuery: ICompiledQueryImpl
        {
            /// <summary>
            /// pParameters is cast straight to this class's Parameters. No value needs conversion,
            /// so Postgres binds the same four inputs as the other dialects.
            /// </summary>
            public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
            {
                Result vResult = new Result();

                if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = ORACLE;
                    pCommandFactory.AddInputParameter(vCom, ":name", ParameterType.Char, 128, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, ":dispname", ParameterType.String, 64, ((Parameters)pParameters).DisplayName);
                    pCommandFactory.AddInputParameter(vCom, ":descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, ":type", ParameterType.Char, 1, ((Parameters)pParameters).PortletType);
                    // The PL/SQL block writes sq_ptl_portlet.NEXTVAL into this slot and then
                    // inserts with it as c_id.
                    pCommandFactory.AddOutputParameter(vCom, ":id", ParameterType.Int, 4);
                    vCom.ExecuteNonQuery();

                    // The value must come back boxed as int for this cast, and it is turned into
                    // its decimal text.
                    vResult.PortletId = ((int)vCom.Parameters[":id"].Value).ToString();

                    vCom.Dispose();
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = MSSQL;
                    pCommandFactory.AddInputParameter(vCom, "@name", ParameterType.Char, 128, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, "@dispname", ParameterType.String, 64, ((Parameters)pParameters).DisplayName);
                    pCommandFactory.AddInputParameter(vCom, "@descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, "@type", ParameterType.Char, 1, ((Parameters)pParameters).PortletType);
                    // Receives SCOPE_IDENTITY(), the identity value produced by this INSERT in the
                    // current scope.
                    pCommandFactory.AddOutputParameter(vCom, "@id", ParameterType.Int, 4);
                    vCom.ExecuteNonQuery();

                    vResult.PortletId = ((int)vCom.Parameters["@id"].Value).ToString();

                    vCom.Dispose();
                } else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) {
                    DbCommand vCom = (DbCommand)(pCommandFactory.CreateCommand(pOpenConnection));
                    vCom.CommandType = CommandType.Text;
                    vCom.CommandText = POSTGRESQL;
                    pCommandFactory.AddInputParameter(vCom, "@name", ParameterType.Char, 128, ((Parameters)pParameters).Name);
                    pCommandFactory.AddInputParameter(vCom, "@dispname", ParameterType.String, 64, ((Parameters)pParameters).DisplayName);
                    pCommandFactory.AddInputParameter(vCom, "@descr", ParameterType.String, 256, ((Parameters)pParameters).Description);
                    pCommandFactory.AddInputParameter(vCom, "@type", ParameterType.Char, 1, ((Parameters)pParameters).PortletType);

                    // Without an output parameter, the key arrives as the single column of the row
                    // that RETURNING produces.
                    object vLastId = vCom.ExecuteScalar();
                    vResult.PortletId = ((int)vLastId).ToString() ;

                    vCom.Dispose();
                } else {
                    // Unsupported families fail here without touching the database.
                    throw new ApplicationException("Database implementation not supported by query " );
                }

                return vResult;
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }
			/// <summary>
			/// Fetches the sequence value into :id first so that the same number becomes c_id in
			/// the insert, all in one round trip.
			/// </summary>
			internal static string ORACLE = (@"BEGIN

    SELECT sq_ptl_portlet.NEXTVAL
    INTO   :id
    FROM   dual;

    INSERT	INTO t_ptl_portlet(c_id, c_dispname, c_name, c_descr, c_type)
    VALUES                   ( :id,  :dispname,  :name,  :descr,  :type);

END;
").Replace("\r","");				
			internal static string MSSQL = (@"INSERT	INTO t_ptl_portlet (c_name, c_dispname, c_descr, c_type)
VALUES                    ( @name,  @dispname,  @descr,  @type)

SET @id = SCOPE_IDENTITY()
").Replace("\r","");				
			/// <summary>
			/// RETURNING c_id hands the key back as a result row instead of through an output
			/// parameter.
			/// </summary>
			internal static string POSTGRESQL = (@"INSERT	INTO t_ptl_portlet (c_name, c_dispname, c_descr, c_type)
VALUES                    ( @name,  @dispname,  @descr,  @type)
RETURNING c_id;
").Replace("\r","");				

        }
    }
}
