/*
 * Maps attribute value types to their Oracle storage tables, sets up this class's loggers, and
 * defines the shared bind descriptors that pair an Oracle type with a size. GetAttrInstTableName
 * turns an attribute's value type into the table that holds its instances, and it throws on any
 * type it does not map. The static descriptor fields are fixed when the type is initialized and
 * are read by the class's command code when it binds parameters.
 */
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.Implementation;
using Oracle.ManagedDataAccess.Client;
using System;

using ov = RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD
{
   public partial class OracleDatabase : IDatabase, ICommandFactory
   {
      /// <summary>
      /// Several value types share a table: Enum and String both go to t_attrinst_r, and Bool and
      /// Integer both go to t_attrinst_r_int. So a Bool value and an Integer value are stored side
      /// by side.
      /// </summary>
      private static string GetAttrInstTableName(ov.AttrValueType valueType)
      {
         string tableName = null;
         switch (valueType)
         {
            case ov.AttrValueType.Enum:
            case ov.AttrValueType.String:
               tableName = "t_attrinst_r";
               break;
            case ov.AttrValueType.Bool:
            case ov.AttrValueType.Integer:
               tableName = "t_attrinst_r_int";
               break;
            case ov.AttrValueType.Real:
               tableName = "t_attrinst_r_real";
               break;
            case ov.AttrValueType.DateTime:
               tableName = "t_attrinst_r_date";
               break;
            // Any value with no case here, such as a number cast to AttrValueType, throws the
            // exception that ErrorLogger.ovdrvuahggny returns.
            default:
               throw ErrorLogger.ovdrvuahggny(null,
                   "AttrValueType mismatch.");
         }
         // Every case either assigns a name or throws, so the null set at the start is never
         // returned.
         return tableName;
      }

      /// <summary>
      /// Each instance shares this one logger under the name "ic.db.or". The extended logger at the
      /// end of the class uses "ic.db.or.xp".
      /// </summary>
      private static readonly RaltaDor.IceNet.Core.Runtime.ILogger logger =
          LoggerFactory.whmrfdqbiuao("ic.db.or");
      
      /// <summary>
      /// ParamDescriptor is a struct, so each field holds its own copy. Fields with equal values,
      /// such as the 256-wide NVarchar2 ones, can be changed one at a time without affecting the
      /// others. Int64ParamType binds as Decimal with size 22 rather than as an Oracle integer
      /// type. Blob and RefCursor carry a size of 0.
      /// </summary>
      internal static readonly ParamDescriptor
          IdParam = new ParamDescriptor(OracleDbType.Int32, 4),
          NameParam = new ParamDescriptor(
              OracleDbType.Varchar2, 128),
          DisplayNameParam = new ParamDescriptor(
              OracleDbType.NVarchar2, 64),
          BinarySpec256 = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          DescriptionParam = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          AliasIdParameter = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          TextSpec64 = new ParamDescriptor(
              OracleDbType.Varchar2, 64),
          BinarySpec256D = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          DirectionParam = new ParamDescriptor(
              OracleDbType.Char, 10),

          CardinalityParam = new ParamDescriptor(
              OracleDbType.Char, 10),
          ValueTypeParam = new ParamDescriptor(
              OracleDbType.Char, 10),
          UomParam = new ParamDescriptor(
              OracleDbType.Varchar2, 50),
          RangeSpecParam = new ParamDescriptor(
              OracleDbType.NVarchar2, 512),

          FlagSpec = new ParamDescriptor(
              OracleDbType.Char, 1),
          UserNameParam = new ParamDescriptor(
              OracleDbType.Varchar2, 128),
          FlagSpecB = new ParamDescriptor(
              OracleDbType.Char, 1),
          BinarySpec256E = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          ParamPwdHashType = new ParamDescriptor(
              OracleDbType.Varchar2, 256),
          ParamPwdSaltType = new ParamDescriptor(
              OracleDbType.Varchar2, 256),
          IntVaultTypeParam = new ParamDescriptor(
              OracleDbType.Int32, 4),
          BinarySpec2000 = new ParamDescriptor(
              OracleDbType.NVarchar2, 2000),
          NumberSpec = new ParamDescriptor(
              OracleDbType.Decimal, 22),
          UuidParameter = new ParamDescriptor(
              OracleDbType.Varchar2, 64),
          HashParam = new ParamDescriptor(
              OracleDbType.Varchar2, 40),
          CryptoKeyParameter = new ParamDescriptor(
              OracleDbType.Varchar2, 64),
          NumberSpecB = new ParamDescriptor(
              OracleDbType.Decimal, 22),
          BinarySpec256F = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          PositionParam = new ParamDescriptor(
              OracleDbType.Int32, 4),
          BinarySpec256G = new ParamDescriptor(
              OracleDbType.NVarchar2, 256),
          Int64ParamType = new ParamDescriptor(
              OracleDbType.Decimal, 22),
          DoubleBindType = new ParamDescriptor(
              OracleDbType.Double, 8),
          DateValueParam = new ParamDescriptor(
              OracleDbType.Date, 8),
          TextSpec64D = new ParamDescriptor(
              OracleDbType.Varchar2, 64),
          SessionIdParam = new ParamDescriptor(
              OracleDbType.Varchar2, 256),
          TimestampParam = new ParamDescriptor(
              OracleDbType.Date, 8),
          FlagParamType = new ParamDescriptor(
              OracleDbType.Int32, 4),
          CountParamType = new ParamDescriptor(
              OracleDbType.Int32, 4),
          DateSpecD = new ParamDescriptor(
              OracleDbType.Char, 10),
          ItemTypeParamType = new ParamDescriptor(
              OracleDbType.Char, 10),
          BlobParamType = new ParamDescriptor(
              OracleDbType.Blob, 0),
          CursorParam = new ParamDescriptor(
              OracleDbType.RefCursor, 0);


      /// <summary>
      /// Pairs an Oracle type with a bind size so every command binds a given column the same way;
      /// besides that it only gives the text of a bound value.
      /// </summary>
      internal struct ParamDescriptor
      {
         /// <summary>
         /// This is the Oracle type that a parameter built from this descriptor is bound as.
         /// </summary>
         public readonly OracleDbType DbType;
         /// <summary>
         /// This is the bind size paired with DbType, for example 4 for Int32 and 128 for
         /// NameParam's Varchar2.
         /// </summary>
         public readonly int Size;

         /// <summary>
         /// The constructor does no checks, so any type and size pair is accepted, including the 0
         /// sizes used for Blob and RefCursor.
         /// </summary>
         public ParamDescriptor(OracleDbType dbType,
             int size)
         {
            DbType = dbType;
            Size = size;
         }

         /// <summary>
         /// The text of a value bound with this descriptor (invariant culture), as error reports
         /// name the value involved.
         /// </summary>
         public string Value(object value)
         {
            // The conversion ignores DbType and Size, so the text is never cut to the bind size.
            // Because the culture is invariant, 3.5 gives "3.5" even where the current culture
            // would write "3,5".
            return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
         }
      }

      /// <summary>
      /// This separate logger lets output from the extended database code be told apart from the
      /// main "ic.db.or" logger.
      /// </summary>
      private static readonly RaltaDor.IceNet.Core.Runtime.ILogger ExtendedDatabaseLogger =
          LoggerFactory.whmrfdqbiuao("ic.db.or.xp");
   }
}
