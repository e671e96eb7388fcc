#pragma warning disable 1591

namespace RaltaDor.IceNet.Domain.Resources {
    using System.Reflection;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public static class SR {
        
        /// <summary>
        /// Looks up texts in the resource set named "RaltaDor.IceNet.Domain" embedded in this
        /// assembly. The set is picked by the current UI culture, and lookups fall back to the
        /// neutral resources.
        /// </summary>
        private static readonly global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("RaltaDor.IceNet.Domain", typeof(SR).Assembly);

        /// <summary>
        /// Returns the text for the current UI culture without formatting, so any braces in it stay
        /// as written. If the key is not found in the culture or the neutral resources,
        /// ResourceManager returns null and that null is passed straight back.
        /// </summary>
        public static string GetString(string name) {
            return resourceManager.GetString(name);
        }

        /// <summary>
        /// Looks up the text as a format string, shortens long string arguments, then formats with
        /// the current culture. The lookup follows CurrentUICulture, while numbers and dates inside
        /// the arguments follow CurrentCulture, so the two can differ.
        /// </summary>
        public static string GetString(string name, params object[] args) {
            string format = resourceManager.GetString(name);
            // With no arguments the text is returned unformatted, exactly as the one-argument
            // overload would. This covers an explicitly null array as well as an empty one.
            if (args == null || args.Length == 0) return format;
            // Truncate long string args
            for (int i = 0; i < args.Length; i++) {
                // Only values whose runtime type is string are checked. Other objects are
                // formatted through their own ToString with no length limit, however long that
                // result is.
                var val = args[i] as string;
                // Example: a 2000-character string becomes its first 1021 characters plus "...",
                // 1024 characters in all. A string of exactly 1024 characters is kept, and one of
                // 1025 is cut to 1024.
                if (val != null && val.Length > 1024) {
                    // The array slot itself is replaced. The wrappers below always pass separate
                    // values, so the language builds a fresh array for each call and no caller
                    // data is changed. A caller passing its own array would see that array
                    // modified.
                    args[i] = val.Substring(0, 1021) + "...";
                }
            }
            // param1 fills placeholder {0}, param2 fills {1}, and so on. A null argument is
            // formatted as an empty string. A null format text throws ArgumentNullException here,
            // since no check guards it.
            return string.Format(global::System.Globalization.CultureInfo.CurrentCulture, format, args);
        }

        /// <summary>
        /// Every member that takes parameters uses the member name plus "_N" as its key, where N is
        /// the number of parameters. Here that is "_1" for one value.
        /// </summary>
        public static string AttributeGrouping_AttributeGroupConfigurationForObjType(object param1) => GetString("AttributeGrouping_AttributeGroupConfigurationForObjType_1", param1);

        /// <summary>
        /// Every parameterless member uses its own name unchanged as its key and returns the text
        /// without formatting.
        /// </summary>
        public static string AttributeGrouping_EffectiveGroupName => GetString("AttributeGrouping_EffectiveGroupName");

        public static string AttributeGrouping_EffectiveOrderPriority => GetString("AttributeGrouping_EffectiveOrderPriority");

        public static string AttributeGrouping_GroupName => GetString("AttributeGrouping_GroupName");

        public static string AttributeGrouping_GroupObjTypeName => GetString("AttributeGrouping_GroupObjTypeName");

        public static string AttributeGrouping_OrderPriority => GetString("AttributeGrouping_OrderPriority");

        /// <summary>
        /// Fetched fresh on each read like all the others; callers that need the text often can
        /// keep it in a local variable.
        /// </summary>
        public static string AuditTrail_ChangeReason => GetString("AuditTrail_ChangeReason");

        /// <summary>
        /// The Development group mixes plain texts with formatted ones; only the members with
        /// parameters pass through the truncation step.
        /// </summary>
        public static string Development_AllTypes => GetString("Development_AllTypes");

        /// <summary>
        /// The single value fills {0}; a long string value is cut to 1024 characters before it is
        /// inserted.
        /// </summary>
        public static string Development_AttributeDefinitionAlreadyExistsInObjectType(object param1) => GetString("Development_AttributeDefinitionAlreadyExistsInObjectType_1", param1);

        public static string Development_AttributeTypeWithTheSameNameAlreadyExists => GetString("Development_AttributeTypeWithTheSameNameAlreadyExists");

        public static string Development_AttributeTypeWithTheSameNameAlreadyExistsAndValueTypeDoesntMatch => GetString("Development_AttributeTypeWithTheSameNameAlreadyExistsAndValueTypeDoesntMatch");

        public static string Development_BaseTypes => GetString("Development_BaseTypes");

        public static string Development_EnterField(object param1) => GetString("Development_EnterField_1", param1);

        public static string Development_ObjectTypeWithTheSameNameAlreadyExists => GetString("Development_ObjectTypeWithTheSameNameAlreadyExists");

        public static string Development_PackageWithTheSameNameAlreadyExists => GetString("Development_PackageWithTheSameNameAlreadyExists");

        public static string Development_SoftwareName => GetString("Development_SoftwareName");

        public static string Development_YouAreNotAllowedToCreateSubTypeOfType(object param1) => GetString("Development_YouAreNotAllowedToCreateSubTypeOfType_1", param1);

        public static string Development_YouDontHaveWritePermissionToSelectedPackage => GetString("Development_YouDontHaveWritePermissionToSelectedPackage");

        /// <summary>
        /// The E_ members take two to four values, and their keys end in the matching count, here
        /// "_3".
        /// </summary>
        public static string E_Lifecycle_LifecycleableHasNoStateAssigned(object param1, object param2, object param3) => GetString("E_Lifecycle_LifecycleableHasNoStateAssigned_3", param1, param2, param3);

        public static string E_Lifecycle_LifecycleActionDoesNotImplementExecutePromote(object param1, object param2) => GetString("E_Lifecycle_LifecycleActionDoesNotImplementExecutePromote_2", param1, param2);

        public static string E_Lifecycle_LifecycleStateAlreadyExists(object param1, object param2) => GetString("E_Lifecycle_LifecycleStateAlreadyExists_2", param1, param2);

        public static string E_Lifecycle_LifecycleStateIncompatibleObjType(object param1) => GetString("E_Lifecycle_LifecycleStateIncompatibleObjType_1", param1);

        /// <summary>
        /// Four values map to placeholders {0} to {3} in order, under the key ending in "_4".
        /// </summary>
        public static string E_Lifecycle_LifecycleStatesNotOfSameLifecycle(object param1, object param2, object param3, object param4) => GetString("E_Lifecycle_LifecycleStatesNotOfSameLifecycle_4", param1, param2, param3, param4);

        public static string E_Lifecycle_LifecycleTransitionAlreadyExists(object param1, object param2, object param3) => GetString("E_Lifecycle_LifecycleTransitionAlreadyExists_3", param1, param2, param3);

        public static string E_Lifecycle_LifecycleTransitionTargetStateNotFound(object param1) => GetString("E_Lifecycle_LifecycleTransitionTargetStateNotFound_1", param1);

        public static string E_Lifecycle_PromoteMultipleTransitionsBetweenStates(object param1, object param2, object param3) => GetString("E_Lifecycle_PromoteMultipleTransitionsBetweenStates_3", param1, param2, param3);

        public static string E_Lifecycle_PromoteNoTransitionBetweenStates(object param1, object param2, object param3) => GetString("E_Lifecycle_PromoteNoTransitionBetweenStates_3", param1, param2, param3);

        public static string E_Lifecycle_PromoteTransitionRequirementFailed(object param1, object param2, object param3, object param4) => GetString("E_Lifecycle_PromoteTransitionRequirementFailed_4", param1, param2, param3, param4);

        public static string E_Lifecycle_TransitionRequirementDoesNotImplementExecuteVerify(object param1, object param2) => GetString("E_Lifecycle_TransitionRequirementDoesNotImplementExecuteVerify_2", param1, param2);

        /// <summary>
        /// One value, key suffix "_1"; a null value is formatted as an empty string.
        /// </summary>
        public static string E_UserManagement_UserObjectNameNotFound(object param1) => GetString("E_UserManagement_UserObjectNameNotFound_1", param1);

        /// <summary>
        /// The EnumValue keys carry the type name with dots replaced by underscores, followed by
        /// the member, for example "IceNet_Notification_EmailFrequency" followed by "_Custom".
        /// </summary>
        public static string EnumValue_IceNet_Notification_EmailFrequency_Custom => GetString("EnumValue_IceNet_Notification_EmailFrequency_Custom");

        public static string EnumValue_IceNet_Notification_EmailFrequency_Daily => GetString("EnumValue_IceNet_Notification_EmailFrequency_Daily");

        public static string EnumValue_IceNet_Notification_EmailFrequency_Hourly => GetString("EnumValue_IceNet_Notification_EmailFrequency_Hourly");

        public static string EnumValue_IceNet_Notification_EmailFrequency_Immediately => GetString("EnumValue_IceNet_Notification_EmailFrequency_Immediately");

        public static string EnumValue_IceNet_Notification_EmailFrequency_Never => GetString("EnumValue_IceNet_Notification_EmailFrequency_Never");

        public static string EnumValue_IceNet_Notification_EmailFrequency_Weekly => GetString("EnumValue_IceNet_Notification_EmailFrequency_Weekly");

        /// <summary>
        /// Texts for the second frequency type, named in the same pattern as the ones above.
        /// </summary>
        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_Day => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_Day");

        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_Immediately => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_Immediately");

        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_Never => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_Never");

        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_ThreeDay => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_ThreeDay");

        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_TwiceDay => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_TwiceDay");

        public static string EnumValue_IceNet_Subscription_SendEmailFrequency_Week => GetString("EnumValue_IceNet_Subscription_SendEmailFrequency_Week");

        /// <summary>
        /// One plain text with no parameters; braces in it would appear as written.
        /// </summary>
        public static string Fulltext_WrongQuerySyntax => GetString("Fulltext_WrongQuerySyntax");

        /// <summary>
        /// The Lifecycle group holds only parameterless texts, so none of these go through
        /// string.Format.
        /// </summary>
        public static string Lifecycle_Actions => GetString("Lifecycle_Actions");

        public static string Lifecycle_ActionsAndRequirements => GetString("Lifecycle_ActionsAndRequirements");

        public static string Lifecycle_ClickToEditState => GetString("Lifecycle_ClickToEditState");

        public static string Lifecycle_CreateLifecycle => GetString("Lifecycle_CreateLifecycle");

        public static string Lifecycle_CreateState => GetString("Lifecycle_CreateState");

        public static string Lifecycle_CreateSuccessor => GetString("Lifecycle_CreateSuccessor");

        public static string Lifecycle_CreateTransition => GetString("Lifecycle_CreateTransition");

        public static string Lifecycle_CreateTransitionExit => GetString("Lifecycle_CreateTransitionExit");

        public static string Lifecycle_CurrentState => GetString("Lifecycle_CurrentState");

        public static string Lifecycle_DeleteConfirmation => GetString("Lifecycle_DeleteConfirmation");

        public static string Lifecycle_EnterActions => GetString("Lifecycle_EnterActions");

        public static string Lifecycle_Graph => GetString("Lifecycle_Graph");

        public static string Lifecycle_Legend => GetString("Lifecycle_Legend");

        public static string Lifecycle_Lifecycle => GetString("Lifecycle_Lifecycle");

        public static string Lifecycle_LifecycleConfiguration => GetString("Lifecycle_LifecycleConfiguration");

        public static string Lifecycle_LifecycleManagement => GetString("Lifecycle_LifecycleManagement");

        public static string Lifecycle_LifecycleState => GetString("Lifecycle_LifecycleState");

        public static string Lifecycle_LifecycleTransition => GetString("Lifecycle_LifecycleTransition");

        public static string Lifecycle_Requirements => GetString("Lifecycle_Requirements");

        public static string Lifecycle_SelectFollowingState => GetString("Lifecycle_SelectFollowingState");

        public static string Lifecycle_SelectSuccessor => GetString("Lifecycle_SelectSuccessor");

        public static string Lifecycle_StateOrder => GetString("Lifecycle_StateOrder");

        /// <summary>
        /// The ObjAttrDef keys join the object type name, the attribute name and the kind of text,
        /// either DisplayName or Description.
        /// </summary>
        public static string ObjAttrDef_IceNet_Subscription_Subscriber_EmailSignature_DisplayName => GetString("ObjAttrDef_IceNet_Subscription_Subscriber_EmailSignature_DisplayName");

        public static string ObjAttrDef_IceNet_Subscription_Subscriber_Language_DisplayName => GetString("ObjAttrDef_IceNet_Subscription_Subscriber_Language_DisplayName");

        public static string ObjAttrDef_IceNet_Subscription_Subscriber_NotifyOwnChanges_DisplayName => GetString("ObjAttrDef_IceNet_Subscription_Subscriber_NotifyOwnChanges_DisplayName");

        public static string ObjAttrDef_IceNet_Subscription_Subscriber_SendEmailFrequency_DisplayName => GetString("ObjAttrDef_IceNet_Subscription_Subscriber_SendEmailFrequency_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_EmailAddress_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_EmailAddress_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_FailedLogonAttempts_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_FailedLogonAttempts_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_FirstName_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_FirstName_DisplayName");

        /// <summary>
        /// The Language attribute of the user type has both a Description and a DisplayName text,
        /// under two separate keys.
        /// </summary>
        public static string ObjAttrDef_IceNet_UserManagement_User_Language_Description => GetString("ObjAttrDef_IceNet_UserManagement_User_Language_Description");

        public static string ObjAttrDef_IceNet_UserManagement_User_Language_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_Language_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_LastLogonAttempt_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_LastLogonAttempt_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_LastName_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_LastName_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_LastPasswordUpdate_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_LastPasswordUpdate_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_PasswordHistory_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_PasswordHistory_DisplayName");

        public static string ObjAttrDef_IceNet_UserManagement_User_Timezone_Description => GetString("ObjAttrDef_IceNet_UserManagement_User_Timezone_Description");

        public static string ObjAttrDef_IceNet_UserManagement_User_Timezone_DisplayName => GetString("ObjAttrDef_IceNet_UserManagement_User_Timezone_DisplayName");

        /// <summary>
        /// The ObjType keys follow the type name with "_DisplayName".
        /// </summary>
        public static string ObjType_IceNet_Subscription_Subscriber_DisplayName => GetString("ObjType_IceNet_Subscription_Subscriber_DisplayName");

        public static string ObjType_IceNet_UserManagement_Party_DisplayName => GetString("ObjType_IceNet_UserManagement_Party_DisplayName");

        public static string ObjType_IceNet_UserManagement_Team_DisplayName => GetString("ObjType_IceNet_UserManagement_Team_DisplayName");

        public static string ObjType_IceNet_UserManagement_User_DisplayName => GetString("ObjType_IceNet_UserManagement_User_DisplayName");

        /// <summary>
        /// The RelAttrDef and RelType keys use the same naming pattern for relation types as
        /// ObjAttrDef and ObjType use for object types.
        /// </summary>
        public static string RelAttrDef_IceNet_Notification_NotificationUserSettings_CustomEmailFrequency_Description => GetString("RelAttrDef_IceNet_Notification_NotificationUserSettings_CustomEmailFrequency_Description");

        public static string RelAttrDef_IceNet_Notification_NotificationUserSettings_CustomEmailFrequency_DisplayName => GetString("RelAttrDef_IceNet_Notification_NotificationUserSettings_CustomEmailFrequency_DisplayName");

        public static string RelAttrDef_IceNet_Notification_NotificationUserSettings_EmailFrequency_DisplayName => GetString("RelAttrDef_IceNet_Notification_NotificationUserSettings_EmailFrequency_DisplayName");

        public static string RelType_IceNet_Notification_NotificationUserSettings_DisplayName => GetString("RelType_IceNet_Notification_NotificationUserSettings_DisplayName");

        /// <summary>
        /// The Subscription texts are all parameterless and are returned as stored.
        /// </summary>
        public static string Subscription_EmailContent => GetString("Subscription_EmailContent");

        public static string Subscription_EmailFrom => GetString("Subscription_EmailFrom");

        public static string Subscription_EmailSubject => GetString("Subscription_EmailSubject");

        public static string Subscription_EmailTo => GetString("Subscription_EmailTo");

        public static string Subscription_EmailToMissing => GetString("Subscription_EmailToMissing");

        public static string Subscription_InvalidEmailAddress => GetString("Subscription_InvalidEmailAddress");

        public static string Subscription_Message => GetString("Subscription_Message");

        public static string Subscription_NotSubscribed => GetString("Subscription_NotSubscribed");

        public static string Subscription_SendEmailToOwners => GetString("Subscription_SendEmailToOwners");

        public static string Subscription_Subject => GetString("Subscription_Subject");

        public static string Subscription_Subscribed => GetString("Subscription_Subscribed");

        /// <summary>
        /// The T_ keys hold single and plural forms under separate names, such as T_Notification
        /// and T_Notifications.
        /// </summary>
        public static string T_Notification => GetString("T_Notification");

        public static string T_NotificationMessage => GetString("T_NotificationMessage");

        public static string T_NotificationMessages => GetString("T_NotificationMessages");

        public static string T_Notifications => GetString("T_Notifications");

        public static string T_UserAttributes => GetString("T_UserAttributes");

        public static string T_UserSettings => GetString("T_UserSettings");

        /// <summary>
        /// The UoM group mixes plain texts with three formatted ones, each taking one value.
        /// </summary>
        public static string UoM_ApplicationUnit => GetString("UoM_ApplicationUnit");

        public static string UoM_AttributeConfigurationFor(object param1) => GetString("UoM_AttributeConfigurationFor_1", param1);

        public static string UoM_BaseUnit => GetString("UoM_BaseUnit");

        public static string UoM_Format => GetString("UoM_Format");

        public static string UoM_InheritedFormat => GetString("UoM_InheritedFormat");

        /// <summary>
        /// The value passed here fills {0}, and a string longer than 1024 characters is shortened
        /// first.
        /// </summary>
        public static string UoM_InvalidFormatForDateTime(object param1) => GetString("UoM_InvalidFormatForDateTime_1", param1);

        public static string UoM_InvalidFormatForReal(object param1) => GetString("UoM_InvalidFormatForReal_1", param1);

        /// <summary>
        /// The UserManagement group runs to the end of the class; only its license and
        /// password-length members take a value.
        /// </summary>
        public static string UserManagement_AdminAccessOnly => GetString("UserManagement_AdminAccessOnly");

        public static string UserManagement_AllParties => GetString("UserManagement_AllParties");

        public static string UserManagement_ChangePassword => GetString("UserManagement_ChangePassword");

        public static string UserManagement_CurrentPassword => GetString("UserManagement_CurrentPassword");

        public static string UserManagement_EffectiveMembers => GetString("UserManagement_EffectiveMembers");

        public static string UserManagement_EffectiveMemberships => GetString("UserManagement_EffectiveMemberships");

        public static string UserManagement_ExternalAuthenticationSelected => GetString("UserManagement_ExternalAuthenticationSelected");

        public static string UserManagement_ExternalAuthenticationSelectedForYourUserAccount => GetString("UserManagement_ExternalAuthenticationSelectedForYourUserAccount");

        public static string UserManagement_InvalidEmailAddress => GetString("UserManagement_InvalidEmailAddress");

        /// <summary>
        /// The value is inserted with the current culture, so a number here uses that culture's
        /// digit grouping if the text's placeholder asks for it.
        /// </summary>
        public static string UserManagement_LicensedNumberOfUsersReached(object param1) => GetString("UserManagement_LicensedNumberOfUsersReached_1", param1);

        public static string UserManagement_LicenseDoesNotAllowMoreThanUsers(object param1) => GetString("UserManagement_LicenseDoesNotAllowMoreThanUsers_1", param1);

        public static string UserManagement_NewPassword => GetString("UserManagement_NewPassword");

        public static string UserManagement_PartyAlreadyExists => GetString("UserManagement_PartyAlreadyExists");

        public static string UserManagement_PartyNameContainsInvalidCharacters => GetString("UserManagement_PartyNameContainsInvalidCharacters");

        public static string UserManagement_PartyNameIsTooLong => GetString("UserManagement_PartyNameIsTooLong");

        /// <summary>
        /// One value, key ending "_1"; it is formatted like any other argument.
        /// </summary>
        public static string UserManagement_PasswordRequiresMinLength(object param1) => GetString("UserManagement_PasswordRequiresMinLength_1", param1);

        public static string UserManagement_PasswordRequiresNonAlphaChars => GetString("UserManagement_PasswordRequiresNonAlphaChars");

        public static string UserManagement_PasswordsDifferent => GetString("UserManagement_PasswordsDifferent");

        public static string UserManagement_ProfileAlreadyExists => GetString("UserManagement_ProfileAlreadyExists");

        public static string UserManagement_ProfileStartsWithSystem => GetString("UserManagement_ProfileStartsWithSystem");

        public static string UserManagement_RepeatPassword => GetString("UserManagement_RepeatPassword");

        public static string UserManagement_TooManyLogonAttempts => GetString("UserManagement_TooManyLogonAttempts");

        /// <summary>
        /// Last member; like every other parameterless member, it returns null when its key is
        /// missing from the resources.
        /// </summary>
        public static string UserManagement_UserNameMustNotBeEmpty => GetString("UserManagement_UserNameMustNotBeEmpty");
    }
}
