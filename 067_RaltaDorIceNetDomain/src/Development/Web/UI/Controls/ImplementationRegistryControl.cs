/*
 * Builds an HTML table that lists every object type from the repository, sorted by name, next to
 * the interface and event implementations that the repository's implementation report gives for
 * it. Both report dictionaries are looked up by the type's Id. A type gets one "Methods" row per
 * interface entry, then one "Events" row per event entry, and its name cell spans all of those
 * rows. A type found in neither dictionary gets one row with its name and three empty cells. All
 * of this runs in CreateChildControls, so the table shows the repository as it was when the child
 * controls were built.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.Development.Web.UI.Controls
{
    public class ImplementationRegistryControl : IceNetWebControl, INamingContainer
    {
        protected override void CreateChildControls()
        {
            IObjType[] otArr = Repository.GetObjTypes();
            // The sort uses culture-aware string.CompareTo on Name, so every type must have a
            // non-null Name or the sort throws.
            Array.Sort<IObjType>(otArr, (x, y) => x.Name.CompareTo(y.Name));
            IDictionary<string, IDictionary<string, string>> baseObjImpls;
            IDictionary<string, IDictionary<string, IList<string>>> proxyObjImpls;
            // The first report maps type Id to interface name to a single text value for the
            // methods. The second maps type Id to a key to a list of event strings.
            Repository.GetImplementationReport(out baseObjImpls, out proxyObjImpls);

            Table t = new Table();
            Controls.Add(t);
            // The table copies the control's Width only when one was set, so otherwise the table
            // keeps its default width.
            if (!Width.IsEmpty)
            {
                t.Width = Width;
            }
            t.CssClass = "ice_datatable";

            // These are the four header columns, and each data row fills its cells in this same
            // order.
            TableHeaderRow hr = new TableHeaderRow();
            t.Rows.Add(hr);
            hr.CssClass = "ice_datatable";
            TableHeaderCell hc = new TableHeaderCell();
            hr.Cells.Add(hc);
            hc.CssClass = "ice_datatable";
            hc.Text = "Object Type";
            hc = new TableHeaderCell();
            hr.Cells.Add(hc);
            hc.CssClass = "ice_datatable";
            hc.Text = "Interface";
            hc = new TableHeaderCell();
            hr.Cells.Add(hc);
            hc.CssClass = "ice_datatable";
            hc.Text = "Type";
            hc = new TableHeaderCell();
            hr.Cells.Add(hc);
            hc.CssClass = "ice_datatable";
            hc.Text = "BO Factory";

            foreach (IObjType ot in otArr)
            {
                IDictionary<string, string> intfImpl = null;
                // When the Id is missing, TryGetValue sets the out value to null, and the null
                // checks below depend on that.
                baseObjImpls.TryGetValue(ot.Id, out intfImpl);
                IDictionary<string, IList<string>> eventImpl = null;
                proxyObjImpls.TryGetValue(ot.Id, out eventImpl);

                if (intfImpl != null || eventImpl != null)
                {
                    // Every row this type produces is counted so the name cell can span them. For
                    // example, 2 interfaces and 1 event key give 3 rows and RowSpan 3.
                    int rowsCount = (intfImpl != null ? intfImpl.Count : 0) +
                        (eventImpl != null ? eventImpl.Count : 0);
                    // The two loops share this flag, so only the type's first row gets the
                    // spanning name cell. That row may be an interface row or an event row. Later
                    // rows hold three cells that sit beside the spanned cell.
                    bool first = true;
                    if (intfImpl != null)
                    {
                        foreach (string intf in intfImpl.Keys)
                        {
                            TableRow r = new TableRow();
                            t.Rows.Add(r);
                            r.CssClass = "ice_datatable";
                            if (first)
                            {
                                TableCell c = new TableCell();
                                r.Cells.Add(c);
                                c.CssClass = "ice_datatable";
                                c.RowSpan = rowsCount;
                                c.VerticalAlign = VerticalAlign.Top;
                                c.Text = ot.Name;
                            }
                            TableCell ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            ic.Text = intf;
                            ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            ic.Text = "Methods";
                            ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            // The indexer cannot fail here because intf comes from the same
                            // dictionary's keys.
                            ic.Text = intfImpl[intf];
                            first = false;
                        }
                    }

                    if (eventImpl != null)
                    {
                        foreach (string eImpl in eventImpl.Keys)
                        {
                            TableRow r = new TableRow();
                            t.Rows.Add(r);
                            r.CssClass = "ice_datatable";
                            if (first)
                            {
                                TableCell c = new TableCell();
                                r.Cells.Add(c);
                                c.CssClass = "ice_datatable";
                                c.RowSpan = rowsCount;
                                c.VerticalAlign = VerticalAlign.Top;
                                c.Text = ot.Name;
                            }
                            TableCell ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            ic.Text = eImpl;
                            ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            ic.Text = "Events";
                            ic = new TableCell();
                            r.Cells.Add(ic);
                            ic.CssClass = "ice_datatable";
                            ic.VerticalAlign = VerticalAlign.Top;
                            // The events are joined by appending each one, so ["A","B"] gives
                            // "A<br />B<br />" and an empty list leaves the cell blank. Cell Text
                            // is written without HTML encoding, which is why the tags become line
                            // breaks.
                            foreach (string e in eventImpl[eImpl])
                            {
                                ic.Text += e + "<br />";
                            }

                            first = false;
                        }
                    }
                }
                else
                {
                    // This row has four cells, three of them empty, so the column layout still
                    // matches the header.
                    TableRow r = new TableRow();
                    t.Rows.Add(r);
                    TableCell c = new TableCell();
                    r.Cells.Add(c);
                    c.CssClass = "ice_datatable";
                    c.VerticalAlign = VerticalAlign.Top;
                    c.Text = ot.Name;

                    c = new TableCell();
                    r.Cells.Add(c);
                    c.CssClass = "ice_datatable";
                    c.VerticalAlign = VerticalAlign.Top;

                    c = new TableCell();
                    r.Cells.Add(c);
                    c.CssClass = "ice_datatable";
                    c.VerticalAlign = VerticalAlign.Top;

                    c = new TableCell();
                    r.Cells.Add(c);
                    c.CssClass = "ice_datatable";
                    c.VerticalAlign = VerticalAlign.Top;
                }
            }
        }
    }
}
