using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects;
using RaltaDor.IceNet.Domain.AuditTrail.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail
{
	/// <summary>
	/// Provides utility methods to work with <see cref="ITraceable"/> and <see cref="IAuditTrail"/>.
	/// </summary>
	public static class AuditTrailUtils
	{
		#region ResetAuditTrailContent
		/// <summary>
		/// Resets the content of the audit trail (if existent). This method can only be 
		/// used for unowned repositories.
		/// <seealso cref="ResetAuditTrailContent(IDatabaseRepository,ITraceable,byte[])"/>
		/// </summary>
		/// <param name="pRepository"></param>
		/// <param name="pTraceable"></param>
		public static void ResetAuditTrailContent(
            IDatabaseRepository pRepository, 
            ITraceable pTraceable)
		{
			ResetAuditTrailContent(pRepository, pTraceable, null);
		}

		/// <summary>
		/// Resets the content of the audit trail (if existent). The content is optionally set
		/// to the conents of the <paramref name="aXmfContent"/>. 
		/// The bytes must be a valid XML content. This method can only be used for unowned 
		/// repositories.
		/// </summary>
		/// <param name="pRepository"></param>
		/// <param name="pTraceable"></param>
		/// <param name="aXmfContent">Optional XML content or <c>null</c>.</param>
		public static void ResetAuditTrailContent(
            IDatabaseRepository pRepository, 
            ITraceable pTraceable, 
            byte[] aXmfContent)
		{
			// check: is there any sense (i.e. does this traceable support Retracing)
			IAuditTrail auditTrail = pTraceable.AuditTrail;
			// An existing trail is destroyed first, so the trail created next replaces it rather
			// than adding to it.
			if (auditTrail != null) {
				auditTrail.Destroy();
			}

			IBaseObject baseObject = (IBaseObject)pTraceable.Cast<IObject>();
			baseObject.RetraceCreate();
			// Null or zero-length content leaves the new trail empty.
			if (aXmfContent != null && aXmfContent.Length != 0) {
				baseObject.RetraceUpdateAuditTrailContent(aXmfContent);
			}
		}
		#endregion

		#region GetAuditTrailContent
		/// <summary>
		/// Gets the audit trail content, read from the audit trail file if one exists
		/// and otherwise from the traceable object itself.
		/// </summary>
		/// <param name="pRepository"></param>
		/// <param name="pTraceable"></param>
		/// <returns></returns>
		public static byte[] GetAuditTrailContent(
            IDatabaseRepository pRepository, 
            ITraceable pTraceable)
		{
			byte[] xmlContent;

			// check: is there any content (i.e. does this traceable support Retracing)
			IAuditTrail auditTrail = pTraceable.AuditTrail;
			
			// Prefers the trail file. Without one, the content comes from the traceable object
			// itself.
			if (auditTrail != null) {
				auditTrail.Cast<IFile>().ReadContent(out xmlContent);
			} else {
				xmlContent = ((IBaseObject)pTraceable.Cast<IObject>()).RetraceReadAuditTrailContent();
			}
			return xmlContent;
		}
		#endregion

		#region Utility methods
		/// <summary>
		/// Fragment conformance accepts several top-level elements, such as the change elements
		/// written by SerializeToAuditTrailXml.
		/// </summary>
		internal static XmlReader CreateDocReader(string docElementName, byte[] xmlData)
		{
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.ConformanceLevel = ConformanceLevel.Fragment;
			XmlReader reader = XmlReader.Create(new MemoryStream(xmlData), settings);
            return new XmlFragmentReader(docElementName, reader);
		}

		internal static Byte[] SerializeToAuditTrailXml(
            ICollection<IAuditTrailEntry> entries)
		{
		    using (MemoryStream stream = new MemoryStream())
		    {
		        XmlWriterSettings writerSettings = new XmlWriterSettings();
				writerSettings.ConformanceLevel = ConformanceLevel.Fragment;
		        writerSettings.OmitXmlDeclaration = true;
		        writerSettings.Encoding = new UTF8Encoding(false);

				XmlWriter writer = XmlWriter.Create(stream, writerSettings);
		        using (writer)
		        {
		            foreach (IAuditTrailEntry entry in entries)
		            {
		                entry.Serialize(writer);
		            }
		        }

		        // Read only after the writer is disposed, so its buffered output has been flushed
		        // into the stream.
		        return stream.ToArray();
		    }
		}

		/// <summary>
		/// Wraps fragment bytes in a declaration and a root element. For example, "trail" with
		/// "&lt;change/&gt;" gives &lt;?xml
		/// version="1.0"?&gt;&lt;trail&gt;&lt;change/&gt;&lt;/trail&gt;. The name is not escaped,
		/// and xmlData must be UTF-8 with no declaration of its own.
		/// </summary>
		internal static Byte[] ToDocXml(string docElementName, Byte[] xmlData)
		{
			Byte[] xmlDeclaration = 
                Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><" + docElementName + ">");
			Byte[]  endElement = 
                Encoding.UTF8.GetBytes("</" + docElementName +">");

			Byte[] result = new Byte[xmlDeclaration.Length + xmlData.Length + endElement.Length];
			Array.Copy(xmlDeclaration, 0, result, 0, xmlDeclaration.Length);
			Array.Copy(xmlData, 0, result, xmlDeclaration.Length, xmlData.Length);
			Array.Copy(endElement, 0, result, xmlDeclaration.Length + xmlData.Length, 
                endElement.Length);

			return result;
		}

		internal static Byte[] ToEmptyDocXml(string docElementName)
		{
			return Encoding.UTF8.GetBytes(
                "<?xml version=\"1.0\"?><" + docElementName + " />");
		}
		#endregion
	}
}
