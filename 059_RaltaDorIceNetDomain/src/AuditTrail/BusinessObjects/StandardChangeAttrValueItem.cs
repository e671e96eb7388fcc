/*
 * Records one attribute value change and writes it as an attrUpdate element inside a change
 * entry's items. The stored data is the declaring type name, attribute name, value type, and old
 * and new values, each with an assigned flag. One constructor copies these from a pair of
 * AttrValue objects. The other takes an attribute definition and raw objects, treating null as
 * unassigned. Serialize writes an unassigned side as an empty element marked assigned="false". An
 * assigned side becomes element text converted by XmlAttrValueConvert according to ValueType.
 */
using System;
using System.Xml;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Xml;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects
{
    public class StandardChangeAttrValueItem : StandardChangeItem
    {
        public string AttrDefDeclTypeName;
        public string AttrDefName;
        public AttrValueType ValueType;
        public object OldValue;
        public bool IsOldValueAssinged;
        public object NewValue;
        public bool IsNewValueAssinged;

        public StandardChangeAttrValueItem(
            AttrValue oldValue, 
            AttrValue newValue)
        {
            // The type name, attribute name and value type come from oldValue's definition only,
            // and newValue's definition is never read, so both values should belong to the same
            // attribute.
            this.AttrDefDeclTypeName = oldValue.AttrDef.ObjType.Name;
            this.AttrDefName = oldValue.AttrDef.Name;
            this.ValueType = oldValue.AttrDef.AttrType.ValueType;
            this.OldValue = oldValue.Value;              
            this.IsOldValueAssinged = oldValue.IsValueAssigned;
            this.NewValue = newValue.Value;
            this.IsNewValueAssinged = newValue.IsValueAssigned;
        }

        public StandardChangeAttrValueItem(IAttrDef pAttrDef, 
            object oldValue, 
            object newValue)
        {
            this.AttrDefDeclTypeName = pAttrDef.ObjType.Name;
            this.AttrDefName = pAttrDef.Name;
            this.ValueType = pAttrDef.AttrType.ValueType;
            this.OldValue = oldValue;
            // Here the assigned state comes from a null check, so a null old or new value is
            // always written as unassigned.
            this.IsOldValueAssinged = (oldValue != null);
            this.NewValue = newValue;
            this.IsNewValueAssinged = (newValue != null);
        }

        #region Serialize
        public override void Serialize(XmlWriter pXmlWriter)
        {
            //<attrUpdate declTypeName="..." name="...">
            pXmlWriter.WriteStartElement("attrUpdate");
            pXmlWriter.WriteAttributeString("declTypeName", this.AttrDefDeclTypeName);
            pXmlWriter.WriteAttributeString("name", this.AttrDefName);
            
            //<oldValue>value</oldValue>
            pXmlWriter.WriteStartElement("oldValue");
            // An unassigned value gets the assigned="false" marker and no text, which tells it
            // apart from an assigned value that converts to empty text.
            if (!this.IsOldValueAssinged)
            {
                pXmlWriter.WriteAttributeString("assigned", "false");
            }
            else
            {
                pXmlWriter.WriteString(XmlAttrValueConvert.ToXmlAttrValue(
                    this.ValueType, this.OldValue));
            }
            pXmlWriter.WriteEndElement();

            //<newValue>value</newValue>
            pXmlWriter.WriteStartElement("newValue");
            if (!this.IsNewValueAssinged)
            {
                pXmlWriter.WriteAttributeString("assigned", "false");
            }
            else
            {
                pXmlWriter.WriteString(XmlAttrValueConvert.ToXmlAttrValue(
                    this.ValueType, this.NewValue));
            }
            pXmlWriter.WriteEndElement();

            //</attrUpdate>
            pXmlWriter.WriteEndElement();
        }
        #endregion
    }
}
