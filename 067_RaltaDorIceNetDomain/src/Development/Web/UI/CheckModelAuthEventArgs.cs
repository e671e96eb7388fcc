/*
 * Carries a model administration action and the ids it concerns to handlers of the custom check; a
 * handler can clear CheckDefaultAuth to stop the built-in check that the control runs afterwards.
 */
using System;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Development.Web.UI {

	/// <summary>
	/// EventArgs for custom Authentication event
	/// </summary>
	/// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class CheckModelAuthEventArgs : EventArgs {
        private ModelAdminActions _modelAdminAction;
        private string[] _relatedId;
        private bool _checkDefaultAuth = true;

        public CheckModelAuthEventArgs(ModelAdminActions pModelAdminActions, params string[] releatedId) {
            this._relatedId = releatedId;
            this._modelAdminAction = pModelAdminActions;
        }

        public bool CheckDefaultAuth {
            get { return this._checkDefaultAuth; }
            set { this._checkDefaultAuth = value; }
        }

        public ModelAdminActions AdminAction {
            get { return this._modelAdminAction; }
        }

        /// <summary>
        /// Returns only the first id, so with an empty id list this throws
        /// IndexOutOfRangeException.
        /// </summary>
        public string RelatedId {
            get { return this._relatedId[0]; }
        }

        public string[] RelatedIds {
            get { return this._relatedId; }
        }
    }
}
