// Client part of DhtmlCalendar: a component on the calendar button image that opens the date picker
// (Calendar.setup of calendar-setup.js) for the input field, in the date format of the page's culture.
Type.registerNamespace("RaltaDor.IceNet.Web.UI.Controls");

RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar = function (element) {
    RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar.initializeBase(this, [element]);
    this._inputField = null;
    this._ifFormat = "%Y-%m-%d";
    this._showsTime = false;
};

RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar.prototype = {
    initialize: function () {
        RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar.callBaseMethod(this, "initialize");
        Calendar.setup({
            inputField: this._inputField,
            ifFormat: this._ifFormat,
            showsTime: this._showsTime,
            button: this.get_element().id
        });
    },

    get_inputField: function () { return this._inputField; }, set_inputField: function (v) { this._inputField = v; },
    get_ifFormat: function () { return this._ifFormat; }, set_ifFormat: function (v) { this._ifFormat = v; },
    get_showsTime: function () { return this._showsTime; }, set_showsTime: function (v) { this._showsTime = v; }
};

RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar.registerClass("RaltaDor.IceNet.Web.UI.Controls.DhtmlCalendar", Sys.UI.Control);

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
