/*
 * Supplies localized interface text from a resource table embedded in this assembly. Each property
 * and one-argument method passes a fixed key to one of the two GetString overloads, which read
 * through the single static ResourceManager declared at the end of the class. Nothing is cached
 * here, so every property access repeats the lookup for the current UI culture. Keys ending in _1
 * are format templates with one slot, and the formatting overload shortens long string arguments
 * before filling that slot.
 */
using System.Globalization;
using System.Resources;
namespace RaltaDor.IceNet.AspNetCore.Resources
{
	/// <summary>
	/// Being static, the class has no instances, and all members share the one resourceManager
	/// field. That field is set by the type initializer before any member can read it, even though
	/// it is declared last.
	/// </summary>
	public static class SR
	{
		/// <summary>
		/// Returns the raw resource text with no formatting, so any placeholders such as {0} stay
		/// literal. ResourceManager.GetString returns null when the key is absent, and it throws
		/// when no resource set can be found for the culture or its fallbacks.
		/// </summary>
		public static string GetString(string name)
		{
			// The lookup uses CultureInfo.CurrentUICulture, so the same key can yield different
			// text per request thread.
			return resourceManager.GetString(name);
		}

		/// <summary>
		/// A call with only a name binds to the one-argument overload above, not to this one. A
		/// wrapper passing a single object, even a null one, reaches here with a one-element array.
		/// </summary>
		public static string GetString(string name, params object[] args)
		{
			// If the key is missing, format is null. With at least one argument, string.Format
			// then throws ArgumentNullException.
			string format = resourceManager.GetString(name);
			// With a null or empty argument array, the template is returned unformatted, exactly
			// as the one-argument overload would return it.
			if (args == null || args.Length == 0)
			{
				return format;
			}

			// The caller's array is modified in place. A caller that passes its own object[] sees
			// its long strings replaced after the call.
			for (int i = 0; i < args.Length; i++)
			{
				string text = args[i] as string;
				// Only string arguments are checked, and only those longer than 1024 characters.
				// Other objects are formatted through ToString at full length. A string of exactly
				// 1024 characters is left as it is.
				if (text != null && text.Length > 1024)
				{
					// 1021 characters plus the three-character "..." give exactly 1024. For
					// example, a 3000-character name becomes its first 1021 characters followed by
					// "...", so the result is still at the limit.
					args[i] = text.Substring(0, 1021) + "...";
				}
			}

			// Numbers and dates are formatted with CurrentCulture, while the template was chosen
			// by CurrentUICulture. The two can differ when one thread has different settings for
			// them. A null argument is rendered as an empty string.
			return string.Format(CultureInfo.CurrentCulture, format, args);
		}

		/// <summary>
		/// Each property like this maps its own name to the identical key and evaluates the lookup
		/// on every get. Renaming a property does not change the key, but changing the string does.
		/// </summary>
		public static string Acl_AddPermission => GetString("Acl_AddPermission");
		public static string Acl_AddPermissionToSubfolders => GetString("Acl_AddPermissionToSubfolders");
		public static string Acl_AddPermissionToSubstructure => GetString("Acl_AddPermissionToSubstructure");
		public static string Acl_ApplyToSubfolders => GetString("Acl_ApplyToSubfolders");
		public static string Acl_ApplyToSubfoldersDetailed => GetString("Acl_ApplyToSubfoldersDetailed");
		public static string Acl_ApplyToSubstructure => GetString("Acl_ApplyToSubstructure");
		public static string Acl_ApplyToSubstructureDetailed => GetString("Acl_ApplyToSubstructureDetailed");
		public static string Acl_NoPermissionsAssigned => GetString("Acl_NoPermissionsAssigned");
		public static string Acl_RemovePermissionsFromSubfolders => GetString("Acl_RemovePermissionsFromSubfolders");
		public static string Acl_RemovePermissionsFromSubstructure => GetString("Acl_RemovePermissionsFromSubstructure");
		public static string Admin_ActiveUsers => GetString("Admin_ActiveUsers");
		public static string Admin_NoActiveSessions => GetString("Admin_NoActiveSessions");
		public static string Admin_NumberOfActiveUsers => GetString("Admin_NumberOfActiveUsers");
		public static string Filter_ExactType => GetString("Filter_ExactType");
		public static string Filter_Execute => GetString("Filter_Execute");
		public static string Filter_FilterParameters => GetString("Filter_FilterParameters");
		public static string Filter_FindType => GetString("Filter_FindType");
		public static string Filter_SelectVisibleColumns => GetString("Filter_SelectVisibleColumns");
		public static string Filter_SpecifyFilterParameters => GetString("Filter_SpecifyFilterParameters");
		public static string Portlet_Content => GetString("Portlet_Content");
		public static string Portlet_ControlType => GetString("Portlet_ControlType");
		public static string Portlet_EditPage => GetString("Portlet_EditPage");
		public static string Portlet_Layout => GetString("Portlet_Layout");
		public static string Portlet_NewPage => GetString("Portlet_NewPage");

		/// <summary>
		/// Wrappers that take a value use the key with a _1 suffix. For example,
		/// Portlet_NoEditFunctionForPortlet(x) looks up "Portlet_NoEditFunctionForPortlet_1" and
		/// formats x into it.
		/// </summary>
		public static string Portlet_NoEditFunctionForPortlet(object param1)
		{
			return GetString("Portlet_NoEditFunctionForPortlet_1", param1);
		}

		public static string Portlet_Order => GetString("Portlet_Order");
		public static string Portlet_Page => GetString("Portlet_Page");
		public static string Portlet_PortletsImport => GetString("Portlet_PortletsImport");
		public static string Portlet_PortletType => GetString("Portlet_PortletType");
		public static string T_Action => GetString("T_Action");
		public static string T_Actions => GetString("T_Actions");
		public static string T_Add => GetString("T_Add");

		/// <summary>
		/// T_AddItem(null) produces new object[] { null }, so the array length is 1 and the slot
		/// renders empty rather than returning the raw template.
		/// </summary>
		public static string T_AddItem(object param1)
		{
			return GetString("T_AddItem_1", param1);
		}

		public static string T_AddItemToFavorites(object param1)
		{
			return GetString("T_AddItemToFavorites_1", param1);
		}

		public static string T_AddToFavorites => GetString("T_AddToFavorites");
		public static string T_Administration => GetString("T_Administration");
		public static string T_AllOff => GetString("T_AllOff");
		public static string T_AllOn => GetString("T_AllOn");
		public static string T_Apply => GetString("T_Apply");
		public static string T_Back => GetString("T_Back");
		public static string T_Before => GetString("T_Before");
		public static string T_Between => GetString("T_Between");
		public static string T_Cancel => GetString("T_Cancel");
		public static string T_Clipboard => GetString("T_Clipboard");
		public static string T_Close => GetString("T_Close");
		public static string T_Copy => GetString("T_Copy");

		public static string T_CopyItem(object param1)
		{
			return GetString("T_CopyItem_1", param1);
		}

		public static string T_CopyItemToClipboard(object param1)
		{
			return GetString("T_CopyItemToClipboard_1", param1);
		}

		public static string T_CopyToClipboard => GetString("T_CopyToClipboard");
		public static string T_Create => GetString("T_Create");

		public static string T_CreatedItem(object param1)
		{
			return GetString("T_CreatedItem_1", param1);
		}

		public static string T_CreateItem(object param1)
		{
			return GetString("T_CreateItem_1", param1);
		}

		public static string T_Cut => GetString("T_Cut");

		public static string T_CutItem(object param1)
		{
			return GetString("T_CutItem_1", param1);
		}

		public static string T_Delete => GetString("T_Delete");

		public static string T_DeletedItem(object param1)
		{
			return GetString("T_DeletedItem_1", param1);
		}

		public static string T_DeleteItem(object param1)
		{
			return GetString("T_DeleteItem_1", param1);
		}

		/// <summary>
		/// The argument goes through the same truncation, so a very long item name appears
		/// shortened to 1024 characters inside the confirmation text.
		/// </summary>
		public static string T_DeleteItemConfirmation(object param1)
		{
			return GetString("T_DeleteItemConfirmation_1", param1);
		}

		public static string T_Download => GetString("T_Download");

		public static string T_DownloadItem(object param1)
		{
			return GetString("T_DownloadItem_1", param1);
		}

		public static string T_Edit => GetString("T_Edit");
		public static string T_EditExit => GetString("T_EditExit");

		public static string T_EditItem(object param1)
		{
			return GetString("T_EditItem_1", param1);
		}

		/// <summary>
		/// Plain text with no slot. Like every property, it returns null if the key is absent from
		/// all cultures in the fallback chain.
		/// </summary>
		public static string T_ErrorDetailsDisabledByConfiguration => GetString("T_ErrorDetailsDisabledByConfiguration");
		public static string T_Export => GetString("T_Export");

		public static string T_ExportItem(object param1)
		{
			return GetString("T_ExportItem_1", param1);
		}

		public static string T_False => GetString("T_False");
		public static string T_Filter => GetString("T_Filter");
		public static string T_General => GetString("T_General");

		public static string T_GotoItem(object param1)
		{
			return GetString("T_GotoItem_1", param1);
		}

		public static string T_Home => GetString("T_Home");
		public static string T_Import => GetString("T_Import");

		public static string T_ImportItem(object param1)
		{
			return GetString("T_ImportItem_1", param1);
		}

		public static string T_Info => GetString("T_Info");
		public static string T_InvalidAttributeValue => GetString("T_InvalidAttributeValue");
		public static string T_LaterThan => GetString("T_LaterThan");
		public static string T_Lock => GetString("T_Lock");
		public static string T_Login => GetString("T_Login");
		public static string T_Logout => GetString("T_Logout");
		public static string T_MarkAllAsRead => GetString("T_MarkAllAsRead");
		public static string T_MarkAsRead => GetString("T_MarkAsRead");
		public static string T_MatchExact => GetString("T_MatchExact");
		public static string T_MatchPattern => GetString("T_MatchPattern");

		/// <summary>
		/// The value fills the single slot of the template. A numeric argument is formatted with
		/// CurrentCulture, so digit grouping can vary per thread.
		/// </summary>
		public static string T_MaximumNumberOfCharacters(object param1)
		{
			return GetString("T_MaximumNumberOfCharacters_1", param1);
		}

		public static string T_MaximumNumberOfResults => GetString("T_MaximumNumberOfResults");
		public static string T_MissingAttribute => GetString("T_MissingAttribute");
		public static string T_MissingName => GetString("T_MissingName");
		public static string T_More => GetString("T_More");

		public static string T_MoreThanSomeItemsFound(object param1)
		{
			return GetString("T_MoreThanSomeItemsFound_1", param1);
		}

		public static string T_Move => GetString("T_Move");
		public static string T_MoveDown => GetString("T_MoveDown");

		public static string T_MoveItem(object param1)
		{
			return GetString("T_MoveItem_1", param1);
		}

		public static string T_MoveUp => GetString("T_MoveUp");

		/// <summary>
		/// T_NextItems and T_PreviousItems each take one value. Whatever the template places in its
		/// slot comes from param1 after formatting.
		/// </summary>
		public static string T_NextItems(object param1)
		{
			return GetString("T_NextItems_1", param1);
		}

		public static string T_NoAttributes => GetString("T_NoAttributes");
		public static string T_NoItemsFound => GetString("T_NoItemsFound");
		public static string T_NoTableAttributesToBeDisplayed => GetString("T_NoTableAttributesToBeDisplayed");
		public static string T_ObjectHasNoTableAttributes => GetString("T_ObjectHasNoTableAttributes");
		public static string T_OK => GetString("T_OK");
		public static string T_Paste => GetString("T_Paste");
		public static string T_PasteFromClipboard => GetString("T_PasteFromClipboard");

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

		public static string T_Refresh => GetString("T_Refresh");
		public static string T_RememberLogin => GetString("T_RememberLogin");
		public static string T_Remove => GetString("T_Remove");

		public static string T_RemoveItem(object param1)
		{
			return GetString("T_RemoveItem_1", param1);
		}

		public static string T_RepeatPassword => GetString("T_RepeatPassword");
		public static string T_Save => GetString("T_Save");
		public static string T_Search => GetString("T_Search");

		public static string T_SearchItems(object param1)
		{
			return GetString("T_SearchItems_1", param1);
		}

		public static string T_Select => GetString("T_Select");
		public static string T_SelectAll => GetString("T_SelectAll");
		public static string T_Selection => GetString("T_Selection");

		public static string T_SelectItem(object param1)
		{
			return GetString("T_SelectItem_1", param1);
		}

		public static string T_Settings => GetString("T_Settings");
		/// <summary>
		/// A plain lookup like the others. The text comes only from the resource table, with no
		/// argument.
		/// </summary>
		public static string T_SoftwareRunsInCompetitiveMode => GetString("T_SoftwareRunsInCompetitiveMode");
		public static string T_Sort => GetString("T_Sort");

		public static string T_SortItem(object param1)
		{
			return GetString("T_SortItem_1", param1);
		}

		public static string T_Submit => GetString("T_Submit");
		public static string T_Subscribe => GetString("T_Subscribe");

		public static string T_SubscribeItem(object param1)
		{
			return GetString("T_SubscribeItem_1", param1);
		}

		public static string T_System => GetString("T_System");
		public static string T_True => GetString("T_True");
		public static string T_Type => GetString("T_Type");
		public static string T_Unlock => GetString("T_Unlock");
		public static string T_Unsubscribe => GetString("T_Unsubscribe");

		public static string T_UnsubscribeItem(object param1)
		{
			return GetString("T_UnsubscribeItem_1", param1);
		}

		public static string T_Upload => GetString("T_Upload");

		/// <summary>
		/// Same pattern as the other item wrappers: the key gets _1 and the argument passes through
		/// the truncation step.
		/// </summary>
		public static string T_UploadItem(object param1)
		{
			return GetString("T_UploadItem_1", param1);
		}

		public static string T_UserManagement => GetString("T_UserManagement");
		public static string T_View => GetString("T_View");

		public static string T_ViewItem(object param1)
		{
			return GetString("T_ViewItem_1", param1);
		}

		/// <summary>
		/// This is the last text member. Any new entry follows the same pattern: a property for
		/// plain text, or a one-argument method whose key ends in _1.
		/// </summary>
		public static string T_WrongPassword => GetString("T_WrongPassword");

		/// <summary>
		/// The base name "RaltaDor.IceNet.AspNetCore" must match the embedded resource name in the
		/// assembly that defines SR. Culture-specific text is resolved from satellite assemblies,
		/// falling back to the neutral resources. A mismatch makes every lookup throw
		/// MissingManifestResourceException.
		/// </summary>
		private static readonly ResourceManager resourceManager = new ResourceManager("RaltaDor.IceNet.AspNetCore", typeof(SR).Assembly);
	}
}
