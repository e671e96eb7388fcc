using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine
{
	/// <summary>
	/// Argument type describes looked for arguments with [Argument].
	/// </summary>
	[Flags]
	public enum ArgumentType
	{
		/// <summary>
		/// Argument is mandatory.
		/// </summary>
		Required = 0x1,

		/// <summary>
		/// Allows argument to be specified multiple times. Last occurence is used.
		/// </summary>
		Multiple = 0x4,

		/// <summary>
		/// Same as [Argument(ArgumentType.AtMostOnce)]
		/// Do not allow the argument to be specified multiple times.
		/// </summary>
		AtMostOnce = 0x0,

		/// <summary>
		/// If you atempt multiple occourances and it would cause an error, last argument wins.
		/// </summary>
		LastOccurenceWins = 0x4,

		/// <summary>
		/// Same as [Argument(ArgumentType.MultipleUnique)]
		/// Allow multiple occourances of the parameter, but resulting values must be unique.
		/// </summary>
		MultipleUnique = 0x2 | 0x4,

		/// <summary>
		/// Argument should not be specified multiple times.
		/// </summary>
		Unique = 0x02,

		// Spellings the tools use.
		Optional = AtMostOnce, Value = AtMostOnce, NoValue = AtMostOnce, Normal = AtMostOnce,
		MandatoryUnique = Required | Unique,
		MultipleRequired = Multiple | Required, MultipleMandatory = Multiple | Required, RequiredMultipleValue = Multiple | Required,
		MultipleValue = Multiple, MultipleOptional = Multiple,
	};

}
