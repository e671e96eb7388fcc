/*
 * Exposes five string attributes of the "IceNet.UserManagement.UserManagementConfig" object type
 * as typed members over the generic attribute store inherited from CObjectImplBase, reaching it
 * through TryGetAttrValue and SetAttrValue keyed by object type name and attribute name. Each
 * attribute gets a value property, a TryGet method and an Is...Assigned flag that reports or
 * changes whether a value is present. SetAttributes and GetAttributes move Id, Name, Description
 * and all five attributes at once through a UserManagementConfigAttributeSet, matching attribute
 * definitions by their owning type name and attribute name. The class is abstract, so instances
 * come from subclasses that pass a repository and an object implementation to the base.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation {

    public abstract class CUserManagementConfigImplBase : CObjectImplBase, IUserManagementConfigBase {

        public CUserManagementConfigImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject) {
        }

        public  string UserDisplayTextFormat {
            get {
                // The boolean result of TryGetAttrValue is discarded, so this getter cannot tell
                // an unassigned attribute from an assigned one; callers that need that distinction
                // use TryGetUserDisplayTextFormat or IsUserDisplayTextFormatAssigned.
                TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", out string value);
                return value;
            }
            set {
                // Assigning null here writes the same value as setting
                // IsUserDisplayTextFormatAssigned to false, since that setter also passes null.
                SetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", value);
            }
        }
        public  bool TryGetUserDisplayTextFormat(out string value) {
            return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", out value);
        }

        public  bool IsUserDisplayTextFormatAssigned {
            get {
                // Assigned means TryGetAttrValue returned true; the value it reads is thrown away.
                return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", out string value);
            }
            set {
                if (value) {
                    // Setting true only writes the string default when nothing is assigned yet, so
                    // an existing format is kept. For example, an unassigned attribute becomes
                    // ModelUtils.GetDefaultValue(AttrValueType.String), while one that already
                    // holds text is left untouched.
                    if (!IsUserDisplayTextFormatAssigned) {
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else {
                        // Setting false writes null without checking the current state, which
                        // clears the attribute whether or not it was assigned.
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat", null);
                    }
            }
        }

        public  string TeamDisplayTextFormat {
            get {
                TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", out string value);
                return value;
            }
            set {
                SetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", value);
            }
        }
        public  bool TryGetTeamDisplayTextFormat(out string value) {
            return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", out value);
        }

        public  bool IsTeamDisplayTextFormatAssigned {
            get {
                // Same pattern as the user format: assigned means TryGetAttrValue succeeded.
                return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", out string value);
            }
            set {
                if (value) {
                    if (!IsTeamDisplayTextFormatAssigned) {
                        // Seeds the string default only when no value exists, so turning the flag
                        // on never overwrites a stored team format.
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else {
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat", null);
                    }
            }
        }

        public  string PartyVisibilityMode {
            get {
                TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", out string value);
                return value;
            }
            set {
                SetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", value);
            }
        }
        public  bool TryGetPartyVisibilityMode(out string value) {
            return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", out value);
        }

        public  bool IsPartyVisibilityModeAssigned {
            get {
                return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", out string value);
            }
            set {
                if (value) {
                    if (!IsPartyVisibilityModeAssigned) {
                        // Unlike the other four attributes, the default seeded here comes from
                        // AttrValueType.Enum, although the property itself reads and writes a
                        // string.
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", ModelUtils.GetDefaultValue(AttrValueType.Enum));
                    }
                }
                else {
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode", null);
                    }
            }
        }

        public  string DefaultTimezone {
            get {
                TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", out string value);
                return value;
            }
            set {
                SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", value);
            }
        }
        public  bool TryGetDefaultTimezone(out string value) {
            return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", out value);
        }

        public  bool IsDefaultTimezoneAssigned {
            get {
                return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", out string value);
            }
            set {
                if (value) {
                    if (!IsDefaultTimezoneAssigned) {
                        // Only an unassigned time zone receives the string default; an assigned
                        // one stays as it is.
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else {
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone", null);
                    }
            }
        }

        public  string DefaultLanguage {
            get {
                TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", out string value);
                return value;
            }
            set {
                SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", value);
            }
        }
        public  bool TryGetDefaultLanguage(out string value) {
            return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", out value);
        }

        public  bool IsDefaultLanguageAssigned {
            get {
                return TryGetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", out string value);
            }
            set {
                if (value) {
                    if (!IsDefaultLanguageAssigned) {
                        // Same rule as the other flags: true seeds the string default only when no
                        // language is stored, and false writes null.
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", ModelUtils.GetDefaultValue(AttrValueType.String));
                    }
                }
                else {
                        SetAttrValue("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage", null);
                    }
            }
        }

		/// <summary>
		/// Copies an attribute set onto this object: it checks the Id, updates Name and
		/// Description, then writes the five attributes in a single SetAttrValues call.
		/// </summary>
		public  void SetAttributes(UserManagementConfigAttributeSet pAttributes) {
			// A null or empty Id in the set skips the check; a non-empty Id that differs from this
			// object's Id goes to the mismatch exception helper before anything is written.
			if (!string.IsNullOrEmpty(pAttributes.Id)) {
				if (pAttributes.Id != this.Id) {
					ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
				}
			}
			// Name is changed only when the set carries a non-empty name, so this method cannot
			// clear the name.
			if (!string.IsNullOrEmpty(pAttributes.Name)) {
				if (this.Name != pAttributes.Name) {
					this.Name = pAttributes.Name;
				}
			}
			// Description is skipped only when it is null; an empty string is applied, so the
			// description can be cleared.
			if (pAttributes.Description != null) {
				if (this.Description != pAttributes.Description) {
					this.Description = pAttributes.Description;
				}
			}
			// Slots are fixed by position: 0 UserDisplayTextFormat, 1 TeamDisplayTextFormat, 2
			// PartyVisibilityMode, 3 DefaultTimezone, 4 DefaultLanguage. A slot whose AttrDef is
			// still null after the loop means its definition was not found.
			AttrValue[] lAttrValues = new AttrValue[5];
            // A definition fills a slot only when both its owning type name and its attribute name
            // match; all other definitions returned by GetAttrDefs are ignored.
            foreach (IAttrDef lAttrDef in this.Repository.GetObjTypeByName("IceNet.UserManagement.UserManagementConfig").GetAttrDefs(true)) {
                if ((lAttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrDef.Name == "UserDisplayTextFormat")) {
                    lAttrValues[0].AttrDef = lAttrDef;
                    lAttrValues[0].Value = pAttributes.UserDisplayTextFormat;
                    // The assigned flag travels with the value, so an attribute marked unassigned
                    // in the set is passed to SetAttrValues as unassigned rather than skipped.
                    lAttrValues[0].IsValueAssigned = pAttributes.IsUserDisplayTextFormatAssigned;
                }
                else if ((lAttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrDef.Name == "TeamDisplayTextFormat")) {
                    lAttrValues[1].AttrDef = lAttrDef;
                    lAttrValues[1].Value = pAttributes.TeamDisplayTextFormat;
                    lAttrValues[1].IsValueAssigned = pAttributes.IsTeamDisplayTextFormatAssigned;
                }
                else if ((lAttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrDef.Name == "PartyVisibilityMode")) {
                    lAttrValues[2].AttrDef = lAttrDef;
                    lAttrValues[2].Value = pAttributes.PartyVisibilityMode;
                    lAttrValues[2].IsValueAssigned = pAttributes.IsPartyVisibilityModeAssigned;
                }
                else if ((lAttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrDef.Name == "DefaultTimezone")) {
                    lAttrValues[3].AttrDef = lAttrDef;
                    lAttrValues[3].Value = pAttributes.DefaultTimezone;
                    lAttrValues[3].IsValueAssigned = pAttributes.IsDefaultTimezoneAssigned;
                }
                else if ((lAttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrDef.Name == "DefaultLanguage")) {
                    lAttrValues[4].AttrDef = lAttrDef;
                    lAttrValues[4].Value = pAttributes.DefaultLanguage;
                    lAttrValues[4].IsValueAssigned = pAttributes.IsDefaultLanguageAssigned;
                }
            }
			// The checks run in slot order, so when several definitions are missing, only the
			// first by slot is reported.
			if (lAttrValues[0].AttrDef == null) {
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.UserManagementConfig", "UserDisplayTextFormat");
			}
			else if (lAttrValues[1].AttrDef == null) {
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.UserManagementConfig", "TeamDisplayTextFormat");
			}
			else if (lAttrValues[2].AttrDef == null) {
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.UserManagementConfig", "PartyVisibilityMode");
			}
			else if (lAttrValues[3].AttrDef == null) {
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.UserManagementConfig", "DefaultTimezone");
			}
			else if (lAttrValues[4].AttrDef == null) {
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.UserManagementConfig", "DefaultLanguage");
			}
			// All five slots go in one call, so every attribute is written from the set, including
			// ones the caller left unassigned.
			this.SetAttrValues(lAttrValues);
		}
		
		/// <summary>
		/// Builds an attribute set from this object's current state: it copies Id, Name and
		/// Description, then reads all attribute values once and sorts them into the set by type
		/// name and attribute name.
		/// </summary>
		public  UserManagementConfigAttributeSet GetAttributes() {
			UserManagementConfigAttributeSet lResult = new UserManagementConfigAttributeSet();
			AttrValue[] lAttrValues = this.GetAttrValues();
			lResult.Id = this.Id;
			lResult.Name = this.Name;
			lResult.Description = this.Description;
			// Values whose definition matches none of the five names are skipped. If one of the
			// five is absent from GetAttrValues, its fields in the result keep the defaults of a
			// new UserManagementConfigAttributeSet.
			for (int i = 0; i < lAttrValues.Length; i++ ) {
                if ((lAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrValues[i].AttrDef.Name == "UserDisplayTextFormat")) {
                    // The explicit cast requires the stored value to be a string or null; any
                    // other runtime type throws InvalidCastException.
                    lResult.UserDisplayTextFormat = (System.String)lAttrValues[i].Value;
                    lResult.IsUserDisplayTextFormatAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if ((lAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrValues[i].AttrDef.Name == "TeamDisplayTextFormat")) {
                    lResult.TeamDisplayTextFormat = (System.String)lAttrValues[i].Value;
                    lResult.IsTeamDisplayTextFormatAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if ((lAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrValues[i].AttrDef.Name == "PartyVisibilityMode")) {
                    // PartyVisibilityMode is read back as a string like the others, even though
                    // its default is seeded from the enum value type.
                    lResult.PartyVisibilityMode = (System.String)lAttrValues[i].Value;
                    lResult.IsPartyVisibilityModeAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if ((lAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrValues[i].AttrDef.Name == "DefaultTimezone")) {
                    lResult.DefaultTimezone = (System.String)lAttrValues[i].Value;
                    lResult.IsDefaultTimezoneAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if ((lAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.UserManagementConfig") && (lAttrValues[i].AttrDef.Name == "DefaultLanguage")) {
                    lResult.DefaultLanguage = (System.String)lAttrValues[i].Value;
                    lResult.IsDefaultLanguageAssigned = lAttrValues[i].IsValueAssigned;
                }
            }
			// The result is a new set built on each call, and the loop writes values into it.
			return lResult;
		}
    }
}
