/*
 * Stores and reads raw byte arrays, or objects serialized with DataContractSerializer, in a common
 * cache for each repository. CommonCacheExtensions only forwards to CommonCacheUtils. Typed values
 * are serialized using their compile-time type TData and read back with the TData the caller asks
 * for, so reads should use the type the value was written with. Every operation gets a provider
 * from the repository's factory.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.CommonCache;
using RaltaDor.IceNet.Sdk.Implementation;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.IO;
using System.Runtime.Serialization;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class CommonCacheExtensions
	{
		public static void SetCommonCacheValue(this IRepository pRepository, string key, byte[] data, TimeSpan expiration)
		{
			CommonCacheUtils.SetValue(pRepository, key, data, expiration);
		}

		public static void SetCommonCacheValue<TData>(this IRepository pRepository, string key, TData value, TimeSpan expiration)
		{
			CommonCacheUtils.SetValue(pRepository, key, value, expiration);
		}

		public static void RemoveCommonCacheValue(this IRepository pRepository, string key)
		{
			CommonCacheUtils.RemoveValue(pRepository, key);
		}

		public static bool TryGetCommonCacheValue<TData>(this IRepository pRepository, string key, out TData value)
		{
			return CommonCacheUtils.TryGetValue(pRepository, key, out value);
		}

		public static bool TryGetCommonCacheValue(this IRepository pRepository, string key, out byte[] data)
		{
			return CommonCacheUtils.TryGetValue(pRepository, key, out data);
		}
	}

	public static class CommonCacheUtils
	{
		/// <summary>
		/// Keyed by repository Id. Once a factory is stored for an Id, later changes to that
		/// repository's CommonCacheConfig setting are not picked up.
		/// </summary>
		private static ConcurrentDictionary<string, ICommonCacheProviderFactory> _dcCommonProviderFactoryMap = new ConcurrentDictionary<string, ICommonCacheProviderFactory>();

		public static void SetValue<TData>(IRepository pRepository, string key, TData value, TimeSpan expiration)
		{
			byte[] data;
			using (MemoryStream oStream = new MemoryStream())
			{
				DataContractSerializer serializer = new DataContractSerializer(typeof(TData));
				serializer.WriteObject(oStream, value);
				data = oStream.ToArray();
			}
			SetValue(pRepository, key, data, expiration);
		}

		public static void SetValue(IRepository pRepository, string key, byte[] data, TimeSpan expiration)
		{
			FindCommonCacheProvider(pRepository).SetValue(key, data, expiration);
		}

		public static void RemoveValue(IRepository pRepository, string key)
		{
			FindCommonCacheProvider(pRepository).RemoveValue(key);
		}

		public static bool TryGetValue<TData>(IRepository pRepository, string key, out TData value)
		{
			// When the key is missing, value stays default and false is returned.
			value = default(TData);
			byte[] data;
			if (TryGetValue(pRepository, key, out data))
			{
				using (MemoryStream oStream = new MemoryStream(data))
				{
					DataContractSerializer serializer = new DataContractSerializer(typeof(TData));
					// Deserialization errors are thrown to the caller and are not reported as
					// false.
					value = (TData)serializer.ReadObject(oStream);
				}
				return true;
			}
			else
			{
				return false;
			}
		}

		public static bool TryGetValue(IRepository pRepository, string key, out byte[] data)
		{
			return FindCommonCacheProvider(pRepository).TryGetValue(key, out data);
		}

		private static ICommonCacheProvider FindCommonCacheProvider(IRepository pRepository)
		{
			// GetOrAdd may run the lookup more than once when called concurrently, but it keeps
			// one factory per Id. CreateCacheProvider runs on every call.
			return _dcCommonProviderFactoryMap.GetOrAdd(pRepository.Id, id => RepositoryConfigBase<CommonCacheConfig>.Settings[pRepository].ProviderFactory).CreateCacheProvider();
		}
	}
}
