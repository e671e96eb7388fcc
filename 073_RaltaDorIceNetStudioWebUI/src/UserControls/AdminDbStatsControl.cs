/*
 * Shows the repository's status and database figures on the first request, and offers three
 * buttons that change the repository and reload the page. Page_Load fills in the repository mode,
 * the database and application server clocks, and the runtime, model and configuration timestamps.
 * It also fills in the folder, object, relationship and attribute value counts, and a table of
 * database parameters. A failure while reading statistics or parameters is shown on the page
 * rather than stopping it. Each button handler runs its change and then redirects to the same URL,
 * so the next GET rebuilds every value through Page_Load.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web.Service;

using Exception = System.Exception;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Service;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
    /// <summary>
    /// Provides general overview on repository contents (using SQL statistical functions).
    /// </summary>
    public class AdminDbStatsControl : BaseUserControl
    {
        /// <summary>
        /// Server-side elements whose InnerText Page_Load sets; a timestamp equal to
        /// DateTime.MinValue is shown as "-/-" instead of a date.
        /// </summary>
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlRepositoryMode;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlDatabaseTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlAppServerTime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlRuntimeTimestamp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlModelTimestamp;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlConfigTimestamp;
        /// <summary>
        /// These two radio buttons show the current mode, and SaveRepositoryModeBtn_Click reads
        /// only the Design button's state.
        /// </summary>
        protected global::System.Web.UI.WebControls.RadioButton aspRadioButtonDesign;
        protected global::System.Web.UI.WebControls.RadioButton aspRadioButtonRuntime;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlFolderCount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlObjectCount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlRelCount;
        protected global::System.Web.UI.HtmlControls.HtmlGenericControl htmlAttrValueCount;
        /// <summary>
        /// Filled through a TableBuilder in Page_Load: one header row, then one row per parameter
        /// or a single exception row.
        /// </summary>
        protected global::System.Web.UI.WebControls.Table aspTableDbParams;

        protected override void OnInit(EventArgs e)
        {
            // The handlers are attached before base.OnInit because the base call raises Init, so
            // Page_Init runs during this same call.
            this.Init += new System.EventHandler(this.Page_Init);
            this.Load += new System.EventHandler(this.Page_Load);

            // Call the OnInit() method of the base class
            base.OnInit(e);
        }

        protected void Page_Init(object sender, EventArgs e)
        {
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            //
            // Display first time only
            //
            if (IsPostBack == false)
            {
                // Runs only on requests that are not post-backs; every button handler ends in a
                // redirect, so the values shown are always rebuilt by a fresh GET.
                RepositoryMode mode;
                DateTime dbTime;
                // Taken in UTC on this server, so it can be shown next to the database clock for
                // comparison.
                DateTime appsrvTime = DateTime.UtcNow;
                DateTime rtTime;
                DateTime modelTime;
                DateTime cfgTime;
                // Supplies the mode and all four database-side timestamps in one call; any of them
                // may come back as DateTime.MinValue.
                RaltaDor.IceNet.Sdk.Utils.RepositoryModeUtils.GetRepositoryStatus(Repository, out mode, out dbTime, out rtTime, out modelTime, out cfgTime);

                htmlRepositoryMode.InnerText = mode.ToString();
                // For example, a MinValue timestamp renders as "-/-" and any other value is
                // serialized by DateTimeUtils.SerializeUtc.
                htmlDatabaseTime.InnerText = dbTime == DateTime.MinValue ? "-/-" : RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(dbTime);
                // DateTime.UtcNow cannot be MinValue, so this line always shows a serialized time;
                // the check only keeps it in line with the others.
                htmlAppServerTime.InnerText = appsrvTime == DateTime.MinValue ? "-/-" : RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(appsrvTime);
                htmlRuntimeTimestamp.InnerText = rtTime == DateTime.MinValue ? "-/-" : RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(rtTime);
                htmlModelTimestamp.InnerText = modelTime == DateTime.MinValue ? "-/-" : RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(modelTime);
                htmlConfigTimestamp.InnerText = cfgTime == DateTime.MinValue ? "-/-" : RaltaDor.IceNet.Sdk.Utils.DateTimeUtils.SerializeUtc(cfgTime);
                // If the mode is neither Design nor Runtime, both radio buttons stay unchecked.
                aspRadioButtonDesign.Checked = mode == RepositoryMode.Design;
                aspRadioButtonRuntime.Checked = mode == RepositoryMode.Runtime;

                //
                // Database Statistics
                //
                try
                {
                    DatabaseStatistics ds = Repository.GetDatabaseStatistics();
                    // The invariant "N0" format groups digits and drops decimals, for example
                    // 1234567 becomes "1,234,567".
                    htmlFolderCount.InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", ds.FolderCount);
                    htmlObjectCount.InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", ds.ObjectCount);
                    htmlRelCount.InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", ds.RelationshipCount);
                    htmlAttrValueCount.InnerText = string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:N0}", ds.AttrValueCount);
                }
                catch (Exception ex)
                {
                    // The exception is passed to ExceptionUtils.Touch and then swallowed, so all
                    // four counts show the localized "not available" text and the page still
                    // renders.
                    ExceptionUtils.Touch(ex);
                    htmlFolderCount.InnerText = L10n("T_InfoNotAvailable");
                    htmlObjectCount.InnerText = L10n("T_InfoNotAvailable");
                    htmlRelCount.InnerText = L10n("T_InfoNotAvailable");
                    htmlAttrValueCount.InnerText = L10n("T_InfoNotAvailable");
                }

                //
                // Database Parameters
                //
                RaltaDor.IceNet.Web.UI.TableBuilder tabParams = new RaltaDor.IceNet.Web.UI.TableBuilder(aspTableDbParams, Request.RawUrl, RaltaDor.IceNet.Web.UI.TableBuilder.CssStyles.DataTable);
                // The header row is added before the try block, so it is present even when reading
                // the parameters fails.
                tabParams.NewRow();
                tabParams.NewHeaderCell(IceNetTexts.Parameter);
                tabParams.NewHeaderCell(IceNetTexts.Value);
                try
                {
                    // Each key/value pair becomes one row, in the dictionary's enumeration order.
                    IDictionary<string, string> pairs = Repository.GetDatabaseParameters();
                    foreach (KeyValuePair<string, string> pair in pairs)
                    {
                        tabParams.NewRow();
                        tabParams.NewCell(pair.Key);
                        tabParams.NewCell(pair.Value);
                    }
                }
                catch (Exception ex)
                {
                    // Rows added before a failure stay in place, and the exception message is
                    // added as one more row.
                    tabParams.NewRow();
                    tabParams.NewCell("Exception");
                    tabParams.NewCell(ex.Message);
                }
            }
        }

        /// <summary>
        /// Design if its radio button is checked, otherwise Runtime; this includes the case where
        /// neither button is checked.
        /// </summary>
        public void SaveRepositoryModeBtn_Click(object sender, EventArgs e)
        {
            RaltaDor.IceNet.Sdk.Utils.RepositoryModeUtils.SetRepositoryMode(Repository, aspRadioButtonDesign.Checked ? RepositoryMode.Design : RepositoryMode.Runtime);

            // Redirecting to the raw URL turns the post-back into a GET, so Page_Load shows the
            // new mode and timestamps.
            Response.Redirect(Request.RawUrl);
        }

        public void ResetConfigTimestampBtn_Click(object sender, EventArgs e)
        {
            // ConfigUtils.UpdatedConfig runs inside a repository transaction, and the redirect
            // afterwards shows the changed configuration timestamp.
            Repository.ExecuteTransaction(delegate
            {
                ConfigUtils.UpdatedConfig(Repository);
            });

            Response.Redirect(Request.RawUrl);
        }

        public void ResetCommonCacheBtn_Click(object sender, EventArgs e)
        {
            Repository.ExecuteTransaction(delegate
            {
                // The common cache is cleaned inside a transaction, then the page reloads like the
                // other buttons.
                Repository.Database.CommonCacheDataClean(DateTime.MaxValue);
            });

            Response.Redirect(Request.RawUrl);
        }
    }
}
