/*
 * Base class for web pages that works out, before the page builds, which tab is selected and
 * whether the `action` request value asks for edit mode. Subclasses describe their tabs by
 * overriding `GetTabInfos`, and `GetTabs` turns those descriptions into tab-strip items that link
 * back to the same request. `Redirect` reloads the current URL with edit mode switched on or off.
 * A static page method passes tree-control AJAX calls to `DhtmlTreeManager`, and a shared logger
 * is available to all derived pages.
 */
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Services;
using DhtmlTreeManager = RaltaDor.IceNet.Web.Ajax.UI.Controls.DhtmlTreeManager;

namespace RaltaDor.IceNet.Domain.BatchHub.Web.UI.Components
{
    public abstract class BasePage : IceNetWebPage
    {
        protected string SelectedTab { get; private set; }

        protected string Action { get; private set; }

        protected bool IsEditMode { get; private set; }

        /// <summary>
        /// Sealed so that every derived page gets `SelectedTab`, `Action` and `IsEditMode` set
        /// before `base.OnPreInit` runs, which makes them usable from the later page events.
        /// </summary>
        protected sealed override void OnPreInit(EventArgs e)
        {
            var pTabInfos = GetTabInfos();
            if (pTabInfos != null)
            {
                // `Single` throws unless exactly one tab is marked as default, so a subclass's tab
                // list needs one and only one default.
                string sDefaultTab = pTabInfos.Single(t => t.IsDefaultTab).Name;
                string[] asTabs = pTabInfos.Select(t => t.Name).ToArray();
                SelectedTab = PageUtils.GetSelectedTab(Request, asTabs, sDefaultTab);
            }

            Action = Request["action"];
            // The match is exact and case-sensitive, so `action=Edit` leaves `IsEditMode` false.
            if (Action == "edit")
            {
                IsEditMode = true;
            }

            base.OnPreInit(e);
        }

        /// <summary>
        /// Returning null means the page has no tabs and `SelectedTab` stays null.
        /// </summary>
        protected virtual TabInfo[] GetTabInfos()
        {
            return null;
        }

        /// <summary>
        /// Calls `GetTabInfos` again and needs a non-null result, since `Select` on null throws.
        /// The items are built lazily, each time the sequence is enumerated.
        /// </summary>
        protected IEnumerable<TabStripItem> GetTabs()
        {
            var pTabInfos = GetTabInfos();

            return pTabInfos.Select(t =>
                new TabStripItem
                {
                    Text = t.Text,
                    NavigateUrl = GetTabUrl(t.Name),
                    Selected = (t.Name == SelectedTab)
                });
        }

        protected string GetTabUrl(string value)
        {
            return PageUtils.GetTabUrl(Request, value);
        }

        /// <summary>
        /// `Response.Redirect` with a URL only ends the current response, so code after a call here
        /// does not run.
        /// </summary>
        protected void Redirect(bool isEditMode)
        {
            string target;
            if (isEditMode)
            {
                target = UrlUtils.GetUrlWithParam(Request, "action", "edit");
            }
            else
            {
                target = UrlUtils.GetUrlWithParam(Request, "action", null);
            }

            Response.Redirect(target);
        }

        [WebMethod]
        public static DhtmlTreeResponse DhtmlTreeManager_SendAction(DhtmlTreeNodeActionParameters pParams)
        {
            return DhtmlTreeManager.ExecuteRequest(pParams);
        }

        /// <summary>
        /// Static, so one logger instance is shared by all pages derived from this class.
        /// </summary>
        protected static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.bt.wb");
    }

    public class TabInfo
    {
        public string Name { get; set; }

        public string Text { get; set; }

        public bool IsDefaultTab { get; set; }

        /// <summary>
        /// Tabs built with this constructor are never the default tab.
        /// </summary>
        public TabInfo(string name, string text)
            : this(name, text, false)
        {
        }

        public TabInfo(string name, string text, bool isDefaultTab)
        {
            Name = name;
            Text = text;
            IsDefaultTab = isDefaultTab;
        }
    }
}
