/*
 * Declares an enum with exactly two modes, Primary and Secondary.
 */
using Microsoft.Data.SqlClient;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.CoreImpl.Database.Sql
{
    public enum SqlExtendedMode
    {
        /// <summary>
        /// Value 0, so default(SqlExtendedMode) and any unassigned field of this type read as
        /// Primary.
        /// </summary>
        Primary,
        Secondary,
    }
}
