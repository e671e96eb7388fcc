/*
 * Writes a chosen set of folders and objects from a repository as one Data element: the folders
 * first, then an Objects element, then a Relationships element. Callers set Recursive and
 * IncludeFiles, fill Folders and Objects, subscribe to WriteFileContent if file content is wanted,
 * and then call Export. Explicitly listed objects are written first, and objects found in the
 * exported folders follow as related objects, each id once. The id sets fill up as writing
 * proceeds and are not reset by Export; they decide both which objects are skipped as duplicates
 * and which relationships qualify.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Xml;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Xml;

namespace RaltaDor.IceNet.Domain.Development.XmlSchema
{
    public class NewExporter
    {
        internal IRepository mRepository;
        internal bool mRecursive;
        internal bool mIncludeAccessControlLists;
        internal bool mIncludeFiles;
        internal XmlWriter mWriter;
        internal NewWriter mExWriter;
        internal List<IFolder> mExportFolders = new List<IFolder>();
        internal List<IObject> mExportObjects = new List<IObject>();
        /// <summary>
        /// Holds the ids of every object written, explicit or related, and doubles as the filter
        /// for the Relationships section.
        /// </summary>
        internal HashSet<string> mWrittenObjectIds = new HashSet<string>();
        internal HashSet<string> mWrittenFolderIds = new HashSet<string>();
        internal List<string> mWrittenFileIds = new List<string>();
        private static readonly ILogger sLog = LoggingUtils.GetLogger( "ic.xm" );
        
        public NewExporter( IRepository pRepository )
        {
            mRepository = pRepository;
        }
        
        public bool Recursive { get { return mRecursive; } set { mRecursive = value; } }
        
        public bool IncludeAccessControlLists { get { return mIncludeAccessControlLists; } set { mIncludeAccessControlLists = value; } }
        
        public bool IncludeFiles { get { return mIncludeFiles; } set { mIncludeFiles = value; } }
        
        public ICollection<IFolder> Folders { get { return mExportFolders; } }
        
        public ICollection<IObject> Objects { get { return mExportObjects; } }
        
        /// <summary>
        /// Raised once per exported file, between the start and end of its content version, so the
        /// handler writes the content into the same XML stream.
        /// </summary>
        public event EventHandler<WriteFileContentEventArgs> WriteFileContent;
        
        public void Export( XmlWriter pXml )
        {
            mWriter = pXml;
            mExWriter = new NewWriter( pXml );
            StartExport();
        }
        
        private void StartExport()
        {
            try
            {
                WriteData();
            }
            catch ( Exception e )
            {
                sLog.Error( e.ToString());
                // Logs the error and rethrows it with its original stack, leaving the writer with
                // whatever elements were still open.
                throw;
            }
        }
        
        private void WriteData()
        {
            mWriter.WriteStartElement( "Data" );
            List<string> lRelatedObjectIds = new List<string>();
            
            foreach ( var lExFolder in Folders )
            {
                // Folder elements go directly under Data, ahead of the Objects element; the object
                // ids they contain are collected here and written later as related objects.
                lRelatedObjectIds.AddRange( WriteFolder( lExFolder ));
            }
            
            mWriter.WriteStartElement( "Objects" );
            foreach ( var lExObject in Objects )
            {
                mWrittenObjectIds.Add( lExObject.Id );
                WriteObject( lExObject, false );
            }
            foreach ( var lRelatedObjectId in lRelatedObjectIds )
            {
                var lRelatedObject = mRepository.GetObject( lRelatedObjectId );
                // An object listed explicitly and also found in a folder is written once; the set
                // keeps its id once.
                if ( !mWrittenObjectIds.Add( lRelatedObject.Id ))
                {
                    continue;
                }
                WriteObject( lRelatedObject, true );
            }
            mWriter.WriteEndElement();
            
            // write relationships between written objects
            mWriter.WriteStartElement( "Relationships" );
            // Runs only after all objects are written, so a relationship is kept exactly when both
            // of its ends are in the set, whichever end was written first.
            foreach ( var lWrittenObjectId in mWrittenObjectIds )
            {
                foreach ( var lRel in mRepository.GetObject( lWrittenObjectId ).GetRelationships( RelDirection.Forward ))
                {
                    var lTargetObject = lRel.GetObject( Direction.To );
                    if ( mWrittenObjectIds.Contains( lTargetObject.Id ))
                    {
                        mExWriter.WriteRelationship( lRel, WriteRelationshipOptions.WriteSource | WriteRelationshipOptions.WriteTarget );
                    }
                }
            }
            mWriter.WriteEndElement();
            
            mWriter.WriteEndElement();
        }
        
        private string[] WriteFolder( IFolder pFolder )
        {
            var lObjectIds = new List<string>();
            mWrittenFolderIds.Add( pFolder.Id );
            var lShallowFolder = WriteFolderOptions.WriteName | WriteFolderOptions.WriteModTimestamp | WriteFolderOptions.WriteParent | WriteFolderOptions.WriteObjRefs;
            // A folder's parent reference is written only if the parent was written earlier, e.g.
            // the top folder of a recursive export has none while its child folders keep theirs.
            if ( !mWrittenFolderIds.Contains( pFolder.ParentFolder.Id ))
            {
                lShallowFolder &= ~WriteFolderOptions.WriteParent;
            }
            mExWriter.WriteFolder( pFolder, lShallowFolder );
            foreach ( var lObject in pFolder.GetObjects())
            {
                lObjectIds.Add( lObject.Id );
            }
            if ( Recursive )
            {
                foreach ( var lChildFolder in pFolder.GetChildFolders())
                {
                    // Depth-first: a child folder is written together with all its descendants
                    // before its next sibling.
                    var lLeaves = WriteFolder( lChildFolder );
                    lObjectIds.AddRange( lLeaves );
                }
            }
            return lObjectIds.ToArray();
        }
        
        private void WriteObject( IObject pObject, bool isRelatedObject )
        {
            var lOptions = WriteObjectOptions.WriteId | WriteObjectOptions.WriteObjTypeId | WriteObjectOptions.WriteName | WriteObjectOptions.WriteModTimestamp | WriteObjectOptions.WriteAttributes | WriteObjectOptions.WriteRelationshipsHashcode;
            lOptions &= ~WriteObjectOptions.WriteSecurity;
            if ( !isRelatedObject )
            {
                // Only related objects carry the relationships hash code.
                lOptions &= ~WriteObjectOptions.WriteRelationshipsHashcode;
            }
            mExWriter.WriteStartObject( pObject, lOptions );
            
            IFile lFile;
            if ( mIncludeFiles && pObject.TryCast( out lFile ))
            {
                mExWriter.WriteStartFileContentVersions();
                var lVersions = lFile.GetContentVersions();
                if ( 0 < lVersions.Length )
                {
                    // Only the last entry of the version array is exported.
                    var lLatestVersion = lVersions[ lVersions.Length - 1 ];
                    mExWriter.WriteStartFileContentVersion( lLatestVersion );
                    if ( WriteFileContent != null )
                    {
                        var lEventArgs = new WriteFileContentEventArgs( mWriter, lFile, lLatestVersion );
                        WriteFileContent.Invoke( this, lEventArgs );
                    }
                    // The id is recorded even when no handler is subscribed.
                    mWrittenFileIds.Add( lFile.Id );
                    mExWriter.WriteEndFileContentVersion();
                }
                mExWriter.WriteEndFileContentVersions();
            }
            
            mExWriter.WriteEndObject();
        }
    }
}
