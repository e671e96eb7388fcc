/*
 * Describes one file attached to a notification message by three strings: the vault it is stored
 * in, its file name and the UUID of its content. Each property only stores and returns its backing
 * field without validation, so null or empty values pass through unchanged.
 */
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.Notification.Service
{
    /// <summary>
    /// Represents a message attachment.
    /// 
    /// </summary>
    [Description("Represents a message attachment.")]
    public class NotificationMessageAttachmentInfo
    {
        private string _vaultName;
        private string _fileName;
        /// <summary>
        /// The UUID is kept as a plain string, and no format check is made here.
        /// </summary>
        private string _contentUuid;

        /// <summary>
        /// The vault name.
        /// 
        /// </summary>
        [Description("The vault name.")]
        public string VaultName
        {
            get
            {
                return this._vaultName;
            }
            set
            {
                this._vaultName = value;
            }
        }

        /// <summary>
        /// The file name.
        /// 
        /// </summary>
        [Description("The file name.")]
        public string FileName
        {
            get
            {
                return this._fileName;
            }
            set
            {
                this._fileName = value;
            }
        }

        /// <summary>
        /// The file content UUID.
        /// 
        /// </summary>
        [Description("The file content UUID.")]
        public string ContentUuid
        {
            get
            {
                return this._contentUuid;
            }
            set
            {
                this._contentUuid = value;
            }
        }
    }
}
