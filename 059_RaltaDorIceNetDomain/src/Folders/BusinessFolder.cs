/*
 * Wraps a repository folder as a typed business object and checks, on construction or on
 * reassignment, that the folder's type matches every BusinessFolderAttribute on the wrapper's own
 * class. A folder's type comes from its lazily loaded FolderInfo object, or from the configured
 * default when there is none. The parent, ancestor and child helpers build new wrappers of a
 * chosen subclass. They always assign Repository before Folder, because the type check resolves
 * type names through the repository. As returns null on a type mismatch, while Cast, the
 * constructor and the Folder setter throw.
 */
using System;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Domain.Folders.BusinessObjects;
using RaltaDor.IceNet.Domain.Folders.BusinessObjects.Queries;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Domain.Folders
{
    /// <summary>
    /// The base class requires its folder to be IceNet.Folders.FolderInfo or a subtype. A subclass
    /// without an attribute of its own gets no check, because the attribute lookup ignores
    /// inherited attributes.
    /// </summary>
    [BusinessFolder(FolderTypeName = "IceNet.Folders.FolderInfo")]
    public class BusinessFolder
    {
        private IFolder _folder;
        private IRepository _repository;
        /// <summary>
        /// Cache of the folder's info object. It is reset only when Folder is replaced by a
        /// different reference, and it stays null, so it is looked up again, while the folder has
        /// no info.
        /// </summary>
        private IFolderInfo _folderInfo;

        /// <summary>
        /// Parameterless so that subclasses meet the new() constraint of the generic helpers. Such
        /// an instance has no folder or repository until Repository and then Folder are set.
        /// </summary>
        public BusinessFolder()
        {
        }

        public BusinessFolder(IFolder pFolder, IRepository pRepository)
            : this()
        {
            // The repository is stored first because CheckFolderType resolves type names through
            // it; the call throws if the folder does not match the class's attribute types.
            _repository = pRepository;
            _folder = pFolder;

            CheckFolderType();
        }

        public IObjType FolderType
        {
            get
            {
                IObjType type = null;

                IFolderInfo folderInfo = this.FolderInfo;
                if (folderInfo != null)
                {
                    type = folderInfo.GetObjType();
                }
                else
                {
                    // Without a FolderInfo the configured default type is used; if that name is
                    // not found in the repository, the base IceNet.Folders.FolderInfo type is used
                    // instead.
                    if (!Repository.TryGetObjTypeByName(FoldersConfig.Settings.DefaultFolderType, out type))
                    {
                        type = Repository.GetObjTypeByName("IceNet.Folders.FolderInfo");
                    }
                }

                return type;

            }
        }

        public IFolder Folder
        {
            get
            {
                return _folder;
            }
            set
            {
                // The cache is kept when the previous folder was null and when the same reference
                // is assigned again. This lets Cast copy a cached FolderInfo before it assigns the
                // folder.
                if (_folder != null && !ReferenceEquals(value, _folder))
                {
                    _folderInfo = null;
                }
                _folder = value;

                // Runs after the assignment, so on a type mismatch the exception is thrown with
                // the new folder already stored.
                CheckFolderType();
            }
        }

        public string FolderName
        {
            get
            {
                return _folder.Name;
            }
            set
            {
                _folder.Name = value;

                // Keeps the FolderInfo name in step with the folder name; a folder without info
                // only updates the folder.
                if (this.FolderInfo != null)
                {
                    this.FolderInfo.Name = value;
                }
            }
        }

        public string FolderDescription
        {
            get
            {
                return _folder.Description;
            }
            set
            {
                _folder.Description = value;

                if (this.FolderInfo != null)
                {
                    this.FolderInfo.Description = value;
                }
            }
        }

        public IFolderInfo FolderInfo
        {
            get
            {   
                if (_folderInfo == null)
                {
                    IFolderInfo info = null;
                    // Only the first element returned is used; a null or empty result leaves the
                    // cache null.
                    IFolderInfo[] infos = Folder.Get<IFolderInfo>("IceNet.Folders.FolderInfo", true, 1);
                    if (infos != null && infos.Length > 0)
                    {
                        info = infos[0];
                    }
                    _folderInfo = info;
                }

                return _folderInfo;
            }
        }

        public IRepository Repository
        {
            get
            {
                return _repository;
            }
            set
            {
                _repository = value;
            }
        }

        /// <summary>
        /// Copies fields directly, so the setter's type check is skipped; the check then runs
        /// against the new T wrapper, and null is returned if the folder is not of T's type.
        /// </summary>
        public T As<T>() where T : BusinessFolder, new()
        {
            T folder = new T();

            folder.Repository = _repository;
            folder._folderInfo = _folderInfo;
            folder._folder = _folder;

            string type;
            if (!folder.CheckFolderType(out type))
            {
                folder = null;
            }
            return folder;
        }

        /// <summary>
        /// Unlike As, the folder goes through the Folder setter, so a type mismatch throws instead
        /// of returning null. The cached FolderInfo survives because the new wrapper's folder is
        /// still null at that point.
        /// </summary>
        public T Cast<T>() where T : BusinessFolder, new()
        {
            T folder = new T();

            folder.Repository = _repository;
            folder._folderInfo = _folderInfo;
            folder.Folder = _folder;

            return folder;
        }


        public BusinessFolder FindAncestorOfType(IObjType pObjType)
        {
            return this.FindAncestorOfType<BusinessFolder>(pObjType);
        }

        /// <summary>
        /// Walks up one parent at a time and returns the nearest ancestor whose type is or derives
        /// from pObjType, never this folder itself, or null once the root is passed. Each step
        /// builds a base BusinessFolder, whose own type check runs. The match is then converted
        /// with Cast&lt;T&gt;, which throws if it does not fit T's attribute types.
        /// </summary>
        public T FindAncestorOfType<T>(IObjType pObjType)
            where T : BusinessFolder, new()
        {
            T result = null;

            BusinessFolder parent = this.GetParentFolder();
            if (parent != null)
            {
                if (parent.IsOf(pObjType))
                {
                    result = parent.Cast<T>();
                }
                else
                {
                    result = parent.FindAncestorOfType<T>(pObjType);
                }
            }

            return result;
        }


        /// <summary>
        /// True when the folder type has the same name as pObjType or is a subtype of it.
        /// </summary>
        public bool IsOf(IObjType pObjType)
        {
            var folderType = this.FolderType;
            return folderType.Name.Equals(pObjType.Name)
                || folderType.IsSubtypeOf(pObjType);
        }
        
        public BusinessFolder GetParentFolder()
        {
            return this.GetParentFolder<BusinessFolder>();
        }

        /// <summary>
        /// Returns null for a root folder; otherwise the parent is wrapped in a new T, whose type
        /// check runs in the Folder setter.
        /// </summary>
        public T GetParentFolder<T>()
            where T : BusinessFolder, new()
        {
            T result = null;

            var parent = this._folder.GetParentFolder();

            if (parent != null)
            {
                result = new T();
                result.Repository = this.Repository;
                result.Folder = parent;
            }

            return result;
        }

        /// <summary>
        /// The child is created in the repository first; the constructor then throws if it fails
        /// the base type check.
        /// </summary>
        public BusinessFolder CreateChild(string name, string descr)
        {
            IFolder folder = this.Folder.CreateChild(name, descr);

            return new BusinessFolder(folder, this.Repository);
        }

        public T CreateChild<T>(string name, string descr)
            where T : BusinessFolder, new()
        {
            T folder = new T();

            folder.Repository = this.Repository;
            folder.Folder = this.Folder.CreateChild(name, descr);

            return folder;
        }

        public BusinessFolder[] GetChildFolders()
        {
            return this.GetChildFolders<BusinessFolder>();
        }

        /// <summary>
        /// Wraps every direct child with no filter but T's attribute check, which throws on the
        /// first child that does not match.
        /// </summary>
        public T[] GetChildFolders<T>() 
            where T : BusinessFolder, new()
        {
            IFolder[] ifolders = this.Folder.GetChildFolders();
            T[] folders = new T[ifolders.Length];

            for (int i = 0; i < ifolders.Length; i++)
            {
                folders[i]      = new T();
                folders[i].Repository = this.Repository;
                folders[i].Folder  = ifolders[i];
            }

            return folders;
        }


        public BusinessFolder[] GetChildFolders(string folderTypeName, int maxCount)
        {
            return this.GetChildFolders<BusinessFolder>(folderTypeName, maxCount);
        }

        /// <summary>
        /// Matches folderTypeName exactly, without subtypes.
        /// </summary>
        public T[] GetChildFolders<T>(string folderTypeName, int maxCount)
            where T : BusinessFolder, new()
        {
            return this.GetChildFolders<T>(folderTypeName, false, maxCount);
        }

        public BusinessFolder[] GetChildFolders(string folderTypeName, bool inclSubtypes, int maxCount)
        {
            return this.GetChildFolders<BusinessFolder>(folderTypeName, inclSubtypes, maxCount);
        }

        /// <summary>
        /// Both branches need Repository to be an IDatabaseRepository, or the cast throws
        /// InvalidCastException. The exact-type query takes the type name, while the subtype query
        /// first resolves the name to a type id. A result row carries only a folder id, so each
        /// folder is loaded again with its own GetFolder call.
        /// </summary>
        public T[] GetChildFolders<T>(string folderTypeName, bool inclSubtypes, int maxCount)
            where T : BusinessFolder, new()
        {
            T[] folders = null; 

            if( !inclSubtypes )
            {
                var query = new FindChildFoldersByTypeQuery((IDatabaseRepository)this.Repository);
                FindChildFoldersByTypeQueryResult[] infos = query.Execute(Folder.Id, folderTypeName, maxCount);

                folders = new T[infos.Length];
                for (int i = 0; i < infos.Length; i++)
                {
                    var folder   = new T();
                    folder.Repository = this.Repository;
                    folder.Folder = this.Repository.GetFolder(infos[i].FolderId);
                    folders[i] = folder;
                }
            }
            else
            {
                var query = new FindChildFoldersOfTypeQuery((IDatabaseRepository)this.Repository);
                FindChildFoldersOfTypeQueryResult[] infos = query.Execute(Repository.GetObjTypeByName(folderTypeName).Id, Folder.Id, maxCount);
                folders = new T[infos.Length];
                for (int i = 0; i < infos.Length; i++)
                {
                    var folder = new T();
                    folder.Repository = this.Repository;
                    folder.Folder = this.Repository.GetFolder(infos[i].FolderId);
                    folders[i] = folder;
                }
            }

            return folders;
        }




        /// <summary>
        /// Uses the configured default folder type name.
        /// </summary>
        public IFolderInfo CreateDefaultFolderInfo()
        {
            return this.CreateFolderInfo(FoldersConfig.Settings.DefaultFolderType);
        }

        public IFolderInfo CreateFolderInfo(string objTypeName)
        {
            return this.CreateFolderInfo(this.Repository.GetObjTypeByName(objTypeName));
        }

        /// <summary>
        /// Creates a FolderInfo object of the given type in this folder and copies the folder's
        /// current name and description into it. Throws if the type is not a subtype of
        /// IceNet.Folders.FolderInfo or if the folder already has info. The new object is not put
        /// into the cache; the next FolderInfo access finds it by query.
        /// </summary>
        public IFolderInfo CreateFolderInfo(IObjType pObjType)
        {
            if (!pObjType.IsSubtypeOf(this.Repository.GetObjTypeByName("IceNet.Folders.FolderInfo")))
            {
                throw new Exception("Object Type [" + pObjType.Name + "] is not subtype of IceNet.Folders.FolderInfo");
            }

            IFolderInfo info = this.FolderInfo;

            if (info == null)
            {
                info = pObjType.Create<IFolderInfo>(this.Folder, this.Folder.Name, this.Folder.Description);
            }
            else
            {
                throw new Exception("Folder Info exist for Folder [" + Folder.Id + "]");
            }

            return info;
        }

        public void ChangeFolderType(string objTypeName)
        {
            // A null or empty name selects the configured default folder type.
            var objType = this.Repository.GetObjTypeByName(
                String.IsNullOrEmpty(objTypeName) ? FoldersConfig.Settings.DefaultFolderType : objTypeName);

            this.ChangeFolderType(objType);
        }

        public void ChangeFolderType(IObjType pObjType)
        {
            if (!pObjType.IsSubtypeOf(this.Repository.GetObjTypeByName("IceNet.Folders.FolderInfo")))
            {
                throw new Exception("Object Type [" + pObjType.Name + "] is not subtype of IceNet.Folders.FolderInfo");
            }

            IFolderInfo info = this.FolderInfo;
            
            // An existing info object changes its type in place; otherwise a new one is created,
            // so afterwards the folder has info unless creation threw.
            if (info != null)
            {
                info.ChangeObjType(pObjType);                
            }
            else
            {
                info = this.CreateFolderInfo(pObjType);
            }
        }

        /// <summary>
        /// Does nothing for a folder without FolderInfo; otherwise the lock check is left to the
        /// info object.
        /// </summary>
        public void CheckLock(string iceNetUserName)
        {
            IFolderInfo folderInfo = this.FolderInfo;
            if (folderInfo != null)
            {
                folderInfo.CheckLock(iceNetUserName);
            }
        }


        private void CheckFolderType()
        {
            string type;

            if (!this.CheckFolderType(out type))
            {
                throw new Exception("Folder [" + this.Folder.Id + "] is not of type [" + type + "]");
            }
        }

        /// <summary>
        /// type starts as the default name, so it holds a value when the class has no attribute. On
        /// failure it holds the name of the first attribute type that did not match. Every
        /// attribute must match, since AllowMultiple lets a class carry several.
        /// </summary>
        private bool CheckFolderType(out string type)
        {
            type = FoldersConfig.Settings.DefaultFolderType;

            Type attributeType = this.GetType();
            if (attributeType.IsDefined(typeof(BusinessFolderAttribute), false))
            {
                var attributes = attributeType.GetCustomAttributes(typeof(BusinessFolderAttribute), false);
                foreach (BusinessFolderAttribute folAtt in attributes)
                {
                    type = folAtt.FolderTypeName;
                    var objType = this.Repository.GetObjTypeByName(type);
                    if (!this.IsOf(objType))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }

    /// <summary>
    /// Marks a BusinessFolder subclass with a required folder type name; several may be applied,
    /// and a folder must match all of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class BusinessFolderAttribute : Attribute
    {
        private string _folderTypeName;

        public BusinessFolderAttribute()
        {
        }

        public string FolderTypeName
        {
            get
            {
                return _folderTypeName;
            }
            set
            {
                _folderTypeName = value;
            }
        }
    }
}
