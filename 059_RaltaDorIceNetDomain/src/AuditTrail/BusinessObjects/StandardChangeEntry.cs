/*
 * Defines an audit trail entry for one change: who made it, when, a reason code and reason text,
 * plus an ordered list of StandardChangeItem objects. Callers build the entry and then add items
 * through Items, which exposes the backing list. Serialize writes a change element with the
 * entry's attributes and a reasonText child. It then writes an items wrapper in which each item
 * writes its own element, in insertion order. StandardChangePropertyItem records a named
 * property's old and new string values as a propUpdate element.
 */
using System;
using System.Collections.Generic;
using System.Xml;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    /// <summary>
    /// Audit trail entry documenting a set of changes with their reason.
    /// </summary>
    public class StandardChangeEntry : IAuditTrailEntry
    {
        public string ChangedByName;
        public DateTime ChangedOn;
	    public string ChangeReasonCode;
        public string ChangeReasonMessage;

        /// <summary>
        /// Items returns this list itself, so adding to the collection from Items is how items
        /// reach the serialized output.
        /// </summary>
        private List<StandardChangeItem> m_items = 
            new List<StandardChangeItem>();

        public StandardChangeEntry(string changedByName, DateTime changedOn, 
            string changeReasonKey, string changeReasonMessage)
        {
            this.ChangedByName = changedByName;
            this.ChangedOn = changedOn;
            this.ChangeReasonCode = changeReasonKey;
            this.ChangeReasonMessage = changeReasonMessage;
        }

        #region Properties
        public ICollection<StandardChangeItem> Items
        {
            get { return m_items; }
        }
        #endregion

        #region Serialize
        public void Serialize(XmlWriter pXmlWriter)
        {
            pXmlWriter.WriteStartElement("change");
            pXmlWriter.WriteAttributeString("changedBy", this.ChangedByName);
            pXmlWriter.WriteAttributeString("changedOn", 
                DateTimeUtils.SerializeUtc(this.ChangedOn));
	        pXmlWriter.WriteAttributeString("reasonCode", this.ChangeReasonCode);
            // The free-form message is written as element text in reasonText, while the reason
            // code stays an attribute of change.
            pXmlWriter.WriteElementString("reasonText", this.ChangeReasonMessage);
            pXmlWriter.WriteStartElement("items");
            foreach (StandardChangeItem item in m_items)
            {
                item.Serialize(pXmlWriter);
            }
            pXmlWriter.WriteEndElement();
            // The first WriteEndElement closes items and the second closes change. An entry with
            // no items still writes an empty items element.
            pXmlWriter.WriteEndElement();
        }
        #endregion
    }

    /// <summary>
    /// Base class to document single aspects of the StandardChangeEntry.
    /// </summary>
    public abstract class StandardChangeItem
    {
        #region Serialize
        /// <summary>
        /// Implementations must leave the writer at the nesting depth they found it, because
        /// StandardChangeEntry closes the items element right after the loop.
        /// </summary>
        public abstract void Serialize(XmlWriter pXmlWriter);
        #endregion
    }

    /// <summary>
    /// Standard change item for property updates.
    /// </summary>
    public class StandardChangePropertyItem : StandardChangeItem
    {
        public string PropertyName;
        public string OldValue;
        public string NewValue;

        public StandardChangePropertyItem(string propertyName, string oldValue, 
            string newValue)
        {
            this.PropertyName = propertyName;
            this.OldValue = oldValue;
            this.NewValue = newValue;
        }

        #region Serialize
        public override void Serialize(XmlWriter pXmlWriter)
        {
            //<propUpdate name="...">
            pXmlWriter.WriteStartElement("propUpdate");
            pXmlWriter.WriteAttributeString("name", this.PropertyName);

            //<oldValue>value</oldValue>
            pXmlWriter.WriteStartElement("oldValue");
            // Property values are plain strings with no assigned flag, unlike attribute updates. A
            // null value and an empty string both produce an empty oldValue or newValue element.
            pXmlWriter.WriteString(this.OldValue);
            pXmlWriter.WriteEndElement();

            //<newValue>value</newValue>
            pXmlWriter.WriteStartElement("newValue");
            pXmlWriter.WriteString(this.NewValue);
            pXmlWriter.WriteEndElement();

            //</propUpdate>
            pXmlWriter.WriteEndElement();
        }
        #endregion
    }
}
