/*
 * Provides a "service" subject with a "maketicket" command that builds an authentication ticket
 * without opening a repository, because it derives from the plain command base. In HMAC mode it
 * combines the user name, a UTC expiration time and an empty data field, and signs them with the
 * given key. It then prints the result. AES and any other mode print an error and return -1.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
	[Subject("service", Description = "Operations to support ice.NET services.")]
	public class ServiceSubject
	{
		[Command("maketicket", Description = "Creates a service authentication ticket.")]
		public class MakeTicketCommand : CommandBase<MakeTicketCommand.CommandLineArguments>
		{
			public class CommandLineArguments
			{
				[Argument(ArgumentType.Required, LongName = "authmode", ShortName = "am", HelpText = "The service authentication mode.")]
				public AuthenticationMode Mode = AuthenticationMode.HMAC;

				[Argument(ArgumentType.Required, LongName = "authkey", ShortName = "ak", HelpText = "The authentication key.")]
				public string Key;

				[Argument(ArgumentType.Required, LongName = "username", ShortName = "u", HelpText = "The user name to be impersonated.")]
				public string UserName;

				[Argument(ArgumentType.Required, LongName = "expiration", ShortName = "ex", HelpText = "The expiration time span in minutes.")]
				public int Expiration;

				/// <summary>
				/// When set, the ticket is written with no trailing line break.
				/// </summary>
				[Argument(ArgumentType.AtMostOnce, LongName = "nologo", HelpText = "Suppress program version information output.")]
				public bool NoLogo;
			}

			public enum AuthenticationMode
			{
				HMAC,
				AES
			}

			public MakeTicketCommand(string[] args) : base(args)
			{
			}

			/// <summary>
			/// The ticket fields are, in order: user name, expiration serialized as UTC text, then
			/// the data string.
			/// </summary>
			public static string CreateHmacTicket(string userName, DateTime expirationTime, string data, string hmacKey)
			{
				string[] ticketData = new string[3]
				{
					userName,
					DateTimeUtils.SerializeUtc(expirationTime),
					data
				};
				return SecurityUtils.HmacEncryptAndSign(hmacKey, SecurityUtils.Base64Variant.Simple, ticketData);
			}

			public override int Execute()
			{
				try
				{
					string ticket = "";
					if (Arguments.Mode == AuthenticationMode.HMAC)
					{
						// The expiration is counted in minutes from the current UTC time; for
						// example, 60 gives one hour from now.
						ticket = CreateHmacTicket(Arguments.UserName, DateTime.UtcNow.AddMinutes(Arguments.Expiration), "", Arguments.Key);
					}
					else
					{
						if (Arguments.Mode == AuthenticationMode.AES)
						{
							throw new ApplicationException("Service authentication mode AES is not supported.");
						}
						throw new ApplicationException("Wrong service authentication mode.");
					}
					// Uses Write rather than WriteLine, so with nologo the output is only the
					// ticket text.
					Console.Write(ticket);
					if (!Arguments.NoLogo)
					{
						Console.WriteLine();
					}
				}
				catch (Exception ex)
				{
					// Any exception, including the mode errors above, prints only its message and
					// returns -1.
					Console.WriteLine(ex.Message);
					return -1;
				}
				return 0;
			}
		}
	}
}
