/*
 * Helpers for configuration. Some forward to the config path and cache managers. Others get or
 * create a root folder with the key "Config" and keyed config objects inside it. Each lookup is by
 * key first, and something is created only on a miss.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class ConfigUtils
	{
		/// <summary>
		/// The program's config file: --iceconfigpath, ICE_CONFIG_PATH or the exe's .config.
		/// </summary>
		public static string GetConfigSourceFilePath()
		{
			return ConfigPathUtils.GetConfigFilePath();
		}

		public static void UpdatedConfig(IRepository pRepository)
		{
			ConfigCacheManager.UpdatedConfig(pRepository);
		}

		public static void DiscardConfigCache()
		{
			ConfigCacheManager.DiscardCache();
		}

		public static IFolder GetOrCreateConfigRootFolder(IRepository pRepository)
		{
			IFolder oFolder;
			// A new folder is created under RootFolder and tagged with the key, so later calls
			// find it.
			if (!pRepository.TryGetFolderByKey("Config", out oFolder))
			{
				oFolder = pRepository.RootFolder.CreateChild("Config", "Configuration Root");
				oFolder.AddKey("Config");
			}
			return oFolder;
		}

		public static TConfig GetOrCreateConfigObject<TConfig>(IRepository pRepository, string key, IObjType pObjType, string name, string description) where TConfig : class, IObject
		{
			TConfig pConfig;
			// An existing object is returned as is, even if its name or description differs from
			// the arguments.
			if (!pRepository.TryGetByKey(key, out pConfig))
			{
				IFolder pFolder = GetOrCreateConfigRootFolder(pRepository);
				pConfig = pObjType.Create<TConfig>(pFolder, name, description);
				pConfig.AddKey(key);
			}
			return pConfig;
		}
	}
}
