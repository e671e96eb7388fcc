/*
 * Lists every portlet from the portal configuration next to every portlet stored in the database,
 * and lets an administrator decide by checkbox which ones the database should hold. Each row's
 * checkbox uses the portlet name as its ID, which is how Save_Clicked matches a checkbox back to
 * the stored record in _dbPortletInfos and to the configuration entry. Building the rows fills
 * _dbPortletInfos, _dPortletInfosNotConfigview and the checkboxes list, and the button handlers
 * rely on that state from the same pass. After saving, the page redirects to its own URL so the
 * table is rebuilt from the updated database.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Resources;

namespace RaltaDor.IceNet.Web.Portal.UI.Controls
{
    public class PortalAdminConfigImportControl : IceNetWebControl, INamingContainer
    {
        /// <summary>
        /// The url this control refers to.
        /// </summary>
        private string myUrl;

        /// <summary>
        /// Every row's checkbox in build order; AllOn, AllOff and Save all iterate it.
        /// </summary>
        private List<CheckBox> checkboxes;

        private PortalDatabase _db;

        /// <summary>
        /// Stored portlets keyed by name; Dictionary.Add throws if two stored portlets share a
        /// name.
        /// </summary>
        private IDictionary<string, PortletInfo> _dbPortletInfos;

        /// <summary>
        /// Starts as all stored portlets; each one matched by a configured name is removed, leaving
        /// those that exist only in the database.
        /// </summary>
        private List<PortletInfo> _dPortletInfosNotConfigview;

        public PortalAdminConfigImportControl()
        {
            // The database wrapper is created once per control instance from the base class
            // repository.
            _db = new PortalDatabase(base.Repository);
        }

        protected override void CreateChildControls()
        {
            checkboxes = new List<CheckBox>();
           
            Table tab1 = new Table();
            tab1.Width = Unit.Percentage(100.0);

            myUrl = this.Page.Request.RawUrl;
            TableBuilder tb = new TableBuilder(tab1, myUrl, TableBuilder.CssStyles.DataTable);

            //Set table headers...
            tbSetHeaders(tb);

            //Create content for each row
            tbCreateRows(tb);

            this.Controls.Add(tab1);
            //Buttons - Bereich
            tbAddButtons(tb);
        }


        private void tbCreateRows(TableBuilder tb)
        {
            // Configured rows must be built before remaining rows, because tbAddPortletRow removes
            // matched portlets from _dPortletInfosNotConfigview. Example: the database holds A and
            // B and the configuration holds A and C; rows come out as A checked, C unchecked, then
            // B checked with the delete image.
            List<PortletInfo> allPortlInfos = _db.GetAllPortlets();
            _dbPortletInfos = new Dictionary<string, PortletInfo>();
            _dPortletInfosNotConfigview = new List<PortletInfo>();
            foreach (PortletInfo item in allPortlInfos)
            {
                _dbPortletInfos.Add(item.Name, item);
                _dPortletInfosNotConfigview.Add(item);
            }


            // Rows for each portlet in the config files...

            if (RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.Values.Count > 0)
            {
                foreach (ConfigUiPortlet portl in RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.Values)
                {
                    tbAddPortletRow(portl, tb);
                 }
            }
           
            // Rows for remaining  portlets.. not in config file anymore?
            if (_dPortletInfosNotConfigview.Count > 0)
            {
                foreach (PortletInfo portl in _dPortletInfosNotConfigview)
                {
                    TbRemaininPortletRow(portl, tb);
                }
            }
            else if(RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.Values.Count == 0)
            {
                tbNoItemsFoundRow(tb);
            }
        }

        private void tbNoItemsFoundRow(TableBuilder tb)
        {
            // Create a row with a table cell displaying 'No items found'. 
            tb.NewRow();
            TableCell tc = tb.NewCell();
            tc.Text = WebTexts.NoItemsFound;
            tc.HorizontalAlign = HorizontalAlign.Center;
            // Six columns matches the six header cells from tbSetHeaders.
            tc.ColumnSpan = 6;
        }

        private void TbRemaininPortletRow(PortletInfo portl, TableBuilder tb)
        {
            tb.NewRow();
            //"" -> Action...
            TableCell tc = tb.NewCell();
            CheckBox cb1 = new CheckBox();
            // A database-only portlet starts checked, so saving without touching it keeps it,
            // while unchecking it deletes the record.
            cb1.Checked = true;
            cb1.ID = portl.Name;
            checkboxes.Add(cb1);
            tc.Controls.Add(cb1);

            // The image flags the row as database-only; its portlet type and control type cells
            // stay empty because only configuration entries carry those values.
            Image remaining = new Image();
            remaining.ImageUrl = "images/delete.gif";
            remaining.AlternateText = "not in config";
            tc.Controls.Add(remaining);

            //Name
            tb.NewCell(portl.Name);

            //Display name
            tb.NewCell(portl.DisplayName);
            

            //Portlet type
            tb.NewCell("");


            //Description
            tb.NewCell(portl.Description);

            //Control type
            tb.NewCell("");
        }

        private void tbAddPortletRow(ConfigUiPortlet portl, TableBuilder tb)
        {
            //Row
            tb.NewRow();
            TableCell tc = tb.NewCell();

            //"" -> Action...
            CheckBox cb1 = new CheckBox();
            cb1.ID = portl.Name;
            // A configured portlet is pre-checked only when the database already has it; removing
            // it from the remaining list keeps it from getting a second row.
            if (_dbPortletInfos.ContainsKey(portl.Name))
            {
                cb1.Checked = true;
                _dPortletInfosNotConfigview.Remove(_dbPortletInfos[portl.Name]);
            }

            checkboxes.Add(cb1);
            tc.Controls.Add(cb1);

            //Name
            tb.NewCell(portl.Name);

            //Display name
            tb.NewCell(portl.DisplayName);

            //Portlet type
            tb.NewCell(portl.PortletType.ToString());

            //Description
            tb.NewCell(portl.Description);

            //Control type
            tb.NewCell(portl.ControlType.ToString());

        }

        private void tbAddButtons(TableBuilder tb)
        {
            // Add buttons...
            tb.NewRow();
            TableCell tc = tb.NewCell(TableBuilder.CellStyle.Button);
            tc.ColumnSpan = 6;

            // These buttons only change checkbox states for the next render; nothing is written
            // until Save.
            Button AllOnBn = new IceNetButton(WebTexts.AllOn, new EventHandler(this.AllOn_Clicked));
            tc.Controls.Add(AllOnBn);
            
            Button AllOffBn = new IceNetButton(WebTexts.AllOff, new EventHandler(this.AllOff_Clicked));
            tc.Controls.Add(AllOffBn);

            Button CreateBn = new IceNetButton(WebTexts.Save, new EventHandler(this.Save_Clicked));
            tc.Controls.Add(CreateBn);
        }

        private void AllOn_Clicked(object sender, EventArgs e)
        {
            tbSetCheckboxesValue(true);
        }

        private void AllOff_Clicked(object sender, EventArgs e)
        {
            tbSetCheckboxesValue(false);
        }

        private void tbSetCheckboxesValue(bool val)
        {
            // Sets every checkbox without saving anything; the new states show after the postback.
            foreach (CheckBox cb in checkboxes)
            {
                cb.Checked = val;
            }
        }

        private void Save_Clicked(object sender, EventArgs e)
        {
            // Per checkbox: checked and stored with a configuration entry updates display name and
            // description from the configuration; checked and stored without one changes nothing;
            // checked and not stored creates it; unchecked and stored deletes it; unchecked and
            // not stored changes nothing.
            foreach (CheckBox cb in checkboxes)
            {
                if (cb.Checked)
                {
                    PortletInfo dbPortletInfo;
                    if(_dbPortletInfos.TryGetValue(cb.ID, out dbPortletInfo))
                    {
                        ConfigUiPortlet configPortlet;
                        if (RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary.TryGetValue(cb.ID, out configPortlet))
                        {
                            dbPortletInfo.DisplayName = configPortlet.DisplayName;
                            dbPortletInfo.Description = configPortlet.Description;
                            _db.UpdatePortlet(dbPortletInfo);
                        }
                    }
                    else
                    {
                        // Only configuration rows can carry a name missing from the database, so
                        // this lookup expects the configuration entry to still exist; otherwise
                        // the indexer throws KeyNotFoundException.
                        ConfigUiPortlet configPortlet = RepositoryConfigBase<PortalConfig>.Settings[Repository].UserInterface.PortletsDictionary[cb.ID];
                        _db.CreatePortlet(configPortlet.Name, configPortlet.DisplayName, configPortlet.Description, configPortlet.PortletType.ToString());
                    }
                }
                else
                {
                    PortletInfo dbPortletInfo;
                    if (_dbPortletInfos.TryGetValue(cb.ID, out dbPortletInfo))
                    {
                        //delete portlet
                        _db.DeletePortlet(dbPortletInfo.Id);
                    }
                }
            }

            // Redirecting to the same URL rebuilds the table from the changed database instead of
            // showing the rows built before the save.
            Page.Response.Redirect(Page.Request.RawUrl);

        }

        private void tbSetHeaders(TableBuilder tb)
        {
            // The blank first header sits over the checkbox column; together these headers define
            // the six columns that the full-width cells span.
            tb.NewHeaderCell("");
            tb.NewHeaderCell(IceNetTexts.Name, "name");
            tb.NewHeaderCell(IceNetTexts.DisplayName, "dispname");
            tb.NewHeaderCell(SR.Portlet_PortletType, "ptype");
            tb.NewHeaderCell(IceNetTexts.Description, "descr");
            tb.NewHeaderCell(SR.Portlet_ControlType, "ctype");
        }
    }
}
