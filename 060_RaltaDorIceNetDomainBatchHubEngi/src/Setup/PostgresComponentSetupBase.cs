/*
 * Gives Postgres setup classes three steps: read a component's recorded version from
 * public.t_version, run one SQL string, and run a whole embedded script as one command. Install
 * calls GetComponentStatus first, and that call also rejects a database without the table. On a
 * SQL error the text is written through WriteLine, which logs at debug level and raises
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
  public abstract class PostgresComponentSetupBase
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
      // The check covers only the public schema and the lower-case name, so a t_version table
      // elsewhere counts as absent.
      pCommand.CommandText = "SELECT COUNT(*) FROM information_schema.tables WHERE table_schema = 'public' AND table_name = 't_version'";
      // Convert.ToInt32 accepts the 64-bit bigint that Postgres returns for COUNT(*).
      if (Convert.ToInt32(pCommand.ExecuteScalar()) <= 0)
      {
        throw new ApplicationException("This is not an ice.NET database.");
      }

      pCommand = pCommandFactory.CreateCommand(pConnection);
      pCommand.CommandText = "SELECT c_version FROM t_version WHERE c_item = @component";
      // The parameter is named without the '@' that appears in the SQL text.
      pCommandFactory.AddInputParameter(pCommand, "component", ParameterType.String, componentName.Length, componentName);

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
      s_pLog.Debug("PostgresComponentSetupBase.ExecuteSql...");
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
      s_pLog.Debug("PostgresComponentSetupBase.ExecuteFile()...");

      IDbCommand pCommand;
      string sCommandText;
      string sLine;

      using (StreamReader pReader = new StreamReader(pStream))
      {
        sCommandText = "";
        while ((sLine = pReader.ReadLine()) != null)
        {
          // Only lines that start at column zero with '--' or with the psql meta-command '\echo'
          // are dropped. All other lines, blank ones included, are joined with '\n'.
          if (!sLine.StartsWith("--") &&
              !sLine.StartsWith("\\echo"))
          {
            sCommandText += sLine + "\n";
          }
        } // end of while ((sLine = pReader.ReadLine()) != null)

        s_pLog.Debug("SQL...");
        s_pLog.Debug(sCommandText);
        s_pLog.Debug("");

        try
        {
          pCommand = pCommandFactory.CreateCommand(pConnection);
          pCommand.CommandText = sCommandText;
          pCommand.CommandTimeout = 3600;

          // The whole script is a single command, so an error anywhere in it surfaces here as one
          // DbException, which is reported and rethrown.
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
  } // end of class PostgresComponentSetupBase
}
