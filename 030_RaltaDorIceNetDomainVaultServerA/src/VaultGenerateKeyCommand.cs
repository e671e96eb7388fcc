/*
 * Creates a key pair for a vault and writes the private key and the public key derived from it as
 * ASCII files named after the vault: the private one with the suffix _AppServer.rsa and the public
 * one with _VaultServer.rsapub. Any exception is printed and yields -1.
 */
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;
using System.IO;
using System.Text;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    [Command("genkey", Description = "Generates RSA key pair to support vault service authorization.")]
    public class VaultGenerateKeyCommand : CommandBase<VaultGenerateKeyCommand.CommandLineArguments>
    {
        public class CommandLineArguments
        {
            [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "v", HelpText = "Vault name.")]
            public string VaultName = "";

            [Argument(ArgumentType.Optional, LongName = "output", ShortName = "o", HelpText = "Output directory.")]
            public string OutputDirectory = "";
        }

        public VaultGenerateKeyCommand(string[] args)
            : base(args)
        {
        }

        public override int Execute()
        {
            try
            {
                var strKeyPemPrivate = IceNetVaultProtocol.CreatePrivateKey();
                var bKeyPemPrivate = Encoding.ASCII.GetBytes(strKeyPemPrivate);

                var strKeyPemPublic = IceNetVaultProtocol.GetPublicKey(strKeyPemPrivate);
                var bKeyPemPublic = Encoding.ASCII.GetBytes(strKeyPemPublic);

                // An empty output directory leaves bare file names, which then resolve against the
                // current working directory.
                var appPath = Path.Combine(this.Arguments.OutputDirectory, this.Arguments.VaultName + "_AppServer.rsa");
                var vaultPath = Path.Combine(this.Arguments.OutputDirectory, this.Arguments.VaultName + "_VaultServer.rsapub");

                Console.WriteLine("Generating Application Server Key [" + appPath + "]...");
                // WriteAllBytes overwrites existing files; the private key is written first, so it
                // stays on disk if writing the public key fails.
                File.WriteAllBytes(appPath, bKeyPemPrivate);

                Console.WriteLine("Generating Vault Server Key [" + vaultPath + "]...");
                File.WriteAllBytes(vaultPath, bKeyPemPublic);

                Console.WriteLine("Done.");
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return -1;
            }

            return 0;
        }
    }
}
