/*
 * Checks a password against an LDAP server for users who exist in the repository but have no local
 * password hash. ValidateAuthentication builds the bind name from the external id or the user
 * name, adding an optional domain prefix. It tries the primary connection string first, and tries
 * the secondary one only after an error. CheckLdapAuthentication parses the connection string into
 * a host and port, connects and binds. It maps the outcome to a three-valued result, so rejected
 * credentials stay distinct from connection or server errors. Settings are read from
 * LdapAuthenticationConfig on every call.
 */
using System;
using Novell.Directory.Ldap;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Ldap
{
  public class LdapAuthenticationValidator : IAuthenticationValidator
  {
    /// <summary>
    /// LDAP result code 49 means invalid credentials. TryBindAuthentication treats only this code
    /// as a wrong password, and any other bind error surfaces as Failure.
    /// </summary>
    private const int LdapAuthenticationError = 49;
    private static readonly ILogger s_pLog = LoggingUtils.GetLogger("auth.ldap");

    public AuthenticationValidatorResult ValidateAuthentication(IDatabaseRepository pRepository, string user, string password, out string message)
    {
      var authenticationFailureMessage = string.Format(TextUtils.GetResourceText("Web", "E_AuthenticationUserNameNotFoundOrWrongPassword_1"), user);

      if (!pRepository.TryGetUserByName(user, out var pUser))
      {
        message = authenticationFailureMessage;
        return AuthenticationValidatorResult.UserDoesNotExist;
      }

      // The Administrator account and any user with a local password hash are refused, so only
      // users without a local password are checked against LDAP.
      if (user.Equals("Administrator") || !string.IsNullOrEmpty(pUser.PasswordHash))
      {
        message = authenticationFailureMessage;
        return AuthenticationValidatorResult.PasswordDefined;
      }

      var ldapUserName = user; // LDAP user name can be different than IceNET user name
      if (!string.IsNullOrEmpty(pUser.ExternalId))
      {
        ldapUserName = pUser.ExternalId;
      }

      var ldapConfig = LdapAuthenticationConfig.Settings;

      if (!string.IsNullOrEmpty(ldapConfig.DomainPrefix))
      {
        ldapUserName = ldapConfig.DomainPrefix + @"\" + ldapUserName;
      }

      if (string.IsNullOrEmpty(ldapConfig.ConnectionString))
      {
        throw new LdapAuthenticationConfigException("LDAP connection string is not set!");
      }

      var authenticationResult = CheckLdapAuthentication(ldapConfig.ConnectionString, ldapUserName, password);

      // The secondary server is tried only after an error, not after NotAuthenticated, so a
      // rejected password is not retried elsewhere.
      if (authenticationResult == AuthenticationResult.Failure && !string.IsNullOrEmpty(ldapConfig.SecondaryConnectionString))
      {
        authenticationResult = CheckLdapAuthentication(ldapConfig.SecondaryConnectionString, ldapUserName, password);
      }

      if (authenticationResult == AuthenticationResult.Authenticated)
      {
        message = "";
        return AuthenticationValidatorResult.Authenticated;
      }

      // Both Failure and NotAuthenticated end in UserDoesNotExist with the same generic message.
      // Only Failure is logged as a warning.
      if (authenticationResult == AuthenticationResult.Failure)
      {
        s_pLog.Warn($"Authentication for user [{user}] cannot be verified due to errors.");
      }

      message = authenticationFailureMessage;
      return AuthenticationValidatorResult.UserDoesNotExist;
    }

    private AuthenticationResult CheckLdapAuthentication(string connectionString, string ldapUserName, string password)
    {
      s_pLog.Debug($"Checking LDAP authentication for user [{ldapUserName}]...");

      try
      {
        // Parse LDAP connection string and connect to the LDAP server
        var (host, port) = ParseConnectionString(connectionString);

        // The using declaration disposes the connection when the method exits, including when
        // binding throws.
        using var connection = ConnectToLdap(host, port);

        if (TryBindAuthentication(connection, ldapUserName, password))
        {
          s_pLog.Info($"Checking LDAP authentication for user [{ldapUserName}]: success.");
          return AuthenticationResult.Authenticated;
        }

        s_pLog.Info($"Checking LDAP authentication for user [{ldapUserName}] failed.");
        return AuthenticationResult.NotAuthenticated;
      }
      catch (LdapException e)
      {
        s_pLog.Error($"Checking LDAP authentication for user [{ldapUserName}] failed with message: {e.Message}.", e);
        s_pLog.Error($"LDAP error: {e.ResultCode}: {e.LdapErrorMessage ?? "(no detailed message)"}", e);
        s_pLog.Error($"HRESULT: {e.HResult:X}");
        return AuthenticationResult.Failure;
      }
      catch (Exception e)
      {
        s_pLog.Error($"Unexpected error when checking LDAP authentication for user [{ldapUserName}].", e);
        s_pLog.Error($"HRESULT: {e.HResult:X}");
        return AuthenticationResult.Failure;
      }
    }

    private (string host, int port) ParseConnectionString(string connectionString)
    {
      try
      {
        var connUrl = new LdapUrl(connectionString);
        return (host: connUrl.Host, port: connUrl.Port);
      }
      catch (UriFormatException e)
      {
        throw new LdapAuthenticationConfigException($"Connection string [{connectionString}] cannot be parsed", e);
      }
    }

    private enum AuthenticationResult
    {
      /// <summary>
      /// Failure means the server could not give an answer, while NotAuthenticated means it
      /// rejected the credentials.
      /// </summary>
      Failure, NotAuthenticated, Authenticated
    }

    private LdapConnection ConnectToLdap(string host, int port)
    {
      s_pLog.Debug($"Attempting to connect to LDAP host [{host}] on port {port}...");

      var connection = new LdapConnection();

      connection.Connect(host, port);

      s_pLog.Debug($"Connected to LDAP host [{host}] on port {port}.");

      return connection;
    }

    private bool TryBindAuthentication(LdapConnection connection, string ldapUserName, string password)
    {
      // An empty password is rejected before binding, because a simple bind with an empty password
      // can succeed as an unauthenticated bind.
      if (string.IsNullOrEmpty(password))
      {
        s_pLog.Debug($"Checking LDAP authentication for user [{ldapUserName}] failed: no password given.");

        return false;
      }

      try
      {
        s_pLog.Debug($"Attempting to bind with user name [{ldapUserName}]...");

        connection.Bind(ldapUserName, password);

        s_pLog.Debug($"Successfully bound with user name [{ldapUserName}].");

        return true;
      }
      catch (LdapException e) when (e.ResultCode == LdapAuthenticationError)
      {
        s_pLog.Debug($"Checking LDAP authentication for user [{ldapUserName}] failed with LdapAuthenticationError.");

        return false;
      }
    }
  }
}
