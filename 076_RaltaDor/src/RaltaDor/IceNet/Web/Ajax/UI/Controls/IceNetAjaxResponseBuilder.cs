using System;
using System.Xml.Schema;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using System.Web;
using RaltaDor.IceNet.Sdk.Utils;
using System.Reflection;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
  /// <summary>
  /// IceNetAjaxResponseBuilder ist die Basis Klasse für die Ajax Controls
  /// </summary>
  public abstract class IceNetAjaxResponseBuilder
  {
    // ----------------------------------------------------------------------
    public IceNetAjaxResponseBuilder()
    {
    }
    // ----------------------------------------------------------------------
    /// <summary>
    /// returns the full name of the response builder.
    /// </summary>
    public string GetResponsBuilderIdentifier()
    {
      // The identifier has the form "Namespace.Type,AssemblyFullName" and is what
      // GetResponsBuilder parses back into an instance.
      Type responseBuilderType = this.GetType();
      string retVal = responseBuilderType.FullName + "," + responseBuilderType.Assembly.FullName;
      return retVal;
    }
    /// <summary>
    /// liefert eine instanz der klasse aus der entsprechenden assembly.
    /// </summary>
    /// <param name="strClass">Type(info), der aus Type.FullName gewonnen werden kann</param>
    public static T GetResponsBuilder<T>(String strClass) where T : IceNetAjaxResponseBuilder
    {
      // Splits at the first comma only, so the commas inside the assembly full name (version,
      // culture, key token) stay in the assembly part.
      string[] strings = strClass.Split( ",".ToCharArray(), 2);
      string typeName = strings[0].Trim();
      // A string with no comma yields one element, so this index throws before the empty-name
      // check below is reached.
      string assemblyName = strings[1].Trim();
      Assembly assembly = null;

      // An empty assembly part, such as "Type," with nothing after the comma, ends here with an
      // exception.
      if (!string.IsNullOrEmpty(assemblyName))
      {
        assembly = ReflectionUtils.LoadAssembly(assemblyName);
      }
      else
      { 
        throw new Exception("Assembly not found:" + assemblyName);
      }
      // GetType returns null for an unknown type name, and CreateInstance then throws; the type
      // needs a public parameterless constructor, and the cast fails if it is not a T.
      return (T) Activator.CreateInstance(assembly.GetType(typeName));
    }

    #region Access to IceNet.Common properties

    private IceNetHttpApplication IceNet
    {
      get
      {
        // Resolved anew on every access from the current request, so these members only work while
        // an HTTP request is being handled.
        IceNetHttpApplication app = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
        if (app == null)
        {
          throw new ApplicationException("IceNetAjaxResponseBuilder cannot be used outside an IceNetHttpApplication");
        }
        return app;
      }
    }

    /// <summary>
    /// The members in this region pass straight through to the application, which decides what a
    /// failed check does.
    /// </summary>
    public RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
    {
      get { return IceNet.Repository; }
    }

    public string IceNetUserName
    {
      get { return IceNet.IceNetUserName; }
    }

    public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(pFolder, requiredAuthLevel);
    }

    public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(pObject, requiredAuthLevel);
    }

    public bool HasAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(pPackage, requiredAuthLevel);
    }

    public bool HasAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(pParty, requiredAuthLevel);
    }

    public bool HasAuthorization(string profileName, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(profileName, requiredAuthLevel);
    }

    public bool HasAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
    {
      return IceNet.HasAuthorization(itemType, itemId, requiredAuthLevel);
    }

    public bool HasQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
    {
      return IceNet.HasQualification(pFolder, qualificationName);
    }

    public bool HasQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
    {
      return IceNet.HasQualification(pObject, qualificationName);
    }

    public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IFolder pFolder, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(pFolder, requiredAuthLevel);
    }

    public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IObject pObject, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(pObject, requiredAuthLevel);
    }

    public void CheckAuthorization(RaltaDor.IceNet.Core.Model.IPackage pPackage, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(pPackage, requiredAuthLevel);
    }

    public void CheckAuthorization(RaltaDor.IceNet.Core.Database.UserManagement.IParty pParty, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(pParty, requiredAuthLevel);
    }

    public void CheckAuthorization(string profileName, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(profileName, requiredAuthLevel);
    }

    public void CheckAuthorization(AuthorizedItemType itemType, string itemId, int requiredAuthLevel)
    {
      IceNet.CheckAuthorization(itemType, itemId, requiredAuthLevel);
    }

    public void CheckQualification(RaltaDor.IceNet.Core.Model.IFolder pFolder, string qualificationName)
    {
      IceNet.CheckQualification(pFolder, qualificationName);
    }

    public void CheckQualification(RaltaDor.IceNet.Core.Model.IObject pObject, string qualificationName)
    {
      IceNet.CheckQualification(pObject, qualificationName);
    }
    #endregion


    /// <summary>
    /// Checks whether the current user has sufficient authorization for the specified item
    /// </summary>
    /// <param name="itemType">Identifies the type of item, e.g. Object, Folder, Package</param>
    /// <param name="itemId">Identifies the item, e.g. the OID of an Object or a path of a folder, the name of a package</param>
    /// <param name="authLevelReqd">the minimum authorization level required</param>
    [Obsolete]
    public void CheckAuth(AuthorizedItemType itemType, string itemId, int authLevelReqd)
    {
      string username = IceNetUserName;
      // An empty or missing user name means nobody is signed in, and that is rejected before the
      // repository is asked.
      if ((username == null) || (username == "")) 
      {
        ExceptionHelper.ThrowAuthenticationError4400(null);
      }
      Repository.CheckAuthorization(itemType, itemId, username, authLevelReqd);
    }


    /// <summary>
    /// Checks whether the current user has sufficient authorization for the specified item
    /// </summary>
    /// <param name="itemType">Identifies the type of item, e.g. Object, Folder, Package</param>
    /// <param name="itemId">Identifies the item, e.g. the OID of an Object or a path of a folder, the name of a package</param>
    /// <param name="authLevelReqd">the minimum authorization level required</param>
    /// <returns>true if the user has the required authorization level, otherwise false.</returns>
    [Obsolete]
    public bool HasAuth(AuthorizedItemType itemType, string itemId, int authLevelReqd)
    {
      // Any exception from the check, including the not-logged-on one, counts as missing
      // authorization.
      bool hasAuth = true;
      try
      {
        CheckAuth(itemType, itemId, authLevelReqd);
      }
      catch
      {
        hasAuth = false;
      }
      return hasAuth;
    }


    /// <summary>
    /// replaces &lt;, &gt;, &quot;, &amp; with their HTML #entities;.
    /// </summary>
    protected string Html(string text)
    {
      // HtmlEncode leaves a null input as null.
      return HttpUtility.HtmlEncode(text);
    }


    /// <summary>
    /// performs url encoding on the given string
    /// </summary>
    public static string Url(string text)
    {
      // UrlEncode writes spaces as "+", which is correct in query strings but not in path
      // segments.
      return HttpUtility.UrlEncode(text);
    }

  }
}
