/*
 * Loads one portal page's name and description by its numeric id. Execute parses Parameters.PageId
 * with int.Parse, so a non-numeric or out-of-range id throws before any command runs. Oracle and
 * SQL Server use a single-row statement that writes the columns into output parameters, which are
 * read after ExecuteNonQuery. Postgres uses a plain SELECT that is read through a data reader.
 * Each family has its own SQL text because the placeholder prefix and the way output is returned
 * differ.
 */
using System;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Web.Portal.Query
{
  public class GetPageQuery : IQuerySpecificationImpl
  {
    public class Parameters : IQueryParameters
    {
      /// <summary>
      /// Holds the decimal text of the page's integer id, such as "12", which Execute parses.
      /// </summary>
      public string PageId;
    }

    public class Result : IQueryResult
    {
      public PageInfo Page;
    }

    public class CompiledQuery : ICompiledQueryImpl
    {
      /// <summary>
      /// SELECT ... INTO assigns columns into bind variables, and Oracle accepts it only inside a
      /// PL/SQL block. The bind names here must match the four names that Execute adds: :id, :name,
      /// :descr and :userid.
      /// </summary>
      internal static string sqlOracle =
      "BEGIN\n"+
      "    SELECT\t\tpp.c_name,\n"+
      "    \t\t\tpp.c_descr,\n"+
      "    \t\t\tpp.c_userid\n"+
      "    INTO       :name,\n"+
      "               :descr,\n"+
      "               :userid\n"+
      "    FROM\t\tt_ptl_page pp\n"+
      "    WHERE \t\tpp.c_id  = :id;\n"+
      "END;\n"
      ;

      /// <summary>
      /// T-SQL assigns the columns straight into the @ variables, which Execute binds as output
      /// parameters, so no result set is produced.
      /// </summary>
      internal static string sqlSqlServer =
      "SELECT\t\t@name    = pp.c_name,\n"+
      "\t\t\t@descr   = pp.c_descr,\n"+
      "\t\t\t@userid  = pp.c_userid\n"+
      "FROM\t\tt_ptl_page pp\n"+
      "WHERE \t\tpp.c_id  = @id\n"
      ;

      /// <summary>
      /// The reader gets c_name and c_descr as columns 0 and 1; c_userid comes back as column 2 and
      /// is not read.
      /// </summary>
      internal static string sqlPostgreSql =
      "SELECT\t\tpp.c_name,\n"+
      "\t\t\tpp.c_descr,\n"+
      "\t\t\tpp.c_userid\n"+
      "FROM\t\tt_ptl_page pp\n"+
      "WHERE \t\tpp.c_id  = @id;\n"
      ;

      public IQueryResult Execute(IDatabaseRepository pRepository, IDbConnection pOpenConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters)
      {
        var _result = new Result();

        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          // The cast to DbCommand exposes a Parameters collection whose items have a Value, which
          // is needed to read the outputs by name after execution.
          var _cmdTotal = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sqlOracle; 
          // int.Parse runs here, so a bad PageId fails before execution; 4 is the byte size of a
          // 32-bit int.
          pCommandFactory.AddInputParameter(_cmdTotal, ":id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
          pCommandFactory.AddOutputParameter(_cmdTotal, ":name", ParameterType.String, 256);
          pCommandFactory.AddOutputParameter(_cmdTotal, ":descr", ParameterType.String, 256);
          // The user column is bound as a 16-byte Blob output.
          pCommandFactory.AddOutputParameter(_cmdTotal, ":userid", ParameterType.Blob, 16);
          // ExecuteNonQuery is enough here because the values come back only through the output
          // parameters, which can be read once it returns.
          _cmdTotal.ExecuteNonQuery();
          // The id is read back from the input parameter, so the result carries the same number
          // that was sent, rendered as decimal text.
          _result.Page.Id = ((int)_cmdTotal.Parameters[":id"].Value).ToString();
          _result.Page.Name = (string)_cmdTotal.Parameters[":name"].Value;
          // In this branch a NULL description becomes an empty string, while the name output is
          // cast without a NULL check.
          _result.Page.Description = (Convert.IsDBNull(_cmdTotal.Parameters[":descr"].Value) ? "" : (string)_cmdTotal.Parameters[":descr"].Value);
          _cmdTotal.Dispose();
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          var _cmdTotal = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sqlSqlServer;
          pCommandFactory.AddInputParameter(_cmdTotal, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
          pCommandFactory.AddOutputParameter(_cmdTotal, "@name", ParameterType.String, 256);
          pCommandFactory.AddOutputParameter(_cmdTotal, "@descr", ParameterType.String, 256);
          pCommandFactory.AddOutputParameter(_cmdTotal, "@userid", ParameterType.Blob, 16);
          _cmdTotal.ExecuteNonQuery();
          _result.Page.Id = ((int)_cmdTotal.Parameters["@id"].Value).ToString();
          _result.Page.Name = (string)_cmdTotal.Parameters["@name"].Value;
          _result.Page.Description = (string)_cmdTotal.Parameters["@descr"].Value;
          _cmdTotal.Dispose();
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          var _cmdTotal = (DbCommand)pCommandFactory.CreateCommand(pOpenConnection);
          _cmdTotal.CommandType = CommandType.Text;
          _cmdTotal.CommandText = sqlPostgreSql;
          pCommandFactory.AddInputParameter(_cmdTotal, "@id", ParameterType.Int, 4, int.Parse(((Parameters)pParameters).PageId));
          // Postgres returns the columns as a result set. If several rows matched, each pass would
          // overwrite the fields and leave the last row's values; if no row matches, the loop body
          // never runs.
          using (var _x = _cmdTotal.ExecuteReader())
          {
            while (_x.Read())
            {
              _result.Page.Id = ((int)_cmdTotal.Parameters["@id"].Value).ToString();
              _result.Page.Name = _x.GetString(0);
              _result.Page.Description = _x.GetString(1);
            }
          }
          _cmdTotal.Dispose();
        }
        else
        {
          // Any other family reaches this throw, and no command has been created yet.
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
