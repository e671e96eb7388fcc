/*
 * Serves localized strings from the RaltaDor.IceNet.Web resource set in this assembly through one
 * static ResourceManager. The properties look up a key spelled like their own name. The
 * one-parameter methods look up their name plus _1 and format param1 into that text. Both routes
 * end in GetString, and the formatting overload shortens long string arguments before calling
 * string.Format with the current culture. Nothing is cached here beyond what ResourceManager keeps
 * itself, so every access resolves against the calling thread's current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace RaltaDor.IceNet.Web.Resources
{
    public static class SR
    {
        /// <summary>
        /// Returns the entry for the current UI culture, falling back through parent cultures to
        /// the neutral resources. A key found in none of them yields null, so a misspelled key
        /// shows up as a null string, not as an exception.
        /// </summary>
        public static string GetString(string name)
        {
            return mResourceManager.GetString(name);
        }

        /// <summary>
        /// Every one-parameter accessor below goes through this overload, and it edits the args
        /// array in place before formatting.
        /// </summary>
        public static string GetString(string name, params object[] args)
        {
            var resourceFormat = mResourceManager.GetString(name);

            // With no arguments the raw resource text comes back untouched, so placeholders such
            // as {0} and doubled braces stay literal instead of being formatted.
            if (args == null || args.Length == 0) return resourceFormat;

            // Only string arguments are truncated; other objects are formatted in full, however
            // long their text turns out to be.
            for (var ii = 0; ii < args.Length; ii++)
            {
                var str = args[ii] as string;

                // A 1500-character string keeps its first 1021 characters and gains three dots,
                // giving exactly 1024; a string of exactly 1024 characters is left alone.
                if (str != null && str.Length > 1024)
                {
                    // This writes back into args itself, so a caller that passed its own array
                    // sees the shortened string afterwards.
                    args[ii] = str.Substring(0, 1021) + "...";
                }
            }

            // Formatting uses CurrentCulture while the lookup used the UI culture, so numbers and
            // dates follow regional settings even when the text language differs. A null resource
            // from a missing key makes string.Format throw ArgumentNullException, and a
            // placeholder index beyond args throws FormatException.
            return string.Format(CultureInfo.CurrentCulture, resourceFormat, args);
        }

        /// <summary>
        /// Created once, before any member of SR reads it. The base name must match the manifest
        /// name of the embedded resources in the assembly that contains SR, and satellite
        /// assemblies for other cultures are found relative to that same assembly.
        /// </summary>
        private static readonly ResourceManager mResourceManager = new ResourceManager("RaltaDor.IceNet.Web", typeof(SR).Assembly);

        /// <summary>
        /// Each get runs a fresh lookup, so the text follows the thread's UI culture at that
        /// moment; storing the result in a static would pin one language for all later callers.
        /// </summary>
        public static string Acl_AddPermission
        {
            get
            {
                return GetString("Acl_AddPermission");
            }
        }

        public static string Acl_AddPermissionToSubfolders
        {
            get
            {
                return GetString("Acl_AddPermissionToSubfolders");
            }
        }

        public static string Acl_AddPermissionToSubstructure
        {
            get
            {
                return GetString("Acl_AddPermissionToSubstructure");
            }
        }

        public static string Acl_ApplyToSubfolders
        {
            get
            {
                return GetString("Acl_ApplyToSubfolders");
            }
        }

        public static string Acl_ApplyToSubfoldersDetailed
        {
            get
            {
                return GetString("Acl_ApplyToSubfoldersDetailed");
            }
        }

        public static string Acl_ApplyToSubstructure
        {
            get
            {
                return GetString("Acl_ApplyToSubstructure");
            }
        }

        public static string Acl_ApplyToSubstructureDetailed
        {
            get
            {
                return GetString("Acl_ApplyToSubstructureDetailed");
            }
        }

        public static string Acl_NoPermissionsAssigned
        {
            get
            {
                return GetString("Acl_NoPermissionsAssigned");
            }
        }

        public static string Acl_RemovePermissionsFromSubfolders
        {
            get
            {
                return GetString("Acl_RemovePermissionsFromSubfolders");
            }
        }

        public static string Acl_RemovePermissionsFromSubstructure
        {
            get
            {
                return GetString("Acl_RemovePermissionsFromSubstructure");
            }
        }

        public static string Admin_ActiveUsers
        {
            get
            {
                return GetString("Admin_ActiveUsers");
            }
        }

        public static string Admin_NoActiveSessions
        {
            get
            {
                return GetString("Admin_NoActiveSessions");
            }
        }

        /// <summary>
        /// Returned without formatting, so unlike the _1 methods, any placeholder in this entry
        /// stays literal in the result.
        /// </summary>
        public static string Admin_NumberOfActiveUsers
        {
            get
            {
                return GetString("Admin_NumberOfActiveUsers");
            }
        }

        public static string Filter_ExactType
        {
            get
            {
                return GetString("Filter_ExactType");
            }
        }

        public static string Filter_Execute
        {
            get
            {
                return GetString("Filter_Execute");
            }
        }

        public static string Filter_FilterParameters
        {
            get
            {
                return GetString("Filter_FilterParameters");
            }
        }

        public static string Filter_FindType
        {
            get
            {
                return GetString("Filter_FindType");
            }
        }

        public static string Filter_SelectVisibleColumns
        {
            get
            {
                return GetString("Filter_SelectVisibleColumns");
            }
        }

        public static string Filter_SpecifyFilterParameters
        {
            get
            {
                return GetString("Filter_SpecifyFilterParameters");
            }
        }

        public static string Portlet_Content
        {
            get
            {
                return GetString("Portlet_Content");
            }
        }

        public static string Portlet_ControlType
        {
            get
            {
                return GetString("Portlet_ControlType");
            }
        }

        public static string Portlet_EditPage
        {
            get
            {
                return GetString("Portlet_EditPage");
            }
        }

        public static string Portlet_Layout
        {
            get
            {
                return GetString("Portlet_Layout");
            }
        }

        public static string Portlet_NewPage
        {
            get
            {
                return GetString("Portlet_NewPage");
            }
        }

        /// <summary>
        /// The parameterized methods use the key with a _1 suffix. The compiler wraps param1 in a
        /// new one-element array, so the in-place truncation in GetString never reaches anything
        /// the caller holds.
        /// </summary>
        public static string Portlet_NoEditFunctionForPortlet(object param1)
        {
            return GetString("Portlet_NoEditFunctionForPortlet_1", param1);
        }

        public static string Portlet_Order
        {
            get
            {
                return GetString("Portlet_Order");
            }
        }

        public static string Portlet_Page
        {
            get
            {
                return GetString("Portlet_Page");
            }
        }

        public static string Portlet_PortletsImport
        {
            get
            {
                return GetString("Portlet_PortletsImport");
            }
        }

        public static string Portlet_PortletType
        {
            get
            {
                return GetString("Portlet_PortletType");
            }
        }

        public static string T_Action
        {
            get
            {
                return GetString("T_Action");
            }
        }

        public static string T_Actions
        {
            get
            {
                return GetString("T_Actions");
            }
        }

        public static string T_Add
        {
            get
            {
                return GetString("T_Add");
            }
        }

        /// <summary>
        /// A null param1 still counts as one argument, so the text is formatted and any {0} in it
        /// becomes empty; the raw pattern is not returned.
        /// </summary>
        public static string T_AddedItem(object param1)
        {
            return GetString("T_AddedItem_1", param1);
        }

        public static string T_AddItem(object param1)
        {
            return GetString("T_AddItem_1", param1);
        }

        public static string T_AddItemToFavorites(object param1)
        {
            return GetString("T_AddItemToFavorites_1", param1);
        }

        public static string T_AddToFavorites
        {
            get
            {
                return GetString("T_AddToFavorites");
            }
        }

        public static string T_Administration
        {
            get
            {
                return GetString("T_Administration");
            }
        }

        public static string T_After
        {
            get
            {
                return GetString("T_After");
            }
        }

        public static string T_AllOff
        {
            get
            {
                return GetString("T_AllOff");
            }
        }

        public static string T_AllOn
        {
            get
            {
                return GetString("T_AllOn");
            }
        }

        public static string T_Apply
        {
            get
            {
                return GetString("T_Apply");
            }
        }

        public static string T_Back
        {
            get
            {
                return GetString("T_Back");
            }
        }

        public static string T_Before
        {
            get
            {
                return GetString("T_Before");
            }
        }

        public static string T_Between
        {
            get
            {
                return GetString("T_Between");
            }
        }

        public static string T_Cancel
        {
            get
            {
                return GetString("T_Cancel");
            }
        }

        public static string T_Change
        {
            get
            {
                return GetString("T_Change");
            }
        }

        public static string T_ChangePassword
        {
            get
            {
                return GetString("T_ChangePassword");
            }
        }

        public static string T_Clipboard
        {
            get
            {
                return GetString("T_Clipboard");
            }
        }

        public static string T_Close
        {
            get
            {
                return GetString("T_Close");
            }
        }

        public static string T_Copy
        {
            get
            {
                return GetString("T_Copy");
            }
        }

        public static string T_CopyItem(object param1)
        {
            return GetString("T_CopyItem_1", param1);
        }

        public static string T_CopyItemToClipboard(object param1)
        {
            return GetString("T_CopyItemToClipboard_1", param1);
        }

        public static string T_CopyToClipboard
        {
            get
            {
                return GetString("T_CopyToClipboard");
            }
        }

        public static string T_Create
        {
            get
            {
                return GetString("T_Create");
            }
        }

        public static string T_CreatedItem(object param1)
        {
            return GetString("T_CreatedItem_1", param1);
        }

        public static string T_CreateItem(object param1)
        {
            return GetString("T_CreateItem_1", param1);
        }

        public static string T_Cut
        {
            get
            {
                return GetString("T_Cut");
            }
        }

        public static string T_CutItem(object param1)
        {
            return GetString("T_CutItem_1", param1);
        }

        public static string T_Delete
        {
            get
            {
                return GetString("T_Delete");
            }
        }

        public static string T_DeletedItem(object param1)
        {
            return GetString("T_DeletedItem_1", param1);
        }

        public static string T_DeleteItem(object param1)
        {
            return GetString("T_DeleteItem_1", param1);
        }

        /// <summary>
        /// A string param1 longer than 1024 characters is cut to 1021 characters plus three dots
        /// before formatting.
        /// </summary>
        public static string T_DeleteItemConfirmation(object param1)
        {
            return GetString("T_DeleteItemConfirmation_1", param1);
        }

        public static string T_Download
        {
            get
            {
                return GetString("T_Download");
            }
        }

        public static string T_DownloadItem(object param1)
        {
            return GetString("T_DownloadItem_1", param1);
        }

        public static string T_Edit
        {
            get
            {
                return GetString("T_Edit");
            }
        }

        public static string T_EditExit
        {
            get
            {
                return GetString("T_EditExit");
            }
        }

        public static string T_EditItem(object param1)
        {
            return GetString("T_EditItem_1", param1);
        }

        public static string T_Equal
        {
            get
            {
                return GetString("T_Equal");
            }
        }

        public static string T_ErrorDetailsDisabledByConfiguration
        {
            get
            {
                return GetString("T_ErrorDetailsDisabledByConfiguration");
            }
        }

        public static string T_Export
        {
            get
            {
                return GetString("T_Export");
            }
        }

        public static string T_ExportItem(object param1)
        {
            return GetString("T_ExportItem_1", param1);
        }

        public static string T_False
        {
            get
            {
                return GetString("T_False");
            }
        }

        public static string T_Filter
        {
            get
            {
                return GetString("T_Filter");
            }
        }

        public static string T_General
        {
            get
            {
                return GetString("T_General");
            }
        }

        public static string T_GotoItem(object param1)
        {
            return GetString("T_GotoItem_1", param1);
        }

        public static string T_Greater
        {
            get
            {
                return GetString("T_Greater");
            }
        }

        public static string T_GreaterEqual
        {
            get
            {
                return GetString("T_GreaterEqual");
            }
        }

        public static string T_Home
        {
            get
            {
                return GetString("T_Home");
            }
        }

        public static string T_Import
        {
            get
            {
                return GetString("T_Import");
            }
        }

        public static string T_ImportItem(object param1)
        {
            return GetString("T_ImportItem_1", param1);
        }

        public static string T_Info
        {
            get
            {
                return GetString("T_Info");
            }
        }

        public static string T_InvalidAttributeValue
        {
            get
            {
                return GetString("T_InvalidAttributeValue");
            }
        }

        public static string T_ItemSettings(object param1)
        {
            return GetString("T_ItemSettings_1", param1);
        }

        public static string T_LaterThan
        {
            get
            {
                return GetString("T_LaterThan");
            }
        }

        public static string T_Less
        {
            get
            {
                return GetString("T_Less");
            }
        }

        public static string T_LessEqual
        {
            get
            {
                return GetString("T_LessEqual");
            }
        }

        public static string T_LoadMore
        {
            get
            {
                return GetString("T_LoadMore");
            }
        }

        public static string T_Lock
        {
            get
            {
                return GetString("T_Lock");
            }
        }

        public static string T_Login
        {
            get
            {
                return GetString("T_Login");
            }
        }

        public static string T_Logout
        {
            get
            {
                return GetString("T_Logout");
            }
        }

        public static string T_MarkAllAsRead
        {
            get
            {
                return GetString("T_MarkAllAsRead");
            }
        }

        public static string T_MarkAsRead
        {
            get
            {
                return GetString("T_MarkAsRead");
            }
        }

        public static string T_MatchExact
        {
            get
            {
                return GetString("T_MatchExact");
            }
        }

        public static string T_MatchPattern
        {
            get
            {
                return GetString("T_MatchPattern");
            }
        }

        /// <summary>
        /// A numeric param1 is boxed and formatted with CurrentCulture, using whatever format
        /// specifier the resource text attaches to its placeholder.
        /// </summary>
        public static string T_MaximumNumberOfCharacters(object param1)
        {
            return GetString("T_MaximumNumberOfCharacters_1", param1);
        }

        public static string T_MaximumNumberOfResults
        {
            get
            {
                return GetString("T_MaximumNumberOfResults");
            }
        }

        public static string T_MissingAttribute
        {
            get
            {
                return GetString("T_MissingAttribute");
            }
        }

        public static string T_MissingName
        {
            get
            {
                return GetString("T_MissingName");
            }
        }

        public static string T_More
        {
            get
            {
                return GetString("T_More");
            }
        }

        public static string T_MoreCount(object param1)
        {
            return GetString("T_MoreCount_1", param1);
        }

        public static string T_MoreThanSomeItemsFound(object param1)
        {
            return GetString("T_MoreThanSomeItemsFound_1", param1);
        }

        public static string T_Move
        {
            get
            {
                return GetString("T_Move");
            }
        }

        public static string T_MoveDown
        {
            get
            {
                return GetString("T_MoveDown");
            }
        }

        public static string T_MoveItem(object param1)
        {
            return GetString("T_MoveItem_1", param1);
        }

        public static string T_MoveUp
        {
            get
            {
                return GetString("T_MoveUp");
            }
        }

        public static string T_NavigationNext
        {
            get
            {
                return GetString("T_NavigationNext");
            }
        }

        public static string T_NavigationPrevious
        {
            get
            {
                return GetString("T_NavigationPrevious");
            }
        }

        public static string T_NewPassword
        {
            get
            {
                return GetString("T_NewPassword");
            }
        }

        public static string T_NextItems(object param1)
        {
            return GetString("T_NextItems_1", param1);
        }

        public static string T_NoAttributes
        {
            get
            {
                return GetString("T_NoAttributes");
            }
        }

        public static string T_NoItemsFound
        {
            get
            {
                return GetString("T_NoItemsFound");
            }
        }

        public static string T_NoTableAttributesToBeDisplayed
        {
            get
            {
                return GetString("T_NoTableAttributesToBeDisplayed");
            }
        }

        public static string T_NotEqual
        {
            get
            {
                return GetString("T_NotEqual");
            }
        }

        public static string T_ObjectHasNoTableAttributes
        {
            get
            {
                return GetString("T_ObjectHasNoTableAttributes");
            }
        }

        public static string T_OK
        {
            get
            {
                return GetString("T_OK");
            }
        }

        public static string T_Paste
        {
            get
            {
                return GetString("T_Paste");
            }
        }

        public static string T_PasteFromClipboard
        {
            get
            {
                return GetString("T_PasteFromClipboard");
            }
        }

        public static string T_PasteItem(object param1)
        {
            return GetString("T_PasteItem_1", param1);
        }

        public static string T_PasteItemFromClipboard(object param1)
        {
            return GetString("T_PasteItemFromClipboard_1", param1);
        }

        public static string T_PreviousItems(object param1)
        {
            return GetString("T_PreviousItems_1", param1);
        }

        public static string T_Refresh
        {
            get
            {
                return GetString("T_Refresh");
            }
        }

        public static string T_RememberLogin
        {
            get
            {
                return GetString("T_RememberLogin");
            }
        }

        public static string T_Remove
        {
            get
            {
                return GetString("T_Remove");
            }
        }

        public static string T_RemovedItem(object param1)
        {
            return GetString("T_RemovedItem_1", param1);
        }

        public static string T_RemoveFromFavorites
        {
            get
            {
                return GetString("T_RemoveFromFavorites");
            }
        }

        public static string T_RemoveItem(object param1)
        {
            return GetString("T_RemoveItem_1", param1);
        }

        public static string T_RepeatNewPassword
        {
            get
            {
                return GetString("T_RepeatNewPassword");
            }
        }

        public static string T_RepeatPassword
        {
            get
            {
                return GetString("T_RepeatPassword");
            }
        }

        public static string T_Save
        {
            get
            {
                return GetString("T_Save");
            }
        }

        public static string T_SaveItem(object param1)
        {
            return GetString("T_SaveItem_1", param1);
        }

        public static string T_SavedItem(object param1)
        {
            return GetString("T_SavedItem_1", param1);
        }

        public static string T_Search
        {
            get
            {
                return GetString("T_Search");
            }
        }

        public static string T_SearchItems(object param1)
        {
            return GetString("T_SearchItems_1", param1);
        }

        public static string T_Select
        {
            get
            {
                return GetString("T_Select");
            }
        }

        public static string T_SelectAll
        {
            get
            {
                return GetString("T_SelectAll");
            }
        }

        public static string T_Selection
        {
            get
            {
                return GetString("T_Selection");
            }
        }

        public static string T_SelectItem(object param1)
        {
            return GetString("T_SelectItem_1", param1);
        }

        public static string T_Settings
        {
            get
            {
                return GetString("T_Settings");
            }
        }

        public static string T_SoftwareRunsInCompetitiveMode
        {
            get
            {
                return GetString("T_SoftwareRunsInCompetitiveMode");
            }
        }

        public static string T_Sort
        {
            get
            {
                return GetString("T_Sort");
            }
        }

        public static string T_SortItem(object param1)
        {
            return GetString("T_SortItem_1", param1);
        }

        public static string T_Submit
        {
            get
            {
                return GetString("T_Submit");
            }
        }

        public static string T_Subscribe
        {
            get
            {
                return GetString("T_Subscribe");
            }
        }

        public static string T_SubscribeItem(object param1)
        {
            return GetString("T_SubscribeItem_1", param1);
        }

        public static string T_System
        {
            get
            {
                return GetString("T_System");
            }
        }

        public static string T_True
        {
            get
            {
                return GetString("T_True");
            }
        }

        public static string T_Type
        {
            get
            {
                return GetString("T_Type");
            }
        }

        public static string T_Unlock
        {
            get
            {
                return GetString("T_Unlock");
            }
        }

        public static string T_Unselect
        {
            get
            {
                return GetString("T_Unselect");
            }
        }

        public static string T_UnselectAll
        {
            get
            {
                return GetString("T_UnselectAll");
            }
        }

        public static string T_UnselectItem(object param1)
        {
            return GetString("T_UnselectItem_1", param1);
        }

        public static string T_Unsubscribe
        {
            get
            {
                return GetString("T_Unsubscribe");
            }
        }

        public static string T_UnsubscribeItem(object param1)
        {
            return GetString("T_UnsubscribeItem_1", param1);
        }

        public static string T_Upload
        {
            get
            {
                return GetString("T_Upload");
            }
        }

        public static string T_UploadItem(object param1)
        {
            return GetString("T_UploadItem_1", param1);
        }

        public static string T_UserManagement
        {
            get
            {
                return GetString("T_UserManagement");
            }
        }

        /// <summary>
        /// Like the other Vault properties, this returns the resource text for its key, not any
        /// configured value.
        /// </summary>
        public static string T_VaultAccessKey
        {
            get
            {
                return GetString("T_VaultAccessKey");
            }
        }

        public static string T_VaultAuthorizationMethod
        {
            get
            {
                return GetString("T_VaultAuthorizationMethod");
            }
        }

        public static string T_VaultAwsS3
        {
            get
            {
                return GetString("T_VaultAwsS3");
            }
        }

        public static string T_VaultAzureBlobStorage
        {
            get
            {
                return GetString("T_VaultAzureBlobStorage");
            }
        }

        public static string T_VaultBaseClientUrl
        {
            get
            {
                return GetString("T_VaultBaseClientUrl");
            }
        }

        public static string T_VaultBasePath
        {
            get
            {
                return GetString("T_VaultBasePath");
            }
        }

        public static string T_VaultBaseUrl
        {
            get
            {
                return GetString("T_VaultBaseUrl");
            }
        }

        public static string T_VaultBucket
        {
            get
            {
                return GetString("T_VaultBucket");
            }
        }

        public static string T_VaultConnectionString
        {
            get
            {
                return GetString("T_VaultConnectionString");
            }
        }

        public static string T_VaultContainer
        {
            get
            {
                return GetString("T_VaultContainer");
            }
        }

        public static string T_VaultCustom
        {
            get
            {
                return GetString("T_VaultCustom");
            }
        }

        public static string T_VaultIce
        {
            get
            {
                return GetString("T_VaultIce");
            }
        }

        public static string T_VaultKeyPrefix
        {
            get
            {
                return GetString("T_VaultKeyPrefix");
            }
        }

        public static string T_VaultMaxRequestSize
        {
            get
            {
                return GetString("T_VaultMaxRequestSize");
            }
        }

        public static string T_VaultNoConfiguration
        {
            get
            {
                return GetString("T_VaultNoConfiguration");
            }
        }

        public static string T_VaultPrivateKey
        {
            get
            {
                return GetString("T_VaultPrivateKey");
            }
        }

        public static string T_VaultPrivateKeyAssigned
        {
            get
            {
                return GetString("T_VaultPrivateKeyAssigned");
            }
        }

        public static string T_VaultProtocolFactory
        {
            get
            {
                return GetString("T_VaultProtocolFactory");
            }
        }

        public static string T_VaultPublicKey
        {
            get
            {
                return GetString("T_VaultPublicKey");
            }
        }

        public static string T_VaultRegion
        {
            get
            {
                return GetString("T_VaultRegion");
            }
        }

        public static string T_VaultSecretKey
        {
            get
            {
                return GetString("T_VaultSecretKey");
            }
        }

        public static string T_VaultSimpleFile
        {
            get
            {
                return GetString("T_VaultSimpleFile");
            }
        }

        public static string T_VaultSites
        {
            get
            {
                return GetString("T_VaultSites");
            }
        }

        public static string T_VaultSitesParameter
        {
            get
            {
                return GetString("T_VaultSitesParameter");
            }
        }

        public static string T_VaultStorageMode
        {
            get
            {
                return GetString("T_VaultStorageMode");
            }
        }

        /// <summary>
        /// The underscore inside this name is part of the key itself. Only the one-parameter
        /// methods append _1, so this property reads T_VaultStorageMode_Managed verbatim.
        /// </summary>
        public static string T_VaultStorageMode_Managed
        {
            get
            {
                return GetString("T_VaultStorageMode_Managed");
            }
        }

        public static string T_VaultStorageMode_Mapped
        {
            get
            {
                return GetString("T_VaultStorageMode_Mapped");
            }
        }

        public static string T_VaultStorageMode_Tracked
        {
            get
            {
                return GetString("T_VaultStorageMode_Tracked");
            }
        }

        public static string T_View
        {
            get
            {
                return GetString("T_View");
            }
        }

        public static string T_ViewItem(object param1)
        {
            return GetString("T_ViewItem_1", param1);
        }

        public static string T_WrongPassword
        {
            get
            {
                return GetString("T_WrongPassword");
            }
        }

        /// <summary>
        /// A missing V_InvalidFormat entry makes this return null, so a caller that concatenates or
        /// displays it gets empty text instead of an exception.
        /// </summary>
        public static string V_InvalidFormat
        {
            get
            {
                return GetString("V_InvalidFormat");
            }
        }

        public static string V_NameNotUnique
        {
            get
            {
                return GetString("V_NameNotUnique");
            }
        }
    }
}
