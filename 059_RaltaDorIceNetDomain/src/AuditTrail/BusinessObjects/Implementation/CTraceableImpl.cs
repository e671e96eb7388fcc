/*
 * Keeps a traceable item's audit entries in one of two places: a separate audit-trail object
 * linked through the inherited AuditTrail property or, when no trail is linked, XML fragments
 * appended to the item's own blob. Append, GetAuditTrailXmlReader and GetAuditTrailXmlContent each
 * look up the link first and choose the storage from it. The destroy and move hooks keep a linked
 * trail with its item, destroying it before the item goes and moving it into the item's new
 * folder.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace RaltaDor.IceNet.Domain.AuditTrail.BusinessObjects.Implementation
{
    public class CTraceableImpl : CTraceableImplBase, ITraceable
    {
        #region Constructor

        public CTraceableImpl(IRepository pRepository, IObjectImpl pObject)
            : base(pRepository, pObject)
        {
        }

        #endregion

        #region Destroy, Move

        /// <summary>
        /// The trail is looked up before the item itself goes, while the forward link can still be
        /// read; IsValid skips a trail that is no longer valid.
        /// </summary>
        public override void BeforeDestroy()
        {
            IAuditTrail auditTrail = this.AuditTrail;
            if ((auditTrail != null) && auditTrail.IsValid)
            {
                auditTrail.Destroy();
            }
        }

        /// <summary>
        /// After a move, this.Folder is already the new folder, so the linked trail follows the
        /// item there; the previous folder is not needed.
        /// </summary>
        public override void AfterMove(IFolder pPreviousFolder)
        {
            IAuditTrail auditTrail = this.AuditTrail;
            if (auditTrail != null)
            {
                auditTrail.MoveTo(this.Folder);
            }
        }

        #endregion

        #region AuditTrail

        public void Append(IAuditTrailEntry entry)
        {
            // A single entry is wrapped in a one-element array so that both overloads share one
            // path.
            this.Append(new IAuditTrailEntry[] { entry });
        }

        /// <summary>
        /// With a linked trail, entries go to it. Otherwise the XML of these entries is appended
        /// to the item's own blob.
        /// </summary>
        public void Append(System.Collections.Generic.ICollection<IAuditTrailEntry> entries)
        {
            IAuditTrail auditTrail = this.AuditTrail;

            if (auditTrail != null)
            {
                auditTrail.Append(entries);
            }
            else
            {
                // Without a linked trail, only the new entries are serialized.
                byte[] blobContent = AuditTrailUtils.SerializeToAuditTrailXml(entries);
                IBlobObject blobObject = (IBlobObject)this.Cast<IObject>();
                // The blob is rewritten as the old bytes followed by the new ones, for example 100
                // existing bytes plus 40 new bytes give a 140-byte blob. The readers below add the
                // requested root element around this content.
                blobObject.SetBlob(blobObject.GetBlob().Concat(blobContent).ToArray());
            }
        }

        public XmlReader GetAuditTrailXmlReader(String rootElementName)
        {
            IAuditTrail auditTrail = this.AuditTrail;
            XmlReader rtnXmlReader;

            if (auditTrail != null)
            {
                rtnXmlReader = auditTrail.GetXmlReader(rootElementName);
            }
            else
            {
                byte[] blobContent = ((IBlobObject)this.Cast<IObject>()).GetBlob();

                // A non-empty blob is wrapped under the requested root; an empty blob goes to
                // ToEmptyDocXml instead of CreateDocReader, so an item with no entries still gets
                // a reader.
                if (blobContent.Length > 0)
                {
                    rtnXmlReader = AuditTrailUtils.CreateDocReader(rootElementName, blobContent);
                }
                else
                {
                    // The empty document bytes are read through an in-memory stream, the same form
                    // the blob content takes in the other branch.
                    rtnXmlReader = XmlReader.Create(new System.IO.MemoryStream(AuditTrailUtils.ToEmptyDocXml(rootElementName)));
                }
            }

            return rtnXmlReader;
        }

        /// <summary>
        /// Follows the same choice as GetAuditTrailXmlReader, but returns the document as bytes
        /// instead of a reader.
        /// </summary>
        public byte[] GetAuditTrailXmlContent(String rootElementName)
        {
            IAuditTrail auditTrail = this.AuditTrail;
            byte[] rtnValue;

            if (auditTrail != null)
            {
                rtnValue = auditTrail.GetXmlContent(rootElementName);
            }
            else
            {
                byte[] blobContent = ((IBlobObject)this.Cast<IObject>()).GetBlob();

                if (blobContent.Length > 0)
                {
                    rtnValue = AuditTrailUtils.ToDocXml(rootElementName, blobContent);
                }
                else
                {
                    rtnValue = AuditTrailUtils.ToEmptyDocXml(rootElementName);
                }
            }

            return rtnValue;
        }
        #endregion
    }
}
