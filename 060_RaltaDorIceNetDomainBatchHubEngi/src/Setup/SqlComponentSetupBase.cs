/*
 * Gives SQL Server setup classes three steps: read a component's recorded version from t_version,
 * run one SQL string, and run an embedded script split into batches at GO lines. Install calls
 * GetComponentStatus first, and that call also rejects a database without t_version. On a SQL
 * error the text is written through WriteLine, which logs at debug level and raises
 * DisplayMessage, and the exception is then rethrown.
 */
using System;
using System.Data;
using System.Data.Common;
using System.IO;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
  public abstract class SqlComponentSetupBase
  {
    /// <summary>
    /// Raised by WriteLine for each message. Without subscribers, messages reach only the debug
    /// log.
    /// </summary>
    public event EventHandler<MessageEventArgs> DisplayMessage;

    protected void GetComponentStatus(IDbConnection pConnection,
                                      ICommandFactory pCommandFactory,
                                      string componentName,
                                      string currentVersion,
                                      out bool isDatabaseInstalled,
                                      out string databaseVersion,
                                      out bool isMatching, 
                                      out bool isUpgradeable)
    {
      IDbCommand pCommand;

      // Defaults describe "not installed", which a missing row or a NULL c_version leaves in
      // place.
      isDatabaseInstalled = false;
      databaseVersion = "";
      isMatching = false;
      isUpgradeable = false;

      pCommand = pCommandFactory.CreateCommand(pConnection);
      // sysobjects type 'U' limits the match to user tables.
      pCommand.CommandText = "SELECT COUNT(*) FROM sysobjects WHERE type = 'U' AND name = 't_version'";
      // SQL Server returns COUNT(*) as int, which this unboxing expects. Any other boxed type
      // throws InvalidCastException.
      if ((int)pCommand.ExecuteScalar() <= 0)
      {
        throw new ApplicationException("This is not an ice.NET database.");
      }

      pCommand = pCommandFactory.CreateCommand(pConnection);
      pCommand.CommandText = "SELECT c_version FROM t_version WHERE c_item = @component";
      // Here the parameter name keeps the '@' used in the SQL text.
      pCommandFactory.AddInputParameter(pCommand, "@component", ParameterType.String, componentName.Length, componentName);

      Object pObject = pCommand.ExecuteScalar();
      if ((pObject != null) && (pObject is string))
      {
        isDatabaseInstalled = true;

        databaseVersion = (string)pObject;

        s_pLog.DebugFormat("Detected component database version: [{0}]", databaseVersion);
        s_pLog.DebugFormat("Built-in component database version: [{0}]", currentVersion);

        Version databaseSchemaVersion = new Version(databaseVersion);
        Version currentSchemaVersion = new Version(currentVersion);

        isMatching = databaseSchemaVersion == currentSchemaVersion;
        isUpgradeable = databaseSchemaVersion < currentSchemaVersion;
      }
    }

    protected void ExecuteSql(IDbConnection pConnection, ICommandFactory pCommandFactory, string sql)
    {
      s_pLog.Debug("SqlComponentSetupBase.ExecuteSql...");
      s_pLog.Debug(sql);
      s_pLog.Debug("");

      try
      {
        IDbCommand pCommand = pCommandFactory.CreateCommand(pConnection);
        pCommand.CommandText = sql;
        // Timeout is in seconds, which gives each command up to an hour.
        pCommand.CommandTimeout = 3600;

        pCommand.ExecuteNonQuery();
      }
      catch (DbException pException)
      {
        WriteLine("*** SQL Error ***");
        WriteLine(pException.ToString());
        WriteLine("");

        throw;
      }

      s_pLog.Debug("...done.");
      s_pLog.Debug("");
    }

    protected void ExecuteFile(IDbConnection pConnection, ICommandFactory pCommandFactory, Stream pStream)
    {
      s_pLog.Debug("SqlComponentSetupBase.ExecuteFile()...");

      IDbCommand pCommand;
      string sCommandText;
      string sLine;

      using (StreamReader pReader = new StreamReader(pStream))
      {
        sCommandText = "";
        while ((sLine = pReader.ReadLine()) != null)
        {
          // GO is a client-side batch separator, not T-SQL, so it is never sent; reaching it runs
          // the text gathered since the previous GO. Only lines starting with GO at column zero
          // count. A batch runs only when a GO line follows it, so the script's last batch needs
          // one.
          if (sLine.StartsWith("GO"))
          {
            s_pLog.Debug("SQL...");
            s_pLog.Debug(sCommandText);
            s_pLog.Debug("");

            try
            {
              pCommand = pCommandFactory.CreateCommand(pConnection);
              pCommand.CommandText = sCommandText;
              pCommand.CommandTimeout = 3600;

              pCommand.ExecuteNonQuery();
            }
            catch (DbException pException)
            {
              WriteLine("*** SQL Error ***");
              WriteLine(pException.ToString());
              WriteLine("");

              throw;
            }

            s_pLog.Debug("...done.");
            s_pLog.Debug("");

            // Reset after each successful batch. A failed batch leaves through the rethrow, so
            // later batches never run.
            sCommandText = "";
          }
          else if (!sLine.TrimStart(new char[] { ' ', '\t' }).StartsWith("--"))
          {
            // Lines whose first non-blank text is '--' are dropped. All others, blank ones
            // included, join the current batch with '\n'.
            sCommandText += sLine + "\n";
          }
        } // end of while ((sLine = pReader.ReadLine()) != null)
      }
    } // end of ExecuteFile()

    protected void WriteLine(string message)
    {
      s_pLog.Debug(message);

      // The null check lets the class run with no subscribers attached.
      if (DisplayMessage != null)
      {
        DisplayMessage.Invoke(this, new MessageEventArgs(message));
      }
    }

    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.sk.ut");
  } // end of class SqlComponentSetupBase
}
