using System;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Attribute storage types
    /// </summary>
    [Description( "The attribute storage type." )]
    public enum AttrStorageType
    {
        /// <summary>Standard storage as a database field.</summary>
        [Description( "Standard storage as a database field." )]
        Standard,
        /// <summary>Bulk storage as serialzed data.</summary>
        [Description( "Bulk storage as serialzed data." )]
        Bulk,
        /// <summary>Table storage. The attribute defines a colum of a serialized data table.</summary>
        [Description("Table storage. The attribute defines a colum of a serialized data table.")]
        Table
    }
}
