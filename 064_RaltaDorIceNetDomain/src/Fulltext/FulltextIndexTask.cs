/*
 * Describes one index update or delete request along with its authorization data. The three lists
 * are exposed only as getters, so callers fill them in place before FulltextIndex converts the
 * task.
 */
using System.Collections.Generic;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext
{
    public class FulltextIndexTask
    {
        private IList<FulltextIndexField> m_ltAdditionalFields = new List<FulltextIndexField>();
        private IList<string> m_ltAuthorizationProfiles = new List<string>();
        private IList<FulltextAuthorizationStep> m_ltAuthorizationPath = new List<FulltextAuthorizationStep>();

        /// <summary>
        /// fileVersion defaults to -1. AuthorizationTarget and AdditionalText are not set here and
        /// keep their defaults.
        /// </summary>
        public FulltextIndexTask(FulltextIndexTaskType taskType, FulltextIndexItemType itemType, string objectId, long fileVersion = -1)
        {
            this.TaskType = taskType;
            this.ItemType = itemType;
            this.ObjectId = objectId;
            this.FileVersion = fileVersion;
        }

        public FulltextIndexTaskType TaskType { get; set; }

        public FulltextIndexItemType ItemType { get; set; }

        public string ObjectId { get; set; }

        public long FileVersion { get; set; }

        public FulltextAuthorizationTarget AuthorizationTarget { get; set; }

        /// <summary>
        /// Getter-only, so the list can be edited but not replaced, and it is never null.
        /// </summary>
        public IList<FulltextAuthorizationStep> AuthorizationPath => m_ltAuthorizationPath;

        public IList<string> AuthorizationProfiles => m_ltAuthorizationProfiles;

        public string AdditionalText { get; set; }

        public IList<FulltextIndexField> AdditionalFields => m_ltAdditionalFields;
    }
}
