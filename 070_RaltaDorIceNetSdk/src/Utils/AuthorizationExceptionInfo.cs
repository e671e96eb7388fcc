using System;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Utils
{
	/// <summary>
	/// Details of an access-rights failure: what was accessed, the score it had and the score it
	/// needed.
	/// </summary>
	public class AuthorizationExceptionInfo
	{
		/// <summary>
		/// Error code of the access-rights failure.
		/// </summary>
		public int ErrorCode;

		/// <summary>
		/// Kind of item whose access was checked; TypeName, Id and Name identify that item.
		/// </summary>
		public AuthorizedItemType AuthorizedItemType;

		public string TypeName;

		public string TypeDisplayName;

		public string Id;

		public string Name;

		//
		// Summary:
		//     Type der Rechtevergabe.
		//
		// Remarks:
		//     Aus dieser Eigenschaft kann entnommen werden, ob das Recht über das Feld "Create"
		//     der Instanz- oder Typdefinition vergeben wurde. Alternativ kann auch eine neue
		//     Instanz eine Relation mit Stammdatum vom übergebenen Typ vererben.
		public AuthorizationType AuthorizationType;

		//
		// Summary:
		//     Durch Stammdatum vergebene Score zum Zeitpunkt des Fehlers.
		public int HaveAuthorizationScore;

		//
		// Summary:
		//     Sichtbarkeitsgrad in textueller Form, über den das Stammdatum zum Zeitpunkt des
		//     Fehlers verfügte.
		public string HaveAuthorizationLevel;

		//
		// Summary:
		//     Erforderlicher Sichtbarkeitsgrad.
		public int NeedAuthorizationScore;

		//
		// Summary:
		//     Erforderlicher Sichtbarkeitsgrad in textueller Form.
		public string NeedAuthorizationLevel;

		//
		// Summary:
		//     Name der Qualifikation, die dem erforderlichen Sichtbarkeitsgrad entspricht.
		public string QualificationName;

		//
		// Summary:
		//     Anzeigename der Qualifikation, die dem erforderlichen Sichtbarkeitsgrad entspricht.
		public string QualificationDisplayName;

		//
		// Summary:
		//     Optionale Fehlermeldung
		public string Message;
	}
}
