/*
 * Exposes the user-interface texts as static members that forward to the SR resource class, so
 * page code asks WebTexts rather than SR directly. Texts without a variable part are
 * expression-bodied properties, and each get reads the matching SR member with the T_ prefix.
 * Texts that embed a value are methods taking one object, which they pass unchanged to the SR
 * method of the same T_ name and return its result. WebTexts keeps no state of its own, so the
 * order of calls does not matter and each call yields whatever SR gives at that moment.
 */
namespace RaltaDor.IceNet.Web
{
	/// <summary>
	/// A new entry needs a matching T_ member in SR. Each forward is a plain compile-time
	/// reference, so a renamed or removed SR member shows up as a build error in this class, not at
	/// run time.
	/// </summary>
	public static class WebTexts
	{
		#region Special Texts

		/// <summary>
		/// False and True come from SR like every other text here, not from bool.ToString(). Their
		/// wording therefore follows the resource entries, not the framework's "False"/"True".
		/// </summary>
		public static string False => RaltaDor.IceNet.Web.Resources.SR.T_False;
		public static string True => RaltaDor.IceNet.Web.Resources.SR.T_True;
		public static string OK => RaltaDor.IceNet.Web.Resources.SR.T_OK;
		public static string MatchPattern => RaltaDor.IceNet.Web.Resources.SR.T_MatchPattern;
		public static string MatchExact => RaltaDor.IceNet.Web.Resources.SR.T_MatchExact;

		/// <summary>
		/// Selection and filter labels, followed by the comparison words. Each word has its own
		/// property, so a caller picks one by operator, for example GreaterEqual for a
		/// greater-or-equal condition.
		/// </summary>
		public static string Selection => RaltaDor.IceNet.Web.Resources.SR.T_Selection;
		public static string Filter => RaltaDor.IceNet.Web.Resources.SR.T_Filter;
		public static string Equal => RaltaDor.IceNet.Web.Resources.SR.T_Equal;
		public static string NotEqual => RaltaDor.IceNet.Web.Resources.SR.T_NotEqual;
		public static string Less => RaltaDor.IceNet.Web.Resources.SR.T_Less;
		public static string LessEqual => RaltaDor.IceNet.Web.Resources.SR.T_LessEqual;
		public static string Greater => RaltaDor.IceNet.Web.Resources.SR.T_Greater;
		public static string GreaterEqual => RaltaDor.IceNet.Web.Resources.SR.T_GreaterEqual;
		public static string After => RaltaDor.IceNet.Web.Resources.SR.T_After;
		public static string Between => RaltaDor.IceNet.Web.Resources.SR.T_Between;
		public static string Before => RaltaDor.IceNet.Web.Resources.SR.T_Before;
		public static string LaterThan => RaltaDor.IceNet.Web.Resources.SR.T_LaterThan;
		/// <summary>
		/// Inside WebTexts the simple name System now binds to this string property before the
		/// System namespace. The SR references here start with RaltaDor and are unaffected. New
		/// code added to this class that needs the namespace must write global::System.
		/// </summary>
		public static string System => RaltaDor.IceNet.Web.Resources.SR.T_System;

		/// <summary>
		/// Texts about missing or invalid names and attributes. They are fixed, with no
		/// placeholder, so a caller that wants the offending name shown must add it to the message
		/// itself.
		/// </summary>
		public static string MissingName => RaltaDor.IceNet.Web.Resources.SR.T_MissingName;
		public static string InvalidAttributeValue => RaltaDor.IceNet.Web.Resources.SR.T_InvalidAttributeValue;
		public static string MissingAttribute => RaltaDor.IceNet.Web.Resources.SR.T_MissingAttribute;
		public static string ErrorDetailsDisabledByConfiguration => RaltaDor.IceNet.Web.Resources.SR.T_ErrorDetailsDisabledByConfiguration;

		#endregion
		#region General Words

		/// <summary>
		/// Single-word command and caption texts, each forwarding to the SR entry with the same
		/// name after the T_ prefix. The list is not sorted, so check for an existing entry before
		/// adding one.
		/// </summary>
		public static string Administration => RaltaDor.IceNet.Web.Resources.SR.T_Administration;
		public static string Action => RaltaDor.IceNet.Web.Resources.SR.T_Action;
		public static string Actions => RaltaDor.IceNet.Web.Resources.SR.T_Actions;
		public static string Add => RaltaDor.IceNet.Web.Resources.SR.T_Add;
		public static string AddToFavorites => RaltaDor.IceNet.Web.Resources.SR.T_AddToFavorites;
		public static string AllOff => RaltaDor.IceNet.Web.Resources.SR.T_AllOff;
		public static string AllOn => RaltaDor.IceNet.Web.Resources.SR.T_AllOn;
		public static string Apply => RaltaDor.IceNet.Web.Resources.SR.T_Apply;
		public static string General => RaltaDor.IceNet.Web.Resources.SR.T_General;
		public static string Back => RaltaDor.IceNet.Web.Resources.SR.T_Back;
		public static string Cancel => RaltaDor.IceNet.Web.Resources.SR.T_Cancel;
		public static string Close => RaltaDor.IceNet.Web.Resources.SR.T_Close;
		public static string Copy => RaltaDor.IceNet.Web.Resources.SR.T_Copy;
		public static string CopyToClipboard => RaltaDor.IceNet.Web.Resources.SR.T_CopyToClipboard;
		public static string Create => RaltaDor.IceNet.Web.Resources.SR.T_Create;
		public static string Cut => RaltaDor.IceNet.Web.Resources.SR.T_Cut;
		public static string Delete => RaltaDor.IceNet.Web.Resources.SR.T_Delete;
		public static string Download => RaltaDor.IceNet.Web.Resources.SR.T_Download;
		public static string Edit => RaltaDor.IceNet.Web.Resources.SR.T_Edit;
		public static string EditExit => RaltaDor.IceNet.Web.Resources.SR.T_EditExit;
		public static string Export => RaltaDor.IceNet.Web.Resources.SR.T_Export;
		public static string Home => RaltaDor.IceNet.Web.Resources.SR.T_Home;
		public static string Import => RaltaDor.IceNet.Web.Resources.SR.T_Import;
		public static string Info => RaltaDor.IceNet.Web.Resources.SR.T_Info;
		public static string Login => RaltaDor.IceNet.Web.Resources.SR.T_Login;
		public static string Logout => RaltaDor.IceNet.Web.Resources.SR.T_Logout;
		public static string Lock => RaltaDor.IceNet.Web.Resources.SR.T_Lock;
		public static string More => RaltaDor.IceNet.Web.Resources.SR.T_More;
		public static string Move => RaltaDor.IceNet.Web.Resources.SR.T_Move;
		public static string LoadMore => RaltaDor.IceNet.Web.Resources.SR.T_LoadMore;
		public static string MoveDown => RaltaDor.IceNet.Web.Resources.SR.T_MoveDown;
		public static string MoveUp => RaltaDor.IceNet.Web.Resources.SR.T_MoveUp;
		public static string NoItemsFound => RaltaDor.IceNet.Web.Resources.SR.T_NoItemsFound;
		public static string Paste => RaltaDor.IceNet.Web.Resources.SR.T_Paste;
		public static string PasteFromClipboard => RaltaDor.IceNet.Web.Resources.SR.T_PasteFromClipboard;
		public static string Refresh => RaltaDor.IceNet.Web.Resources.SR.T_Refresh;
		public static string Remove => RaltaDor.IceNet.Web.Resources.SR.T_Remove;
		public static string Save => RaltaDor.IceNet.Web.Resources.SR.T_Save;
		public static string Search => RaltaDor.IceNet.Web.Resources.SR.T_Search;
		public static string Settings => RaltaDor.IceNet.Web.Resources.SR.T_Settings;
		public static string Select => RaltaDor.IceNet.Web.Resources.SR.T_Select;
		public static string Sort => RaltaDor.IceNet.Web.Resources.SR.T_Sort;
		public static string Subscribe => RaltaDor.IceNet.Web.Resources.SR.T_Subscribe;
		public static string Submit => RaltaDor.IceNet.Web.Resources.SR.T_Submit;
		/// <summary>
		/// As with System above, the unqualified name Type inside this class resolves to this
		/// string property, not to the Type class. Code added here that needs the class must
		/// qualify it.
		/// </summary>
		public static string Type => RaltaDor.IceNet.Web.Resources.SR.T_Type;
		public static string Unsubscribe => RaltaDor.IceNet.Web.Resources.SR.T_Unsubscribe;
		public static string Unselect => RaltaDor.IceNet.Web.Resources.SR.T_Unselect;
		public static string UnselectAll => RaltaDor.IceNet.Web.Resources.SR.T_UnselectAll;
		public static string Unlock => RaltaDor.IceNet.Web.Resources.SR.T_Unlock;
		public static string SelectAll => RaltaDor.IceNet.Web.Resources.SR.T_SelectAll;
		public static string UserManagement => RaltaDor.IceNet.Web.Resources.SR.T_UserManagement;
		public static string View => RaltaDor.IceNet.Web.Resources.SR.T_View;

		/// <summary>
		/// Navigation captions are kept apart from the paging words. The Previous and Next steps
		/// built by the paging helper carry no text of their own, so whatever renders them picks a
		/// caption such as these.
		/// </summary>
		public static string NavigationNext => RaltaDor.IceNet.Web.Resources.SR.T_NavigationNext;
		public static string NavigationPrevious => RaltaDor.IceNet.Web.Resources.SR.T_NavigationPrevious;

		public static string Upload => RaltaDor.IceNet.Web.Resources.SR.T_Upload;

		public static string MarkAsRead => RaltaDor.IceNet.Web.Resources.SR.T_MarkAsRead;
		public static string MarkAllAsRead => RaltaDor.IceNet.Web.Resources.SR.T_MarkAllAsRead;

		#endregion
		#region Login

		/// <summary>
		/// Login-form labels and the wrong-password message, all taken as-is from SR with no
		/// parameters.
		/// </summary>
		public static string RememberLogin => RaltaDor.IceNet.Web.Resources.SR.T_RememberLogin;
		public static string WrongPassword => RaltaDor.IceNet.Web.Resources.SR.T_WrongPassword;
		public static string RepeatPassword => RaltaDor.IceNet.Web.Resources.SR.T_RepeatPassword;

		#endregion

		#region Vault Configuration

		/// <summary>
		/// Captions for the kinds of vault configuration, one property per kind. A screen that
		/// lists the kinds reads these to label each choice.
		/// </summary>
		public static string VaultNoConfiguration => RaltaDor.IceNet.Web.Resources.SR.T_VaultNoConfiguration;
		public static string VaultSimpleFile => RaltaDor.IceNet.Web.Resources.SR.T_VaultSimpleFile;
		public static string VaultCustom => RaltaDor.IceNet.Web.Resources.SR.T_VaultCustom;
		public static string VaultAwsS3 => RaltaDor.IceNet.Web.Resources.SR.T_VaultAwsS3;
		public static string VaultAzureBlobStorage => RaltaDor.IceNet.Web.Resources.SR.T_VaultAzureBlobStorage;
		public static string VaultIce => RaltaDor.IceNet.Web.Resources.SR.T_VaultIce;

		/// <summary>
		/// Field labels for vault settings. These return caption text from SR, not the configured
		/// key, URL or path values.
		/// </summary>
		public static string VaultAccessKey => RaltaDor.IceNet.Web.Resources.SR.T_VaultAccessKey;
		public static string VaultAuthorizationMethod => RaltaDor.IceNet.Web.Resources.SR.T_VaultAuthorizationMethod;
		public static string VaultBaseClientUrl => RaltaDor.IceNet.Web.Resources.SR.T_VaultBaseClientUrl;
		public static string VaultBasePath => RaltaDor.IceNet.Web.Resources.SR.T_VaultBasePath;
		public static string VaultBaseUrl => RaltaDor.IceNet.Web.Resources.SR.T_VaultBaseUrl;
		public static string VaultBucket => RaltaDor.IceNet.Web.Resources.SR.T_VaultBucket;
		public static string VaultConnectionString => RaltaDor.IceNet.Web.Resources.SR.T_VaultConnectionString;
		public static string VaultContainer => RaltaDor.IceNet.Web.Resources.SR.T_VaultContainer;
		public static string VaultKeyPrefix => RaltaDor.IceNet.Web.Resources.SR.T_VaultKeyPrefix;
		public static string VaultMaxRequestSize => RaltaDor.IceNet.Web.Resources.SR.T_VaultMaxRequestSize;
		public static string VaultPrivateKey => RaltaDor.IceNet.Web.Resources.SR.T_VaultPrivateKey;
		public static string VaultPrivateKeyAssigned => RaltaDor.IceNet.Web.Resources.SR.T_VaultPrivateKeyAssigned;
		public static string VaultProtocolFactory => RaltaDor.IceNet.Web.Resources.SR.T_VaultProtocolFactory;
		public static string VaultPublicKey => RaltaDor.IceNet.Web.Resources.SR.T_VaultPublicKey;
		public static string VaultRegion => RaltaDor.IceNet.Web.Resources.SR.T_VaultRegion;
		public static string VaultSecretKey => RaltaDor.IceNet.Web.Resources.SR.T_VaultSecretKey;
		public static string VaultSites => RaltaDor.IceNet.Web.Resources.SR.T_VaultSites;
		public static string VaultSitesParameter => RaltaDor.IceNet.Web.Resources.SR.T_VaultSitesParameter;

		/// <summary>
		/// Storage-mode captions. The property after VaultStorageMode_ names the mode it labels, so
		/// a caller can map a mode to its text by matching that suffix.
		/// </summary>
		public static string VaultStorageMode => RaltaDor.IceNet.Web.Resources.SR.T_VaultStorageMode;
		public static string VaultStorageMode_Managed => RaltaDor.IceNet.Web.Resources.SR.T_VaultStorageMode_Managed;
		public static string VaultStorageMode_Mapped => RaltaDor.IceNet.Web.Resources.SR.T_VaultStorageMode_Mapped;
		public static string VaultStorageMode_Tracked => RaltaDor.IceNet.Web.Resources.SR.T_VaultStorageMode_Tracked;

		#endregion

		#region Data Object Management

		/// <summary>
		/// Each method here hands param1, of any type and including null, straight to the SR method
		/// of the same T_ name. WebTexts does no checking or conversion, so how the value is
		/// formatted into the text is left entirely to SR.
		/// </summary>
		public static string AddItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_AddItem(param1); }
		public static string AddedItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_AddedItem(param1); }
		public static string AddItemToFavorites(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_AddItemToFavorites(param1); }
		public static string CopyItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_CopyItem(param1); }
		public static string CopyItemToClipboard(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_CopyItemToClipboard(param1); }
		public static string CreateItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_CreateItem(param1); }
		public static string CreatedItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_CreatedItem(param1); }
		public static string CutItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_CutItem(param1); }
		public static string DeleteItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_DeleteItem(param1); }
		public static string DeletedItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_DeletedItem(param1); }
		public static string DeleteItemConfirmation(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_DeleteItemConfirmation(param1); }
		public static string DownloadItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_DownloadItem(param1); }
		public static string EditItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_EditItem(param1); }
		public static string ExportItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_ExportItem(param1); }
		public static string ImportItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_ImportItem(param1); }
		public static string ItemSettings(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_ItemSettings(param1); }
		public static string MoveItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_MoveItem(param1); }
		public static string NextItems(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_NextItems(param1); }
		public static string PasteItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_PasteItem(param1); }
		public static string PasteItemFromClipboard(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_PasteItemFromClipboard(param1); }
		public static string GotoItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_GotoItem(param1); }
		public static string PreviousItems(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_PreviousItems(param1); }
		public static string RemoveItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_RemoveItem(param1); }
		public static string RemovedItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_RemovedItem(param1); }
		public static string SaveItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SaveItem(param1); }
		public static string SavedItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SavedItem(param1); }
		public static string SearchItems(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SearchItems(param1); }
		public static string SelectItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SelectItem(param1); }
		/// <summary>
		/// SoftwareRunsInCompetitiveMode is a property among methods. It takes no argument and is
		/// read without parentheses, unlike its neighbours.
		/// </summary>
		public static string SoftwareRunsInCompetitiveMode => RaltaDor.IceNet.Web.Resources.SR.T_SoftwareRunsInCompetitiveMode;
		public static string SortItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SortItem(param1); }
		public static string SubscribeItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_SubscribeItem(param1); }
		/// <summary>
		/// MoreThanSomeItemsFound takes one value for the text to embed. The caller supplies
		/// whatever the SR text is built to show.
		/// </summary>
		public static string MoreThanSomeItemsFound(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_MoreThanSomeItemsFound(param1); }
		public static string UnselectItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_UnselectItem(param1); }
		public static string UnsubscribeItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_UnsubscribeItem(param1); }
		public static string UploadItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_UploadItem(param1); }
		public static string ViewItem(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_ViewItem(param1); }

		/// <summary>
		/// The remaining captions mix properties and methods. MoreCount and
		/// MaximumNumberOfCharacters take one value, while the others are fixed texts read as
		/// properties.
		/// </summary>
		public static string Clipboard => RaltaDor.IceNet.Web.Resources.SR.T_Clipboard;
		public static string MaximumNumberOfResults => RaltaDor.IceNet.Web.Resources.SR.T_MaximumNumberOfResults;
		public static string MoreCount(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_MoreCount(param1); }
		public static string MaximumNumberOfCharacters(object param1) { return RaltaDor.IceNet.Web.Resources.SR.T_MaximumNumberOfCharacters(param1); }
		/// <summary>
		/// Three texts for objects with no attributes to show. Each is a separate SR entry, so a
		/// caller picks one by situation rather than by passing a value.
		/// </summary>
		public static string NoAttributes => RaltaDor.IceNet.Web.Resources.SR.T_NoAttributes;
		public static string NoTableAttributesToBeDisplayed => RaltaDor.IceNet.Web.Resources.SR.T_NoTableAttributesToBeDisplayed;
		public static string ObjectHasNoTableAttributes => RaltaDor.IceNet.Web.Resources.SR.T_ObjectHasNoTableAttributes;

		#endregion
	}
}
