// Client part of DhtmlTreeControl (RaltaDor.IceNet.Web.Ajax.UI): expands and collapses nodes through the page
// method named by serviceMethod (default "DhtmlTreeManager_SendAction", which hands the parameters to
// DhtmlTreeManager.ExecuteRequest) and applies the returned commands (update, append, delete) to the rows.
Type.registerNamespace("RaltaDor.IceNet.Web.Ajax.UI.Controls");

RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl = function (element) {
    RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.initializeBase(this, [element]);
    this._identifiers = null;
    this._mainFrameId = null;
    this._treeId = null;
    this._treeDisplayStyle = null;
    this._treeNodeTarget = null;
    this._dhtmlTreeManagerIdentifier = null;
    this._postBackClientHyperlink = null;
    this._serviceMethod = "DhtmlTreeManager_SendAction";
    this._images = null;
    this._popupMenuManagerIdentifier = null;
    this._actionTimeout = 10000;
};

RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.prototype = {
    initialize: function () {
        RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.callBaseMethod(this, "initialize");
        RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl._trees[this._treeId] = this;
    },
    dispose: function () {
        delete RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl._trees[this._treeId];
        RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.callBaseMethod(this, "dispose");
    },

    get_identifiers: function () { return this._identifiers; }, set_identifiers: function (v) { this._identifiers = v; },
    get_mainFrameId: function () { return this._mainFrameId; }, set_mainFrameId: function (v) { this._mainFrameId = v; },
    get_treeId: function () { return this._treeId; }, set_treeId: function (v) { this._treeId = v; },
    get_treeDisplayStyle: function () { return this._treeDisplayStyle; }, set_treeDisplayStyle: function (v) { this._treeDisplayStyle = v; },
    get_treeNodeTarget: function () { return this._treeNodeTarget; }, set_treeNodeTarget: function (v) { this._treeNodeTarget = v; },
    get_dhtmlTreeManagerIdentifier: function () { return this._dhtmlTreeManagerIdentifier; }, set_dhtmlTreeManagerIdentifier: function (v) { this._dhtmlTreeManagerIdentifier = v; },
    get_postBackClientHyperlink: function () { return this._postBackClientHyperlink; }, set_postBackClientHyperlink: function (v) { this._postBackClientHyperlink = v; },
    get_serviceMethod: function () { return this._serviceMethod; }, set_serviceMethod: function (v) { this._serviceMethod = v; },
    get_images: function () { return this._images; }, set_images: function (v) { this._images = v; },
    get_popupMenuManagerIdentifier: function () { return this._popupMenuManagerIdentifier; }, set_popupMenuManagerIdentifier: function (v) { this._popupMenuManagerIdentifier = v; },
    get_actionTimeout: function () { return this._actionTimeout; }, set_actionTimeout: function (v) { this._actionTimeout = v; },

    add_complete: function (handler) { this.get_events().addHandler("complete", handler); },
    remove_complete: function (handler) { this.get_events().removeHandler("complete", handler); },

    // Sends one action ("expand", "fullexpand", "collapse") for the node with the full id nodeId.
    sendAction: function (actionName, nodeId) {
        var params = {
            Settings: {
                UserParams: { Identifiers: this._identifiers },
                MainFrameId: this._mainFrameId,
                TreeId: this._treeId,
                TreeDisplayStyle: this._treeDisplayStyle,
                TreeNodeTarget: this._treeNodeTarget,
                DhtmlTreeManagerIdentifier: this._dhtmlTreeManagerIdentifier,
                PostBackClientHyperlink: this._postBackClientHyperlink,
                PopupMenuManagerIdentifier: this._popupMenuManagerIdentifier
            },
            ActionName: actionName,
            nodes: nodeId
        };
        var row = document.getElementById(nodeId);
        var self = this;
        Sys.Net.WebServiceProxy.invoke(window.location.pathname, this._serviceMethod, false, { pParams: params },
            function (response) { self._applyResponse(response); },
            function (error) { self._showError(row, error.get_message()); },
            null, this._actionTimeout);
        return false;
    },

    _applyResponse: function (response) {
        if (!response.State) {
            this._showError(null, response.ErrorMessage);
            return;
        }
        for (var i = 0; response.Commands && i < response.Commands.length; i++) {
            var command = response.Commands[i];
            var row = document.getElementById(command.DivId);
            if (!row) continue;
            if (command.Name === "delete") {
                this._removeChildren(row);
            } else if (command.Name === "update") {
                this._removeChildren(row);
                var rows = this._buildRows(command.Rows);
                if (rows.length > 0) {
                    row.parentNode.replaceChild(rows[0], row);
                    this._insertAfter(rows[0], rows.slice(1));
                }
            } else if (command.Name === "append") {
                this._insertAfter(row, this._buildRows(command.Rows));
            }
        }
        var handler = this.get_events().getHandler("complete");
        if (handler) handler(this, Sys.EventArgs.Empty);
    },

    // Removes the rows below the row (those with a longer path) up to its next sibling.
    _removeChildren: function (row) {
        var level = parseInt(row.className, 10);
        var next = row.nextSibling;
        while (next && parseInt(next.className, 10) > level) {
            var remove = next;
            next = next.nextSibling;
            remove.parentNode.removeChild(remove);
        }
    },

    _insertAfter: function (row, rows) {
        var anchor = row;
        for (var i = 0; i < rows.length; i++) {
            anchor.parentNode.insertBefore(rows[i], anchor.nextSibling);
            anchor = rows[i];
        }
    },

    _buildRows: function (commandRows) {
        var rows = [];
        for (var i = 0; commandRows && i < commandRows.length; i++) {
            var cmd = commandRows[i];
            var tr = document.createElement("tr");
            tr.id = cmd.FullId;
            tr.className = cmd.PathLength + (cmd.Highlighted ? " ice_tree_highlighted" : "") + " ice_tree_row";
            if (cmd.OnContextMenu) tr.setAttribute("oncontextmenu", cmd.OnContextMenu);
            var html = "<td" + (cmd.FirstTd.className ? " class=\"" + cmd.FirstTd.className + "\"" : "") + " style=\"white-space: nowrap;\">" + (cmd.FirstTd.innerHTML1 || "");
            var images = cmd.FirstTd.Images || [];
            for (var j = 0; j < images.length - 1; j++) html += "<span class=\"" + this._images[images[j]] + "\"></span>";
            if (images.length > 0) {
                var last = "<span class=\"" + this._images[images[images.length - 1]] + "\"></span>";
                if (cmd.FirstTd.LastImageOnClick) {
                    html += "<a href=\"#\" onclick=\"" + cmd.FirstTd.LastImageOnClick.replace(/"/g, "&quot;") + "\">" + last + "</a>";
                } else {
                    html += last;
                }
            }
            html += (cmd.FirstTd.innerHTML2 || "") + "</td>";
            for (var k = 0; cmd.Tds && k < cmd.Tds.length; k++) {
                html += "<td" + (cmd.Tds[k].className ? " class=\"" + cmd.Tds[k].className + "\"" : "") + " style=\"white-space: nowrap;\">" + cmd.Tds[k].innerHTML + "</td>";
            }
            // Rows are parsed inside a table so the cells keep their structure.
            var holder = document.createElement("tbody");
            holder.innerHTML = "<tr>" + html + "</tr>";
            var parsed = holder.firstChild;
            while (parsed.firstChild) tr.appendChild(parsed.firstChild);
            rows.push(tr);
        }
        return rows;
    },

    _showError: function (row, message) {
        if (window.console) window.console.error("DhtmlTreeControl: " + message);
    }
};

RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl._trees = {};

// The tree id is the first field of a node's full id ("treeId-type-ids-path...").
RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.findTree = function (nodeId) {
    var treeId = decodeURIComponent(String(nodeId).split("-")[0]);
    return RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl._trees[treeId];
};

RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.registerClass("RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl", Sys.UI.Control);

// Called by the expand/collapse links the tree manager writes.
function initParams(actionName, nodeId) {
    var tree = RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeControl.findTree(nodeId);
    if (tree) tree.sendAction(actionName, nodeId);
    return false;
}

// Marks the node with the encoded node id as the selected one of the tree treeId.
function highlightNode(mainFrameId, target, treeId, encodedNodeId) {
    var body = document.getElementById(treeId);
    if (!body) return;
    var rows = body.getElementsByTagName("tr");
    for (var i = 0; i < rows.length; i++) {
        var row = rows[i];
        var selected = row.id.indexOf("-" + encodedNodeId.split("-")[0] + "-") >= 0 && row.id.indexOf(encodedNodeId.split("-")[1]) >= 0;
        row.className = row.className.replace(/\s*ice_tree_highlighted/g, "") + (selected ? " ice_tree_highlighted" : "");
    }
}

if (typeof (Sys) !== "undefined") Sys.Application.notifyScriptLoaded();
