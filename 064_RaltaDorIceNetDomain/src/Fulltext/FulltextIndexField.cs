/*
 * Describes one extra field to index. It is either a built-in field kind, or, through the
 * two-string constructor, an attribute named by its declaring type and name, in which case
 * FieldType is set to Attribute.
 */
using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    public class FulltextIndexField
    {
        public FulltextIndexFieldType FieldType;
        public string AttrDefDeclTypeName;
        public string AttrDefName;

        public FulltextIndexField(FulltextIndexFieldType fieldType)
        {
            FieldType = fieldType;
        }

        public FulltextIndexField(string attrDefDecTypeName, string attrDefName)
        {
            FieldType = FulltextIndexFieldType.Attribute;
            AttrDefDeclTypeName = attrDefDecTypeName;
            AttrDefName = attrDefName;
        }
    }
}
