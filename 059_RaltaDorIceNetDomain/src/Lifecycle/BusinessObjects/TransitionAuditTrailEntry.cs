/*
 * Holds one lifecycle state change and writes it as XML for an audit trail. The recorded values
 * are the from and to state strings, who made the change, when, and a reason code and message.
 * Serialize emits a lifecycleTransition element: the user, the time and the two states are
 * attributes, and a nested reason element carries the code as an attribute and the message as
 * text.
 */
using System.Collections.Generic;
using System;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects
{
    public class TransitionAuditTrailEntry : IAuditTrailEntry
    {
        #region Constructors

        public TransitionAuditTrailEntry(string fromState, string toState, string changedBy, DateTime changedOn, string changeReasonCode, string changeReasonMessage)
        {
            FromState = fromState;
            ToState = toState;
            ChangedBy = changedBy;
            ChangedOn = changedOn;
            ChangeReasonCode = changeReasonCode;
            ChangeReasonMessage = changeReasonMessage;
        }

        #endregion

        #region IAuditTrailEntry implementation

        /// <summary>
        /// Writes one complete element at the writer's current position. The caller owns the writer
        /// and any enclosing elements. ChangedOn is formatted through DateTimeUtils.SerializeUtc
        /// rather than with the writer's own date handling.
        /// </summary>
        public void Serialize(System.Xml.XmlWriter pXmlWriter)
        {
            pXmlWriter.WriteStartElement("lifecycleTransition");

            pXmlWriter.WriteAttributeString("changedBy", ChangedBy);
            pXmlWriter.WriteAttributeString("changedOn", DateTimeUtils.SerializeUtc(ChangedOn));
            pXmlWriter.WriteAttributeString("fromState", FromState);
            pXmlWriter.WriteAttributeString("toState", ToState);

            pXmlWriter.WriteStartElement("reason");
            pXmlWriter.WriteAttributeString("code", ChangeReasonCode);
            // The message is written as text content, so XmlWriter escapes any markup characters
            // in it.
            pXmlWriter.WriteString(ChangeReasonMessage);
            pXmlWriter.WriteEndElement();

            pXmlWriter.WriteEndElement();
        }

        #endregion

        #region Fields

        public string FromState;
        public string ToState;
        public string ChangedBy;
        public DateTime ChangedOn;
        public string ChangeReasonCode;
        public string ChangeReasonMessage;

        #endregion
    }
}
