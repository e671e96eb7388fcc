/*
 * Provides a base class for ASMX web services that take their database access, current user and
 * permission checks from the request's IceNetHttpApplication. Every member goes through
 * IceNetHttpApplicationInstance, which looks at Context.ApplicationInstance again on each call. If
 * the request is served by any other application type, it throws an ApplicationException. The
 * service itself holds no fields, so each wrapper reads state from the application instance at the
 * moment it is called. The HasAuthorization/HasQualification and
 * CheckAuthorization/CheckQualification overloads pass their arguments to that instance unchanged.
 */
using System;
using System.Web;
using System.Web.Services;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;

namespace RaltaDor.IceNet.Web.Service
{
    /// <summary>
    /// Abstract base for web services. It only delegates and keeps no state of its own, so derived
    /// services share whatever state the current IceNetHttpApplication holds.
    /// </summary>
    public abstract class IceNetWebService : WebService
    {
        #region data base properties

        /// <summary>
        /// Resolved through IceNetHttpApplicationInstance on each read, so it throws the same
        /// ApplicationException when there is no IceNetHttpApplication.
        /// </summary>
        public IDatabaseRepository Repository
        {
            get { return IceNetHttpApplicationInstance.Repository; }
        }

        /// <summary>
        /// Transaction scope over the request's repository.
        /// </summary>
        [Obsolete("Use IDatabaseRepository.ExecuteTransaction instead.")]
        public RaltaDor.IceNet.Sdk.Database.TransactionScope TransactionScope
        {
            // Each read builds a new TransactionScope over Repository, so two reads give two
            // separate scopes; keep one reference for the whole unit of work.
            get { return new RaltaDor.IceNet.Sdk.Database.TransactionScope(Repository); }
        }

        #endregion // data base properties

        #region security and authentication properties

        [Obsolete("Use IceNetHttpApplicationInstance instead.")]
        public IceNetHttpApplication IceNetApplication
        {
            // Returns the same object as IceNetHttpApplicationInstance, including its exception
            // when there is no IceNetHttpApplication.
            get { return IceNetHttpApplicationInstance; }
        }

        public IceNetHttpApplication IceNetHttpApplicationInstance
        {
            get
            {
                // Context.ApplicationInstance is the HttpApplication handling the current request;
                // the 'as' cast yields null for any other application type.
                var app = Context.ApplicationInstance as IceNetHttpApplication;

                if (app == null)
                {
                    // Throwing here means every wrapper below fails with this message instead of a
                    // NullReferenceException.
                    throw new ApplicationException("IceNetWebService cannot be used outside an IceNetHttpApplication");
                }

                return app;
            }
        }

        /// <summary>
        /// Virtual, so derived services may override it. The setter writes through to the
        /// application instance, so the new name is what any later reader of that instance sees.
        /// </summary>
        public virtual string IceNetUserName
        {
            get { return IceNetHttpApplicationInstance.IceNetUserName; }
            set { IceNetHttpApplicationInstance.IceNetUserName = value; }
        }

        #endregion // security and authentication properties

        #region wrappers ServiceContext methods (AuthorizationService, and so on)

        #region Authorization
        /// <summary>
        /// The six HasAuthorization overloads forward unchanged; the application instance alone
        /// decides the boolean result.
        /// </summary>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pFolder, requiredAuthLevel);
        }

        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pObject, requiredAuthLevel);
        }

        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pPackage, requiredAuthLevel);
        }

        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(pParty, requiredAuthLevel);
        }

        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(profileName, requiredAuthLevel);
        }

        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            return IceNetHttpApplicationInstance.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }
        #endregion

        #region QualificationManagement
        /// <summary>
        /// Qualification queries forward to the application instance in the same way, keyed by
        /// folder or object plus a qualification name.
        /// </summary>
        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            return IceNetHttpApplicationInstance.HasQualification(pFolder, qualificationName);
        }

        public bool HasQualification(IObject pObject, string qualificationName)
        {
            return IceNetHttpApplicationInstance.HasQualification(pObject, qualificationName);
        }
        #endregion

        #region CheckAuthorization

        /// <summary>
        /// The CheckAuthorization overloads return nothing; whatever the application instance does
        /// on a failed check is the outcome the caller sees.
        /// </summary>
        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pObject, requiredAuthLevel);
        }

        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(pParty, requiredAuthLevel);
        }

        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(profileName, requiredAuthLevel);
        }

        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            IceNetHttpApplicationInstance.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        #endregion
        #region CheckQualification
        /// <summary>
        /// Forwards qualification checks for folders and objects; no other item kinds are offered
        /// here.
        /// </summary>
        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            IceNetHttpApplicationInstance.CheckQualification(pFolder, qualificationName);
        }

        public void CheckQualification(IObject pObject, string qualificationName)
        {
            IceNetHttpApplicationInstance.CheckQualification(pObject, qualificationName);
        }
        #endregion


        #endregion endregion wrappers ServiceContext methods (AuthorizationService, and so on)
    }
}
