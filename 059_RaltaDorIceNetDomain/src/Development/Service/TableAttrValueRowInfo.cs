/*
 * One table row, held as an array of attribute values.
 */
namespace RaltaDor.IceNet.Domain.Development.Service
{
    public struct TableAttrValueRowInfo
    {
        public AttrValueInfo[] AttrValues;
    }
}
