/*
 * Two plain data holders with no behavior: AttributeInfo describes an attribute's column and
 * definition metadata, and Attribute carries one value with its ids.
 */
using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Analytics.DataWarehouse
{
   public class AttributeInfo
   {
      public string Name;
      public string SqlType;
      public string AttrDefName;
      public string AttrDefFullName;
      public string AttrDefId;
      public AttrValueType ValueType;
      public AttrStorageType StorageType;
   }

   public class Attribute
   {
      public long Id;
      /// <summary>
      /// Held as an int here, whereas AttributeInfo.AttrDefId is a string.
      /// </summary>
      public int AttrDefId;
      public object Value;
   }
}
