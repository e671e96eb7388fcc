// Client part of CascadingDropDownExtender: when the parent drop-down list changes, the child list is refilled
// from the web service method (servicePath/serviceMethod) with the parent's value and the category.
Type.registerNamespace("RaltaDor.IceNet.Web.Ajax.UI.Extenders");

RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown = function (element) {
    RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown.initializeBase(this, [element]);
    this._childControlId = null;
    this._category = null;
    this._promptText = null;
    this._loadingText = null;
    this._servicePath = null;
    this._serviceMethod = null;
    this._userContext = null;
    this._changeHandler = null;
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown.prototype = {
    initialize: function () {
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown.callBaseMethod(this, "initialize");
        this._changeHandler = Function.createDelegate(this, this._onChange);
        $addHandler(this.get_element(), "change", this._changeHandler);
    },
    dispose: function () {
        if (this._changeHandler) $removeHandler(this.get_element(), "change", this._changeHandler);
        RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown.callBaseMethod(this, "dispose");
    },

    get_childControlId: function () { return this._childControlId; }, set_childControlId: function (v) { this._childControlId = v; },
    get_category: function () { return this._category; }, set_category: function (v) { this._category = v; },
    get_promptText: function () { return this._promptText; }, set_promptText: function (v) { this._promptText = v; },
    get_loadingText: function () { return this._loadingText; }, set_loadingText: function (v) { this._loadingText = v; },
    get_servicePath: function () { return this._servicePath; }, set_servicePath: function (v) { this._servicePath = v; },
    get_serviceMethod: function () { return this._serviceMethod; }, set_serviceMethod: function (v) { this._serviceMethod = v; },
    get_userContext: function () { return this._userContext; }, set_userContext: function (v) { this._userContext = v; },

    _setOptions: function (child, list) {
        child.options.length = 0;
        if (this._promptText) child.options.add(new Option(this._promptText, ""));
        for (var i = 0; list && i < list.length; i++) {
            child.options.add(new Option(list[i].name || list[i].Name, list[i].value || list[i].Value));
        }
    },

    _onChange: function () {
        var child = document.getElementById(this._childControlId);
        if (!child) return;
        child.options.length = 0;
        if (this._loadingText) child.options.add(new Option(this._loadingText, ""));
        var self = this;
        var value = this.get_element().value;
        Sys.Net.WebServiceProxy.invoke(this._servicePath || window.location.pathname, this._serviceMethod, false,
            { knownCategoryValues: this._category + ":" + value + ";", category: this._category, contextKey: this._userContext },
            function (list) { self._setOptions(child, list); },
            function () { self._setOptions(child, []); });
    }
};

RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown.registerClass("RaltaDor.IceNet.Web.Ajax.UI.Extenders.CascadingDropDown", Sys.UI.Behavior);

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
