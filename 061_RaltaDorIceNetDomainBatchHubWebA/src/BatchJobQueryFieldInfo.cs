using System.ComponentModel.DataAnnotations;
using System.Net.Http;
using System.Web.Http;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Domain.BatchHub.Engine;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.Api
{
    /// <summary>
    /// Specifies a field to be returned by a batch job query and to be used
    /// to sort the resulting query rows.
    /// </summary>
    public class BatchJobQueryFieldInfo
    {
        /// <summary>
        /// Determines the type of the selfield. The remaining fields to specify the field
        /// depend on this member. In particular, fields with `fieldType` of
        /// BatchJobQueryFieldType.Property must define all the remaining members of this type.
        /// Otherwise, only `sortPriority` and `sortOrder` have to be specified to control
        /// the sorting of the column that contains the field.
        /// </summary>
        [Required]
        public BatchJobQueryFieldType fieldType { get; set; }

        /// <summary>
        /// Assigns the property name of a job property to be listed as additional columns in the resulting
        /// query. This member must contain a non-null, non-empty string corresponding to a property name
        /// known by the system. If the property name is undefined, the database query may except the first
        /// reading step for 1..n rows, because there are situations in which undefined property names do not
        /// create an error anymore in the query backend.
        /// 
        /// This member is only evaluated if fieldType is BatchJobQueryFieldType.Property.
        /// </summary>
        public string propertyName { get; set; }

        /// <summary>
        /// Specifies the order how the jobs are sorted on their fields with sort priorities greater zero (0). In particular,
        /// the higher the value is, the higher the priority gets. For instance, a job field with priority 99 will be sorted
        /// before a field with priority 3.
        /// 
        /// Assigning zero (0) as priority means that the fields order is natural, i.e., how in the resulting query.
        /// </summary>
        public int sortPriority { get; set; }

        /// <summary>
        /// Determines the its sort order for fields with sort priority greater zero (0).
        /// </summary>
        public SortOrder sortOrder { get; set; }
    }
}
