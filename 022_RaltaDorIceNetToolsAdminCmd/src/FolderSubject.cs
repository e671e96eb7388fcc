/*
 * Runs folder maintenance from the command line: creating a child folder, deleting a folder or
 * chosen parts of its contents, listing child folders or contained objects in fixed-width columns,
 * and setting a party's authorization on a folder. Each nested command gets its arguments already
 * parsed into its CommandLineArguments by ServiceCommandBase and acts through the inherited
 * Repository in DoExecute. The create, delete and chmod commands make their changes inside a
 * delegate passed to ExecuteTransaction, while the list commands only read. Create returns the new
 * folder's numeric ID, and every other command returns 0.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using System;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    [Subject("folder", Description = "Operations on ice.NET folders.")]
    public class FolderSubject
    {
        #region Create

        [Command("create", Description = "Creates a folder.")]
        public class CreateCommand : ServiceCommandBase<CreateCommand.CommandLineArguments>
        {
            #region Command line arguments class

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "parentid", ShortName = "pid", HelpText = "Parent folder ID.")]
                public string ParentId;

                [Argument(ArgumentType.Required, LongName = "name", ShortName = "n", HelpText = "Folder name.")]
                public string Name;

                [Argument(ArgumentType.Optional, LongName = "description", ShortName = "d", HelpText = "Folder description.")]
                public string Description;
            }
            #endregion

            public CreateCommand(string[] args) : base(args)
            {
            }

            protected override int DoExecute()
            {
                // The parent is resolved before the transaction; the new folder is created and its
                // ID printed inside the delegate.
                IFolder parentFolder = Repository.GetFolder(Arguments.ParentId);
                IFolder newfolder = null;

                this.Repository.ExecuteTransaction(new Transactional(() =>
                {
                    // A missing /description becomes an empty string, so CreateChild never
                    // receives null for it.
                    newfolder = parentFolder.CreateChild(this.Arguments.Name, (Arguments.Description ?? ""));
                    Console.WriteLine("Folder [ID={0}] created.", newfolder.Id);
                }));

                // newfolder is assigned only inside the delegate and is read here after
                // ExecuteTransaction returns. Its ID becomes the command's result, so an ID of
                // "1234" returns 1234, and a non-numeric ID throws FormatException.
                return int.Parse(newfolder.Id);

            }
        }
        #endregion

        #region Delete
        [Command("delete", Description = "Deletes objects/folders.")]
        public class DeleteCommand : ServiceCommandBase<DeleteCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                /// <summary>
                /// If both selectors are set, FolderId wins and FolderKey is ignored.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "folderid", ShortName = "fid", HelpText = "ID of folder which will be deleted. To delete folders or objects inside this folder use /t argument. Overrides /folderkey.")]
                public string FolderId;

                [Argument(ArgumentType.Optional, LongName = "folderkey", ShortName = "fk", HelpText = "Key of folder which will be deleted. To delete folders or objects inside this folder use /t argument. Is overwritten by /folderid.")]
                public string FolderKey;

                /// <summary>
                /// Only "f", "o" and "all" are acted on, compared case-sensitively. Any other
                /// non-empty value deletes nothing, and leaving it empty deletes the folder itself.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "type", ShortName = "t", HelpText = "Type of objects in folder which will be deleted. f - folders, o - objects, all - removes objects and folders.")]
                public string Type;

                /// <summary>
                /// Only the exact string "yes" turns this on.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "deletebo", ShortName = "dbo", HelpText = "Indicates if business object should be deleted. yes/no - default is no.")]
                public string DeleteBO;
            }
            #endregion
            public DeleteCommand(string[] args) 
                : base(args)
            {
            }

            #region Helper function
            /// <summary>
            /// Destroys each folder in turn and prints its name after the call; an exception from
            /// Destroy ends the loop before later folders are reached.
            /// </summary>
            private void DeleteFolders(IFolder[] folders)
            {
                foreach(IFolder folder in folders)
                {
                    folder.Destroy();
                    Console.WriteLine("Folder [{0}] deleted.", folder.Name);
                }
            }

            /// <summary>
            /// With /deletebo:yes every object is destroyed. Otherwise objects of type
            /// IceNet.Folders.FolderInfo are skipped and all others are destroyed.
            /// </summary>
            private void DeleteObjects(IObject[] objects)
            {
                // include BO delete argument
                if (Arguments.DeleteBO != null && Arguments.DeleteBO.Equals("yes"))
                {
                    foreach (IObject obj in objects)
                    {
                        obj.Destroy();
                        Console.WriteLine("Object [{0}] deleted.", obj.Name);
                    }
                }
                else
                {
                    foreach (IObject obj in objects)
                    {
                        // The type is fetched by name again for each object, and IsOf decides
                        // whether an object matches it.
                        if (obj.IsOf(Repository.GetObjTypeByName("IceNet.Folders.FolderInfo")) == false)
                        {
                            obj.Destroy();
                            Console.WriteLine("Object [{0}] deleted.", obj.Name);
                        }
                    }
                }
                
            }
            #endregion

            protected override int DoExecute()
            {
                IFolder folder;
                // FolderId is checked first, which is how it overrides FolderKey.
                if (!String.IsNullOrEmpty(Arguments.FolderId))
                {
                    folder = Repository.GetFolder(this.Arguments.FolderId);
                }
                else if (!String.IsNullOrEmpty(Arguments.FolderKey))
                {
                    folder = Repository.GetFolderByKey(Arguments.FolderKey);
                }
                else
                {
                    // With neither selector set, the command throws before any transaction starts.
                    throw new ApplicationException("Parameter error: /folderid or /folderkey has to be set");
                }

                this.Repository.ExecuteTransaction(new Transactional(() =>
                {
                    if (!String.IsNullOrEmpty(Arguments.Type))
                    {
                        if (Arguments.Type.Equals("f"))
                        {
                            IFolder[] childFolders = folder.GetChildFolders();
                            DeleteFolders(childFolders);
                        }
                        else if (Arguments.Type.Equals("o"))
                        {
                            IObject[] objs = folder.GetObjects();
                            DeleteObjects(objs);
                        }
                        else if (Arguments.Type.Equals("all"))
                        {
                            // Objects are read before any child folder is destroyed, so the list
                            // reflects the folder's contents at the start. The folders are then
                            // deleted ahead of the objects.
                            IObject[] objs = folder.GetObjects();
                            IFolder[] childFolders = folder.GetChildFolders();
                            DeleteFolders(childFolders);
                            DeleteObjects(objs);
                        }
                    }
                    else
                    {
                        // Without /type the folder itself is destroyed, and the message calls it
                        // an object.
                        folder.Destroy();
                        Console.WriteLine("Object [{0}] deleted.", folder.Name);
                    }
                    
                }));

                return 0;
            }
        }
        #endregion

        #region List Folders
        [Command("listfolders", Description = "Creates a folder.")]
        public class ListFoldersCommand : ServiceCommandBase<ListFoldersCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "folderid", ShortName = "fid", HelpText = "Folder ID.")]
                public string FolderId;
            }
            #endregion

            public ListFoldersCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                IFolder parentFolder = Repository.GetFolder(Arguments.FolderId);

                // The left-aligned format items pad ID to 10 and Name to 20 characters; longer
                // values push later columns right rather than being cut.
                Console.WriteLine("{0,-10} {1,-20} {2}", "ID", "Name", "Description");
                Console.WriteLine("{0,-10} {1,-20} {2}", "----------", "--------------------", "-------------------------------------------------------");

                IFolder[] subFolders = parentFolder.GetChildFolders();
                foreach (IFolder folder in subFolders)
                {
                    Console.WriteLine("{0,-10} {1,-20} {2}", folder.Id, folder.Name, folder.Description);
                }

                Console.WriteLine();
                // The count is the length of the array just printed; an empty folder shows the
                // header, a blank line and "0 folder(s).".
                Console.WriteLine("{0} folder(s).", subFolders.Length);

                return 0;
            }
        }
        #endregion

        #region List Objects
        [Command("listobjects", Description = "Creates a folder.")]
        public class ListObjectsCommand : ServiceCommandBase<ListObjectsCommand.CommandLineArguments>
        {
            #region Command line arguments class

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "folderid", ShortName = "fid", HelpText = "Folder ID.")]
                public string FolderId;
            }
            #endregion

            public ListObjectsCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                IFolder parentFolder = Repository.GetFolder(Arguments.FolderId);

                Console.WriteLine("{0,-10} {1,-20} {2,-30} {3}", "ID", "Type", "Name", "Description");
                Console.WriteLine("{0,-10} {1,-20} {2,-30} {3}", "----------", "--------------------", "------------------------------", "-------------------------------------------------------");

                IObject[] objects = parentFolder.GetObjects();
                foreach (IObject obj in objects)
                {
                    // The Type column shows the object type's DisplayName, and Name is padded to
                    // 30 characters here.
                    Console.WriteLine("{0,-10} {1,-20} {2,-30} {3}", obj.Id, obj.ObjType.DisplayName, obj.Name, obj.Description);

                }

                Console.WriteLine();
                Console.WriteLine("{0} object(s).", objects.Length);

                return 0;
            }
        }
        #endregion

        [Command("chmod", Description = "Sets authorisation level of an folder for specified party.")]
        public class SetAuthorizationLevelCommand : ServiceCommandBase<SetAuthorizationLevelCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "folderid", ShortName = "fid", HelpText = "File ID.")]
                public string FolderId;

                [Argument(ArgumentType.Required, LongName = "partyname", ShortName = "pn", HelpText = "Party name.")]
                public string PartyName;

                [Argument(ArgumentType.Required, LongName = "authorizationlevel", ShortName = "al", HelpText = "Authorization level. Shoul be a number. 0 none, 10-20 read, 30-40 read/write, 50 administrator.")]
                public string AuthorizationLevel;
            }
            #endregion

            public SetAuthorizationLevelCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                // Unlike the file chmod, everything after the lookup runs inside the delegate,
                // parsing included, and no handler here catches a non-numeric level.
                IFolder pFolder = Repository.GetFolder(Arguments.FolderId);

                Repository.ExecuteTransaction(new Transactional(() =>
                {
                    int authlevel = Int32.Parse(Arguments.AuthorizationLevel);
                    int authorizationlevel = Int32.Parse(Arguments.AuthorizationLevel);

                    Repository.SetAuthorization(pFolder, Arguments.PartyName, authlevel);

                    // Uses the same ranges as the file chmod: below 10 is None, 10–29 Read, 30–49
                    // Read/Write, and 50 and up Administrator; for example, 20 prints Read. These
                    // lines are printed from inside the transaction delegate.
                    String readablelev = "";
                    if (authorizationlevel < 10)
                    {
                        readablelev = "None";
                    }
                    else if (authorizationlevel >= 10 && authorizationlevel < 30)
                    {
                        readablelev = "Read";
                    }
                    else if (authorizationlevel >= 30 && authorizationlevel < 50)
                    {
                        readablelev = "Read/Write";
                    }
                    else if (authorizationlevel >= 50)
                    {
                        readablelev = "Administrator";
                    }
                    Console.WriteLine("Object name: " + pFolder.Name);
                    Console.WriteLine("User name:   " + Arguments.PartyName);
                    Console.WriteLine("New authorization level: " + readablelev);
                    Console.WriteLine("Score:       " + authorizationlevel);
                }));

                return 0;
            }
        }
    }
}
