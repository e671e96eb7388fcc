/*
 * Exposes DPAPI encryption and decryption as two console commands grouped under the "security"
 * subject. Each command's constructor hands the raw arguments to InstallCommandBase, which fills
 * the nested CommandLineArguments object. DoExecute then passes the value and a key store to
 * SecurityUtils and prints the result. The currentuser flag chooses that key store. The two
 * commands share no state and differ only in the SecurityUtils method they call and the label they
 * print.
 */
using RaltaDor.IceNet.Sdk.Utils;
using System;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;

namespace RaltaDor.IceNet.Tools.InstallCmd
{
    [Subject("security", Description = "Operating System.")]
    public class SecuritySubject
    {
        #region Class DPEncryptCommand.

        [Command("dpencrypt", Description = "Encrypt value with DPAPI and writes result to stdout.")]
        public class DPEncryptCommand : InstallCommandBase<DPEncryptCommand.CommandLineArguments>
        {
            public class CommandLineArguments : InstallCommandBase<CommandLineArguments>.CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "value", ShortName = "v", HelpText = "The value to be encrypted.")]
                  public string Value;

                [Argument(ArgumentType.AtMostOnce, LongName = "currentuser", ShortName = "cu", HelpText = "Use the current user's key. Default is using the machine key.")]
                public bool CurrentUser;
            }

            public DPEncryptCommand(String[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                string strOut;

                // The flag picks the key store: giving currentuser yields DpKeyStore.CurrentUser,
                // while omitting it yields DpKeyStore.LocalMachine.
                strOut = SecurityUtils.DpEncrypt(Arguments.Value,
                    Arguments.CurrentUser ? SecurityUtils.DpKeyStore.CurrentUser : SecurityUtils.DpKeyStore.LocalMachine);

                // With NoLogo the bare result is written with no trailing newline, so stdout holds
                // exactly the encrypted text; otherwise the text is wrapped in brackets after a
                // label.
                if (Arguments.NoLogo)
                    Console.Write(strOut);
                else
                    Console.WriteLine("Encryped value: [{0}].", strOut);

                // Exit code 0 is returned whenever SecurityUtils returns; no exception from it is
                // caught here.
                return 0;
            }
        }
        #endregion

        #region Class DPDecryptCommand.

        [Command("dpdecrypt", Description = "Decrypt value with DPAPI and writes result to stdout.")]
        public class DPDecryptCommand : InstallCommandBase<DPDecryptCommand.CommandLineArguments>
        {
            public class CommandLineArguments : InstallCommandBase<CommandLineArguments>.CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "value", ShortName = "v", HelpText = "The value to be decrypted.")]
                public string Value;

                [Argument(ArgumentType.AtMostOnce, LongName = "currentuser", ShortName = "cu", HelpText = "Use the current user's key. Default is using the machine key.")]
                public bool CurrentUser;
            }

            public DPDecryptCommand(String[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                string strOut;

                strOut = SecurityUtils.DpDecrypt(Arguments.Value,
                    Arguments.CurrentUser ? SecurityUtils.DpKeyStore.CurrentUser : SecurityUtils.DpKeyStore.LocalMachine);

                // As in dpencrypt, NoLogo leaves only the decrypted text on stdout, with no
                // newline.
                if (Arguments.NoLogo)
                    Console.Write(strOut);
                else
                    Console.WriteLine("Decryped value: [{0}].", strOut);

                return 0;
            }
        }
        #endregion
    }
}
