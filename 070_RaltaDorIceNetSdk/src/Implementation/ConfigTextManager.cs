/*
 * Finds localized texts for a named component in the text sources listed in
 * IceNetConfig.Settings.TextConfigsList. Each source is either a custom ITextProvider or a .NET
 * ResourceManager. The list of sources is built once, on the first read of Texts, through
 * MakeTexts. GetResourceText and GetAllResourceTexts both walk that list, and configuration order
 * sets priority: an earlier source wins over a later one. For resource-based sources,
 * ResourceSetBuffer caches the fallback chain of resource sets for each culture, running from the
 * requested culture up to the invariant culture.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Collections;
using System.Threading;
using System.Globalization;
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Implementation
{
    internal static class ConfigTextManager
    {
        /// <summary>
        /// Used only to log assembly and resource loading failures while the source list is built.
        /// </summary>
        private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.cf.tx");

        /// <summary>
        /// Wraps one ResourceManager and caches, per culture name, the ordered resource sets a
        /// lookup falls back through. The cache is guarded by a lock, so several threads can share
        /// one instance.
        /// </summary>
        internal class ResourceSetBuffer
        {
            internal ResourceSetBuffer(ResourceManager pResourceManager)
            {
                this.m_pResourceManager = pResourceManager;
            }

            internal string GetString(string resourceKey)
            {
                return GetString(resourceKey, System.Globalization.CultureInfo.CurrentUICulture);
            }

            /// <summary>
            /// Tries each set in the chain, most specific first, and stops at the first non-null
            /// value. For de-DE the chain is de-DE, de, invariant, so a key found only in de comes
            /// from de. Returns null when no set has the key.
            /// </summary>
            internal string GetString(string resourceKey, CultureInfo cultureInfo)
            {
                var resourceSets = GetResourceSetSequence(cultureInfo);
                
                string text = null;
                for (int i = 0; text == null && i < resourceSets.Length; i++)
                {
                    text = resourceSets[i].GetString(resourceKey);
                }
                return text;
            }

            /// <summary>
            /// Walks the chain backwards, invariant first, so a more specific culture overwrites a
            /// parent's value for the same key. Only entries whose value is exactly a string are
            /// kept, and other resource types are skipped.
            /// </summary>
            internal Dictionary<string, string> GetAllStrings(CultureInfo cultureInfo)
            {
                var resourceSets = GetResourceSetSequence(cultureInfo);
                var dcTexts = new Dictionary<string, string>();
                for (int i = (resourceSets.Length - 1); i >= 0; i--)
                {
                    foreach (DictionaryEntry entry in resourceSets[i])
                    {
                        if (entry.Value.GetType() == typeof(string))
                        {
                            string key = (string)entry.Key;
                            string value = (string)entry.Value;
                            dcTexts[key] = value;
                        }
                    }
                }
                
                return dcTexts;
            }
            
            /// <summary>
            /// Builds the chain at most once per culture name and caches it. Lookups for the same
            /// culture then reuse the same ResourceSet array.
            /// </summary>
            private ResourceSet[] GetResourceSetSequence(CultureInfo cultureInfo)
            {
                ResourceSet[] resourceSets;

                lock (m_pResourceSetsSyncObject)
                {
                    if (!m_dcResourceSets.TryGetValue(cultureInfo.Name, out resourceSets))
                    {
                        var ltResourceSets = new List<ResourceSet>();
                        var fallbackCulture = cultureInfo;
                        bool endLoop = false;
                        while (!endLoop)
                        {
                            // With tryParents set, the ResourceManager may hand back the nearest
                            // available parent's set for a culture that has no resources of its
                            // own, so one set can appear more than once in the chain.
                            var rs = m_pResourceManager.GetResourceSet(fallbackCulture, true, true);
                            ltResourceSets.Add(rs);
                            // The invariant culture's Parent is the invariant culture itself, so
                            // the walk would never end without this stop.
                            if (fallbackCulture.Name == CultureInfo.InvariantCulture.Name)
                            {
                                endLoop = true;
                            }
                            else
                            {
                                if (fallbackCulture.Parent == null)
                                {
                                    ExceptionUtils.ThrowInternalError(null, "ResourceSetBuffer: fallbackCulture.Parent == (null).");
                                }
                                fallbackCulture = fallbackCulture.Parent;
                            }
                        }
                        resourceSets = ltResourceSets.ToArray();
                        // Cached under the culture's Name, so two CultureInfo objects with the
                        // same name share one chain.
                        m_dcResourceSets[cultureInfo.Name] = resourceSets;
                    }
                }

                return resourceSets;
            }
            
            /// <summary>
            /// The ResourceManager this buffer reads from, as passed to the constructor.
            /// </summary>
            internal ResourceManager    m_pResourceManager = null;
            /// <summary>
            /// Maps a culture name to its fallback chain; every access goes through the lock on
            /// m_pResourceSetsSyncObject.
            /// </summary>
            internal IDictionary<string, ResourceSet[]> m_dcResourceSets = new Dictionary<string, ResourceSet[]>();
            internal object             m_pResourceSetsSyncObject = new Object();
        }

        /// <summary>
        /// One configured text source for a component; lookups try CustomTextProvider before
        /// ResourceSetBuffer.
        /// </summary>
        internal class TextSourceEntry
        {
            internal string                 ComponentName;
            internal ResourceSetBuffer      ResourceSetBuffer;
            internal ITextProvider          CustomTextProvider;
        }

        /// <summary>
        /// Stays null until Texts first builds it; nothing here resets it, so later configuration
        /// changes are not picked up.
        /// </summary>
        internal static List<TextSourceEntry> s_ltTexts = null;
        internal static object s_pTextsSyncObject = new Object();
        /// <summary>
        /// Double-checked lazy initialization. Threads that find the list already set read it
        /// without taking the lock.
        /// </summary>
        internal static List<TextSourceEntry> Texts
        {
            get 
            {
                if (s_ltTexts == null)
                {
                    lock (s_pTextsSyncObject)
                    {
                        if (s_ltTexts == null)
                        {
                            var ltTexts = MakeTexts();
                            // The barrier makes sure the list is fully built before the reference
                            // is published to threads that read it without the lock.
                            System.Threading.Thread.MemoryBarrier();
                            s_ltTexts = ltTexts;
                        }
                    }
                }
                return s_ltTexts; 
            }
        }

        /// <summary>
        /// Turns each configured storage into an entry. A custom provider class takes precedence.
        /// Failing that, a named assembly loads BaseName from that assembly; otherwise "Resources."
        /// + BaseName is loaded from App_GlobalResources. Storages whose source fails to load are
        /// dropped, and the failure is only logged. Entries keep configuration order.
        /// </summary>
        internal static List<TextSourceEntry> MakeTexts()
        {
            var rv = new List<TextSourceEntry>();
            foreach (var textStorage in IceNetConfig.Settings.TextConfigsList)
            {
                ResourceManager resourceManager = null;
                ITextProvider customProvider = null;
                if (!string.IsNullOrEmpty(textStorage.CustomProviderClass))
                {
                    customProvider = ReflectionUtils.CreateInstance<ITextProvider>(textStorage.CustomProviderClass);
                }
                else if (!string.IsNullOrEmpty(textStorage.Resource.Assembly))
                {
                    TryLoadResourceManager(textStorage.Resource.BaseName, textStorage.Resource.Assembly, out resourceManager);
                }
                else
                {
                    TryLoadResourceManager("Resources." + textStorage.Resource.BaseName, "App_GlobalResources", out resourceManager);
                }
                if (resourceManager != null || customProvider != null)
                {
                    rv.Add(new TextSourceEntry() 
                    { 
                        ComponentName = textStorage.Component, 
                        ResourceSetBuffer = new ResourceSetBuffer(resourceManager),
                        CustomTextProvider = customProvider
                    });
                }
            }
            return rv;
        }

        internal static string GetResourceText(string componentName, string resourceKey, string defaultText)
        {
            return GetResourceText(componentName, resourceKey, CultureInfo.CurrentUICulture, defaultText);
        }

        /// <summary>
        /// Component names match case-insensitively, and several entries may serve one component.
        /// Entries are tried in list order, and an empty or null text counts as missing, so the
        /// search goes on to the next entry. For example, if the first entry returns an empty
        /// string and the second returns "Save", the result is "Save". defaultText is returned when
        /// no entry yields a text.
        /// </summary>
        internal static string GetResourceText(string componentName, string resourceKey, CultureInfo culture, string defaultText)
        {
            foreach (var textEntry in Texts)
            {
                if (String.Equals(textEntry.ComponentName, componentName, StringComparison.OrdinalIgnoreCase))
                {
                    if (textEntry.CustomTextProvider != null)
                    {
                        string text = textEntry.CustomTextProvider.GetText(componentName, resourceKey, culture);
                        if (!String.IsNullOrEmpty(text))
                        {
                            return text;
                        }
                    }
                    else if (textEntry.ResourceSetBuffer != null)
                    {
                        string text = textEntry.ResourceSetBuffer.GetString(resourceKey, culture);
                        if (!String.IsNullOrEmpty(text))
                        {
                            return text;
                        }
                    }
                    else
                    {
                        ExceptionUtils.ThrowInternalError(null, "ConfigTextManager.GetResourceText error: global web resource access by HttpContext.GetGlobalResourceObject is disabled.");
                    }
                }
            }

            return defaultText;
        }

        internal static Dictionary<string, string> GetAllResourceTexts(string componentName)
        {
            return GetAllResourceTexts(componentName, CultureInfo.CurrentUICulture);
        }

        /// <summary>
        /// Merges every matching entry's texts into one dictionary. Empty values are kept here,
        /// unlike in GetResourceText.
        /// </summary>
        internal static Dictionary<string, string> GetAllResourceTexts(string componentName, CultureInfo culture)
        {
            var dcTexts = new Dictionary<string, string>();

            // Reversed so the first configured entry is applied last and its values win, matching
            // the priority GetResourceText uses.
            foreach (var textEntry in Texts.Reverse<TextSourceEntry>())
            {
                if (String.Equals(textEntry.ComponentName, componentName, StringComparison.OrdinalIgnoreCase))
                {
                    if (textEntry.CustomTextProvider != null)
                    {
                        foreach (var pair in textEntry.CustomTextProvider.GetAllTexts(componentName, culture))
                        {
                            dcTexts[pair.Key] = pair.Value;
                        }
                    }
                    else if (textEntry.ResourceSetBuffer != null)
                    {
                        foreach (var pair in textEntry.ResourceSetBuffer.GetAllStrings(culture))
                        {
                            dcTexts[pair.Key] = pair.Value;
                        }
                    }
                    else
                    {
                        ExceptionUtils.ThrowInternalError(null, "ConfigTextManager.GetAllResourceTexts error: global web resource access by HttpContext.GetGlobalResourceObject is disabled.");
                    }
                }
            }
            return dcTexts;
        }

        /// <summary>
        /// Returns true and sets pResourceManager only when both the assembly and its invariant
        /// resource set load; otherwise the out value stays null.
        /// </summary>
        private static bool TryLoadResourceManager(string baseName, string assemblyName, out ResourceManager pResourceManager)
        {
            pResourceManager = null;
            Assembly assembly;
            if (TryLoadAssembly(assemblyName, out assembly))
            {
                try
                {
                    // Creating a ResourceManager alone reads no resources, so the GetResourceSet
                    // call below forces a load. A wrong base name then fails here and is logged,
                    // instead of failing at the first lookup.
                    var m = new ResourceManager(baseName, assembly);

                    // check resource loading
                    var rs = m.GetResourceSet(System.Globalization.CultureInfo.InvariantCulture, true, true);
                    
                    pResourceManager = m;
                }
                catch (Exception ex)
                {
                    s_pLog.ErrorFormat(ex, "Text configuration error: cannot load resource [BaseName={0}] from assembly [Name={1}]: {2}", baseName, assemblyName, ex.Message);
                }
            }
            return pResourceManager != null;
        }

        /// <summary>
        /// Any load failure is logged and swallowed; the caller sees false and a null assembly.
        /// </summary>
        private static bool TryLoadAssembly(string assemblyName, out Assembly pAssembly)
        {
            pAssembly = null;
            try
            {
                pAssembly = System.Reflection.Assembly.Load(assemblyName);
            }
            catch(Exception exc)
            {
                s_pLog.ErrorFormat(exc, "Text configuration error: cannot load assembly [Name={0}]: {1}", assemblyName, exc.Message);
            }
            return pAssembly != null;
        }

    }

}
