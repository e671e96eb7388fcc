/*
 * Creates in-process repositories. Callers fill the impl assembly and impl factory lists through
 * the exposed collections and may set a license file path and a dependency flag. CreateRepository
 * passes all of these to a new CInProcRepository. FreezeModel accepts only repositories of that
 * type.
 */
using System;
using System.Reflection;
using System.Collections.Generic;

using log4net;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.CoreImpl.Model.InProc;

namespace RaltaDor.IceNet.Sdk.Internal
{
    internal class CInProcRepositoryFactoryImpl : IInProcRepositoryFactory, IRepositoryFactory
    {
        #region IRepositoryFactory interface implementations    //============
        
        /// <summary>
        /// Returns the live list, so assemblies added by callers are used by every later
        /// CreateRepository call.
        /// </summary>
        public ICollection<Assembly> ImplAssemblies 
        { 
            get { return m_ltImplAssemblies; } 
        }
        
        public ICollection<IObjectImplFactory> ImplFactories 
        { 
            get { return m_ltImplFactories; } 
        }
        
        /// <summary>
        /// The license file is loaded again on each call, and only when a path is set; otherwise
        /// the repository gets a null license.
        /// </summary>
        public IRepository CreateRepository()
        {
            ILicenseInfo licenseInfo = null;
            if (!String.IsNullOrEmpty(m_licenseFilePath))
            {
                var licenseManager = new CLicenseManager();
                licenseInfo = licenseManager.LoadLicenseInfo(m_licenseFilePath);
            }
            return new CInProcRepository(m_enforceDependencies, m_ltImplAssemblies, m_ltImplFactories, licenseInfo);
        }
        
        #endregion
        
        
        #region IInProcRepositoryFactory interface implementations    //============
        
        public string LicenseFilePath
        {
            get { return m_licenseFilePath; }
            set { m_licenseFilePath = value; }
        }
        public bool EnforceDependencies
        {
            get { return m_enforceDependencies; }
            set { m_enforceDependencies = value; }
        }
        /// <summary>
        /// Any repository other than a CInProcRepository is rejected with ArgumentException naming
        /// the parameter.
        /// </summary>
        public void FreezeModel(IRepository pRepository)
        {
            var rep = pRepository as CInProcRepository;
            if (pRepository is CInProcRepository)
            {
                rep.FreezeModel();
            }
            else
            {
                throw new ArgumentException("Repository was not created by this factory.", "pRepository");
            }
        }
        
        #endregion
        
        internal string m_licenseFilePath;
        /// <summary>
        /// Dependencies are enforced unless a caller turns this off.
        /// </summary>
        internal bool m_enforceDependencies = true;
        internal List<Assembly> m_ltImplAssemblies = new List<Assembly>();
        /// <summary>
        /// The in-process repository's built-in annotation factory is always first (as the database
        /// connector's CAnnotationImplFactory), so annotation objects cast to IAnnotation.
        /// </summary>
        internal List<IObjectImplFactory> m_ltImplFactories = new List<IObjectImplFactory> { new AnnotationImplFactory() };
    }
}
