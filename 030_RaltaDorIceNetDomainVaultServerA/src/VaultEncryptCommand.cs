/*
 * Encrypts the stored files listed in a key list, each with its own key, into a parallel directory
 * tree. Each non-blank line of the key list gives a storage id and a hex key. The source file is
 * looked up under two prefix directories derived from the id, and EnsureDirectory builds the same
 * layout under the target root. Content is encrypted in counter mode assembled from single-block
 * Rijndael ECB encryptions, so each output file has the same length as its input. Any exception
 * stops the run and returns -1.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Security.Cryptography;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("encrypt", Description = "Encrypts vault files after having converted the vault into a CryptoVault.")]
    public class VaultEncryptCommand : CommandBase<VaultEncryptCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Required, LongName = "keylistfile", ShortName = "klf", HelpText = "The key list file to be used for the encryption.")]
            public string KeyListFile;
            [Argument(ArgumentType.Optional, LongName = "vaultroot", ShortName = "r", HelpText = "The original vault root directory with the unencrypted files.")]
            public string VaultRootPath = "";
            [Argument(ArgumentType.Optional, LongName = "targetroot", ShortName = "t", HelpText = "The directory to store the encrypted files.")]
            public string TargetRootPath = "";
        }

        public VaultEncryptCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            try
            {
                // The whole loop sits inside one try, so a malformed line or key stops processing
                // of all later lines, while files already written stay in place.
                using ( var sr = File.OpenText(this.Arguments.KeyListFile) )
                {
                    string l;
                    while ((l = sr.ReadLine()) != null)
                    {
                        if (!string.IsNullOrWhiteSpace(l))
                        {
                            var split = l.Split(':');
                            // A line must contain exactly one colon, in the form storageId:hexKey.
                            if (split.Length != 2) throw new ApplicationException("Key list file line invalid.");

                            string storageId = split[0];
                            string encryptionKeyString = split[1];
                            // The decoded key must have a length Rijndael accepts, such as 16, 24
                            // or 32 bytes, or CreateEncryptor throws.
                            byte[] encryptionKey = CollectionUtils.ConvertFromHexString(encryptionKeyString);

                            // The id is split into directory levels from its first 2 and first 4
                            // characters; for example id abcd1234 maps to root/ab/abcd/abcd1234.
                            // An id shorter than 4 characters throws.
                            string sourceFilePath = PathUtils.Combine(this.Arguments.VaultRootPath, storageId.Substring(0, 2), storageId.Substring(0, 4), storageId);

                            if (File.Exists(sourceFilePath))
                            {
                                string targetFilePath = this.EnsureDirectory(this.Arguments.TargetRootPath, storageId);

                                // ECB without padding encrypts exactly one block per call and
                                // serves only to produce the counter-mode keystream; the zero IV
                                // passed to CreateEncryptor has no effect in ECB.
                                Rijndael rijAlg = System.Security.Cryptography.Rijndael.Create();
                                rijAlg.Mode = CipherMode.ECB;
                                rijAlg.Padding = PaddingMode.None;
                                ICryptoTransform transform = rijAlg.CreateEncryptor(encryptionKey, new byte[16]);

                                using ( var sourceFile = File.OpenRead(sourceFilePath))
                                {
                                    using ( Stream targetFile = File.Create(targetFilePath) )
                                    {

                                        byte[] buf1 = new byte[16]; // source buffer
                                        // Counter block: its first 8 bytes stay zero, and the last
                                        // 8 hold the block index in big-endian order.
                                        byte[] buf2 = new byte[16]; // IV
                                        byte[] buf3 = new byte[16]; // encrypted IV

                                        long offset = 0;
                                        int read;
                                        while ((read = sourceFile.Read(buf1, 0, buf1.Length)) > 0)
                                        {
                                            // The block index is derived from the byte offset; for
                                            // example offset 4096 gives index 256, written as
                                            // buf2[14] = 1 and buf2[15] = 0.
                                            ulong ivcounter = (ulong)offset / 16;
                                            for (int i = 0; i < 8; i++)
                                            {
                                                buf2[15 - i] = (byte)ivcounter;
                                                ivcounter >>= 8;
                                            }
                                            // Encrypting the counter block yields 16 keystream
                                            // bytes for this block.
                                            transform.TransformBlock(buf2, 0, 16, buf3, 0);

                                            // xor
                                            for (ulong i = 0; i < 16; i++)
                                            {
                                                buf1[i] = (byte)(buf3[i] ^ buf1[i]);
                                            }

                                            // Only the bytes actually read are written, so a final
                                            // partial block produces a shorter last chunk and no
                                            // padding is added.
                                            targetFile.Write(buf1, 0, read);

                                            offset += read;
                                        }
                                    }
                                }

                            }
                            else
                            {
                                // A missing source file is reported and skipped, and the remaining
                                // lines are still processed.
                                Console.WriteLine("ERROR: File [Path={0}] not found.", sourceFilePath);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return (-1);
            }

            return 0;
        }

        /// <summary>
        /// Builds target root, then the first two characters, then the first four characters of the
        /// id, creating any missing directories, and returns the full target file path. It is
        /// called with the target root, not the vault root.
        /// </summary>
        internal string EnsureDirectory(string vaultRootPath, string storageId)
        {
            var targetDir = Path.Combine(vaultRootPath, storageId.Substring(0, 2));
            var targetSubDir = Path.Combine(targetDir, storageId.Substring(0, 4));

            if (!Directory.Exists(targetDir))
            {
                Directory.CreateDirectory(targetDir);
            }

            if (!Directory.Exists(targetSubDir))
            {
                Directory.CreateDirectory(targetSubDir);
            }

            return Path.Combine(targetSubDir, storageId);
        }
    }
}
