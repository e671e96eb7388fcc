using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.BatchProcessing.Engine.BusinessObjects
{
    /// <summary>
    /// Provides base interface for JobResult in package IceNet.BatchProcessing.
    /// </summary>
    public interface IJobResultBase : IObject
    {
        #region BO Attributes
        /// <summary>
        /// The ID of the job this result belongs to.
        /// </summary>
        string CorrelationId { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="CorrelationId"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="CorrelationId"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetCorrelationId(out string value);

        /// <summary>
        /// The <see cref="CorrelationId"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsCorrelationIdAssigned { get; }

        /// <summary>
        /// The processing status of the batch job.
        /// </summary>
        string JobStatus { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="JobStatus"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="JobStatus"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetJobStatus(out string value);

        /// <summary>
        /// The <see cref="JobStatus"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsJobStatusAssigned { get; }

        /// <summary>
        /// The completion status of the batch job.
        /// </summary>
        string CompletionStatus { get; set; }

        /// <summary>
        /// Try getting the value of the BO Attribute <see cref="CompletionStatus"/>.
        /// </summary>
        /// <param name="value">The value of the BO Attribute <see cref="CompletionStatus"/> is written to the parameter <paramref name="value"/> if it has been retrieved from the database or assigned.</param>
        /// <returns>True if value has been written to parameter <paramref name="value"/>, otherwise false.</returns>
        bool TryGetCompletionStatus(out string value);

        /// <summary>
        /// The <see cref="CompletionStatus"/> has been retrieved from the database or has been assigned to avoid requerying.
        /// </summary>
        bool IsCompletionStatusAssigned { get; }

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
        /// The serialized result data.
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
        void SetAttributes(JobResultAttributeSet pAttributes);

        /// <summary>
        /// Retrieve all attribute values at once into an attribute set object.
        /// </summary>
        /// <returns>Attribute set with values. Undefined values are not contained in the attribute set.</returns>
        JobResultAttributeSet GetAttributes();
        #endregion
    }
}
