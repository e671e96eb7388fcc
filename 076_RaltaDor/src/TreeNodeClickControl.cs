using System;
using System.Web.UI;
using System.Collections.Specialized;
using RaltaDor.IceNet.Web.Ajax.UI;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;

/// <summary>
/// Class implements javascript tree callback.
/// </summary>
class TreeNodeClickControl : Control, IPostBackDataHandler, IPostBackEventHandler {

    /// <summary>
    /// Called by ASP.NET at the end of the ASP.NET rendering cycle to give the control an opportunity to show itself.
    /// </summary>
    /// <param name="writer">A <see cref="T:System.Web.UI.HtmlTextWriter" /> that represents the output stream to render HTML content on the client.</param>
    protected override void Render(HtmlTextWriter writer) {
        // Only the id is rendered, with the span hidden and taking no space. Client script
        // addresses the control by its UniqueID, so that id must stay equal to the posted-back
        // target name.
        writer.Write("<span  style=\"visibility: hidden; display: none;\"  id=\"" + this.UniqueID + "\">");
        writer.WriteLine("</span>");
    }

    /// <summary>
    /// Process a POSTed form's data and updates the control's state and properties.
    /// </summary>
    /// <param name="postDataKey">The key identifier for the control.</param>
    /// <param name="values">The collection of all incoming name values.</param>
    /// <returns>
    /// <see langword="true"/> if the control's state changes as a result of the POST; otherwise, <see langword="false"/>.
    /// </returns>
    public bool LoadPostData(string postDataKey, NameValueCollection values) {
        // Always reports a change so RaisePostDataChangedEvent runs on each postback; the posted
        // values are never read.
        return true;
    }

    /// <summary>
    /// Signals the control to raise change events in response to the state change.
    /// </summary>
    public void RaisePostDataChangedEvent() {
    }

    #region public methods

    /// <summary>
    /// Represents tree node click event handler.
    /// </summary>
    public event DhtmlTreeNodeClickEventHandler NodeClick;

    /// <summary>
    /// Implementation of IPostBackEventHandler interface.
    /// </summary>
    public void RaisePostBackEvent(string eventArgument) {
        // A null argument carries no node to decode, so no click is raised.
        if (eventArgument == null) {
            return;
        }
        // The argument is deserialized only when a handler is attached; with no subscribers a
        // malformed string is never parsed.
        if (NodeClick != null) {
            DhtmlTreeNodeClickEventArgs args = new DhtmlTreeNodeClickEventArgs(
                DhtmlTreeManager.TreeNodeInternal.DeserializeString(eventArgument)
            );
            NodeClick(this, args);
        }
    }

    #endregion

    /// <summary>
    /// Called by ASP.NET before the control is rendered.
    /// </summary>
    /// <param name="e">The event data.</param>
    protected override void OnPreRender(EventArgs e) {
        // Registration is repeated on every prerender so the next postback calls LoadPostData even
        // though the page posts no field under this name.
        Page.RegisterRequiresPostBack(this);
    }
}
