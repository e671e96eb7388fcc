/*
 * Plain data holder for a job attachment record: public fields only, with Extension paired with a
 * bool flag named for it.
 */
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class JobAttachmentAttributeSet
    {
        #region Business/BusinessObjects/JobAttachment
        
        public string       Id;
        public string       Name;
        public string       Description;
        public string       Extension;
        public bool         IsExtensionAssigned;

        #endregion
    }
}
