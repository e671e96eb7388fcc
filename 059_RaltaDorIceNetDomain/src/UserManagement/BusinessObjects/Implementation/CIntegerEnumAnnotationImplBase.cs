/*
 * Converts an integer-enum annotation between typed attribute sets or table rows and the generic
 * attribute storage of CObjectImplBase. The scalar Id, Name and Description follow the same
 * partial-update rules as other annotations. Each table row holds an IntegerValue column and an
 * EnumValue column, plus any additional table attributes of the object type. Each table method
 * finds those two columns by object type name and attribute name, and reports a structure mismatch
 * through ExceptionUtils when the count is not two. Template rows from
 * GetTableAttributesTemplateRow show callers which additional attributes a row may carry for
 * SetTableAttributes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Linq;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk.Model;

namespace RaltaDor.IceNet.Domain.UserManagement.BusinessObjects.Implementation
{
    public abstract class CIntegerEnumAnnotationImplBase 
    : CObjectImplBase
    , IIntegerEnumAnnotationBase
    {
        public CIntegerEnumAnnotationImplBase( IRepository pRepository, IObjectImpl pObject )
        : base( pRepository, pObject )
        {}

        /// <summary>
        /// A non-empty Id must match this object's Id; an empty Name or a null Description keeps
        /// the current value, while an empty Description replaces it.
        /// </summary>
        public void SetAttributes( IntegerEnumAnnotationAttributeSet pAttributes )
        {
            if ( !string.IsNullOrEmpty( pAttributes.Id ) && ( pAttributes.Id != this.Id ) ) {
                ExceptionUtils.ThrowBoObjectIdMismatchOnAttrUpdate( this.Id, pAttributes.Id );
            }

            if ( ( !string.IsNullOrEmpty( pAttributes.Name ) ) && ( this.Name != pAttributes.Name ) ) {
                this.Name = pAttributes.Name;
            }
            if (( null != pAttributes.Description ) && ( this.Description != pAttributes.Description )) {
                this.Description = pAttributes.Description;
            }


            var lTypeValues = new AttrValue[0];
            var objType = Repository.GetObjTypeByName( "IceNet.UserManagement.IntegerEnumAnnotation" );
            var lAttrDefs = objType.GetAttrDefs( true );

            SetAttrValues( lTypeValues );
        }

        /// <summary>
        /// Returns a new set holding the current Id, Name and Description.
        /// </summary>
        public IntegerEnumAnnotationAttributeSet GetAttributes()
        {
            var lResult = new IntegerEnumAnnotationAttributeSet();
            var lTypeValues = GetAttrValues();

            lResult.Id = this.Id;
            lResult.Name = this.Name;
            lResult.Description = this.Description;

            return lResult;
        }

        /// <summary>
        /// Turns typed rows into AttrValue arrays laid out like the stored table's template row,
        /// then hands the whole list to SetTableAttrValues in one call.
        /// </summary>
        public void SetTableAttributes( ICollection<IntegerEnumAnnotationTableAttributeRow> aTableRows )
        {
            var lTableValues = new List<AttrValue[]>( aTableRows.Count );

            // An empty collection skips the template lookup and the structure check and passes an
            // empty list on.
            if ( aTableRows.Count > 0 ) {
                var lTableTemplateRow = GetTableAttrTemplateRow();
                var lAttrsTemplateDict = new Dictionary<string, int>();
                // Both indices start at 0 and can be relied on only after the count check below
                // confirms that both columns were found.
                var lIndexOfIntegerValueColumn = 0;
                var lIndexOfEnumValueColumn = 0;
                var lFoundAttrColNum = 0;
                var lAdditionalAttrsColNum = 0;
                // Example: a template of IntegerValue, Note, EnumValue, Tag gives integer index 0,
                // enum index 2, a dictionary mapping the definition Ids of Note and Tag to 1 and
                // 3, and a found count of 2.
                for ( int i = 0; i < lTableTemplateRow.Length; ++i ) {
                    if ( ( lTableTemplateRow[i].AttrDef.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lTableTemplateRow[i].AttrDef.Name == "IntegerValue" ) ) {
                        lIndexOfIntegerValueColumn = i;
                        ++lFoundAttrColNum;
                        continue;
                    }
                    if ( ( lTableTemplateRow[i].AttrDef.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lTableTemplateRow[i].AttrDef.Name == "EnumValue" ) ) {
                        lIndexOfEnumValueColumn = i;
                        ++lFoundAttrColNum;
                        continue;
                    }
                    // Every other column is keyed by its attribute definition Id, so additional
                    // values are placed by definition rather than by position.
                    lAttrsTemplateDict[lTableTemplateRow[i].AttrDef.Id] = i;
                    ++lAdditionalAttrsColNum;
                }
                if ( 2 != lFoundAttrColNum ) {
                    ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure( "IceNet.UserManagement.IntegerEnumAnnotation", 2, lFoundAttrColNum );
                }

                foreach ( var lTableRow in aTableRows ) {
                    // Each row starts from the template row, so any column the caller does not set
                    // keeps the template's definition and value.
                    var lValues = new AttrValue[lTableTemplateRow.Length];
                    System.Array.Copy( lTableTemplateRow, lValues, lTableTemplateRow.Length );
                    {
                        // The assigned flag is copied along with the value, so a row can carry an
                        // explicitly unassigned integer or enum.
                        lValues[lIndexOfIntegerValueColumn].IsValueAssigned = lTableRow.IsIntegerValueAssigned;
                        lValues[lIndexOfIntegerValueColumn].Value = lTableRow.IntegerValue;
                    }
                    {
                        lValues[lIndexOfEnumValueColumn].IsValueAssigned = lTableRow.IsEnumValueAssigned;
                        lValues[lIndexOfEnumValueColumn].Value = lTableRow.EnumValue;
                    }

                    // A null AdditionalAttributes array leaves all extra columns as they are in
                    // the template. Each supplied value must name a definition present in the
                    // template; otherwise ExceptionUtils reports the mismatch with the value's
                    // object type and attribute name.
                    if ( null != lTableRow.AdditionalAttributes ) {
                        for ( int i = 0; i < lTableRow.AdditionalAttributes.Length; ++i ) {
                            int lColIndexInTemplate;
                            if ( !lAttrsTemplateDict.TryGetValue( lTableRow.AdditionalAttributes[i].AttrDef.Id, out lColIndexInTemplate ) ) {
                                ExceptionUtils.ThrowBoObjectAdditionalTableAttributesMismatch( lTableRow.AdditionalAttributes[i].AttrDef.ObjType.Name, lTableRow.AdditionalAttributes[i].AttrDef.Name );
                            }
                            lValues[lColIndexInTemplate].IsValueAssigned = lTableRow.AdditionalAttributes[i].IsValueAssigned;
                            lValues[lColIndexInTemplate].Value = lTableRow.AdditionalAttributes[i].Value;
                        }
                    }
                    lTableValues.Add( lValues );
                }
            }

            SetTableAttrValues( lTableValues );
        }

        /// <summary>
        /// Builds an empty row describing the extra table columns. It scans the object type's
        /// attribute definitions (GetAttrDefs with true), keeps only table-stored ones and sets
        /// aside IntegerValue and EnumValue. Every remaining definition gets an unassigned
        /// AttrValue holding the default for its value type.
        /// </summary>
        public IntegerEnumAnnotationTableAttributeRow GetTableAttributesTemplateRow()
        {
            var lResult = new IntegerEnumAnnotationTableAttributeRow();
            IAttrDef[] lAttrs = ObjType.GetAttrDefs( true );

            int lFoundAttrColNum = 0;
            var lAdditionalAttrsIndexes = new List<int>( lAttrs.Length );
            for ( int i = 0; i < lAttrs.Length; ++i ) {
                IAttrDef lAttr = lAttrs[i];
                if ( AttrStorageType.Table != lAttr.StorageType ) {
                    continue;
                }
                if ( ( lAttr.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lAttr.Name == "IntegerValue" ) ) {
                    ++lFoundAttrColNum;
                    continue;
                }
                if ( ( lAttr.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lAttr.Name == "EnumValue" ) ) {
                    ++lFoundAttrColNum;
                    continue;
                }
                // The indexes point into the full definition array, so the extras keep their
                // definition order.
                lAdditionalAttrsIndexes.Add( i );
            }
            if ( 2 != lFoundAttrColNum ) {
                ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure( "IceNet.UserManagement.IntegerEnumAnnotation", 2, lFoundAttrColNum );
            }

            lResult.AdditionalAttributes = new AttrValue[lAdditionalAttrsIndexes.Count];
            for ( int i = 0; i < lResult.AdditionalAttributes.Length; ++i ) {
                lResult.AdditionalAttributes[i].AttrDef = lAttrs[lAdditionalAttrsIndexes[i]];
                lResult.AdditionalAttributes[i].IsValueAssigned = false;
                lResult.AdditionalAttributes[i].Value = ModelUtils.GetDefaultValue( lAttrs[lAdditionalAttrsIndexes[i]].AttrType.ValueType );
            }

            return lResult;
        }

        /// <summary>
        /// Reads the stored table and splits every row into typed IntegerValue and EnumValue
        /// fields, with the remaining columns going to AdditionalAttributes; an empty table yields
        /// an empty list without any structure check.
        /// </summary>
        public List<IntegerEnumAnnotationTableAttributeRow> GetTableAttributes()
        {
            List<AttrValue[]> lTableValues = GetTableAttrValues();
            var lTableRows = new List<IntegerEnumAnnotationTableAttributeRow>( lTableValues.Count );
            if ( lTableValues.Count > 0 ) {
                var lIndexOfIntegerValueColumn = 0;
                var lIndexOfEnumValueColumn = 0;
                var lFoundAttrColNum = 0;
                // Column positions are worked out from the first row only and then applied to
                // every row, so all rows must share that layout.
                var lAdditionalAttrsIndexes = new List<int>( lTableValues[0].Length - 2 );
                for ( int i = 0; i < lTableValues[0].Length; ++i ) {
                    if ( ( lTableValues[0][i].AttrDef.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lTableValues[0][i].AttrDef.Name == "IntegerValue" ) ) {
                        lIndexOfIntegerValueColumn = i;
                        ++lFoundAttrColNum;
                        continue;
                    }
                    if ( ( lTableValues[0][i].AttrDef.ObjType.Name == "IceNet.UserManagement.IntegerEnumAnnotation" ) && ( lTableValues[0][i].AttrDef.Name == "EnumValue" ) ) {
                        lIndexOfEnumValueColumn = i;
                        ++lFoundAttrColNum;
                        continue;
                    }
                    lAdditionalAttrsIndexes.Add( i );
                }
                if ( 2 != lFoundAttrColNum ) {
                    ExceptionUtils.ThrowBoModelMismatchObjectTableAttributeStructure( "IceNet.UserManagement.IntegerEnumAnnotation", 2, lFoundAttrColNum );
                }

                foreach ( var lTableValuesRow in lTableValues ) {
                    var lTableRow = new IntegerEnumAnnotationTableAttributeRow();
                    // The stored values are cast to Int64 and String, so these two columns must
                    // hold values of those types.
                    lTableRow.IntegerValue = (System.Int64) lTableValuesRow[lIndexOfIntegerValueColumn].Value;
                    lTableRow.IsIntegerValueAssigned = lTableValuesRow[lIndexOfIntegerValueColumn].IsValueAssigned;
                    lTableRow.EnumValue = (System.String) lTableValuesRow[lIndexOfEnumValueColumn].Value;
                    lTableRow.IsEnumValueAssigned = lTableValuesRow[lIndexOfEnumValueColumn].IsValueAssigned;
                    lTableRow.AdditionalAttributes = new AttrValue[lAdditionalAttrsIndexes.Count];
                    for ( int i = 0; i < lAdditionalAttrsIndexes.Count; ++i ) {
                        // Extra columns keep the order they have in the stored row.
                        lTableRow.AdditionalAttributes[i] = lTableValuesRow[lAdditionalAttrsIndexes[i]];
                    }
                    lTableRows.Add( lTableRow );
                }
            }
            return lTableRows;
        }
    }
}
