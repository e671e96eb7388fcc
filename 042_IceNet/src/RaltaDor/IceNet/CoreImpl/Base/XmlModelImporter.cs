using System.Xml;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.CoreImpl.Base.Xml;

namespace RaltaDor.IceNet.CoreImpl.Base
{
    /// <summary>
    /// Default Implementation of interface IXmlModelImporter
    /// </summary>
    public class XmlModelImporter : IXmlModelImporter
    {
        private IRepository _repository;

        /// <summary>
        /// ModelImporter for a repository
        /// </summary>
        /// <param name="pRepository">Target repository</param>
        public XmlModelImporter(IRepository pRepository)
        {
            this._repository = pRepository;
        }

        /// <summary>
        /// Main function that imports an Xml-Element (xeModelRoot) as a model into the repository
        /// </summary>
        /// <param name="xeModelRoot"></param>
        public void ImportModel(XmlElement xeModelRoot)
        {
            // Wrapping the single element sends it through the same existing-name check as a
            // batch.
            this.ImportModel(new[] { xeModelRoot });
        }
        
        /// <summary>
        /// Main function that imports Xml-Elements (cnModelRootElements) as models into the repository
        /// </summary>
        public void ImportModel(System.Collections.Generic.ICollection<XmlElement> cnModelRootElements)
        {
            // No-overwrite guard: if a root Package in the import document already exists in the
            // target repository, abort the whole import before any change to the target.
            foreach (var rootElement in cnModelRootElements)
            {
                string rootName = rootElement.GetAttribute("Name");
                // Only the repository is queried, so two roots sharing a name within the same call
                // are not caught here.
                if (RepositoryExtensions.AnythingNamed(_repository, rootName))
                {
                    throw ErrorFactory.ImportError(null, string.Format(
                        "Import error: Package [{0}] already exists.", rootName));
                }
            }

            // Reached only when no root name already exists in the repository. ModelCreator then
            // applies all roots in one call.
            ModelCreator mcr = new ModelCreator(_repository);
            mcr.UpdateModel(cnModelRootElements);
        }
    }
}
