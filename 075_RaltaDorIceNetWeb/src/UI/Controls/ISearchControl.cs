/*
 * Describes a search control that raises SearchDone and exposes whether it has items, plus the
 * single or multiple selections.
 */
using System;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public interface ISearchControl
    {
        event EventHandler SearchDone;
        string ClientIdPrefix { get; set; }
        bool HasItems { get; }
        string SelectedItem { get; }
        string[] SelectedItems { get; }
    }
}
