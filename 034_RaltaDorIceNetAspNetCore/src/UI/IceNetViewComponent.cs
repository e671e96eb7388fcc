/*
 * Gives view components the IceNetApplicationContext passed to their constructor and exposes its
 * shared repository or one opened for a named user.
 */
using Microsoft.AspNetCore.Mvc;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.AspNetCore.UI
{
    public abstract class IceNetViewComponent : ViewComponent
    {
        public IceNetApplicationContext IceNetApplicationContext
        {
            get;
            private set;
        }

        /// <summary>
        /// Set only here; the private setter stops derived classes from replacing it.
        /// </summary>
        public IceNetViewComponent(IceNetApplicationContext appContext)
        {
            this.IceNetApplicationContext = appContext;
        }
        protected IDatabaseRepository Repository
        {
            get
            {
                return this.IceNetApplicationContext.Repository;
            }
        }
        protected IDatabaseRepository CreateRepository(string userName)
        {
            return this.IceNetApplicationContext.CreateRepository(userName);
        }
    }
}
