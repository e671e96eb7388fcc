/*
 * Typed wrapper over a generic repository object whose attributes and relationships are reached
 * only through the base class's TryGetAttrValue, SetAttrValue, SetAttrValues, GetAttrValues and
 * GetRelationships calls, so the class holds no fields of its own. Each attribute is keyed by an
 * owning type name plus an attribute name: four under "IceNet.Subscription.Subscriber" and seven
 * under "IceNet.UserManagement.User". SetAttributes and GetAttributes move all eleven attributes,
 * with Id, Name and Description, in one batch between the object and a SubscriberAttributeSet,
 * matching definitions by both names. Linked objects come from forward relationships: at most one
 * of type "IceNet.Subscription.AllMessages" and any number of type
 * "IceNet.Subscription.Subscription". Subclasses finish the type by supplying BeforeDestroy.
 */
using System;


using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.Subscription.BusinessObjects.Implementation
{
	/// <summary>
	/// Abstract, so only a subclass can be built; that subclass must implement BeforeDestroy, while
	/// everything else here forwards to CObjectImplBase.
	/// </summary>
	public abstract class CSubscriberImplBase : CObjectImplBase, ISubscriberBase, IObject, IObjectEventDestroyImpl, IObjectEventImpl
	{		
		/// <summary>
		/// Destroy hook left to the concrete subclass; this base gives it no behaviour of its own.
		/// </summary>
		public abstract void BeforeDestroy();          
																			
 		
        /// <summary>
        /// Hands the repository and the underlying object straight to CObjectImplBase; every
        /// accessor below reads and writes through that base, so there is nothing else to
        /// initialise here.
        /// </summary>
        public CSubscriberImplBase(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }                
                                                     
        /// <summary>
        /// The getter ignores whether TryGetAttrValue found a value and returns whatever the call
        /// left in the out variable, so an unassigned flag cannot be told apart from a stored one
        /// here; use TryGetNotifyOwnChanges or IsNotifyOwnChangesAssigned for that.
        /// </summary>
        public bool NotifyOwnChanges
        {
         	get 
         	{                                                         				         		         		                     
                bool vValue;                
				TryGetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	// Any value, false included, goes to SetAttrValue as given; this setter does no
             	// comparison with the current value.
             	SetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// Passes TryGetAttrValue's result back, which lets a caller tell a stored false from no
        /// stored value at all.
        /// </summary>
        public bool TryGetNotifyOwnChanges(out bool value)
        {                                                      
             return TryGetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", out value);                                 
        }                                                       
        
        public bool IsNotifyOwnChangesAssigned
        {           
           	get
			{                                                      
            	 	bool tempValue;
             	// Assigned means TryGetAttrValue reports success; the value read into tempValue is
             	// discarded.
             	return TryGetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", out tempValue);                                 
           	}
           	set
           	{           
               	// Setting true only writes when nothing is stored yet, so an existing value
               	// survives: a stored true stays true rather than being replaced by the bool
               	// default.
               	if (value == true)
               	{                           
                   	if (!IsNotifyOwnChangesAssigned)
                   	{                                           
						// The stored value after this line is ModelUtils' default for
						// AttrValueType.Bool, not one chosen by the caller.
						SetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                   	}
               	}
               	else
               	{                                       
					// Setting false always passes null to SetAttrValue, even when the attribute
					// was never assigned.
					SetAttrValue("IceNet.Subscription.Subscriber", "NotifyOwnChanges", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// Same pattern as NotifyOwnChanges, holding a string under the subscriber type; the getter
        /// again ignores whether the read succeeded.
        /// </summary>
        public string SendEmailFrequency
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// Returns false when no value is stored, whatever the out string then holds.
        /// </summary>
        public bool TryGetSendEmailFrequency(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", out value);                                 
        }                                                       
        
        public bool IsSendEmailFrequencyAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	// The nested check reads IsSendEmailFrequencyAssigned's own getter, so
                   	// assigning true twice writes the default at most once.
                   	if (!IsSendEmailFrequencyAssigned)
                   	{                                           
						// The placeholder comes from ModelUtils' String default rather than from a
						// literal here, so it follows whatever that helper returns.
						SetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.Subscription.Subscriber", "SendEmailFrequency", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// String attribute under the subscriber type, read and written with the same pattern as
        /// SendEmailFrequency.
        /// </summary>
        public string EmailSignature
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// Use this or IsEmailSignatureAssigned when an unset signature must be handled differently
        /// from one that is stored.
        /// </summary>
        public bool TryGetEmailSignature(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", out value);                                 
        }                                                       
        
        public bool IsEmailSignatureAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsEmailSignatureAssigned)
                   	{                                           
						// Only reached when no signature is stored; an existing one is never
						// overwritten by the default.
						SetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					// Writes null whatever the current state.
					SetAttrValue("IceNet.Subscription.Subscriber", "EmailSignature", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// Last of the four attributes owned by the subscriber type; no format is checked or
        /// imposed on the string here.
        /// </summary>
        public string Language
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.Subscription.Subscriber", "Language", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.Subscription.Subscriber", "Language", value);                                                                                                                                       
         	}
        }  

        public bool TryGetLanguage(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.Subscription.Subscriber", "Language", out value);                                 
        }                                                       
        
        public bool IsLanguageAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.Subscription.Subscriber", "Language", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsLanguageAssigned)
                   	{                                           
						// Fills the String default only if nothing is stored yet.
						SetAttrValue("IceNet.Subscription.Subscriber", "Language", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.Subscription.Subscriber", "Language", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// First of the seven attributes keyed under "IceNet.UserManagement.User" instead of the
        /// subscriber type. They are still read and written on this same object, and the owning
        /// type name picks the attribute definition.
        /// </summary>
        public string FirstName
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "FirstName", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// The type name here must stay "IceNet.UserManagement.User"; SetAttributes and
        /// GetAttributes match this attribute under that same name, so changing one place alone
        /// breaks the pairing.
        /// </summary>
        public bool TryGetFirstName(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out value);                                 
        }                                                       
        
        public bool IsFirstNameAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "FirstName", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsFirstNameAssigned)
                   	{                                           
						// Same guarded default as the other string attributes.
						SetAttrValue("IceNet.UserManagement.User", "FirstName", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "FirstName", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// User-owned string attribute, same pattern as FirstName.
        /// </summary>
        public string LastName
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "LastName", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "LastName", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// A false result means no last name is stored.
        /// </summary>
        public bool TryGetLastName(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "LastName", out value);                                 
        }                                                       
        
        public bool IsLastNameAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "LastName", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsLastNameAssigned)
                   	{                                           
						SetAttrValue("IceNet.UserManagement.User", "LastName", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "LastName", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// User-owned string attribute; no address format is checked here.
        /// </summary>
        public string EmailAddress
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "EmailAddress", value);                                                                                                                                       
         	}
        }  

        public bool TryGetEmailAddress(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out value);                                 
        }                                                       
        
        public bool IsEmailAddressAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "EmailAddress", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsEmailAddressAssigned)
                   	{                                           
						// The String default is written only when no address is stored yet.
						SetAttrValue("IceNet.UserManagement.User", "EmailAddress", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "EmailAddress", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// Kept as a long, while the default below comes from AttrValueType.Integer, so that
        /// attribute type is handled as a 64-bit value here; GetAttributes also unboxes it as long.
        /// </summary>
        public long FailedLogonAttempts
        {
         	get 
         	{                                                         				         		         		                     
                long vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// Needed to tell a stored count of 0 from no stored count, since the property getter
        /// ignores TryGetAttrValue's result.
        /// </summary>
        public bool TryGetFailedLogonAttempts(out long value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out value);                                 
        }                                                       
        
        public bool IsFailedLogonAttemptsAssigned
        {           
           	get
			{                                                      
            	 	long tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsFailedLogonAttemptsAssigned)
                   	{                                           
						// The placeholder is ModelUtils' Integer default, written only when
						// nothing is stored.
						SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", ModelUtils.GetDefaultValue(AttrValueType.Integer));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "FailedLogonAttempts", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// DateTime attribute owned by the user type. When nothing is stored, the getter returns
        /// whatever TryGetAttrValue put in the out value, so check IsLastLogonAttemptAssigned
        /// before relying on it.
        /// </summary>
        public DateTime LastLogonAttempt
        {
         	get 
         	{                                                         				         		         		                     
                DateTime vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", value);                                                                                                                                       
         	}
        }  

        /// <summary>
        /// System.DateTime here is the same type as the DateTime used by the property, through the
        /// System import.
        /// </summary>
        public bool TryGetLastLogonAttempt(out System.DateTime value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out value);                                 
        }                                                       
        
        public bool IsLastLogonAttemptAssigned
        {           
           	get
			{                                                      
            	 	System.DateTime tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsLastLogonAttemptAssigned)
                   	{                                           
						// The guarded placeholder is ModelUtils' DateTime default.
						SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "LastLogonAttempt", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// DateTime attribute under the user type; it has the same unassigned-value caveat as
        /// LastLogonAttempt.
        /// </summary>
        public DateTime LastPasswordUpdate
        {
         	get 
         	{                                                         				         		         		                     
                DateTime vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", value);                                                                                                                                       
         	}
        }  

        public bool TryGetLastPasswordUpdate(out System.DateTime value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out value);                                 
        }                                                       
        
        public bool IsLastPasswordUpdateAssigned
        {           
           	get
			{                                                      
            	 	System.DateTime tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsLastPasswordUpdateAssigned)
                   	{                                           
						// Writes the DateTime default only if nothing is stored yet.
						SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "LastPasswordUpdate", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// Last of the eleven attributes. It is a single string, and this class imposes no
        /// structure on its contents.
        /// </summary>
        public string PasswordHistory
        {
         	get 
         	{                                                         				         		         		                     
                string vValue;                
				TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out vValue);                
                                   
                return vValue;                                                               
         	} 
         	set
         	{              
             	SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", value);                                                                                                                                       
         	}
        }  

        public bool TryGetPasswordHistory(out string value)
        {                                                      
             return TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out value);                                 
        }                                                       
        
        public bool IsPasswordHistoryAssigned
        {           
           	get
			{                                                      
            	 	string tempValue;
             	return TryGetAttrValue("IceNet.UserManagement.User", "PasswordHistory", out tempValue);                                 
           	}
           	set
           	{           
               	if (value == true)
               	{                           
                   	if (!IsPasswordHistoryAssigned)
                   	{                                           
						// Same guarded String default as the other string attributes.
						SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", ModelUtils.GetDefaultValue(AttrValueType.String));
                   	}
               	}
               	else
               	{                                       
					SetAttrValue("IceNet.UserManagement.User", "PasswordHistory", null);                                                     
               	} 
           	}                                      
        }     //  attribute
                                                     
        /// <summary>
        /// Applies a whole attribute set in one call. Id is checked, Name and Description are
        /// updated one by one, and the eleven typed attributes are gathered and written together
        /// through one SetAttrValues call at the end.
        /// </summary>
        public void SetAttributes(SubscriberAttributeSet pAttributes)
        {
   			// A null or empty Id in the set skips the check, so a set that carries no Id can be
   			// applied to any object; a differing non-empty Id goes to
   			// ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate before anything is changed.
   			if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != this.Id)
				ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
           
            // Null or empty Name leaves the current name unchanged, so this method cannot blank a
            // name.
            if (!string.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name)
                this.Name = pAttributes.Name;
                
            // Unlike Name, only null skips the update: an empty Description is compared and
            // written. For example, "" replaces a current "old text".
            if (pAttributes.Description != null && this.Description != pAttributes.Description)
                this.Description = pAttributes.Description;
                
            // Slots 0 to 10 have a fixed meaning matching the if-chain below: 0 to 3 for the
            // subscriber attributes, 4 to 10 for the user ones. They are filled field by field in
            // place, so a slot whose definition is never found keeps a null AttrDef.
            AttrValue[] vAttrValues = new AttrValue[11];            
        	// The loop expects this list to contain definitions owned by both type names tested
        	// below; definitions matching none of them are skipped.
        	foreach(IAttrDef vAttrDef in Repository.GetObjTypeByName("IceNet.Subscription.Subscriber").GetAttrDefs(true))
           	{ 
				// Matching needs both the owning type name and the attribute name, because the
				// same attribute name could exist under two types.
				if ((vAttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrDef.Name == "NotifyOwnChanges"))
				{
					// Each slot records the definition, the value from the set and the set's
					// assigned flag, so SetAttrValues receives the flag alongside the value.
					vAttrValues[0].AttrDef = vAttrDef;
					vAttrValues[0].Value = pAttributes.NotifyOwnChanges;
					vAttrValues[0].IsValueAssigned = pAttributes.IsNotifyOwnChangesAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrDef.Name == "SendEmailFrequency"))
				{
					vAttrValues[1].AttrDef = vAttrDef;
					vAttrValues[1].Value = pAttributes.SendEmailFrequency;
					vAttrValues[1].IsValueAssigned = pAttributes.IsSendEmailFrequencyAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrDef.Name == "EmailSignature"))
				{
					vAttrValues[2].AttrDef = vAttrDef;
					vAttrValues[2].Value = pAttributes.EmailSignature;
					vAttrValues[2].IsValueAssigned = pAttributes.IsEmailSignatureAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrDef.Name == "Language"))
				{
					vAttrValues[3].AttrDef = vAttrDef;
					vAttrValues[3].Value = pAttributes.Language;
					vAttrValues[3].IsValueAssigned = pAttributes.IsLanguageAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "FirstName"))
				{
					vAttrValues[4].AttrDef = vAttrDef;
					vAttrValues[4].Value = pAttributes.FirstName;
					vAttrValues[4].IsValueAssigned = pAttributes.IsFirstNameAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "LastName"))
				{
					vAttrValues[5].AttrDef = vAttrDef;
					vAttrValues[5].Value = pAttributes.LastName;
					vAttrValues[5].IsValueAssigned = pAttributes.IsLastNameAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "EmailAddress"))
				{
					vAttrValues[6].AttrDef = vAttrDef;
					vAttrValues[6].Value = pAttributes.EmailAddress;
					vAttrValues[6].IsValueAssigned = pAttributes.IsEmailAddressAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "FailedLogonAttempts"))
				{
					// Slot 7 is filled with the set's long count, boxed as the slot's value.
					vAttrValues[7].AttrDef = vAttrDef;
					vAttrValues[7].Value = pAttributes.FailedLogonAttempts;
					vAttrValues[7].IsValueAssigned = pAttributes.IsFailedLogonAttemptsAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "LastLogonAttempt"))
				{
					vAttrValues[8].AttrDef = vAttrDef;
					vAttrValues[8].Value = pAttributes.LastLogonAttempt;
					vAttrValues[8].IsValueAssigned = pAttributes.IsLastLogonAttemptAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "LastPasswordUpdate"))
				{
					vAttrValues[9].AttrDef = vAttrDef;
					vAttrValues[9].Value = pAttributes.LastPasswordUpdate;
					vAttrValues[9].IsValueAssigned = pAttributes.IsLastPasswordUpdateAssigned;
				}
				else if ((vAttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrDef.Name == "PasswordHistory"))
				{
					vAttrValues[10].AttrDef = vAttrDef;
					vAttrValues[10].Value = pAttributes.PasswordHistory;
					vAttrValues[10].IsValueAssigned = pAttributes.IsPasswordHistoryAssigned;
				}
           	}
			
			// Only the first slot without a definition, in slot order, is reported through
			// ExceptionUtils. A missing definition means the repository's model lacks an attribute
			// this class expects.
			if (vAttrValues[0].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.Subscriber", "NotifyOwnChanges");
			
			else if (vAttrValues[1].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.Subscriber", "SendEmailFrequency");
			
			else if (vAttrValues[2].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.Subscriber", "EmailSignature");
			
			else if (vAttrValues[3].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Subscription.Subscriber", "Language");
			
			else if (vAttrValues[4].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "FirstName");
			
			else if (vAttrValues[5].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastName");
			
			else if (vAttrValues[6].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "EmailAddress");
			
			else if (vAttrValues[7].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "FailedLogonAttempts");
			
			else if (vAttrValues[8].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastLogonAttempt");
			
			else if (vAttrValues[9].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "LastPasswordUpdate");
			
			else if (vAttrValues[10].AttrDef == null)
				ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.UserManagement.User", "PasswordHistory");

            // All eleven slots go to the base in a single call. Name and Description were already
            // written above, one at a time.
            SetAttrValues(vAttrValues);                
        }                                              
        
        /// <summary>
        /// Builds a new SubscriberAttributeSet from the object's current state; this mirrors
        /// SetAttributes using the same type and attribute name pairs.
        /// </summary>
        public SubscriberAttributeSet GetAttributes()
        {                           
            SubscriberAttributeSet vAttributes = new SubscriberAttributeSet();
            
         	// The base returns the object's attribute values as a batch; the loop below picks out
         	// the ones it recognises.
         	AttrValue[] vAttrValues = GetAttrValues();
            
			// Id, Name and Description come from the base properties rather than from the
			// attribute array.
			vAttributes.Id = Id;
			vAttributes.Name = Name;
			vAttributes.Description = Description;
			
			// Entries whose type and attribute names match none of the eleven pairs are ignored.
			// Any attribute missing from the array leaves its fields in the set as the new
			// object's constructor set them.
			for(int i = 0; i < vAttrValues.Length; i++)
           	{
				if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrValues[i].AttrDef.Name == "NotifyOwnChanges"))
				{
					// Value is unboxed to the attribute's C# type, so the stored object must be
					// exactly a bool here.
					vAttributes.NotifyOwnChanges = (bool)vAttrValues[i].Value;
					vAttributes.IsNotifyOwnChangesAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrValues[i].AttrDef.Name == "SendEmailFrequency"))
				{
					vAttributes.SendEmailFrequency = (string)vAttrValues[i].Value;
					vAttributes.IsSendEmailFrequencyAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrValues[i].AttrDef.Name == "EmailSignature"))
				{
					vAttributes.EmailSignature = (string)vAttrValues[i].Value;
					vAttributes.IsEmailSignatureAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.Subscription.Subscriber") && (vAttrValues[i].AttrDef.Name == "Language"))
				{
					vAttributes.Language = (string)vAttrValues[i].Value;
					vAttributes.IsLanguageAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "FirstName"))
				{
					vAttributes.FirstName = (string)vAttrValues[i].Value;
					vAttributes.IsFirstNameAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "LastName"))
				{
					vAttributes.LastName = (string)vAttrValues[i].Value;
					vAttributes.IsLastNameAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "EmailAddress"))
				{
					vAttributes.EmailAddress = (string)vAttrValues[i].Value;
					vAttributes.IsEmailAddressAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "FailedLogonAttempts"))
				{
					// Unboxes to long, matching the FailedLogonAttempts property type.
					vAttributes.FailedLogonAttempts = (long)vAttrValues[i].Value;
					vAttributes.IsFailedLogonAttemptsAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "LastLogonAttempt"))
				{
					// Both DateTime attributes are unboxed as System.DateTime.
					vAttributes.LastLogonAttempt = (System.DateTime)vAttrValues[i].Value;
					vAttributes.IsLastLogonAttemptAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "LastPasswordUpdate"))
				{
					vAttributes.LastPasswordUpdate = (System.DateTime)vAttrValues[i].Value;
					vAttributes.IsLastPasswordUpdateAssigned = vAttrValues[i].IsValueAssigned;
				}
				else if ((vAttrValues[i].AttrDef.ObjType.Name == "IceNet.UserManagement.User") && (vAttrValues[i].AttrDef.Name == "PasswordHistory"))
				{
					vAttributes.PasswordHistory = (string)vAttrValues[i].Value;
					vAttributes.IsPasswordHistoryAssigned = vAttrValues[i].IsValueAssigned;
				}
           	}           	
			// The returned set is a new, separate object; changing it does not affect this object
			// until it is passed to SetAttributes.
			return vAttributes;
        }                                              
                                                     
		           
		/// <summary>
		/// Single-valued link held as a forward relationship of type
		/// "IceNet.Subscription.AllMessages".
		/// </summary>
		public IMessages AllMessages
		{
						
			get
			{       
                IMessages vReturnItem = null;
                // Forward means this subscriber is the source of the relationship and the linked
                // object is its target.
                IRelationship[] vItemRels = GetRelationships("IceNet.Subscription.AllMessages", RelDirection.Forward);                
                
                // Zero relationships leave vReturnItem null, so null means "no messages object
                // linked". Exactly one gives its target, converted to IMessages with Cast.
                if (vItemRels.Length == 1)
                {
                    vReturnItem = vItemRels[0].ObjectTo.Cast<IMessages>();
                }
                else if (vItemRels.Length > 1)
                {
                    // Two or more links break the single-valued rule and go to ExceptionUtils with
                    // this object's Id, its type name and the relationship type name.
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.Subscription.Messages", "IceNet.Subscription.AllMessages", RelDirection.Forward);
                }
                return vReturnItem;
			}
			
			set
			{            
				// The relationship type is looked up before any existing link is removed.
				IRelType vRelType = Repository.GetRelTypeByName("IceNet.Subscription.AllMessages");
                IRelationship[] vItemRels = GetRelationships("IceNet.Subscription.AllMessages", RelDirection.Forward);
                // An existing single link is destroyed first, so the object never has two links at
                // once. More than one link is reported instead.
                if(vItemRels.Length == 1)
                {
                    vItemRels[0].Destroy();                    
                }
                else if (vItemRels.Length > 1)
                {
                    ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.Subscription.Messages", "IceNet.Subscription.AllMessages", RelDirection.Forward);
                }
                // Assigning null only removes the current link. A non-null value gets a fresh
                // relationship with this object as source.
                if (value != null) vRelType.CreateRelationship(this, value, "");
			}
			
		}		                                          
                   
		/// <summary>
		/// Read-only view of all forward "IceNet.Subscription.Subscription" links. Changes go
		/// through AddSubscription, RemoveSubscription and ClearSubscription.
		/// </summary>
		public IObject[] Subscription
		{
						
			get
			{       
				IRelationship[] vItemRels = GetRelationships("IceNet.Subscription.Subscription", RelDirection.Forward);                
                
                // The array has one entry per relationship, in the order GetRelationships returns
                // them, and is empty when there are none; the same target appears twice if it is
                // linked twice.
                IObject[] vReturnList = new IObject[vItemRels.Length];
                for(int i = 0 ; i < vItemRels.Length ; i++)
                {
                    vReturnList[i] = vItemRels[i].ObjectTo;
                }                                
                return vReturnList;
			}
			
		}		
		
		/// <summary>
		/// Creates a new relationship each time without checking ContainsSubscription, so calling
		/// this twice with the same item gives two links.
		/// </summary>
		public IRelationship AddSubscription(IObject pItem)
		{
			IRelType vRelType = Repository.GetRelTypeByName("IceNet.Subscription.Subscription");
			return vRelType.CreateRelationship(this, pItem, "");  					
		}
		
		/// <summary>
		/// Removes every link whose target has the same Id as pItem and returns how many were
		/// removed. For example, an item added twice gives 2, and an item that is not linked gives
		/// 0.
		/// </summary>
		public int RemoveSubscription(IObject pItem)
		{			
			IRelationship[] vRels =  GetRelationships("IceNet.Subscription.Subscription", RelDirection.Forward); 
			int vCountRemoved = 0;
			foreach(IRelationship vRel in vRels)
			{
				// Targets are compared by Id, not by reference. pItem must be non-null whenever
				// any relationship exists, since its Id is read on each pass.
				if (vRel.ObjectTo.Id == pItem.Id)
				{
				    vRel.Destroy();
				    vCountRemoved++;
				}
			}
			return vCountRemoved;
		}
		
		/// <summary>
		/// Destroys every forward subscription link; the linked objects themselves are not passed
		/// to Destroy here.
		/// </summary>
		public void ClearSubscription()
		{
			IRelationship[] vRels =  GetRelationships("IceNet.Subscription.Subscription", RelDirection.Forward);
			foreach(IRelationship vRel in vRels)
			{
				vRel.Destroy();
			}
		}
		
		/// <summary>
		/// True as soon as one link targets an object with pItem's Id; the same Id comparison as
		/// RemoveSubscription.
		/// </summary>
		public bool ContainsSubscription(IObject pItem)
		{
			IRelationship[] vRels =  GetRelationships("IceNet.Subscription.Subscription", RelDirection.Forward);
			foreach(IRelationship vRel in vRels)
			{
				if (vRel.ObjectTo.Id == pItem.Id)
				{
					return true;
				}
			}
			return false;
		}
		
	}
}
