// Client part of SortableListControl (jQuery UI sortable, lists of class "reorder_folders"): the items can be
// dragged, and the up/down links move the checked items; the order is kept in the hidden field that follows each list, if there is one.
(function ($) {
    $(function () {
        $("ul.reorder_folders").each(function () {
            var list = $(this);
            list.sortable({ update: function () { sortStoreOrder(list); } });
        });
    });
})(jQuery);

function sortStoreOrder(list) {
    var ids = [];
    list.children("li").each(function () { ids.push(jQuery(this).attr("data-id") || this.id); });
    list.nextAll("input[type=hidden]").first().val(ids.join(","));
}

// Moves the checked items one place up (up == true) or down, and stores the new order.
function sortReorderList(up) {
    jQuery("ul.reorder_folders").each(function () {
        var list = jQuery(this);
        var items = list.children("li").has("input[type=checkbox]:checked");
        if (up) {
            items.each(function () { var prev = jQuery(this).prev("li"); if (prev.length && !prev.has("input:checked").length) jQuery(this).insertBefore(prev); });
        } else {
            jQuery(items.get().reverse()).each(function () { var next = jQuery(this).next("li"); if (next.length && !next.has("input:checked").length) jQuery(this).insertAfter(next); });
        }
        sortStoreOrder(list);
    });
    return false;
}

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
