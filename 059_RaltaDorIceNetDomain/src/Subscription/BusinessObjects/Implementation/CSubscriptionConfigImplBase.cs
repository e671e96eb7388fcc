namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.Implementation;

    using System;

    /// <summary>
    /// The SubscriptionConfigImplBase is a base class for all implementations of 
    /// the SubscriptionConfigBase interface. It is a generic implementation of a
    /// given type of business object exposing all its attributes and operations. It
    /// is also capable of representing a type constraint of a given type of business
    /// object.
    /// It is highly recommented not to modify this file manually since it must be overwritten
    /// with any future release of the product. Any changes made so far to this class will be
    /// lost after every code generation.
    /// </summary>
    public abstract class CSubscriptionConfigImplBase : CObjectImplBase, ISubscriptionConfigBase
    {
        #region Construction.

        /// <summary>
        /// Standard constructor of the CSubscriptionConfigImplBase.
        /// </summary>
        /// <param name="pRepository">
        /// Repository of the business object.
        /// </param>
        /// <param name="pObject">
        /// Underlying business object.
        /// </param>
        public CSubscriptionConfigImplBase(IRepository pRepository, IObjectImpl pObject):base(pRepository, pObject)
        {
        }

        #endregion

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::MessagesVault" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string MessagesVault
        {
            get 
            {
                string lvResult;
                // The success flag from TryGetAttrValue is discarded here, so an unassigned
                // attribute reads as whatever the call leaves in the out value. Use
                // IsMessagesVaultAssigned or TryGetMessagesVault to tell "no value" apart from an
                // assigned value.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", out lvResult);return lvResult;
            }

            set
            {
                // A null value presumably clears the attribute, as the "Is" setter below does.
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::MessagesVault" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetMessagesVault(out string value)
        {
            // This returns the lookup result directly, so callers can tell an unassigned attribute
            // from an assigned empty string.
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::MessagesVault" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsMessagesVaultAssigned
        {
            get 
            {
                string lvResult;
                // The assigned state is derived from the read succeeding; no separate flag is
                // stored.
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", out lvResult);
            }

            set 
            {
                // Setting true is idempotent: an existing value is kept, and only an unassigned
                // attribute receives the type default.
                if (value == true)
                {
                    // This reads the getter above, so it costs one extra attribute lookup before
                    // any write.
                    if (IsMessagesVaultAssigned == false)
                    {
                        // The default comes from the string attribute type. It must match the
                        // declared type of the property, or the typed getter may not read it back.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    // Writing null is what returns the attribute to the unassigned state; the
                    // value cannot be recovered afterwards.
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MessagesVault", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::EmailTitle" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string EmailTitle
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned title reads through without any signal;
                // check IsEmailTitleAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::EmailTitle" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetEmailTitle(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::EmailTitle" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsEmailTitleAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", out lvResult);
            }

            set 
            {
                // Setting true keeps an existing title; only an unassigned one gets the string
                // default.
                if (value == true)
                {
                    if (IsEmailTitleAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "EmailTitle", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::ServerName" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string ServerName
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned server name reads through without any
                // signal; check IsServerNameAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::ServerName" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetServerName(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::ServerName" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsServerNameAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsServerNameAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerName", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::PortNumber" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public long PortNumber
        {
            get 
            {
                long lvResult;
                // The success flag is ignored. An unassigned port and an assigned port of 0 may
                // look the same here; use IsPortNumberAssigned to separate them.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", out lvResult);return lvResult;
            }

            set
            {
                // Any long is stored as given; no range check is made here, so values outside a
                // valid port range pass through.
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::PortNumber" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetPortNumber(out long value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::PortNumber" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsPortNumberAssigned
        {
            get 
            {
                long lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsPortNumberAssigned == false)
                    {
                        // The numeric default type is used because the property is long; a string
                        // or bool default would not match the typed read.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", ModelUtils.GetDefaultValue(AttrValueType.Integer));
                    }
                }
                else
                {
                    // Null clears the port to unassigned rather than setting it to 0.
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "PortNumber", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::ServerUser" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string ServerUser
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned user reads through without any signal;
                // check IsServerUserAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::ServerUser" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetServerUser(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::ServerUser" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsServerUserAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsServerUserAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerUser", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::ServerPassword" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string ServerPassword
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned password reads through without any signal;
                // check IsServerPasswordAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::ServerPassword" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetServerPassword(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::ServerPassword" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsServerPasswordAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsServerPasswordAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerPassword", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::SendMailAllowed" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public bool SendMailAllowed
        {
            get 
            {
                bool lvResult;
                // The success flag is ignored. An unassigned flag and an assigned false may look
                // the same; use IsSendMailAllowedAssigned to separate them.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::SendMailAllowed" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetSendMailAllowed(out bool value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::SendMailAllowed" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsSendMailAllowedAssigned
        {
            get 
            {
                bool lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsSendMailAllowedAssigned == false)
                    {
                        // Bool attributes take the bool default type, matching the bool property.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                    }
                }
                else
                {
                    // Null clears the flag to unassigned, which is a different state from an
                    // assigned false.
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::ServerEnableSsl" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public bool ServerEnableSsl
        {
            get 
            {
                bool lvResult;
                // The success flag is ignored. Unassigned and assigned false may look the same;
                // use IsServerEnableSslAssigned to separate them.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::ServerEnableSsl" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetServerEnableSsl(out bool value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::ServerEnableSsl" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsServerEnableSslAssigned
        {
            get 
            {
                bool lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsServerEnableSslAssigned == false)
                    {
                        // Bool attributes take the bool default type, matching the bool property.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::DefaultFrom" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string DefaultFrom
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned sender address reads through without any
                // signal; check IsDefaultFromAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::DefaultFrom" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetDefaultFrom(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::DefaultFrom" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsDefaultFromAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsDefaultFromAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "DefaultFrom", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::OverwriteUserAddress" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public bool OverwriteUserAddress
        {
            get 
            {
                bool lvResult;
                // The success flag is ignored. Unassigned and assigned false may look the same;
                // use IsOverwriteUserAddressAssigned to separate them.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::OverwriteUserAddress" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetOverwriteUserAddress(out bool value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::OverwriteUserAddress" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsOverwriteUserAddressAssigned
        {
            get 
            {
                bool lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsOverwriteUserAddressAssigned == false)
                    {
                        // Bool attributes take the bool default type, matching the bool property.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::MailInterval" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public long MailInterval
        {
            get 
            {
                long lvResult;
                // The success flag is ignored. An unassigned interval and an assigned 0 may look
                // the same; use IsMailIntervalAssigned to separate them.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", out lvResult);return lvResult;
            }

            set
            {
                // No bounds check is made here; 0 and negative intervals are stored as given.
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::MailInterval" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetMailInterval(out long value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::MailInterval" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsMailIntervalAssigned
        {
            get 
            {
                long lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsMailIntervalAssigned == false)
                    {
                        // The numeric default type is used because the property is long.
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", ModelUtils.GetDefaultValue(AttrValueType.Integer));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "MailInterval", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::RedirectPage" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string RedirectPage
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned redirect page reads through without any
                // signal; check IsRedirectPageAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::RedirectPage" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetRedirectPage(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::RedirectPage" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsRedirectPageAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsRedirectPageAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "RedirectPage", null);
                }
            }
        }

        /// <summary>
        /// Get and set the "IceNet.Subscription.SubscriptionConfig::StyleXsl" attribute.
        /// To set the attribute to the default value for this attribute, set the
        /// corresponding "Is" property to true.
        /// </summary>
        public string StyleXsl
        {
            get 
            {
                string lvResult;
                // As with MessagesVault, an unassigned stylesheet reads through without any
                // signal; check IsStyleXslAssigned when the difference matters.
                TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", out lvResult);return lvResult;
            }

            set
            {
                SetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", value);
            }
        }

        /// <summary>
        /// Safely get the "IceNet.Subscription.SubscriptionConfig::StyleXsl" attribute.
        /// Instead of raising an exception, false is returned under error conditions. In
        /// this case, the value parameter is not touched.
        /// </summary>
        /// <param name="value">
        /// Output, is touched only if true is returned.
        /// </param>
        /// <returns>
        /// If true, the value could be read safely. If false, the value could not be
        /// read because the attribute is not defined, not exposed or no value has
        /// been assigned at all.
        /// </returns>
        public bool TryGetStyleXsl(out string value)
        {
            return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", out value);
        }

        /// <summary>
        /// It true, the "IceNet.Subscription.SubscriptionConfig::StyleXsl" attribute has been
        /// assigned any value, else false.
        /// If a false value is assigned the attribute will be reset to no value.
        /// </summary>
        public bool IsStyleXslAssigned
        {
            get 
            {
                string lvResult;
                return TryGetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", out lvResult);
            }

            set 
            {
                if (value == true)
                {
                    if (IsStyleXslAssigned == false)
                    {
                        SetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else
                {
                    SetAttrValue("IceNet.Subscription.SubscriptionConfig", "StyleXsl", null);
                }
            }
        }

    /// <summary>
    /// Copies the whole attribute set onto this object in one write. Identity fields are applied
    /// first, then all 13 typed attributes are gathered and passed together. If the model lacks any
    /// expected attribute definition, the method throws before anything is written through
    /// SetAttrValues. Name or Description may already have been changed by then.
    /// </summary>
    public void SetAttributes(SubscriptionConfigAttributeSet pAttributes)
    {
        // A null or empty Id skips this check, so a set without an Id can be applied to any
        // object. A non-empty Id must equal this object's Id, or the update is rejected before any
        // field changes.
        if (!String.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != base.Id)
        {
            ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(base.Id, pAttributes.Id);
        }

        // An empty or null Name leaves the current name in place, so the name cannot be cleared
        // through this method.
        if (!String.IsNullOrEmpty(pAttributes.Name) && base.Name != pAttributes.Name)
        {
            base.Name = pAttributes.Name;
        }

        // Description uses a null check only, so an empty string does clear the description, while
        // null leaves it unchanged.
        if (pAttributes.Description != null && base.Description != pAttributes.Description)
        {
            base.Description = pAttributes.Description;
        }

        // Each index is bound to one attribute by name below. The order must agree between the
        // fill loop, the missing-definition checks and the count of 13. Adding an attribute means
        // touching all three.
        AttrValue[] lvAttrValues = new AttrValue[13];
        // The loop visits every definition the repository returns, but only the 13 names below
        // fill slots. Any other definition is ignored.
        foreach (IAttrDef lvAttrDef in base.Repository.GetObjTypeByName("IceNet.Subscription.SubscriptionConfig").GetAttrDefs(true))
        {
            // The owning type name is compared as well as the attribute name, so a same-named
            // definition belonging to another type does not fill the slot. If two matching
            // definitions appear, the later one overwrites the slot.
            if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "MessagesVault")
            {lvAttrValues[0].AttrDef = lvAttrDef;lvAttrValues[0].Value = pAttributes.MessagesVault;lvAttrValues[0].IsValueAssigned = pAttributes.IsMessagesVaultAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "EmailTitle")
            {lvAttrValues[1].AttrDef = lvAttrDef;lvAttrValues[1].Value = pAttributes.EmailTitle;lvAttrValues[1].IsValueAssigned = pAttributes.IsEmailTitleAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "ServerName")
            {lvAttrValues[2].AttrDef = lvAttrDef;lvAttrValues[2].Value = pAttributes.ServerName;lvAttrValues[2].IsValueAssigned = pAttributes.IsServerNameAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "PortNumber")
            {lvAttrValues[3].AttrDef = lvAttrDef;lvAttrValues[3].Value = pAttributes.PortNumber;lvAttrValues[3].IsValueAssigned = pAttributes.IsPortNumberAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "ServerUser")
            {lvAttrValues[4].AttrDef = lvAttrDef;lvAttrValues[4].Value = pAttributes.ServerUser;lvAttrValues[4].IsValueAssigned = pAttributes.IsServerUserAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "ServerPassword")
            {lvAttrValues[5].AttrDef = lvAttrDef;lvAttrValues[5].Value = pAttributes.ServerPassword;lvAttrValues[5].IsValueAssigned = pAttributes.IsServerPasswordAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "SendMailAllowed")
            {lvAttrValues[6].AttrDef = lvAttrDef;lvAttrValues[6].Value = pAttributes.SendMailAllowed;lvAttrValues[6].IsValueAssigned = pAttributes.IsSendMailAllowedAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "ServerEnableSsl")
            {lvAttrValues[7].AttrDef = lvAttrDef;lvAttrValues[7].Value = pAttributes.ServerEnableSsl;lvAttrValues[7].IsValueAssigned = pAttributes.IsServerEnableSslAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "DefaultFrom")
            {lvAttrValues[8].AttrDef = lvAttrDef;lvAttrValues[8].Value = pAttributes.DefaultFrom;lvAttrValues[8].IsValueAssigned = pAttributes.IsDefaultFromAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "OverwriteUserAddress")
            {lvAttrValues[9].AttrDef = lvAttrDef;lvAttrValues[9].Value = pAttributes.OverwriteUserAddress;lvAttrValues[9].IsValueAssigned = pAttributes.IsOverwriteUserAddressAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "MailInterval")
            {lvAttrValues[10].AttrDef = lvAttrDef;lvAttrValues[10].Value = pAttributes.MailInterval;lvAttrValues[10].IsValueAssigned = pAttributes.IsMailIntervalAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "RedirectPage")
            {lvAttrValues[11].AttrDef = lvAttrDef;lvAttrValues[11].Value = pAttributes.RedirectPage;lvAttrValues[11].IsValueAssigned = pAttributes.IsRedirectPageAssigned;}
            else if (lvAttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttrDef.Name == "StyleXsl")
            {lvAttrValues[12].AttrDef = lvAttrDef;lvAttrValues[12].Value = pAttributes.StyleXsl;lvAttrValues[12].IsValueAssigned = pAttributes.IsStyleXslAssigned;}
        }

        // A slot whose AttrDef is still null means the model has no such attribute for this type.
        // Because of the else-if chain, only the first missing name in slot order is reported.
        if (lvAttrValues[0].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "MessagesVault");}
        else if (lvAttrValues[1].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "EmailTitle");}
        else if (lvAttrValues[2].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "ServerName");}
        else if (lvAttrValues[3].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "PortNumber");}
        else if (lvAttrValues[4].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "ServerUser");}
        else if (lvAttrValues[5].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "ServerPassword");}
        else if (lvAttrValues[6].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "SendMailAllowed");}
        else if (lvAttrValues[7].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "ServerEnableSsl");}
        else if (lvAttrValues[8].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "DefaultFrom");}
        else if (lvAttrValues[9].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "OverwriteUserAddress");}
        else if (lvAttrValues[10].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "MailInterval");}
        else if (lvAttrValues[11].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "RedirectPage");}
        else if (lvAttrValues[12].AttrDef == null){ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.SubscriptionConfig", "StyleXsl");}

        // All 13 slots go in one call. Each carries the value and the assigned flag taken from
        // pAttributes, so the flags in the set decide every attribute, not only the ones the
        // caller changed.
        base.SetAttrValues(lvAttrValues);
    }

    /// <summary>
    /// Builds a detached snapshot of this object. Id, Name and Description come straight from the
    /// base, and the typed attributes come from the stored attribute values.
    /// </summary>
    public SubscriptionConfigAttributeSet GetAttributes()
    {
        SubscriptionConfigAttributeSet lvResult = new SubscriptionConfigAttributeSet();
        // The order of the returned values does not matter, because each entry is matched by type
        // name and attribute name, not by position.
        AttrValue[] lvAttributes = base.GetAttrValues();
        lvResult.Id = base.Id;
        lvResult.Name = base.Name;
        lvResult.Description = base.Description;
        // Entries whose definition belongs to another type, or whose name is not listed, are
        // skipped. Any attribute absent from the array keeps the default of a new
        // SubscriptionConfigAttributeSet.
        for (int i = 0; i < lvAttributes.Length; i++)
        {
            // AttrDef is dereferenced without a check, so every returned entry must carry a
            // definition.
            if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "MessagesVault")
            { lvResult.MessagesVault = (String)lvAttributes[i].Value;lvResult.IsMessagesVaultAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "EmailTitle")
            { lvResult.EmailTitle = (String)lvAttributes[i].Value;lvResult.IsEmailTitleAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "ServerName")
            { lvResult.ServerName = (String)lvAttributes[i].Value;lvResult.IsServerNameAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "PortNumber")
            { lvResult.PortNumber = (long)lvAttributes[i].Value;lvResult.IsPortNumberAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "ServerUser")
            { lvResult.ServerUser = (String)lvAttributes[i].Value;lvResult.IsServerUserAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "ServerPassword")
            { lvResult.ServerPassword = (String)lvAttributes[i].Value;lvResult.IsServerPasswordAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "SendMailAllowed")
            { lvResult.SendMailAllowed = (bool)lvAttributes[i].Value;lvResult.IsSendMailAllowedAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "ServerEnableSsl")
            { lvResult.ServerEnableSsl = (bool)lvAttributes[i].Value;lvResult.IsServerEnableSslAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "DefaultFrom")
            { lvResult.DefaultFrom = (String)lvAttributes[i].Value;lvResult.IsDefaultFromAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "OverwriteUserAddress")
            { lvResult.OverwriteUserAddress = (bool)lvAttributes[i].Value;lvResult.IsOverwriteUserAddressAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "MailInterval")
            { lvResult.MailInterval = (long)lvAttributes[i].Value;lvResult.IsMailIntervalAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "RedirectPage")
            { lvResult.RedirectPage = (String)lvAttributes[i].Value;lvResult.IsRedirectPageAssigned = lvAttributes[i].IsValueAssigned;}
            else if (lvAttributes[i].AttrDef.ObjType.Name == "IceNet.Subscription.SubscriptionConfig" && lvAttributes[i].AttrDef.Name == "StyleXsl")
            { lvResult.StyleXsl = (String)lvAttributes[i].Value;lvResult.IsStyleXslAssigned = lvAttributes[i].IsValueAssigned;}
        }
        // Each typed value arrives together with its assigned flag, so a caller can pass this set
        // back to SetAttributes and keep the unassigned states.
        return lvResult;
    }
    }
}
