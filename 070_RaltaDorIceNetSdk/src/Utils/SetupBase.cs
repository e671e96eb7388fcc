using System.Text;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Core.Runtime;


namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Setup base, acts as a base class for the CorenetDbTableInitializer in CoreNet
    /// </summary>
    public abstract class SetupBase
    {
        private static readonly ILogger Logger = LoggingUtils.GetLogger(("ic.dm"));

        private IDatabaseRepository rep;
        private StringBuilder sbMessages;

        /// <summary>
        /// Constructor
        /// </summary>
        public SetupBase(IDatabaseRepository pRepository, StringBuilder sbMessages)
        {
            // sbMessages may be null. Log then writes to the logger only.
            rep = pRepository;
            this.sbMessages = sbMessages;
        }

        protected IDatabaseRepository Repository
        {
            get { return rep; }
        }

        protected StringBuilder Messages
        {
            get { return sbMessages; }
        }

        /// <summary>
        /// Returns a container by key
        /// </summary>
        protected IFolder GetOrCreateFolder(IRepository pRepository, string key, IFolder pParent, string name)
        {
            IFolder pContainer;

            // find it first, then create it
            if (!pRepository.TryGetFolderByKey(key, out pContainer))
            {
                // The key is attached right after creation, so a later call with the same key
                // finds this folder instead of creating a duplicate. pParent is only used when the
                // key is not found.
                pContainer = pParent.CreateChild(name, "");
                pContainer.AddKey(key);
            }
            return pContainer;
        }


        protected void Log(string format, params object[] args)
        {
            // The text goes through string.Format, so literal braces must be doubled. Use
            // Log(string) for raw text.
            Log(string.Format(format, args));
        }

        protected void Log(string message)
        {
            Logger.Info(message);

            // A null builder means messages go only to the logger.
            if (sbMessages != null) sbMessages.AppendLine(message);
        }

    } // end class
} // end namespace
