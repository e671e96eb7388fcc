using RaltaDor.IceNet.Core.Model;
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation
{
    /// <summary>
    /// Describes a service method's access rights, i.e. which consumer score it expects
    /// to define if consumer is allowed to access the service or not.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    [Obsolete]
    public class ServiceAuthorizationAttribute : Attribute
    {
        /// <summary>
        /// Required consumer score.
        /// </summary>
        private int m_requiredScore;
        /// <summary>
        /// Obtains or sets the required score which the requester needs to have
        /// in order to be allowed to access a certain service method.
        /// </summary>
        public int RequiredScore
        {
            // Stored as given with no range check, so a negative or zero score is accepted. The
            // attribute only holds the value; how it is compared to the requester's score is
            // decided by whatever reads it.
            get { return m_requiredScore; }
            set { m_requiredScore = value; }
        }

        /// <summary>
        /// Optional profile name.
        /// </summary>
        private string m_profile;
        /// <summary>
        /// Obtains or sets the consumer profile that the consumer needs to have
        /// in order to be allowed to access a certain service method.
        /// This is an optional value.
        /// </summary>
        public string Profile
        {
            // Null means no profile is required. An empty string is stored as is and is not turned
            // into null.
            get { return m_profile; }
            set { m_profile = value; }
        }

        /// <summary>
        /// Custom, user provided, authorization check.
        /// </summary>
        private Type m_pAuthorizationCheckType;
        /// <summary>
        /// Obtains or sets the custom authorization check type to use to check
        /// authorization.
        /// </summary>
        public Type AuthorizationCheck
        {
            // Any Type may be assigned; nothing here checks that it implements a check contract or
            // can be constructed.
            get { return m_pAuthorizationCheckType; }
            set { m_pAuthorizationCheckType = value; }
        }
    }
}
