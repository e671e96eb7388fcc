/*
 * Installs or upgrades the BATCHHUB component schema inside an existing database, and collects the
 * progress text in a StringBuilder the caller supplies. Compile hands that builder to a
 * CompiledQuery. Its Execute picks the SQL Server, Oracle or Postgres setup class from the
 * repository's database family and calls that class's Install. Install asks its base class for the
 * recorded BATCHHUB version. It then runs the embedded create scripts, does nothing, runs the
 * upgrade script, or throws. Messages travel from the setup's WriteLine, through its
 * DisplayMessage event, into CompiledQuery.WriteLine, which logs them at Info level and appends
 * them to the builder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Data;
using System.Data.Common;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
  /// <summary>
  /// The parameters and the result are empty. The real work happens in CompiledQuery.Execute, which
  /// runs scripts rather than a query whose rows are read.
  /// </summary>
  public class InstallExtensionQuerySpecification : IQuerySpecificationImpl
  {
    /// <summary>
    /// The builder is kept only to pass on to each CompiledQuery created by Compile, so every
    /// compiled instance appends to the same caller-owned text.
    /// </summary>
    public InstallExtensionQuerySpecification(StringBuilder sbMessages)
    {
      m_sbMessages = sbMessages;
    }

    /// <summary>
    /// Returns a fresh, empty Parameters. Execute never reads anything from the parameters it is
    /// given.
    /// </summary>
    public IQueryParameters GetParameters()
    {
      InstallExtensionQuerySpecification.Parameters pParameters;

      pParameters = new InstallExtensionQuerySpecification.Parameters();
      return pParameters;
    }

    /// <summary>
    /// The repository is not used here. The database family is read later, in Execute, from the
    /// repository passed there.
    /// </summary>
    public ICompiledQuery Compile(IDatabaseRepository pRepository)
    {
      return new InstallExtensionQuerySpecification.CompiledQuery(m_sbMessages);
    }

    public class Parameters : IQueryParameters
    {
      public Parameters()
      {
      }
    } // end of class Parameters

    public class Result : IQueryResult
    {
      public Result()
      {
      }
    } // end of class Result

    public class SqlSetup : SqlComponentSetupBase
    {
      public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        string sCurrentSchemaVersion;
        bool bIsInstalled;
        string sInstalledVersion;
        bool bIsMatching;
        bool bIsUpgradeable;

        // s_pLog here resolves to the logger inherited from SqlComponentSetupBase, not to the
        // outer class's logger, because C# finds inherited members before members of an enclosing
        // type.
        s_pLog.Debug("BatchHub SqlSetup.Install");

        // Info messages the server raises while the scripts run go through WriteLine, and from
        // there out through DisplayMessage.
        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message);
        });

        // This is the version the embedded scripts produce. GetComponentStatus parses it with
        // System.Version, so it must stay in dotted numeric form.
        sCurrentSchemaVersion = "7.0.0.0";

        // Throws ApplicationException when t_version is absent, so none of the branches below run
        // against such a database.
        GetComponentStatus(pConnection, pCommandFactory,
                           "BATCHHUB", sCurrentSchemaVersion,
                           out bIsInstalled, out sInstalledVersion,
                           out bIsMatching, out bIsUpgradeable);

        if (!bIsInstalled)
        {
          WriteLine("Creating BATCHHUB database...");
          // The script is read by manifest resource name from the assembly that holds
          // BatchHubEngineConfig. The name has to match the embedded resource exactly.
          using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.MSSQL.batch_schema.sql")))
          {
            ExecuteFile(pConnection, pCommandFactory, pStream);
          }
        }
        else
        {
          if (bIsMatching)
          {
            WriteLine("BATCHHUB database schema is up-to-date: version [" + sInstalledVersion + "].");
          }
          else
          {
            if (!bIsUpgradeable)
            {
              // Reached only when the installed version is not lower than the built-in one and not
              // equal to it. The text is written to the message channel before the exception ends
              // the install.
              string sErrorMessage = "Component database [BATCHHUB] already exists and and has database schema version [" + sInstalledVersion + "]." +
                                     " It cannot be upgraded to the current database schema version [" + sCurrentSchemaVersion + "].";
              WriteLine(sErrorMessage);

              throw new ApplicationException(sErrorMessage);
            }

            WriteLine("Upgrading BATCHHUB database from version [" + sInstalledVersion + "]...");
            using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.MSSQL.batch_upgrade.sql")))
            {
              ExecuteFile(pConnection, pCommandFactory, pStream);
            }
          }
        }
      }
    } // end of class SqlSetup

    public class OracleSetup : OracleComponentSetupBase
    {
      public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        string sCurrentSchemaVersion;
        bool bIsInstalled;
        string sInstalledVersion;
        bool bIsMatching;
        bool bIsUpgradeable;

        s_pLog.Debug("BatchHub OracleSetup.Install");

        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message);
        });

        sCurrentSchemaVersion = "7.0.0.0";

        GetComponentStatus(pConnection, pCommandFactory,
                           "BATCHHUB", sCurrentSchemaVersion,
                           out bIsInstalled, out sInstalledVersion,
                           out bIsMatching, out bIsUpgradeable);

        if (!bIsInstalled)
        {
          WriteLine("Creating BATCHHUB database...");
          // The create script is split and run one statement at a time (asOneStatement false).
          using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Oracle.batch_schema.sql")))
          {
            ExecuteFile(pConnection, pCommandFactory, pStream, false);
          }
        }
        else
        {
          if (bIsMatching)
          {
            WriteLine("BATCHHUB database schema is up-to-date: version [" + sInstalledVersion + "].");
          }
          else
          {
            if (!bIsUpgradeable)
            {
              string sErrorMessage = "Component database [BATCHHUB] already exists and and has database schema version [" + sInstalledVersion + "]." +
                                     " It cannot be upgraded to the current database schema version [" + sCurrentSchemaVersion + "].";
              WriteLine(sErrorMessage);

              throw new ApplicationException(sErrorMessage);
            }

            WriteLine("Upgrading BATCHHUB database from version [" + sInstalledVersion + "]...");
            using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Oracle.batch_upgrade.sql")))
            {
              // The upgrade script goes to the server as a single command (asOneStatement true),
              // with its semicolons kept.
              ExecuteFile(pConnection, pCommandFactory, pStream, true);
            }
          }
        }
      }
    } // end of class OracleSetup

    public class PostgresSetup : PostgresComponentSetupBase
    {
      public void Install(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        string sCurrentSchemaVersion;
        bool bIsInstalled;
        string sInstalledVersion;
        bool bIsMatching;
        bool bIsUpgradeable;

        s_pLog.Debug("BatchHub PostgresSetup.Install");

        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message);
        });

        sCurrentSchemaVersion = "7.0.0.0";

        GetComponentStatus(pConnection, pCommandFactory,
                           "BATCHHUB", sCurrentSchemaVersion,
                           out bIsInstalled, out sInstalledVersion,
                           out bIsMatching, out bIsUpgradeable);

        if (!bIsInstalled)
        {
          WriteLine("Creating BATCHHUB database...");
          // On creation the schema script runs first and the procedures script second. An upgrade
          // runs only batch_upgrade.sql.
          using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Postgres.batch_schema.sql")))
          {
            ExecuteFile(pConnection, pCommandFactory, pStream);
          }

          using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Postgres.batch_procs.sql")))
          {
            ExecuteFile(pConnection, pCommandFactory, pStream);
          }
        }
        else
        {
          if (bIsMatching)
          {
            WriteLine("BATCHHUB database schema is up-to-date: version [" + sInstalledVersion + "].");
          }
          else
          {
            if (!bIsUpgradeable)
            {
              string sErrorMessage = "Component database [BATCHHUB] already exists and and has database schema version [" + sInstalledVersion + "]." +
                                     " It cannot be upgraded to the current database schema version [" + sCurrentSchemaVersion + "].";
              WriteLine(sErrorMessage);

              throw new ApplicationException(sErrorMessage);
            }

            WriteLine("Upgrading BATCHHUB database from version [" + sInstalledVersion + "]...");
            using (MemoryStream pStream = new MemoryStream(ReflectionUtils.GetBinaryResource(typeof(BatchHubEngineConfig).Assembly, "RaltaDor.IceNet.Domain.BatchHub.Engine.Setup.Postgres.batch_upgrade.sql")))
            {
              ExecuteFile(pConnection, pCommandFactory, pStream);
            }
          }
        }
      }
    } // end of class PostgresSetup

    public class CompiledQuery : ICompiledQueryImpl
    {
      public CompiledQuery(StringBuilder sbMessages)
      {
        m_sbMessages = sbMessages;
      }

      /// <summary>
      /// Dispatches on the database family. Any other family throws before any SQL is sent. The
      /// returned Result carries nothing; the useful output is the text left in the message
      /// builder.
      /// </summary>
      public IQueryResult Execute(IDatabaseRepository pRepository,
                                  IDbConnection pOpenConnection,
                                  ICommandFactory pCommandFactory,
                                  IQueryParameters pParameters)
      {
        if (pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle)
        {
          InstallOracle(pOpenConnection, pCommandFactory);
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer)
        {
          InstallMSSql(pOpenConnection, pCommandFactory);
        }
        else if (pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres)
        {
          InstallPostgres(pOpenConnection, pCommandFactory);
        }
        else
        {
          throw new ApplicationException("Unsupported Database Provider");
        }

        return new InstallExtensionQuerySpecification.Result();
      }

      private void InstallMSSql(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        // Info messages from the server on this connection are logged at Info level and appended
        // to the builder.
        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        });

        InstallExtensionQuerySpecification.SqlSetup pSetup;

        pSetup = new InstallExtensionQuerySpecification.SqlSetup();
        // DisplayMessage carries the setup class's own lines, including SQL error text, into the
        // builder.
        pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        };

        pSetup.Install(pConnection, pCommandFactory);
      }

      private void InstallOracle(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        });

        InstallExtensionQuerySpecification.OracleSetup pSetup;

        pSetup = new InstallExtensionQuerySpecification.OracleSetup();
        pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        };

        pSetup.Install(pConnection, pCommandFactory);
      }

      private void InstallPostgres(IDbConnection pConnection, ICommandFactory pCommandFactory)
      {
        pCommandFactory.RegisterInfoMessageHandler(pConnection, delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        });

        InstallExtensionQuerySpecification.PostgresSetup pSetup;

        pSetup = new InstallExtensionQuerySpecification.PostgresSetup();
        pSetup.DisplayMessage += delegate(object s, MessageEventArgs e)
        {
          WriteLine(e.Message, false);
        };

        pSetup.Install(pConnection, pCommandFactory);
      }

      /// <summary>
      /// With debug true the message goes only to the debug log. Otherwise it is logged at Info
      /// level and appended to the shared builder. Every call in this class passes false.
      /// </summary>
      internal void WriteLine(string message, bool debug = false)
      {
        if (debug)
        {
          InstallExtensionQuerySpecification.s_pLog.Debug(message);
          return;
        }
        InstallExtensionQuerySpecification.s_pLog.Info(message);
        m_sbMessages.AppendLine(message);
      }

      public IQueryParameters GetParameters()
      {
        IQueryParameters tmp = new InstallExtensionQuerySpecification.Parameters();
        return tmp;
      }

      private StringBuilder m_sbMessages;
    } // end of class CompiledQuery

    /// <summary>
    /// CompiledQuery reaches this logger through the outer class name. The nested setup classes use
    /// their base class logger instead.
    /// </summary>
    internal static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.in");

    /// <summary>
    /// The caller-owned builder, handed to every CompiledQuery this specification compiles.
    /// </summary>
    private StringBuilder m_sbMessages;
  } // end of class InstallExtensionQuerySpecification
}
