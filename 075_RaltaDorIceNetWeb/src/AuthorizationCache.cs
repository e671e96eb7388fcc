/*
 * Decides whether the current web user meets a required authorization level or holds a named
 * qualification on folders, objects, packages, parties, profiles and policies. Has methods return
 * a bool, while Check methods pass the user's actual level to an ExceptionHelper call when access
 * is refused. Each level lookup builds a key from the item kind, its id or name, and the user
 * name, then GetAuthorizationCache resolves it from the request's Items, then the shared ASP.NET
 * Cache, then the repository. A nonzero level on the "System.All" profile grants any authorization
 * request, though not qualifications. Every path needs HttpContext.Current and an
 * IceNetHttpApplication as the request's application instance.
 */
using System;
using System.Web;
using System.Web.Caching;
using System.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Web
{
	public static class AuthorizationCache
	{
		/// <summary>
		/// Cached result of one lookup: Score is an authorization level, or 1 or 0 for a
		/// qualification, and Timeout is the UTC instant after which the entry is ignored even if
		/// the cache still returns it.
		/// </summary>
		internal class CacheItem
		{
			internal int Score;
			internal DateTime Timeout;

			public override string ToString()
			{
				return "AuthorizationCache.CacheItem {" + Score + "|" + Timeout + "}";
			}
		}

		/// <summary>
		/// Resolved on each access from the current request, so it needs a live HttpContext and
		/// throws ApplicationException if the request runs under any other application class.
		/// </summary>
		internal static IceNetHttpApplication Application
		{
			get
			{
				IceNetHttpApplication iceNetHttpApplication = HttpContext.Current.ApplicationInstance as IceNetHttpApplication;
				if (iceNetHttpApplication == null)
				{
					throw new ApplicationException("AuthorizationCache cannot be used outside an IceNetHttpApplication");
				}
				return iceNetHttpApplication;
			}
		}

		internal static IDatabaseRepository Repository
		{
			get
			{
				return Application.Repository;
			}
		}

		/// <summary>
		/// Ends every cache key, so one user's scores are never served to another.
		/// </summary>
		internal static string IceNetUserName
		{
			get
			{
				return Application.IceNetUserName;
			}
		}

		public static bool HasAuthorization(IFolder pFolder, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pFolder", pFolder);
			// The delegate defers the level lookup until the shared HasAuthorization overload runs
			// it.
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(pFolder);
			}, authLevelReqired);
		}

		public static bool HasAuthorization(IObject pObject, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(pObject);
			}, authLevelReqired);
		}

		public static bool HasAuthorization(IPackage pPackage, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pPackage", pPackage);
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(pPackage);
			}, authLevelReqired);
		}

		public static bool HasAuthorization(IParty pParty, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pParty", pParty);
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(pParty);
			}, authLevelReqired);
		}

		public static bool HasAuthorization(string profileName, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("profileName", profileName, true);
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(profileName);
			}, authLevelReqired);
		}

		public static bool HasAuthorization(IPolicy pPolicy, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pPolicy", pPolicy);
			return HasAuthorization(delegate
			{
				return GetAuthorizationLevel(pPolicy);
			}, authLevelReqired);
		}

		/// <summary>
		/// Loads the item by id and defers to the typed overload for that kind, so the same caching
		/// and System.All rule apply; the Profile case passes the profile's Name, so profile scores
		/// are keyed by name rather than id.
		/// </summary>
		public static bool HasAuthorization(AuthorizedItemType itemType, string itemId, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("itemId", itemId, true);
			bool result = false;
			switch (itemType)
			{
				case AuthorizedItemType.Folder:
					result = HasAuthorization(Repository.GetFolder(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Object:
					result = HasAuthorization(Repository.GetObject(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Package:
					result = HasAuthorization(Repository.GetPackageById(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Profile:
					result = HasAuthorization(Repository.GetProfileById(itemId).Name, authLevelReqired);
					break;
				case AuthorizedItemType.Party:
					result = HasAuthorization(Repository.GetPartyById(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Policy:
					result = HasAuthorization(Repository.GetPolicyById(itemId), authLevelReqired);
					break;
				default:
					throw new IceNetException("CheckAuthorization: invalid AuthorizedItemType.");
			}
			return result;
		}

		/// <summary>
		/// Grants when the required level is at most the user's level; for example, required 3
		/// against level 2 fails that test, and access then depends on System.All. The System.All
		/// lookup runs only when the own level falls short, because &amp;&amp; stops after a false
		/// first test.
		/// </summary>
		internal static bool HasAuthorization(Func<int> fnGetAuthorizationCore, int authLevelReqired)
		{
			int num = fnGetAuthorizationCore();
			// System.All goes through the profile overload, so it is cached under the key
			// "IceNet_AuthScore#Profile#System.All#" plus the user name.
			if (authLevelReqired > num && GetAuthorizationLevel("System.All") == 0)
			{
				return false;
			}
			return true;
		}

		public static bool HasQualification(IFolder pFolder, string qualificationName)
		{
			ExceptionUtils.CheckParamNotNull("pFolder", pFolder);
			// Qualification levels are only 1 or 0, so nonzero means the user holds it; System.All
			// is not consulted here.
			return GetQualificationLevel(pFolder, qualificationName) != 0;
		}

		public static bool HasQualification(IObject pObject, string qualificationName)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			return GetQualificationLevel(pObject, qualificationName) != 0;
		}

		/// <summary>
		/// All names go into one cache key and one repository call, so the answer covers the set as
		/// a whole.
		/// </summary>
		public static bool HasPolicyQualification(IObject pObject, params string[] aQualificationNames)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			return GetPolicyQualificationLevel(pObject, aQualificationNames) != 0;
		}

		public static void CheckAuthorization(IFolder pFolder, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pFolder", pFolder);
			// The second delegate receives the level actually found, so the error can report both
			// it and the required level.
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(pFolder);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4421(null, pFolder.Id, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(IObject pObject, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(pObject);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4422(null, pObject.Id, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(IPackage pPackage, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pPackage", pPackage);
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(pPackage);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4423(null, pPackage.Name, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(IParty pParty, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pParty", pParty);
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(pParty);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4425(null, pParty.Name, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(string profileName, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("profileName", profileName, true);
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(profileName);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4424(null, profileName, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(IPolicy pPolicy, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("pPolicy", pPolicy);
			CheckAuthorization(delegate
			{
				return GetAuthorizationLevel(pPolicy);
			}, delegate (int num)
			{
				ExceptionHelper.ThrowAuthorizationError4426(null, pPolicy.Name, num, authLevelReqired);
			}, authLevelReqired);
		}

		public static void CheckAuthorization(AuthorizedItemType itemType, string itemId, int authLevelReqired)
		{
			ExceptionUtils.CheckParamNotNull("itemId", itemId, true);
			switch (itemType)
			{
				case AuthorizedItemType.Folder:
					CheckAuthorization(Repository.GetFolder(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Object:
					CheckAuthorization(Repository.GetObject(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Package:
					CheckAuthorization(Repository.GetPackageById(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Profile:
					CheckAuthorization(Repository.GetProfileById(itemId).Name, authLevelReqired);
					break;
				case AuthorizedItemType.Party:
					CheckAuthorization(Repository.GetPartyById(itemId), authLevelReqired);
					break;
				case AuthorizedItemType.Policy:
					CheckAuthorization(Repository.GetPolicyById(itemId), authLevelReqired);
					break;
				default:
					throw new IceNetException("CheckAuthorization: invalid AuthorizedItemType.");
			}
		}

		/// <summary>
		/// Same rule as the bool core, but a shortfall calls fnThrowAccessDenied with the found
		/// level; nothing follows that call, so the method simply returns if the delegate does not
		/// throw.
		/// </summary>
		internal static void CheckAuthorization(Func<int> fnGetAuthorizationCore, Action<int> fnThrowAccessDenied, int authLevelReqired)
		{
			int num = fnGetAuthorizationCore();
			if (authLevelReqired > num && GetAuthorizationLevel("System.All") == 0)
			{
				fnThrowAccessDenied(num);
			}
		}

		public static void CheckQualification(IFolder pFolder, string qualificationName)
		{
			ExceptionUtils.CheckParamNotNull("pFolder", pFolder);
			if (!HasQualification(pFolder, qualificationName))
			{
				ExceptionHelper.ThrowQualificationError4840(null, qualificationName, pFolder.Id);
			}
		}

		public static void CheckQualification(IObject pObject, string qualificationName)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			if (!HasQualification(pObject, qualificationName))
			{
				ExceptionHelper.ThrowQualificationError4841(null, qualificationName, pObject.Id);
			}
		}

		public static void CheckPolicyQualification(IObject pObject, params string[] aQualificationNames)
		{
			ExceptionUtils.CheckParamNotNull("pObject", pObject);
			if (!HasPolicyQualification(pObject, aQualificationNames))
			{
				// The reported name is the list joined with "|", the same text used in the policy
				// cache key.
				ExceptionHelper.ThrowQualificationError4841(null, string.Join("|", aQualificationNames), pObject.Id);
			}
		}

		/// <summary>
		/// Example key: folder id "F1" and user "bob" give "IceNet_AuthScore#Folder#F1#bob". The
		/// key delegate runs only when caching is enabled.
		/// </summary>
		internal static int GetAuthorizationLevel(IFolder pFolder)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Folder#" + pFolder.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(pFolder, IceNetUserName);
			});
		}

		internal static int GetAuthorizationLevel(IObject pObject)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Object#" + pObject.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(pObject, IceNetUserName);
			});
		}

		internal static int GetAuthorizationLevel(IPackage pPackage)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Package#" + pPackage.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(pPackage, IceNetUserName);
			});
		}

		internal static int GetAuthorizationLevel(IParty pParty)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Party#" + pParty.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(pParty, IceNetUserName);
			});
		}

		internal static int GetAuthorizationLevel(string profileName)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Profile#" + profileName + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(profileName, IceNetUserName);
			});
		}

		internal static int GetAuthorizationLevel(IPolicy pPolicy)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_AuthScore#Policy#" + pPolicy.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.GetAuthorizationLevel(pPolicy, IceNetUserName);
			});
		}

		internal static int GetQualificationLevel(IFolder pFolder, string qualificationName)
		{
			return GetAuthorizationCache(delegate
			{
				// The qualification name sits before the item id, so each qualification on each
				// item is cached separately.
				return "IceNet_Quali#Folder#" + qualificationName + "#" + pFolder.Id + "#" + IceNetUserName;
			}, delegate
			{
				// The repository's bool is mapped to 1 or 0 so it fits the int score cache shared
				// with authorization levels.
				return Repository.HasQualification(pFolder, IceNetUserName, qualificationName) ? 1 : 0;
			});
		}

		internal static int GetQualificationLevel(IObject pObject, string qualificationName)
		{
			return GetAuthorizationCache(delegate
			{
				return "IceNet_Quali#Object#" + qualificationName + "#" + pObject.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.HasQualification(pObject, IceNetUserName, qualificationName) ? 1 : 0;
			});
		}

		internal static int GetPolicyQualificationLevel(IObject pObject, string[] qualificationName)
		{
			return GetAuthorizationCache(delegate
			{
				// The names are joined in the given order, so ["A","B"] and ["B","A"] produce
				// different keys and separate repository calls.
				return "IceNet_PolQuali#Object#" + string.Join("|", qualificationName) + "#" + pObject.Id + "#" + IceNetUserName;
			}, delegate
			{
				return Repository.HasPolicyQualification(pObject, IceNetUserName, qualificationName) ? 1 : 0;
			});
		}

		/// <summary>
		/// Resolves a score in up to three tiers, with the key and repository delegates called only
		/// when needed.
		/// </summary>
		internal static int GetAuthorizationCache(Func<string> fnGetCacheKey, Func<int> fnGetAuthorizationCore)
		{
			if (XmlConfigBase<WebConfig>.Settings.Cache.Authorization.IsCached)
			{
				string key = fnGetCacheKey();
				// The per-request dictionary answers repeat checks within one request; a stored 0
				// is a boxed non-null value, so a denial is also a hit.
				object obj = HttpContext.Current.Items[key];
				if (obj != null)
				{
					return (int)obj;
				}
				int num = 0;
				// Request-only mode skips the shared cache, so scores are recomputed once per
				// request.
				if (!XmlConfigBase<WebConfig>.Settings.Cache.Authorization.IsRequestOnly)
				{
					CacheItem cacheItem = null;
					object obj2 = HttpContext.Current.Cache.Get(key);
					DateTime utcNow = DateTime.UtcNow;
					if (obj2 != null)
					{
						cacheItem = (CacheItem)obj2;
						// The stored Timeout is compared as well, so an entry past its time is
						// recomputed even if the cache still returns it.
						if (utcNow > cacheItem.Timeout)
						{
							cacheItem = null;
						}
					}
					if (cacheItem == null)
					{
						cacheItem = new CacheItem();
						// Timeout is read as seconds; a setting of 60 makes the entry valid until
						// 60 seconds from now in UTC.
						cacheItem.Timeout = utcNow + TimeSpan.FromSeconds(XmlConfigBase<WebConfig>.Settings.Cache.Authorization.Timeout);
						cacheItem.Score = fnGetAuthorizationCore();
						// Absolute expiration equals the item's own Timeout, with no sliding, so
						// repeated reads do not extend its life; Insert overwrites any entry under
						// the same key.
						HttpContext.Current.Cache.Insert(key, cacheItem, null, cacheItem.Timeout, Cache.NoSlidingExpiration);
					}
					num = cacheItem.Score;
				}
				else
				{
					num = fnGetAuthorizationCore();
				}
				// Records the score for the rest of this request; Add is reached only after the
				// Items lookup for this key came back null.
				HttpContext.Current.Items.Add(key, num);
				return num;
			}
			// With caching disabled, every call queries the repository.
			return fnGetAuthorizationCore();
		}
	}
}
