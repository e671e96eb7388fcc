using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Database.Sql;
using RaltaDor.IceNet.Sdk;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse.Schema
{
    /// <summary>
    /// Maps a repository value type to a SQL column type at construction.
    /// </summary>
    public class BaseColumn
    {
        public string Name;
        public string SqlType;
        public AttrValueType ValueType;

        protected BaseColumn(AttrValueType valueType)
        {
            SqlType = GetSqlType(valueType);
            ValueType = valueType;
        }

        public BaseColumn(string name, AttrValueType valueType)
            : this(valueType)
        {
            Name = name;
        }

        string GetSqlType(AttrValueType valueType)
        {
            switch (valueType)
            {
                // The core has one integer type (Integer, 64-bit) for Int and Long: the Long case
                // takes it as BIGINT. Likewise HugeString is the core's String, NVARCHAR(256) below.
                case AttrValueType.DateTime:
                    return "DATETIME";
                case AttrValueType.Integer:
                    return "BIGINT";
                case AttrValueType.Real:
                    return "FLOAT";
                case AttrValueType.String:
                    return "NVARCHAR(256)";
                default:
                    // Any other value type throws, so unsupported attributes fail while the schema
                    // is being built.
                    throw new Exception("Error. AttrType not recognized!");
            }
        }
    }
}
