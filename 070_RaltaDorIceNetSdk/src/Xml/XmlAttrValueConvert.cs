using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Xml;

namespace RaltaDor.IceNet.Sdk.Xml
{
	/// <summary>
	/// Static class that converts attributes values between Xml representation and internal model representations.
	/// </summary>
	/// <remarks>
	/// The main reason why this static class is defined is to limit Sdk dependency only to the static class 
	/// and remove dependency from other code that implements IXmlCustomConverter.
	/// </remarks>
    public static class XmlAttrValueConvert
    {
		/// <summary>
		/// Converts an attribute value from the Xml representation to the in memory representation.
		/// </summary>
        public static object ToModelAttrValue(AttrValueType attrValueType, string attrValue)
        {
			// Delegates unchanged to the core's XmlConvert, so callers outside this assembly depend only
			// on this class and not on the Core converter.
			return CoreImpl.Base.XmlConvert.AttrValueXm2Md(attrValueType, attrValue);
        }

		/// <summary>
		/// Converts an attribute value from the internal memory representation to the Xml representation.
		/// </summary>
        public static string ToXmlAttrValue(AttrValueType attrValueType, object attrValue)
        {
	        // The reverse of ToModelAttrValue; it also delegates unchanged to XmlConvert.
	        return CoreImpl.Base.XmlConvert.AttrValueMd2Xm(attrValueType, attrValue);
        }
    }
}
