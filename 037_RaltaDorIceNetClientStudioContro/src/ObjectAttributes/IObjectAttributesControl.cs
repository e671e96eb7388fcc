/*
 * Contract for displaying an object's attributes by id, applying a rename to a shown object, and
 * raising ItemDetailsChanged with rename arguments.
 */
#region Using


using RaltaDor.IceNet.Client.Studio.UI;

using RaltaDor.IceNet.Client.Studio.Controls.Common;

#endregion Using

namespace RaltaDor.IceNet.Client.Studio.Controls.ObjectAttributes
{
    public interface IObjectAttributesControl : IControl
    {
        void DisplayAttributes(string objectId);

        void ObjectRename(string objectId, string objectName);

        event ItemDetailsChangedHandler ItemDetailsChanged;
    }
}
