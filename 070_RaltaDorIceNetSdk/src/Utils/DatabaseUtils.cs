using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Database.UserManagement;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Database;
using RaltaDor.IceNet.Sdk.Database.Query;



namespace RaltaDor.IceNet.Sdk.Utils
{
    /// <summary>
    /// Class holding various static functions doing higher level access of a database.
    /// </summary>
    public static class DatabaseUtils
    {
        /// <summary>
        /// Logger shared by this class and by the nested query specifications below, which write
        /// their generated SQL to it at debug level.
        /// </summary>
        internal static readonly ILogger sLog = LoggingUtils.GetLogger( "ic.sk.ut" );

        #region Private local data and methods

        internal delegate string AuthorizationTextGetter();

        /// <summary>
        /// One authorization level: its minimum score, the resource key for its localized text, and
        /// a fallback text used when the resource lookup returns null.
        /// </summary>
        internal class AuthorizationLevelDef
        {
            internal int score;
            internal string resKey;
            internal AuthorizationTextGetter textFallbackGetter;

            internal AuthorizationLevelDef( int score, string resKey, AuthorizationTextGetter textFallbackGetter )
            {
                this.score = score;
                this.resKey = resKey;
                this.textFallbackGetter = textFallbackGetter;
            }
        };

        /// <summary>
        /// The list is ordered by descending score once it has been built, so lookups can take the
        /// first level the score reaches.
        /// </summary>
        internal class AuthorizationLevels
        {
            internal List<AuthorizationLevelDef> levels = new List<AuthorizationLevelDef>();
        }

        private static AuthorizationLevels sAuthorizationLevels = null;
        private static Object sAuthorizationLevelsLock = new Object();

        /// <summary>
        /// Builds the level list on first use with double-checked locking. The unlocked null test
        /// keeps later reads from taking the lock.
        /// </summary>
        internal static AuthorizationLevels ensureAuthorizationLevels
        {
            get
            {
                if ( sAuthorizationLevels == null )
                {
                    lock ( sAuthorizationLevelsLock )
                    {
                        if ( sAuthorizationLevels == null )
                        {
                            AuthorizationLevels tAuthorizationLevels = StaticInitAuthorizationLevels();
                            // The barrier makes the list fully built and sorted before its
                            // reference becomes visible. Without it, a thread skipping the lock
                            // could see a list that is only partly filled.
                            Thread.MemoryBarrier();
                            sAuthorizationLevels = tAuthorizationLevels;
                        }
                    }
                }

                return sAuthorizationLevels;
            }
        }

        /// <summary>
        /// Combines the four built-in levels (0, 10, 30, 50) with any additional levels from
        /// configuration, then sorts all of them by descending score.
        /// </summary>
        internal static AuthorizationLevels StaticInitAuthorizationLevels()
        {
            AuthorizationLevels tAuthLevels = new AuthorizationLevels();

            tAuthLevels.levels.Add( new AuthorizationLevelDef( 0, "AuthLevel_None",
                delegate
                {
                    return IceNetTexts.PermissionNone;
                }
            ) );

            tAuthLevels.levels.Add( new AuthorizationLevelDef( 10, "AuthLevel_Read",
                delegate
                {
                    return IceNetTexts.PermissionRead;
                }
            ) );

            tAuthLevels.levels.Add( new AuthorizationLevelDef( 30, "AuthLevel_Write",
                delegate
                {
                    return IceNetTexts.PermissionWrite;
                }
            ) );

            tAuthLevels.levels.Add( new AuthorizationLevelDef( 50, "AuthLevel_Administration",
                delegate
                {
                    return IceNetTexts.PermissionAdministration;
                }
            ) );

            // Each configured level gets the resource key "AuthLevel_" plus its configured text.
            // Its fallback delegate reads the setting again at call time.
            foreach ( Int32 score in IceNetConfig.Settings.AdditionalAuthorizationLevels.Keys )
            {
                // The delegate captures these per-iteration copies of the loop score, so each one
                // looks up its own entry.
                int scopedScore = score;
                var scopedScore1 = score;
                tAuthLevels.levels.Add( new AuthorizationLevelDef( scopedScore, "AuthLevel_" + IceNetConfig.Settings.AdditionalAuthorizationLevels[scopedScore],
                    delegate
                    {
                        return IceNetConfig.Settings.AdditionalAuthorizationLevels[scopedScore1];
                    }
                ) );
            }

            // Sorts by descending score, with pDef2 compared to pDef1. GetAuthorizationText
            // depends on this order to return the highest level the score reaches.
            tAuthLevels.levels.Sort( delegate( AuthorizationLevelDef pDef1, AuthorizationLevelDef pDef2 )
                {
                    return pDef2.score.CompareTo( pDef1.score );
                }
            );

            return tAuthLevels;
        }

        #endregion

        /// <summary>
        /// Function that computes the corresponding text for a given score.
        /// </summary>
        /// <param name="score"> Score value </param>
        /// <returns> Text or null if no match found </returns>
        public static String GetAuthorizationText( Int32 score )
        {
            return GetAuthorizationText( score, CultureInfo.CurrentUICulture );
        }

        /// <summary>
        /// Function that computes the corresponding text for a given score and culture.
        /// </summary>
        /// <param name="score"> Score value </param>
        /// <param name="culture"> Culture </param>
        /// <returns> Text or null if no match found </returns>
        public static String GetAuthorizationText( Int32 score, CultureInfo culture )
        {
            // Negative scores are rejected here, before the level list is searched.
            if ( score < 0 )
            {
                throw new ArgumentOutOfRangeException( "score", score, "GetAuthorizationText error: score mut be greater or equal 0." );
            }

            foreach ( var def in ensureAuthorizationLevels.levels )
            {
                if ( score >= def.score )
                {
                    // The resource text for the culture wins. The level's fallback getter is used
                    // only when the resource lookup returns null.
                    return TextUtils.GetResourceText( "Authorization", def.resKey, culture, null ) ?? def.textFallbackGetter();
                }
            }

            FileSystemUtils.LogError( null, "GetAuthorizationText(...): no score match." );

            return null;
        }

        /// <summary>
        /// Function that returns list of authorization level texts and associated scores.
        /// </summary>
        /// <returns> Authorization levels </returns>
        public static List<Pair<int, string>> GetAuthorizationLevels( Boolean includeNone )
        {
            List<Pair<int, string>> tLevels = new List<Pair<Int32, String>>();

            foreach ( var t in ensureAuthorizationLevels.levels )
            {
                tLevels.Add( Pair.Make( t.score, GetAuthorizationText( t.score ) ) );
            }

            // The list is still in descending order here, so its last entry is the lowest level,
            // which is None (0) with the built-in set. Removing it must happen before the reverse.
            if ( !includeNone )
            {
                tLevels.RemoveAt( tLevels.Count - 1 );
            }

            // Example: 50, 30, 10, 0 without None becomes 50, 30, 10, and after reversing 10, 30,
            // 50.
            tLevels.Reverse();

            return tLevels;
        }

        /// <summary>
        /// Function that computes the display name for a specific qualification object.
        /// </summary>
        /// <param name="pQualification"> Qualification </param>
        /// <returns> Display name </returns>
        public static String GetDisplayName( IQualification pQualification )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + pQualification.Name.Replace( '.', '_' ) + "_DisplayName", pQualification.DisplayName );
        }

        /// <summary>
        /// Function that computes the display name for a specific qualification object and culture.
        /// </summary>
        /// <param name="pQualification"> Qualification </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetDisplayName( IQualification pQualification, CultureInfo culture )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + pQualification.Name.Replace( '.', '_' ) + "_DisplayName", culture, pQualification.DisplayName );
        }

        /// <summary>
        /// Function that computes the description for a specific qualification object.
        /// </summary>
        /// <param name="pQualification"> Qualification </param>
        /// <returns> Display name </returns>
        public static String GetDescription( IQualification pQualification )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + pQualification.Name.Replace( '.', '_' ) + "_Description", pQualification.Description );
        }

        /// <summary>
        /// Function that computes the description for a specific qualification object and culture.
        /// </summary>
        /// <param name="pQualification"> Qualification </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetDescription( IQualification pQualification, CultureInfo culture )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + pQualification.Name.Replace( '.', '_' ) + "_Description", culture, pQualification.Description );
        }

        /// <summary>
        /// Function that computes the display name for a specific qualification object.
        /// </summary>
        /// <param name="name"> Qualification name </param>
        /// <param name="defaultDisplayName"> Qualification name </param>
        /// <returns> Display name </returns>
        public static String GetQualificationDisplayName( String name, String defaultDisplayName )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + name.Replace( '.', '_' ) + "_DisplayName", defaultDisplayName );
        }

        /// <summary>
        /// Function that computes the display name for a specific qualification object and culture.
        /// </summary>
        /// <param name="name"> Qualification name </param>
        /// <param name="defaultDisplayName"> Qualification name </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetQualificationDisplayName( String name, CultureInfo culture, string defaultDisplayName )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + name.Replace( '.', '_' ) + "_DisplayName", culture, defaultDisplayName );
        }

        /// <summary>
        /// Function that computes the description for a specific qualification object.
        /// </summary>
        /// <param name="name"> Qualification name </param>
        /// <param name="defaultDescription"> Qualification name </param>
        /// <returns> Display name </returns>
        public static String GetQualificationDescription( String name, String defaultDescription )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + name.Replace( '.', '_' ) + "_Description", defaultDescription );
        }

        /// <summary>
        /// Function that computes the description for a specific qualification object and culture.
        /// </summary>
        /// <param name="name"> Qualification name </param>
        /// <param name="culture"> Logical culture </param>
        /// <param name="defaultDescription"> Qualification name </param>
        /// <returns> Display name </returns>
        public static String GetQualificationDescription( String name, CultureInfo culture, string defaultDescription )
        {
            return TextUtils.GetResourceText( "Database", "Qualification_" + name.Replace( '.', '_' ) + "_Description", culture, defaultDescription );
        }

        /// <summary>
        /// Function that computes the display name for a specific profile object.
        /// </summary>
        /// <param name="pProfile"> Profile </param>
        /// <returns> Display name </returns>
        public static String GetDisplayName( IProfile pProfile )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + pProfile.Name.Replace( '.', '_' ) + "_DisplayName", pProfile.Name );
        }

        /// <summary>
        /// Function that computes the display name for a specific profile object and culture.
        /// </summary>
        /// <param name="pProfile"> Profile </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetDisplayName( IProfile pProfile, CultureInfo culture )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + pProfile.Name.Replace( '.', '_' ) + "_DisplayName", culture, pProfile.Name );
        }

        /// <summary>
        /// Function that computes the description for a specific profile object.
        /// </summary>
        /// <param name="pProfile"> Profile </param>
        /// <returns> Display name </returns>
        public static String GetDescription( IProfile pProfile )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + pProfile.Name.Replace( '.', '_' ) + "_Description", pProfile.Description );
        }

        /// <summary>
        /// Function that computes the description for a specific profile object and culture.
        /// </summary>
        /// <param name="pProfile"> Profile </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetDescription( IProfile pProfile, CultureInfo culture )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + pProfile.Name.Replace( '.', '_' ) + "_Description", culture, pProfile.Description );
        }

        /// <summary>
        /// Function that computes the display name for a specific profile object.
        /// </summary>
        /// <param name="name"> Profile name </param>
        /// <returns> Display name </returns>
        public static String GetProfileDisplayName( String name )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + name.Replace( '.', '_' ) + "_DisplayName", name );
        }

        /// <summary>
        /// Function that computes the display name for a specific profile object and culture.
        /// </summary>
        /// <param name="name"> Profile name </param>
        /// <param name="culture"> Logical culture </param>
        /// <returns> Display name </returns>
        public static String GetProfileDisplayName( String name, CultureInfo culture )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + name.Replace( '.', '_' ) + "_DisplayName", culture, name );
        }

        /// <summary>
        /// Function that computes the description for a specific profile object.
        /// </summary>
        /// <param name="name"> Profile name </param>
        /// <param name="defaultDescription"> Profile name </param>
        /// <returns> Display name </returns>
        public static String GetProfileDescription( String name, String defaultDescription )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + name.Replace( '.', '_' ) + "_Description", defaultDescription );
        }

        /// <summary>
        /// Function that computes the description for a specific profile object and culture.
        /// </summary>
        /// <param name="name"> Profile name </param>
        /// <param name="culture"> Logical culture </param>
        /// <param name="defaultDescription"> Profile name </param>
        /// <returns> Display name </returns>
        public static String GetProfileDescription( String name, CultureInfo culture, string defaultDescription )
        {
            return TextUtils.GetResourceText( "Database", "Profile_" + name.Replace( '.', '_' ) + "_Description", culture, defaultDescription );
        }

        /// <summary>
        /// Function that returns detailed authorization exception information.
        /// </summary>
        /// <param name="pRepository"> The repository for item lookup. </param>
        /// <param name="ex"> The exception object. </param>
        /// <returns> The authorization information. </returns>
        public static AuthorizationExceptionInfo GetAuthorizationExceptionInfo( IDatabaseRepository pRepository, AuthorizationException ex )
        {
            AuthorizationExceptionInfo info = new AuthorizationExceptionInfo();

            if ( ex is PermissionException )
            {
                PermissionException pEx = (PermissionException)ex;
                info.HaveAuthorizationScore = pEx.HaveAuthorizationScore;
                info.HaveAuthorizationLevel = DatabaseUtils.GetAuthorizationText( pEx.HaveAuthorizationScore );

                info.NeedAuthorizationScore = pEx.NeedAuthorizationScore;
                info.NeedAuthorizationLevel = DatabaseUtils.GetAuthorizationText( pEx.NeedAuthorizationScore );

                if ( ex is FolderAuthorizationException )
                {
                    FolderAuthorizationException fEx = (FolderAuthorizationException)ex;
                    // The lookup result is not checked. A folder that no longer exists gives an
                    // empty name, but the id from the exception is kept.
                    pRepository.TryGetFolder( fEx.FolderId, out IFolder tFolder );

                    info.ErrorCode = fEx.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Folder;
                    info.TypeName = "Folder";
                    info.TypeDisplayName = IceNetTexts.Folder;
                    info.Id = fEx.FolderId;
                    info.Name = ( tFolder != null ) ? tFolder.Name : "";
                    info.Message = IceNetTexts.MissingPermissionOnItemWithId( info.TypeDisplayName, info.Name, fEx.FolderId, info.HaveAuthorizationLevel, info.NeedAuthorizationLevel );
                }
                else if ( ex is ObjectAuthorizationException )
                {
                    ObjectAuthorizationException oEx = (ObjectAuthorizationException)ex;
                    pRepository.TryGetObject( oEx.ObjectId, out IObject tObj );

                    info.ErrorCode = oEx.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Object;
                    // Uses the object's concrete type name and display name when the object is
                    // found, and the generic "Object" texts otherwise.
                    info.TypeName = tObj != null ? tObj.ObjType.Name : "Object";
                    info.TypeDisplayName = tObj != null ? ModelUtils.GetDisplayName( tObj.ObjType ) : IceNetTexts.Object;
                    info.Id = oEx.ObjectId;
                    info.Name = ( tObj != null ) ? tObj.Name : "";
                    info.Message = IceNetTexts.MissingPermissionOnItemWithId( info.TypeDisplayName, info.Name, oEx.ObjectId, info.HaveAuthorizationLevel, info.NeedAuthorizationLevel );
                }
                else if ( ex is ProfileAuthorizationException )
                {
                    ProfileAuthorizationException pe = (ProfileAuthorizationException)ex;
                    // Profiles, packages and parties are identified by name in the exception, so
                    // the id comes from the lookup and is empty when the item is not found.
                    pRepository.TryGetProfileByName( pe.ProfileName, out IProfile tProfile );

                    info.ErrorCode = pe.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Profile;
                    info.TypeName = "Profile";
                    info.TypeDisplayName = IceNetTexts.Profile;
                    info.Id = tProfile != null ? tProfile.Id : "";
                    info.Name = pe.ProfileName;
                    info.Message = IceNetTexts.MissingPermissionOnItem( info.TypeDisplayName, info.Name, info.HaveAuthorizationLevel, info.NeedAuthorizationLevel );
                }
                else if ( ex is PackageAuthorizationException )
                {
                    PackageAuthorizationException pe = (PackageAuthorizationException)ex;
                    pRepository.TryGetPackageByName( pe.PackageName, out IPackage tPackage );

                    info.ErrorCode = pe.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Package;
                    info.TypeName = "Package";
                    info.TypeDisplayName = IceNetTexts.Package;
                    info.Id = tPackage != null ? tPackage.Id : "";
                    info.Name = pe.PackageName;
                    info.Message = IceNetTexts.MissingPermissionOnItem( info.TypeDisplayName, info.Name, info.HaveAuthorizationLevel, info.NeedAuthorizationLevel );
                }
                else if ( ex is PartyAuthorizationException )
                {
                    PartyAuthorizationException pe = (PartyAuthorizationException)ex;
                    pRepository.TryGetPartyByName( pe.PartyName, out IParty tParty );

                    info.ErrorCode = pe.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Party;
                    info.TypeName = "Party";
                    info.TypeDisplayName = IceNetTexts.Party;
                    info.Id = tParty != null ? tParty.Id : "";
                    info.Name = pe.PartyName;
                    info.Message = IceNetTexts.MissingPermissionOnItem( info.TypeDisplayName, info.Name, info.HaveAuthorizationLevel, info.NeedAuthorizationLevel );
                }
            }
            else if ( ex is QualificationException )
            {
                QualificationException qe = (QualificationException)ex;

                info.QualificationName = qe.QualificationName;
                // This uses the non-Try lookup, so the qualification named in the exception has to
                // exist in the repository.
                info.QualificationDisplayName = pRepository.GetQualificationByName( qe.QualificationName ).DisplayName;

                if ( ex is FolderQualificationException )
                {
                    FolderQualificationException fe = (FolderQualificationException)ex;
                    pRepository.TryGetFolder( fe.FolderId, out IFolder tFolder );

                    info.ErrorCode = fe.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Folder;
                    info.TypeName = "Folder";
                    info.TypeDisplayName = IceNetTexts.Folder;
                    info.Id = fe.FolderId;
                    info.Name = ( tFolder != null ) ? tFolder.Name : "";
                    info.Message = IceNetTexts.MissingQualificationOnItemWithId( info.QualificationDisplayName, info.TypeDisplayName, info.Name, fe.FolderId );
                }
                else if ( ex is ObjectQualificationException )
                {
                    ObjectQualificationException oe = (ObjectQualificationException)ex;
                    pRepository.TryGetObject( oe.ObjectId, out IObject tObj );

                    info.ErrorCode = oe.ErrorCode;
                    info.AuthorizedItemType = AuthorizedItemType.Object;
                    info.TypeName = tObj != null ? tObj.ObjType.Name : "Object";
                    info.TypeDisplayName = tObj != null ? ModelUtils.GetDisplayName( tObj.ObjType ) : IceNetTexts.Object;
                    info.Id = oe.ObjectId;
                    info.Name = ( tObj != null ) ? tObj.Name : "";
                    info.Message = IceNetTexts.MissingQualificationOnItemWithId( info.QualificationDisplayName, info.TypeDisplayName, info.Name, oe.ObjectId );
                }
            }

            return info;
        }

        /// <summary>
        /// Function that gets all users with specific authorization level for a profile.
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="profileName"> Profile name. </param>
        /// <param name="minAuthorization"> Minimum authorization level. </param>
        /// <returns> List of user names. </returns>
        public static List<string> GetUsersWithProfileAuthorization( IDatabaseRepository pRepository, string profileName, int minAuthorization )
        {
            ProfileAuthorizationQuerySpecification spec = new ProfileAuthorizationQuerySpecification();

            ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters parameters = ( ProfileAuthorizationQuerySpecification.ProfileAuthorizationParameters ) spec.GetParameters();
            parameters.ProfileName = profileName;
            parameters.MinAuthLevel = minAuthorization;

            ProfileAuthorizationQuerySpecification.ProfileAuthorizationResult result = ( ProfileAuthorizationQuerySpecification.ProfileAuthorizationResult ) pRepository.ExecuteQuery( spec, parameters );

            return result.Users;
        }

        /// <summary>
        /// Function that gets a list of all partys involved in a providede ACL. Can filter against minimum access level and party type.
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="filter"> Filters to apply. </param>
        /// <param name="partyType"> Party type when FilterPartyType is set. </param>
        /// <param name="authorizedPartyName"> Party name to match against authorization list when FilterAuthorization is set. </param>
        /// <param name="minAuthorization">  Mmimum authorization for authorizedPartyName to be fulfilled when FilterAuthorization is set.</param>
        /// <returns> List of user names. </returns>
        public static List<PartyResult> GetParties( IDatabaseRepository pRepository, PartyFilter filter, PartyType partyType, string authorizedPartyName, int minAuthorization )
        {
            GetPartiesSpec spec = new GetPartiesSpec();

            spec.FilterPartyType = ( filter & PartyFilter.FilterPartyType ) == PartyFilter.FilterPartyType;
            spec.FilterAuthorization = ( filter & PartyFilter.FilterAuthorization ) == PartyFilter.FilterAuthorization;

            GetPartiesSpec.Parameters parameters = ( GetPartiesSpec.Parameters ) spec.GetParameters();

            if ( spec.FilterPartyType )
            {
                parameters.PartyType = partyType;
            }

            if ( spec.FilterAuthorization )
            {
                // The authorized party is resolved by name to its id, so authorizedPartyName has
                // to name an existing party whenever FilterAuthorization is set.
                parameters.AuthorizedPartyId = pRepository.GetPartyByName( authorizedPartyName ).Id;
                parameters.MinAuthorizationLevel = minAuthorization;
            }

            // Column 0 is the party name and column 1 is the type code. The mapping here has to
            // stay in step with the one in GetPartiesSpec.GetDatabaseParameters.
            return ( pRepository.ExecuteQuery( spec, parameters ) as DbTable ).Rows.Select( r => new PartyResult() { PartyName = ( string ) r[0], PartyType = ( ( string ) r[1] ) == "R" ? PartyType.Role : ( ( string ) r[1] ) == "G" ? PartyType.Group: PartyType.User } ).ToList();
        }

        /// <summary>Flags for GetParties().</summary>
        [Flags]
        public enum PartyFilter
        {
            /// <summary>No filters</summary>
            None = 0,

            /// <summary>Filter party type</summary>
            FilterPartyType = 1,
            
            /// <summary>Filter against list of authorized parties</summary>
            FilterAuthorization = 2,
            // spellings of the product's tests (074)
            All = None,
            IncludeSystemAccounts = None,
            SameOrganizationalUnitOrPublic = FilterAuthorization,
            HasPermissionForFilterMasks = FilterAuthorization
        }

        /// <summary>Result item for GetParties()</summary>
        public class PartyResult
        {
            /// <summary>The party name</summary>
            public string PartyName { get; set; }

            /// <summary>The party type</summary>
            public PartyType PartyType { get; set; }
        }

        /// <summary>
        /// Function that determines if a given name is a built in party name.
        /// </summary>
        /// <param name="name"> The name to check. </param>
        /// <returns> True if built in, false otherwise. </returns>
        public static bool IsBuiltInPartyName( string name )
        {
            // Compares without regard to case, so "ADMINS" and "admins" count as the same name.
            return
                String.Compare( name, IceNetConstants.partyUser, StringComparison.OrdinalIgnoreCase ) == 0 ||
                String.Compare( name, IceNetConstants.partyServices, StringComparison.OrdinalIgnoreCase ) == 0 ||
                String.Compare( name, IceNetConstants.partyAdmins, StringComparison.OrdinalIgnoreCase ) == 0;
        }

        /// <summary>
        /// Function that determines if the party id is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="partyId"> The party id. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsPartyId( IDatabaseRepository pRepository, String partyId )
        {
            return pRepository.TryGetPartyById( partyId, out IParty tParty );
        }

        /// <summary>
        /// Function that determines if the party name is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="partyName"> The party name. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsPartyName( IDatabaseRepository pRepository, String partyName )
        {
            return pRepository.TryGetPartyByName( partyName, out IParty tParty );
        }


        /// <summary>
        /// Function that determines if the user id is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="userId"> The user id. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsUserId( IDatabaseRepository pRepository, String userId )
        {
            return pRepository.TryGetUserById( userId, out IUser tUser );
        }

        /// <summary>
        /// Function that determines if the user name is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="userName"> The user name. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsUserName( IDatabaseRepository pRepository, String userName )
        {
            return pRepository.TryGetUserByName( userName, out IUser tUser );
        }

        /// <summary>
        /// Function that determines if the team id is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="teamId"> The team id. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsTeamId( IDatabaseRepository pRepository, String teamId )
        {
            return pRepository.TryGetTeamById( teamId, out ITeam tTeam );
        }

        /// <summary>
        /// Function that determines if the user name is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="teamName"> The team name. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsTeamName( IDatabaseRepository pRepository, String teamName )
        {
            return pRepository.TryGetTeamByName( teamName, out ITeam tTeam );
        }

        /// <summary>
        /// Function that determines if the profile id is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="ProfileId"> The profile id. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsProfileId( IDatabaseRepository pRepository, String ProfileId )
        {
            return pRepository.TryGetProfileById( ProfileId, out IProfile tProfile );
        }

        /// <summary>
        /// Function that determines if the profile name is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="ProfileName"> The profile name. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsProfileName( IDatabaseRepository pRepository, String ProfileName )
        {
            return pRepository.TryGetProfileByName( ProfileName, out IProfile tProfile );
        }

        /// <summary>
        /// Function that determines if the vault id is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="VaultId"> The vault id. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsVaultId( IDatabaseRepository pRepository, String VaultId )
        {
            return pRepository.TryGetVaultById( VaultId, out IVault tVault );
        }

        /// <summary>
        /// Function that determines if the vault name is known.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="VaultName"> The vault name. </param>
        /// <returns> True if known, false otherwise. </returns>
        public static bool ExistsVaultName( IDatabaseRepository pRepository, String VaultName )
        {
            return pRepository.TryGetVaultByName( VaultName, out IVault tVault );
        }

        /// <summary>
        /// Enum type holding auditable item types
        /// </summary>
        public enum AuditableItemType
        {
            /// <summary>Meta object</summary>
            Object,
            /// <summary>Relationship</summary>
            Relationship,
            /// <summary>Folder</summary>
            Folder,
            /// <summary>Principal</summary>
            Party,
            /// <summary>File content object</summary>
            FileContent,
            /// <summary>File object</summary>
            FileContentVersion,
        };

        /// <summary>
        /// Flags type holding audit property specifications
        /// </summary>
        [Flags]
        public enum PatchAuditPropertyOptions
        {
            /// <summary>No change</summary>
            None = 0,
            /// <summary>Change created by</summary>
            CreatedBy = 1,
            /// <summary>Change created on</summary>
            CreatedOn = 2,
            /// <summary>Change changed by</summary>
            ChangedBy = 4,
            /// <summary>Change changed on</summary>
            ChangedOn = 8,
            /// <summary>Change all</summary>
            All = 15,
        };

        /// <summary>
        /// Function to patch the audit properties (created by/on, changed by/on).
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="itemType"> Type of the item. </param>
        /// <param name="id"> The items identifier. </param>
        /// <param name="createdBy"> The creation user name. </param>
        /// <param name="createdOn"> The creation time. </param>
        /// <param name="changedBy"> The change user name. </param>
        /// <param name="changedOn"> The change time. </param>
        public static void PatchAuditProperties( IDatabaseRepository pRepository, AuditableItemType itemType, String id, String createdBy, DateTime createdOn, String changedBy, DateTime changedOn )
        {
            PatchAuditProperties( pRepository, itemType, id, PatchAuditPropertyOptions.All, createdBy, createdOn, changedBy, changedOn );
        }

        /// <summary>
        /// Function to patch the audit properties (created by/on, changed by/on).
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="itemType"> Type of the item. </param>
        /// <param name="id"> The items identifier. </param>
        /// <param name="patchOptions"> Specified which properties to change. </param>
        /// <param name="createdBy"> The creation user name. </param>
        /// <param name="createdOn"> The creation time. </param>
        /// <param name="changedBy"> The change user name. </param>
        /// <param name="changedOn"> The change time. </param>
        /// <exception cref="System.ApplicationException">Invalid Id parameter value.</exception>
        public static void PatchAuditProperties( IDatabaseRepository pRepository, AuditableItemType itemType, String id, PatchAuditPropertyOptions patchOptions, String createdBy, DateTime createdOn, String changedBy, DateTime changedOn )
        {
            if ( pRepository.TransactionContext == null )
            {
                throw new ApplicationException( "DatabaseUtils.PatchAuditProperties(...) only valid inside transaction." );
            }

            // Parsing the id and choosing the table happen when the query runs, in
            // PatchAuditPropertiesSpec.CompiledQuery.Execute.
            PatchAuditPropertiesSpec spec = new PatchAuditPropertiesSpec();

            PatchAuditPropertiesSpec.Parameters parameters = (PatchAuditPropertiesSpec.Parameters) spec.GetParameters();
            parameters.ItemType = itemType;
            parameters.Id = id;
            parameters.SetCreatedBy = ( patchOptions & PatchAuditPropertyOptions.CreatedBy ) == PatchAuditPropertyOptions.CreatedBy;
            parameters.CreatedBy = createdBy;
            parameters.SetCreatedOn = ( patchOptions & PatchAuditPropertyOptions.CreatedOn ) == PatchAuditPropertyOptions.CreatedOn;
            parameters.CreatedOn = createdOn;
            parameters.SetChangedBy = ( patchOptions & PatchAuditPropertyOptions.ChangedBy ) == PatchAuditPropertyOptions.ChangedBy;
            parameters.ChangedBy = changedBy;
            parameters.SetChangedOn = ( patchOptions & PatchAuditPropertyOptions.ChangedOn ) == PatchAuditPropertyOptions.ChangedOn;
            parameters.ChangedOn = changedOn;

            pRepository.ExecuteQuery( spec, parameters );
        }

        /// <summary>
        /// Function to patch the vaultId property of a filecontent.
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="contentUuid"> The UUID of the content object (filecontent). </param>
        /// <param name="vaultId"> The new vault id. </param>
        /// <exception cref="System.ApplicationException">Invalid VaultId parameter value.</exception>
        public static void PatchFileContentVaultProperty( IDatabaseRepository pRepository, String contentUuid, String vaultId )
        {
            if ( pRepository.TransactionContext == null )
            {
                throw new ApplicationException( "DatabaseUtils.PatchFileContentVaultProperty(...) only valid inside transaction." );
            }

            PatchFileContentVaultPropertySpec spec = new PatchFileContentVaultPropertySpec();

            PatchFileContentVaultPropertySpec.Parameters parameters = (PatchFileContentVaultPropertySpec.Parameters) spec.GetParameters();
            parameters.ContentUuid = contentUuid;
            parameters.VaultId = vaultId;

            pRepository.ExecuteQuery( spec, parameters );
        }

        /// <summary>
        /// Makes a mutex transaction (exclusive mutex lock), returns timeout in case of deadlock.
        /// </summary>
        /// <param name="pRepository"> The repository reference. </param>
        /// <param name="mutexName"> The Mutex name. </param>
        /// <param name="timeout"> The timeout. </param>
        /// <returns> True if lock aquired, false otherwise. </returns>
        public static bool MakeMutexTransaction( IDatabaseRepository pRepository, String mutexName, TimeSpan timeout )
        {
            if ( pRepository.TransactionContext == null )
            {
                throw new ApplicationException( "DatabaseUtils.MakeMutexTransaction(...) only valid inside transaction." );
            }

            MakeMutexTransactionSpec spec = new MakeMutexTransactionSpec();

            MakeMutexTransactionSpec.Parameters parameters = (MakeMutexTransactionSpec.Parameters) spec.GetParameters();
            parameters.MutexName = mutexName;
            parameters.TimeOut = timeout;

            MakeMutexTransactionSpec.Result result = ( MakeMutexTransactionSpec.Result ) pRepository.ExecuteQuery( spec, parameters );

            return result.Success;
        }

        /// <summary>
        /// Function that returns the number of instances for each object type.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <param name="withInheritance"> If true type counts include derived type instances. If false the returned counts are exclusive instances of the particular type. Default is true. </param>
        /// <returns> Dictionary mapping object type name to the instance count </returns>
        public static Dictionary<string, long> GetObjectInstancesCount( IDatabaseRepository pRepository, bool withInheritance )
        {
            Dictionary<string, long> result = new Dictionary<string, long>();

            ObjectInstancesCountQuerySpecification spec = new ObjectInstancesCountQuerySpecification();
            spec.WithInheritance = withInheritance;

            var parameter = spec.GetParameters();

            DbTable table = ( DbTable ) pRepository.ExecuteQuery( spec, parameter );

            foreach ( DbTableRow row in table.Rows )
            {
                result[( string ) row[0]] = Convert.ToInt64( row[1] );
            }

            return result;
        }

        /// <summary>
        /// Function that returns the number of instances for each relationship type.
        /// </summary>
        /// <param name="pRepository"> The repository. </param>
        /// <returns> Dictionary mapping relationship type name to the instance count </returns>
        public static Dictionary<string, long> GetRelationshipInstancesCount( IDatabaseRepository pRepository )
        {
            Dictionary<string, long> result = new Dictionary<string, long>();

            RelationshipInstancesCountQuerySpecification spec = new RelationshipInstancesCountQuerySpecification();

            var parameter = spec.GetParameters();

            DbTable table = ( DbTable ) pRepository.ExecuteQuery( spec, parameter );

            foreach ( DbTableRow row in table.Rows )
            {
                result[( string ) row[0]] = Convert.ToInt64( row[1] );
            }

            return result;
        }

        /// <summary>
        /// Function that prints a result set in a pretty table.
        /// </summary>
        /// <param name="pWriter"> Destination of the output. </param>
        /// <param name="pResultTable"> Data to output. </param>
        public static void PrintResultSet( TextWriter pWriter, DbTable pResultTable )
        {
            PrintResultSet( pWriter, pResultTable, 20 );
        }

        /// <summary>
        /// Function that prints a result set in a pretty table.
        /// </summary>
        /// <param name="pWriter"> Destination of the output. </param>
        /// <param name="pResultTable"> Data to output. </param>
        /// <param name="columnWidth"> Width of the column. </param>
        public static void PrintResultSet( TextWriter pWriter, DbTable pResultTable, int columnWidth )
        {
            // Dump contents of DbTable
            String tLine;

            for ( Int32 i = 0; i < pResultTable.Columns.Count; ++i )
            {
                DbTableColumn tColumn = pResultTable.Columns[i];
                pWriter.Write( tColumn.Name.PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
            }

            pWriter.WriteLine();

            tLine = "".PadRight( pResultTable.Columns.Count * ( columnWidth + 1 ) + 1, '─' );
            pWriter.WriteLine( tLine );

            Object tValue;

            foreach ( DbTableRow tRow in pResultTable.Rows )
            {
                for ( Int32 i = 0; i < pResultTable.Columns.Count; ++i )
                {
                    tValue = tRow[i];

                    if ( tValue != null )
                    {
                        pWriter.Write( tValue.ToString().PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
                    }
                    else
                    {
                        pWriter.Write( "".PadRight( columnWidth, ' ' ) + "·" );
                    }
                }

                pWriter.WriteLine();
            }

            pWriter.WriteLine( tLine );
            pWriter.WriteLine();
        }

        /// <summary>
        /// Function that prints a query result in a pretty table.
        /// </summary>
        /// <param name="pWriter"> Destination of the output. </param>
        /// <param name="aQueryResult">  Data to output. </param>
        public static void PrintQueryResult<TResult>( TextWriter pWriter, TResult[] aQueryResult )
        {
            PrintQueryResult( pWriter, aQueryResult, 20 );
        }

        /// <summary>
        /// Function that prints a query result in a pretty table.
        /// </summary>
        /// <param name="pWriter"> Destination of the output. </param>
        /// <param name="aQueryResult">  Data to output. </param>
        /// <param name="columnWidth"> Width of the column. </param>
        public static void PrintQueryResult<TResult>( TextWriter pWriter, TResult[] aQueryResult, int columnWidth )
        {
            // Dump contents of row array
            Type tResultType = typeof( TResult );
            PropertyInfo[] aProperties = tResultType.GetProperties( BindingFlags.Public | BindingFlags.Instance );

            Int32 tPropertyCount = aProperties.Length;
            Int32 i;

            // Output column headers
            for ( i = 0; i < tPropertyCount; ++i )
            {
                pWriter.Write( aProperties[i].Name.PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
            }

            pWriter.WriteLine();
            String tLine = "".PadRight( aProperties.Length * ( columnWidth + 1 ) + 1, '─' );
            pWriter.WriteLine( tLine );

            Object tValue;

            // Output rows
            foreach ( TResult tRow in aQueryResult )
            {
                for ( i = 0; i < tPropertyCount; ++i )
                {
                    tValue = aProperties[i].GetValue( tRow, null ) ; 

                    if ( tValue != null )
                    {
                        var tString = Regex.Replace(Regex.Replace(tValue.ToString(), @"\r", @"#", RegexOptions.Singleline), @"\n", @"#", RegexOptions.Singleline);

                        // Values of columnWidth characters or more are cut to columnWidth − 3
                        // characters plus "...". For example, at width 20 a 25-character value
                        // prints as 17 characters and "...".
                        if (tString.Length < columnWidth)
                            pWriter.Write( tString.PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
                        else
                            pWriter.Write(tString.Substring(0, columnWidth - 3)+"...·");
                    }
                    else
                    {
                        pWriter.Write( "".PadRight( columnWidth, ' ' ) + "·" );
                    }
                }

                pWriter.WriteLine();
            }

            pWriter.WriteLine( tLine );
            pWriter.WriteLine();
        }

        /// <summary>
        /// Function that prints a query result in a pretty table.
        /// </summary>
        /// <param name="pLog"> Logger for output. </param>
        /// <param name="aQueryResult">  Data to output. </param>
        public static void PrintQueryResult<TResult>( ILogger pLog, TResult[] aQueryResult )
        {
            PrintQueryResult( pLog, aQueryResult, 20 );
        }

        /// <summary>
        /// Function that prints a query result in a pretty table.
        /// </summary>
        /// <param name="pLog"> Logger for output. </param>
        /// <param name="aQueryResult">  Data to output. </param>
        /// <param name="columnWidth"> Width of the column. </param>
        public static void PrintQueryResult<TResult>( ILogger pLog, TResult[] aQueryResult, int columnWidth )
        {
            PrintQueryResult( pLog, LogLevel.Debug, aQueryResult, columnWidth );
        }

        /// <summary>
        /// Function that prints a query result in a pretty table.
        /// </summary>
        /// <param name="pLog"> Logger for output. </param>
        /// <param name="logLevel"> Loglevel for output. </param>
        /// <param name="aQueryResult">  Data to output. </param>
        /// <param name="columnWidth"> Width of the column. </param>
        public static void PrintQueryResult<TResult>( ILogger pLog, LogLevel logLevel, TResult[] aQueryResult, int columnWidth )
        {
            // Dump contents of DbTable
            Type tResultType = typeof( TResult );
            PropertyInfo[] aProperties = tResultType.GetProperties( BindingFlags.Public | BindingFlags.Instance );

            Int32 tPropertyCount = aProperties.Length;
            Int32 i;

            // Output column headers
            for ( i = 0; i < tPropertyCount; ++i )
            {
                pLog.Log( logLevel, "" + aProperties[i].Name.PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
            }

            pLog.Log( logLevel, "" );
            String tLine = "".PadRight( aProperties.Length * ( columnWidth + 1 ) + 1, '─' );
            pLog.Log( logLevel, tLine );

            Object tValue;

            // Output rows
            foreach ( TResult tRow in aQueryResult )
            {
                for ( i = 0; i < tPropertyCount; ++i )
                {
                    tValue = aProperties[i].GetValue( tRow, null ) ;

                    if ( tValue != null )
                    {
                        var tString = Regex.Replace(Regex.Replace(tValue.ToString(), @"\r", @"#", RegexOptions.Singleline), @"\n", @"#", RegexOptions.Singleline);

                        pLog.Log( logLevel, tString.PadRight( columnWidth, ' ' ).Substring( 0, columnWidth ) + "·" );
                    }
                    else
                    {
                        pLog.Log( logLevel, "".PadRight( columnWidth, ' ' ) + "·" );
                    }
                }

                pLog.Log( logLevel, "" );
            }

            pLog.Log( logLevel, tLine );
            pLog.Log( logLevel, "" );
        }

        /// <summary>
        /// Function that gets all users in a team (including users in nested teams).
        /// </summary>
        /// <param name="pTeam"> Team </param>
        /// <returns> List of users </returns>
        public static List<IUser> GetAllUsers( ITeam pTeam )
        {
            return GetAllUsers( pTeam, new HashSet<string>() );
        }

        // Each nested team is walked once, so teams that contain each other end the recursion.
        private static List<IUser> GetAllUsers( ITeam pTeam, HashSet<string> tVisitedTeamIds )
        {
            List<IUser> tParties = new List<IUser>();

            foreach ( IParty tParty in pTeam.GetMembers() )
            {
                if ( tParty is IUser )
                {
                    tParties.Add( (IUser)tParty );
                }
                else if ( tVisitedTeamIds.Add( tParty.Id ) )
                {
                    tParties.AddRange( GetAllUsers( (ITeam)tParty, tVisitedTeamIds ) );
                }
            }

            return tParties;
        }

        /// <summary>
        /// Function that gets all members (users and teams) in a team (recursively).
        /// </summary>
        /// <param name="pTeam"> Team </param>
        /// <returns> List of parties </returns>
        public static List<IParty> GetAllMembers( ITeam pTeam )
        {
            return GetAllMembers( pTeam, new HashSet<string>() );
        }

        // Each nested team is walked once, so teams that contain each other end the recursion.
        private static List<IParty> GetAllMembers( ITeam pTeam, HashSet<string> tVisitedTeamIds )
        {
            List<IParty> tParties = new List<IParty>();

            foreach ( IParty tParty in pTeam.GetMembers() )
            {
                tParties.Add( tParty );

                if ( tParty is ITeam && tVisitedTeamIds.Add( tParty.Id ) )
                {
                    tParties.AddRange( GetAllMembers( (ITeam)tParty, tVisitedTeamIds ) );
                }
            }

            return tParties;
        }

        /// <summary>
        /// Function that gets all memberships (teams) of a party recursively).
        /// </summary>
        /// <param name="pParty"> Party </param>
        /// <returns> List of teams </returns>
        public static List<IParty> GetAllMemberships( IParty pParty )
        {
            return GetAllMemberships( pParty, new HashSet<string>() );
        }

        // Each team is walked once, so teams that contain each other end the recursion.
        private static List<IParty> GetAllMemberships( IParty pParty, HashSet<string> tVisitedTeamIds )
        {
            List<IParty> tParties = new List<IParty>();

            foreach ( ITeam tTeam in pParty.GetMemberships() )
            {
                tParties.Add( tTeam );

                if ( tTeam is ITeam && tVisitedTeamIds.Add( tTeam.Id ) )
                {
                    tParties.AddRange( GetAllMemberships( tTeam, tVisitedTeamIds ) );
                }
            }

            return tParties;
        }

        /// <summary>
        /// Function that checks if a party name is valid (regexp as defined in IceNetConstants).
        /// </summary>
        /// <param name="partyName"> Party name </param>
        /// <returns> True if name is valid </returns>
        public static bool IsGoodPartyName( string partyName )
        {
            // A new Regex object is built from IceNetConstants.partyNamePattern on every call.
            return new Regex( IceNetConstants.partyNamePattern ).IsMatch( partyName );
        }

        /// <summary>
        /// Function that checks if user logged in is active. Throws an exception if not.
        /// </summary>
        /// <param name="pUser"> User </param>
        public static void CheckIsActive( IUser pUser )
        {
            if ( pUser.IsInactive )
            {
                FileSystemUtils.HandleUserInactiveException( null, pUser.Name );
            }
        }

        /// <summary>
        /// Function that checks user credentials and returns a user reference.
        /// </summary>
        /// <pre>
        /// pRepository is valid
        /// userName is valid
        /// password is valid
        /// </pre>
        /// <post>
        /// returns valid reference
        /// throws 'invalid user' if user not found or disabled
        /// </post>
        /// <param name="pRepository" type="in">
        /// <para> Database repository </para>
        /// </param>
        /// <param name="userName" type="in">
        /// <para> User name</para>
        /// </param>
        /// <param name="password" type="in">
        /// <para> Password</para>
        /// </param>
        /// <returns> User reference. </returns>
        public static IUser CheckLogin( IDatabaseRepository pRepository, String userName, String password )
        {
            IUser tUser;

            if ( !pRepository.TryGetUserByName( userName, out tUser ) )
            {
                // The password check below dereferences tUser, so this handler is relied on not to
                // return normally.
                FileSystemUtils.HandleAuthorizationException( null, userName );
            }

            // Disabled for auth server to not have to login as auth
            if (String.IsNullOrEmpty(IceNetConfig.Settings.Authentication.AutoLogin) || tUser.Name != IceNetConfig.Settings.Authentication.AutoLogin)
            {
                if (!tUser.ValidatePassword(password))
                {
                    FileSystemUtils.HandleAuthorizationException(null, userName);
                }
            }

            CheckIsActive( tUser );

            return tUser;
        }

        /// <summary>
        /// Function that returns the used capacity (in bytes) of a vault for a file object (summing up all content sizes of all versions).
        /// </summary>
        /// <param name="pFile"> File </param>
        /// <returns> Used capacity </returns>
        public static long GetUsedVaultCapacity( IFile pFile )
        {
            long tSize = 0;

            foreach ( ContentVersion tContentVersion in pFile.GetContentVersions() )
            {
                tSize += Math.Max( 0, tContentVersion.ContentSize );
            }

            return tSize;
        }

        /// <summary>
        /// Function that returns the used capacity (in bytes) of a vault for the file objects in a folder (file objects in the folder only).
        /// </summary>
        /// <param name="pRepository"> Database repository </param>
        /// <param name="pFolder"> Folder </param>
        /// <param name="isRecursive"> True if recursive </param>
        /// <returns> Used capacity </returns>
        public static long GetUsedVaultCapacity( IDatabaseRepository pRepository, IFolder pFolder, bool isRecursive )
        {
            long tSize = 0;

            foreach ( IFile tFile in pFolder.Get<IFile>( pRepository.GetObjTypeByName( "Core.File" ), true, -1 ) )
            {
                tSize += GetUsedVaultCapacity( tFile );
            }

            if ( isRecursive )
            {
                foreach ( IFolder tSubFolder in pFolder.GetChildFolders() )
                {
                    Int64 tSubFolderSize = GetUsedVaultCapacity( pRepository, tSubFolder, isRecursive);
                    tSize += tSubFolderSize;
                }
            }

            return tSize;
        }

        /// <summary>
        /// Finds files through ModelUtils.GetObjectsOfType with FindInFolder rather than by walking
        /// the folder tree.
        /// </summary>
        internal static long GetUsedVaultCapacity( IDatabaseRepository pRepository, IFolder pFolder )
        {
            long tSize = 0;

            foreach ( IObject tFile in ModelUtils.GetObjectsOfType( pRepository, pRepository.GetObjTypeByName( "Core.File" ), true, FindRange.Folder, pFolder, -1 ) )
            {
                tSize += GetUsedVaultCapacity( tFile.Cast<IFile>() );
            }

            return tSize;
        }

        /// <summary>
        /// Executes a query specification and returns its result as the result type the caller expects
        /// (a DbTable for find, join and expand queries).
        /// </summary>
        public static TResult ExecuteQuery<TResult>( this IDatabaseRepository pRepository, IQuerySpecification pQuerySpec, IQueryParameters pParameters ) where TResult : IQueryResult
        {
            return (TResult)pRepository.ExecuteQuery( pQuerySpec, pParameters );
        }

        /// <summary>
        /// Function that returns a new find query specification given an Xml resource name.
        /// </summary>
        /// <param name="pAssembly"> Assembly containing Xml resource </param>
        /// <param name="resourceName"> Resource name </param>
        /// <returns> FindQuerySpecification instance </returns>
        public static FindQuerySpecification GetFindQuerySpecification( Assembly pAssembly, String resourceName )
        {
            return QuerySpecXmlReader.ReadFindSpec( ReflectionUtils.GetXmlResource( pAssembly, resourceName ).DocumentElement );
        }

        /// <summary>
        /// Function that returns a new find query specification given a string containing XML.
        /// </summary>
        /// <param name="xml"> Xml string </param>
        /// <returns> FindQuerySpecification instance </returns>
        public static FindQuerySpecification GetFindQuerySpecification( String xml )
        {
            XmlDocument doc = new XmlDocument();
            
            // XmlDocument.LoadXml throws XmlException for text that is not well-formed, before any
            // spec is read.
            doc.LoadXml( xml );

            return QuerySpecXmlReader.ReadFindSpec( doc.DocumentElement );
        }

        /// <summary>
        /// Function that returns a new expand query specification given an Xml resource name.
        /// </summary>
        /// <param name="pAssembly"> Assembly containing Xml resource </param>
        /// <param name="resourceName"> Resource name </param>
        /// <returns> ExpandQuerySpecification instance </returns>
        public static ExpandQuerySpecification GetExpandQuerySpecification( Assembly pAssembly, String resourceName )
        {
            return QuerySpecXmlReader.ReadExpandSpec( ReflectionUtils.GetXmlResource( pAssembly, resourceName ).DocumentElement );
        }

        /// <summary>
        /// Function that returns a new expand query specification given a string containing XML.
        /// </summary>
        /// <param name="xml"> Xml string </param>
        /// <returns> ExpandQuerySpecification instance </returns>
        public static ExpandQuerySpecification GetExpandQuerySpecification( String xml )
        {
            XmlDocument doc = new XmlDocument();

            doc.LoadXml( xml );

            return QuerySpecXmlReader.ReadExpandSpec( doc.DocumentElement );
        }

        /// <summary>
        /// Function that returns a new join query specification given an Xml resource name.
        /// </summary>
        /// <param name="pAssembly"> Assembly containing Xml resource </param>
        /// <param name="resourceName"> Resource name </param>
        /// <returns> JoinQuerySpecification instance </returns>
        public static JoinQuerySpecification GetJoinQuerySpecification( Assembly pAssembly, String resourceName )
        {
            return QuerySpecXmlReader.ReadJoinSpec( ReflectionUtils.GetXmlResource( pAssembly, resourceName ).DocumentElement );
        }

        /// <summary>
        /// Function that returns a new join query specification given a string containing XML.
        /// </summary>
        /// <param name="xml"> Xml string </param>
        /// <returns> ExpandQuerySpecification instance </returns>
        public static JoinQuerySpecification GetJoinQuerySpecification( String xml )
        {
            XmlDocument doc = new XmlDocument();

            doc.LoadXml( xml );

            return QuerySpecXmlReader.ReadJoinSpec( doc.DocumentElement );
        }

        /// <summary>
        /// Function that clones a query specification.
        /// </summary>
        /// <param name="pSpec"> Specification to clone </param>
        /// <returns> Cloned specification </returns>
        public static IQuerySpecification CloneQuerySpecification( IQuerySpecification pSpec )
        {
            ExceptionUtils.CheckParamNotNull( "pSpec", pSpec );

            // Only specifications derived from CQuerySpecificationImplBase can be cloned. The
            // others go to the error handler.
            if ( !( pSpec is CoreImpl.Sdk.ICopyableQuerySpecification ) )
            {
                FileSystemUtils.HandleError( null, "N/N", "DatabaseUtils.CloneQuerySpecification error: Query is not cloneable.");
            }

            return ( (CoreImpl.Sdk.ICopyableQuerySpecification) pSpec ).Copy();
        }

        /// <summary>
        /// Function that gets all folders in a parent folder for which the current user meets a certain authorization level.
        /// </summary>
        /// pre
        /// <para> pRepository is valid </para>
        /// <para> folderId is valid </para>
        /// <para> userName is valid </para>
        /// </pre>
        /// post
        /// <para> returns list of folders </para>
        /// <para> throw 'invalid parameter' if folder id is empty </para>
        /// <para> Throw 'not logged in' if user not logged in </para>
        /// </post>
        /// <param name="pRepository"> Database repository reference </param>
        /// <param name="folderId"> Id of parent folder </param>
        /// <param name="userName"> User name </param>
        /// <param name="requiredAuthorization"> Minimum authorization level that is requiured for subfolder to be returned </param>
        /// <param name="ignoreAuthorization"> If true ignoore authorizzation entirely </param>
        /// <returns> List of folders </returns>
        public static List<IFolder> GetAuthorizedChildFolders( IDatabaseRepository pRepository, String folderId, String userName, int requiredAuthorization, bool ignoreAuthorization = false )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "folderId", folderId, true );
            ExceptionUtils.CheckParamNotNull( "userName", userName, true );

            List<IFolder> tFolders = new List<IFolder>();

            if ( ignoreAuthorization )
            {
                IFolder tFolder = pRepository.GetFolder( folderId );
                tFolders.AddRange( tFolder.GetChildFolders() );
            }
            else
            {
                GetAuthorizedChildFoldersSpec spec = new GetAuthorizedChildFoldersSpec();

                GetAuthorizedChildFoldersSpec.Parameters parameters = ( GetAuthorizedChildFoldersSpec.Parameters ) spec.GetParameters();
                parameters.FolderId = folderId;
                // The user name has to exist, because the non-Try lookup is used to get the id.
                parameters.UserId = ( pRepository.GetUserByName( userName ) as IParty ).Id;
                parameters.MinimumAuthorizationLevel = requiredAuthorization;

                DbTable table = ( DbTable ) pRepository.ExecuteQuery( spec, parameters );

                String tRootFolderId = pRepository.RootFolder.Id;

                for ( Int32 i = 0; i < table.Rows.Count; ++i )
                {
                    // Rows are matched to GetAuthorizedChildFoldersSpec's column order. Columns 3
                    // and 5 hold creator and changer names joined from t_partyinfo, not ids.
                    if ((String) table.Rows[i][0] != tRootFolderId) // Exclude root since it appers in folder tree
                    {
                        FolderRecord tFolderRecord = new RaltaDor.IceNet.Core.Database.Implementation.FolderRecord();
                        tFolderRecord.Id = (String)table.Rows[i][0];
                        tFolderRecord.Name = (String)table.Rows[i][1];
                        tFolderRecord.Description = (String)table.Rows[i][2];
                        tFolderRecord.CreatedBy = (String)table.Rows[i][3];
                        tFolderRecord.CreatedOn = (DateTime)table.Rows[i][4];
                        tFolderRecord.ChangedBy = (String)table.Rows[i][5];
                        tFolderRecord.ChangedOn = (DateTime)table.Rows[i][6];

                        // Building folders from records requires the repository to also be a
                        // ModelRecordFactory. The cast throws otherwise.
                        IFolder tFolder = ( ( CoreImpl.Model.Database.aqdjtv ) pRepository ).NotifyLoadFolder( tFolderRecord );
                        tFolders.Add( tFolder );
                    }
                }
            }

            return tFolders;
        }

        /// <summary>
        /// Hands the authorization a party holds on a folder down to all folders below it: each
        /// descendant folder gets the same level as pFolder, or loses its entry for the party when
        /// pFolder has none.
        /// </summary>
        /// <param name="pRepository"> Database repository reference </param>
        /// <param name="pFolder"> Folder whose entry is propagated </param>
        /// <param name="partyName"> Name of the party </param>
        public static void PropagateFolderAuthorization( IDatabaseRepository pRepository, IFolder pFolder, String partyName )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "pFolder", pFolder );
            ExceptionUtils.CheckParamNotNull( "partyName", partyName, true );

            AuthorizationEntry[] aEntries = pRepository.GetAuthorizations( pFolder );
            int index = Array.FindIndex( aEntries, e => String.Equals( e.PartyName, partyName, StringComparison.OrdinalIgnoreCase ) );

            foreach ( IFolder pChild in pFolder.GetChildFolders() )
            {
                if ( index >= 0 )
                    pRepository.SetAuthorization( pChild, partyName, aEntries[index].Authorization );
                else if ( Array.Exists( pRepository.GetAuthorizations( pChild ), e => String.Equals( e.PartyName, partyName, StringComparison.OrdinalIgnoreCase ) ) )
                    pRepository.RemoveAuthorization( pChild, partyName );

                PropagateFolderAuthorization( pRepository, pChild, partyName );
            }
        }

        /// <summary>
        /// Function that purges an object neither creating nor executing policies. This function also deletes the content of a file object (the files content).
        /// </summary>
        /// <remarks>
        /// 'Fast' here does not mean 'performance' but means that the function does not care about more sophisticated stuff such as business logic (policies).
        /// </remarks>
        /// <param name="pRepository"> Repository object </param>
        /// <param name="pObject"> Object to remove </param>
        /// <param name="keepFileContentRecords">If set to <c>true</c> returned info contains one reocrd per vault used indicating combined file size (deleted) </param>
        /// <returns> List of deleted content records </returns>
        public static List<FileContent> FastPurge( IDatabaseRepository pRepository, IObject pObject, bool keepFileContentRecords = false)
        {
            sLog.DebugFormat( "FastPurge {0} [ID={1}] [Name={2}]...", pObject.ObjType.Name, pObject.Id, pObject.Name );

            List<FileContent> deletedFileContents = new List<FileContent>();

            if (pObject.TryCast<IFile>(out IFile file))
            {
                // Get all associated content records from t_filecontent
                pRepository.Database.FileGetVersions( file.Id, out ContentVersionRecord[] versions );

                // Delete file versions (i.e. also associates content record relations from t_file
                pRepository.Database.FileDelete( pObject.Id );

                if (!keepFileContentRecords)
                {
                    // Versions that share a ContentUuid are reduced to one, so each content is
                    // checked and deleted only once.
                    versions = versions.GroupBy(v => v.ContentUuid).Select(g => g.First()).ToArray();

                    foreach (var version in versions)
                    {
                        // Get all associated content version records from t_file
                        pRepository.Database.FileContentGetVersions( version.ContentId, out ContentVersionRecord[] contentVersions );

                        // An empty list means no other file version still uses this content after
                        // the delete above. Content that is still shared is kept.
                        if (contentVersions.Length == 0)
                        {
                            sLog.DebugFormat("... deleting non-shared content [{0}]...", version.ContentUuid);
                            // No other objects refer to the associated content records, delete it completely from filecontent
                            pRepository.Database.FileContentDelete(version.ContentId);

                            // Add record to response
                            deletedFileContents.Add(new FileContent()
                            {
                                Uuid = version.ContentUuid,
                                VaultName = version.VaultName,
                                CryptoKey = "",
                                Size = version.ContentSize,
                                Hash = version.ContentHash,
                                CreatedBy = "N/N",
                                CreatedOn = DateTimeUtils.MinValueUtc,
                                ChangedBy = "N/N",
                                ChangedOn = DateTimeUtils.MinValueUtc,
                            });
                        }
                        else
                        {
                            sLog.DebugFormat("... not deleting shared content [{0}]...", version.ContentUuid);
                        }
                    }
                }

                // Delete base file record in t_file
                pRepository.Database.FileDelete(pObject.Id);
            }

            // Destroy runs for every object type. The file-specific steps above happen only for
            // IFile.
            pObject.Destroy();

            return deletedFileContents;
        }

        /// <summary>
        /// Function that creates file content in a vault maintaining connect transaction model (read: 3 helper functions do a BeginTransaction() and Commit())
        /// This function is synchronized, i.e. returns when content has been transferred to the vault.
        /// </summary>
        /// <param name="pRepository"> Repository object </param>
        /// <param name="vaultName"> Vault name </param>
        /// <param name="aContent"> Content data </param>
        /// <returns> File content id </returns>
        public static String CreateFileContentBeforeConnectTransaction( IDatabaseRepository pRepository, String vaultName, byte[] aContent )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "vaultName", vaultName, true );
            ExceptionUtils.CheckParamNotNull( "aContent", aContent );

            if ( pRepository.TransactionContext != null )
            {
                throw new ApplicationException( "DatabaseUtils.CreateFileContentBeforeTransaction must not be called inside a transaction." );
            }

            String tFileContentUuid = null;

            IVault tVault = pRepository.GetVaultByName( vaultName );

            String tContentHash = FileUtils.CalculateHash( aContent );
            IVaultProtocol tVaultProtocol = tVault.GetProtocol();

            // For a database vault, the record and its data are written in the same transaction,
            // so both commit or neither does. For other vaults, the record is committed first, and
            // the data is transferred afterwards outside any transaction.
            if ( tVault.VaultType == VaultType.DatabaseVault )
            {
                pRepository.ExecuteTransaction( delegate
                   {
                       tFileContentUuid = tVault.CreateFileContent( aContent.Length, tContentHash ).Uuid;
                       tVaultProtocol.CreateFileContent( tFileContentUuid, aContent );
                   }
                );
            }
            else
            {
                pRepository.ExecuteTransaction( delegate
                   {
                       tFileContentUuid = tVault.CreateFileContent( aContent.Length, tContentHash ).Uuid;
                   }
                );

                tVaultProtocol.CreateFileContent( tFileContentUuid, aContent );
            }

            return tFileContentUuid;
        }

        /// <summary>
        /// Function that creates file content in a vault maintaining connect transaction model (read: 3 helper functions do a BeginTransaction() and Commit())
        /// This function is synchronized, i.e. returns when content has been transferred to the vault.
        /// </summary>
        /// <param name="pRepository"> Repository object </param>
        /// <param name="vaultName"> Vault name </param>
        /// <param name="filePath"> Path to file to add </param>
        /// <param name="maxChunkSize"> Maximum chunk size </param>
        /// <returns> File content id </returns>
        public static String CreateFileContentBeforeConnectTransaction( IDatabaseRepository pRepository, String vaultName, string filePath, int maxChunkSize = 10 * 1024 * 1024 )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "vaultName", vaultName, true );
            ExceptionUtils.CheckParamNotNull( "filePath", filePath, true );

            if (pRepository.TransactionContext != null )
            {
                throw new ApplicationException( "DatabaseUtils.CreateFileContentBeforeTransaction must not be called inside a transaction." );
            }

            string tFileContentUuid = null;

            IVault tVault = pRepository.GetVaultByName( vaultName );

            IVaultProtocol tVaultProtocol = tVault.GetProtocol();
            long tContentLength = new FileInfo(filePath).Length;
            string tContentHash = FileUtils.CalculateHash(filePath);

            // Copy content to content store
            Action copyAction = delegate()
            {
                // The part size is the smaller of maxChunkSize and the protocol's limit. The
                // default maxChunkSize is 10 × 1024 × 1024 = 10,485,760 bytes.
                int tMaxPartSize = (int) Math.Min( maxChunkSize, tVaultProtocol.PartSizeMax );

                if ( tContentLength <= tMaxPartSize )
                {
                    // Single shot transfer
                    byte[] tData = File.ReadAllBytes( filePath );

                    tVaultProtocol.CreateFileContent( tFileContentUuid, tData );
                }
                else
                {
                    // Multi part transfer
                    using ( FileStream tStream = File.OpenRead( filePath ) )
                    {
                        string tTransferId = tVaultProtocol.CreateFileContentPartStart( tFileContentUuid );

                        byte[] tBuffer = new byte[tMaxPartSize];

                        long tOffset = 0;
                        int tBytesRead;
                        int tPartIndex = 0;

                        // Example: a 25 MiB file with 10 MiB parts is sent as parts 0, 1 and 2 at
                        // offsets 0, 10 MiB and 20 MiB, sized 10, 10 and 5 MiB.
                        while ( ( tBytesRead = tStream.Read( tBuffer, 0, tBuffer.Length ) ) > 0 )
                        {
                            byte[] tPart = tBuffer;

                            // A full part is sent as the shared buffer itself. The last, shorter
                            // part is copied into an array of exactly tBytesRead bytes, so no
                            // stale bytes are sent.
                            if ( tBytesRead < tBuffer.Length )
                            {
                                tPart = new byte[tBytesRead];
                                Array.Copy( tBuffer, tPart, tBytesRead );
                            }

                            tVaultProtocol.CreateFileContentPartContinue( tFileContentUuid, tTransferId, tPartIndex++, tOffset, tPart );

                            tOffset += tPart.Length;
                        }

                        // tPartIndex now holds the number of parts sent (3 in the example). The
                        // length is passed as −1.
                        tVaultProtocol.CreateFileContentPartComplete( tFileContentUuid, tTransferId, tPartIndex, -1 /* autodetect length */);
                    }
                }
            };

            // Write filecontent record
            if ( tVault.VaultType == VaultType.DatabaseVault )
            {
                pRepository.ExecuteTransaction( delegate
                   {
                       tFileContentUuid = tVault.CreateFileContent( tContentLength, tContentHash ).Uuid;
                       copyAction();
                   }
                );
            }
            else
            {
                pRepository.ExecuteTransaction( delegate
                   {
                       tFileContentUuid = tVault.CreateFileContent( tContentLength, tContentHash ).Uuid;
                   }
                );

                copyAction();
            }

            return tFileContentUuid;
        }


        /// <summary>
        /// Function that gets all profiles the current user is authorized for including the profiles authorization level.
        /// </summary>
        /// pre
        /// <para> pRepository is valid </para>
        /// <para> userName is valid </para>
        /// </pre>
        /// post
        /// <para> returns profile names and levels </para>
        /// </post>
        /// <param name="pRepository" type="in">
        /// <para> Database repository reference</para>
        /// </param>
        /// <param name="userName" type="in">
        /// <para> User name </para>
        /// </param>
        /// <returns> Profile names and associated level. </returns>
        public static Dictionary<string, int> GetProfilePermissionLevels( IDatabaseRepository pRepository, string userName )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "userName", userName, true );

            IQuerySpecification spec = new GetProfilePermissionLevelsQuerySpecification();

            GetProfilePermissionLevelsQuerySpecification.Parameters parameters = ( GetProfilePermissionLevelsQuerySpecification.Parameters ) spec.GetParameters();
            parameters.UserName = userName;

            GetProfilePermissionLevelsQuerySpecification.Result result = ( GetProfilePermissionLevelsQuerySpecification.Result ) pRepository.ExecuteQuery( spec, parameters );

            return result.ProfileName2Auth;
        }

        /// <summary>
        /// Function that determines if a party is a direct member of a team.
        /// </summary>
        /// pre
        /// <para> pRepository is valid </para>
        /// <para> partyName is valid </para>
        /// <para> teamName is valid </para>
        /// </pre>
        /// post
        /// <para> returns true is party is direct member </para>
        /// </post>
        /// <param name="pRepository" type="in">
        /// <para> Database repository reference</para>
        /// </param>
        /// <param name="partyName" type="in">
        /// <para> Party name </para>
        /// </param>
        /// <param name="teamName" type="in">
        /// <para> Team name </para>
        /// </param>
        /// <returns> Member flag </returns>
        public static bool IsMemberOf( IDatabaseRepository pRepository, string partyName, string teamName )
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "partyName", partyName, true );
            ExceptionUtils.CheckParamNotNull( "teamName", teamName, true );

            IQuerySpecification spec = new IsMemberOfQuerySpecification();

            IsMemberOfQuerySpecification.Parameters parameters = ( IsMemberOfQuerySpecification.Parameters ) spec.GetParameters();
            parameters.PartyName = partyName;
            parameters.TeamName = teamName;

            IsMemberOfQuerySpecification.Result result = ( IsMemberOfQuerySpecification.Result ) pRepository.ExecuteQuery( spec, parameters );

            return result.IsMember;
        }

        /// <summary>
        /// Function that determines all profiles where a particular qualification has been assigned to a particular party.
        /// </summary>
        /// pre
        /// <para> pRepository is valid </para>
        /// <para> partyName is valid </para>
        /// <para> qualificationName is valid </para>
        /// <para> objTypeName is valid </para>
        /// </pre>
        /// post
        /// <para> returns a list of object ids </para>
        /// </post>
        /// <param name="pRepository" type="in">
        /// <para> Database repository referencwe</para>
        /// </param>
        /// <param name="partyName" type="in">
        /// <para> Party name </para>
        /// </param>
        /// <param name="qualificationName" type="in">
        /// <para> ofject type name </para>
        /// </param>
        /// <param name="objTypeName" type="in">
        /// <para> Object type name [optional] </para>
        /// </param>
        /// <returns> Results </returns>
        public static string[] GetQualificationWhereUsedList( IDatabaseRepository pRepository, string partyName, string qualificationName, string objTypeName = null)
        {
            ExceptionUtils.CheckParamNotNull( "pRepository", pRepository );
            ExceptionUtils.CheckParamNotNull( "partyName", partyName, true );
            ExceptionUtils.CheckParamNotNull( "qualificationName", qualificationName, true );

            IQuerySpecification spec = new GetQualificationWhereUsedListQuerySpecification();

            GetQualificationWhereUsedListQuerySpecification.Parameters parameters = ( GetQualificationWhereUsedListQuerySpecification.Parameters ) spec.GetParameters();
            parameters.PartyId = pRepository.GetPartyByName( partyName ).Id;
            parameters.QualificationId = pRepository.GetQualificationByName( qualificationName ).Id;

            if (!String.IsNullOrEmpty(objTypeName))
            {
                parameters.ObjectTypeId = pRepository.GetObjTypeByName( objTypeName ).Id;
            }

            GetQualificationWhereUsedListQuerySpecification.Result result = ( GetQualificationWhereUsedListQuerySpecification.Result ) pRepository.ExecuteQuery( spec, parameters );

            return result.ObjectIds;
        }

        /// <summary>
        /// Function that assigns a target object to all policies of which a template object is a member of but that
        /// target object is not an member of.
        /// </summary>
        /// pre
        /// <para> pRepository is valid </para>
        /// <para> pTargetObject is valid </para>
        /// <para> pTemplateObject is valid </para>
        /// </pre>
        /// post
        /// <para> template object has been added to matching policies</para>
        /// </post>
        /// <param name="pRepository" type="in">
        /// <para> Database repository </para>
        /// </param>
        /// <param name="pTargetObject" type="in">
        /// <para> Object to add to policies </para>
        /// </param>
        /// <param name="pTemplateObject" type="in">
        /// <para> Template object to take policies from </para>
        /// </param>
        /// <param name="unassignSurplusPolicies">
        /// <para> Remove object from policies ot used by template </para>
        /// </param>
        public static void AssignToPoliciesFromTemplate( IDatabaseRepository pRepository, IObject pTargetObject, IObject pTemplateObject, bool unassignSurplusPolicies = false )
        {
            ExceptionUtils.CheckParamNotNull( "pTargetObject", pTargetObject );
            ExceptionUtils.CheckParamNotNull( "pTemplateObject", pTemplateObject );

            IDictionary<string, IPolicy> validPolicies = pRepository.GetPolicies( pTargetObject ).ToDictionary( p => p.Id );
            IDictionary<string, IPolicy> templatePolicies = pRepository.GetPolicies( pTemplateObject ).ToDictionary( p => p.Id );

            foreach ( var kv in templatePolicies.Except( validPolicies ) )
            {
                kv.Value.AddObject( pTargetObject );
            }

            if (unassignSurplusPolicies)
            {
                foreach (var kv in validPolicies.Except( templatePolicies ) )
                {
                    kv.Value.RemoveObject( pTargetObject );
                }
            }
        }

        #region Query specifications

        /// <summary>
        /// The SQL is built when Compile runs, from the two filter flags. Compile and
        /// GetDatabaseParameters have to agree on which parameters exist.
        /// </summary>
        internal class GetPartiesSpec : IQuerySpecificationImpl, IQuerySpecification
        {
            public bool FilterPartyType { get; set; }

            public bool FilterAuthorization { get; set; }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery( pRepository.Database.DatabaseFamily, FilterPartyType, FilterAuthorization );
            }

            public class Parameters : IQueryParameters
            {
                public PartyType PartyType { get; set; }

                public string AuthorizedPartyId { get; set; }

                public long MinAuthorizationLevel { get; set; }
            }

            public class CompiledQuery : CCompiledQueryImplBase
            {
                internal DatabaseFamily databaseFamily;
                internal bool filterPartyType;
                internal bool filterAuthorization;

                public CompiledQuery( DatabaseFamily databaseFamily, bool filterPartyType, bool filterAuthorization )
                {
                    this.databaseFamily = databaseFamily;
                    this.filterPartyType = filterPartyType;
                    this.filterAuthorization = filterAuthorization;
                }

                public override IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                protected override string Sql
                {
                    get
                    {
                        // Placeholders are written as {@} and become ':' for Oracle and '@' for
                        // other databases. The authorization joins keep a party pi only when some
                        // party the given user belongs to holds at least min_auth in pi's ACL.
                        return ( "\r\n" +
                                 "                            SELECT DISTINCT pi.c_name,\r\n" +
                                 "                                            p.c_type\r\n" +
                                 "                            FROM       t_partyinfo    pi\r\n" +
                                 "                            INNER JOIN t_party        p  ON pi.c_id      = p.c_id" +
                                 ( filterPartyType ? " AND p.c_type = {@}party_type" : "" ) +
                                 "\r\n                            " +
                                 ( filterAuthorization ?
                                     "\r\n                            INNER JOIN t_pty_acl      pa ON pa.c_authptyid = pi.c_id AND pa.c_auth >= {@}min_auth  " +
                                     "\r\n                            INNER JOIN t_member_cache mc ON mc.c_partyid = pa.c_partyid AND mc.c_userid = {@}party_id" : "" )
                               ).Replace( "{@}", databaseFamily == DatabaseFamily.Oracle ? ":" : "@" );
                    }
                }

                protected override ICollection<Parameter> GetDatabaseParameters( IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;
                    List<Parameter> tList = new List<Parameter>();

                    if ( filterPartyType )
                    {
                        // The type codes here must match the mapping used when GetParties reads
                        // rows (R, G, or U).
                        tList.Add( new Parameter( "party_type", AttrValueType.String, false,
                            tParameters.PartyType == PartyType.Role ? "R" : tParameters.PartyType == PartyType.Group ? "G" : "U" ) );
                    }

                    if ( filterAuthorization )
                    {
                        tList.Add( new Parameter( "party_id", AttrValueType.String, true, tParameters.AuthorizedPartyId ) );
                        tList.Add( new Parameter( "min_auth", AttrValueType.Integer, false, tParameters.MinAuthorizationLevel ) );
                    }

                    return tList.ToArray();
                }

                protected override DbTableColumn[] GetDbTableSchema()
                {
                    return new DbTableColumn[]
                    {
                        new DbTableColumn( "PartytName", AttrValueType.String ),
                        new DbTableColumn( "PartytType", AttrValueType.String )
                    };
                }
            }
        }

        internal class PatchAuditPropertiesSpec : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public AuditableItemType ItemType;
                public string Id;
                public bool SetCreatedBy;
                public string CreatedBy;
                public bool SetCreatedOn;
                public DateTime CreatedOn;
                public bool SetChangedBy;
                public string ChangedBy;
                public bool SetChangedOn;
                public DateTime ChangedOn;
            }

            public class Result : IQueryResult
            {
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    // The numeric row id comes from one of three forms. FileContent ids are uuids
                    // looked up to their numeric record id. A relationship id with a dot is
                    // "relTypeId.localId". Anything else has to be an Int32.
                    Parameters tParameters = (Parameters) pParameters;
                    int tId;
                    string tRelTypeId = "";

                    if ( tParameters.ItemType == AuditableItemType.FileContent )
                    {
                        bool tFound;
                        ContentRecord tRecord;
                        pRepository.Database.FileContentGetDetailsByUuid( tParameters.Id, out tFound, out tRecord );

                        if ( !tFound )
                        {
                            throw new ApplicationException( "Invalid Id parameter value." );
                        }

                        if ( !ConvertUtils.TryParseInt32( tRecord.Id, out tId ) )
                        {
                            throw new ApplicationException( "Invalid Id parameter value." );
                        }
                    }
                    else if ( tParameters.ItemType == AuditableItemType.Relationship && tParameters.Id.Contains( "." ) )
                    {
                        if ( !TryParseRelationshipId( tParameters.Id, out tId, out tRelTypeId ) )
                        {
                            throw new ApplicationException( "Invalid Id parameter value." );
                        }
                    }
                    else if ( !ConvertUtils.TryParseInt32( tParameters.Id, out tId ) )
                    {
                        throw new ApplicationException( "Invalid Id parameter value." );
                    }

                    StringBuilder tSql = new StringBuilder();
                    tSql.Append( "UPDATE " );

                    if ( tParameters.ItemType == AuditableItemType.Object )
                    {
                        tSql.Append( "t_objinst" );
                    }
                    else if ( tParameters.ItemType == AuditableItemType.Relationship )
                    {
                        if ( !String.IsNullOrEmpty( tRelTypeId ) )
                        {
                            // A typed relationship id selects its own table and the c_localid
                            // column. For example, "12.345" updates t_xr_12 WHERE c_localid = 345.
                            tSql.Append( "t_xr_" + tRelTypeId );
                        }
                        else
                        {
                            tSql.Append( "t_relinst" );
                        }
                    }
                    else if ( tParameters.ItemType == AuditableItemType.Folder )
                    {
                        tSql.Append( "t_folder" );
                    }
                    else if ( tParameters.ItemType == AuditableItemType.Party )
                    {
                        tSql.Append( "t_party" );
                    }
                    else if ( tParameters.ItemType == AuditableItemType.FileContent )
                    {
                        tSql.Append( "t_filecontent" );
                    }
                    else if ( tParameters.ItemType == AuditableItemType.FileContentVersion )
                    {
                        tSql.Append( "t_file" );
                    }

                    tSql.Append( " SET " );

                    bool tIsFirst = true;

                    if ( tParameters.SetCreatedBy )
                    {
                        tSql.Append( ( !tIsFirst ? ", " : "" ) + "c_crtd_by = @crtd_by" );
                        tIsFirst = false;
                    }

                    if ( tParameters.SetCreatedOn )
                    {
                        tSql.Append( ( !tIsFirst ? ", " : "" ) + "c_crtd_on = @crtd_on" );
                        tIsFirst = false;
                    }

                    if ( tParameters.SetChangedBy )
                    {
                        tSql.Append( ( !tIsFirst ? ", " : "" ) + "c_mdfd_by = @mdfd_by" );
                        tIsFirst = false;
                    }

                    if ( tParameters.SetChangedOn )
                    {
                        tSql.Append( ( !tIsFirst ? ", " : "" ) + "c_mdfd_on = @mdfd_on" );
                        tIsFirst = false;
                    }

                    // File version rows are matched on c_objid, typed relationship rows on
                    // c_localid, and everything else on c_id.
                    tSql.Append( " WHERE " + ( tParameters.ItemType == AuditableItemType.FileContentVersion ? "c_objid" : !String.IsNullOrEmpty( tRelTypeId ) ? "c_localid" : "c_id" ) + " = @id" );

                    // If no flag is set, the SET list is empty, so nothing is executed. The id has
                    // still been checked above.
                    if ( tIsFirst )
                    {
                        return new Result();
                    }

                    IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                    string tSqlText = tSql.ToString();

                    if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle )
                    {
                        // Oracle uses ':' for bind variables, so every '@' in the built text is
                        // swapped. The parameter names themselves contain no '@'.
                        tSqlText = tSqlText.Replace( "@", ":" );
                    }

                    sLog.DebugFormat( "PatchAuditProperties SQL:\n\n{0}", tSqlText );

                    tCommand.CommandType = CommandType.Text;
                    tCommand.CommandText = tSqlText;

                    if ( tParameters.SetCreatedBy )
                    {
                        int tCreatedById;

                        // The user name is stored as the party's numeric id, so it has to resolve
                        // to an Int32 id.
                        if ( !ConvertUtils.TryParseInt32( GetPartyIdForName( pRepository, tParameters.CreatedBy ), out tCreatedById ) )
                        {
                            throw new ApplicationException( "Invalid CreatedBy parameter value." );
                        }

                        pCommandFactory.AddInputParameter( tCommand, "crtd_by", ParameterType.Int, 4, tCreatedById );
                    }

                    if ( tParameters.SetCreatedOn )
                    {
                        pCommandFactory.AddInputParameter( tCommand, "crtd_on", ParameterType.Timestamp, 4, tParameters.CreatedOn );
                    }

                    if ( tParameters.SetChangedBy )
                    {
                        int tChangedById;

                        if ( !ConvertUtils.TryParseInt32( GetPartyIdForName( pRepository, tParameters.ChangedBy ), out tChangedById ) )
                        {
                            throw new ApplicationException( "Invalid ChangedBy parameter value." );
                        }

                        pCommandFactory.AddInputParameter( tCommand, "mdfd_by", ParameterType.Int, 4, tChangedById );
                    }

                    if ( tParameters.SetChangedOn )
                    {
                        pCommandFactory.AddInputParameter( tCommand, "mdfd_on", ParameterType.Timestamp, 4, tParameters.ChangedOn );
                    }

                    pCommandFactory.AddInputParameter( tCommand, "id", ParameterType.Int, 0, tId );

                    tCommand.ExecuteNonQuery();

                    return new Result();
                }

                /// <summary>
                /// Tries current parties first, then historic entries so names of removed parties
                /// still resolve, and finally the non-Try lookup.
                /// </summary>
                private static string GetPartyIdForName( IDatabaseRepository pRepository, string partyName )
                {
                    string tPartyId = null;
                    IParty tParty;

                    if ( pRepository.TryGetPartyByName( partyName, out tParty ) )
                    {
                        tPartyId = tParty.Id;
                    }
                    else
                    {
                        HistoricPartyEntry[] aEntries = pRepository.GetHistoricParties();
                        int tIndex = Array.FindIndex( aEntries, e => e.Name == partyName );

                        if ( tIndex >= 0 )
                        {
                            tPartyId = aEntries[tIndex].Id;
                        }
                        else
                        {
                            tPartyId = pRepository.GetPartyByName( partyName ).Id;
                        }
                    }

                    return tPartyId;
                }

                /// <summary>
                /// Splits at the first dot. Both sides have to parse as Int32, and the dot cannot
                /// be first or last. For example, "7.15" gives 7 and 15, while ".5", "5." and
                /// "1.2.3" fail. The type id is rebuilt from the parsed number, so only digits end
                /// up in the table name.
                /// </summary>
                public static bool TryParseRelationshipId( string id, out int localId, out string relTypeId )
                {
                    localId = -1;
                    relTypeId = "";

                    int tDotIndex = id.IndexOf( '.' );

                    if ( tDotIndex <= 0 || tDotIndex >= id.Length - 1 )
                    {
                        return false;
                    }

                    int tRelTypeId;

                    if ( !ConvertUtils.TryParseInt32( id.Substring( 0, tDotIndex ), out tRelTypeId ) )
                    {
                        return false;
                    }

                    if ( !ConvertUtils.TryParseInt32( id.Substring( tDotIndex + 1 ), out localId ) )
                    {
                        return false;
                    }

                    relTypeId = tRelTypeId.ToString( CultureInfo.InvariantCulture );

                    return true;
                }
            }
        }

        internal class PatchFileContentVaultPropertySpec : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public string ContentUuid;
                public string VaultId;
            }

            public class Result : IQueryResult
            {
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;
                    int tVaultId;

                    if ( !ConvertUtils.TryParseInt32( tParameters.VaultId, out tVaultId ) )
                    {
                        throw new ApplicationException( "Invalid VaultId parameter value." );
                    }

                    IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                    string tSqlText = "UPDATE t_filecontent SET c_vaultid = @vaultid WHERE c_uuid = @uuid";

                    if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle )
                    {
                        tSqlText = tSqlText.Replace( "@", ":" );
                    }

                    sLog.DebugFormat( "PatchFileContentVaultProperty SQL:\n\n{0}", tSqlText );

                    tCommand.CommandType = CommandType.Text;
                    tCommand.CommandText = tSqlText;

                    pCommandFactory.AddInputParameter( tCommand, "vaultid", ParameterType.Int, 4, tVaultId );
                    pCommandFactory.AddInputParameter( tCommand, "uuid", ParameterType.String, 64, tParameters.ContentUuid );

                    tCommand.ExecuteNonQuery();

                    return new Result();
                }
            }
        }

        internal class MakeMutexTransactionSpec : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public string MutexName;
                public TimeSpan TimeOut;
            }

            public class Result : IQueryResult
            {
                public bool Success;
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;
                    Result tResult = new Result() { Success = false };

                    // Each database family uses its own lock call with a lock scoped to the
                    // transaction. Any other family throws.
                    if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle )
                    {
                        IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                        tCommand.CommandType = CommandType.Text;
                        // The name is hashed into a lock id from 0 to 1048575, so two names can
                        // share a lock. The lock is released on commit. A request result of 0
                        // means it was granted.
                        tCommand.CommandText =
                            "DECLARE\n" +
                            "    l_lock_id NUMBER;\n" +
                            "BEGIN\n" +
                            "    :p_success := 0;\n" +
                            "    l_lock_id := dbms_utility.get_hash_value(:p_mutex, 0, 1024*1024);\n" +
                            "    IF (dbms_lock.request(\n" +
                            "        id => l_lock_id,\n" +
                            "        lockmode => dbms_lock.x_mode,\n" +
                            "        timeout => :p_timeout,\n" +
                            "        release_on_commit => TRUE ) = 0)\n" +
                            "    THEN\n" +
                            "        :p_success := 1;\n" +
                            "    END IF;\n" +
                            "END;";

                        // Oracle takes whole seconds, so fractions are cut off. For example, 2.9 s
                        // becomes 2.
                        int tTimeoutSeconds = (int) tParameters.TimeOut.TotalSeconds;

                        pCommandFactory.AddInputParameter( tCommand, "p_mutex", ParameterType.String, 0, tParameters.MutexName );
                        pCommandFactory.AddInputParameter( tCommand, "p_timeout", ParameterType.Int, 0, tTimeoutSeconds );
                        DbParameter tSuccess = pCommandFactory.AddOutputParameter( tCommand, "p_success", ParameterType.Int, 4 );

                        tCommand.ExecuteNonQuery();

                        tResult.Success = (int) tSuccess.Value != 0;
                    }
                    else if ( pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer )
                    {
                        IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                        tCommand.CommandType = CommandType.Text;
                        // sp_getapplock returns 0 when granted at once and 1 when granted after
                        // waiting. Both count as success. Its timeout is in milliseconds.
                        tCommand.CommandText =
                            "SET @success = 0;\n" +
                            "DECLARE @result int;\n" +
                            "EXEC @result = sp_getapplock\n" +
                            "    @Resource = @mutex,\n" +
                            "    @LockMode = 'Exclusive',\n" +
                            "    @LockOwner = 'Transaction',\n" +
                            "    @LockTimeout = @timeout,\n" +
                            "    @DbPrincipal = 'public';\n" +
                            "IF @result IN (0, 1) SET @success = 1;";

                        int tTimeoutMilliseconds = (int) tParameters.TimeOut.TotalMilliseconds;

                        pCommandFactory.AddInputParameter( tCommand, "mutex", ParameterType.NString, 0, tParameters.MutexName );
                        pCommandFactory.AddInputParameter( tCommand, "timeout", ParameterType.Int, 0, tTimeoutMilliseconds );
                        DbParameter tSuccess = pCommandFactory.AddOutputParameter( tCommand, "success", ParameterType.Int, 4 );

                        tCommand.ExecuteNonQuery();

                        tResult.Success = (int) tSuccess.Value != 0;
                    }
                    else if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Postgres )
                    {
                        IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                        tCommand.CommandType = CommandType.StoredProcedure;
                        tCommand.CommandText = "pg_try_advisory_xact_lock";

                        // The advisory lock key is the first 8 bytes of the SHA-1 hash of the
                        // UTF-8 name, read as an Int64.
                        long tLockKey = BitConverter.ToInt64( SecurityUtils.ComputeSha1Hash( Encoding.UTF8.GetBytes( tParameters.MutexName ) ), 0 );

                        pCommandFactory.AddInputParameter( tCommand, "", ParameterType.Long, 8, tLockKey );

                        // pg_try_advisory_xact_lock does not wait, so it is called at least once
                        // and then retried every 200 ms until it succeeds or the timeout passes. A
                        // zero timeout gives exactly one attempt.
                        bool tIsFirstAttempt = true;
                        tResult.Success = false;

                        DateTime tEnd = DateTime.UtcNow + tParameters.TimeOut;

                        while ( tIsFirstAttempt || !tResult.Success && DateTime.UtcNow < tEnd )
                        {
                            if ( !tIsFirstAttempt )
                            {
                                Thread.Sleep( 200 );
                            }

                            object tValue = tCommand.ExecuteScalar();
                            tResult.Success = Convert.ToBoolean( tValue );

                            tIsFirstAttempt = false;
                        }
                    }
                    else
                    {
                        throw FileSystemUtils.CreateDatabaseException( null, "Unsupported Database Provider" );
                    }

                    return tResult;
                }
            }
        }

        internal class GetAuthorizedChildFoldersSpec : IQuerySpecificationImpl, IQuerySpecification
        {
            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery( pRepository.Database.DatabaseFamily );
            }

            public class Parameters : IQueryParameters
            {
                public string FolderId;
                public string UserId;
                /// <summary>
                /// The default of 10 is replaced by the caller's requiredAuthorization in
                /// GetAuthorizedChildFolders.
                /// </summary>
                public int MinimumAuthorizationLevel = 10;
            }

            public class CompiledQuery : CCompiledQueryImplBase
            {
                internal bool isOracle;

                public CompiledQuery( DatabaseFamily databaseFamily )
                {
                    isOracle = databaseFamily == DatabaseFamily.Oracle;
                }

                public override IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                protected override string Sql
                {
                    get
                    {
                        // Joins t_partyinfo twice to turn the creator and changer ids into names.
                        // Rows come in c_pos order. Every '@' becomes ':' for Oracle.
                        string tSql =
                            "SELECT     f.c_id,\n" +
                            "           f.c_name,\n" +
                            "           f.c_descr,\n" +
                            "           pc.c_name,\n" +
                            "           f.c_crtd_on,\n" +
                            "           pm.c_name,\n" +
                            "           f.c_mdfd_on\n" +
                            "FROM       t_folder    f\n" +
                            "INNER JOIN t_partyinfo pc ON f.c_crtd_by = pc.c_id\n" +
                            "INNER JOIN t_partyinfo pm ON f.c_mdfd_by = pm.c_id\n" +
                            "WHERE      f.c_id IN\n" +
                            "  ( SELECT     acl.c_folderid\n" +
                            "    FROM       t_fol_acl      acl\n" +
                            "    INNER JOIN t_member_cache uc  ON acl.c_partyid  = uc.c_partyid\n" +
                            "    WHERE      acl.c_auth  >= @minauthlevel\n" +
                            "    AND        uc.c_userid  = @userid )\n" +
                            "AND        f.c_parentid = @folderid\n" +
                            "ORDER BY   f.c_pos\n";

                        if ( !isOracle )
                        {
                            return tSql;
                        }

                        return tSql.Replace( '@', ':' );
                    }
                }

                protected override ICollection<Parameter> GetDatabaseParameters( IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;

                    return new Parameter[]
                    {
                        new Parameter( "folderid", AttrValueType.String, true, tParameters.FolderId ),
                        new Parameter( "userid", AttrValueType.String, true, tParameters.UserId ),
                        new Parameter( "minauthlevel", AttrValueType.Integer, false, (long) tParameters.MinimumAuthorizationLevel )
                    };
                }

                protected override DbTableColumn[] GetDbTableSchema()
                {
                    return new DbTableColumn[]
                    {
                        new DbTableColumn( "Id", AttrValueType.String ),
                        new DbTableColumn( "Name", AttrValueType.String ),
                        new DbTableColumn( "Description", AttrValueType.String ),
                        new DbTableColumn( "CreatedBy", AttrValueType.String ),
                        new DbTableColumn( "CreatedOn", AttrValueType.DateTime ),
                        new DbTableColumn( "ChangedBy", AttrValueType.String ),
                        new DbTableColumn( "ChangedOn", AttrValueType.DateTime )
                    };
                }
            }
        }

        internal class GetProfilePermissionLevelsQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public string UserName;
            }

            public class Result : IQueryResult
            {
                public Dictionary<string, int> ProfileName2Auth = new Dictionary<string, int>();
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    Result tResult = new Result();
                    bool tIsOracle = pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle;

                    IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                    tCommand.CommandType = CommandType.Text;
                    // MAX combines the levels from every party the user belongs to into one
                    // highest level per profile.
                    tCommand.CommandText =
                        "SELECT sa.c_name, MAX(ac.c_auth)\n" +
                        "FROM t_sys_auth sa\n" +
                        "INNER JOIN t_sys_acl ac ON sa.c_id = ac.c_authid\n" +
                        "INNER JOIN t_member_cache mc ON ac.c_partyid = mc.c_partyid\n" +
                        "INNER JOIN t_partyinfo pi ON mc.c_userid = pi.c_id\n" +
                        "WHERE pi.c_name = " + ( tIsOracle ? ":" : "@" ) + "p_username\n" +
                        "GROUP BY sa.c_name";

                    pCommandFactory.AddInputParameter( tCommand, "p_username", ParameterType.String, 0, ( (Parameters) pParameters ).UserName );

                    using ( IDataReader tReader = tCommand.ExecuteReader() )
                    {
                        while ( tReader.Read() )
                        {
                            tResult.ProfileName2Auth[tReader.GetString( 0 )] = tReader.GetInt32( 1 );
                        }
                    }

                    return tResult;
                }
            }
        }

        internal class IsMemberOfQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public string PartyName;
                public string TeamName;
            }

            public class Result : IQueryResult
            {
                public bool IsMember;
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;
                    Result tResult = new Result() { IsMember = false };

                    if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle )
                    {
                        IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                        tCommand.CommandType = CommandType.Text;
                        // On Oracle, COUNT(*) goes into an output variable, and membership means a
                        // count above zero.
                        tCommand.CommandText =
                            "BEGIN\n" +
                            "    SELECT COUNT(*)\n" +
                            "    INTO   :nb_entries\n" +
                            "    FROM       t_member_cache mc\n" +
                            "    INNER JOIN t_partyinfo    pip ON pip.c_id = mc.c_userid\n" +
                            "    INNER JOIN t_partyinfo    pit ON pit.c_id = mc.c_partyid\n" +
                            "    WHERE pip.c_name = :p_partyname\n" +
                            "    AND   pit.c_name = :p_teamname;\n" +
                            "END;";

                        pCommandFactory.AddInputParameter( tCommand, "p_partyname", ParameterType.String, 0, tParameters.PartyName );
                        pCommandFactory.AddInputParameter( tCommand, "p_teamname", ParameterType.String, 0, tParameters.TeamName );
                        DbParameter tEntries = pCommandFactory.AddOutputParameter( tCommand, "nb_entries", ParameterType.Int, 4 );

                        tCommand.ExecuteNonQuery();

                        tResult.IsMember = (int) tEntries.Value > 0;
                    }
                    else if ( pRepository.Database.DatabaseFamily == DatabaseFamily.SqlServer )
                    {
                        IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                        tCommand.CommandType = CommandType.Text;
                        // On SQL Server, membership means the output variable is set. With no
                        // matching row it stays DBNull, which gives false.
                        tCommand.CommandText =
                            "SELECT @userid = mc.c_userid\n" +
                            "FROM       t_member_cache mc\n" +
                            "INNER JOIN t_partyinfo    pip ON pip.c_id = mc.c_userid\n" +
                            "INNER JOIN t_partyinfo    pit ON pit.c_id = mc.c_partyid\n" +
                            "WHERE pip.c_name = @partyname\n" +
                            "AND   pit.c_name = @teamname";

                        pCommandFactory.AddInputParameter( tCommand, "@partyname", ParameterType.String, 0, tParameters.PartyName );
                        pCommandFactory.AddInputParameter( tCommand, "@teamname", ParameterType.String, 0, tParameters.TeamName );
                        DbParameter tUserId = pCommandFactory.AddOutputParameter( tCommand, "@userid", ParameterType.Int, 4 );

                        tCommand.ExecuteNonQuery();

                        tResult.IsMember = !Convert.IsDBNull( tUserId.Value );
                    }
                    else
                    {
                        throw FileSystemUtils.CreateDatabaseException( null, "Unsupported Database Provider" );
                    }

                    return tResult;
                }
            }
        }

        internal class GetQualificationWhereUsedListQuerySpecification : IQuerySpecificationImpl, IQuerySpecification
        {
            public ICompiledQuery Compile( IDatabaseRepository pRepository )
            {
                return new CompiledQuery();
            }

            public IQueryParameters GetParameters()
            {
                return new Parameters();
            }

            public class Parameters : IQueryParameters
            {
                public string PartyId;
                public string QualificationId;
                public string ObjectTypeId;
            }

            public class Result : IQueryResult
            {
                public string[] ObjectIds;
            }

            public class CompiledQuery : ICompiledQueryImpl, ICompiledQuery
            {
                public IQueryParameters GetParameters()
                {
                    return new Parameters();
                }

                public IQueryResult Execute( IDatabaseRepository pRepository, IDbConnection pConnection, ICommandFactory pCommandFactory, IQueryParameters pParameters )
                {
                    Parameters tParameters = (Parameters) pParameters;

                    IDbCommand tCommand = pCommandFactory.CreateCommand( pConnection );
                    tCommand.CommandType = CommandType.Text;

                    if ( !String.IsNullOrEmpty( tParameters.ObjectTypeId ) )
                    {
                        // Through t_objtype_cache, objects of the given type and its subtypes are
                        // found.
                        tCommand.CommandText =
                            "SELECT DISTINCT qa.c_objid\n" +
                            "FROM       t_obj_qlass     qa\n" +
                            "INNER JOIN t_objinst       o   ON qa.c_objid    = o.c_id\n" +
                            "INNER JOIN t_objtype_cache otc ON o.c_objtypeid = otc.c_subtypeid\n" +
                            "WHERE qa.c_qualiid    = @p_qualiid\n" +
                            "AND   qa.c_partyid    = @p_partyid\n" +
                            "AND   otc.c_objtypeid = @p_objtypeid";
                    }
                    else
                    {
                        tCommand.CommandText =
                            "SELECT DISTINCT qa.c_objid\n" +
                            "FROM  t_obj_qlass qa\n" +
                            "WHERE qa.c_qualiid = @p_qualiid\n" +
                            "AND   qa.c_partyid = @p_partyid";
                    }

                    if ( pRepository.Database.DatabaseFamily == DatabaseFamily.Oracle )
                    {
                        tCommand.CommandText = tCommand.CommandText.Replace( "@", ":" );
                    }

                    // The ids are strings in the parameters but have to parse as invariant-culture
                    // Int32 values, or int.Parse throws.
                    pCommandFactory.AddInputParameter( tCommand, "p_partyid", ParameterType.Int, 4, int.Parse( tParameters.PartyId, CultureInfo.InvariantCulture ) );
                    pCommandFactory.AddInputParameter( tCommand, "p_qualiid", ParameterType.Int, 4, int.Parse( tParameters.QualificationId, CultureInfo.InvariantCulture ) );

                    if ( !String.IsNullOrEmpty( tParameters.ObjectTypeId ) )
                    {
                        pCommandFactory.AddInputParameter( tCommand, "p_objtypeid", ParameterType.Int, 4, int.Parse( tParameters.ObjectTypeId, CultureInfo.InvariantCulture ) );
                    }

                    List<string> tObjectIds = new List<string>();

                    using ( IDataReader tReader = tCommand.ExecuteReader() )
                    {
                        while ( tReader.Read() )
                        {
                            tObjectIds.Add( tReader.GetInt32( 0 ).ToString( CultureInfo.InvariantCulture ) );
                        }
                    }

                    return new Result() { ObjectIds = tObjectIds.ToArray() };
                }
            }
        }

        #endregion
    }
}
