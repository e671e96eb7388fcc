/*
 * Defines three caches on CommonCacheBase that differ only in their CommonCache settings. Each
 * fills its Test field with the name of the folder whose id is passed as the context. The tests
 * check when Load picks up a renamed root folder. The new name appears after Reset plus
 * DiscardMemoryCache, or after the entry expires. With a long expiry and no Reset, waiting alone
 * still gives the old name.
 */
using NUnit.Framework;

namespace RaltaDor.IceNet.Test.Base.Database.CommonCache
{
    using System;
    using RaltaDor.IceNet.Core.Database;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk.CommonCache;

    [Serializable]
    [CommonCache(Expiration = 60 * 10, UseMemoryCache = true, DelayMemorySync = 2)]
    public class TestDataCache : CommonCacheBase<TestDataCache>
    {
        [Serializable]
        public class TestData
        {
            public string FolderName;
        }

        public TestData Test;

        /// <summary>
        /// The base class calls this to build an entry, and the context string is used directly as
        /// the folder id.
        /// </summary>
        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            var pFolder = context;
            Test = new TestData { FolderName = pRepository.GetFolder(pFolder).Name };
        }
    }

    [Serializable]
    [CommonCache(Expiration = 60 * 10, UseMemoryCache = true, DelayMemorySync = 0.5)]
    public class FastSyncDataCache : CommonCacheBase<FastSyncDataCache>
    {
        [Serializable]
        public class TestData
        {
            public string FolderName;
        }

        public TestData Test;

        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            var pFolder = context;
            Test = new TestData { FolderName = pRepository.GetFolder(pFolder).Name };
        }
    }

    /// <summary>
    /// Expiration = 1, compared with 60 * 10 in the other two classes, is what lets ExpirationTest
    /// see the rename after its two-second wait.
    /// </summary>
    [Serializable]
    [CommonCache(Expiration = 1, UseMemoryCache = true, DelayMemorySync = 0.5)]
    public class FastExpireDataCache : CommonCacheBase<FastExpireDataCache>
    {
        [Serializable]
        public class TestData
        {
            public string FolderName;
        }

        public TestData Test;

        protected override void ReadFromRepository(IDatabaseRepository pRepository, string context)
        {
            var pFolder = context;
            Test = new TestData { FolderName = pRepository.GetFolder(pFolder).Name };
        }
    }


    [TestFixture]
    [Category("Database")]
    public class CommonCacheBaseTest : DatabaseTestBase
    {
        public static readonly byte[] s_aData = new byte[65536];

        [SetUp]
        protected void SetUp()
        {
        }

        [Test]
        public void SimpleTest()
        {
            // Passes "0" as the folder id and expects that folder to be named "Root".
            var pData = TestDataCache.Load(Repository, "0");
            Assert.AreEqual("Root", pData.Test.FolderName);
        }

        [Test]
        public void DiscardTest()
        {
            var sFolder = Repository.RootFolder.Id;

            var pData = TestDataCache.Load(Repository, sFolder);
            Assert.AreEqual("Root", pData.Test.FolderName);

            Repository.ExecuteTransaction(() =>
            {
                Repository.RootFolder.Name = "RootRenamed";
                // Reset is called in the same transaction as the rename, and the test then expects
                // the new name once the memory copy is dropped.
                TestDataCache.Reset(Repository, sFolder);
            });

            TestDataCache.DiscardMemoryCache(Repository, sFolder);
            pData = TestDataCache.Load(Repository, sFolder);
            Assert.AreEqual("RootRenamed", pData.Test.FolderName);

            // Discarding and reloading a second time must still give the new name, so the renamed
            // value does not depend on the first memory copy.
            TestDataCache.DiscardMemoryCache(Repository, sFolder);
            pData = TestDataCache.Load(Repository, sFolder);
            Assert.AreEqual("RootRenamed", pData.Test.FolderName);
        }

        [Test]
        public void MmeorySyncTest()
        {
            var pFolderId = Repository.RootFolder.Id;

            var pData = FastSyncDataCache.Load(Repository, pFolderId);
            Assert.AreEqual("Root", pData.Test.FolderName);

            Repository.ExecuteTransaction(ChangeName);

            // No Reset follows this rename, so even after a wait longer than DelayMemorySync =
            // 0.5, Load still returns "Root" within the 60 * 10 expiry.
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2.0));
            pData = FastSyncDataCache.Load(Repository, pFolderId);
            Assert.AreEqual("Root", pData.Test.FolderName);
        
            void ChangeName()
            {
                Repository.RootFolder.Name = "RootRenamed";
            }
        }

        [Test]
        public void ExpirationTest()
        {
            var pFolderId = Repository.RootFolder.Id;

            var pData = FastExpireDataCache.Load(Repository, pFolderId);
            Assert.AreEqual("Root", pData.Test.FolderName);

            Repository.ExecuteTransaction(ChangeName);

            // The same rename with no Reset, but here the wait passes Expiration = 1, so Load
            // reads the folder again and gets "RootRenamed".
            System.Threading.Thread.Sleep(TimeSpan.FromSeconds(2.0));
            pData = FastExpireDataCache.Load(Repository, pFolderId);
            Assert.AreEqual("RootRenamed", pData.Test.FolderName);

            void ChangeName()
            {
                Repository.RootFolder.Name = "RootRenamed";
            }
        }
    }
}
