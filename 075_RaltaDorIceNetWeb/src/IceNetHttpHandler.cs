using System;
using System.Web;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web
{
    /// <summary>
    /// <para>Abstract base class for IceNet HTTP handler.</para>
    /// <para>This class implements <see cref="IHttpHandler"/> and provides some convenience methods.</para>
    /// <para>The methods <see cref="ProcessRequest"/> and <see cref="IsReusable"/> remain abstract and 
    /// must be implemented in derived classes.</para>
    /// <para>IceNetHttpHandler instances have access to the embedding <see cref="IceNetHttpApplication"/>, which in turn
    /// provides an <see cref="IDatabaseRepository"/> and utility methods.</para>
    /// </summary>
    public abstract class IceNetHttpHandler : IHttpHandler
    {
        /// <summary>
        /// Resolved through IceNetHttpApplicationInstance on every access, so it throws outside an
        /// IceNetHttpApplication just as that property does.
        /// </summary>
        public IDatabaseRepository Repository { get { return IceNetHttpApplicationInstance.Repository; } }

        /// <summary>Must be implemented in derived classes to return <c>true</c> or <c>false</c>.</summary>
        public abstract bool IsReusable { get; }

        /// <summary>Gets the associated <see cref="IceNetHttpApplication"/> instance.</summary>
        [Obsolete("Use IceNetHttpApplicationInstance instead.")]
        public IceNetHttpApplication IceNetApplication { get { return IceNetHttpApplicationInstance; } }

        /// <summary>Gets the associated <see cref="IceNetHttpApplication"/> instance.</summary>
        public IceNetHttpApplication IceNetHttpApplicationInstance
        {
            get
            {
                // The application is read from the current HTTP context on every access rather
                // than stored, so a reused handler instance always sees the application serving
                // the current request.
                IceNetHttpApplication lApp = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
                // Without this check a null cast result would only fail later as a
                // NullReferenceException in the first delegated call; failing here names the real
                // cause.
                if (lApp == null) throw new ApplicationException("IceNetHttpHandler cannot be used outside an IceNetHttpApplication");
                return lApp;
            }
        }

        /// <summary>
        /// Gets the name of the current IceNet user.
        /// Using a Forms Authentication ticket, a user from the current HTTP context is tried first.
        /// If there is no IceNet user, the empty string is returned.
        /// </summary>
        public string IceNetUserName { get { return IceNetHttpApplicationInstance.IceNetUserName; } }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given folder with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pFolder">the object to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the object, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            // Every HasAuthorization and HasQualification overload below only forwards to the
            // application, which holds the actual decision; this class adds no caching or checks
            // of its own.
            return IceNetHttpApplicationInstance.HasAuthorization(pFolder, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given object with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pObject">the object to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the object, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(IObject pObject, int requiredAuthLevel)
        {
            // Forwards to the application's IObject overload; the result depends only on the
            // current user as seen by the application.
            return IceNetHttpApplicationInstance.HasAuthorization(pObject, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given package with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pPackage">the package to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the package, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            // Forwards to the application's IPackage overload.
            return IceNetHttpApplicationInstance.HasAuthorization(pPackage, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given party with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pParty">the party to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the party, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(IParty pParty, int requiredAuthLevel)
        {
            // Forwards to the application's IParty overload.
            return IceNetHttpApplicationInstance.HasAuthorization(pParty, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given profile with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="profileName">the name of the authorization profile to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the profile, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(string profileName, int requiredAuthLevel)
        {
            // Forwards to the application's profile-name overload.
            return IceNetHttpApplicationInstance.HasAuthorization(profileName, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given item with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="itemType">the type of the item to check</param>
        /// <param name="itemId">the id of the item to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        /// <returns><c>true</c> if the current IceNet user has sufficient authorization for the item, <c>false</c> = otherwise</returns>
        public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            // Generic form for items identified by type and id instead of a loaded model object.
            return IceNetHttpApplicationInstance.HasAuthorization(itemType, itemId, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective qualification 
        /// for the given folder. If not, the method throws an exception, 
        /// which can be handled by the <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pFolder">the object to chech</param>
        /// <param name="qualificationName">the qualification name to check</param>
        /// <returns><c>true</c> if the current IceNet user has the given qualification for the object, <c>false</c> = otherwise</returns>
        public bool HasQualification(IFolder pFolder, string qualificationName)
        {
            // Forwards to the application's IFolder qualification check.
            return IceNetHttpApplicationInstance.HasQualification(pFolder, qualificationName);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective qualification 
        /// for the given object. If not, the method throws an exception, 
        /// which can be handled by the <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pObject">the object to chech</param>
        /// <param name="qualificationName">the qualification name to check</param>
        /// <returns><c>true</c> if the current IceNet user has the given qualification for the object, <c>false</c> = otherwise</returns>
        public bool HasQualification(IObject pObject, string qualificationName)
        {
            // Forwards to the application's IObject qualification check.
            return IceNetHttpApplicationInstance.HasQualification(pObject, qualificationName);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given folder with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pFolder">the object to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(IFolder pFolder, int requiredAuthLevel)
        {
            // The Check methods return nothing, so callers that continue after the call rely on
            // the application throwing when the level is too low.
            IceNetHttpApplicationInstance.CheckAuthorization(pFolder, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given object with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pObject">the object to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(IObject pObject, int requiredAuthLevel)
        {
            // Same contract as the folder overload: no return value, failure is reported only by
            // the application.
            IceNetHttpApplicationInstance.CheckAuthorization(pObject, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given package with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pPackage">the package to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(IPackage pPackage, int requiredAuthLevel)
        {
            // Forwards to the application's IPackage check.
            IceNetHttpApplicationInstance.CheckAuthorization(pPackage, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given party with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pParty">the party to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(IParty pParty, int requiredAuthLevel)
        {
            // Forwards to the application's IParty check.
            IceNetHttpApplicationInstance.CheckAuthorization(pParty, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given profile with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="profileName">the name of the profile to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(string profileName, int requiredAuthLevel)
        {
            // Forwards to the application's profile-name check.
            IceNetHttpApplicationInstance.CheckAuthorization(profileName, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective 
        /// authorization for the given item with an authorization level greater than or equal to 
        /// <c><paramref name="requiredAuthLevel"/></c>. 
        /// If not, the method throws an exception, which can be handled by the 
        /// <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="itemType">the type of the item to check</param>
        /// <param name="itemId">the id of the item to check</param>
        /// <param name="requiredAuthLevel">the authorization level, greater values implies higher privileges</param>
        public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
        {
            // Forwards to the application's item-type and item-id check.
            IceNetHttpApplicationInstance.CheckAuthorization(itemType, itemId, requiredAuthLevel);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective qualification 
        /// for the given folder. If not, the method throws an exception, 
        /// which can be handled by the <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pFolder">the folder to check</param>
        /// <param name="qualificationName">the qualification name to check</param>
        public void CheckQualification(IFolder pFolder, string qualificationName)
        {
            // Like the authorization checks, failure is reported only by what the application
            // does, not by a return value.
            IceNetHttpApplicationInstance.CheckQualification(pFolder, qualificationName);
        }

        /// <summary>
        /// Checks whether the current IceNet user has a direct or effective qualification 
        /// for the given object. If not, the method throws an exception, 
        /// which can be handled by the <see cref="IceNet.Web.IceNetHttpApplication.Error"/> event.
        /// </summary>
        /// <param name="pObject">the object to check</param>
        /// <param name="qualificationName">the qualification name to check</param>
        public void CheckQualification(IObject pObject, string qualificationName)
        {
            // Forwards to the application's IObject qualification check.
            IceNetHttpApplicationInstance.CheckQualification(pObject, qualificationName);
        }

        /// <summary>
        /// Shortcut for <see cref="HttpUtility.HtmlEncode"/>.
        /// </summary>
        /// <param name="text">the text to encode</param>
        protected string Html(string text)
        {
            // Protected and instance-bound, unlike Url, so it is only available inside derived
            // handlers.
            return HttpUtility.HtmlEncode(text);
        }

        /// <summary>
        /// Shortcut for <see cref="HttpUtility.UrlEncode"/>.
        /// </summary>
        /// <param name="text">the text to encode</param>
        public static string Url(string text)
        {
            // Static, so it can be used without a handler instance.
            return HttpUtility.UrlEncode(text);
        }

        /// <summary>Helper method to replace a default value with a null default.
        /// Returns <paramref name="value"/> if it is not <c>null</c> and <paramref name="defaultValue"/> otherwise.</summary>
        /// <param name="value">the value to process</param>
        /// <param name="defaultValue">the default value</param>
        /// <returns>Returns <paramref name="value"/> if it is not <c>null</c> and <paramref name="defaultValue"/> otherwise</returns>
        public static string Nvl(string value, string defaultValue)
        {
            // Only null is replaced; an empty string is returned as is.
            if (value == null) return defaultValue;
            return value;
        }

        /// <summary>
        /// Called by ASP.NET once per request routed to this handler.
        /// </summary>
        public abstract void ProcessRequest(HttpContext pContext);
    }
}
