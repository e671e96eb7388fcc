/*
 * Turns command-line switches into operations on one stored file. It can download a version of the
 * file's content to disk, print its details or version history, attach or upload content, set a
 * party's authorization on it, or search by file name under a folder. Each nested command takes
 * raw args in its constructor and has ServiceCommandBase parse them into its own
 * CommandLineArguments fields. It then does its work in DoExecute through the inherited
 * Repository. Changes run inside a Transactional delegate passed to ExecuteTransaction, while
 * reads call the repository directly, and results and most errors are written to the console.
 */
using System;
using System.IO;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils.CommandLine;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Tools.AdminCmd.Queries;

namespace RaltaDor.IceNet.Tools.AdminCmd
{
    /// <summary>
    /// The "file" subject groups the nested command classes below; each one is chosen by the name
    /// in its Command attribute.
    /// </summary>
    [Subject("file", Description = "Operations on ice.NET files.")]
    public class FileSubject
    {
        #region Get content
        [Command("getcontent", Description = "Downloads content of a file into specified path.")]
        public class GetContentCommand : ServiceCommandBase<GetContentCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "fileid", ShortName = "fid", HelpText = "File ID.")]
                public string FileId;

                /// <summary>
                /// When this is left empty, DoExecute passes -1 as the version; otherwise the value
                /// must parse as an int.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "version", ShortName = "v", HelpText = "Version of file which content will be downloaded. If not specified the newest version will be downloaded.")]
                public string Version;

                [Argument(ArgumentType.Required, LongName = "path", ShortName = "p", HelpText = "Path where content will be copied.")]
                public string Path;

                /// <summary>
                /// Only the exact, case-sensitive string "yes" lets an existing file be replaced;
                /// any other value, "Yes" included, leaves the file untouched.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "force", ShortName = "f", HelpText = "Force creation of a file. yes/no")]
                public string Force;

                [Argument(ArgumentType.Optional, LongName = "newname", ShortName = "nn", HelpText = "File name of file which will be created. If not specified, file with same name as in database will be created.")]
                public string NewName;
            }
            #endregion

            public GetContentCommand(string[] args)
                : base(args)
            {
            }

            /// <summary>
            /// Writes the bytes to fileName inside Arguments.Path. FileMode.Create makes a new file
            /// or truncates an existing one, so the caller must decide about overwriting before
            /// calling. Any IO error is printed and not rethrown, so DoExecute still returns 0
            /// after a failed write.
            /// </summary>
            private void createFile(string fileName, byte[] aContent)
            {
                try
                {
                    using (FileStream fs = new FileStream(System.IO.Path.Combine(Arguments.Path, fileName), FileMode.Create))
                    {
                        using (BinaryWriter bw = new BinaryWriter(fs))
                        {
                            bw.Write(aContent);

                            Console.WriteLine("File [{0}{1}] created.", Arguments.Path, fileName);
                        }
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.Message);
                }
            }

            protected override int DoExecute()
            {
                // This lookup and the version parse below sit outside the try block, so any
                // exception either of them throws escapes DoExecute instead of being printed.
                IFile file = Repository.Get<IFile>(Arguments.FileId);
                int version;

                if (string.IsNullOrEmpty(Arguments.Version))
                {
                    // When /version is absent, -1 is handed to ReadContent in place of a version
                    // number.
                    version = -1;
                }
                else
                {
                    version = int.Parse(Arguments.Version);
                }
                
                // When /newname is given, it replaces the stored name as the name on disk; for
                // example, /nn:copy.bin writes copy.bin whatever the file is called in the store.
                string tempName = !string.IsNullOrEmpty(Arguments.NewName) ? Arguments.NewName : file.Name;

                try
                {
                    byte[] content;
                    file.ReadContent(version, out content);

                    // Directory.CreateDirectory also creates missing parent directories, so a
                    // fresh path such as out\a\b needs no preparation.
                    if (!Directory.Exists(Arguments.Path))
                    {
                        Directory.CreateDirectory(Arguments.Path);
                    }

                    // check if file already exists
                    if (File.Exists(System.IO.Path.Combine(Arguments.Path, tempName)))
                    {
                        // The target already exists here, so it is rewritten only when Force is
                        // exactly "yes". Otherwise the command stops with -1, the only non-zero
                        // result this command gives.
                        if (!string.IsNullOrEmpty(Arguments.Force) && Arguments.Force.Equals("yes"))
                        {
                            createFile(tempName, content);
                        }
                        else
                        {
                            Console.WriteLine("File [{0}] already exists. To overwrite it add /f:yes argument.", Arguments.Path + tempName);
                            return -1;
                        }
                    }
                    else
                    {
                        createFile(tempName, content);
                    }
                    
                        
                    
                }
                catch (Exception e)
                {
                    // Errors from ReadContent or from creating the directory are only printed; the
                    // command still falls through to return 0.
                    Console.WriteLine(e.Message);
                }

                return 0;
            }
        }
        #endregion

        #region Get info
        [Command("info", Description = "Gives info about file.")]
        public class GetInfoCommand : ServiceCommandBase<GetInfoCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "fileid", ShortName = "fid", HelpText = "File ID.")]
                public string FileId;

                /// <summary>
                /// Accepts either the literal "all", which lists every version, or an integer for
                /// one version; left empty, the command prints the file's general details instead.
                /// </summary>
                [Argument(ArgumentType.Optional, LongName = "version", ShortName = "v", HelpText = "(Optional) Version of file. Type /v:all to get info about all versions")]
                public string Version;
            }
            #endregion

            public GetInfoCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                IFile file;
                IObject obj = Repository.GetObject(Arguments.FileId);

                // TryCast makes a non-file ID end in a message rather than an exception; obj
                // itself is used only for this check.
                if (obj.TryCast<IFile>(out file))
                {
                    
                    if (!string.IsNullOrEmpty(Arguments.Version))
                    {
                        if (Arguments.Version.Equals("all"))
                        {
                            // Each ContentVersion is printed as a block of six fields, closed by a
                            // dashed separator.
                            ContentVersion[] contentVersions = file.GetContentVersions();

                            foreach (ContentVersion version in contentVersions)
                            {
                                Console.WriteLine("Version: " + version.Version);
                                Console.WriteLine("Content uuid: " + version.ContentUuid);
                                Console.WriteLine("Created on: " + version.CreatedOn);
                                Console.WriteLine("Created by: " + version.CreatedBy);
                                Console.WriteLine("Changed by: " + version.ChangedBy);
                                Console.WriteLine("Descripton: " + version.Description);
                                Console.WriteLine("--------------------------------------------------");
                            }

                        }
                        else if (!Arguments.Version.Equals("all"))
                        {
                            // Any value other than "all" that is not a number makes int.Parse
                            // throw, and nothing in this method catches it.
                            ContentVersion version = file.GetContentVersion(int.Parse(Arguments.Version));

                
                            Console.WriteLine("Version: " + version.Version);
                            Console.WriteLine("Content uuid: " + version.ContentUuid);
                            Console.WriteLine("Created on: " + version.CreatedOn);
                            Console.WriteLine("Created by: " + version.CreatedBy);
                            Console.WriteLine("Changed by: " + version.ChangedBy);
                            Console.WriteLine("Descripton: " + version.Description);
                            Console.WriteLine("--------------------------------------------------");
                        }
                    }
                    else
                    {
                        Console.WriteLine("File name: " + file.Name);
                        Console.WriteLine("File type of: " + file.Extension);
                        // Prints the number of versions minus one; for example, a file with three
                        // content versions prints 2.
                        Console.WriteLine("Latest version: " + (file.GetContentVersions().Length - 1));
                        Console.WriteLine("Containing folder: " + file.Folder.Name);
                        Console.WriteLine("Containing folder id: " + file.Folder.Id);
                        Console.WriteLine("Created by: " + file.CreatedBy);
                        Console.WriteLine("Created on: " + file.CreatedOn);
                    }
                    
                }
                else
                {
                    Console.WriteLine("It's not a file type.");
                }

                return 0;
            }
        }
        #endregion

        #region Attach content
        [Command("attachcontent", Description = "Attaches content to a file.")]
        public class AttachContentCommand : ServiceCommandBase<AttachContentCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "fileid", ShortName = "fid", HelpText = "File ID.")]
                public string FileId;

                [Argument(ArgumentType.Required, LongName = "contentuuid", ShortName = "uuid", HelpText = "uuid of content which will be attached to a file.")]
                public string Uuid;
            }
            #endregion

            public AttachContentCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                // The file is looked up outside the transaction; only ConnectContent and the
                // message run inside the delegate given to ExecuteTransaction.
                IFile file = Repository.Get<IFile>(Arguments.FileId);

                this.Repository.ExecuteTransaction(new Transactional(() =>
                {
                    // The content is connected under the file's current name with an empty string
                    // as the second argument. The uuid is taken straight from /contentuuid with no
                    // check here.
                    file.ConnectContent(true, "", file.Name, Arguments.Uuid);

                    Console.WriteLine("Connected content to [ID={0}].", file.Name);
                }));

                return 0;
            }
        }
        #endregion

        #region Upload content 
        [Command("uploadcontent", Description = "Uploads content from file on disk to specified file in db.")]
        public class UploadContentCommand : ServiceCommandBase<UploadContentCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "fileid", ShortName = "fid", HelpText = "File ID.")]
                public string FileId;

                [Argument(ArgumentType.Required, LongName = "filepath", ShortName = "fp", HelpText = "File path of file which content will be attached to file in db.")]
                public string FilePath;

                /// <summary>
                /// /vaultname is passed unchanged as WriteContent's third argument.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "vaultname", ShortName = "vn", HelpText = "Vault name.")]
                public string VaultName;
            }
            #endregion

            public UploadContentCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                byte[] rawData;
                IFile file = Repository.Get<IFile>(Arguments.FileId);

                // If the source path is missing, the path that was tried is printed and the
                // command still returns 0.
                if (File.Exists(Arguments.FilePath))
                {
                    try
                    {
                        // ReadAllBytes loads the whole source file into one array before the
                        // transaction starts.
                        rawData = System.IO.File.ReadAllBytes(Arguments.FilePath);

                        this.Repository.ExecuteTransaction(new Transactional(() =>
                        {
                            // WriteContent receives the stored file's own name, not the source
                            // file's name; for example, uploading report_v2.pdf into a stored file
                            // named report.pdf passes "report.pdf".
                            file.WriteContent(true, "", Arguments.VaultName, file.Name, rawData);
                            Console.WriteLine("Uploaded content to [name={0}] from [PATH={1}].", file.Name, Arguments.FilePath);
                        }));
                        
                    }
                    catch (Exception e)
                    {
                        // Read and write errors are printed here instead of propagated, including
                        // any thrown out of ExecuteTransaction.
                        Console.WriteLine(e.Message);
                    }
                }
                else
                {
                    Console.WriteLine("Couldn't find file.");
                    Console.WriteLine("Specified file path: " + Arguments.FilePath);
                }
                
                return 0;
            }
        }
        #endregion 

        [Command("chmod", Description = "Sets authorization level of an file/object for specified party.")]
        public class SetAuthorizationLevelCommand : ServiceCommandBase<SetAuthorizationLevelCommand.CommandLineArguments>
        {
            #region Command line arguments class
            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "fileid", ShortName = "fid", HelpText = "File ID.")]
                public string FileId;

                [Argument(ArgumentType.Required, LongName = "partyname", ShortName = "pn", HelpText = "Party name.")]
                public string PartyName;

                /// <summary>
                /// The help text lists fixed values, but DoExecute accepts any int and labels it by
                /// range, as below.
                /// </summary>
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
                // The object is fetched outside the try block, so an exception from this lookup is
                // not handled by the catch below.
                IObject pObj = Repository.GetObject(Arguments.FileId);
                
                try
                {
                    // Both variables hold the same parsed value: authlevel goes to
                    // SetAuthorization, and authorizationlevel drives the label and the Score
                    // line. A non-numeric level throws before any transaction starts and lands in
                    // the catch below.
                    int authlevel = Int32.Parse(Arguments.AuthorizationLevel);
                    int authorizationlevel = Int32.Parse(Arguments.AuthorizationLevel);

                    Repository.ExecuteTransaction(new Transactional(() =>
                    {
                        Repository.SetAuthorization(pObj, Arguments.PartyName, authlevel);
                    }));

                    // Maps the number to a label by half-open ranges: below 10 is None, 10–29
                    // Read, 30–49 Read/Write, and 50 and up Administrator. For example, 35 prints
                    // Read/Write and -5 prints None. The label is worked out after the
                    // transaction, so it is printed only if SetAuthorization did not throw.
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
                    Console.WriteLine("Object name: " + pObj.Name);
                    Console.WriteLine("User name:   " + Arguments.PartyName);
                    Console.WriteLine("New authorization level: " + readablelev);
                    Console.WriteLine("Score:       " + authorizationlevel);
                    

                }
                catch ( Exception e )
                {
                    // Parse and authorization errors end here as a printed message; the command
                    // returns 0 either way.
                    Console.WriteLine(e.Message);
                }
                return 0;
            }
        }

        [Command("search", Description = "Search for a file (by filename etc.).")]
        public class SearchCommand : ServiceCommandBase<SearchCommand.CommandLineArguments>
        {
            #region CommandLineArguments-Class

            public class CommandLineArguments : CommandLineArgumentsBase
            {
                [Argument(ArgumentType.Required, LongName = "folderid", ShortName = "fi", HelpText = "The root folder ID that specifies where to search.")]
                public string FolderId;

                /// <summary>
                /// FileName is copied unchanged into the query parameters; how it is matched is
                /// left to SearchFileNameQuerySpecification.
                /// </summary>
                [Argument(ArgumentType.Required, LongName = "filename", ShortName = "fn", HelpText = "The filename to search for.")]
                public string FileName;
            }

            #endregion

            public SearchCommand(string[] args)
                : base(args)
            {
            }

            protected override int DoExecute()
            {
                var query = new SearchFileNameQuerySpecification();

                // GetParameters returns the specification's parameter object, which is cast to its
                // concrete Parameters type so its fields can be filled before ExecuteQuery.
                var queryparams = (SearchFileNameQuerySpecification.Parameters)query.GetParameters();
                queryparams.FolderId = Arguments.FolderId;
                queryparams.FileName = Arguments.FileName;
                // At most five rows are requested per search.
                queryparams.MaxResults = 5;

                // Authorization checking is on only when the inherited UserName argument is set,
                // and then that user's Id is looked up by name. Without a user name, checking is
                // off and the user id is "0".
                queryparams.CheckAuthorization = !string.IsNullOrEmpty(Arguments.UserName);
                queryparams.UserId = !string.IsNullOrEmpty(Arguments.UserName) ? IceNetApplication.Repository.GetUserByName(Arguments.UserName).Id : "0";
                // 10 is the lowest value the chmod commands label Read.
                queryparams.RequiredAuthorization = 10;

                var result = (DbTable)IceNetApplication.Repository.ExecuteQuery(query, queryparams);

                // DatabaseUtils prints the raw DbTable to standard output; the rows get no other
                // processing here.
                DatabaseUtils.PrintResultSet(Console.Out, result);

                return 0;
            }
        }
    }
}
