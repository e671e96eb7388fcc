// Client part of MenuBar and ActionBoxPopupItem (jQuery): "daction" opens and closes the submenus of the
// menu items, "submenu" does the same for nested context menus, and the select-menu helpers open the menus
// that SelectMenuBuilder builds (page method "SelectMenuBuilder_BuildSelect").
(function ($) {
    $.fn.daction = function (options) {
        return this.each(function () {
            var item = $(this);
            var sub = item.children("ul.ice_popup");
            if (options && options.ArgValue !== undefined) item.data("daction", options);
            item.off(".daction");
            item.on("mouseenter.daction", function () { sub.css({ display: "block", visibility: "visible" }); });
            item.on("mouseleave.daction", function () { sub.css({ display: "none", visibility: "hidden" }); });
            sub.css({ display: "none", visibility: "hidden", position: "absolute" });
        });
    };
    $.fn.submenu = function () {
        return this.each(function () {
            var item = $(this);
            var sub = item.children("ul");
            item.on("mouseenter", function () { sub.show(); }).on("mouseleave", function () { sub.hide(); });
            sub.hide();
        });
    };
})(jQuery);

// Stops an event from reaching the parent menu.
function stop_bubble(evt) {
    evt = evt || window.event;
    if (evt.stopPropagation) evt.stopPropagation(); else evt.cancelBubble = true;
}

// Opens the select menu for the serialized BuildSelectActionParameters in the panel panelId.
function showSelectMenu(evt, panelId, parameters) {
    evt = evt || window.event;
    var panel = document.getElementById(panelId);
    if (!panel) return false;
    var x = evt.pageX || evt.clientX || 0, y = evt.pageY || evt.clientY || 0;
    Sys.Net.WebServiceProxy.invoke(window.location.pathname, "SelectMenuBuilder_BuildSelect", false, { param: parameters },
        function (html) {
            panel.innerHTML = html;
            panel.style.position = "absolute";
            panel.style.left = x + "px";
            panel.style.top = y + "px";
            panel.style.display = "block";
            panel.style.visibility = "visible";
        });
    return false;
}

// Writes the chosen values into the associated controls (same order as the client ids) and closes the menu.
function assignValue(panelId, clientIds, values) {
    for (var i = 0; clientIds && i < clientIds.length; i++) {
        var control = document.getElementById(clientIds[i]);
        if (!control) continue;
        if ("value" in control) control.value = values[i]; else control.innerHTML = values[i];
    }
    var panel = document.getElementById(panelId);
    if (panel) { panel.style.display = "none"; panel.style.visibility = "hidden"; }
    return false;
}

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
