/*
 * Reads every row of the portlet table into a list of PortletInfo objects. The outer class hands
 * out an empty Parameters object and, through Compile, a CompiledQuery whose Execute does the work
 * on the connection it is given. Execute picks a branch by the repository's database family. Each
 * supported branch runs the same parameterless SELECT and turns each row's integer id into text.
 * Any other family raises an ApplicationException before a command is created.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
  public class GetAllPortletsQuery : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
    }

    public class Result : IQueryResult
    {
      /// <summary>
      /// Execute fills this in the order the reader returns rows, and it stays empty when the table
      /// has no rows. The SELECT has no ORDER BY, so the database decides the order.
      /// </summary>
      public List<PortletInfo> Portlets = new List<PortletInfo>();
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      /// <summary>
      /// All three branches share this text because it has no parameters and no dialect-specific
      /// syntax. The readers index columns 0 to 3 by position, so reordering the select list means
      /// changing every GetInt32 and GetString index below.
      /// </summary>
      internal static string sql =
      "SELECT pt.c_id,\n"+
      "       pt.c_name,\n"+
      "       pt.c_dispname,\n"+
      "       pt.c_descr\n"+
      "FROM   t_ptl_portlet pt\n"
      ;

      public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
      {
        var _result = new Result();

        // The query text is the same in every branch; the branches differ only in how they read a
        // NULL description.
        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sql; 
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletInfo();
              // c_id must read as a 32-bit integer and is stored as its decimal text; for example,
              // 7 becomes "7".
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.DisplayName = _x.GetString(2);
              // In this branch a NULL c_descr becomes an empty string, while the SQL Server and
              // Postgres branches call GetString directly.
              _row.Description = (_x.IsDBNull(3) ? "" : _x.GetString(3));
              _result.Portlets.Add(_row);

            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sql;
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletInfo();
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.DisplayName = _x.GetString(2);
              _row.Description = _x.GetString(3);
              _result.Portlets.Add(_row);
            }
          }
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sql;
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              var _row = new PortletInfo();
              _row.Id = _x.GetInt32(0).ToString();
              _row.Name = _x.GetString(1);
              _row.DisplayName = _x.GetString(2);
              _row.Description = _x.GetString(3);
              _result.Portlets.Add(_row);
            }
          }
        }
        else
        {
          // Any other DatabaseFamily value reaches this throw, and no command has been created
          // yet.
          throw new ApplicationException("Database implementation not supported by query ");
        }

        return _result;
      }

      #region Default Code

      public IQueryParameters GetParameters()
      {
        // This query takes no inputs, so the returned object carries nothing.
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
    /// The repository argument is not used here, and the family check happens at Execute time
    /// instead.
    /// </summary>
    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
      return new CompiledQuery();
    }

    #endregion Default Code
  }
}
