namespace RaltaDor.IceNet.Domain.Development.Service
{
    /// <summary>
    /// Development attribute query types
    /// </summary>
    public enum AttrQueryType
    {
        /// <summary>No attribute query.</summary>
        None,
        /// <summary>Corresponds to PP_EQUAL development attribute query-type enum value.</summary>
        Equal,
        /// <summary>Corresponds to PP_LIKE development attribute query-type enum value.</summary>
        Like,
        /// <summary>Corresponds to PP_BETWEEN development attribute query-type enum value.</summary>
        Between,
        /// <summary>Corresponds to PP_LESS development attribute query-type enum value.</summary>
        Less,
        /// <summary>Corresponds to PP_LESSEQUAL development attribute query-type enum value.</summary>
        LessEqual,
        /// <summary>Corresponds to PP_GREATER development attribute query-type enum value.</summary>
        Greater,
        /// <summary>Corresponds to PP_GREATEREQUAL development attribute query-type enum value.</summary>
        GreaterEqual
    }
}
