/*
 * Encrypts and decrypts byte arrays with a key bound to the machine and, optionally, to the
 * current user. On Windows it uses ProtectedData with LocalMachine or CurrentUser scope. On Linux
 * and macOS it reads a machine identifier (the systemd machine-id or the IOPlatformUUID),
 * optionally appends the user name, and hashes the result with SHA-256 into an AES-256 key. It
 * then uses AES-CBC with a random IV stored in front of the ciphertext. Decrypt only succeeds on
 * the same machine, with the same useUserKeyStore value and, if that flag is set, the same user
 * name. Any failure is rethrown as a SecurityException with code 1500.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using RaltaDor.IceNet.Core.Runtime;

/// <summary>
/// The CryptographyAdapter class (DataProtectionUtils).
/// </summary>
public static class CryptographyAdapter
{
    /// <summary>
    /// Encrypts data using DataProtection.
    /// </summary>
    /// <param name="originalData">The data to encrypt.</param>
    /// <param name="useUserKeyStore">Indicates whether to use the user key store.</param>
    /// <returns>Encrypted data.</returns>
    public static byte[] Encrypt(byte[] originalData, bool useUserKeyStore = false)
    {
        // ThrowSecurityException always throws, so the value returned below always comes from a
        // branch that succeeded.
        byte[] encryptedData = null;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                // CurrentUser scope limits decryption to the same Windows user; LocalMachine lets
                // any user on the machine decrypt.
                var dataProtectionScope = useUserKeyStore ? DataProtectionScope.CurrentUser : DataProtectionScope.LocalMachine;
                // No extra entropy is passed, and Decrypt also passes null, so the two calls stay
                // compatible.
                encryptedData = ProtectedData.Protect(originalData, null, dataProtectionScope);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                string machineId = CryptographyAdapter.LinuxMachineId.GetMachineId();
                // The parts are joined without a separator. For example, machine id "abc" and user
                // "bob" give the seed "abcbob".
                string seed = useUserKeyStore ? machineId + Environment.UserName : machineId;
                byte[] key = CreateKey(seed);
                encryptedData = EncryptWithAes(key, originalData);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                string machineId = CryptographyAdapter.MacMachineId.GetPlatformUuid();
                string seed = useUserKeyStore ? machineId + Environment.UserName : machineId;
                byte[] key = CreateKey(seed);
                encryptedData = EncryptWithAes(key, originalData);
            }
            else
            {
                // Any other OS lands in the catch below and surfaces as a SecurityException.
                throw new NotSupportedException("DataProtection is not supported on this platform.");
            }
        }
        catch (Exception ex)
        {
            ThrowSecurityException(ex, "Encrypting data with DataProtectionUtils failed: " + ex.Message);
        }

        return encryptedData;
    }

    /// <summary>
    /// Decrypts data using DataProtection.
    /// </summary>
    /// <param name="encryptedData">The data to decrypt.</param>
    /// <param name="useUserKeyStore">Indicates whether to use the user key store.</param>
    /// <returns>Decrypted data.</returns>
    public static byte[] Decrypt(byte[] encryptedData, bool useUserKeyStore = false)
    {
        byte[] decryptedData = null;

        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                var dataProtectionScope = useUserKeyStore ? DataProtectionScope.CurrentUser : DataProtectionScope.LocalMachine;
                decryptedData = ProtectedData.Unprotect(encryptedData, null, dataProtectionScope);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                string machineId = CryptographyAdapter.LinuxMachineId.GetMachineId();
                // The seed must be built exactly as in Encrypt. A different user name gives a
                // different key, and the decryption then usually fails on padding inside
                // DecryptWithAes.
                string seed = useUserKeyStore ? machineId + Environment.UserName : machineId;
                byte[] key = CreateKey(seed);
                decryptedData = DecryptWithAes(key, encryptedData);
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                string machineId = CryptographyAdapter.MacMachineId.GetPlatformUuid();
                string seed = useUserKeyStore ? machineId + Environment.UserName : machineId;
                byte[] key = CreateKey(seed);
                decryptedData = DecryptWithAes(key, encryptedData);
            }
            else
            {
                throw new NotSupportedException("DataProtection is not supported on this platform.");
            }
        }
        catch (Exception ex)
        {
            ThrowSecurityException(ex, "Decrypting data with DataProtectionUtils failed: " + ex.Message);
        }

        return decryptedData;
    }

    private static byte[] CreateKey(string seed)
    {
        // SHA-256 always yields 32 bytes, which matches the 256-bit key size set in EncryptWithAes
        // and DecryptWithAes.
        return SHA256.HashData(Encoding.UTF8.GetBytes(seed));
    }

    private static byte[] EncryptWithAes(byte[] key, byte[] data)
    {
        using Aes aes = Aes.Create();
        aes.KeySize = 256;
        aes.BlockSize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = key;
        // Each call gets a fresh random 16-byte IV, so encrypting the same data twice gives
        // different outputs.
        aes.GenerateIV();

        using MemoryStream msOut = new MemoryStream();

        // Write IV to stream first (not encrypted)
        msOut.Write(aes.IV, 0, aes.IV.Length);

        // The output is the 16-byte IV followed by the ciphertext. With PKCS7, 20 plaintext bytes
        // pad to 32, giving 48 bytes in total; 16 bytes pad to a full extra block, also giving 48.
        using (var encryptor = aes.CreateEncryptor())
        using (CryptoStream csEncrypt = new CryptoStream(msOut, encryptor, CryptoStreamMode.Write))
        {
            // Write plaintext bytes and flush the final block
            csEncrypt.Write(data, 0, data.Length);
            // Writes the padded last block before the stream is read; without this the final block
            // would be missing from msOut.
            csEncrypt.FlushFinalBlock();
        }

        // Disposing the CryptoStream also closes msOut, but MemoryStream.ToArray still returns its
        // contents after closing.
        return msOut.ToArray();
    }

    /// <summary>
    /// Expects the IV-then-ciphertext layout produced by EncryptWithAes. Input shorter than 16
    /// bytes makes Array.Copy throw, and Decrypt turns that into a SecurityException.
    /// </summary>
    private static byte[] DecryptWithAes(byte[] key, byte[] data)
    {
        using Aes aes = Aes.Create();
        aes.KeySize = 256;
        aes.BlockSize = 128;
        aes.Mode = CipherMode.CBC;
        aes.Padding = PaddingMode.PKCS7;
        aes.Key = key;

        // Extract IV from encrypted payload (AES block size is 16 bytes)
        byte[] iv = new byte[16];
        Array.Copy(data, 0, iv, 0, iv.Length);
        aes.IV = iv;

        // For a 48-byte payload this leaves 32 bytes of ciphertext.
        int cipherTextLength = data.Length - iv.Length;
        byte[] cipherText = new byte[cipherTextLength];
        Array.Copy(data, iv.Length, cipherText, 0, cipherTextLength);

        using MemoryStream msIn = new MemoryStream(cipherText);

        using (var decryptor = aes.CreateDecryptor())
        using (CryptoStream csDecrypt = new CryptoStream(msIn, decryptor, CryptoStreamMode.Read))
        {
            using (MemoryStream msUncompress = new MemoryStream())
            {
                // Reading through the CryptoStream decrypts the data and strips the PKCS7 padding.
                // A wrong key or corrupted data raises a CryptographicException at this point.
                csDecrypt.CopyTo(msUncompress);
                return msUncompress.ToArray();
            }
        }
    }

    /// <summary>
    /// Throws an appropriate exception when something goes wrong in the DataProtection.
    /// </summary>
    /// <param name="innerException">The inner exception.</param>
    /// <param name="message">The message.</param>
    /// <exception cref="SecurityException"></exception>
    public static void ThrowSecurityException(Exception innerException, string message)
    {
        // Always throws, so callers never continue past this call.
        throw new SecurityException(message, innerException, 1500);
    }

    /// <summary>
    /// Gets the Linux machine id from libsystemd, then falls back to the machine-id files.
    /// </summary>
    public static class LinuxMachineId
    {
        private const string LibSystemd = "libsystemd.so.0";

        [DllImport(LinuxMachineId.LibSystemd, EntryPoint = "sd_id128_get_machine", CallingConvention = CallingConvention.Cdecl)]
        private static extern int SdId128GetMachine(out sd_id128_t machineId);

        [DllImport(LinuxMachineId.LibSystemd, EntryPoint = "sd_id128_to_string", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr SdId128ToString(sd_id128_t machineId, StringBuilder buffer);

        /// <summary>
        /// Sequential layout with a 16-byte inline array matches the 128-bit id that the native
        /// functions take and return by value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct sd_id128_t
        {
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Bytes;
        }

        public static string GetMachineId()
        {
            try
            {
                // A zero return is treated as success. Anything else skips straight to the file
                // fallback.
                if (LinuxMachineId.SdId128GetMachine(out sd_id128_t id) == 0)
                {
                    // 33 characters hold the 32 hex digits of the id plus the terminating null
                    // character.
                    StringBuilder buffer = new StringBuilder(33);
                    LinuxMachineId.SdId128ToString(id, buffer);
                    string machineId = buffer.ToString().Trim();
                    if (!string.IsNullOrEmpty(machineId))
                    {
                        return machineId;
                    }
                }
            }
            catch (DllNotFoundException)
            {
            }

            // Paths are tried in order and the first non-empty content wins. Missing files are
            // skipped, but a permission or read error stops the search instead of trying the next
            // path.
            string[] paths = new[] { "/etc/machine-id", "/var/lib/dbus/machine-id" };
            foreach (string path in paths)
            {
                try
                {
                    if (File.Exists(path))
                    {
                        string content = File.ReadAllText(path).Trim();
                        if (!string.IsNullOrEmpty(content))
                        {
                            return content;
                        }
                    }
                }
                catch (UnauthorizedAccessException uae)
                {
                    throw new InvalidOperationException($"Permission denied while accessing Linux machine-id at {path}.", uae);
                }
                catch (IOException ioe)
                {
                    throw new InvalidOperationException($"Error reading Linux machine-id file at {path}.", ioe);
                }
            }

            throw new InvalidOperationException("Could not retrieve a valid Linux machine-id. Neither libsystemd nor /etc/machine-id or /var/lib/dbus/machine-id are available.");
        }
    }

    /// <summary>
    /// Reads the IOPlatformUUID property of the IOPlatformExpertDevice entry in the I/O Kit
    /// registry.
    /// </summary>
    public static class MacMachineId
    {
        private const string IOKitLibrary = "/System/Library/Frameworks/IOKit.framework/IOKit";
        private const string CoreFoundationLibrary = "/System/Library/Frameworks/CoreFoundation.framework/CoreFoundation";

        [DllImport(MacMachineId.IOKitLibrary, EntryPoint = "IOServiceMatching")]
        private static extern IntPtr IOServiceMatching(string name);

        [DllImport(MacMachineId.IOKitLibrary, EntryPoint = "IOServiceGetMatchingService")]
        private static extern uint IOServiceGetMatchingService(IntPtr masterPort, IntPtr matching);

        [DllImport(MacMachineId.IOKitLibrary, EntryPoint = "IORegistryEntryCreateCFProperty")]
        private static extern IntPtr IORegistryEntryCreateCFProperty(uint entry, IntPtr key, IntPtr allocator, uint options);

        [DllImport(MacMachineId.IOKitLibrary, EntryPoint = "IOObjectRelease")]
        private static extern int IOObjectRelease(uint obj);

        [DllImport(MacMachineId.CoreFoundationLibrary, EntryPoint = "CFStringCreateWithCString")]
        private static extern IntPtr CFStringCreateWithCString(IntPtr allocator, string value, uint encoding);

        [DllImport(MacMachineId.CoreFoundationLibrary, EntryPoint = "CFStringGetCString")]
        private static extern byte CFStringGetCString(IntPtr stringRef, StringBuilder buffer, long bufferSize, uint encoding);

        [DllImport(MacMachineId.CoreFoundationLibrary, EntryPoint = "CFRelease")]
        private static extern void CFRelease(IntPtr cf);

        public static string GetPlatformUuid()
        {
            // Zero starting values let the finally block release only the handles that were
            // actually acquired.
            uint platformExpert = 0;
            IntPtr keyRef = IntPtr.Zero;
            IntPtr uuidRef = IntPtr.Zero;

            try
            {
                // IOServiceGetMatchingService consumes the matching dictionary's reference, which
                // is why it is not released in the finally block.
                IntPtr matching = MacMachineId.IOServiceMatching("IOPlatformExpertDevice");
                platformExpert = MacMachineId.IOServiceGetMatchingService(IntPtr.Zero, matching);
                if (platformExpert == 0)
                {
                    throw new InvalidOperationException("Could not find IOPlatformExpertDevice in I/O Kit registry.");
                }

                keyRef = MacMachineId.CFStringCreateWithCString(IntPtr.Zero, "IOPlatformUUID", 0);
                if (keyRef == IntPtr.Zero)
                {
                    throw new InvalidOperationException("Failed to create CoreFoundation string for UUID key.");
                }

                // The returned property is owned by the caller, so it is released in the finally
                // block.
                uuidRef = MacMachineId.IORegistryEntryCreateCFProperty(platformExpert, keyRef, IntPtr.Zero, 0);
                if (uuidRef != IntPtr.Zero)
                {
                    StringBuilder sb = new StringBuilder(64);
                    // 64 characters is ample for a 36-character UUID string. A nonzero return
                    // means the conversion fit into the buffer.
                    if (MacMachineId.CFStringGetCString(uuidRef, sb, 64, 0x08000100) != 0)
                    {
                        string uuid = sb.ToString().Trim();
                        if (!string.IsNullOrEmpty(uuid))
                        {
                            return uuid;
                        }
                    }
                }

                // Reached when the property is missing, the conversion fails or the text is empty;
                // handles are still released by the finally block.
                throw new InvalidOperationException("IOPlatformUUID property is missing or empty.");
            }
            finally
            {
                // Releases run in reverse order of acquisition, and each one runs whether the
                // method returns or throws.
                if (uuidRef != IntPtr.Zero)
                {
                    MacMachineId.CFRelease(uuidRef);
                }
                if (keyRef != IntPtr.Zero)
                {
                    MacMachineId.CFRelease(keyRef);
                }
                if (platformExpert != 0)
                {
                    MacMachineId.IOObjectRelease(platformExpert);
                }
            }
        }
    }
}
