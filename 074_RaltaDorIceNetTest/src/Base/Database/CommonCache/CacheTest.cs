/*
 * Exercises a repository's shared byte cache in two ways. CommonCacheDatabaseTest gets a provider
 * from the repository's CommonCacheConfig settings and calls it directly. CommonCacheUtilsTest
 * uses the SetCommonCacheValue, TryGetCommonCacheValue and RemoveCommonCacheValue calls on the
 * repository. The simple tests write a key, find it, remove it and then expect not to find it,
 * while other tests cover expiry, typed values and many writes.
 */
using System;
using System.Diagnostics;
using System.Security.Cryptography;
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.CommonCache
{
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Runtime;
    using RaltaDor.IceNet.Sdk.CommonCache;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;

    [TestFixture]
    [Category("Database")]
    public class CommonCacheDatabaseTest : DatabaseTestBase
    {
        [SetUp]
        protected void SetUp()
        {
            Repository.ExecuteTransaction(() => { });
        }

        [Test]
        public void SimpleTest()
        {
            var sKey = "cache_test_" + Guid.NewGuid().ToString();
            var aData = new byte[65536];
            var pProvider = Provider(Repository);


            // The payload is 64 KiB of zeros; the test checks only that the entry exists, never
            // its content.
            pProvider.SetValue(sKey, aData, TimeSpan.FromHours(1));
            Assert.IsTrue((pProvider.TryGetValue(sKey, out _)), "Inserted entry must be found.");

            pProvider.RemoveValue(sKey);
            Assert.IsFalse((pProvider.TryGetValue(sKey, out _)), "Removed entry must not be found.");
        }

        [Test]
        public void BulkTest()
        {
            var aData = new byte[65536];
            var pProvider = Provider(Repository);

            // Writes keys "cache_0" to "cache_999" with one shared buffer and asserts nothing, so
            // the test passes unless a write throws.
            for (var i = 0; i < 1000; i++)
            {
                pProvider.SetValue("cache_" + i, aData, TimeSpan.FromHours(1));
            }
        }

        /// <summary>
        /// Looks up the CommonCacheConfig settings stored for this repository and asks their
        /// factory for a new provider on each call.
        /// </summary>
        private static ICommonCacheProvider Provider(IDatabaseRepository pRepository)
        {
            return RepositoryConfigBase<CommonCacheConfig>.Settings[pRepository].ProviderFactory.CreateCacheProvider();
        }
    }


    [TestFixture]
    [Category("Database")]
    public class CommonCacheUtilsTest : DatabaseTestBase
    {
        /// <summary>
        /// Shared by every test in this fixture and refilled with random bytes by SetUp before each
        /// test.
        /// </summary>
        public static readonly byte[] s_aData = new byte[65536];

        [SetUp]
        protected void SetUp()
        {
            using (var pRngGen = new RNGCryptoServiceProvider())
            {
                pRngGen.GetBytes(s_aData);
            }
        }

        [Test]
        public void SimpleTest()
        {
            var sKey = "cache_test_" + Guid.NewGuid().ToString();
            Repository.SetCommonCacheValue(sKey, s_aData, TimeSpan.FromHours(1));
            Assert.IsTrue(Repository.TryGetCommonCacheValue(sKey, out byte[] _), "Inserted entry must be found.");

            Repository.RemoveCommonCacheValue(sKey);
            Assert.IsFalse(Repository.TryGetCommonCacheValue(sKey, out byte[] _), "Removed entry must not be found.");
        }

        [Test]
        public void ExpirationTest()
        {
            var sKey = "cache_test_" + Guid.NewGuid().ToString();
            // The entry gets a 1 ms lifetime and is read after a 100 ms sleep, so it must already
            // have expired.
            Repository.SetCommonCacheValue(sKey, 42, TimeSpan.FromSeconds(0.001));

            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(0.1));
            Assert.IsFalse(Repository.TryGetCommonCacheValue(sKey, out int _), "Expired entry must not be found.");
        }

        [Test]
        public void BulkTest()
        {
            var aData = new byte[65536];
            var pStopWatch = new Stopwatch();
            pStopWatch.Start();
            for (var i = 0; i < 100; i++)
            {
                Repository.SetCommonCacheValue("cache_" + i, s_aData, TimeSpan.FromHours(1));
            }

            s_pLog.InfoFormat("SET x 100: {}", pStopWatch.Elapsed);

            // Restarting the stopwatch here means the second log line measures the reads alone.
            pStopWatch.Restart();
            for (var i = 0; i < 1000; i++)
            {
                // i % 100 spreads the 1000 reads over the 100 keys written above; for example, i =
                // 357 reads "cache_57", so each key is read ten times.
                Repository.TryGetCommonCacheValue("cache_" + (i % 100), out byte[] _);
            }

            s_pLog.InfoFormat("GET x 1000: {}", pStopWatch.Elapsed);
        }

        [Test]
        public void PrimitiveValueTest()
        {
            var sKey = "cache_test_" + Guid.NewGuid().ToString();
            // Stores an int instead of a byte array, and reading with an int out parameter must
            // return the same 42.
            Repository.SetCommonCacheValue(sKey, 42, TimeSpan.FromHours(1));
            Assert.IsTrue(Repository.TryGetCommonCacheValue(sKey, out int i), "Inserted entry must be found.");
            Assert.AreEqual(42, i, "Value must be 42.");

            Repository.RemoveCommonCacheValue(sKey);
            Assert.IsFalse(Repository.TryGetCommonCacheValue(sKey, out int _), "Removed entry must not be found.");
        }

        [Test]
        public void PrimitiveValueDateTimeTest()
        {
            var sKey = "cache_test_" + Guid.NewGuid().ToString();
            Repository.SetCommonCacheValue(sKey, DateTime.MinValue, TimeSpan.FromHours(1));
            Assert.IsTrue(Repository.TryGetCommonCacheValue(sKey, out DateTime _), "Inserted entry must be found.");

            Repository.RemoveCommonCacheValue(sKey);
            Assert.IsFalse(Repository.TryGetCommonCacheValue(sKey, out DateTime _), "Removed entry must not be found.");
        }
    }
}
