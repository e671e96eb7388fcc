using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Core.Database.Implementation;

/// <summary>Creates, upgrades and drops the repository database of one driver (installer, iceinstcmd).</summary>
public interface IDatabaseSetup
{
  event EventHandler<MessageEventArgs> DisplayMessage;
  event EventHandler<EventArgs> TimeForApplicationEvents;
  bool TestServerConnection(out string errorMessage);
  void GetDatabaseStatus(out bool isIceNetDatabase, out string databaseVersion, out bool isMatching, out bool isUpgradeable);
  void CreateDatabase();
  void UpgradeDatabase();
  void DropDatabase();
}

/// <summary>A driver's test database, made by <see cref="IDatabaseTestBaseFactory"/> for the SDK test base.</summary>
public interface IDatabaseTestBase
{
  bool IsRestoreable { get; }
  void SetUpDatabase();
  void TearDownDatabase();
  void BackupDatabase();
  void RestoreDatabase();
}

public interface IDatabaseTestBaseFactory
{
  IDictionary<string, string> Parameters { get; }
  IDatabaseTestBase CreateDatabaseTestBase();
}
