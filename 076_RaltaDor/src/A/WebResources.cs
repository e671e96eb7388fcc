// Web resources of RaltaDor.IceNet.Web.Ajax: the client scripts its controls and extenders name through
// ScriptReference and RegisterClientScriptResource (embedded by the project under these names).
using System.Web.UI;

[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl_script.js", "text/javascript")]
[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Controls.MenuBar.js", "text/javascript")]
[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Controls.SortableListControl.js", "text/javascript")]
[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDownExtender.js", "text/javascript")]
[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuExtender.js", "text/javascript")]
[assembly: WebResource("RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.js", "text/javascript")]
