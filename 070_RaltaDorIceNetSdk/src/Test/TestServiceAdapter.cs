/*
 * Creates IceNetService instances for tests and attaches a RequestInfrastructureProvider handler
 * that supplies a user name and a repository from a DatabaseTestBase. Without a user name, the
 * provider reuses the test's own repository and user. With one, it builds a separate repository
 * for that user on first request and keeps it for that provider.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Service;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Sdk.Test
{
  public class TestServiceAdapter<TService> where TService : IceNetService, new()
  {
    /// <summary>
    /// Instanziiert einen Service für diesen Test.
    /// </summary>
    /// <param name="pTest">Der Test.</param>
    /// <returns>Den Service.</returns>
    public static TService Instance(DatabaseTestBase pTest)
    {
      TService pService=ServiceFactory.CreateService<TService>();

      pService.RequestInfrastructureProvider+=(pSender, pArgs)=>
      {
        // A new provider is built each time the service raises the event.
        pArgs.InfrastructureProvider=new InfrastructureProvider(pTest);
      };

      return pService;
    }

    /// <summary>
    /// Instanziiert einen Service für diesen Test und UserName.
    /// </summary>
    /// <param name="pTest">Der Test.</param>
    /// <param name="userName">Der UserName.</param>
    /// <returns>Den Service.</returns>
    public static TService Instance(DatabaseTestBase pTest, string userName)
    {
      TService pService=ServiceFactory.CreateService<TService>();

      pService.RequestInfrastructureProvider+=(pSender, pArgs)=>
      {
        pArgs.InfrastructureProvider=new InfrastructureProvider(pTest, userName);
      };

      return pService;
    }

    internal class InfrastructureProvider : IInfrastructureProvider
    {
      public InfrastructureProvider(DatabaseTestBase test)
      {
        Test_=test;
      }

      public InfrastructureProvider(DatabaseTestBase test, string userName) : this(test)
      {
        UserName_=userName;
      }

      public string IceNetUserName
      {
        get
        {
          // An explicit user name takes precedence over the test's UserName.
          return UserName_ ?? Test_.UserName;
        }
      }

      public IDatabaseRepository Repository
      {
        get
        {
          // A per-user repository is created once through CreateRepositoryImpl and then cached.
          // Otherwise the test's shared repository is returned, and DiscardCurrentRepository may
          // replace that one between calls.
          if (UserName_!=null)
          {
            if (Repository_==null)
            {
              Repository_=Test_.CreateRepositoryImpl(UserName_);
            }

            return Repository_;
          }

          return Test_.RepositoryImpl;
        }
      }

      DatabaseTestBase Test_;
      string UserName_;
      IDatabaseRepository Repository_=null;
    }
  }
}
