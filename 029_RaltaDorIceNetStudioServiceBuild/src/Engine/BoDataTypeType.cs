/*
 * Kind of a BoDataType; Container switches lookups to GenericTypes instead of Fields.
 */
using System;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    public enum BoDataTypeType
    {
        Class,
        Struct,
        Container,
        Enum,
        SimpleType,
        BusinessObject,
        BusinessFolder,
        AttrValue,
    }
}
