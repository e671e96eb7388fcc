/*
 * Gives a documentation business object typed access to the attributes, table rows and
 * relationships kept under the object type named "IceNet.Development.Documentation". Seven string
 * attributes each get a value property, a TryGet method and an IsAssigned flag, and all of them go
 * through the base class's TryGetAttrValue and SetAttrValue with a literal type name and attribute
 * name. SetAttributes and GetAttributes move all seven at once through a
 * DocumentationAttributeSet, matching attribute definitions by type name plus attribute name.
 * Table rows are converted between DocumentationTableAttributeRow and AttrValue arrays by finding
 * the ItemType, ItemName and MarkupText columns. The logo, documented packages and overview charts
 * are stored as forward relationships.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{

  /// <summary>
  /// Attribute accessors pass the literal Documentation type name rather than ObjType.Name, so an
  /// object of a derived type still reads and writes the Documentation-level attributes; only
  /// GetTableAttributesTemplateRow asks the object's own ObjType for its definitions.
  /// </summary>
  public abstract class CDocumentationImplBase : CObjectImplBase, IDocumentationBase
  {

    /// <summary>
    /// Hands the repository and the underlying object to CObjectImplBase; this class keeps no
    /// fields of its own, and every value is read from or written to the base object on each call.
    /// </summary>
    public CDocumentationImplBase(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }


    #region Documentation
    
    #region Simple attribute getters and setters

    public string PublishingPath
    {
      get
      {
        string ret;
        // The bool returned by TryGetAttrValue is dropped, so the property yields whatever the out
        // value holds even when nothing is assigned; use TryGetPublishingPath or
        // IsPublishingPathAssigned to tell an unassigned attribute from a stored value.
        TryGetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", value);
      }
    }

    /// <summary>
    /// The only accessor for this attribute that returns both the value and TryGetAttrValue's
    /// success flag in one call.
    /// </summary>
    public bool TryGetPublishingPath(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", out value);
    }

    public bool IsPublishingPathAssigned
    {
      get
      {
        string value;
        // Assignment is judged solely by TryGetAttrValue's result; the value it fetches is thrown
        // away.
        return TryGetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", out value);
      }
      set
      {
        // Setting true does not overwrite anything: an assigned value is kept, and only an
        // unassigned attribute receives ModelUtils' default string value. Setting false writes
        // null.
        if (value)
        {
          if (!IsPublishingPathAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "PublishingPath", null);
        }
      }
    }

    /// <summary>
    /// Author, Company, Version, DocumentationMarkupText, HeaderText and FooterText follow the same
    /// property, TryGet and IsAssigned pattern as PublishingPath, each differing only in the
    /// attribute name passed to the base class.
    /// </summary>
    public string Author
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "Author", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "Author", value);
      }
    }

    public bool TryGetAuthor(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "Author", out value);
    }

    public bool IsAuthorAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "Author", out value);
      }
      set
      {
        if (value)
        {
          if (!IsAuthorAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "Author", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "Author", null);
        }
      }
    }

    public string Company
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "Company", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "Company", value);
      }
    }

    public bool TryGetCompany(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "Company", out value);
    }

    public bool IsCompanyAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "Company", out value);
      }
      set
      {
        if (value)
        {
          if (!IsCompanyAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "Company", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "Company", null);
        }
      }
    }

    public string Version
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "Version", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "Version", value);
      }
    }

    public bool TryGetVersion(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "Version", out value);
    }

    public bool IsVersionAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "Version", out value);
      }
      set
      {
        if (value)
        {
          if (!IsVersionAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "Version", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "Version", null);
        }
      }
    }

    /// <summary>
    /// Stored as a plain string attribute; nothing in this class parses or checks the markup.
    /// </summary>
    public string DocumentationMarkupText
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", value);
      }
    }

    public bool TryGetDocumentationMarkupText(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", out value);
    }

    public bool IsDocumentationMarkupTextAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", out value);
      }
      set
      {
        if (value)
        {
          if (!IsDocumentationMarkupTextAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "DocumentationMarkupText", null);
        }
      }
    }

    public string HeaderText
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "HeaderText", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "HeaderText", value);
      }
    }

    public bool TryGetHeaderText(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "HeaderText", out value);
    }

    public bool IsHeaderTextAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "HeaderText", out value);
      }
      set
      {
        if (value)
        {
          if (!IsHeaderTextAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "HeaderText", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "HeaderText", null);
        }
      }
    }

    public string FooterText
    {
      get
      {
        string ret;
        TryGetAttrValue(@"IceNet.Development.Documentation", "FooterText", out ret);
        return ret;
      }
      set
      {
        SetAttrValue(@"IceNet.Development.Documentation", "FooterText", value);
      }
    }

    public bool TryGetFooterText(out string value)
    {
      return TryGetAttrValue(@"IceNet.Development.Documentation", "FooterText", out value);
    }

    public bool IsFooterTextAssigned
    {
      get
      {
        string value;
        return TryGetAttrValue(@"IceNet.Development.Documentation", "FooterText", out value);
      }
      set
      {
        if (value)
        {
          if (!IsFooterTextAssigned)
          {
            SetAttrValue(@"IceNet.Development.Documentation", "FooterText", ModelUtils.GetDefaultValue(AttrValueType.String));
          }
        }
        else
        {
          SetAttrValue(@"IceNet.Development.Documentation", "FooterText", null);
        }
      }
    }

    #endregion


    /// <summary>
    /// Updates Id-checked identity fields first, then writes all seven Documentation attributes in
    /// a single SetAttrValues call, including each one's assigned flag, so an attribute whose flag
    /// is false in the set is written as unassigned rather than skipped.
    /// </summary>
    public void SetAttributes(DocumentationAttributeSet pAttributes)
    {
      // A null or empty Id in the set skips the check, so a set built without an Id can be applied
      // to any object; a different non-empty Id is reported through ExceptionUtils before anything
      // is changed.
      if (!string.IsNullOrEmpty(pAttributes.Id) && pAttributes.Id != Id)
      {
        ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate(Id, pAttributes.Id);
      }
      // A null or empty name means keep the current one, so this method cannot clear Name; the
      // setter is only invoked when the value really differs.
      if (!string.IsNullOrEmpty(pAttributes.Name) && Name != pAttributes.Name)
      {
        Name = pAttributes.Name;
      }
      // Unlike Name, an empty description is applied; only null means keep the current
      // description.
      if (pAttributes.Description != null && Description != pAttributes.Description)
      {
        Description = pAttributes.Description;
      }
      // Slot positions are fixed, 0 for PublishingPath through 6 for FooterText, whatever order
      // the repository lists definitions in. For example, if FooterText came first from
      // GetAttrDefs, it would still be placed in slot 6.
      AttrValue[] lAttrValues = new AttrValue[7];
      // Definitions come from the repository's Documentation type looked up by name, not from this
      // object's ObjType.
      IAttrDef[] lAttrDefs = Repository.GetObjTypeByName("IceNet.Development.Documentation").GetAttrDefs(true);
      foreach (IAttrDef lAttrDef in lAttrDefs)
      {
        // The type-name test ensures that definitions from other types carrying the same attribute
        // name are not picked up.
        if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "PublishingPath")
        {
          lAttrValues[0].AttrDef = lAttrDef;
          lAttrValues[0].Value = pAttributes.PublishingPath;
          lAttrValues[0].IsValueAssigned = pAttributes.IsPublishingPathAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "Author")
        {
          lAttrValues[1].AttrDef = lAttrDef;
          lAttrValues[1].Value = pAttributes.Author;
          lAttrValues[1].IsValueAssigned = pAttributes.IsAuthorAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "Company")
        {
          lAttrValues[2].AttrDef = lAttrDef;
          lAttrValues[2].Value = pAttributes.Company;
          lAttrValues[2].IsValueAssigned = pAttributes.IsCompanyAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "Version")
        {
          lAttrValues[3].AttrDef = lAttrDef;
          lAttrValues[3].Value = pAttributes.Version;
          lAttrValues[3].IsValueAssigned = pAttributes.IsVersionAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "DocumentationMarkupText")
        {
          lAttrValues[4].AttrDef = lAttrDef;
          lAttrValues[4].Value = pAttributes.DocumentationMarkupText;
          lAttrValues[4].IsValueAssigned = pAttributes.IsDocumentationMarkupTextAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "HeaderText")
        {
          lAttrValues[5].AttrDef = lAttrDef;
          lAttrValues[5].Value = pAttributes.HeaderText;
          lAttrValues[5].IsValueAssigned = pAttributes.IsHeaderTextAssigned;
        }
        else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "FooterText")
        {
          lAttrValues[6].AttrDef = lAttrDef;
          lAttrValues[6].Value = pAttributes.FooterText;
          lAttrValues[6].IsValueAssigned = pAttributes.IsFooterTextAssigned;
        }
      }

      // Because of the else-if chain, only the first missing definition, in slot order, is
      // reported, even if several are absent.
      if (lAttrValues[0].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "PublishingPath");
      }
      else if (lAttrValues[1].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "Author");
      }
      else if (lAttrValues[2].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "Company");
      }
      else if (lAttrValues[3].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "Version");
      }
      else if (lAttrValues[4].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "DocumentationMarkupText");
      }
      else if (lAttrValues[5].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "HeaderText");
      }
      else if (lAttrValues[6].AttrDef == null)
      {
        ExceptionUtils.ThrowBoModelMismatchObjTypeNameAttrDefNameNotFound(@"IceNet.Development.Documentation", "FooterText");
      }

      // All seven values go to the base class together, after every definition has been found.
      SetAttrValues(lAttrValues);
    }

    /// <summary>
    /// Builds a fresh set from Id, Name, Description and the object's current attribute values;
    /// each of the seven fields that no definition matches keeps the set's default.
    /// </summary>
    public DocumentationAttributeSet GetAttributes()
    {
      DocumentationAttributeSet ret = new DocumentationAttributeSet();
      AttrValue[] lAttrValues = GetAttrValues();
      ret.Id = Id;
      ret.Name = Name;
      ret.Description = Description;
      // Values belonging to other types or other attribute names are passed over, so extra
      // attributes on the object do not affect the result.
      for (int i = 0; i < lAttrValues.Length; i++)
      {
        if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "PublishingPath")
        {
          // The cast needs Value to be a string or null; any other stored type raises
          // InvalidCastException.
          ret.PublishingPath = (string)lAttrValues[i].Value;
          ret.IsPublishingPathAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "Author")
        {
          ret.Author = (string)lAttrValues[i].Value;
          ret.IsAuthorAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "Company")
        {
          ret.Company = (string)lAttrValues[i].Value;
          ret.IsCompanyAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "Version")
        {
          ret.Version = (string)lAttrValues[i].Value;
          ret.IsVersionAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "DocumentationMarkupText")
        {
          ret.DocumentationMarkupText = (string)lAttrValues[i].Value;
          ret.IsDocumentationMarkupTextAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "HeaderText")
        {
          ret.HeaderText = (string)lAttrValues[i].Value;
          ret.IsHeaderTextAssigned = lAttrValues[i].IsValueAssigned;
        }
        else if (lAttrValues[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrValues[i].AttrDef.Name == "FooterText")
        {
          ret.FooterText = (string)lAttrValues[i].Value;
          ret.IsFooterTextAssigned = lAttrValues[i].IsValueAssigned;
        }
      }
      return ret;
    }

    /// <summary>
    /// Rebuilds the whole attribute table from the given rows and hands the complete list to
    /// SetTableAttrValues in one call.
    /// </summary>
    public void SetTableAttributes(ICollection<DocumentationTableAttributeRow> aTableRows)
    {
      List<AttrValue[]> lAttrValues = new List<AttrValue[]>(aTableRows.Count);
      // For an empty collection no template is fetched and an empty list is passed on.
      if (aTableRows.Count > 0)
      {
        AttrValue[] lTableAttrTemplate = GetTableAttrTemplateRow();
        int[] lPredefinedAttrIndexes = new int[3];
        int lPredefinedAttrCount = 0;
        Dictionary<string, int> lAdditionalAttrIndexes = new Dictionary<string, int>();
        int lAdditionalAttrCount = 0;
        // Records where the three named columns sit in the template row and maps every other
        // column by its definition Id. For example, a template [ItemName, Extra, ItemType,
        // MarkupText] gives the named-column indexes {2, 0, 3} and the map {Extra.Id: 1}.
        for (int i = 0; i < lTableAttrTemplate.Length; i++)
        {
          if (lTableAttrTemplate[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrTemplate[i].AttrDef.Name == "ItemType")
          {
            lPredefinedAttrIndexes[0] = i;
            lPredefinedAttrCount++;
          }
          else if (lTableAttrTemplate[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrTemplate[i].AttrDef.Name == "ItemName")
          {
            lPredefinedAttrIndexes[1] = i;
            lPredefinedAttrCount++;
          }
          else if (lTableAttrTemplate[i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrTemplate[i].AttrDef.Name == "MarkupText")
          {
            lPredefinedAttrIndexes[2] = i;
            lPredefinedAttrCount++;
          }
          else
          {
            lAdditionalAttrIndexes[lTableAttrTemplate[i].AttrDef.Id] = i;
            lAdditionalAttrCount++;
          }
        }
        // Requires exactly three matches; a missing named column, or a duplicated one (a count of
        // 4), is reported as a structure mismatch.
        if (3 != lPredefinedAttrCount)
        {
          ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure(@"IceNet.Development.Documentation", 3, lPredefinedAttrCount);
        }
        foreach (DocumentationTableAttributeRow lTableRow in aTableRows)
        {
          AttrValue[] lNewRow = new AttrValue[lTableAttrTemplate.Length];
          // Each row starts as a copy of the template, so columns the row does not set keep the
          // template's definitions and values.
          Array.Copy(lTableAttrTemplate, lNewRow, lTableAttrTemplate.Length);
          lNewRow[lPredefinedAttrIndexes[0]].IsValueAssigned = lTableRow.IsItemTypeAssigned;
          lNewRow[lPredefinedAttrIndexes[0]].Value = lTableRow.ItemType;
          lNewRow[lPredefinedAttrIndexes[1]].IsValueAssigned = lTableRow.IsItemNameAssigned;
          lNewRow[lPredefinedAttrIndexes[1]].Value = lTableRow.ItemName;
          lNewRow[lPredefinedAttrIndexes[2]].IsValueAssigned = lTableRow.IsMarkupTextAssigned;
          lNewRow[lPredefinedAttrIndexes[2]].Value = lTableRow.MarkupText;
          // A null AdditionalAttributes leaves every extra column as it came from the template.
          if (lTableRow.AdditionalAttributes != null)
          {
            for (int i = 0; i < lTableRow.AdditionalAttributes.Length; i++)
            {
              int lIndex;
              // Extra values are placed by definition Id rather than by their position in the row;
              // an Id that is not a column of the template is reported.
              if (!lAdditionalAttrIndexes.TryGetValue(lTableRow.AdditionalAttributes[i].AttrDef.Id, out lIndex))
              {
                ExceptionUtils.ThrowBoObjectAdditionalTableAttributesMismatch(lTableRow.AdditionalAttributes[i].AttrDef.ObjType.Name, lTableRow.AdditionalAttributes[i].AttrDef.Name);
              }
              lNewRow[lIndex].IsValueAssigned = lTableRow.AdditionalAttributes[i].IsValueAssigned;
              lNewRow[lIndex].Value = lTableRow.AdditionalAttributes[i].Value;

            }
          }

          lAttrValues.Add(lNewRow);
        }
      }
      SetTableAttrValues(lAttrValues);
    }

    /// <summary>
    /// Produces an empty row for callers to fill in: the three named fields keep their defaults,
    /// and AdditionalAttributes holds one unassigned entry per other table column.
    /// </summary>
    public DocumentationTableAttributeRow GetTableAttributesTemplateRow()
    {
      DocumentationTableAttributeRow ret = new DocumentationTableAttributeRow();
      // Uses this object's own type, so table columns a derived type adds show up as additional
      // attributes.
      IAttrDef[] lRowAttrDefs = ObjType.GetAttrDefs(true);
      int lPredefinedAttrCount = 0;
      List<int> lAdditionalAttrIndexes = new List<int>(lRowAttrDefs.Length);
      for (int i = 0; i < lRowAttrDefs.Length; i++)
      {
        IAttrDef lAttrDef = lRowAttrDefs[i];
        // Definitions whose storage type is not Table are ignored entirely.
        if (lAttrDef.StorageType == AttrStorageType.Table)
        {
          if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "ItemType")
          {
            lPredefinedAttrCount++;
          }
          else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "ItemName")
          {
            lPredefinedAttrCount++;
          }
          else if (lAttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lAttrDef.Name == "MarkupText")
          {
            lPredefinedAttrCount++;
          }
          else
          {
            // The index into lRowAttrDefs is stored so that AdditionalAttributes keeps the order
            // the type lists its definitions in.
            lAdditionalAttrIndexes.Add(i);
          }
        }
      }
      if (3 != lPredefinedAttrCount)
      {
        ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure(@"IceNet.Development.Documentation", 3, lPredefinedAttrCount);
      }
      ret.AdditionalAttributes = new AttrValue[lAdditionalAttrIndexes.Count];
      for (int i = 0; i < ret.AdditionalAttributes.Length; i++)
      {
        ret.AdditionalAttributes[i].AttrDef = lRowAttrDefs[lAdditionalAttrIndexes[i]];
        ret.AdditionalAttributes[i].IsValueAssigned = false;
        // Each additional value starts at ModelUtils' default for that column's value type.
        ret.AdditionalAttributes[i].Value = ModelUtils.GetDefaultValue(lRowAttrDefs[lAdditionalAttrIndexes[i]].AttrType.ValueType);
      }
      return ret;
    }

    /// <summary>
    /// Converts the stored table back into rows; an empty table gives an empty list.
    /// </summary>
    public List<DocumentationTableAttributeRow> GetTableAttributes()
    {
      List<AttrValue[]> lTableAttrValues = GetTableAttrValues();
      List<DocumentationTableAttributeRow> ret = new List<DocumentationTableAttributeRow>(lTableAttrValues.Count);
      if (lTableAttrValues.Count > 0)
      {
        int[] lPredefinedAttrIndexes = new int[3];
        int lPredefinedAttrCount = 0;
        List<int> lAdditionalAttrIndexes = new List<int>(lTableAttrValues[0].Length - 3);
        int lAdditionalAttrCount = 0;
        // Column positions are found only from the first row and then applied to every row, so all
        // rows are taken to share the first row's column order.
        for (int i = 0; i < lTableAttrValues[0].Length; i++)
        {
          if (lTableAttrValues[0][i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrValues[0][i].AttrDef.Name == "ItemType")
          {
            lPredefinedAttrIndexes[0] = i;
            lPredefinedAttrCount++;
          }
          else if (lTableAttrValues[0][i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrValues[0][i].AttrDef.Name == "ItemName")
          {
            lPredefinedAttrIndexes[1] = i;
            lPredefinedAttrCount++;
          }
          else if (lTableAttrValues[0][i].AttrDef.ObjType.Name == @"IceNet.Development.Documentation" && lTableAttrValues[0][i].AttrDef.Name == "MarkupText")
          {
            lPredefinedAttrIndexes[2] = i;
            lPredefinedAttrCount++;
          }
          else
          {
            lAdditionalAttrIndexes.Add(i);
            lAdditionalAttrCount++;
          }
        }
        if (3 != lPredefinedAttrCount)
        {
          // The same rule of exactly three named columns as in SetTableAttributes applies, checked
          // before any row is converted.
          ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure(@"IceNet.Development.Documentation", 3, lPredefinedAttrCount);
        }
        foreach (AttrValue[] lRow in lTableAttrValues)
        {
          DocumentationTableAttributeRow lNewRow = new DocumentationTableAttributeRow();
          lNewRow.ItemType = (string)lRow[lPredefinedAttrIndexes[0]].Value;
          lNewRow.IsItemTypeAssigned = lRow[lPredefinedAttrIndexes[0]].IsValueAssigned;
          lNewRow.ItemName = (string)lRow[lPredefinedAttrIndexes[1]].Value;
          lNewRow.IsItemNameAssigned = lRow[lPredefinedAttrIndexes[1]].IsValueAssigned;
          lNewRow.MarkupText = (string)lRow[lPredefinedAttrIndexes[2]].Value;
          lNewRow.IsMarkupTextAssigned = lRow[lPredefinedAttrIndexes[2]].IsValueAssigned;
          lNewRow.AdditionalAttributes = new AttrValue[lAdditionalAttrCount];
          for (int i = 0; i < lAdditionalAttrCount; i++)
          {
            // Extra columns are copied in column order, with their definitions, so the result can
            // be passed back to SetTableAttributes, which matches them by definition Id.
            lNewRow.AdditionalAttributes[i] = lRow[lAdditionalAttrIndexes[i]];
          }
          ret.Add(lNewRow);
        }
      }
      return ret;
    }

    /// <summary>
    /// The getter yields null when no logo relationship exists and the related object cast to IFile
    /// when exactly one exists; more than one is reported as a cardinality error.
    /// </summary>
    public IFile DocumentationLogo //reference
    {
      get
      {
        IFile lRet = null;
        IRelationship[] lRelationships = GetRelationships("IceNet.Development.DocumentationLogo", RelDirection.Forward);
        if (lRelationships.Length == 1)
        {
          lRet = lRelationships[0].ObjectTo.Cast<IFile>();
        }
        else if (lRelationships.Length > 1)
        {
          ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "Core.File", "IceNet.Development.DocumentationLogo", RelDirection.Forward);
        }

        return lRet;
      }
      set
      {
        // The existing link is destroyed before a new one is created, so at most one logo
        // relationship remains; when there are several, the error is raised before any change is
        // made.
        IRelType lRelType = Repository.GetRelTypeByName("IceNet.Development.DocumentationLogo");
        IRelationship[] lRelationships = GetRelationships(@"IceNet.Development.DocumentationLogo", RelDirection.Forward);
        if (lRelationships.Length == 1)
        {
          lRelationships[0].Destroy();
        }
        else if (lRelationships.Length > 1)
        {
          ExceptionUtils.ThrowBoRelationshipCardinalityMoreThanOneReference(Id, ObjType.Name, "Core.File", "IceNet.Development.DocumentationLogo", RelDirection.Forward);
        }

        // Assigning null only removes the current link.
        if (value != null)
        {
          lRelType.CreateRelationship(this, value, "");
        }
      }
    }


    /// <summary>
    /// Returns the packages in the order GetRelationships gives the forward relationships; a new
    /// array is built on each read, so changing it does not change the links.
    /// </summary>
    public IModelingPackage[] DocumentedPackages
    {
      get
      {
        IRelationship[] lRelationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Forward);
        IModelingPackage[] lRet = new IModelingPackage[lRelationships.Length];
        for(int i = 0; i < lRelationships.Length; i++)
        {
          lRet[i] = lRelationships[i].ObjectTo.Cast<IModelingPackage>();
        }
        return lRet;
      }
    }

    /// <summary>
    /// No duplicate check is done: adding the same package twice creates two relationships, and
    /// both then appear in DocumentedPackages.
    /// </summary>
    public IRelationship AddDocumentedPackages(IModelingPackage pItem)
    {
      return Repository.GetRelTypeByName("IceNet.Development.DocumentedPackages").CreateRelationship(this, pItem, "");
    }

    public IRelationship InsertDocumentedPackages(int index, IModelingPackage pItem)
    {
      IRelationship ret = Repository.GetRelTypeByName("IceNet.Development.DocumentedPackages").CreateRelationship(this, pItem, "");
      // The relationship is created first and then moved to the requested position among the
      // object's forward relationships.
      SetRelationshipIndex(RelDirection.Forward, ret, index);
      return ret;
    }

    /// <summary>
    /// Every relationship whose target has the same Id as pItem is destroyed, and the count is
    /// returned, so duplicates added by AddDocumentedPackages are all removed; 0 means none
    /// matched.
    /// </summary>
    public int RemoveDocumentedPackages(IModelingPackage pItem)
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Forward);
      int ret = 0;
      foreach (IRelationship lRelationship in lRelationships)
      {
        if (lRelationship.ObjectTo.Id == pItem.Id)
        {
          lRelationship.Destroy();
          ret++;
        }
      }
      return ret;
    }

    /// <summary>
    /// Destroys each forward relationship of this type, leaving the linked packages themselves in
    /// place.
    /// </summary>
    public void ClearDocumentedPackages()
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Forward);
      foreach (IRelationship lRelationship in lRelationships)
      {
        lRelationship.Destroy();
      }
    }

    public bool ContainsDocumentedPackages(IModelingPackage pItem)
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.DocumentedPackages", RelDirection.Forward);
      foreach (IRelationship lRelationship in lRelationships)
      {
        // Matching is by Id, not by reference, so a different instance that represents the same
        // package is found.
        if (lRelationship.ObjectTo.Id == pItem.Id)
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Overview charts use the same pattern as DocumentedPackages, with the OverviewCharts
    /// relationship type and IChart targets.
    /// </summary>
    public IChart[] OverviewCharts
    {
      get
      {
        IRelationship[] lRelationships = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward);
        IChart[] lRet = new IChart[lRelationships.Length];
        for(int i = 0; i < lRelationships.Length; i++)
        {
          lRet[i] = lRelationships[i].ObjectTo.Cast<IChart>();
        }
        return lRet;
      }
    }

    public IRelationship AddOverviewCharts(IChart pItem)
    {
      return Repository.GetRelTypeByName("IceNet.Development.OverviewCharts").CreateRelationship(this, pItem, "");
    }

    public IRelationship InsertOverviewCharts(int index, IChart pItem)
    {
      // As with packages, the chart is linked first and then moved to the index.
      IRelationship ret = Repository.GetRelTypeByName("IceNet.Development.OverviewCharts").CreateRelationship(this, pItem, "");
      SetRelationshipIndex(RelDirection.Forward, ret, index);
      return ret;
    }

    /// <summary>
    /// Removes every link to a chart with pItem's Id and returns how many were destroyed.
    /// </summary>
    public int RemoveOverviewCharts(IChart pItem)
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward);
      int ret = 0;
      foreach (IRelationship lRelationship in lRelationships)
      {
        if (lRelationship.ObjectTo.Id == pItem.Id)
        {
          lRelationship.Destroy();
          ret++;
        }
      }
      return ret;
    }

    public void ClearOverviewCharts()
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward);
      foreach (IRelationship lRelationship in lRelationships)
      {
        lRelationship.Destroy();
      }
    }

    public bool ContainsOverviewCharts(IChart pItem)
    {
      IRelationship[] lRelationships = GetRelationships("IceNet.Development.OverviewCharts", RelDirection.Forward);
      foreach (IRelationship lRelationship in lRelationships)
      {
        // Matches a chart by Id, just as ContainsDocumentedPackages does.
        if (lRelationship.ObjectTo.Id == pItem.Id)
        {
          return true;
        }
      }
      return false;
    }

    #endregion


  }
}
