using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using System;
using System.IO;


namespace RaltaDor.IceNet.Sdk
{
	/// <summary>
	/// 'file" object implementation factory for inproc repository
	/// </summary>
	[ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IFile))]
	[ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IObjectEventDestroyImpl))]
	[ObjectImpl(ObjTypeName = "Core.File", Interface = typeof(IObjectEventCopyImpl))]
	class CInProcFileImplFactory : IInProcFileImplFactory
	{
		/// <summary>
		/// Default true; each CFile gets the value current when CreateObject runs, so a later
		/// change affects only files created afterwards.
		/// </summary>
		internal bool _EnforceFileExistence = true;

		public bool EnforceFileExistence
		{
			get { return _EnforceFileExistence; }
			set { _EnforceFileExistence = value; }
		}

		/// <summary>
		/// Default false; like EnforceFileExistence, read once per CFile at creation time.
		/// </summary>
		internal bool _CleanDeletedFileContent = false;

		public bool CleanDeletedFileContent
		{
			get { return _CleanDeletedFileContent; }
			set { _CleanDeletedFileContent = value; }
		}

		#region IObjectImplFactory implementation

		/// <summary>
		/// Create the object
		/// </summary>
		/// <param name="repos">the repository</param>
		/// <param name="impl">the object impl</param>
		/// <returns>the object</returns>
		public IObject CreateObject(IRepository repos, IObjectImpl impl)
		{
			// The resolver is passed as a delegate, so the vault path is resolved per file through
			// whichever event handlers are registered at the time CFile calls it.
			return new CFile(repos, impl, DoResolveVaultFilePath, _EnforceFileExistence, _CleanDeletedFileContent);
		}



		#endregion /Factory method

		#region Events

		/// <summary>
		/// Resovle directory event handler.
		/// Register this event in your client application in order to resolve the file vault directory
		/// (the directory in which IceNet writes the actual file content)
		/// </summary>
		public event EventHandler<ResolveVaultDirectoryEventArgs> ResolveVaultDirectory;

		/// <summary>
		/// Do resolve the directory
		/// </summary>
		/// <returns>the directory</returns>
		private string DoResolveVaultDirectory()
		{
			// The directory event is required only when no ResolveVaultFilePath handler exists;
			// without either, resolving a file path throws here.
			if (ResolveVaultDirectory == null)
				throw new ApplicationException("CInProcFileImplFactory.DoResolveVaultDirectory: no [ResolveVaultDirectory] event handler registered");

			ResolveVaultDirectoryEventArgs args = new ResolveVaultDirectoryEventArgs();
			ResolveVaultDirectory(this, args);
			// Whatever the handler put in Directory is returned unchecked, including null if it
			// set nothing.
			return args.Directory;
		}

		/// <summary>
		/// Resovle file event handler.
		/// Register this event in your client application in order to resolve the path of one file
		/// (the file in vault containing the physical content of the File object, relative to the vault directory)
		/// </summary>
		public event EventHandler<ResolveVaultFilePathEventArgs> ResolveVaultFilePath;

		/// <summary>
		/// Do resolve the file with given id and filename
		/// </summary>
		/// <param name="id">the file object id</param>
		/// <param name="fileName">the file object filename</param>
		/// <returns>the file</returns>
		private string DoResolveVaultFilePath(string id, string fileName)
		{
			string file = "";
			// A registered file-path handler takes precedence and the directory event is never
			// raised in that case.
			if (ResolveVaultFilePath != null)
			{
				ResolveVaultFilePathEventArgs args = new ResolveVaultFilePathEventArgs(id, fileName);
				ResolveVaultFilePath(this, args);
				// The handler's VaultFilePath is returned as is, with no combination with the
				// vault directory.
				file = args.VaultFilePath;
			}
			else
			{
				// The stored name is the object id plus the original extension, e.g. id "A1" and
				// "part.dwg" give "<vault>\A1.dwg"; a name without extension yields just the id.
				file = Path.Combine(DoResolveVaultDirectory(), id + Path.GetExtension(fileName));
			}
			return file;
		}



		#endregion 
	}
}
