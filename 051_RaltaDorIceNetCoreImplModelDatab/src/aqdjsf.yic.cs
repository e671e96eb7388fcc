/*
 * Represents one folder row of a database repository as an in-memory object, caching its name,
 * description and audit fields, with each change written through the repository's Database before
 * the cache is updated. Parent and child links are loaded lazily, cached behind loaded flags, and
 * kept in step on both sides by CreateChild, GetChildFolders, MoveTo and Destroy. Every database
 * call shares one error pattern: runtime exceptions pass through, database errors are mapped by
 * error code and then logged and rethrown, and anything else is wrapped by qwqhkm.gpnvzc.
 * Successful changes are logged through qwqhkg.jmevbd with the user name of the repository's
 * update context.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using System.Collections.Generic;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
	/// <summary>
	/// <see cref="IFolder"/> implementation for the database repositories.
	/// </summary>
	[System.Diagnostics.DebuggerDisplay("Id:[{Id}], Name:[{Name}]")]
	public class aqdjsf : aqdjtr, IFolder
	{
		private aqdjtv m_repository;
		private string m_id;
		private string m_name;
		private string m_description;
		private bool m_isValid;
		private string m_createdBy;
		private System.DateTime m_createdOn;
		private string m_changedBy;
		private System.DateTime m_changedOn;
		/// <summary>
		/// False until the parent has been resolved once; needed because a null m_parentFolder
		/// alone cannot tell "not loaded" from "no parent".
		/// </summary>
		private bool m_parentFolderLoaded;
		private aqdjtr m_parentFolder;
		/// <summary>
		/// The child list can already hold entries added by CreateChild or wiwjit while this is
		/// still false; GetChildFolders merges database rows into it instead of replacing it.
		/// </summary>
		private bool m_childFoldersLoaded;
		private List<aqdjtr> m_childFolders;
		/// <summary>
		/// Starts valid with an empty child cache, but m_childFoldersLoaded stays false so the
		/// first GetChildFolders still queries the database.
		/// </summary>
		public aqdjsf(aqdjtv pRepository, string id, string name, string description, string createdBy, System.DateTime createdOn, string changedBy, System.DateTime changedOn)
		{
			m_id = id;
			m_name = name;
			m_description = description;
			m_isValid = true;
			m_createdBy = createdBy;
			m_createdOn = createdOn;
			m_changedBy = changedBy;
			m_changedOn = changedOn;
			m_childFolders = new List<aqdjtr>();
			m_repository = pRepository;
		}
		public string Id
		{
			get
			{
				return m_id;
			}
		}
		public string Name
		{
			get
			{
				return m_name;
			}
			// Passes the current description so UpdateDetails rewrites both columns; the log entry
			// is written only if UpdateDetails returns without throwing.
			set
			{
				UpdateDetails(value, m_description);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}]: set name to [{1}] by user [Name={2}].", m_id, value, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
		}
		public string Description
		{
			get
			{
				return m_description;
			}
			// Mirrors the Name setter, keeping the current name and replacing only the
			// description.
			set
			{
				UpdateDetails(m_name, value);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: set description to [{2}] by user [Name={3}].", m_id, m_name, value, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
		}
		public bool IsValid
		{
			get
			{
				return m_isValid;
			}
		}
		/// <summary>
		/// Marks the folder invalid and drops the cached links without any database call, unlike
		/// Destroy, which deletes the row first.
		/// </summary>
		public void wiwjis()
		{
			m_isValid = false;
			m_parentFolder = null;
			m_childFolders = null;
		}
		/// <summary>
		/// Refreshes name, description and audit fields from the database; validity and cached
		/// parent or child links are left as they are.
		/// </summary>
		public void Reload()
		{
			try
			{
				bool _exists;
				FolderRecord _folderRecord;
				((IDatabaseRepository)m_repository).Database.FolderGetDetails(m_id, out _exists, out _folderRecord);
				// A missing row is passed to qwqhkm.gpnwcm with this folder's id, the same call
				// used for a FolderIdNotFound database error.
				if (_exists == false)
					qwqhkm.gpnwcm(null, m_id);
				m_name = _folderRecord.Name;
				m_description = _folderRecord.Description;
				m_createdBy = _folderRecord.CreatedBy;
				m_createdOn = _folderRecord.CreatedOn;
				m_changedBy = _folderRecord.ChangedBy;
				m_changedOn = _folderRecord.ChangedOn;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public string CreatedBy
		{
			get
			{
				return m_createdBy;
			}
		}
		public System.DateTime CreatedOn
		{
			get
			{
				return m_createdOn;
			}
		}
		public string ChangedBy
		{
			get
			{
				return m_changedBy;
			}
		}
		public System.DateTime ChangedOn
		{
			get
			{
				return m_changedOn;
			}
		}
		public IFolder ParentFolder
		{
			get
			{
				return GetParentFolder();
			}
		}
		public bool IsRootFolder
		{
			get
			{
				return m_id == "0";
			}
		}
		/// <summary>
		/// FolderTouch is followed by a fresh read so ChangedBy and ChangedOn hold what the
		/// database stored, not a locally built value.
		/// </summary>
		public void Touch()
		{
			try
			{
				((IDatabaseRepository)m_repository).Database.FolderTouch(m_id);
				bool _exists;
				FolderRecord _folderRecord;
				((IDatabaseRepository)m_repository).Database.FolderGetDetails(m_id, out _exists, out _folderRecord);
				m_changedBy = _folderRecord.ChangedBy;
				m_changedOn = _folderRecord.ChangedOn;
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: touched by user [Name={2}].", m_id, m_name, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// All parameter checks run before the try block, so their exceptions are not remapped by
		/// the database catch handlers below.
		/// </summary>
		private void UpdateDetails(string pName, string pDescription)
		{
			CCheckImpl.CheckParamNotNull("name", pName, true);
			CCheckImpl.CheckParamNotNull("description", pDescription, false);
			CCheckImpl.CheckParamNotTooLong("name", pName, qwqhkq.ynapif);
			CCheckImpl.CheckParamNotTooLong("description", pDescription, qwqhkq.ynapig);
			CCheckImpl.CheckParamHasValidChars("name", pName);
			CCheckImpl.CheckParamHasValidChars("description", pDescription);
			try
			{
				((IDatabaseRepository)m_repository).Database.FolderUpdate(m_id, pName, pDescription);
				// The cached values are assigned only after FolderUpdate returns, so a failed
				// update leaves name and description as they were.
				m_name = pName;
				m_description = pDescription;
				bool _exists;
				FolderRecord _folderRecord;
				((IDatabaseRepository)m_repository).Database.FolderGetDetails(m_id, out _exists, out _folderRecord);
				m_changedBy = _folderRecord.ChangedBy;
				m_changedOn = _folderRecord.ChangedOn;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Order matters: child folders are checked first, then every still-valid object in the
		/// folder is destroyed, and only then is the row deleted.
		/// </summary>
		public void Destroy()
		{
			try
			{
				if (GetChildFolders().Length > 0)
					qwqhkm.gpnwcq(null, m_id);
				foreach (IObject _object in GetObjects())
					if (_object.IsValid == true)
						_object.Destroy();
				// The parent is resolved before FolderDelete, while the folder row still exists
				// and its parent can still be queried.
				aqdjtr _parentFolder = (aqdjtr)GetParentFolder();
				((IDatabaseRepository)m_repository).Database.FolderDelete(m_id);
				// Detaches this folder from the parent's cached child list and tells the
				// repository, then clears this instance's own state.
				_parentFolder.wiwjiu(this);
				m_repository.NotifyDeleteFolder(this);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: deleted by user [Name={2}].", m_id, m_name, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
				m_isValid = false;
				m_parentFolder = null;
				m_childFolders = null;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				// A folder that still has child folders cannot be deleted.
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderHasChildFolders, () =>
				{
					qwqhkm.gpnwcq(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Returns the alias keys stored for this folder, as read from FolderAliasGetList.
		/// </summary>
		public string[] GetKeys()
		{
			try
			{
				string[] _keys;
				((IDatabaseRepository)m_repository).Database.FolderAliasGetList(m_id, out _keys);
				return _keys;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
				// Rethrows the caught error should LogAndThrow return, so this value-returning
				// method never leaves the catch block without a result.
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Checks for null, length against qwqhkq.ynapii and characters before the database call; a
		/// duplicate key reported by the database is mapped to qwqhkm.gpnwcp with that key.
		/// </summary>
		public void AddKey(string key)
		{
			CCheckImpl.CheckParamNotNull("key", key, true);
			CCheckImpl.CheckParamNotTooLong("key", key, qwqhkq.ynapii);
			CCheckImpl.CheckParamHasValidChars("key", key);
			try
			{
				((IDatabaseRepository)m_repository).Database.FolderAliasCreate(m_id, key);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: added key [{2}] by user [Name={3}].", m_id, m_name, key, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderKeyAlreadyExists, () =>
				{
					qwqhkm.gpnwcp(_error, key);
				});
				CCheckImpl.LogAndThrow(_error);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public void DeleteKey(string key)
		{
			CCheckImpl.CheckParamNotNull("key", key, true);
			// FolderAliasDelete takes only the key, so the key is first looked up among this
			// folder's own keys; with keys ["a","b"], a request for "c" gives index -1 and goes to
			// qwqhkm.gpnwcw.
			if (System.Array.FindIndex(GetKeys(), k => k == key) < 0)
				qwqhkm.gpnwcw(null, m_id, key);
			try
			{
				((IDatabaseRepository)m_repository).Database.FolderAliasDelete(key);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: deleted key [{2}] by user [Name={3}].", m_id, m_name, key, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(ex, m_id);
				});
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderKeyNotFound, () =>
				{
					qwqhkm.gpnwco(ex, key);
				});
				CCheckImpl.LogAndThrow(ex);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// The repository creates the folder; the result is then linked both ways, so the child
		/// need not query its parent and this folder's cache lists the child even before its
		/// children are loaded.
		/// </summary>
		public IFolder CreateChild(string name, string description)
		{
			CCheckImpl.CheckParamNotNull("name", name, true);
			CCheckImpl.CheckParamNotNull("description", description, false);
			CCheckImpl.CheckParamHasValidChars("name", name);
			CCheckImpl.CheckParamHasValidChars("description", description);
			try
			{
				aqdjsf _childFolder = (aqdjsf)m_repository.NotifyCreateFolder(this, name, description);
				if (_childFolder != null)
				{
					_childFolder.m_parentFolderLoaded = true;
					_childFolder.m_parentFolder = this;
					m_childFolders.Add(_childFolder);
				}
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: created child folder [ID={2}, Name={3}] by user [Name={4}].", m_id, m_name, _childFolder.Id, _childFolder.Name, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
				return _childFolder;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public IFolder GetParentFolder()
		{
			// The root folder, id "0", answers null without touching the database.
			if (m_id == "0")
				return null;
			try
			{
				if (m_parentFolderLoaded == false)
				{
					bool _exists;
					FolderRecord _parentFolder;
					((IDatabaseRepository)m_repository).Database.FolderGetParent(m_id, out _exists, out _parentFolder);
					if (_exists == false)
						qwqhkm.gpnwcm(null, m_id);
					// The parent record is turned into a folder instance by the repository, and
					// the result is cached for later calls.
					m_parentFolder = m_repository.NotifyLoadFolder(_parentFolder);
					m_parentFolderLoaded = true;
				}
				return m_parentFolder;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					// The id for the not-found mapping comes from the error itself, since the
					// missing folder may be the parent and not this one.
					qwqhkm.gpnwcm(ex, ex.InternalErrorValues[0]);
				});
				CCheckImpl.LogAndThrow(ex);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Searches only the cached child list by Id and triggers no database load.
		/// </summary>
		public bool wiwjip(string id)
		{
			foreach (aqdjtr _childFolder in m_childFolders)
				if (_childFolder.Id == id)
					return true;
			return false;
		}
		public IFolder[] GetChildFolders()
		{
			try
			{
				if (m_childFoldersLoaded == false)
				{
					FolderRecord[] _childFolders;
					((IDatabaseRepository)m_repository).Database.FolderGetChildren(m_id, out _childFolders);
					// Contains skips instances already cached, for example one added by
					// CreateChild when NotifyLoadFolder returns that same instance, so a child is
					// not listed twice.
					foreach (FolderRecord folderRecord in _childFolders)
					{
						aqdjsf _childFolder = (aqdjsf)m_repository.NotifyLoadFolder(folderRecord);
						if (m_childFolders.Contains(_childFolder) == false)
						{
							_childFolder.m_parentFolderLoaded = true;
							_childFolder.m_parentFolder = this;
							m_childFolders.Add(_childFolder);
						}
					}
					m_childFoldersLoaded = true;
				}
				// The cached list of aqdjtr is converted to an IFolder array by qwqhkh.ktywhs.
				return qwqhkh.ktywhs<aqdjtr, IFolder>(m_childFolders);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(ex, m_id);
				});
				CCheckImpl.LogAndThrow(ex);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Cache-only add that ignores a folder already in the list; MoveTo uses it on the new
		/// parent.
		/// </summary>
		public void wiwjit(aqdjtr pFolder)
		{
			if (m_childFolders.Contains(pFolder) == false)
				m_childFolders.Add(pFolder);
		}
		/// <summary>
		/// Cache-only removal, used by Destroy and MoveTo on the former parent.
		/// </summary>
		public void wiwjiu(aqdjtr pFolder)
		{
			if (m_childFolders.Contains(pFolder) == true)
				m_childFolders.Remove(pFolder);
		}
		public int GetObjectsCount()
		{
			try
			{
				int _objectsCount;
				((IDatabaseRepository)m_repository).Database.FolderGetObjsCount(m_id, out _objectsCount);
				return _objectsCount;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Delegates to the overload with maxCount 0.
		/// </summary>
		public IObject[] GetObjects()
		{
			return ((IFolder)this).GetObjects(0);
		}
		public IObject[] GetObjects(int maxCount)
		{
			try
			{
				ObjectRecord[] _objects;
				((IDatabaseRepository)m_repository).Database.FolderGetObjs(m_id, maxCount, out _objects);
				// Each database record is resolved to an object through the repository, keeping
				// the order the database returned.
				List<IObject> _objectsList = new List<IObject>(_objects.Length);
				foreach (ObjectRecord _objectRecord in _objects)
				{
					IObject _object = m_repository.GetObject(_objectRecord);
					_objectsList.Add(_object);
				}
				return _objectsList.ToArray();
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public IObject[] GetObjects(IObjType pObjType, bool inclSubtypes, int maxCount)
		{
			CCheckImpl.CheckParamNotNull("pObjType", pObjType);
			// The type must belong to this folder's repository before its Id is used in the query.
			wftpci.CheckMatchingRepository(pObjType);
			try
			{
				ObjectRecord[] _objects;
				((IDatabaseRepository)m_repository).Database.FolderGetObjsByType(m_id, pObjType.Id, inclSubtypes, maxCount, out _objects);
				List<IObject> _objectsList = new List<IObject>(_objects.Length);
				foreach (ObjectRecord _objectRecord in _objects)
				{
					IObject _object = m_repository.GetObject(_objectRecord);
					_objectsList.Add(_object);
				}
				return _objectsList.ToArray();
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException _error)
			{
				CCheckImpl.CheckException(_error, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(_error, m_id);
				});
				CCheckImpl.LogAndThrow(_error);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public IObject[] GetObjects(string objTypeName, bool inclSubtypes, int maxCount)
		{
			return ((IFolder)this).GetObjects(((IRepository)m_repository).GetObjTypeByName(objTypeName), inclSubtypes, maxCount);
		}
		public T[] Get<T>(IObjType pObjType, bool inclSubtypes, int maxCount) where T : class, IObject
		{
			try
			{
				// Each object is cast to T at the same index; one that fails the cast goes to
				// qwqhkm.gpnwds with its id, its type name and the requested type name.
				IObject[] _objs = ((IFolder)this).GetObjects(pObjType, inclSubtypes, maxCount);
				T[] _objsT = new T[_objs.Length];
				for (int i = 0; i < _objs.Length; i++)
					if (_objs[i].TryCast<T>(out T _obj) == false)
						qwqhkm.gpnwds(null, _objs[i].Id, _objs[i].ObjType.Name, typeof(T).FullName);
					else
						_objsT[i] = _obj;
				return _objsT;
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				// Database errors here skip the FolderIdNotFound mapping and go straight to
				// LogAndThrow.
				CCheckImpl.LogAndThrow(ex);
				throw;
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		public T[] Get<T>(string objTypeName, bool inclSubtypes, int maxCount) where T : class, IObject
		{
			return ((IFolder)this).Get<T>(((IRepository)m_repository).GetObjTypeByName(objTypeName), inclSubtypes, maxCount);
		}
		public void MoveTo(IFolder pFolder)
		{
			CCheckImpl.CheckParamNotNull("pFolder", pFolder);
			wftpci.CheckMatchingRepository(pFolder);
			try
			{
				// Walks up from the target folder to make sure this folder is not the target or
				// one of its ancestors before anything is changed.
				CheckMoveTarget(pFolder, pFolder);
				((IDatabaseRepository)m_repository).Database.FolderMove(m_id, pFolder.Id);
				((IFolder)this).GetParentFolder();
				m_parentFolder.wiwjiu(this);
				// The database move has already succeeded here, so the cache is switched to the
				// new parent and this folder is added to that parent's child list.
				m_parentFolder = (aqdjtr)pFolder;
				m_parentFolderLoaded = true;
				m_parentFolder.wiwjit(this);
				qwqhkg.jmevbd("DCL-1000: Folder [ID={0}, Name={1}]: moved to folder [ID={2}, Name={3}] by user [Name={4}].", m_id, m_name, pFolder.Id, pFolder.Name, ((IDatabaseRepository)wftpci).UpdateContext.UserName);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(ex, ex.InternalErrorValues[0]);
				});
				CCheckImpl.LogAndThrow(ex);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Recursive ancestor walk: reaching this folder goes to qwqhkm.gpnwcr, an id of "a.0" on
		/// either argument goes to qwqhkm.gpnwcc, and reaching the repository root ends the walk.
		/// With this folder A and a target C whose parent B has parent A, the walk visits C, B,
		/// then A and reports A's id with C's id.
		/// </summary>
		private void CheckMoveTarget(IFolder pAncestor, IFolder pTarget)
		{
			if (pAncestor == this)
				qwqhkm.gpnwcr(null, m_id, pTarget.Id);
			else if (pAncestor.Id == "a.0" || pTarget.Id == "a.0")
				qwqhkm.gpnwcc(null, "IFolder.MoveTo");
			else if (pAncestor == ((IRepository)m_repository).RootFolder)
				return;
			CheckMoveTarget(pAncestor.ParentFolder, pTarget);
		}
		public void SetChildFolderIndex(IFolder pChildFolder, int index)
		{
			CCheckImpl.CheckParamNotNull("pChildFolder", pChildFolder);
			wftpci.CheckMatchingRepository(pChildFolder);
			try
			{
				// Loads the child list first, then checks the index against it;
				// with three loaded children the valid range is 0 to 2.
				((IFolder)this).GetChildFolders();
				if (index < 0 || index > m_childFolders.Count - 1)
					qwqhkm.gpnwcs(null, m_id, 0, m_childFolders.Count - 1);
				// Example: children [X,Y,Z] with Z moved to index 0; Z is found at 2 and removed,
				// leaving [X,Y], then inserted to give [Z,X,Y].
				List<IFolder> _childFolders = new List<IFolder>(((IFolder)this).GetChildFolders());
				// Matches by reference, so pChildFolder must be the same instance the cache holds.
				int _childFolderIndex = _childFolders.FindIndex(_folder => _folder == pChildFolder);
				if (_childFolderIndex < 0)
					qwqhkm.gpnwcv(null, m_id, pChildFolder.Id);
				_childFolders.RemoveAt(_childFolderIndex);
				_childFolders.Insert(index, pChildFolder);
				((IFolder)this).SetChildFolderIndices(_childFolders.ToArray());
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(ex, ex.InternalErrorValues[0]);
				});
				CCheckImpl.LogAndThrow(ex);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// The new order must be an exact permutation of the loaded children: same count, every
		/// entry a cached child, and every cached child present.
		/// </summary>
		public void SetChildFolderIndices(IFolder[] aOrderedChildFolders)
		{
			CCheckImpl.CheckParamNotNull("aOrderedChildFolders", aOrderedChildFolders);
			System.Array.ForEach(aOrderedChildFolders, folder => CCheckImpl.CheckParamNotNull("aOrderedChildFolders[i]", folder));
			System.Array.ForEach(aOrderedChildFolders, folder => CheckChildFolder(folder));
			try
			{
				((IFolder)this).GetChildFolders();
				if (aOrderedChildFolders.Length != m_childFolders.Count)
					qwqhkm.gpnwct(null, m_id, aOrderedChildFolders.Length, m_childFolders.Count);
				foreach (IFolder _orderedChildFolder in aOrderedChildFolders)
					if (m_childFolders.Contains((aqdjtr)_orderedChildFolder) == false)
						qwqhkm.gpnwcv(null, m_id, _orderedChildFolder.Id);
				// This check catches duplicates that pass the two checks above; with children
				// [X,Y,Z], the input [X,X,Z] has the right count and only known folders, but Y is
				// missing and goes to qwqhkm.gpnwcu.
				foreach (aqdjtr _childFolder in m_childFolders)
					if (System.Array.Exists(aOrderedChildFolders, orderedChildFolder => orderedChildFolder == _childFolder) == false)
						qwqhkm.gpnwcu(null, m_id, _childFolder.Id);
				// Each child's position is written as its array index, from 0 upward.
				for (int i = 0; i < aOrderedChildFolders.Length; i++)
					((IDatabaseRepository)m_repository).Database.FolderSetPos(aOrderedChildFolders[i].Id, i);
				// The cache is replaced with the given order only after all positions have been
				// written.
				m_childFolders = qwqhkh.ktywhk<IFolder, aqdjtr, List<aqdjtr>>(aOrderedChildFolders, new List<aqdjtr>(), orderedChildFolder => (aqdjtr)orderedChildFolder);
			}
			catch (Core.Runtime.IceNetRuntimeException)
			{
				throw;
			}
			catch (DatabaseImplException ex)
			{
				CCheckImpl.CheckException(ex, DatabaseImplErrorCode.FolderIdNotFound, () =>
				{
					qwqhkm.gpnwcm(ex, ex.InternalErrorValues[0]);
				});
				CCheckImpl.LogAndThrow(ex);
			}
			catch (System.Exception ex)
			{
				throw qwqhkm.gpnvzc(ex);
			}
		}
		/// <summary>
		/// Exposes the same repository as m_repository; the logging calls cast it to
		/// IDatabaseRepository to read the update context's user name.
		/// </summary>
		public aqdjtv wftpci
		{
			get
			{
				return m_repository;
			}
		}
		/// <summary>
		/// Used on every element of the new order so that folders from another repository are
		/// rejected before any database call.
		/// </summary>
		private void CheckChildFolder(IFolder pChildFolder)
		{
			wftpci.CheckMatchingRepository(pChildFolder);
		}
	}
}
