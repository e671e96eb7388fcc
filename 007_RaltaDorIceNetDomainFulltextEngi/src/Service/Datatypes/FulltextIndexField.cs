/*
 * One extra value to index with an item. For Attribute fields it also names the declaring type and
 * the attribute definition. The parameterless constructor defaults to a Name field, and the copy
 * constructor copies all four fields.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
  public class FulltextIndexField
  {
    public FulltextIndexFieldType FieldType;
    public string AttrDefDeclTypeName;
    public string AttrDefName;
    public string Value;

    public FulltextIndexField()
    {
      this.FieldType = FulltextIndexFieldType.Name;
    }

    public FulltextIndexField(FulltextIndexFieldType fieldType)
    {
      this.FieldType = fieldType;
    }

    public FulltextIndexField(string attrDefDecTypeName, string attrDefName)
    {
      this.FieldType = FulltextIndexFieldType.Attribute;
      this.AttrDefDeclTypeName = attrDefDecTypeName;
      this.AttrDefName = attrDefName;
    }

    public FulltextIndexField(FulltextIndexField field)
    {
      this.FieldType = field.FieldType;
      this.AttrDefDeclTypeName = field.AttrDefDeclTypeName;
      this.AttrDefName = field.AttrDefName;
      this.Value = field.Value;
    }
  }
}
