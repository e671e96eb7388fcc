/*
 * Part of the desktop data service that answers the relationship-type 'extended' flag and the
 * attribute-definition 'indexed' flag with fixed replies, and classifies annotation targets.
 * Annotation targets are sorted by kind and traced back to their owning package. The nested Cvt
 * class holds static converters between the model or domain types, written fully qualified here,
 * and the unqualified service types. The enum converters map member by member and throw for values
 * they do not know. The value converters turn attribute values into service strings and back, and
 * the object, relationship and folder converters copy model fields into service info records.
 */
namespace RaltaDor.IceNet.Client.Studio.WebProxy
{
    using System;

    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Core.Model.File;
    using RaltaDor.IceNet.Domain.Development.BusinessObjects;
    using RaltaDor.IceNet.Domain.Development.Service;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Client.Studio.WebProxy;

    public partial class CDesktopServiceImpl : FileBasedServiceImplBase, IDataService
    {
        /// <summary>
        /// Ignores both arguments, logs a not-serviced result and reports failure with false, so
        /// the flag can never be changed through this call.
        /// </summary>
        public bool RelTypeSetExtended(string relTypeId, bool isExtended)
        {
            LogWebServiceResult(false, false, "RelTypeSetExtended - The method is not serviced.");
            return false;
        }

        /// <summary>
        /// Never looks up objAttrDefId: every id, known or not, gets isIndexed = false and a true
        /// return, meaning the query itself succeeded.
        /// </summary>
        public bool ObjAttrDefGetIndexed(string objAttrDefId, out bool isIndexed)
        {
            isIndexed = false;
            return true;
        }

        /// <summary>
        /// Always logs and returns false without storing anything, so a later ObjAttrDefGetIndexed
        /// still reports false.
        /// </summary>
        public bool ObjAttrDefSetIndexed(string objAttrDefId, bool isIndexed)
        {
            LogWebServiceResult(false, false, "ObjAttrDefSetIndexed - The method is not serviced.");
            return false;
        }

        /// <summary>
        /// As for object attribute definitions, any relAttrDefId is answered with isIndexed = false
        /// and a true return value.
        /// </summary>
        public bool RelAttrDefGetIndexed(string relAttrDefId, out bool isIndexed)
        {
            isIndexed = false;
            return true;
        }

        /// <summary>
        /// Like ObjAttrDefSetIndexed, this logs the not-serviced message and returns false; the
        /// flag reported by RelAttrDefGetIndexed stays false.
        /// </summary>
        public bool RelAttrDefSetIndexed(string relAttrDefId, bool isIndexed)
        {
            LogWebServiceResult(false, false, "RelAttrDefSetIndexed - The method is not serviced.");
            return false;
        }

        /// <summary>
        /// The checks run in a fixed order and the first interface that matches wins, so an object
        /// implementing both IPackage and IObjType is classed as Package. Moving a branch changes
        /// the result for such objects. A null target fails every is test and reaches the else
        /// branch, where GetType() throws NullReferenceException rather than ArgumentException.
        /// </summary>
        internal static AnnotationTargetType ResolveAnnotationTargetType(IAnnotationTarget annotationTarget)
        {
            if (annotationTarget is IPackage)
            {
                return AnnotationTargetType.Package;
            }
            else if (annotationTarget is IAttrType)
            {
                return AnnotationTargetType.AttrType;
            }
            else if (annotationTarget is IObjType)
            {
                return AnnotationTargetType.ObjType;
            }
            else if (annotationTarget is IRelType)
            {
                return AnnotationTargetType.RelType;
            }
            else if (annotationTarget is IAttrDef)
            {
                // IAttrDef is the object-side attribute definition, so it maps to ObjAttrDef, not
                // to a plain AttrDef kind.
                return AnnotationTargetType.ObjAttrDef;
            }
            else if (annotationTarget is IRelAttrDef)
            {
                return AnnotationTargetType.RelAttrDef;
            }
            else
            {
                throw new ArgumentException("Unsupported annotation target type " + annotationTarget.GetType().Name);
            }
        }

        /// <summary>
        /// Classification goes through ResolveAnnotationTargetType, so an unsupported target throws
        /// ArgumentException instead of returning false. Example: allowedTypes { Package, ObjType }
        /// with an IRelType target resolves to RelType, IndexOf gives -1, and the result is false.
        /// A null allowedTypes array makes Array.IndexOf throw ArgumentNullException.
        /// </summary>
        internal static bool IsValidAnnotationTarget(IAnnotationTarget annotationTarget, AnnotationTargetType[] allowedTypes)
        {
            var type = ResolveAnnotationTargetType(annotationTarget);
            var index = Array.IndexOf(allowedTypes, type);
            return index != -1;
        }

        /// <summary>
        /// Tests the interfaces in the same order as ResolveAnnotationTargetType, so both methods
        /// agree on the kind of a target that implements several. Definitions have no Package of
        /// their own and reach it through their owning type. A null target fails every cast, and
        /// GetType() in the final throw raises NullReferenceException.
        /// </summary>
        internal static IPackage GetPackageFromAnnotationTarget(IAnnotationTarget target)
        {
            var package = target as IPackage;
            if (package != null)
            {
                return package;
            }
            var attrType = target as IAttrType;
            if (attrType != null)
            {
                return attrType.Package;
            }
            var objType = target as IObjType;
            if (objType != null)
            {
                return objType.Package;
            }
            var relType = target as IRelType;
            if (relType != null)
            {
                return relType.Package;
            }
            var attrDef = target as IAttrDef;
            if (attrDef != null)
            {
                // The package of an object attribute definition is taken from its ObjType; a null
                // ObjType would throw NullReferenceException here.
                return attrDef.ObjType.Package;
            }
            var relAttrDef = target as IRelAttrDef;
            if (relAttrDef != null)
            {
                // The package of a relationship attribute definition comes through its RelType in
                // the same way.
                return relAttrDef.RelType.Package;
            }
            throw new ArgumentException("Unsupported annotation target of type " + target.GetType().Name);
        }

        #region inner
        /// <summary>
        /// Конвертер сервера приложений
        /// </summary>
        public static class Cvt
        {
            /// <summary>
            /// Конвертировать тип направление связи из модели в сервис
            /// </summary>
            public static Direction DirectionMd2Ws(RaltaDor.IceNet.Core.Model.Direction direction)
            {
                // This start value only satisfies definite assignment and is never returned,
                // because every unmatched input reaches the throwing default. The other enum
                // converters below follow the same pattern.
                Direction ws_direction = Direction.From;
                switch(direction)
                {
                    case RaltaDor.IceNet.Core.Model.Direction.From:
                        ws_direction = Direction.From;
                        break;
                    case RaltaDor.IceNet.Core.Model.Direction.To:
                        ws_direction = Direction.To;
                        break;
                    default:
                        // Any model value other than From and To, such as a member added later or
                        // an integer cast to the enum, fails here with ApplicationException.
                        throw new ApplicationException("DirectionMd2Ws: value type mismatch");
                }
                return ws_direction;
            }
            /// <summary>
            /// Конвертировать тип направление связи из сервиса в модель
            /// </summary>
            public static RaltaDor.IceNet.Core.Model.Direction DirectionWs2Md(Direction direction)
            {
                RaltaDor.IceNet.Core.Model.Direction direct = RaltaDor.IceNet.Core.Model.Direction.From;
                switch (direction)
                {
                    case Direction.From:
                        direct = RaltaDor.IceNet.Core.Model.Direction.From;
                       break;
                    case Direction.To:
                        direct = RaltaDor.IceNet.Core.Model.Direction.To;
                        break;
                    default:
                        // Matches DirectionMd2Ws in reverse, so From and To survive a round trip
                        // unchanged.
                        throw new ApplicationException("DirectionWs2Md: value type mismatch");
                }
                return direct;
            }
            /// <summary>
            /// Конвертировать тип направление связи по иерархии из модели в сервис
            /// </summary>
            public static RelDirection RelDirectionMd2Ws(RaltaDor.IceNet.Core.Model.RelDirection direction)
            {
                RelDirection ws_direction = RelDirection.Forward;
                switch (direction)
                {
                    case RaltaDor.IceNet.Core.Model.RelDirection.Forward:
                        ws_direction = RelDirection.Forward;
                        break;
                    case RaltaDor.IceNet.Core.Model.RelDirection.Reverse:
                        ws_direction = RelDirection.Reverse;
                        break;
                    default:
                        // Only Forward and Reverse are mapped; a hierarchy direction outside these
                        // two throws.
                        throw new ApplicationException("RelDirectionMd2Ws: value type mismatch");
                }
                return ws_direction;
            }
            /// <summary>
            /// Конвертировать тип направления связи по иерархии из сервиса в модель
            /// </summary>
            public static RaltaDor.IceNet.Core.Model.RelDirection RelDirectionWs2Md(RelDirection direction)
            {
                RaltaDor.IceNet.Core.Model.RelDirection direct = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
                switch (direction)
                {
                    case RelDirection.Forward:
                        direct = RaltaDor.IceNet.Core.Model.RelDirection.Forward;
                        break;
                    case RelDirection.Reverse:
                        direct = RaltaDor.IceNet.Core.Model.RelDirection.Reverse;
                        break;
                    default:
                        throw new ApplicationException("RelDirectionWs2Md: value type mismatch");
                }
                return direct;
            }
            /// <summary>
            /// Конвертировать тип представления атрибута из модели в сервис
            /// </summary>
            /// <returns>AttrValueType</returns>
            public static AttrValueType AttrValueTypeMd2Ws(RaltaDor.IceNet.Core.Model.AttrValueType attrValueType)
            {
                // The six value kinds map by name; AttrValueTypeWs2Md mirrors the same six, so a
                // kind added to one enum must be added to both switches or it throws.
                AttrValueType r_attrValueType = AttrValueType.String;
                switch (attrValueType)
                {
                    case RaltaDor.IceNet.Core.Model.AttrValueType.String:
                        r_attrValueType = AttrValueType.String;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrValueType.Enum:
                        r_attrValueType = AttrValueType.Enum;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrValueType.Bool:
                        r_attrValueType = AttrValueType.Bool;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrValueType.Integer:
                        r_attrValueType = AttrValueType.Integer;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrValueType.Real:
                        r_attrValueType = AttrValueType.Real;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrValueType.DateTime:
                        r_attrValueType = AttrValueType.DateTime;
                        break;
                    default:
                        // The exception text names ConvertModelAttrValueType rather than this
                        // method, so search for that string when tracing it in logs.
                        throw new ApplicationException("ConvertModelAttrValueType: value type mismatch");
                }
                return r_attrValueType;
            }
            /// <summary>
            /// Конвертировать тип представления атрибута из сервиса в модель
            /// </summary>
            /// <returns>AttrValueType</returns>
            public static RaltaDor.IceNet.Core.Model.AttrValueType AttrValueTypeWs2Md(AttrValueType attrValueType)
            {
                RaltaDor.IceNet.Core.Model.AttrValueType r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.String;
                switch (attrValueType)
                {
                    case AttrValueType.String:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.String;
                        break;
                    case AttrValueType.Enum:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Enum;
                        break;
                    case AttrValueType.Bool:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Bool;
                        break;
                    case AttrValueType.Integer:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Integer;
                        break;
                    case AttrValueType.Real:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.Real;
                        break;
                    case AttrValueType.DateTime:
                        r_attrValueType = RaltaDor.IceNet.Core.Model.AttrValueType.DateTime;
                        break;
                    default:
                        throw new ApplicationException("ConvertWebServiceAttrValueType: value type mismatch");
                }
                return r_attrValueType;
            }
            /// <summary>
            /// Конвертировать тип хранения атрибута из модели в сервис
            /// </summary>
            /// <returns>AttrStorageType</returns>
            public static AttrStorageType AttrStorageTypeMd2Ws(RaltaDor.IceNet.Core.Model.AttrStorageType attrStorageType)
            {
                // Standard, Bulk and Table are the only storage kinds mapped in either direction;
                // anything else throws ApplicationException.
                AttrStorageType r_attrStorageType = AttrStorageType.Standard;
                switch (attrStorageType)
                {
                    case RaltaDor.IceNet.Core.Model.AttrStorageType.Standard:
                        r_attrStorageType = AttrStorageType.Standard;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk:
                        r_attrStorageType = AttrStorageType.Bulk;
                        break;
                    case RaltaDor.IceNet.Core.Model.AttrStorageType.Table:
                        r_attrStorageType = AttrStorageType.Table;
                        break;
                    default:
                        throw new ApplicationException("ConvertModelAttrStorageType: storage type mismatch");
                }
                return r_attrStorageType;
            }
            /// <summary>
            /// Конвертировать тип хранения атрибута из сервиса в модель
            /// </summary>
            /// <returns>AttrStorageType</returns>
            public static RaltaDor.IceNet.Core.Model.AttrStorageType AttrStorageTypeWs2Md(AttrStorageType attrStorageType)
            {
                RaltaDor.IceNet.Core.Model.AttrStorageType r_attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;
                switch (attrStorageType)
                {
                    case AttrStorageType.Standard:
                        r_attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Standard;
                        break;
                    case AttrStorageType.Bulk:
                        r_attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Bulk;
                        break;
                    case AttrStorageType.Table:
                        r_attrStorageType = RaltaDor.IceNet.Core.Model.AttrStorageType.Table;
                        break;
                    default:
                        throw new ApplicationException("ConvertWebServiceAttrStorageType: storage type mismatch");
                }
                return r_attrStorageType;
            }
            /// <summary>
            /// Конвертировать тип кардинальности связи из модели в сервис
            /// </summary>
            public static Cardinality CardinalityMd2Ws(RaltaDor.IceNet.Core.Model.Cardinality card)
            {
                // C1 is only the definite-assignment start value; Aggregation and the four
                // multiplicities are each mapped explicitly, and an unknown value throws.
                Cardinality r_card = Cardinality.C1;
                switch (card)
                {
                    case RaltaDor.IceNet.Core.Model.Cardinality.Aggregation:
                        r_card = Cardinality.Aggregation;
                        break;
                    case RaltaDor.IceNet.Core.Model.Cardinality.C1:
                        r_card = Cardinality.C1;
                        break;
                    case RaltaDor.IceNet.Core.Model.Cardinality.C0_1:
                        r_card = Cardinality.C0_1;
                        break;
                    case RaltaDor.IceNet.Core.Model.Cardinality.C0_n:
                        r_card = Cardinality.C0_n;
                        break;
                    case RaltaDor.IceNet.Core.Model.Cardinality.C1_n:
                        r_card = Cardinality.C1_n;
                        break;
                    default:
                        throw new ApplicationException("ConvertCardinalityMd2Ws mismatch");
                }
                return r_card;
            }
            /// <summary>
            /// Конвертировать тип кардинальности связи из сервиса в модель
            /// </summary>
            public static RaltaDor.IceNet.Core.Model.Cardinality CardinalityWs2Md(Cardinality card)
            {
                // Reverse of CardinalityMd2Ws, so all five members survive a round trip.
                RaltaDor.IceNet.Core.Model.Cardinality r_card = RaltaDor.IceNet.Core.Model.Cardinality.C1;
                switch (card)
                {
                    case Cardinality.Aggregation:
                        r_card = RaltaDor.IceNet.Core.Model.Cardinality.Aggregation;
                        break;
                    case Cardinality.C1:
                        r_card = RaltaDor.IceNet.Core.Model.Cardinality.C1;
                        break;
                    case Cardinality.C0_1:
                        r_card = RaltaDor.IceNet.Core.Model.Cardinality.C0_1;
                        break;
                    case Cardinality.C0_n:
                        r_card = RaltaDor.IceNet.Core.Model.Cardinality.C0_n;
                        break;
                    case Cardinality.C1_n:
                        r_card = RaltaDor.IceNet.Core.Model.Cardinality.C1_n;
                        break;
                    default:
                        throw new ApplicationException("ConvertCardinalityWs2Md mismatch");
                }
                return r_card;
            }
            /// <summary>
            /// Конвертировать тип описываемого элемента из Development в сервис
            /// </summary>
            public static DocumentableItemType DocumentableItemTypeDev2Ws(RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType itemType)
            {
                // Package is only the start value here, because the default case throws.
                DocumentableItemType r_ItemType = DocumentableItemType.Package;
                switch (itemType)
                {
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.AttrType:
                        r_ItemType = DocumentableItemType.AttrType;
                        break;
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjAttrDef:
                        r_ItemType = DocumentableItemType.ObjAttrDef;
                        break;
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjType:
                        r_ItemType = DocumentableItemType.ObjType;
                        break;
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package:
                        r_ItemType = DocumentableItemType.Package;
                        break;
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelAttrDef:
                        r_ItemType = DocumentableItemType.RelAttrDef;
                        break;
                    case RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelType:
                        r_ItemType = DocumentableItemType.RelType;
                        break;
                    default:
                        // Throws a plain Exception, not ApplicationException as the other
                        // converters do, so a handler that catches only ApplicationException will
                        // not catch this one.
                        throw new Exception("ConvertDocumentationItemTypeDev2Ws: Wront parameter");
                }
                return r_ItemType;
            }
            /// <summary>
            /// Конвертировать тип описываемого элемента из сервиса в Development
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType DocumentableItemTypeWs2Dev(DocumentableItemType itemType)
            {
                // Unlike DocumentableItemTypeDev2Ws, this switch has no default case: an unmatched
                // service value is not rejected and falls through to return this initial Package.
                RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package;
                switch (itemType)
                {
                    case DocumentableItemType.AttrType:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.AttrType;
                        break;
                    case DocumentableItemType.ObjAttrDef:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjAttrDef;
                        break;
                    case DocumentableItemType.ObjType:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.ObjType;
                        break;
                    case DocumentableItemType.Package:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.Package;
                        break;
                    case DocumentableItemType.RelAttrDef:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelAttrDef;
                        break;
                    case DocumentableItemType.RelType:
                        r_ItemType = RaltaDor.IceNet.Domain.Development.BusinessObjects.DocumentableItemType.RelType;
                        break;
                }
                return r_ItemType;
            }
            /// <summary>
            /// Only AddToComplete, Complete and Complex are mapped. Every other mode throws, so the
            /// initial AddNothing is never returned.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.SyncMode ConvertSyncMode(SyncMode attrSyncMode)
            {
                // The input is the service-side SyncMode and the result is the domain service
                // SyncMode.
                RaltaDor.IceNet.Domain.Development.Service.SyncMode modSyncMode = RaltaDor.IceNet.Domain.Development.Service.SyncMode.AddNothing;
                switch (attrSyncMode)
                {
                    case SyncMode.AddToComplete:
                        modSyncMode = RaltaDor.IceNet.Domain.Development.Service.SyncMode.AddToComplete;
                        break;
                    case SyncMode.Complete:
                        modSyncMode = RaltaDor.IceNet.Domain.Development.Service.SyncMode.Complete;
                        break;
                    case SyncMode.Complex:
                        modSyncMode = RaltaDor.IceNet.Domain.Development.Service.SyncMode.Complex;
                        break;
                    default:
                        throw new ApplicationException("ConvertSyncMode: sync mode mismatch");
                }
                return modSyncMode;
            }
            /// <summary>
            /// Convert a serialized value representation into the model attribute value type.
            /// </summary>
            /// <param name="valueType">Attribute value type.</param>
            /// <param name="attrValue">Serialized value representation.</param>
            public static object AttrValueWs2Md(RaltaDor.IceNet.Core.Model.AttrValueType valueType, string attrValue)
            {
                // The result is boxed as string, bool, long, double or DateTime according to
                // valueType. These are the same runtime types AttrValueMd2Ws unboxes, so values
                // round-trip between the two methods. A null attrValue throws
                // NullReferenceException on every branch that reads it.
                object objTypeValue = null;
                if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.String ||
                    valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Enum)
                {
                    // String and Enum values are cut to their first 256 characters. A
                    // 300-character input becomes 256 characters long, and AttrValueMd2Ws applies
                    // the same limit on the way out.
                    objTypeValue = attrValue.Length > 256 ? attrValue.Substring(0, 256) : attrValue;
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Bool)
                {
                    // Empty gives false; otherwise only a case-insensitive "true" gives true.
                    // "True" is true, while "1", "yes" and any other text are false rather than an
                    // error.
                    objTypeValue = attrValue != "" ? attrValue.ToLower() == "true" : false;
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Integer)
                {
                    // Empty gives 0L. Other text goes to long.Parse with the current culture, so
                    // non-numeric text throws FormatException and a value beyond the long range
                    // throws OverflowException.
                    objTypeValue = attrValue != "" ? long.Parse(attrValue) : 0L;
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Real)
                {
                    // A comma is read as the decimal separator only when the text has no dot at
                    // all. "3,5" becomes "3.5", which is 3.5, and "1,234" becomes "1.234", which
                    // is 1.234. "1,234.5" already has a dot, keeps its comma and parses as 1234.5,
                    // because the invariant culture allows thousands separators.
                    if (attrValue.IndexOf('.') < 0)
                    {
                        attrValue = attrValue.Replace(',', '.');
                    }
                    // The empty check comes after the replacement, and an empty string stays
                    // empty, so empty input still gives 0.0 instead of a parse error.
                    objTypeValue = attrValue != "" ? double.Parse(attrValue, System.Globalization.CultureInfo.InvariantCulture) : 0.0d;
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime)
                {
                    // An empty string becomes DateTime.MinValue rather than a parse failure; any
                    // other text is passed to DateTimeUtils.ParseUtc.
                    objTypeValue = attrValue != "" ? DateTimeUtils.ParseUtc(attrValue): DateTime.MinValue;
                }
                else
                {
                    throw new ApplicationException("ConvertAttrValueWs2Md: Wrong attribute type");
                }
                return objTypeValue;
            }
            /// <summary>
            /// Serialize a model attribute value into the string representation used in the data service.
            /// </summary>
            /// <param name="valueType">Attribute value type.</param>
            /// <param name="attrValue">Attribute value.</param>
            public static string AttrValueMd2Ws(RaltaDor.IceNet.Core.Model.AttrValueType valueType, object attrValue)
            {
                // Each branch unboxes attrValue to the exact type AttrValueWs2Md produces. A boxed
                // int sent as Integer, or a float sent as Real, throws InvalidCastException, and a
                // null attrValue fails for every kind except String and Enum.
                string strAttrValue = null;
                if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.String || 
                    valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Enum)
                {
                    // The string cast accepts null, but the Length check on the next line then
                    // throws NullReferenceException.
                    strAttrValue = (string)attrValue;
                    if (strAttrValue.Length > 256)
                    {
                        strAttrValue = strAttrValue.Substring(0, 256);
                    }
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Bool)
                {
                    // Lowercase "true" or "false" is written, which AttrValueWs2Md reads back
                    // exactly.
                    strAttrValue = (bool)attrValue ? "true" : "false";
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Integer)
                {
                    // Formatted with the current culture, matching the culture long.Parse uses
                    // when the value is read back.
                    strAttrValue = ((long)attrValue).ToString();
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.Real)
                {
                    // The invariant number format always writes "." as the decimal separator, so
                    // 3.5 becomes "3.5" whatever the server culture, and AttrValueWs2Md parses it
                    // back directly.
                    strAttrValue = ((double)attrValue).ToString(System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
                }
                else if (valueType == RaltaDor.IceNet.Core.Model.AttrValueType.DateTime)
                {
                    // Uses the same DateTimeUtils helper family whose ParseUtc reads values in
                    // AttrValueWs2Md.
                    strAttrValue = DateTimeUtils.SerializeUtc((System.DateTime)attrValue);
                }
                else
                {
                    throw new ApplicationException("ConvertAttrValuMd2Ws: Wrong attribute type");
                }
                return strAttrValue;
            }
            /// <summary>
            /// Конвертировать IObject в ObjectInfo
            /// </summary>
            /// <param name="sObjectInfo"> Информация об объекте сервиса</param>
            /// <param name="pObject"> Объект модели</param>
            public static void ObjectMd2Ws(ref ObjectInfo sObjectInfo, RaltaDor.IceNet.Core.Model.IObject pObject)
            {
                // Every field is written into the record the caller supplied. The object's type is
                // fetched through GetObjType() once for each of the three type fields, and dates
                // are stored as serialized UTC strings.
                sObjectInfo.Id = pObject.Id;
                sObjectInfo.Name = pObject.Name;
                sObjectInfo.Description = pObject.Description;
                sObjectInfo.ObjTypeId = pObject.GetObjType().Id;
                sObjectInfo.ObjTypeName = pObject.GetObjType().Name;
                sObjectInfo.ObjTypeDisplayName = pObject.GetObjType().DisplayName;
                // An object with no folder gets an empty FolderId, not null; GetFolder() is called
                // a second time to read the Id.
                sObjectInfo.FolderId = (pObject.GetFolder() != null) ? pObject.GetFolder().Id : "";
                sObjectInfo.LockedBy = pObject.LockedBy;
                sObjectInfo.LockedOn = DateTimeUtils.SerializeUtc(pObject.LockedOn);
                sObjectInfo.CreatedBy = pObject.CreatedBy;
                sObjectInfo.CreatedOn = DateTimeUtils.SerializeUtc(pObject.CreatedOn);
                sObjectInfo.ChangedBy = pObject.ChangedBy;
                sObjectInfo.ChangedOn = DateTimeUtils.SerializeUtc(pObject.ChangedOn);
                // IsFile tests the object with TryCast; only whether the cast succeeds is stored,
                // not the file itself.
                sObjectInfo.IsFile = IsFile(pObject);
            }
            /// <summary>
            /// Конвертировать IRelationship в RelationshipInfo
            /// </summary>
            public static void RelationshipMd2Ws(ref RelationshipInfo sRelInfo, RaltaDor.IceNet.Core.Model.IRelationship pRelationship)
            {
                // The relationship's type is read with GetRelType() for each of the three type
                // fields, and the three timestamp fields are serialized the same way as for
                // objects.
                sRelInfo.Id = pRelationship.Id;
                sRelInfo.Description = pRelationship.Description;
                sRelInfo.RelTypeId = pRelationship.GetRelType().Id;
                sRelInfo.RelTypeName = pRelationship.GetRelType().Name;
                sRelInfo.RelTypeDisplayName = pRelationship.GetRelType().DisplayName;
                sRelInfo.CreatedBy = pRelationship.CreatedBy;
                sRelInfo.CreatedOn = DateTimeUtils.SerializeUtc(pRelationship.CreatedOn);
                sRelInfo.ChangedBy = pRelationship.ChangedBy;
                sRelInfo.ChangedOn = DateTimeUtils.SerializeUtc(pRelationship.ChangedOn);
            }
            /// <summary>
            /// Конвертировать IFolder в FolderInfo
            /// </summary>
            public static void FolderMd2Ws(ref FolderInfo sFolderInfo, RaltaDor.IceNet.Core.Model.IFolder pFolder)
            {
                // Copies identity, text and audit fields only, with dates serialized as UTC
                // strings through DateTimeUtils.
                sFolderInfo.Id = pFolder.Id;
                sFolderInfo.Name = pFolder.Name;
                sFolderInfo.Description = pFolder.Description;
                sFolderInfo.CreatedBy = pFolder.CreatedBy;
                sFolderInfo.CreatedOn = DateTimeUtils.SerializeUtc(pFolder.CreatedOn);
                sFolderInfo.ChangedBy = pFolder.ChangedBy;
                sFolderInfo.ChangedOn = DateTimeUtils.SerializeUtc(pFolder.ChangedOn);
            }
            /// <summary>
            /// Проверить IObject на принадлежность к типу IFile
            /// </summary>
            public static bool IsFile(RaltaDor.IceNet.Core.Model.IObject pObject)
            {
                // The IFile produced by TryCast is discarded; only the success flag is returned.
                IFile file;
                return pObject.TryCast(out file);
            }
        }
        #endregion
    }
}
