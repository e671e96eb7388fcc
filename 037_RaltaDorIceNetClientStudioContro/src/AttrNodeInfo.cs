/*
 * Describes one attribute entry for display: its definition name, value, definition and type ids,
 * and the kind of input control chosen for it.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls
{
    public enum AttrDefNodeType
    {
        Memo,
        TextBox,
        DropDownBox,
        CheckBox,
        DateTimeBox,
    }

    public struct AttrNodeInfo
    {
        public string DefName;
        public string Value;
        public string DefId;
        public string TypeDefId;
        public AttrDefNodeType DefNodeType;
    }
}
