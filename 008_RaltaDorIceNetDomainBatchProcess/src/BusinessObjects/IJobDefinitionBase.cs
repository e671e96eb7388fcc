using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
    /// <summary>
    /// Provides base interface for JobDefinition in package IceNet.BatchProcessing.
    /// </summary>
    public interface IJobDefinitionBase : IObject
    {
        #region BO Attributes
        /// <summary>
        /// The scheduling priority used to process this job.
        /// </summary>
        long JobPriority { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="JobPriority"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="JobPriority"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetJobPriority(out long value);

        /// <summary>
        /// The <see cref="JobPriority"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsJobPriorityAssigned { get; }

        /// <summary>
        /// Any additional reference that was created by the submitting client application to be able to link this job to further details in the application itself or to retrieve the job.
        /// </summary>
        string ApplicationData { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="ApplicationData"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="ApplicationData"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetApplicationData(out string value);

        /// <summary>
        /// The <see cref="ApplicationData"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsApplicationDataAssigned { get; }

        /// <summary>
        /// A jobs actual payload in serialized form (supposedly as XML or JSON) to be conveyed to a second participant handling this job.
        /// </summary>
        string SerializedData { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="SerializedData"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="SerializedData"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetSerializedData(out string value);

        /// <summary>
        /// The <see cref="SerializedData"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsSerializedDataAssigned { get; }
        #endregion
        #region bulk set/get
        /// <summary>
        /// Set all attribute values at once (if set to undefined the database values are updated/deleted).
        /// </summary>
        /// <param name="pAttributes">Attribute set to copy values from.</param>
        void SetAttributes(JobDefinitionAttributeSet pAttributes);

        /// <summary>
        /// Retrieve all attribute values at once into an attribute set object.
        /// </summary>
        /// <returns>Attribute set with values. Undefined values are not contained in the attribute set.</returns>
        JobDefinitionAttributeSet GetAttributes();
        #endregion
    }
}
