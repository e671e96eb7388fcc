/*
 * Holds the shared logging and parameter-typing setup of SqlDatabase: two loggers and a table of
 * ParamType values, each pairing a SqlDbType with a size. All fields are static readonly, so they
 * are created once when the class is first initialized and shared by every SqlDatabase instance.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Base;
using System.Data;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql;

public partial class SqlDatabase : IDatabase, ICommandFactory
{
    /// <summary>
    /// Logger under the name "ic.db.sq", for general messages from this class.
    /// </summary>
    private static readonly ILogger logger = LogFactory.getLogger("ic.db.sq");
    /// <summary>
    /// For fixed-width types the size is the storage width in bytes: Int 4, BigInt 8, Float 8,
    /// DateTime 8, Bit 1.
    /// </summary>
    internal static readonly ParamType IntType1 = new ParamType(SqlDbType.Int, 4);
    /// <summary>
    /// For Char, VarChar and NVarChar the size is a length in characters, so NVarChar 256 allows
    /// 256 characters.
    /// </summary>
    internal static readonly ParamType VarCharType1 = new ParamType(SqlDbType.VarChar, 128);
    internal static readonly ParamType NVarCharType1 = new ParamType(SqlDbType.NVarChar, 64);
    /// <summary>
    /// Several fields hold equal values, such as the repeated NVarChar 256 entries. Each is still
    /// its own field, so editing one leaves the others unchanged.
    /// </summary>
    internal static readonly ParamType NVarCharType2 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType NVarCharType3 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType NVarCharType4 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType VarCharType2 = new ParamType(SqlDbType.VarChar, 64);
    internal static readonly ParamType NVarCharType5 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType CharType1 = new ParamType(SqlDbType.Char, 10);
    internal static readonly ParamType CharType2 = new ParamType(SqlDbType.Char, 10);
    internal static readonly ParamType CharType3 = new ParamType(SqlDbType.Char, 10);
    internal static readonly ParamType VarCharType3 = new ParamType(SqlDbType.VarChar, 50);
    internal static readonly ParamType NVarCharType6 = new ParamType(SqlDbType.NVarChar, 512);
    internal static readonly ParamType CharType4 = new ParamType(SqlDbType.Char, 1);
    internal static readonly ParamType VarCharType4 = new ParamType(SqlDbType.VarChar, 128);
    internal static readonly ParamType CharType5 = new ParamType(SqlDbType.Char, 1);
    internal static readonly ParamType NVarCharType7 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType VarCharType5 = new ParamType(SqlDbType.VarChar, 256);
    internal static readonly ParamType VarCharType6 = new ParamType(SqlDbType.VarChar, 256);
    internal static readonly ParamType IntType2 = new ParamType(SqlDbType.Int, 4);
    internal static readonly ParamType NVarCharType8 = new ParamType(SqlDbType.NVarChar, 2000);
    internal static readonly ParamType BigIntType1 = new ParamType(SqlDbType.BigInt, 8);
    internal static readonly ParamType VarCharType7 = new ParamType(SqlDbType.VarChar, 64);
    internal static readonly ParamType VarCharType8 = new ParamType(SqlDbType.VarChar, 40);
    internal static readonly ParamType VarCharType9 = new ParamType(SqlDbType.VarChar, 64);
    internal static readonly ParamType BigIntType2 = new ParamType(SqlDbType.BigInt, 8);
    internal static readonly ParamType NVarCharType9 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType IntType3 = new ParamType(SqlDbType.Int, 4);
    internal static readonly ParamType NVarCharType10 = new ParamType(SqlDbType.NVarChar, 256);
    internal static readonly ParamType BigIntType3 = new ParamType(SqlDbType.BigInt, 8);
    internal static readonly ParamType FloatType = new ParamType(SqlDbType.Float, 8);
    internal static readonly ParamType DateTimeType1 = new ParamType(SqlDbType.DateTime, 8);
    internal static readonly ParamType VarCharType10 = new ParamType(SqlDbType.VarChar, 64);
    internal static readonly ParamType VarCharType11 = new ParamType(SqlDbType.VarChar, 256);
    internal static readonly ParamType DateTimeType2 = new ParamType(SqlDbType.DateTime, 8);
    internal static readonly ParamType BitType = new ParamType(SqlDbType.Bit, 1);
    internal static readonly ParamType IntType4 = new ParamType(SqlDbType.Int, 4);
    internal static readonly ParamType CharType6 = new ParamType(SqlDbType.Char, 10);
    internal static readonly ParamType CharType7 = new ParamType(SqlDbType.Char, 10);
    /// <summary>
    /// Size -1 is the SqlClient convention for a max-length variable type, so this maps to
    /// varbinary(max) rather than a fixed byte count.
    /// </summary>
    internal static readonly ParamType VarBinaryType = new ParamType(SqlDbType.VarBinary, -1);
    /// <summary>
    /// Second logger under its own name, "ic.db.sq.xp", distinct from the general logger above.
    /// </summary>
    private static readonly ILogger xpLogger = LogFactory.getLogger("ic.db.sq.xp");

    /// <summary>
    /// Immutable value type: both fields are readonly, and assigning a ParamType copies the pair.
    /// </summary>
    internal struct ParamType
    {
        public readonly SqlDbType type;
        public readonly int size;

        /// <summary>
        /// Stores the arguments as given, with no check that the size suits the type or is
        /// positive.
        /// </summary>
        public ParamType(SqlDbType type, int size)
        {
            this.type = type;
            this.size = size;
        }
    }
}
