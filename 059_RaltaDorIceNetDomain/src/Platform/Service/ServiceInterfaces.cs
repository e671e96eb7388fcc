namespace RaltaDor.IceNet.Domain.Platform.Service
{
    /// <summary>
    /// Services for authorization.
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>
        /// Assign and Remove take the same update records. The item is identified by its type and
        /// ID together.
        /// </summary>
        void AuthorizationItemAssignQualifications(AuthorizationItemType itemType, string itemId, AuthorizationQualificationAssignmenUpdateInfo[] aQualifications);
        AuthorizationAuthorizationAssignmenInfo AuthorizationItemGetAuthorizations(AuthorizationItemType itemType, string itemId);
        void AuthorizationItemRemoveQualifications(AuthorizationItemType itemType, string itemId, AuthorizationQualificationAssignmenUpdateInfo[] aQualifications);
        void AuthorizationItemSetPermissions(AuthorizationItemType itemType, string itemId, AuthorizationPermissionAssignmentUpdateInfo[] aPermissions);
        /// <summary>
        /// Lists the permission levels that can be used in AuthorizationItemSetPermissions.
        /// </summary>
        AuthorizationPermissionLevelInfo[] AuthorizationPermissionGetLevels();
        AuthorizationProfileInfo[] AuthorizationProfileGetList();
        AuthorizationQualificationInfo[] AuthorizationQualificationGetList();
        /// <summary>
        /// Returns the per-profile permissions that apply to the named user.
        /// </summary>
        AuthorizationUserProfilePermissionInfo[] AuthorizationUserGetProfilePermissions(string userName);
    }

    /// <summary>
    /// Services to administrate the platform.
    /// </summary>
    public interface IPlatformAdminService
    {
        /// <summary>
        /// Get the global cache configuration.
        /// </summary>
        /// <returns>Global cache configuration information.</returns>
        PlatformAdminCommonCacheConfigInfo PlatformAdminCommonCacheConfigGetInfo();

        /// <summary>
        /// Updates the global cache configuration.
        /// </summary>
        /// <param name="pConfigInfo">Global cache configuration.</param>
        void PlatformAdminCommonCacheConfigUpdate(PlatformAdminCommonCacheConfigInfo pConfigInfo);

        /// <summary>
        /// Get the global cache configuration.
        /// </summary>
        /// <returns>Cache configuration information.</returns>
        PlatformAdminPlatformConfigInfo PlatformAdminPlatformConfigGetInfo();

        /// <summary>
        /// Use a new common cache key to ensure all session use the newly saved cache configuration.
        /// </summary>
        void PlatformAdminPlatformConfigResetCommonKey();

        /// <summary>
        /// Updates the cache configuration.
        /// </summary>
        /// <param name="pConfigInfo">Cache configuration.</param>
        void PlatformAdminPlatformConfigUpdate(PlatformAdminPlatformConfigInfo pConfigInfo);
    }

    /// <summary>
    /// Services for profile administration.
    /// </summary>
    public interface IProfileAdminService
    {
        /// <summary>
        /// Profiles can be read either by ID or by unique name. Update returns the stored result,
        /// which callers should use in place of their input.
        /// </summary>
        ProfileAdminProfileInfo ProfileAdminProfileCreate(ProfileAdminProfileCreateInfo pProfileCreateInfo);
        void ProfileAdminProfileDelete(string id);
        ProfileAdminProfileInfo ProfileAdminProfileGet(string id);
        ProfileAdminProfileInfo ProfileAdminProfileGetByName(string name);
        ProfileAdminProfileInfo[] ProfileAdminProfileGetList();
        ProfileAdminProfileInfo ProfileAdminProfileUpdate(ProfileAdminProfileInfo pProfileUpdateInfo);
    }

    /// <summary>
    /// Services for qualification administration.
    /// </summary>
    public interface IQualificationAdminService
    {
        /// <summary>
        /// Qualifications follow the same create, read, update and delete pattern as profiles,
        /// addressed either by ID or by name.
        /// </summary>
        QualificationAdminQualificationInfo QualificationAdminQualificationCreate(QualificationAdminQualificationCreateInfo pQualificationCreateInfo);
        void QualificationAdminQualificationDelete(string id);
        QualificationAdminQualificationInfo QualificationAdminQualificationGet(string id);
        QualificationAdminQualificationInfo QualificationAdminQualificationGetByName(string name);
        QualificationAdminQualificationInfo[] QualificationAdminQualificationGetList();
        QualificationAdminQualificationInfo QualificationAdminQualificationUpdate(QualificationAdminQualificationInfo pQualificationUpdateInfo);
    }

    /// <summary>
    /// Services for vault administration.
    /// </summary>
    public interface IVaultAdminService
    {
        /// <summary>
        /// Creates a new vault.
        /// </summary>
        /// <param name="name">Vault name.</param>
        /// <param name="displayName">Vault display name.</param>
        /// <param name="description">Vault description.</param>
        /// <param name="vaultType">Vault type.</param>
        /// <returns>The new VaultInfo.</returns>
        VaultAdminVaultInfo VaultAdminVaultCreate(string name, string displayName, string description, VaultAdminVaultType vaultType);

        /// <summary>
        /// Deletes a vault.
        /// </summary>
        /// <param name="id">Vault ID.</param>
        void VaultAdminVaultDelete(string id);

        /// <summary>
        /// Gets vault information for a vault with a specific ID.
        /// </summary>
        /// <param name="id">The vault ID.</param>
        /// <returns>VaultInfo.</returns>
        VaultAdminVaultInfo VaultAdminVaultGetInfo(string id);

        /// <summary>
        /// Returns a list of all available vaults.
        /// </summary>
        /// <returns>An array of VaultInfo.</returns>
        VaultAdminVaultInfo[] VaultAdminVaultGetList();

        /// <summary>
        /// Retrieves parameters for a vault with a specific ID.
        /// </summary>
        /// <param name="id">The vault ID.</param>
        /// <returns>An array of VaultParameterInfo.</returns>
        VaultAdminVaultParameterInfo[] VaultAdminVaultGetParameters(string id);

        /// <summary>
        /// Returns the public key for a vault parameter for a given vault.
        /// </summary>
        /// <param name="id">The vault ID.</param>
        /// <param name="parameterName">The vault parameter name.</param>
        /// <returns>A string with the public key. Null if no key is available.</returns>
        string VaultAdminVaultGetPublicKeyParameter(string id, string parameterName);

        /// <summary>
        /// Creates or updates the private key for a vault parameter.
        /// </summary>
        /// <param name="id">The vault ID.</param>
        /// <param name="parameterName">The vault parameter name.</param>
        void VaultAdminVaultSetNewPrivateKeyParameter(string id, string parameterName);

        /// <summary>
        /// Sets the parameters for a vault with a specific ID.
        /// </summary>
        /// <param name="id">The vault ID.</param>
        /// <param name="aVaultParameters">An array of VaultParameterInfo.</param>
        void VaultAdminVaultSetParameters(string id, VaultAdminVaultParameterInfo[] aVaultParameters);

        /// <summary>
        /// Tests the connection to a vault.
        /// </summary>
        /// <param name="id">Vault ID.</param>
        /// <returns>Vault connection test result.</returns>
        VaultAdminConnectionTestInfo VaultAdminVaultTestConnection(string id);

        /// <summary>
        /// Updates a vault.
        /// </summary>
        /// <param name="pVaultUpdate">Vault update information.</param>
        /// <returns>The updated VaultInfo.</returns>
        VaultAdminVaultInfo VaultAdminVaultUpdate(VaultAdminVaultInfo pVaultUpdate);
    }
}
