/*
 * Collects the stored name/value pairs of every portlet placed on one page, limited to data that
 * belongs to the page's owner. The SQL joins the page, its content rows and the portlet data, and
 * matches portlet data on both portlet id and the page's user id. As in the sibling queries,
 * string.Format supplies each family's placeholder prefix, and PageId is parsed to an int before
 * binding. Rows come back sorted by portlet id, so each portlet's entries are adjacent.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
  public class GetPortletDataByPageQuery : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
      /// <summary>
      /// Holds decimal text; int.Parse in Execute throws for null, non-numeric or out-of-range
      /// text.
      /// </summary>
      public string PageId;
    }

    public class Result : IQueryResult
    {
      /// <summary>
      /// There is one entry per portlet data row. Because the joins are inner, a portlet on the
      /// page with no stored data for the owner adds nothing.
      /// </summary>
      public List<PortletDataInfo> PortletData = new List<PortletDataInfo>();
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      /// <summary>
      /// The second join condition ties portlet data to the page owner, so data other users stored
      /// for the same portlet is left out. For example, page 5 owned by user U and holding portlets
      /// 3 and 8 yields only portletdata rows with c_portletid 3 or 8 and c_userid equal to U.
      /// </summary>
      internal static string sqlTemplate =
      "SELECT\t\tpd.c_portletid,\n"+
      "\t\t\tpd.c_name,\n"+
      "\t\t\tpd.c_value\n"+
      "FROM\t\tt_ptl_page        pg\n"+
      "INNER JOIN\tt_ptl_pagecontent pc ON  pg.c_id        = pc.c_pageid\n"+
      "INNER JOIN\tt_ptl_portletdata pd ON  pc.c_portletid\t= pd.c_portletid\n"+
      "                                AND pg.c_userid    = pd.c_userid \n"+
      "WHERE \t\tpc.c_pageid = {0}pageid\n"+
      "ORDER BY   pd.c_portletid\n"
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
          // The bind name :pageid must match the formatted template, and the id is bound as a
          // 4-byte int.
          pCommandFactory.AddInputParameter(_cmdTotal, ":pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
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
          // SQL Server and Postgres both format the template with "@", which gives @pageid.
          var _sql = string.Format(sqlTemplate, "@");
          var _cmdTotal = pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = _sql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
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
          pCommandFactory.AddInputParameter(_cmdTotal, "@pageid", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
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
