// Client part of QueryTableControl: row selection in tables of class "fullRowSelectTable". A click on a row
// toggles its checkbox (class "rowCheckBox", value in data-id); "cbpage" checks or clears the rows of the page;
// "cball" switches to select-all mode, in which the hidden text box "tbSelectAll" lists the ids left out,
// and otherwise the ids chosen (the server reads it back on postback, see QueryTableControl.SelectedItems).
function tableRowSelector() {
    jQuery("table.fullRowSelectTable").each(function () {
        var table = jQuery(this);
        if (table.data("rowSelector")) return;
        table.data("rowSelector", true);

        var store = table.find("input.tbSelectAll, .tbSelectAll");
        var selectAll = table.find("span.cball input, input.cball");
        var selectPage = table.find("span.cbpage input, input.cbpage");
        var boxes = function () { return table.find("input.rowCheckBox"); };

        var write = function () {
            var allMode = selectAll.is(":checked");
            var ids = [];
            boxes().each(function () {
                var box = jQuery(this);
                // Select-all mode lists the unchecked ids, the normal mode the checked ones.
                if (box.is(":checked") !== allMode) ids.push(box.attr("data-id"));
            });
            store.val(ids.join(","));
        };

        table.on("click", "tr", function (e) {
            if (jQuery(e.target).is("input, a, select, textarea, label")) return;
            var box = jQuery(this).find("input.rowCheckBox").first();
            if (box.length) {
                box.prop("checked", !box.prop("checked"));
                write();
            }
        });
        table.on("change", "input.rowCheckBox", write);
        selectPage.on("change", function () {
            boxes().prop("checked", selectPage.is(":checked"));
            write();
        });
        selectAll.on("change", function () {
            boxes().prop("checked", selectAll.is(":checked"));
            write();
        });
        table.find(".checkAllModeSelect").on("click", function () {
            table.find(".checkAllModeSelectArea").toggle();
        });
        table.find(".checkAllModeSelectArea").hide();
    });
}

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
