/*
 * Resolves localized texts per component from a list of text sources built once from
 * Settings.TextConfigs. Each source is either a custom ITextProvider created by reflection or a
 * ResourceManager loaded from a named assembly or from App_GlobalResources. Resource managers that
 * fail to load are logged and left out. Lookups scan matching sources in configuration order and
 * return the first non-empty text, and a resource source walks from the requested culture up to
 * the invariant culture. GetAllTexts merges in reverse so the sources and cultures that win in
 * GetText also win there.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Resources;
using RaltaDor.IceNet.Core.Runtime;
using static RaltaDor.IceNet.Sdk.IceNetConfig;

namespace RaltaDor.IceNet.Sdk.Utils
{
    internal static class ConfigTextManager {
		private static readonly ILogger _logger = LoggingUtils.GetLogger("ic.cf.tx");

		/// <summary>
		/// Caches, per culture name, the chain of resource sets from a requested culture to the
		/// invariant culture for one ResourceManager.
		/// </summary>
		internal class ResourceManagerBuffer {
			internal IDictionary<string, ResourceSet[]> _resourceSetsByCulture = new Dictionary<string, ResourceSet[]>();
			internal ResourceManager _resourceManager;
			private object _objLock = new Object();
			internal ResourceManagerBuffer(ResourceManager resman) {
				_resourceManager = resman;
			}
			internal string GetText(string key) {
				return GetText(key, CultureInfo.CurrentUICulture);
			}
			internal string GetText(string key, CultureInfo dstCulture) {
				var resourcesSetValues = GetResourceSets(dstCulture);
				var ret = (string)null;
				// Stops at the first set returning a non-null string, so the most specific culture
				// wins; if no set holds the key, null is returned.
				for(var i = 0; ret==null && i<resourcesSetValues.Length; ret = resourcesSetValues[i++].GetString(key));
				return ret;
			}
			internal Dictionary<string, string> GetAllTexts(CultureInfo dstCulture) {
				var resourcesSetValues = GetResourceSets(dstCulture);
				var ret = new Dictionary<string,string>();
				// Walks from the invariant end to the most specific set so that specific values
				// overwrite general ones; entries whose value is not a string are skipped.
				for(var i = resourcesSetValues.Length - 1; i >= 0; i--) {
					foreach(System.Collections.DictionaryEntry ei in resourcesSetValues[i]) {
						var varType = ei.Value.GetType();
						if(varType == typeof(System.String)) {
							var key = (String)ei.Key;
							var val = (String)ei.Value;
							ret[key] = val;
						}
					}
				}
				return ret;
			}
			private ResourceSet[] GetResourceSets(CultureInfo dstCulture) {
				var ret = (ResourceSet[])null;
				lock(_objLock) {
					// The lock covers both lookup and insert because the plain Dictionary is
					// shared by all callers. For example, de-CH yields the sets for de-CH, de and
					// the invariant culture, in that order.
					if(!_resourceSetsByCulture.TryGetValue(dstCulture.Name, out ret)) {
						var resourceSets = new List<ResourceSet>();
						var fallbackCulture = dstCulture;
						var invariantFound = false;
						while(!invariantFound) {
							var resourceSet = _resourceManager.GetResourceSet(fallbackCulture, createIfNotExists: true, tryParents: true);
							resourceSets.Add(resourceSet);
							
							if(fallbackCulture.Name == CultureInfo.InvariantCulture.Name) {
								invariantFound = true;
							}
							else {
								if(fallbackCulture.Parent == null) {
									ExceptionUtils.ThrowInternalError(null, "ResourceSetBuffer: fallbackCulture.Parent == (null).");
								}
								fallbackCulture = fallbackCulture.Parent;
							}
						}
						ret = resourceSets.ToArray();
						_resourceSetsByCulture[dstCulture.Name] = ret;
					}
				}
				return ret;
			}
		}
		internal class ComponentManager {
			internal string _component;
			internal ResourceManagerBuffer _resman;
			internal ITextProvider _textProvider;
		}
		/// <summary>
		/// Built on first use with the same double-checked locking and memory barrier pattern, so
		/// the text configuration is read only once.
		/// </summary>
		internal static List<ComponentManager> _components {
			get {
				if(__components == null) {
					lock(__componentsLock) {
						if(__components == null) {
							var newVal = _createComponentManagers();
							System.Threading.Thread.MemoryBarrier();
							__components = newVal;
						}
					}
				}
				return __components;
			}
		}
		internal static List<ComponentManager> _createComponentManagers() {
			var ret = new List<ComponentManager>();
			foreach(var rc in Settings.TextConfigs) {
				var rman = (ResourceManager)null;
				var textProvider = (ITextProvider)null;
				// A custom provider class takes precedence over resource settings; with no
				// assembly given, the base name is prefixed with "Resources." and loaded from
				// App_GlobalResources.
				if(!string.IsNullOrEmpty(rc.CustomProviderClass))  {
					textProvider = ReflectionUtils.CreateInstance<ITextProvider>(rc.CustomProviderClass);					
				}
				else if(!string.IsNullOrEmpty(rc.Resource.Assembly)) {
					resman_TryCreate(rc.Resource.BaseName, rc.Resource.Assembly, out rman);
				}
				else {
					resman_TryCreate("Resources." + rc.Resource.BaseName, "App_GlobalResources", out rman);
				}
				// Entries whose provider or resource manager could not be created are dropped and
				// never take part in lookups.
				if(rman != null || textProvider != null) {
					ret.Add(
						new ComponentManager() {
							_component = rc.Component,
							_resman = new ResourceManagerBuffer(rman),
							_textProvider = textProvider
						}
					);
				}
			}
			return ret;
		}

		internal static string GetText(string component, string key, string defaultValue) {
			return GetText(component, key, CultureInfo.CurrentUICulture, defaultValue);
		}
		internal static string GetText(string component, string key, CultureInfo dstCulture, string defaultValue) {
			foreach(var ci in _components) {
				// Component names match case-insensitively, and a null or empty text moves on to
				// the next matching source. For example, with sources A then B for component ui,
				// where A lacks the key and B holds it, B's text is returned; defaultValue is
				// returned only when no source supplies a text.
				if(string.Equals(ci._component, component, StringComparison.OrdinalIgnoreCase)) {
					if(ci._textProvider != null) {
						var text = ci._textProvider.GetText(component, key, dstCulture);						
						if(string.IsNullOrEmpty(text))
							continue;
						else
							return text;
					}
					else if(ci._resman != null)  {
						var text = ci._resman.GetText(key, dstCulture);
						if(string.IsNullOrEmpty(text))
							continue; // try next config
						else
							return text;
					}
					else {
						ExceptionUtils.ThrowInternalError(null, "ConfigTextManager.GetResourceText error: global web resource access by HttpContext.GetGlobalResourceObject is disabled.");
					}
				}
			}
			return defaultValue;
		}

		internal static Dictionary<string,string> GetAllTexts(string component) {
			return GetAllTexts(component, CultureInfo.CurrentUICulture);
		}
		internal static Dictionary<string,string> GetAllTexts(string component, CultureInfo dstCulture) {
			var ret = new Dictionary<string,string>();
			// Reversed so that sources listed earlier overwrite later ones, matching the
			// precedence used by GetText.
			foreach(var ci in _components.AsEnumerable().Reverse()) {
				if(string.Equals(ci._component, component, StringComparison.OrdinalIgnoreCase)) {
					if(ci._textProvider != null) {
						foreach(KeyValuePair<String, String> p in ci._textProvider.GetAllTexts(component, dstCulture)) {
							ret[p.Key] = p.Value;
						}
						continue;
					}
					else if(ci._resman != null) {
						foreach(KeyValuePair<String, String> p in ci._resman.GetAllTexts(dstCulture)) {
							ret[p.Key] = p.Value;
						}
						continue;
					}
					else {
						ExceptionUtils.ThrowInternalError(null, "ConfigTextManager.GetAllResourceTexts error: global web resource access by HttpContext.GetGlobalResourceObject is disabled.");
					}
				}
			}
			return ret;
		}

		private static bool resman_TryCreate(string baseName, string assemblyName, out ResourceManager resman) {
			resman = null;
			System.Reflection.Assembly ass;
			if(assembly_TryCreate(assemblyName, out ass)) {
				try {
					var resourceManager = new ResourceManager(baseName, ass);
					// Loading the invariant set here makes a missing or unreadable resource fail
					// now, where it is logged and the source dropped, rather than at lookup time.
					resourceManager.GetResourceSet(CultureInfo.InvariantCulture, createIfNotExists: true, tryParents: true); // force loading of resources
					resman = resourceManager;
				}
				catch(System.Exception ex) {
					_logger.ErrorFormat(ex, "Text configuration error: cannot load resource [BaseName={0}] from assembly [Name={1}]: {2}", baseName, assemblyName, ex.Message);
				}
			}
			return resman != null;
		}

		/// <summary>
		/// Load failures are logged and reported as false instead of being thrown.
		/// </summary>
		private static bool assembly_TryCreate(string name, out System.Reflection.Assembly ass) {
			ass = null;
			try {
				ass = ReflectionUtils.LoadAssembly(name);
			}
			catch(System.Exception ex) {
				_logger.ErrorFormat(ex, "Text configuration error: cannot load assembly [Name={0}]: {1}", name, ex.Message);
			}
			return ass != null;
		}
		private static List<ComponentManager> __components = null;
		private static Object __componentsLock = new Object();
	}
}
