using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies an property that must met additional restrictions on its value.
    /// </summary>
    public class BatchJobFilterPropertyInfo
    {
        /// <summary>
        /// The name of the attribute to be filtered.
        /// </summary>
        [Required]
        public string propertyName { get; set; }

        /// <summary>
        /// The constraint type that determines how the attribute's value should be interpreted. See that type for further information.
        /// </summary>
        [Required]
        public BatchJobFilterConstraintType constraintType { get; set; }

        /// <summary>
        /// This is the value of the attribute constraint.
        /// </summary>
        [Required(AllowEmptyStrings = true)]
        public string propertyValue { get; set; }

        /// <summary>
        /// Upper limit of this attribute. This property is only evaluated if `constraintType` is ConstraintType.Between.
        /// Otherwise, this member is ignored.
        /// 
        /// See the `constraintType` member documentation for further details.
        /// </summary>
        public string propertyValueUpper { get; set; }
    }
}
