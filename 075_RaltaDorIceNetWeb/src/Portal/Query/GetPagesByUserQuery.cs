/*
 * Lists the portal pages whose owner column matches a given user id, ordered by page position. The
 * database families share one SQL template, and string.Format puts each family's bind prefix in
 * front of userid. Oracle gets :userid, while SQL Server and Postgres get @userid. Every branch
 * passes the user id unparsed as a 16-byte Blob parameter. Each row becomes a PageInfo whose
 * integer id is rendered as text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
  public class GetPagesByUserQuery : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
      /// <summary>
      /// Execute passes this value to the command as it is, without parsing or checking it.
      /// </summary>
      public string UserId;
    }

    public class Result : IQueryResult
    {
      /// <summary>
      /// Pages are appended in c_pos order, and the list stays empty when the user owns no pages.
      /// </summary>
      public List<PageInfo> Pages = new List<PageInfo>();
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      /// <summary>
      /// {0} is the only format slot and holds the placeholder prefix. The SQL has no other braces,
      /// so string.Format leaves the rest unchanged; any brace added to the SQL would have to be
      /// doubled.
      /// </summary>
      internal static string sqlTemplate =
      "SELECT\t\tpp.c_id,\n"+
      "\t\t\tpp.c_name,\n"+
      "\t\t\tpp.c_descr\n"+
      "FROM\t\tt_ptl_page pp\n"+
      "WHERE \t\tpp.c_userid = {0}userid\n"+
      "ORDER BY\tpp.c_pos\n"
      ;

      public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
      {
        var _result = new Result();

        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          // This produces "pp.c_userid = :userid", and the parameter name added below must match
          // it exactly.
          var _sql = string.Format(sqlTemplate, ":");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql; 
          pCommandFactory.AddInputParameter(_cmdTotal, ":userid", ParameterType.Blob, 16, ((Parameters)pParameters).UserId);
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PageInfo();
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              // This Oracle branch turns NULL descriptions into empty strings, while the other two
              // call GetString directly.
              _row.Description = (_x.IsDBNull(2) ? "" : _x.GetString(2));
              _result.Pages.Add(_row);

            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          // SQL Server and Postgres share the @ prefix, so both get @userid.
          var _sql = string.Format(sqlTemplate, "@");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@userid", ParameterType.Blob, 16, ((Parameters)pParameters).UserId);
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PageInfo();
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.Description = _x.GetString(2);
              _result.Pages.Add(_row);
            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          var _sql = string.Format(sqlTemplate, "@");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@userid", ParameterType.Blob, 16, ((Parameters)pParameters).UserId);
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PageInfo();
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.Description = _x.GetString(2);
              _result.Pages.Add(_row);
            }
          }
        }
        else
        {
          // Any other family reaches this throw before a command is created.
          throw new ApplicationException("Database implementation not supported by query ");
        }

        return _result;
      }

      #region Default Code

      public IQueryParameters GetParameters()
      {
        return new Parameters();
      }

      #endregion Default Code
    }

    #region Default Code

    public IQueryParameters GetParameters()
    {
      return new Parameters();
    }

    /// <summary>
    /// The repository argument is not used, and the family is checked in Execute.
    /// </summary>
    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
      return new CompiledQuery();
    }

    #endregion Default Code
  }
}
