/*
 * Exposes a fixed set of interface texts as static members, each forwarding to the member of SR
 * with the same name prefixed by "T_". Plain texts are expression-bodied properties, so SR is read
 * again on every access and nothing is cached here. Texts that embed a value are methods taking
 * one object argument and passing it on unchanged. Callers therefore reach every text through
 * WebTexts and never touch SR themselves.
 */
using RaltaDor.IceNet.AspNetCore.Resources;
using System;

namespace RaltaDor.IceNet.AspNetCore
{
    //diese Klasse enthält alle Textbausteine, die im Programm benutzt werden
    //dadurch können die Texte besonders einfach übersetzt werden
    /// <summary>
    /// Diese Klasse enthält alle Textbausteine, die im Programm benutzt werden
    /// </summary>
    public static class WebTexts
    {
        /// <summary>
        /// Every member follows one naming rule: WebTexts.X returns SR.T_X. A new text therefore
        /// needs a matching T_ member on SR, or the build fails. The members are listed
        /// alphabetically, ignoring case, so CreatedItem comes before CreateItem.
        /// </summary>
        public static string Action => SR.T_Action;
        public static string Actions => SR.T_Actions;
        public static string Add => SR.T_Add;
        /// <summary>
        /// Members with param1 only pass the argument through. How it is formatted and where it
        /// lands in the text is decided by SR.T_AddItem, not here. Any value fits because the
        /// parameter is typed object.
        /// </summary>
        public static string AddItem(object param1) => SR.T_AddItem(param1);
        public static string AddItemToFavorites(object param1) => SR.T_AddItemToFavorites(param1);
        public static string AddToFavorites => SR.T_AddToFavorites;
        public static string Administration => SR.T_Administration;
        public static string AllOff => SR.T_AllOff;
        public static string AllOn => SR.T_AllOn;
        public static string Apply => SR.T_Apply;
        public static string Back => SR.T_Back;
        public static string Before => SR.T_Before;
        public static string Between => SR.T_Between;
        public static string Cancel => SR.T_Cancel;
        public static string Clipboard => SR.T_Clipboard;
        public static string Close => SR.T_Close;
        public static string Copy => SR.T_Copy;
        /// <summary>
        /// The Item variants take the object as param1, while the plain properties next to them,
        /// such as Copy, take no argument. Both forms go to separate T_ members on SR.
        /// </summary>
        public static string CopyItem(object param1) => SR.T_CopyItem(param1);
        public static string CopyItemToClipboard(object param1) => SR.T_CopyItemToClipboard(param1);
        public static string CopyToClipboard => SR.T_CopyToClipboard;
        public static string Create => SR.T_Create;
        public static string CreatedItem(object param1) => SR.T_CreatedItem(param1);
        public static string CreateItem(object param1) => SR.T_CreateItem(param1);
        public static string Cut => SR.T_Cut;
        public static string CutItem(object param1) => SR.T_CutItem(param1);
        public static string Delete => SR.T_Delete;
        public static string DeletedItem(object param1) => SR.T_DeletedItem(param1);
        public static string DeleteItem(object param1) => SR.T_DeleteItem(param1);
        /// <summary>
        /// Like DeleteItem, this takes a single argument and forwards it unchanged, so the caller
        /// supplies whatever the text is meant to name.
        /// </summary>
        public static string DeleteItemConfirmation(object param1) => SR.T_DeleteItemConfirmation(param1);
        public static string Download => SR.T_Download;
        public static string DownloadItem(object param1) => SR.T_DownloadItem(param1);
        public static string Edit => SR.T_Edit;
        public static string EditExit => SR.T_EditExit;
        public static string EditItem(object param1) => SR.T_EditItem(param1);
        public static string ErrorDetailsDisabledByConfiguration => SR.T_ErrorDetailsDisabledByConfiguration;
        public static string Export => SR.T_Export;
        public static string ExportItem(object param1) => SR.T_ExportItem(param1);
        /// <summary>
        /// False and True are legal member names here because the C# keywords are lowercase.
        /// Callers write WebTexts.False, which never clashes with the literal false.
        /// </summary>
        public static string False => SR.T_False;
        public static string Filter => SR.T_Filter;
        public static string General => SR.T_General;
        public static string GotoItem(object param1) => SR.T_GotoItem(param1);
        public static string Home => SR.T_Home;
        public static string Import => SR.T_Import;
        public static string ImportItem(object param1) => SR.T_ImportItem(param1);
        public static string Info => SR.T_Info;
        public static string InvalidAttributeValue => SR.T_InvalidAttributeValue;
        public static string LaterThan => SR.T_LaterThan;
        public static string Lock => SR.T_Lock;
        public static string Login => SR.T_Login;
        public static string Logout => SR.T_Logout;
        public static string MarkAllAsRead => SR.T_MarkAllAsRead;
        public static string MarkAsRead => SR.T_MarkAsRead;
        public static string MatchExact => SR.T_MatchExact;
        public static string MatchPattern => SR.T_MatchPattern;
        /// <summary>
        /// Because the parameter is object, passing an int boxes it. The number is not checked or
        /// limited here; for example, 500 goes to SR.T_MaximumNumberOfCharacters as is.
        /// </summary>
        public static string MaximumNumberOfCharacters(object param1) => SR.T_MaximumNumberOfCharacters(param1);
        public static string MaximumNumberOfResults => SR.T_MaximumNumberOfResults;
        public static string MissingAttribute => SR.T_MissingAttribute;
        public static string MissingName => SR.T_MissingName;
        public static string More => SR.T_More;
        public static string MoreThanSomeItemsFound(object param1) => SR.T_MoreThanSomeItemsFound(param1);
        public static string Move => SR.T_Move;
        public static string MoveDown => SR.T_MoveDown;
        public static string MoveItem(object param1) => SR.T_MoveItem(param1);
        public static string MoveUp => SR.T_MoveUp;
        /// <summary>
        /// NextItems and PreviousItems each take one argument that SR puts into its text. Nothing
        /// here checks it for null or range.
        /// </summary>
        public static string NextItems(object param1) => SR.T_NextItems(param1);
        public static string NoAttributes => SR.T_NoAttributes;
        public static string NoItemsFound => SR.T_NoItemsFound;
        public static string NoTableAttributesToBeDisplayed => SR.T_NoTableAttributesToBeDisplayed;
        public static string ObjectHasNoTableAttributes => SR.T_ObjectHasNoTableAttributes;
        /// <summary>
        /// OK is the only member whose name is all capitals. The T_ rule still holds, so it maps to
        /// SR.T_OK.
        /// </summary>
        public static string OK => SR.T_OK;
        public static string Paste => SR.T_Paste;
        public static string PasteFromClipboard => SR.T_PasteFromClipboard;
        public static string PasteItem(object param1) => SR.T_PasteItem(param1);
        public static string PasteItemFromClipboard(object param1) => SR.T_PasteItemFromClipboard(param1);
        public static string PreviousItems(object param1) => SR.T_PreviousItems(param1);
        public static string Refresh => SR.T_Refresh;
        public static string RememberLogin => SR.T_RememberLogin;
        public static string Remove => SR.T_Remove;
        public static string RemoveItem(object param1) => SR.T_RemoveItem(param1);
        public static string RepeatPassword => SR.T_RepeatPassword;
        public static string Save => SR.T_Save;
        public static string Search => SR.T_Search;
        public static string SearchItems(object param1) => SR.T_SearchItems(param1);
        public static string Select => SR.T_Select;
        public static string SelectAll => SR.T_SelectAll;
        public static string Selection => SR.T_Selection;
        public static string SelectItem(object param1) => SR.T_SelectItem(param1);
        public static string Settings => SR.T_Settings;
        public static string SoftwareRunsInCompetitiveMode => SR.T_SoftwareRunsInCompetitiveMode;
        public static string Sort => SR.T_Sort;
        public static string SortItem(object param1) => SR.T_SortItem(param1);
        public static string Submit => SR.T_Submit;
        public static string Subscribe => SR.T_Subscribe;
        public static string SubscribeItem(object param1) => SR.T_SubscribeItem(param1);
        /// <summary>
        /// Inside WebTexts, the simple name System resolves to this property, not to the namespace.
        /// Code added to this class must write global::System.X or rely on the using directive;
        /// writing System.String here would fail to compile.
        /// </summary>
        public static string System => SR.T_System;
        public static string True => SR.T_True;
        /// <summary>
        /// Likewise, a bare Type inside this class refers to this string property and not to
        /// System.Type.
        /// </summary>
        public static string Type => SR.T_Type;
        public static string Unlock => SR.T_Unlock;
        public static string Unsubscribe => SR.T_Unsubscribe;
        public static string UnsubscribeItem(object param1) => SR.T_UnsubscribeItem(param1);
        public static string Upload => SR.T_Upload;
        public static string UploadItem(object param1) => SR.T_UploadItem(param1);
        public static string UserManagement => SR.T_UserManagement;
        public static string View => SR.T_View;
        public static string ViewItem(object param1) => SR.T_ViewItem(param1);
        /// <summary>
        /// This is the last member. New texts should keep the alphabetical order so that missing or
        /// duplicate names are easy to spot.
        /// </summary>
        public static string WrongPassword => SR.T_WrongPassword;
    }
}
