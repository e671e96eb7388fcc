/*
 * Maps notification message objects to flat rows. CreateSpecification describes a find query over
 * the message type, with columns for the message's own dates and flag, for the object reached
 * through the UserMessages relationship, and for its NotificationUserSettings relationship.
 * Execute compiles this specification once into a static field shared by every instance, fills the
 * parameters, runs the query through the repository and copies each returned row into a
 * FindMailMessagesQueryResult. The column positions read in Execute follow the order in which
 * fields are added to the specification, so the two must change together.
 */
using System;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Queries
{    
    /// <summary>
    /// One row of the mail message query. Each field is filled from the column at the same position
    /// in the specification, and a database null becomes an empty string, zero, false or
    /// DateTimeUtils.MinValueUtc rather than staying null.
    /// </summary>
    public class FindMailMessagesQueryResult
    {
        public string Id;
        public DateTime CreatedOn;
        public DateTime LastSendDate;
        public DateTime LastWriteDate;
        public bool SendImmediately;
        public string UserName;
        public string EmailAddress;
        public string Language;
        public string EmailFrequency;
        public long CustomEmailFrequency;
    }
    
    /// <summary>
    /// This class encapsulates the query FindMailMessages. It can be used to execute the query on the database.
    /// </summary>
    public class FindMailMessagesQuery
    {
        /// <summary>
        /// Static, so one compiled query is shared by all instances and threads. It is built with
        /// the repository of whichever instance first calls Execute, and later instances reuse it
        /// whatever repository they were given.
        /// </summary>
        private static ICompiledQuery compiledQuery = null;
        /// <summary>
        /// Guards the one-time compilation. If CompileQuery throws, compiledQuery stays null and
        /// the next call to Execute tries again.
        /// </summary>
        private static Object syncRoot = new Object();
        private IDatabaseRepository repository;
        
        public FindMailMessagesQuery(IDatabaseRepository pRepository)
        {
            // Used for the first compile, if this instance gets there first, and for every
            // execution.
            repository = pRepository;
        }
        
        /// <summary>
        /// Runs the query and returns one result per row the repository returns, in table order.
        /// The array length comes from the table's row count rather than from maxResults, so it can
        /// be shorter, and it is empty when nothing matches.
        /// </summary>
        public FindMailMessagesQueryResult[] Execute(int maxResults)
        {
            // Double-checked locking: the unlocked check avoids taking the lock once the query
            // exists, and the second check inside the lock stops a thread that waited from
            // compiling again.
            if (compiledQuery == null)
            {
                lock (syncRoot)
                {
                    if (compiledQuery == null)
                    {
                        ICompiledQuery localCompiledQuery = CreateSpecificationAndCompile();
                        // The barrier keeps the writes that build the compiled query from moving
                        // after the publication below, so a thread that passes the unlocked check
                        // never sees a partly built object.
                        System.Threading.Thread.MemoryBarrier();
                        compiledQuery = localCompiledQuery;
                    }
                }
            }
            // Every parameter except MaxResults is reset to an empty string, zero or false, so the
            // caller supplies no type, folder, user or paging values.
            FindQueryParameters parameters = (FindQueryParameters)compiledQuery.GetParameters();
            parameters.ObjTypeId = "";
            parameters.FolderId = "";
            parameters.MaxFolderLevel = 0;
            parameters.SkipAuthCheck = false;
            parameters.UserName = "";
            parameters.MinAuthLevel = 0;
            parameters.PagingOffset = 0;
            parameters.MaxResults = maxResults;
            // Rows are read by column index: column k holds specification field k, so for example
            // column 5 is UserName and column 9 is CustomEmailFrequency.
            DbTable dbTable = (DbTable)repository.ExecuteQuery(compiledQuery, parameters);
            FindMailMessagesQueryResult[] result = new FindMailMessagesQueryResult[dbTable.Rows.Count];
            for (int i = 0; i < dbTable.Rows.Count; i = i + 1)
            {
                FindMailMessagesQueryResult row = new FindMailMessagesQueryResult();
                // Each column is tested for null before the cast, because unboxing null into
                // DateTime, bool or long throws. A non-null value must have exactly the cast type,
                // or an InvalidCastException follows.
                if (dbTable[i][0] != null)
                {
                    row.Id = (string)dbTable[i][0];
                }
                else
                {
                    row.Id = "";
                }
                if (dbTable[i][1] != null)
                {
                    row.CreatedOn = (DateTime)dbTable[i][1];
                }
                else
                {
                    // A null date becomes DateTimeUtils.MinValueUtc, so a caller cannot tell a
                    // missing date from a stored date equal to that value.
                    row.CreatedOn = DateTimeUtils.MinValueUtc;
                }
                if (dbTable[i][2] != null)
                {
                    row.LastSendDate = (DateTime)dbTable[i][2];
                }
                else
                {
                    row.LastSendDate = DateTimeUtils.MinValueUtc;
                }
                if (dbTable[i][3] != null)
                {
                    row.LastWriteDate = (DateTime)dbTable[i][3];
                }
                else
                {
                    row.LastWriteDate = DateTimeUtils.MinValueUtc;
                }
                if (dbTable[i][4] != null)
                {
                    row.SendImmediately = (bool)dbTable[i][4];
                }
                else
                {
                    row.SendImmediately = false;
                }
                if (dbTable[i][5] != null)
                {
                    // UserName, EmailAddress, Language and EmailFrequency all default to an empty
                    // string on null, so an empty value may mean either null or a stored empty
                    // string.
                    row.UserName = (string)dbTable[i][5];
                }
                else
                {
                    row.UserName = "";
                }
                if (dbTable[i][6] != null)
                {
                    row.EmailAddress = (string)dbTable[i][6];
                }
                else
                {
                    row.EmailAddress = "";
                }
                if (dbTable[i][7] != null)
                {
                    row.Language = (string)dbTable[i][7];
                }
                else
                {
                    row.Language = "";
                }
                if (dbTable[i][8] != null)
                {
                    row.EmailFrequency = (string)dbTable[i][8];
                }
                else
                {
                    row.EmailFrequency = "";
                }
                if (dbTable[i][9] != null)
                {
                    // The stored value must be boxed as a long; one boxed as an int would throw
                    // here. A null becomes 0, the same as a stored zero.
                    row.CustomEmailFrequency = (long)dbTable[i][9];
                }
                else
                {
                    row.CustomEmailFrequency = 0;
                }
                result[i] = row;
            }
            return result;
        }
        
        /// <summary>
        /// Returns the query specification for this query.
        /// </summary>
        /// <returns>The query specification for this query</returns>
        public FindQuerySpecification CreateSpecification()
        {
            // Builds a fresh description on each call. Execute reaches it only through
            // CreateSpecificationAndCompile while the static compiled query is still null, so once
            // compiled, edits here are not seen by Execute for the lifetime of that static field.
            FindQuerySpecification specification = IceNetSdk.CreateFindQuerySpecification();
            specification.Name = "FindMailMessages";
            specification.IsCount = false;
            specification.IsPaged = false;
            specification.IsDistinct = false;
            specification.ObjTypeName = "IceNet.Notification.NotificationMessages";
            specification.IsExactType = true;
            specification.Range = FindRange.Global;
            specification.CheckAuthorization = false;
            specification.AuthorizationTarget = AuthorizedItemType.Object;
            // Adding an empty array puts no qualification names into CheckQualifications.
            specification.CheckQualifications.AddRange(new String[] {});
            specification.QualificationTarget = AuthorizedItemType.Object;
            // Each field is added and then configured through its index, so the index used in the
            // setters must equal the position just added. Fields 0 and 1 read the object's
            // built-in Id and CreatedOn values rather than declared attributes, which is why their
            // attribute names are empty.
            specification.Fields.Add(new FindField());
            specification.Fields[0].Name = "Id";
            specification.Fields[0].ItemType = FindItemType.Object;
            specification.Fields[0].FieldType = FindFieldType.Id;
            specification.Fields[0].AttrDefDeclTypeName = "";
            specification.Fields[0].AttrDefName = "";
            specification.Fields[0].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[1].Name = "CreatedOn";
            specification.Fields[1].ItemType = FindItemType.Object;
            specification.Fields[1].FieldType = FindFieldType.CreatedOn;
            specification.Fields[1].AttrDefDeclTypeName = "";
            specification.Fields[1].AttrDefName = "";
            specification.Fields[1].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[2].Name = "LastSendDate";
            specification.Fields[2].ItemType = FindItemType.Object;
            // Fields 2 to 4 read attributes declared on NotificationMessages itself, so they need
            // no add steps.
            specification.Fields[2].FieldType = FindFieldType.Attribute;
            specification.Fields[2].AttrDefDeclTypeName = "IceNet.Notification.NotificationMessages";
            specification.Fields[2].AttrDefName = "LastSendDate";
            specification.Fields[2].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[3].Name = "LastWriteDate";
            specification.Fields[3].ItemType = FindItemType.Object;
            specification.Fields[3].FieldType = FindFieldType.Attribute;
            specification.Fields[3].AttrDefDeclTypeName = "IceNet.Notification.NotificationMessages";
            specification.Fields[3].AttrDefName = "LastWriteDate";
            specification.Fields[3].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[4].Name = "SendImmediately";
            specification.Fields[4].ItemType = FindItemType.Object;
            specification.Fields[4].FieldType = FindFieldType.Attribute;
            specification.Fields[4].AttrDefDeclTypeName = "IceNet.Notification.NotificationMessages";
            specification.Fields[4].AttrDefName = "SendImmediately";
            specification.Fields[4].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[5].Name = "UserName";
            // Fields 5 to 7 first follow the UserMessages relationship in reverse from the
            // message. Field 5 then takes the name of the object reached, and fields 6 and 7 read
            // attributes declared on IceNet.UserManagement.User.
            specification.Fields[5].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[5].AddSteps.Add(new FindAddStep());
            specification.Fields[5].AddSteps[0].RelTypeName = "IceNet.Notification.UserMessages";
            specification.Fields[5].AddSteps[0].RelDirection = RelDirection.Reverse;
            specification.Fields[5].ItemType = FindItemType.Object;
            specification.Fields[5].FieldType = FindFieldType.Name;
            specification.Fields[5].AttrDefDeclTypeName = "";
            specification.Fields[5].AttrDefName = "";
            specification.Fields[5].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[6].Name = "EmailAddress";
            specification.Fields[6].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[6].AddSteps.Add(new FindAddStep());
            specification.Fields[6].AddSteps[0].RelTypeName = "IceNet.Notification.UserMessages";
            specification.Fields[6].AddSteps[0].RelDirection = RelDirection.Reverse;
            specification.Fields[6].ItemType = FindItemType.Object;
            specification.Fields[6].FieldType = FindFieldType.Attribute;
            specification.Fields[6].AttrDefDeclTypeName = "IceNet.UserManagement.User";
            specification.Fields[6].AttrDefName = "EmailAddress";
            specification.Fields[6].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[7].Name = "Language";
            specification.Fields[7].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[7].AddSteps.Add(new FindAddStep());
            specification.Fields[7].AddSteps[0].RelTypeName = "IceNet.Notification.UserMessages";
            specification.Fields[7].AddSteps[0].RelDirection = RelDirection.Reverse;
            specification.Fields[7].ItemType = FindItemType.Object;
            specification.Fields[7].FieldType = FindFieldType.Attribute;
            specification.Fields[7].AttrDefDeclTypeName = "IceNet.UserManagement.User";
            specification.Fields[7].AttrDefName = "Language";
            specification.Fields[7].Qualifications = null;
            specification.Fields.Add(new FindField());
            specification.Fields[8].Name = "EmailFrequency";
            specification.Fields[8].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[8].AddSteps.Add(new FindAddStep());
            specification.Fields[8].AddSteps[0].RelTypeName = "IceNet.Notification.UserMessages";
            specification.Fields[8].AddSteps[0].RelDirection = RelDirection.Reverse;
            // A second step follows NotificationUserSettings forward from the object reached by
            // the first step. Unlike the earlier fields, ItemType is Relationship, and the
            // attribute is declared on the NotificationUserSettings type.
            specification.Fields[8].AddSteps.Add(new FindAddStep());
            specification.Fields[8].AddSteps[1].RelTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[8].AddSteps[1].RelDirection = RelDirection.Forward;
            specification.Fields[8].ItemType = FindItemType.Relationship;
            specification.Fields[8].FieldType = FindFieldType.Attribute;
            specification.Fields[8].AttrDefDeclTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[8].AttrDefName = "EmailFrequency";
            specification.Fields[8].Qualifications = null;
            specification.Fields.Add(new FindField());
            // Uses the same two-step path as field 8 but reads CustomEmailFrequency, which Execute
            // unboxes as a long.
            specification.Fields[9].Name = "CustomEmailFrequency";
            specification.Fields[9].AddSteps = new System.Collections.Generic.List<FindAddStep>();
            specification.Fields[9].AddSteps.Add(new FindAddStep());
            specification.Fields[9].AddSteps[0].RelTypeName = "IceNet.Notification.UserMessages";
            specification.Fields[9].AddSteps[0].RelDirection = RelDirection.Reverse;
            specification.Fields[9].AddSteps.Add(new FindAddStep());
            specification.Fields[9].AddSteps[1].RelTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[9].AddSteps[1].RelDirection = RelDirection.Forward;
            specification.Fields[9].ItemType = FindItemType.Relationship;
            specification.Fields[9].FieldType = FindFieldType.Attribute;
            specification.Fields[9].AttrDefDeclTypeName = "IceNet.Notification.NotificationUserSettings";
            specification.Fields[9].AttrDefName = "CustomEmailFrequency";
            specification.Fields[9].Qualifications = null;
            return specification;
        }
        
        /// <summary>
        /// Called only inside the lock in Execute, and it compiles through this instance's
        /// repository.
        /// </summary>
        private ICompiledQuery CreateSpecificationAndCompile()
        {
            FindQuerySpecification spec = CreateSpecification();
            return repository.CompileQuery(spec);
        }
    }
}
