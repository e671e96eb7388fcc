/*
 * Creates in-process "Core.File" objects, and the ObjectImpl attributes register this factory for
 * IFile, copy and destroy events. Each CInProcFile it creates gets the current values of two flags
 * and a callback that maps a file's content id and name to a vault path. The callback uses a
 * ResolveVaultFilePath handler when one is subscribed. Otherwise it builds the path from the
 * directory a ResolveVaultDirectory handler returns, and it throws when neither handler is
 * subscribed.
 */
using System;
using System.IO;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl;
using RaltaDor.IceNet.CoreImpl.Model.InProc;


namespace RaltaDor.IceNet.Sdk.Internal
{
    [ObjectImpl(Interface = typeof(IFile), ObjTypeName = "Core.File")]
    [ObjectImpl(Interface = typeof(IObjectEventCopyImpl), ObjTypeName = "Core.File")]
    [ObjectImpl(Interface = typeof(IObjectEventDestroyImpl), ObjTypeName = "Core.File")]
    internal class CInProcFileImplFactory : IInProcFileImplFactory
    {
        public CInProcFileImplFactory()
        {
        }
        
        #region IFileImplFactory interface implementations    //============
        
        /// <summary>
        /// The two flags are copied into each file at creation, so changing them later affects only
        /// files created afterwards.
        /// </summary>
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CInProcFile(pRepository, pBaseImpl, DoResolveVaultFilePath, 
                m_enforceFileExistence, m_cleanDeletedFileContent);
        }
        
        public event EventHandler<ResolveVaultDirectoryEventArgs> ResolveVaultDirectory;
        public event EventHandler<ResolveVaultFilePathEventArgs> ResolveVaultFilePath;
        
        #endregion
    
        
        /// <summary>
        /// Throws ApplicationException when no handler is subscribed. Otherwise it returns whatever
        /// Directory the handler set on the args.
        /// </summary>
        private string DoResolveVaultDirectory()
        {
            if (ResolveVaultDirectory == null)
            {
                throw new ApplicationException("CInProcFileImplFactory.DoResolveVaultDirectory: " +
                    "no [ResolveVaultDirectory] event handler registered");
            }
            var args = new ResolveVaultDirectoryEventArgs();
            ResolveVaultDirectory(this, args);
            return args.Directory;
        }
        
        /// <summary>
        /// Fallback example: with directory vault, contentUuid abc and fileName report.pdf, the
        /// result is vault combined with abc.pdf. Only the extension of fileName is kept.
        /// </summary>
        private string DoResolveVaultFilePath(string contentUuid, string fileName)
        {
            string rv = "";
            if (ResolveVaultFilePath != null)
            {
                var args = new ResolveVaultFilePathEventArgs(contentUuid, fileName);
                ResolveVaultFilePath(this, args);
                rv = args.VaultFilePath;
            }
            else
            {
                string strVaultDir = DoResolveVaultDirectory();
                string strFileExt = Path.GetExtension(fileName);
                rv = Path.Combine(strVaultDir, contentUuid + strFileExt);
            }
            return rv;
        }
        
        #region IInProcFileImplFactory interface implementations    //============
    
        public bool EnforceFileExistence
        {
            get { return m_enforceFileExistence; }
            set { m_enforceFileExistence = value; }
        }
        public bool CleanDeletedFileContent
        {
            get { return m_cleanDeletedFileContent; }
            set { m_cleanDeletedFileContent = value; }
        }
        
        #endregion
        
        #region internal members
        
        /// <summary>
        /// On by default and passed to every CInProcFile this factory creates.
        /// </summary>
        internal bool m_enforceFileExistence = true;
        /// <summary>
        /// Off by default and passed to every CInProcFile this factory creates.
        /// </summary>
        internal bool m_cleanDeletedFileContent;
        
        #endregion
    }
}
