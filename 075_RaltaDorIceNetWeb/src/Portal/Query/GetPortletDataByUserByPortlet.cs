/*
 * Fetches the name/value pairs stored for one portlet and one user. The template's {0} slot
 * appears twice, so a single string.Format call puts the family's prefix on both portletid and
 * userid. Every branch parses PortletId with int.Parse. The Oracle and SQL Server branches bind
 * UserId as a 16-byte Blob string. The Postgres branch instead parses UserId with int.Parse and
 * binds it as an Int, so there a non-numeric user id throws before the query runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
  public class GetPortletDataByUserByPortlet : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
      /// <summary>
      /// Holds the decimal text of the portlet's integer id.
      /// </summary>
      public string PortletId;
      /// <summary>
      /// The expected text depends on the family: it is passed through as a Blob for Oracle and SQL
      /// Server but must be an integer for Postgres.
      /// </summary>
      public string UserId;
    }

    public class Result : IQueryResult
    {
      /// <summary>
      /// Entries appear in reader order because the SQL has no ORDER BY, and the list stays empty
      /// when nothing is stored for this portlet and user.
      /// </summary>
      public List<PortletDataInfo> PortletData = new List<PortletDataInfo>();
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      /// <summary>
      /// Both {0} slots receive the same argument; for example, ":" yields :portletid and :userid.
      /// </summary>
      internal static string sqlTemplate =
      "SELECT\t\tpd.c_portletid,\n"+
      "\t\t\tpd.c_name,\n"+
      "\t\t\tpd.c_value\n"+
      "FROM\t\tt_ptl_portletdata   pd\n"+
      "WHERE \t\tpd.c_portletid = {0}portletid\n"+
      "AND        pd.c_userid    = {0}userid\n"
      ;

      public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
      {
        var _result = new Result();

        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          var _sql = string.Format(sqlTemplate, ":");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql; 
          // The parameters are added in the order their placeholders appear in the SQL, so the
          // binding stays correct even if the provider binds by position.
          pCommandFactory.AddInputParameter(_cmdTotal, ":portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
          pCommandFactory.AddInputParameter(_cmdTotal, ":userid", ParameterType.Blob, 16, ((Parameters)pParameters).UserId);
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletDataInfo();
              _row.PortletId = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              // In this branch a NULL c_value becomes an empty string, while the other branches
              // call GetString directly.
              _row.Value = (_x.IsDBNull(2) ? "" : _x.GetString(2));
              _result.PortletData.Add(_row);

            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          var _sql = string.Format(sqlTemplate, "@");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
          // Here the user id goes through unchanged as a Blob of size 16, the same as in the
          // Oracle branch.
          pCommandFactory.AddInputParameter(_cmdTotal, "@userid", ParameterType.Blob, 16, ((Parameters)pParameters).UserId);
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletDataInfo();
              _row.PortletId = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.Value = _x.GetString(2);
              _result.PortletData.Add(_row);
            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          var _sql = string.Format(sqlTemplate, "@");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@portletid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PortletId));
          // Unlike the other branches, this one parses the user id as an int: "42" binds 42, while
          // "abc" throws a FormatException.
          pCommandFactory.AddInputParameter(_cmdTotal, "@userid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).UserId));
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletDataInfo();
              _row.PortletId = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.Value = _x.GetString(2);
              _result.PortletData.Add(_row);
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
