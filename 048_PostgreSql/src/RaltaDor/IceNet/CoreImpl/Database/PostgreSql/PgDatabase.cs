/*
 * Part of a partial class that keeps a fixed table of PostgreSQL parameter descriptors, each
 * pairing an Npgsql column type with a size, plus two static loggers. All fields are static
 * readonly, so they are built once when the type is first initialised and are shared by every
 * instance. The descriptors are plain values, so fields with the same type and size hold equal
 * data even though they have separate names.
 */
using Npgsql;
using NpgsqlTypes;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using System;
using System.Data;
using System.Data.Common;
using System.Xml.Serialization;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL
{
    public partial class CDatabase : IDatabase, ICommandFactory
    {
		/// <summary>
		/// Logger for the "ic.db.pg" category, created during static initialisation before any
		/// instance exists.
		/// </summary>
		private static readonly ILogger logger = qwqhmi.semqkr("ic.db.pg");

		/// <summary>
		/// Numeric types carry their width in bytes as the size: 4 for Integer, and 8 for Bigint,
		/// Double and Timestamp.
		/// </summary>
		internal static readonly ParamType IntegerParam1 = new ParamType(NpgsqlDbType.Integer, 4);
		/// <summary>
		/// Varchar descriptors carry the maximum character length as the size, so 128 here allows
		/// strings of up to 128 characters.
		/// </summary>
		internal static readonly ParamType Varchar128Param1 = new ParamType(NpgsqlDbType.Varchar, 128);
		internal static readonly ParamType Varchar64Param1 = new ParamType(NpgsqlDbType.Varchar, 64);
		internal static readonly ParamType Varchar256Param1 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType Varchar256Param2 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType Varchar256Param3 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType Varchar64Param2 = new ParamType(NpgsqlDbType.Varchar, 64);
		internal static readonly ParamType Varchar256Param4 = new ParamType(NpgsqlDbType.Varchar, 256);
		/// <summary>
		/// Char descriptors describe fixed-length text; a size of 10 stands for a ten-character
		/// value.
		/// </summary>
		internal static readonly ParamType Char10Param1 = new ParamType(NpgsqlDbType.Char, 10);
		internal static readonly ParamType Char10Param2 = new ParamType(NpgsqlDbType.Char, 10);
		internal static readonly ParamType Char10Param3 = new ParamType(NpgsqlDbType.Char, 10);
		internal static readonly ParamType Varchar50Param = new ParamType(NpgsqlDbType.Varchar, 50);
		internal static readonly ParamType Varchar512Param = new ParamType(NpgsqlDbType.Varchar, 512);
		internal static readonly ParamType Char1Param1 = new ParamType(NpgsqlDbType.Char, 1);
		internal static readonly ParamType Varchar128Param2 = new ParamType(NpgsqlDbType.Varchar, 128);
		internal static readonly ParamType Char1Param2 = new ParamType(NpgsqlDbType.Char, 1);
		internal static readonly ParamType Varchar256Param5 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType Varchar256Param6 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType Varchar256Param7 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType IntegerParam2 = new ParamType(NpgsqlDbType.Integer, 4);
		internal static readonly ParamType Varchar2000Param = new ParamType(NpgsqlDbType.Varchar, 2000);
		internal static readonly ParamType BigintParam1 = new ParamType(NpgsqlDbType.Bigint, 8);
		internal static readonly ParamType Varchar64Param3 = new ParamType(NpgsqlDbType.Varchar, 64);
		internal static readonly ParamType Varchar40Param = new ParamType(NpgsqlDbType.Varchar, 40);
		internal static readonly ParamType Varchar64Param4 = new ParamType(NpgsqlDbType.Varchar, 64);
		internal static readonly ParamType BigintParam2 = new ParamType(NpgsqlDbType.Bigint, 8);
		internal static readonly ParamType Varchar256Param8 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType IntegerParam3 = new ParamType(NpgsqlDbType.Integer, 4);
		internal static readonly ParamType Varchar256Param9 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType BigintParam3 = new ParamType(NpgsqlDbType.Bigint, 8);
		internal static readonly ParamType DoubleParam = new ParamType(NpgsqlDbType.Double, 8);
		internal static readonly ParamType TimestampParam1 = new ParamType(NpgsqlDbType.Timestamp, 8);
		internal static readonly ParamType Varchar64Param5 = new ParamType(NpgsqlDbType.Varchar, 64);
		internal static readonly ParamType Varchar256Param10 = new ParamType(NpgsqlDbType.Varchar, 256);
		internal static readonly ParamType TimestampParam2 = new ParamType(NpgsqlDbType.Timestamp, 8);
		/// <summary>
		/// Boolean and Bytea have no fixed width here, so their size is -1 instead of a byte or
		/// character count.
		/// </summary>
		internal static readonly ParamType BooleanParam = new ParamType(NpgsqlDbType.Boolean, -1);
		internal static readonly ParamType IntegerParam4 = new ParamType(NpgsqlDbType.Integer, 4);
		internal static readonly ParamType Char10Param4 = new ParamType(NpgsqlDbType.Char, 10);
		internal static readonly ParamType Char10Param5 = new ParamType(NpgsqlDbType.Char, 10);
		internal static readonly ParamType ByteaParam = new ParamType(NpgsqlDbType.Bytea, -1);
		/// <summary>
		/// Second logger, for the "ic.db.pg.xp" category; static initialisers run in textual order,
		/// so it is set after all the descriptors above.
		/// </summary>
		private static readonly ILogger logger2 = qwqhmi.semqkr("ic.db.pg.xp");

		/// <summary>
		/// Immutable value pairing an Npgsql type with a size; since it is a struct with readonly
		/// fields, every copy is independent and cannot be altered after construction.
		/// </summary>
		internal struct ParamType
		{
			public readonly NpgsqlDbType DbType;
			/// <summary>
			/// Byte width for numeric types, character length for Char and Varchar, or -1 where no
			/// width applies, as set by the fields above.
			/// </summary>
			public readonly int Size;
			/// <summary>
			/// Stores both arguments unchanged without checking them, so any int, including -1 or
			/// 0, is accepted as a size.
			/// </summary>
			public ParamType(NpgsqlDbType dbType, int size) { this.DbType = dbType; this.Size = size; }
		}
	}
}
