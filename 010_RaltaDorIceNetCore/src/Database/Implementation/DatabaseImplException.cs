using RaltaDor.IceNet.Core.Runtime;
using System;

namespace RaltaDor.IceNet.Core.Database.Implementation {

    /// <summary>
    /// IceNet internal runtime exception class for database repository errors.
    /// </summary>
    public class DatabaseImplException : IceNetInternalException {
        /// <summary>
        /// Database error classification carried alongside the message; it is separate from the
        /// public DatabaseErrorCode values.
        /// </summary>
        private DatabaseImplErrorCode m_errorCode;
        /// <summary>
        /// Values for the error, kept by reference and not copied. May be null.
        /// </summary>
        private string[] m_aErrorValues;
        private string m_storedProcedure;

        /// <summary>
        /// All arguments are stored as given. Message and inner exception go to the base class, so
        /// the original database exception stays reachable through InnerException.
        /// </summary>
        public DatabaseImplException(string message,
            DatabaseImplErrorCode errorCode, string[] aErrorValues,
            string storedProcedure, Exception inner) : base(message, inner) {
            m_errorCode = errorCode;
            m_aErrorValues = aErrorValues;
            m_storedProcedure = storedProcedure;
        }

        public DatabaseImplException(string message, DatabaseImplErrorCode errorCode, string[] paramsForExceptionMessage,
            Exception innerException = null) : this(message, errorCode, paramsForExceptionMessage, null, innerException) {}

        /// <summary>
        /// A database error with a message only (the SQL Server driver's mapped errors); its code
        /// is Unexpected and it carries no error values.
        /// </summary>
        public DatabaseImplException(string message, Exception innerException)
            : this(message, DatabaseImplErrorCode.Unexpected, new string[0], null, innerException) {}

        public DatabaseImplErrorCode InternalErrorCode { get { return m_errorCode; } }
        public string[] InternalErrorValues { get { return m_aErrorValues; } }
        /// <summary>
        /// Name of the stored procedure involved, or null when none was given.
        /// </summary>
        public string StoredProcedure { get { return m_storedProcedure; } }
    }
}
