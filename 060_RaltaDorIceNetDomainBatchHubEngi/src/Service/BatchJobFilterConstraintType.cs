using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Service
{
    /// <summary>
    /// The filter constraint type. Defines how filter parameters and actual values will be compared.
    /// </summary>
    [Description("The filter constraint type. Defines how filter parameters and actual values will be compared.")]
    public enum BatchJobFilterConstraintType
    {
        /// <summary>
        /// Check for equality.
        /// </summary>
        [Description("Check for equality.")]
        Equal = 0,

        /// <summary>
        /// Check for inequality.
        /// </summary>
        [Description("Check for inequality.")]
        NotEqual = 1,

        /// <summary>
        /// Check for string pattern (can include '*' and '?' wildcards).
        /// </summary>
        [Description("Check for string pattern (can include '*' and '?' wildcards).")]
        Like = 2,

        /// <summary>
        /// Check if the value is beween first and second parameter.
        /// </summary>
        [Description("Check if the value is beween first and second parameter.")]
        Between = 3,

        /// <summary>
        /// Check if the value is less than the first parameter.
        /// </summary>
        [Description("Check if the value is less than the first parameter.")]
        Less = 4,

        /// <summary>
        /// Check if the value is less or equal than the first parameter.
        /// </summary>
        [Description("Check if the value is less or equal than the first parameter.")]
        LessEqual = 5,

        /// <summary>
        /// Check if the value is greater than the first parameter.
        /// </summary>
        [Description("Check if the value is greater than the first parameter.")]
        Greater = 6,

        /// <summary>
        /// Check if the value is greater or equal than the first parameter.
        /// </summary>
        [Description("Check if the value is greater or equal than the first parameter.")]
        GreaterEqual = 7
    }
}
