/*
 * Lists the names of user parties that reach at least a minimum authorization level on a named
 * profile. The query runs from t_partyinfo, restricted by t_party to c_type 'U'. It goes through
 * t_member_cache to the parties whose t_sys_acl entries carry the level, and then to t_sys_auth to
 * match the profile name. DISTINCT collapses a user reached through several memberships or ACL
 * rows into one name. The Oracle SQL uses colon placeholders, SQL Server and Postgres share an
 * at-sign version, and other families reach the runtime error call.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

public class ProfileAuthorizationQuerySpecification : IQuerySpecificationImpl
{
    public IQueryParameters GetParameters()
    {
        return new ProfileAuthorizationParameters();
    }

    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
        return new ProfileAuthorizationCompiledQuery();
    }

    public class ProfileAuthorizationParameters : IQueryParameters
    {
        public string ProfileName;
        /// <summary>
        /// Inclusive threshold: a value of 3 matches ACL rows with c_auth 3 or higher.
        /// </summary>
        public int MinAuthLevel;
    }

    public class ProfileAuthorizationResult : IQueryResult
    {
        /// <summary>
        /// One entry per distinct name, in whatever order the database returns, since the SQL has
        /// no ORDER BY.
        /// </summary>
        public List<string> Users = new List<string>();
    }

    public class ProfileAuthorizationCompiledQuery : ICompiledQueryImpl
    {
        public IQueryParameters GetParameters()
        {
            return new ProfileAuthorizationParameters();
        }

        public IQueryResult Execute(IDatabaseRepository pRepository, System.Data.IDbConnection pOpenConnection, 
                                     ICommandFactory pCommandFactory, IQueryParameters pParameters)
        {
            var result = new ProfileAuthorizationQuerySpecification.ProfileAuthorizationResult();
            if(pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle) 
            {
                // The membership hop links mc.c_userid to the user and mc.c_partyid to the party
                // named on the ACL row. A user therefore qualifies through any party listed
                // against them in t_member_cache, not only through ACL rows on their own id.
                string query = @"
                    SELECT DISTINCT pi.c_name
                    FROM       t_partyinfo    pi
                    INNER JOIN t_party        p  ON pi.c_id      = p.c_id       AND p.c_type = 'U'
                    INNER JOIN t_member_cache mc ON pi.c_id      = mc.c_userid
                    INNER JOIN t_sys_acl      sa ON mc.c_partyid = sa.c_partyid AND sa.c_auth >= :min_auth
                    INNER JOIN t_sys_auth     pf ON sa.c_authid  = pf.c_id
                    WHERE pf.c_name = :profile_name";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                // Both parameters come from a cast that throws InvalidCastException unless they
                // are ProfileAuthorizationParameters; the profile name is bound with a size of
                // 128.
                pCommandFactory.AddInputParameter(command, ":profile_name", ParameterType.String, 128, ((ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters)pParameters).ProfileName);
                pCommandFactory.AddInputParameter(command, ":min_auth", ParameterType.Int, 4, ((ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters)pParameters).MinAuthLevel);
                using(var reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        // An empty reader leaves Users empty rather than null.
                        result.Users.Add(reader.GetString(0));
                    }
                }
            }
            else if(pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer || 
                    pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres) 
            {
                // Identical to the Oracle SQL apart from the placeholder prefix.
                string query = @"
                    SELECT DISTINCT pi.c_name
                    FROM       t_partyinfo    pi
                    INNER JOIN t_party        p  ON pi.c_id      = p.c_id       AND p.c_type = 'U'
                    INNER JOIN t_member_cache mc ON pi.c_id      = mc.c_userid
                    INNER JOIN t_sys_acl      sa ON mc.c_partyid = sa.c_partyid AND sa.c_auth >= @min_auth
                    INNER JOIN t_sys_auth     pf ON sa.c_authid  = pf.c_id
                    WHERE pf.c_name = @profile_name";  
                var command = pCommandFactory.CreateCommand(pOpenConnection);
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = query;
                pCommandFactory.AddInputParameter(command, "@profile_name", ParameterType.String, 128, ((ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters)pParameters).ProfileName);
                pCommandFactory.AddInputParameter(command, "@min_auth", ParameterType.Int, 4, ((ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters)pParameters).MinAuthLevel);
                using(var reader = command.ExecuteReader())
                {
                    while(reader.Read())
                    {
                        result.Users.Add(reader.GetString(0));
                    }
                }
            }
            else
            {
                ExceptionHelper.ThrowRuntimeError1001(null, "Database implementation not supported by GetUsersWithProfileAuthorizationQuerySpecification");
            }
            return result;
        }
    }
}
