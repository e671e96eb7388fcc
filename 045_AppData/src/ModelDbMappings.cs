using System;
using System.Globalization;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;

using System.Data.OracleClient;

namespace App.Data
{
	/// <summary>
	/// Shared static methods for Oracle database.
	/// </summary>
	public static class ModelDbMappings
	{
		/// <summary>
		/// All Oracle error logging in this class goes through this one logger.
		/// </summary>
		private static readonly ILogger log = LoggerFactory.GetLogger("ic.db.or") ;

		#region vytvoreni vlastnosti

		/// <summary>
		/// Konverze typu hodnoty atributu DBI -> MD.
		/// </summary>
		/// <param name="strAttrValueType">Typ atributu v DBI.</param>
		/// <returns>Typ atributu MD.</returns>
		public static AttrValueType ParseAttrValueType(string strAttrValueType)
		{
			// Every code not listed throws, so the starting value is never returned; matching is
			// exact and case-sensitive, and null falls through to the default.
			AttrValueType nAttrValueType = 0;				

			switch (strAttrValueType)
			{
				case "STRING":	nAttrValueType = AttrValueType.String; break;
				case "BOOL":		nAttrValueType = AttrValueType.Bool; break;
				case "INTEGER":	nAttrValueType = AttrValueType.Integer; break;
				case "REAL":		nAttrValueType = AttrValueType.Real; break;
				case "ENUM":		nAttrValueType = AttrValueType.Enum; break;
				case "DATE":		nAttrValueType = AttrValueType.DateTime; break;
				default: throw ErrorLogger.CreateException(null, "AttrValueTypeDbi2Md mismatch");
			}
			return nAttrValueType;
		}
		/// <summary>
		/// Converze typu hodnoty atributu MD -> DBI.
		/// </summary>
		/// <param name="nAttrValueType">Typ atributu v MD.</param>
		/// <returns>Typ atributu DBI.</returns>
		public static string FormatAttrValueType(AttrValueType nAttrValueType)
		{
			// Each Format method is the inverse of the matching Parse method, so the two switches
			// must change together or stored codes will stop reading back.
			string strAttrValueType = "";

			switch (nAttrValueType)
			{
				case AttrValueType.String:	strAttrValueType = "STRING"; break;
				case AttrValueType.Bool:	strAttrValueType = "BOOL"; break;
				case AttrValueType.Integer:		strAttrValueType = "INTEGER"; break;
				case AttrValueType.Real:	strAttrValueType = "REAL"; break;
				case AttrValueType.Enum:	strAttrValueType = "ENUM"; break;
				case AttrValueType.DateTime:	strAttrValueType = "DATE"; break;
				default: throw ErrorLogger.CreateException(null, "AttrValueTypeMd2Dbi mismatch");
			}

			return strAttrValueType;
		}
		/// <summary>
		/// Konverze typu uložení atributu DBI -> MD.
		/// </summary>
		/// <param name="strAttrStorageType">Typ úložiště atributu v DBI.</param>
		/// <returns>Typ úložiště atributu v MD.</returns>
		public static AttrStorageType ParseAttrStorageType(string strAttrStorageType)
		{
			// Storage types are stored as one-letter codes, and codes must match exactly in case.
			AttrStorageType nAttrStorageType = 0;

			switch (strAttrStorageType)
			{
				case "D":	nAttrStorageType = AttrStorageType.Standard; break;
				case "B":	nAttrStorageType = AttrStorageType.Bulk; break;
				case "T":	nAttrStorageType = AttrStorageType.Table; break;
				default: throw ErrorLogger.CreateException(null, "AttrStorageTypeDbi2Md mismatch");
			}
			return nAttrStorageType;
		}
		/// <summary>
		/// Konverze typu uložení atributu MD -> DBI.
		/// </summary>
		/// <param name="nAttrStorageType">Typ úložiště atributu v MD.</param>
		/// <returns>Typ úložiště atributu v DBI.</returns>
		public static string FormatAttrStorageType(AttrStorageType nAttrStorageType)
		{
			string strAttrStorageType = "";

			switch (nAttrStorageType)
			{
				case AttrStorageType.Standard:	strAttrStorageType = "D"; break;
				case AttrStorageType.Bulk:		strAttrStorageType = "B"; break;
				case AttrStorageType.Table:		strAttrStorageType = "T"; break;
				default: throw ErrorLogger.CreateException(null, "AttrStorageTypeMd2Dbi mismatch");
			}

			return strAttrStorageType;
		}
		/// <summary>
		/// Konverze typu směru vazby (od/do do mezi entitami) DBI -> MD.
		/// </summary>
		/// <param name="strDirection">Směr vazby v DBI.</param>
		/// <returns>Směr vazby v MD.</returns>
		public static Direction ParseDirection(string strDirection)
		{
			Direction dirDirection = 0;
			
			switch (strDirection)
			{
				case "FROM": dirDirection = Direction.From; break;
				case "TO": dirDirection = Direction.To; break;
				// An unknown direction code throws with the same message as the attribute value
				// type parser, so the message alone does not tell the two apart.
				default: throw ErrorLogger.CreateException(null, "AttrValueTypeDbi2Md mismatch");
			}
			return dirDirection;
		}
		/// <summary>
		/// Konverze typu směru vazby (od/do do mezi entitami) MD -> DBI.
		/// </summary>
		/// <param name="nDirection">Směr vazby v MD.</param>
		/// <returns>Směr vazby v DBI.</returns>
		public static string FormatDirection(Direction nDirection)
		{
			string strDirection = "";

			switch (nDirection)
			{
				case Direction.From:	strDirection = "FROM"; break;
				case Direction.To:		strDirection = "TO"; break;
				default: throw ErrorLogger.CreateException(null, "DirectionMd2Dbi mismatch");
			}

			return strDirection;
		}
		/// <summary>
		/// Konverze typu směru vazby v propojení (vtažení entit na stranu kde se vyskytuje
		/// zástupná entita) MD -> DBI.
		/// </summary>
		/// <param name="nDirection">Směr vazby v MD.</param>
		/// <returns>Směr vazby v DBI.</returns>
		public static string FormatRelDirection(RelDirection nDirection)
		{
			string strDirection = "";

			switch (nDirection)
			{
				case RelDirection.Forward:	strDirection = "FORWARD"; break;
				case RelDirection.Reverse:	strDirection = "REVERSE"; break;
				// This message matches the one in FormatDirection, so the text does not show which
				// of the two methods failed.
				default: throw ErrorLogger.CreateException(null, "DirectionMd2Dbi mismatch");
			}

			return strDirection;
		}
		/// <summary>
		/// Konverze typu kardinality MD -> DBI.
		/// </summary>
		/// <param name="nCardinality">Kardinalita v MD.</param>
		/// <returns>Textový řetězec s kódem kardinality v DBI.</returns>
		public static string FormatCardinality(Cardinality nCardinality)
		{
			// These codes must stay in line with ParseCardinality; a value added to only one of
			// them breaks the round trip.
			string strCardinalityDb = "";

			switch (nCardinality)
			{
				case Cardinality.Aggregation:	strCardinalityDb = "A"; break;
				case Cardinality.C1:	strCardinalityDb = "C1"; break;
				case Cardinality.ZeroOne:	strCardinalityDb = "C0_1"; break;
				case Cardinality.ZeroMore:	strCardinalityDb = "C0_n"; break;
				case Cardinality.OneMore: strCardinalityDb = "C1_n"; break;
				default: throw ErrorLogger.CreateException(null, "CardinalityMd2Db mismatch");
			}

			return strCardinalityDb;
		}
		/// <summary>
		/// Konverze typu kardinality DBI -> MD.
		/// </summary>
		/// <param name="strCardinality">Kardinalita v DBI.</param>
		/// <returns>Kardinalita v MD.</returns>
		public static Cardinality ParseCardinality(string strCardinality)
		{
			// The starting value is never returned, because every code that is not listed throws.
			Cardinality carCardinality = Cardinality.C1;

			switch (strCardinality)
			{
				case "A"   : carCardinality = Cardinality.Aggregation; break;
				case "C1"  : carCardinality = Cardinality.C1; break;
				case "C0_1": carCardinality = Cardinality.ZeroOne; break;
				case "C0_n": carCardinality = Cardinality.ZeroMore; break;
				case "C1_n": carCardinality = Cardinality.OneMore; break;
				default: throw ErrorLogger.CreateException(null, "CardinalityDb2Md mismatch");
			}

			return carCardinality;
		}
		/// <summary>
		/// Konverze typu objektu DBI -> Db.
		/// </summary>
		/// <param name="strPartyType">Typ objektu v DBI.</param>
		/// <returns>Typ objektu v Db.</returns>
		public static PartyType ParsePartyType(string strPartyType)
		{
			// Party types are stored as single upper-case letters; lower case or null throws.
			PartyType tipPartyType = 0;

			switch (strPartyType)
			{
				case "U":	tipPartyType = PartyType.User; break;
				case "G":	tipPartyType = PartyType.Group; break;
				case "R":	tipPartyType = PartyType.Role; break;
				default: throw ErrorLogger.CreateException(null, "PartyTypeDbi2Db mismatch");
			}
			return tipPartyType;
		}
		/// <summary>
		/// Konverze typu objektu Db -> DBI.
		/// </summary>
		/// <param name="tipPartyType">Typ objektu v Db.</param>
		/// <returns>Typ objektu v DBI.</returns>
		public static string FormatPartyType(PartyType tipPartyType)
		{
			string strPartyType = "";

			switch (tipPartyType)
			{
				case PartyType.User:	strPartyType = "U"; break;
				case PartyType.Group:	strPartyType = "G"; break;
				case PartyType.Role:	strPartyType = "R"; break;
				default: throw ErrorLogger.CreateException(null, "PartyTypeDb2Dbi mismatch");
			}

			return strPartyType;
		}
		/// <summary>
		/// Konverze typu položky ACL Db -> DBI.
		/// </summary>
		/// <param name="tipAuthItemType">Typ položky ACL v Db.</param>
		/// <returns>Typ položky ACL v DBI.</returns>
		public static string FormatAuthorizedItemType(AuthorizedItemType tipAuthItemType)
		{
			string strAuthItemType = "";

			switch (tipAuthItemType)
			{
				case AuthorizedItemType.Object:	strAuthItemType = "OBJECT"; break;
				case AuthorizedItemType.Folder:	strAuthItemType = "FOLDER"; break;
				case AuthorizedItemType.Package: strAuthItemType = "PACKAGE"; break;
				case AuthorizedItemType.Party:	strAuthItemType = "PARTY"; break;
				case AuthorizedItemType.Profile:	strAuthItemType = "SYSTEM"; break;
				default: throw ErrorLogger.CreateException(null, "AuthItemTypeDb2Dbi mismatch");
			}
			return strAuthItemType;
		}
		/// <summary>
		/// Konverze typu položky ACL DBI -> Db.
		/// </summary>
		/// <param name="strAuthItemType">Typ položky ACL v DBI.</param>
		/// <returns>Typ položky ACL v Db.</returns>
		public static AuthorizedItemType ParseAuthorizedItemType(string strAuthItemType)
		{
			// The default of System is never returned, because codes that are not listed throw
			// instead of falling back to it.
			AuthorizedItemType tipAuthItemType = AuthorizedItemType.Profile;

			switch (strAuthItemType)
			{
				case "OBJECT":	tipAuthItemType = AuthorizedItemType.Object; break;
				case "FOLDER":	tipAuthItemType = AuthorizedItemType.Folder; break;
				case "PACKAGE":	tipAuthItemType = AuthorizedItemType.Package; break;
				case "PARTY":	tipAuthItemType = AuthorizedItemType.Party; break;
				case "SYSTEM":	tipAuthItemType = AuthorizedItemType.Profile; break;
				default: throw ErrorLogger.CreateException(null, "AuthItemTypeDbi2Db mismatch");
			}

			return tipAuthItemType;
		}

		/// <summary>
		/// Converts a database vtType enum value to its database int value.
		/// </summary>
		public static int ConvertVaultTypeToInt(VaultType vt)
		{
			// These integers are what is stored in the database, so changing them makes existing
			// rows read back as another vault type.
			int iType = 0 ;
			switch (vt)
			{
				case VaultType.Normal: { iType = 0 ; break; }
				case VaultType.Report: { iType = 1 ; break; }
				case VaultType.Temporary: { iType = 2 ; break; }
				default: throw ErrorLogger.CreateException(null, "VaultTypeDb2Dbi mismatch") ;
			}
			return iType ;
		}

		/// <summary>
		/// Converts a database's VaultType int into a db vtType enum value.
		/// </summary>
		public static VaultType ConvertIntToVaultType(int iVaultType)
		{
			VaultType vt = VaultType.Normal ;
			// Only 0, 1 and 2 are accepted; any other stored value throws instead of defaulting to
			// Normal.
			switch (iVaultType)
			{
				case 0: { vt = VaultType.Normal ; break; }
				case 1: { vt = VaultType.Report ; break; }
				case 2: { vt = VaultType.Temporary ; break; }
				default: throw ErrorLogger.CreateException(null, "VaultTypeDbi2Db mismatch") ;
			}
			return vt ;
		}

		#endregion


		#region id parsing
		/// <summary>
		/// Parses an id from a string.
		/// Calls the error handler in case the string isn't a valid id.
		/// </summary>
		public static int ParseIntOrNotify(string sValue, NotFoundHandler fError)
		{
			int iId ;
			if (! ArgumentChecker.TryParseInt(sValue, out iId))
			{
				// When parsing fails, iId is whatever ArgumentChecker.TryParseInt left in it; this
				// method returns that value if the handler returns instead of throwing.
				fError(null, sValue) ;
			}
			return iId ;
		}

		/// <summary>
		/// Parses an id from a string.
		/// </summary>
		public static bool TryParseInt(string sValue, out int iId)
		{
			return ArgumentChecker.TryParseInt(sValue, out iId) ;
		}


		/// <summary>
		/// Parses a reference from a text string.
		/// Calls the error handler in case the string isn't a valid reference.
		/// </summary>
		/// <param name="sId">A reference string of two ids separated by a dot.</param>
		public static void ParseDottedOrNotify(string sId, NotFoundHandler fError, out int iRev, out string sEncRef)
		{
			// If the handler returns instead of throwing, the caller gets iRev of -1 and an empty
			// sEncRef.
			if (! TryParseDottedPair(sId, out iRev, out sEncRef))
			{
				fError(null, sId) ;
			}
		}

		/// <summary>
		/// Parses an id from a string.
		/// </summary>
		public static bool TryParseDottedPair(string sId, out int iRev, out string sEncRef)
		{
			// The out values are set first so that a failed parse always leaves iRev at -1 and
			// sEncRef empty, whatever stage rejected the string.
			iRev = - 1 ;
			sEncRef = "" ;

			// revision part
			int iRevEndPos = sId.IndexOf('.') ;
			// The dot must have at least one character on each side, so ".5", "5." and "5" with no
			// dot are all rejected before any number is parsed.
			if (iRevEndPos <= 0 || iRevEndPos >= sId.Length - 1)
			{
				return false ;
			}
			int iPublishedRev ;
			if (! ArgumentChecker.TryParseInt(sId.Substring(0, iRevEndPos), out iPublishedRev))
			{
				return false ;
			}

			// item part
			int iItem ;
			if (! ArgumentChecker.TryParseInt(sId.Substring(iRevEndPos + 1), out iItem))
			{
				return false ;
			}

			// encode
			iRev = iItem ;
			sEncRef = iPublishedRev.ToString(CultureInfo.InvariantCulture) ;
			return true ;
		}

		#endregion


		#region exception handling

		/// <summary>
		/// Logs the Oracle error and runs the handler only when the exception is an OracleException
		/// whose code equals iErrorCode; any other exception is ignored without logging.
		/// </summary>
		public static void HandleOracleError(Exception exDbException, int iErrorCode, ErrorAction fErrorHandler)
		{
			if (exDbException is OracleException)
			{
				OracleException oraEx = (OracleException) exDbException ;
				int iCode = oraEx.Code ;
				if (iCode == iErrorCode)
				{
					log.Error("OracleException Database exception") ;
					log.Error("----------------------------------") ;
					log.Error("  Source:    " + oraEx.Source) ;
					log.Error("  Code:      " + iCode.ToString(CultureInfo.InvariantCulture)) ;
					log.Error("  Message:   " + oraEx.Message) ;

					// The handler runs after logging, so the details are recorded even if the
					// handler throws.
					fErrorHandler() ;
				}
			}
		}

		public static void HandleDatabaseException(Exception exDbException)
		{
			// Oracle code 60 is reported as a deadlock through its own exception, so callers can
			// tell it apart from other database errors.
			if ((exDbException is OracleException) && (((OracleException)exDbException).Code == 60))
			{
				log.Error("Database deadlock exception: " + exDbException.Message, exDbException) ;
				// This call is expected to throw; if it returned, the error would be logged a
				// second time and rethrown as an unknown database exception.
				ArgumentChecker.ThrowDatabaseDeadlockException(exDbException, exDbException.Message) ;
			}

			// log first
			log.Error("Unknown database exception: " + exDbException.Message, exDbException) ;

			// cascade
			ArgumentChecker.ThrowUnknownDatabaseException(exDbException, exDbException.Message) ;
		}

		#endregion


		#region delegates

		/// <summary>
		/// Custom error handler delegate defenition for database id parsing.
		/// </summary>
		public delegate void NotFoundHandler(Exception ex, string id) ;

		/// <summary>
		/// Defines a custom error handler delegate used in error handling.
		/// </summary>
		public delegate void ErrorAction() ;

		#endregion

	}
}
