// Client part of FilterControl: RaltaDor.Ice.Modal.Filter.Utils.openModal shows the filter control's div as a
// jQuery UI dialog inside its parent element (the page's client area by default); the dialog's buttons are the
// control's own Apply and Cancel buttons (class "popup_btn"), which post back as usual.
var RaltaDor = RaltaDor || {};
RaltaDor.Ice = RaltaDor.Ice || {};
RaltaDor.Ice.Modal = RaltaDor.Ice.Modal || {};
RaltaDor.Ice.Modal.Filter = RaltaDor.Ice.Modal.Filter || {};

RaltaDor.Ice.Modal.Filter.Utils = {
    // options.modal: selector of the filter div; options.modalParent: selector of the element it opens in.
    openModal: function (evt, options) {
        var modal = jQuery(options.modal);
        if (!modal.length) return false;
        var parent = jQuery(options.modalParent);
        modal.dialog({
            modal: true,
            width: "auto",
            appendTo: parent.length ? parent.first() : "form:first",
            close: function () { modal.dialog("destroy"); }
        });
        modal.find(".popup_cancel").off("click.filter").on("click.filter", function () {
            modal.dialog("close");
            return false;
        });
        if (evt && evt.preventDefault) evt.preventDefault();
        return false;
    }
};

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
