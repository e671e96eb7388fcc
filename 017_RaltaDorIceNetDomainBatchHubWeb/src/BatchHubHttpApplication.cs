/*
 * Web application class whose repository creation override hands the user name straight to the
 * base IceNetHttpApplication implementation and returns its result unchanged.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;
using RaltaDor.IceNet.Domain.BatchHub.Web.Internal;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web;

namespace RaltaDor.IceNet.Domain.BatchHub.Web
{
   public class BatchHubHttpApplication : IceNetHttpApplication
   {
      public override IDatabaseRepository CreateRepository(string userName)
      {
          return base.CreateRepository( userName );
      }
   }
}
