// Client part of ToolTipControlExtender: while the mouse is over the target element, the page method
// serviceMethod is asked for the tooltip HTML of itemId, which is shown in the tooltip panel.
Type.registerNamespace("RaltaDor.IceNet.Web.Ajax.UI.Extenders");

RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender = function (element) {
    RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.initializeBase(this, [element]);
    this._tooltipPanelId = null;
    this._serviceMethod = null;
    this._itemId = null;
    this._overHandler = null;
    this._outHandler = null;
    this._html = null;
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.prototype = {
    initialize: function () {
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.callBaseMethod(this, "initialize");
        this._overHandler = Function.createDelegate(this, this._onOver);
        this._outHandler = Function.createDelegate(this, this._onOut);
        $addHandler(this.get_element(), "mouseover", this._overHandler);
        $addHandler(this.get_element(), "mouseout", this._outHandler);
    },
    dispose: function () {
        if (this._overHandler) $removeHandler(this.get_element(), "mouseover", this._overHandler);
        if (this._outHandler) $removeHandler(this.get_element(), "mouseout", this._outHandler);
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.callBaseMethod(this, "dispose");
    },

    get_tooltipPanelId: function () { return this._tooltipPanelId; }, set_tooltipPanelId: function (v) { this._tooltipPanelId = v; },
    get_serviceMethod: function () { return this._serviceMethod; }, set_serviceMethod: function (v) { this._serviceMethod = v; },
    get_itemId: function () { return this._itemId; }, set_itemId: function (v) { this._itemId = v; },

    _onOver: function (e) {
        var panel = document.getElementById(this._tooltipPanelId);
        if (!panel) return;
        var x = e.clientX + 12, y = e.clientY + 12;
        var show = function (html) {
            panel.innerHTML = html;
            panel.style.position = "fixed";
            panel.style.left = x + "px";
            panel.style.top = y + "px";
            panel.style.visibility = "visible";
            panel.style.display = "block";
        };
        if (this._html !== null) { show(this._html); return; }
        var self = this;
        Sys.Net.WebServiceProxy.invoke(window.location.pathname, this._serviceMethod, false, { itemId: this._itemId },
            function (html) { self._html = html; show(html); });
    },

    _onOut: function () {
        var panel = document.getElementById(this._tooltipPanelId);
        if (panel) { panel.style.visibility = "hidden"; panel.style.display = "none"; }
    }
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender.registerClass("RaltaDor.IceNet.Web.Ajax.UI.Extenders.ToolTipControlExtender", Sys.UI.Behavior);

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
