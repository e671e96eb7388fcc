/*
 * Encrypts and decrypts bytes with Windows DPAPI and no extra entropy. The flag selects the
 * current-user key when true, and the machine-wide key by default.
 */
using System.Security.Cryptography;

#pragma warning disable

public static class CryptographyAdapter
{
    public static byte[] Encrypt(
        byte[] originalData,
        bool useUserKeyStore = false)
    {
        DataProtectionScope dataProtectionScope =
            useUserKeyStore
                ? DataProtectionScope.CurrentUser
                : DataProtectionScope.LocalMachine;

        // Data protected here only unprotects with the same scope, so Decrypt must be given the
        // same flag Encrypt was.
        return ProtectedData.Protect(
            originalData,
            null,
            dataProtectionScope);
    }

    public static byte[] Decrypt(
        byte[] encryptedData,
        bool useUserKeyStore = false)
    {
        DataProtectionScope dataProtectionScope =
            useUserKeyStore
                ? DataProtectionScope.CurrentUser
                : DataProtectionScope.LocalMachine;

        return ProtectedData.Unprotect(
            encryptedData,
            null,
            dataProtectionScope);
    }
}

#pragma warning restore
