// Client part of PopupMenuExtender: on the context menu of the target element it asks the page method
// serviceMethod (default "PopupMenuBuilder_BuildPopupMenu", which hands the settings to
// PopupMenuBuilder.BuildPopupMenu) for the menu of the element's argument value and shows it in the popup panel.
Type.registerNamespace("RaltaDor.IceNet.Web.Ajax.UI.Extenders");

RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior = function (element) {
    RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior.initializeBase(this, [element]);
    this._popupPanelId = null;
    this._popupMenuPostBackControlClientId = null;
    this._serviceMethod = "PopupMenuBuilder_BuildPopupMenu";
    this._popupMenuManagerIdentifier = null;
    this._columnWidth = null;
    this._argValue = null;
    this._identifiers = null;
    this._contextMenuHandler = null;
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior.prototype = {
    initialize: function () {
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior.callBaseMethod(this, "initialize");
        this._contextMenuHandler = Function.createDelegate(this, this._onContextMenu);
        $addHandler(this.get_element(), "contextmenu", this._contextMenuHandler);
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior._last = this;
    },
    dispose: function () {
        if (this._contextMenuHandler) $removeHandler(this.get_element(), "contextmenu", this._contextMenuHandler);
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior.callBaseMethod(this, "dispose");
    },

    get_popupPanelId: function () { return this._popupPanelId; }, set_popupPanelId: function (v) { this._popupPanelId = v; },
    get_popupMenuPostBackControlClientId: function () { return this._popupMenuPostBackControlClientId; }, set_popupMenuPostBackControlClientId: function (v) { this._popupMenuPostBackControlClientId = v; },
    get_serviceMethod: function () { return this._serviceMethod; }, set_serviceMethod: function (v) { this._serviceMethod = v; },
    get_popupMenuManagerIdentifier: function () { return this._popupMenuManagerIdentifier; }, set_popupMenuManagerIdentifier: function (v) { this._popupMenuManagerIdentifier = v; },
    get_columnWidth: function () { return this._columnWidth; }, set_columnWidth: function (v) { this._columnWidth = v; },
    get_argValue: function () { return this._argValue; }, set_argValue: function (v) { this._argValue = v; },
    get_identifiers: function () { return this._identifiers; }, set_identifiers: function (v) { this._identifiers = v; },

    _onContextMenu: function (e) {
        this.show(e.rawEvent || e, this._argValue);
        e.preventDefault();
        return false;
    },

    // Shows the menu for argValue at the mouse position of the event.
    show: function (evt, argValue) {
        var panel = document.getElementById(this._popupPanelId);
        if (!panel) return;
        var settings = {
            ColumnWidth: this._columnWidth,
            PopupMenuControlUniqueId: this._popupPanelId,
            PopupMenuManagerIdentifier: this._popupMenuManagerIdentifier,
            PopupMenuPostBackControlClientId: this._popupMenuPostBackControlClientId
        };
        var x = evt.pageX || evt.clientX || 0, y = evt.pageY || evt.clientY || 0;
        Sys.Net.WebServiceProxy.invoke(window.location.pathname, this._serviceMethod, false,
            { pSettings: settings, argValue: argValue, identifiers: this._identifiers },
            function (html) {
                panel.innerHTML = html;
                panel.style.position = "absolute";
                panel.style.left = x + "px";
                panel.style.top = y + "px";
                panel.style.visibility = "visible";
                panel.style.display = "block";
                var hide = function () {
                    panel.style.visibility = "hidden";
                    panel.style.display = "none";
                    document.removeEventListener("click", hide);
                };
                setTimeout(function () { document.addEventListener("click", hide); }, 0);
            },
            function (error) { if (window.console) window.console.error("PopupMenu: " + error.get_message()); });
    }
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior.registerClass("RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior", Sys.UI.Behavior);

// Written by PopupMenuExtender.GetOnContextMenu: opens the menu of the last registered behaviour for argValue.
function initPopupMenuParam(evt, argValue) {
    var behavior = RaltaDor.IceNet.Web.Ajax.UI.Extenders.PopupMenuBehavior._last;
    if (behavior) behavior.show(evt || window.event, argValue);
    return false;
}

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
