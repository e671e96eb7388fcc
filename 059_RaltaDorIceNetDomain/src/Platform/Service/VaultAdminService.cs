/*
 * Exposes vault administration as service methods: creating, updating, deleting, listing and
 * reading vaults, managing their protocol parameters, generating a private key and testing a
 * vault's connection. Service methods first check their arguments with ExceptionUtils, then call
 * CheckAuthorization for "System.All", then load the vault from Repository and run any change
 * inside Repository.ExecuteTransaction. The static converters translate between the repository's
 * VaultType and the service-facing VaultAdminVaultType, and build the small result classes
 * declared after the service. Methods that change parameters also call ConfigUtils.UpdatedConfig
 * inside the same transaction.
 */
using System;
using System.ComponentModel;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Platform.Service
{
  public class VaultAdminService : IceNetService, IVaultAdminService
  {
    /// <summary>
    /// Maps the service enum to the repository enum name for name; any value outside the three
    /// listed cases, such as an integer cast to the enum, throws instead of falling back to the
    /// initial DatabaseVault.
    /// </summary>
    public static VaultType ToVaultType(VaultAdminVaultType vaultType)
    {
      VaultType nVaultType = VaultType.DatabaseVault;

      switch (vaultType)
      {
        case VaultAdminVaultType.DatabaseVault:
          nVaultType = VaultType.DatabaseVault;
          break;
        case VaultAdminVaultType.FileVault:
          nVaultType = VaultType.FileVault;
          break;
        case VaultAdminVaultType.CryptoVault:
          nVaultType = VaultType.CryptoVault;
          break;
        default:
          throw new Exception("ToVaultType: invalid value.");
      }

      return nVaultType;
    }

    /// <summary>
    /// Reverse overload of the converter above; the compiler picks between the two by argument
    /// type, and an unlisted repository value throws the same way.
    /// </summary>
    public static VaultAdminVaultType ToVaultType(VaultType vaultType)
    {
      VaultAdminVaultType nVaultType = VaultAdminVaultType.DatabaseVault;

      switch(vaultType)
      {
        case VaultType.DatabaseVault:
          nVaultType = VaultAdminVaultType.DatabaseVault;
          break;
        case VaultType.FileVault:
          nVaultType = VaultAdminVaultType.FileVault;
          break;
        case VaultType.CryptoVault:
          nVaultType = VaultAdminVaultType.CryptoVault;
          break;
        default:
          throw new Exception("ToVaultType: invalid value.");
      }

      return nVaultType;
    }

    /// <summary>
    /// Copies the five fields into a new result object, converting VaultType through the overload
    /// that takes a repository VaultType; create, update, list and get-info all return through
    /// here.
    /// </summary>
    public static VaultAdminVaultInfo ToVaultInfo(IVault pVault)
    {
      return new VaultAdminVaultInfo()
      {
        Id = pVault.Id,
        Name = pVault.Name,
        Description = pVault.Description,
        DisplayName = pVault.DisplayName,
        VaultType = ToVaultType(pVault.VaultType)
      };
    }

    /// <summary>
    /// Copies Name and Value unchanged, so a parameter holding a private key is returned in full.
    /// </summary>
    public static VaultAdminVaultParameterInfo ToVaultParameterInfo(VaultParameter pVaultParameter)
    {
      return new VaultAdminVaultParameterInfo()
      {
        Name = pVaultParameter.Name,
        Value = pVaultParameter.Value
      };
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Creates a vault and returns its ID.")]
    [return: ServiceParameter("Vault")]
    [return: ServiceRequired()]
    public VaultAdminVaultInfo VaultAdminVaultCreate(
      [ServiceParameter("Name")][ServiceRequired()] string name,
      [ServiceParameter("DisplayName")][ServiceRequired()] string displayName,
      [ServiceParameter("Description")][ServiceRequired(AllowEmptyStrings = true)] string description,
      [ServiceParameter("VaultType")][ServiceRequired()] VaultAdminVaultType vaultType)
    {
      // The last argument is true for Name and DisplayName but false for Description, mirroring
      // AllowEmptyStrings on the Description attribute.
      ExceptionUtils.CheckParamNotNull("Name", name, true);
      ExceptionUtils.CheckParamNotNull("DisplayName", displayName, true);
      ExceptionUtils.CheckParamNotNull("Description", description, false);

      // Authorization runs after the argument checks, so malformed input is reported before a
      // permission failure.
      CheckAuthorization("System.All", AuthorizationLevel.Write);

      // Declared outside the delegate because the transaction body assigns it; the captured value
      // is read after ExecuteTransaction returns.
      IVault vault = null;
      Repository.ExecuteTransaction(delegate() { vault = Repository.CreateVault(
        name, displayName, description, ToVaultType(vaultType)); });

      return ToVaultInfo(vault);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Updates the data of a vault.")]
    [return: ServiceParameter("Vault")]
    [return: ServiceRequired()]
    public VaultAdminVaultInfo VaultAdminVaultUpdate(
      [ServiceParameter("VaultUpdate")][ServiceRequired()] VaultAdminVaultInfo pVaultUpdate)
    {
      ExceptionUtils.CheckParamNotNull("VaultUpdate", pVaultUpdate);
      ExceptionUtils.CheckParamNotNull("VaultUpdate.Id", pVaultUpdate.Id, true);
      ExceptionUtils.CheckParamNotNull("VaultUpdate.Name", pVaultUpdate.Name, true);
      ExceptionUtils.CheckParamNotNull("VaultUpdate.DisplayName", pVaultUpdate.DisplayName, true);
      ExceptionUtils.CheckParamNotNull("VaultUpdate.Description", pVaultUpdate.Description, false);

      CheckAuthorization("System.All", AuthorizationLevel.Write);

      // The vault is loaded before the transaction and only its three text properties are assigned
      // inside it; the VaultType in the update object is ignored and Id only selects the vault.
      IVault vault = Repository.GetVaultById(pVaultUpdate.Id);
      Repository.ExecuteTransaction(delegate()
      {
        vault.Name = pVaultUpdate.Name;
        vault.DisplayName = pVaultUpdate.DisplayName;
        vault.Description = pVaultUpdate.Description;
      });

      // The result is built from the same in-memory vault object the transaction modified.
      return ToVaultInfo(vault);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Deletes a specific vault.")]
    public void VaultAdminVaultDelete(
      [ServiceParameter("Id")][ServiceRequired()] string id)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);

      CheckAuthorization("System.All", AuthorizationLevel.Write);

      var vault = Repository.GetVaultById(id);
      // Destroy runs inside a transaction like every other change made by this service.
      Repository.ExecuteTransaction(delegate() { vault.Destroy(); });
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Retrieves all vaults.")]
    [return: ServiceParameter("Vaults")]
    [return: ServiceRequired()]
    public VaultAdminVaultInfo[] VaultAdminVaultGetList()
    {
      // Listing demands Write level, the same as the mutating methods, while reading parameters
      // needs only Read.
      CheckAuthorization("System.All", AuthorizationLevel.Write);
      return Repository.GetVaults().Select(v => ToVaultInfo(v)).ToArray();
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Retrieves the data of the vault.")]
    [return: ServiceParameter("Vault")]
    [return: ServiceRequired()]
    public VaultAdminVaultInfo VaultAdminVaultGetInfo(
      [ServiceParameter("Id")][ServiceRequired()] string id)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);

      CheckAuthorization("System.All", AuthorizationLevel.Write);
      return ToVaultInfo(Repository.GetVaultById(id));
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Sets parameters for the vault protocol. Deletes all parameters that are not provided.")]
    public void VaultAdminVaultSetParameters(
      [ServiceParameter("Id")][ServiceRequired()] string id,
      [ServiceParameter("Parameters")][ServiceRequired()] VaultAdminVaultParameterInfo[] aVaultParameters)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);
      // The lambda checks every element's Name, so an entry with a missing name rejects the whole
      // request before anything is changed.
      ExceptionUtils.CheckParamNotNull<VaultAdminVaultParameterInfo>("Parameters", aVaultParameters,
        (p, index) => ExceptionUtils.CheckParamNotNull("Parameters[i].Name", p.Name, true));

      CheckAuthorization("System.All", AuthorizationLevel.Write);

      var vault = Repository.GetVaultById(id);
      Repository.ExecuteTransaction(delegate()
      {
        // Delete removed parameters
        var oCurrParams = vault.GetParameters();
        // Walks a snapshot of the current parameters and passes null for each one whose name,
        // compared with ordinal ==, is absent from the request; per the method description this
        // removes it. Example: current A, B, C and request A, D give null for B and C, then A and
        // D are written, leaving A and D.
        for (int i = 0; i < oCurrParams.Length; ++i)
        {
          var oCurrParam = oCurrParams[i];

          if (Array.Exists(aVaultParameters, p => p.Name == oCurrParam.Name) == false)
          {
            vault.SetParameter(oCurrParam.Name, null);
          }
        }

        // Update new/changed parameters
        foreach (var oParam in aVaultParameters)
        {
          // Entries are applied in array order, so if a name appears twice the later value is the
          // one kept.
          vault.SetParameter(oParam.Name, oParam.Value);
        }

        // The configuration change is signalled inside the same transaction as the parameter
        // writes.
        ConfigUtils.UpdatedConfig(Repository);
      });
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Retrieves parameters for the vault protocol. Requires [System.All] permission because of sensitive information transferred.")]
    [return: ServiceParameter("Parameters")]
    [return: ServiceRequired()]
    public VaultAdminVaultParameterInfo[] VaultAdminVaultGetParameters(
      [ServiceParameter("Id")][ServiceRequired()] string id)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);

      CheckAuthorization("System.All", AuthorizationLevel.Read);

      // Returns every parameter with its raw value, including key material, which is why this read
      // needs the System.All permission.
      return Repository.GetVaultById(id).GetParameters().Select(
        p => ToVaultParameterInfo(p)).ToArray();
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Generates a private key and saves the value as a vault protocol parameter.")]
    public void VaultAdminVaultSetNewPrivateKeyParameter(
      [ServiceParameter("Id")][ServiceRequired()] string id,
      [ServiceParameter("ParameterName")][ServiceRequired()] string parameterName)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);
      ExceptionUtils.CheckParamNotNull("ParameterName", parameterName, true);

      CheckAuthorization("System.All", AuthorizationLevel.Write);

      var vault = Repository.GetVaultById(id);
      // The 2048-bit key is generated before the transaction opens, so only the parameter write
      // and config notice run inside it; an existing parameter of the same name is overwritten.
      var privateKey = SecurityUtils.RsaCreatePrivateKey(2048);

      Repository.ExecuteTransaction(delegate() {
        vault.SetParameter(parameterName, privateKey);
        ConfigUtils.UpdatedConfig(Repository);
      });
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Retrieves the public key for a private key vault protocol parameter.")]
    [return: ServiceParameter("PublicKey")]
    [return: ServiceRequired()]
    public string VaultAdminVaultGetPublicKeyParameter(
      [ServiceParameter("Id")][ServiceRequired()] string id,
      [ServiceParameter("ParameterName")][ServiceRequired()] string parameterName)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);
      ExceptionUtils.CheckParamNotNull("ParameterName", parameterName, true);

      CheckAuthorization("System.All", AuthorizationLevel.Read);

      // Looks up the parameter by exact, case-sensitive name.
      var privateKey = Repository.GetVaultById(id).GetParameters().FirstOrDefault(
        p => p.Name == parameterName).Value;

      // A parameter whose value is null or empty is reported as not found.
      if (string.IsNullOrEmpty(privateKey))
      {
        throw new ApplicationException("Private key parameter not found.");
      }

      // The public key is derived from the stored private key on each call rather than kept as its
      // own parameter.
      return SecurityUtils.RsaGetPublicKey(privateKey);
    }

    [ServiceMethod]
    [ServiceCategory("IceNet.Platform")]
    [ServiceCategory("IceNet.VaultAdmin")]
    [Description("Tests the connection to the vault service.")]
    [return: ServiceParameter("TestResult")]
    [return: ServiceRequired()]
    public VaultAdminConnectionTestInfo VaultAdminVaultTestConnection(
      [ServiceParameter("Id")][ServiceRequired()] string id)
    {
      ExceptionUtils.CheckParamNotNull("Id", id, true);

      CheckAuthorization("System.All", AuthorizationLevel.Read);

      bool success;
      string errorMessage;
      try
      {
        // Discarding the vault configuration cache first makes the lookup and protocol load fresh
        // configuration, so parameters changed just before are the ones tested.
        VaultsConfig.DiscardCache();
        var vault = Repository.GetVaultById(id);
        success = vault.GetProtocol().TestConnection(out errorMessage);
      }
      catch(Exception exc)
      {
        // Any exception from the lookup, protocol creation or test becomes a failed result instead
        // of propagating; the authorization check sits outside the try, so permission errors still
        // throw.
        s_pLog.InfoFormat(exc, "VaultAdminVaultTestConnection failed: ", exc.Message);
        success = false;
        errorMessage = "Vault connection failed: " + exc.Message;
      }

      return new VaultAdminConnectionTestInfo()
      {
        Success = success,
        ErrorMessage = errorMessage
      };
    }

    /// <summary>
    /// Static, so one logger is shared by all instances of the service.
    /// </summary>
    protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.pf.sv");
  }

  /// <summary>
  /// Serves both as the result of vault queries and as the input to an update, where Id identifies
  /// the vault to change.
  /// </summary>
  [Description("Represents a vault.")]
  public class VaultAdminVaultInfo
  {
    public String Id;
    public String Name;
    public String DisplayName;
    public String Description;
    public VaultAdminVaultType VaultType;
  }

  [Description("Represents a vault protocol parameter.")]
  public class VaultAdminVaultParameterInfo
  {
    /// <summary>
    /// Name is the key that SetParameters matches on; Value is stored and returned as given.
    /// </summary>
    public String Name;
    public String Value;
  }

 /// <summary>
 /// On a normal run Success and ErrorMessage come straight from the protocol's TestConnection; on
 /// an exception Success is false and the message is prefixed.
 /// </summary>
 [Description("Represents a vault connection test result.")]
  public class VaultAdminConnectionTestInfo
  {
    public bool Success;
    public String ErrorMessage;
  }
}
