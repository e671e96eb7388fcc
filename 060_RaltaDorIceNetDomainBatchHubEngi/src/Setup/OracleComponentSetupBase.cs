/*
 * Gives Oracle setup classes three steps: read a component's recorded version from T_VERSION, run
 * one SQL string, and run an embedded SQL*Plus-style script either statement by statement or as
 * one command. Install calls GetComponentStatus first, and that call also checks that the
 * connected schema owns T_VERSION at all. On a SQL error the text is written through WriteLine,
 * which logs at debug level and raises DisplayMessage, and the exception is then rethrown
 * unchanged.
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
  public abstract class OracleComponentSetupBase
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

      // The out values start at the not-installed state, so a missing row leaves the caller on the
      // create path.
      isDatabaseInstalled = false;
      databaseVersion = "";
      isMatching = false;
      isUpgradeable = false;

      pCommand = pCommandFactory.CreateCommand(pConnection);
      // user_tables lists only the connected user's tables, and Oracle stores unquoted names in
      // upper case, hence 'T_VERSION'.
      pCommand.CommandText = "SELECT COUNT(*) FROM user_tables WHERE table_name = 'T_VERSION'";
      // The cast expects the provider to return COUNT(*) boxed as a decimal. Any other boxed type
      // throws InvalidCastException.
      if ((decimal)(pCommand.ExecuteScalar()) <= 0)
      {
        throw new ApplicationException("This is not an ice.NET database.");
      }

      pCommand = pCommandFactory.CreateCommand(pConnection);
      pCommand.CommandText = "SELECT c_version FROM t_version WHERE c_item = :component";
      pCommandFactory.AddInputParameter(pCommand, ":component", ParameterType.String, componentName.Length, componentName);

      Object pObject = pCommand.ExecuteScalar();
      // A DBNull value fails the string test, so a NULL c_version also counts as not installed.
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
      s_pLog.Debug("OracleComponentSetupBase.ExecuteSql...");
      s_pLog.Debug(sql);
      s_pLog.Debug("");

      try
      {
        IDbCommand pCommand = pCommandFactory.CreateCommand(pConnection);
        pCommand.CommandText = sql;
        // CommandTimeout is in seconds, so each statement may run for up to an hour.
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

    protected void ExecuteFile(IDbConnection pConnection, ICommandFactory pCommandFactory, Stream pStream, bool asOneStatement)
    {
      s_pLog.Debug("OracleComponentSetupBase.ExecuteFile()...");

      IDbCommand pCommand;
      string sCommandText;
      string sLine;

      using (StreamReader pReader = new StreamReader(pStream))
      {
        sCommandText = "";
        while ((sLine = pReader.ReadLine()) != null)
        {
          int nComment;

          // Cuts off a trailing '--' comment. At index 0 the line is left whole, and the
          // StartsWith checks below drop it.
          nComment = sLine.IndexOf("--");
          if (nComment > 0)
          {
            sLine = sLine.Substring(0, nComment);
          }

          nComment = sLine.IndexOf("/*");
          if (nComment > 0)
          {
            sLine = sLine.Substring(0, nComment);
          }

          sLine = sLine.Trim(new char[] { ' ', '\t' });
          // In statement mode, a line ending in ';' closes the statement gathered so far. Example:
          // "CREATE TABLE t (" followed by "a NUMBER);" sends "CREATE TABLE t (\na NUMBER) ".
          if (!asOneStatement && sLine.EndsWith(";") && !sLine.StartsWith("--") && !sLine.StartsWith("PROMPT"))
          {
            sCommandText += sLine.Replace(';', ' ');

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

            // The buffer is cleared only after success; on an error the exception leaves the
            // method.
            sCommandText = "";
          }
          else if (!sLine.StartsWith("--") && !sLine.StartsWith("PROMPT") && !sLine.Equals("/") && !sLine.Equals("EXIT") && !sLine.Equals("SET SERVEROUTPUT ON"))
          {
            // Kept lines build the pending text. PROMPT, '/', EXIT and SET SERVEROUTPUT ON lines,
            // and lines starting with '--', are dropped in both modes.
            sCommandText += sLine + "\n";
          }
        } // end of while ((sLine = pReader.ReadLine()) != null)

        // In whole-file mode, everything kept, semicolons included, is sent as one command once
        // the loop ends.
        if (asOneStatement)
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
        }

        s_pLog.Debug("...done.");
        s_pLog.Debug("");
      }
    } // end of ExecuteFile()

    protected void WriteLine(string message)
    {
      s_pLog.Debug(message);

      if (DisplayMessage != null)
      {
        DisplayMessage.Invoke(this, new MessageEventArgs(message));
      }
    }

    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.sk.ut");
  } // end of class OracleComponentSetupBase
}
