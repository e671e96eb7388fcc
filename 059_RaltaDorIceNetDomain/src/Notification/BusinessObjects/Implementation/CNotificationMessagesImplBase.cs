/*
 * Exposes the six attributes of the IceNet.Notification.NotificationMessages object type (three
 * dates, two strings and a flag) as typed properties over the generic attribute store inherited
 * from CObjectImplBase, and links each message object to one IUser through the
 * IceNet.Notification.UserMessages relationship. Each attribute has a value property, a TryGet
 * method and an Is...Assigned property, all going through TryGetAttrValue and SetAttrValue with
 * the same type and attribute name strings, so those strings must match the repository model
 * exactly. SetAttributes and GetAttributes move all six values at once through an AttrValue array,
 * matching definitions by owning type name and attribute name. The relationship property keeps at
 * most one link by destroying the existing one before creating its replacement.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Domain.UserManagement.BusinessObjects;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;

namespace RaltaDor.IceNet.Domain.Notification.BusinessObjects.Implementation
{
    /// <summary>
    /// パーシステントクラス NotificationMessages の実体実装基底クラスです。
    /// </summary> 
    public abstract class CNotificationMessagesImplBase
    : CObjectImplBase, INotificationMessagesBase
    {
        #region Constructors
        /// <summary>
        /// コンストラクタです。
        /// </summary>
        /// <param name="pRepository">NotificationMessagesが属するリポジトリ。</param>
        /// <param name="pObject">実体実装クラスの操作対象となるオブジェクト。</param>
        public CNotificationMessagesImplBase(IRepository pRepository, IObjectImpl pObject)
        : base(pRepository, pObject)
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性LastWriteDateへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public System.DateTime LastWriteDate
        {
            // The boolean from TryGetAttrValue is dropped here, so a cleared (null) attribute
            // cannot be told apart from a stored value through this getter; callers that need that
            // distinction use TryGetLastWriteDate or IsLastWriteDateAssigned.
            get
            {
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", out System.DateTime result);
                return result;
            }
            // Writing a value also marks the attribute as assigned; to clear it back to null, set
            // IsLastWriteDateAssigned to false instead.
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", value); }
        }

        /// <summary>
        /// 属性LastWriteDateの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性LastWriteDate属性値を返却するための格納変数。</param>
        /// <returns>属性LastWriteDateに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetLastWriteDate(out System.DateTime value)
        {
            // Same lookup as the property getter, but the returned flag lets the caller tell a
            // null attribute from a stored one.
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", out value);
        }

        /// <summary>
        /// 属性LastWriteDateへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsLastWriteDateAssigned
        {
            get
            {
                // The date is read only for the presence flag; the out value itself is discarded.
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", out System.DateTime result))
                    return true;
                else
                    return false;
            }
            set
            {
                // Setting true leaves an existing date untouched, so repeating it changes nothing;
                // only a null attribute is filled, with the model default for a DateTime
                // attribute.
                if (value)
                {
                    // Goes through the getter above so that an existing date is never overwritten
                    // by the default.
                    if (!IsLastWriteDateAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                {
                    // Setting false writes null, which clears the stored date whatever it held
                    // before.
                    SetAttrValue("IceNet.Notification.NotificationMessages", "LastWriteDate", null);
                }
            }
        }

        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性LastReadDateへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public System.DateTime LastReadDate
        {
            // As with LastWriteDate, the presence flag is ignored and only the out value is
            // returned.
            get
            {
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", out System.DateTime result);
                return result;
            }
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", value); }
        }

        /// <summary>
        /// 属性LastReadDateの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性LastReadDate属性値を返却するための格納変数。</param>
        /// <returns>属性LastReadDateに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetLastReadDate(out System.DateTime value)
        {
            // Use this instead of the property when a null LastReadDate must be detected.
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", out value);
        }

        /// <summary>
        /// 属性LastReadDateへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsLastReadDateAssigned
        {
            get
            {
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", out System.DateTime result))
                    return true;
                else
                    return false;
            }
            set
            {
                // Same rule as IsLastWriteDateAssigned: true fills only a null attribute with the
                // DateTime default, false clears it to null.
                if (value)
                {
                    if (!IsLastReadDateAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                {
                    SetAttrValue("IceNet.Notification.NotificationMessages", "LastReadDate", null);
                }
            }
        }

        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性LastSendDateへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public System.DateTime LastSendDate
        {
            get
            {
                // Only the out value is returned; whether LastSendDate is null is not visible from
                // this getter.
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", out System.DateTime result);
                return result;
            }
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", value); }
        }

        /// <summary>
        /// 属性LastSendDateの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性LastSendDate属性値を返却するための格納変数。</param>
        /// <returns>属性LastSendDateに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetLastSendDate(out System.DateTime value)
        {
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", out value);
        }

        /// <summary>
        /// 属性LastSendDateへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsLastSendDateAssigned
        {
            get
            {
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", out System.DateTime result))
                    return true;
                else
                    return false;
            }
            set
            {
                // True creates the DateTime default only when nothing is stored yet; an existing
                // send date is kept.
                if (value)
                {
                    if (!IsLastSendDateAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", ModelUtils.GetDefaultValue(AttrValueType.DateTime));
                }
                else
                {
                    // Clearing writes null rather than a default date, so TryGetLastSendDate then
                    // returns false.
                    SetAttrValue("IceNet.Notification.NotificationMessages", "LastSendDate", null);
                }
            }
        }

        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性RemovedMessagesへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public string RemovedMessages
        {
            get
            {
                // Only the out value is returned, so the caller cannot learn here whether
                // RemovedMessages is null.
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", out string result);
                return result;
            }
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", value); }
        }

        /// <summary>
        /// 属性RemovedMessagesの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性RemovedMessages属性値を返却するための格納変数。</param>
        /// <returns>属性RemovedMessagesに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetRemovedMessages(out string value)
        {
            // The returned flag separates a null RemovedMessages attribute from a stored string.
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", out value);
        }

        /// <summary>
        /// 属性RemovedMessagesへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsRemovedMessagesAssigned
        {
            get
            {
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", out string result))
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    // Fills a null attribute with the model default for the String type, leaving
                    // an existing string as it is.
                    if (!IsRemovedMessagesAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                {
                    // Setting false clears the string to null rather than to the String default.
                    SetAttrValue("IceNet.Notification.NotificationMessages", "RemovedMessages", null);
                }
            }
        }

        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性ReadMessagesへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public string ReadMessages
        {
            get
            {
                // As with RemovedMessages, the presence flag from TryGetAttrValue is discarded.
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", out string result);
                return result;
            }
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", value); }
        }

        /// <summary>
        /// 属性ReadMessagesの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性ReadMessages属性値を返却するための格納変数。</param>
        /// <returns>属性ReadMessagesに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetReadMessages(out string value)
        {
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", out value);
        }

        /// <summary>
        /// 属性ReadMessagesへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsReadMessagesAssigned
        {
            get
            {
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", out string result))
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    // Same pattern as IsRemovedMessagesAssigned: the String default is written
                    // only when ReadMessages is still null.
                    if (!IsReadMessagesAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", ModelUtils.GetDefaultValue(AttrValueType.String));
                }
                else
                {
                    SetAttrValue("IceNet.Notification.NotificationMessages", "ReadMessages", null);
                }
            }
        }

        /// <summary>
        /// 属性IceNet.Notification.NotificationMessagesの属性SendImmediatelyへのアクセスを提供します。
        /// </summary>
        /// <value>属性値。</value>
        public bool SendImmediately
        {
            get
            {
                // A bool getter cannot express the null state; IsSendImmediatelyAssigned reports
                // whether a flag has been stored.
                TryGetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", out bool result);
                return result;
            }
            set { SetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", value); }
        }

        /// <summary>
        /// 属性SendImmediatelyの属性値および属性代入状態の取得を行います。
        /// </summary>
        /// <param name="value">属性SendImmediately属性値を返却するための格納変数。</param>
        /// <returns>属性SendImmediatelyに代入された属性値の有無を真偽値で返却します。true:属性値が代入されている。false:属性値がNULLである。</returns>
        public bool TryGetSendImmediately(out bool value)
        {
            return TryGetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", out value);
        }

        /// <summary>
        /// 属性SendImmediatelyへの属性値の代入状態を取得/更新します。
        /// </summary>
        public bool IsSendImmediatelyAssigned
        {
            get
            {
                if (TryGetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", out bool result))
                    return true;
                else
                    return false;
            }
            set
            {
                if (value)
                {
                    // Uses the Bool default from ModelUtils when a flag has to be created, and
                    // keeps an existing flag unchanged.
                    if (!IsSendImmediatelyAssigned)
                     SetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", ModelUtils.GetDefaultValue(AttrValueType.Bool));
                }
                else
                {
                    // Clears the flag to null, after which TryGetSendImmediately returns false.
                    SetAttrValue("IceNet.Notification.NotificationMessages", "SendImmediately", null);
                }
            }
        }
        #endregion

        #region Accessor methods
        /// <summary>
        /// オブジェクトオブジェクトの属性を一括設定します。
        /// </summary>
        /// <param name="pAttributes">オブジェクトオブジェクトに設定する属性。</param>
        public void SetAttributes(NotificationMessagesAttributeSet pAttributes)
        {
            // An empty Id in the set means no identity check; a non-empty Id must equal this
            // object's Id, otherwise the mismatch is reported through ExceptionUtils before
            // anything is written.
            if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != this.Id)
            {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(this.Id, pAttributes.Id);
            }
            // Name is replaced only when the set carries a non-empty, different value, so an empty
            // Name leaves the current name unchanged.
            if (!string.IsNullOrEmpty(pAttributes.Name) && this.Name != pAttributes.Name)
            {
                this.Name = pAttributes.Name;
            }
            // Description uses a null check rather than an emptiness check, so an empty string
            // does overwrite the current description.
            if (pAttributes.Description != null && this.Description != pAttributes.Description)
            {
                this.Description = pAttributes.Description;
            }
            // One slot per attribute in a fixed order (0 LastWriteDate through 5 SendImmediately);
            // the missing-definition checks below rely on these positions, and the array is handed
            // to SetAttrValues whole.
            AttrValue[] lAttrValues = new AttrValue[6];
            // Definitions come from the repository model, so each AttrValue carries the definition
            // object that the base class expects.
            foreach (IAttrDef lAttrDef in this.Repository.GetObjTypeByName("IceNet.Notification.NotificationMessages").GetAttrDefs(true))
            {
                // Matching the owning type name as well as the attribute name keeps a same-named
                // attribute of another type in the returned list from being picked up.
                if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "LastWriteDate")
                {
                    // Value and assigned flag are copied together even when the flag is false, so
                    // an unassigned attribute in the set is passed on as unassigned rather than
                    // skipped.
                    lAttrValues[0].AttrDef = lAttrDef;
                    lAttrValues[0].Value = pAttributes.LastWriteDate;
                    lAttrValues[0].IsValueAssigned = pAttributes.IsLastWriteDateAssigned;
                }
                else if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "LastReadDate")
                {
                    lAttrValues[1].AttrDef = lAttrDef;
                    lAttrValues[1].Value = pAttributes.LastReadDate;
                    lAttrValues[1].IsValueAssigned = pAttributes.IsLastReadDateAssigned;
                }
                else if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "LastSendDate")
                {
                    lAttrValues[2].AttrDef = lAttrDef;
                    lAttrValues[2].Value = pAttributes.LastSendDate;
                    lAttrValues[2].IsValueAssigned = pAttributes.IsLastSendDateAssigned;
                }
                else if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "RemovedMessages")
                {
                    lAttrValues[3].AttrDef = lAttrDef;
                    lAttrValues[3].Value = pAttributes.RemovedMessages;
                    lAttrValues[3].IsValueAssigned = pAttributes.IsRemovedMessagesAssigned;
                }
                else if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "ReadMessages")
                {
                    lAttrValues[4].AttrDef = lAttrDef;
                    lAttrValues[4].Value = pAttributes.ReadMessages;
                    lAttrValues[4].IsValueAssigned = pAttributes.IsReadMessagesAssigned;
                }
                else if (lAttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrDef.Name == "SendImmediately")
                {
                    lAttrValues[5].AttrDef = lAttrDef;
                    lAttrValues[5].Value = pAttributes.SendImmediately;
                    lAttrValues[5].IsValueAssigned = pAttributes.IsSendImmediatelyAssigned;
                }
            }
            // A slot still without an AttrDef means the model lacks that attribute; the else-if
            // chain names only the first missing one, e.g. if both LastReadDate and ReadMessages
            // are absent, only LastReadDate is reported.
            if (lAttrValues[0].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "LastWriteDate");
            }
            else if (lAttrValues[1].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "LastReadDate");
            }
            else if (lAttrValues[2].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "LastSendDate");
            }
            else if (lAttrValues[3].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "RemovedMessages");
            }
            else if (lAttrValues[4].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "ReadMessages");
            }
            else if (lAttrValues[5].AttrDef == null)
            {
                ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound("IceNet.Notification.NotificationMessages", "SendImmediately");
            }
            // All six attribute values are written in this single call after the checks, although
            // Name and Description above have already been updated by this point.
            base.SetAttrValues(lAttrValues);
        }

        /// <summary>
        /// オブジェクトオブジェクトの属性を一括取得します。
        /// </summary>
        /// <returns>取得した属性値。</returns>
        public NotificationMessagesAttributeSet GetAttributes()
        {
            // A fresh attribute set is built on each call, so edits to it reach this object only
            // when passed back through SetAttributes.
            NotificationMessagesAttributeSet lAttributes = new NotificationMessagesAttributeSet();
            // Reads all stored attributes at once; the loop below picks out the six it knows by
            // owning type and name and passes over any others.
            AttrValue[] lAttrValues = GetAttrValues();
            lAttributes.Id = Id;
            lAttributes.Name = Name;
            lAttributes.Description = Description;

            // Each element is matched by its definition rather than by position, so the order
            // returned by GetAttrValues does not matter here.
            for (int i = 0; i < lAttrValues.Length; i++)
            {
                if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "LastWriteDate")
                {
                    // Value and assigned flag are copied as a pair so the caller keeps the
                    // distinction between a stored date and a null one.
                    lAttributes.LastWriteDate = (System.DateTime)lAttrValues[i].Value;
                    lAttributes.IsLastWriteDateAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "LastReadDate")
                {
                    lAttributes.LastReadDate = (System.DateTime)lAttrValues[i].Value;
                    lAttributes.IsLastReadDateAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "LastSendDate")
                {
                    lAttributes.LastSendDate = (System.DateTime)lAttrValues[i].Value;
                    lAttributes.IsLastSendDateAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "RemovedMessages")
                {
                    // The string is cast directly from the stored value and paired with its
                    // assigned flag, as for the dates above.
                    lAttributes.RemovedMessages = (string)lAttrValues[i].Value;
                    lAttributes.IsRemovedMessagesAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "ReadMessages")
                {
                    lAttributes.ReadMessages = (string)lAttrValues[i].Value;
                    lAttributes.IsReadMessagesAssigned = lAttrValues[i].IsValueAssigned;
                }
                else if (lAttrValues[i].AttrDef.ObjType.Name == "IceNet.Notification.NotificationMessages" && lAttrValues[i].AttrDef.Name == "SendImmediately")
                {
                    lAttributes.SendImmediately = (bool)lAttrValues[i].Value;
                    lAttributes.IsSendImmediatelyAssigned = lAttrValues[i].IsValueAssigned;
                }
            }
            // Any of the six attributes not met in the loop keeps the initial value of the new
            // attribute set.
            return lAttributes;
        }
        #endregion

        #region Relationship Accessor methods
        /// <summary>
        /// 関連UserMessagesの関連元オブジェクトを取得/設定します。
        /// </summary>
        /// <value>関連UserMessagesの関連元オブジェクト。</value>
        public IUser UserMessagesReverse
        {
            // Finds the user linked through IceNet.Notification.UserMessages by looking at this
            // object's relationships in the Forward direction and taking their ObjectFrom end.
            get
            {
                IUser lReturnObject = null;
                IRelationship[] lRelations = this.GetRelationships("IceNet.Notification.UserMessages", RelDirection.Forward);
                // Zero links give null, one gives that user, and more than one breaks the expected
                // single link and is reported through ExceptionUtils instead of picking one.
                if (lRelations.Length == 1)
                    lReturnObject = lRelations[0].ObjectFrom.Cast<IUser>();
                else if (lRelations.Length > 1)
                    RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UserManagement.User", "IceNet.Notification.UserMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward);
                return lReturnObject;
            }
            // Replaces the link: the old relationship is removed first so that at most one
            // remains, then a new one is created when a value is given.
            set
            {
                // The relationship type is resolved before any change so it is at hand for
                // creating the new link after the old one is destroyed.
                IRelType lRelType = this.Repository.GetRelTypeByName("IceNet.Notification.UserMessages");
                IRelationship[] lRelations = this.GetRelationships("IceNet.Notification.UserMessages", RelDirection.Forward);
                // With more than one existing link, none is destroyed; the cardinality error is
                // raised instead.
                if (lRelations.Length == 1)
                    lRelations[0].Destroy();
                else if (lRelations.Length > 1)
                    RaltaDor.IceNet.Sdk.Utils.ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(this.Id, this.ObjType.Name, "IceNet.UserManagement.User", "IceNet.Notification.UserMessages", RaltaDor.IceNet.Core.Model.RelDirection.Forward);
                // Passing null therefore only removes the existing link; otherwise the new
                // relationship runs from the given user to this message object.
                if (value != null) lRelType.CreateRelationship(value, this, "");
            }
        }
        #endregion
    }
}
