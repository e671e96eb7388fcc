/*
 * Runs multithreaded checks against a database-backed repository factory. One test counts how
 * often a GetOrAdd value factory runs when one thread per processor reaches the same key at once.
 * The other runs two rounds, each starting ten threads per processor. Each thread builds its own
 * factory with a connection string varied by thread index, waits for a shared start signal,
 * creates a repository and adds a file object to its root folder in a transaction. Neither test
 * asserts anything. Results are only written to the output.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Test.Base.Database;

namespace RaltaDor.IceNet.Test.Base.Concurrent;

[TestFixture, Category("Database")]
public class RepositoryFactoryTest
  : DatabaseTestBase
{
  public RepositoryFactoryTest()
  {
  }

  #region Test management

  [SetUp]
  protected void SetUp()
  {
  }

  [TearDown]
  protected void TearDown()
  {
  }

  #endregion

  #region Tests methods

  [Test]
  public void ConcurrentDictionaryTest()
  {
    var aDictionary = new ConcurrentDictionary<int, int>();

    // Every thread blocks on this event until it is set after all threads have started, so their
    // GetOrAdd calls overlap as much as possible.
    var aSyncEvent = new ManualResetEvent(initialState: false);

    var nProcessorCount = Environment.ProcessorCount;
    // Captured by every thread's lambda and changed only through Interlocked, so it counts how
    // many times the value factory ran; GetOrAdd may run it on more than one thread even though
    // only one result is stored.
    var nNumber = 0;

    var aThreads = new List<Thread>();
    for (var i = 0; i < nProcessorCount; i++)
    {
      aThreads.Add(new Thread(() =>
                              {
                                aSyncEvent.WaitOne();
                                aDictionary.GetOrAdd(1, key =>
                                                        {
                                                          Interlocked.Increment(ref nNumber);
                                                          return 1;
                                                        });
                              }));
      aThreads.Last()
              .Start();
    }

    aSyncEvent.Set();
    foreach (var thread in aThreads)
    {
      thread.Join();
    }

    OutputText.WriteLine(nNumber);
  }

  [Test]
  public void CreateRepositoryTest()
  {
    OutputText.WriteLine("** Environment.ProcessorCount = {0}", Environment.ProcessorCount);

    // Index 0 gives this factory the same connection string as the threads with index 0.
    var aRepoFactory = CreateRepositoryFactoryMT(0);
    aRepoFactory.SetRepositoryMode(RepositoryMode.Runtime);

    for (var i = 0; i < 2; i++)
    {
      OutputText.WriteLine("****** Run {0} *******", i);

      // A new event is made for each round because a ManualResetEvent stays signaled once set.
      var aSyncEvent = new ManualResetEvent(initialState: false);

      var aThreads = new List<Thread>();
      for (var j = 0; j < 10 * Environment.ProcessorCount; j++)
      {
        // Declared inside the loop, so each lambda captures its own value; with 4 processors j
        // runs 0 to 39 and the index cycles 0 to 3, giving each index ten threads.
        var nThreadIdx = j % Environment.ProcessorCount;
        aThreads.Add(new Thread(() =>
                                {
                                  // The factory is built before waiting, so only repository
                                  // creation and the transaction run concurrently after the
                                  // signal.
                                  var aNestedRepoFactory = CreateRepositoryFactoryMT(nThreadIdx);
                                  aSyncEvent.WaitOne();
                                  var aNestedRepository = aNestedRepoFactory.CreateRepository();
                                  aNestedRepository.ExecuteTransaction(() => aNestedRepository.GetObjTypeByName("Core.File")
                                                                                              .CreateObject(aNestedRepository.RootFolder, "Test", ""));
                                  OutputText.WriteLine(">>>>>> Repository [ID={0}]: {1} objects.", aNestedRepository.Id, aNestedRepository.RootFolder
                                                                                                                                          .GetObjects()
                                                                                                                                          .Length);
                                }));
        aThreads.Last()
                .Start();
      }

      aSyncEvent.Set();
      // All threads are joined before the next round starts, so the two rounds never overlap.
      foreach (var thread in aThreads)
      {
        thread.Join();
      }
    }

    OutputText.WriteLine("****** Finished *******");
  }

  #endregion

  #region Internal methods

  /// <summary>
  /// The timeout value is 120 plus the index, for example index 3 appends "connect timeout=123" for
  /// a service that is neither Oracle nor PostgreSQL, so equal indexes give equal connection
  /// strings and different indexes give different ones.
  /// </summary>
  private IDatabaseRepositoryFactory CreateRepositoryFactoryMT(int nIndex)
  {
    var aRepoFactory = CreateRepositoryFactory();

    // trick to create new repositories by changing the repository factory connection string
    if (aRepoFactory.DatabaseService.StartsWith("Oracle"))
    {
      aRepoFactory.DatabaseConnectionString = aRepoFactory.DatabaseConnectionString + ";connection lifetime=" + (120 + nIndex).ToString();
    }
    else if (aRepoFactory.DatabaseService.StartsWith("PostgreSQL"))
    {
      aRepoFactory.DatabaseConnectionString = aRepoFactory.DatabaseConnectionString + ";timeout=" + (120 + nIndex).ToString();
    }
    else
    {
      aRepoFactory.DatabaseConnectionString = aRepoFactory.DatabaseConnectionString + ";connect timeout=" + (120 + nIndex).ToString();
    }

    return aRepoFactory;
  }

  #endregion
}
