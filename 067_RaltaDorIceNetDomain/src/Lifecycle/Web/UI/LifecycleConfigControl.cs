/*
 * Renders a web editor for lifecycles, their states and the transitions between them, all stored
 * as repository objects under a configuration folder. CreateChildControls reads the query
 * parameters "mode" and "action" and hands off to one builder per view: list, create, delete or
 * show for lifecycles, states and transitions. Each builder first fills the shared breadcrumb
 * placeholder and then adds forms. Their submit handlers write through
 * Repository.ExecuteTransaction, call ConfigUtils.UpdatedConfig, and redirect to a URL built from
 * getCleanedUrl plus new parameters. All navigation state is carried in the query parameters mode,
 * action, lid, pid, pidTo, tid, tab, apid and otid. A host can add tabs through ExtraTabs and
 * DisplayExtraTab, and can react to new lifecycles through AfterLifecycleCreated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web.Utils;

using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI
{
	/// <summary>
	/// The control has no view state of its own. Every request rebuilds the whole UI from the query
	/// string, and every successful save ends in a redirect.
	/// </summary>
	public class LifecycleConfigControl : IceNetWebControl
	{
		#region Events

		/// <summary>
		/// Carries the lifecycle that CreateLifecycleCreate has just created. The object already
		/// has its name and description, but the details form has not yet saved its other
		/// attributes into it.
		/// </summary>
		public class LifecycleEditEventArgs : EventArgs
		{
			public ILifecycle Lifecycle;
			public LifecycleEditEventArgs(ILifecycle pLifecycle)
			{
				Lifecycle = pLifecycle;
			}
		}

		/// <summary>
		/// Raised inside the creation transaction, before objDetailsControl.Save, so handlers run
		/// within the same ExecuteTransaction call as the creation itself.
		/// </summary>
		public event EventHandler<LifecycleEditEventArgs> AfterLifecycleCreated;

		#endregion

        /// <summary>
        /// Caption strings for titles, links and hints. The constructor fills them from SR
        /// resources, and a host can replace them before CreateChildControls runs.
        /// </summary>
        public class LifecycleConfigTexts
        {
            public string LifecycleConfiguration    { get; set; }
            public string CreateLifecycle           { get; set; }
            public string ClickToEditState          { get; set; }
            public string Lifecycle                 { get; set; }
            public string LifecycleManagement       { get; set; }
            public string SelectSuccessor           { get; set; }
        }

        public LifecycleConfigTexts Texts { get; set; }

        /// <summary>
        /// Added as the first child in CreateChildControls, so breadcrumbs built later by any view
        /// still render above the title. It stays null when one of the guard checks returns early.
        /// </summary>
        private PlaceHolder breadcrumbCell;

        public LifecycleConfigControl()
		{
            // A new instance always starts with an empty key, so the default comes from the
            // lifecycle settings of the current Repository. A host can still assign a different
            // key afterwards through the property.
            if (string.IsNullOrEmpty(ConfigurationFolderKey))
            {
                ConfigurationFolderKey = LifecycleConfig.Settings[Repository].ConfigurationFolderKey;
            }
            // Texts is also null on a new instance, so the SR defaults are always installed here.
            if (Texts == null)
            {
                Texts = new LifecycleConfigTexts
                    {
                        LifecycleConfiguration  = SR.Lifecycle_LifecycleConfiguration,
                        CreateLifecycle         = SR.Lifecycle_CreateLifecycle,
                        ClickToEditState        = SR.Lifecycle_ClickToEditState,
                        Lifecycle               = SR.Lifecycle_Lifecycle,
                        LifecycleManagement     = SR.Lifecycle_LifecycleManagement,
                        SelectSuccessor         = SR.Lifecycle_SelectSuccessor
                    };
            }
            ShowAclTab = true;
            // The state order tab only makes sense when the LifecycleStates relationship type is
            // ordered on its target side. That tab saves its result as relationship indices.
            ShowStatesOrder = Repository.GetRelTypeByName("IceNet.Lifecycle.LifecycleStates").IsOrderedTo;
		}

	    /// <summary>
	    /// Permission required to see a lifecycle in the list. A value of zero or below turns the
	    /// filter off and lists every lifecycle.
	    /// </summary>
	    public int LifecycleDisplayPermission = 0;

        #region Methods

		/// <summary>
		/// Each of the three guards renders an error span and returns before anything else is
		/// added, so breadcrumbCell remains unset on those paths.
		/// </summary>
		protected override void CreateChildControls()
		{
			if (!LifecycleConfig.Settings[this.Repository].IsEnabled)
			{
                Controls.Add(new IceNetSpan("Lifecycle management is disabled", IceNetStyleClass.Error));
			    return;
			}

			if (Page == null || !(Page is IceNetWebPage))
			{
                Controls.Add(new IceNetSpan("Lifecycle configuration control has to be added to an IceNetWebPage", IceNetStyleClass.Error));
                return;
			}

			if (String.IsNullOrEmpty(ConfigurationFolderKey))
			{
                Controls.Add(new IceNetSpan("ConfigurationFolderKey has to be assigned", IceNetStyleClass.Error));
				return;
			}

			breadcrumbCell = new PlaceHolder();
			Controls.Add(breadcrumbCell);

            Controls.Add(new IceNetSpan(Texts.LifecycleConfiguration, IceNetStyleClass.Title));

			// With no "mode" parameter the control shows the lifecycle list ("lcl").
			string mode;
			if (!string.IsNullOrEmpty(Page.Request["mode"]))
				mode = Page.Page.Request["mode"];
			else
				mode = "lcl";

			// Routing example: "?mode=l&lid=5" shows lifecycle 5, "?mode=l&lid=5&action=d" asks to
			// delete it, and "?mode=t&tid=9" shows transition 9. An unknown mode renders only the
			// breadcrumb placeholder and the title.
			switch (mode)
			{
				//Show list of lifecycles
				case "lcl":
					CreateLifecycleListContent();
					break;

				//create, delete or show lifecycle
				case "l":
				    // Any action other than "c" or "d", including none, falls through to the show
				    // view.
				    if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "c")
				    {
				        CreateLifecycleCreate();
				    }
				    else
				    {
				        if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "d")
				        {
				            CreateLifecycleDelete();
				        }
				        else
				        {
				            CreateLifecycleShow();
				        }
				    }
				    break;

				//create state or show state
				case "p":
				    // In state mode, action "c" has two meanings. Without pid a new state is being
				    // created, located through lid or apid. With pid the existing state is shown
				    // in successor selection mode, where clicking a state in the graph creates a
				    // transition to it.
				    if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "c")
				    {
				        if (string.IsNullOrEmpty(Page.Request["pid"]))
				        {
				            CreateStateCreate();
				        }
				        else
				        {
				            CreateStateShow();
				        }
				    }
				    else
				    {
				        if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "d")
				        {
				            CreateStateDelete();
				        }
				        else
				        {
				            CreateStateShow();
				        }
				    }
				    break;

				//create transition or show transition
				case "t":
				    if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "c")
				    {
				        CreateTransitionCreate();
				    }
				    else
				    {
				        if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "d")
				        {
				            CreateTransitionDelete();
				        }
				        else
				        {
				            CreateTransitionShow();
				        }
				    }
				    break;
			}

			// Runs only after the child controls for the selected view have been added.
			base.CreateChildControls();
		}

		private void CreateLifecycleListContent()
		{
            AddBreadcrumb(null);

            // The lifecycles are the objects of the lifecycle type in the configuration folder,
            // sorted by name using culture-sensitive string comparison.
            IObject[] lifecycles = Repository.GetFolderByKey(ConfigurationFolderKey).GetObjects(Repository.GetObjTypeByName("IceNet.Lifecycle.Lifecycle"), true);
            Array.Sort(lifecycles, delegate(IObject a, IObject b) { return a.Name.CompareTo(b.Name); });

            // Right-floated container for the action box. It is added before the table so the box
            // floats beside it.
            WebControl div = new WebControl(HtmlTextWriterTag.Div);
			div.Style["float"] = "right";
			Controls.Add(div);

			Table table = new Table();
			Controls.Add(table);
			TableBuilder tableBuilder = new TableBuilder(table, Page.Request.RawUrl, TableBuilder.CssStyles.DataTable);

            tableBuilder.NewHeaderCell(Texts.Lifecycle);
            tableBuilder.NewHeaderCell(IceNetTexts.Description);

			// Base link for this view: the cleaned URL plus mode=l. Rows add their lid and the
			// create action adds action=c.
			string urlLc = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "l");

		    foreach (IObject lifecycle in lifecycles)
		    {
                // With a positive permission value, a lifecycle the current user is not authorized
                // for gets no row at all.
                if (LifecycleDisplayPermission <= 0 || HasAuthorization(lifecycle, LifecycleDisplayPermission))
                {
                    tableBuilder.NewRow();
                    tableBuilder.NewCell(lifecycle.Name, UrlUtils.GetUrlWithParam(urlLc, "lid", lifecycle.Id));
                    tableBuilder.NewCell(lifecycle.Description);
                }
		    }

            ActionBox actionBox = new ActionBox();
		    div.Controls.Add(actionBox);
		    actionBox.Title = WebTexts.Actions;
            // mode=l&action=c routes back through CreateChildControls to CreateLifecycleCreate.
            actionBox.Items.Add(new ActionBoxItem(Texts.CreateLifecycle + "...", UrlUtils.GetUrlWithParam(urlLc, "action", "c")));
        }

        /// <summary>
        /// Shows a Yes/No confirmation. Both answers redirect to the lifecycle list, and only Yes
        /// deletes.
        /// </summary>
        private void CreateLifecycleDelete()
        {
            ILifecycle lifecycle = Repository.Get<ILifecycle>(Page.Request["lid"]);
            AddBreadcrumb(lifecycle);

            Controls.Add(new IceNetLineBreak());

            MessageBox confirmationBox = new MessageBox(WebTexts.Delete, SR.Lifecycle_DeleteConfirmation, MessageBoxButtons.YesNo);
            Controls.Add(confirmationBox);
            confirmationBox.ButtonClicked += delegate(object sender, MessageBoxResultEventArgs e)
                {
                    if (e.Result == MessageBoxResult.Yes)
                        Repository.ExecuteTransaction(delegate { lifecycle.DeleteLifecycle();
                                                                ConfigUtils.UpdatedConfig(Repository); });
                    // Goes back to the list by setting mode=lcl and clearing action and lid.
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "lcl");
                    url = UrlUtils.GetUrlWithParam(url, "action", null);
			        url = UrlUtils.GetUrlWithParam(url, "lid", null);
                    Page.Response.Redirect(url);
                };  
        }

        /// <summary>
        /// Deletes a state after confirmation and returns to the view of the lifecycle that owned
        /// it.
        /// </summary>
        private void CreateStateDelete()
        {
            IState state = Repository.Get<IState>(Page.Request["pid"]);
            AddBreadcrumb(state);

            Controls.Add(new IceNetLineBreak());

            MessageBox confirmationBox = new MessageBox(WebTexts.Delete, SR.Lifecycle_DeleteConfirmation, MessageBoxButtons.YesNo);
            Controls.Add(confirmationBox);
            confirmationBox.ButtonClicked += delegate(object sender, MessageBoxResultEventArgs e)
                {
                    // The owning lifecycle's id is read before anything is deleted. This way the
                    // redirect can still target that lifecycle after the state is gone.
                    string id = state.LifecycleStatesReverse.Id;
                    if (e.Result == MessageBoxResult.Yes)
                        Repository.ExecuteTransaction(delegate { state.LifecycleStatesReverse.Touch();
                                                                state.DeleteState();
                                                                ConfigUtils.UpdatedConfig(Repository); });
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "l");
                    url = UrlUtils.GetUrlWithParam(url, "action", null);
			        url = UrlUtils.GetUrlWithParam(url, "lid", id);
                    Page.Response.Redirect(url);
                };
        }

        /// <summary>
        /// Deletes a transition after confirmation and returns to the view of its source state.
        /// </summary>
        private void CreateTransitionDelete()
        {
            ITransition tr = Repository.Get<ITransition>(Page.Request["tid"]);
            AddBreadcrumb(tr);

            Controls.Add(new IceNetLineBreak());

            MessageBox confirmationBox = new MessageBox(WebTexts.Delete, SR.Lifecycle_DeleteConfirmation, MessageBoxButtons.YesNo);
            Controls.Add(confirmationBox);
            confirmationBox.ButtonClicked += delegate(object sender, MessageBoxResultEventArgs e)
                {
                    // The source state id is captured first because the transition is deleted
                    // inside the transaction below.
                    string id = tr.TransitionFromState.Id;
                    if (e.Result == MessageBoxResult.Yes)
                        Repository.ExecuteTransaction(delegate { tr.TransitionFromState.LifecycleStatesReverse.Touch();
                                                                tr.DeleteTransition();
                                                                ConfigUtils.UpdatedConfig(Repository); });
                    // Redirects to mode=p&pid with the source state id, after clearing tid and
                    // action.
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "p");
                    url = UrlUtils.GetUrlWithParam(url, "action", null);
			        url = UrlUtils.GetUrlWithParam(url, "tid", null);
			        url = UrlUtils.GetUrlWithParam(url, "pid", id);
                    Page.Response.Redirect(url);
                };  
        }

        /// <summary>
        /// Creates a transition out of the state given by pid. If pidTo is present, as it is when a
        /// user clicks a graph node in successor selection mode, the transition is created at once.
        /// Otherwise the user picks the target state from a list.
        /// </summary>
        private void CreateTransitionCreate()
        {
            Repository.GetObjTypeByName("IceNet.Lifecycle.Transition");

            IState stateFrom = Repository.Get<IState>(Page.Request["pid"]);
            IState stateTo = !string.IsNullOrEmpty(Page.Request["pidTo"]) 
                                 ? Repository.Get<IState>(Page.Request["pidTo"])
                                 : null;
            // The lifecycle that owns the source state supplies the candidate target states below.
            ILifecycle lifecycle = stateFrom.LifecycleStatesReverse;

            AddBreadcrumb(stateFrom);

            string url = getCleanedUrl();
            url = UrlUtils.GetUrlWithParam(url, "mode", "t");
            // The "{0}" placeholder is appended raw and filled with the new transition id inside
            // the transaction. For example "...?mode=t&tid={0}" becomes "...?mode=t&tid=42".
            // Because mode=t is already set, the URL already has a query string, so "&" is valid.
            url += "&tid={0}";

            if (stateTo == null)
            {
                ///////
                // show a state selection field
                Controls.Add(new IceNetLineBreak());
                Controls.Add(new IceNetSpan(SR.Lifecycle_SelectFollowingState, IceNetStyleClass.Heading));
                Controls.Add(new IceNetLineBreak());

                // Single-row list box with the standard and terminal states of the lifecycle,
                // sorted by name. Each item's value is the state id.
                IceNetListBox ListBox = new IceNetListBox(1);
                Controls.Add(ListBox);
                List<IState> states = new List<IState>();
                states.AddRange(lifecycle.StandardStates);
                states.AddRange(lifecycle.TerminalStates);
                states.Sort(delegate(IState state1, IState state2) { return state1.Name.CompareTo(state2.Name); });
                foreach(IState state in states)
                    ListBox.Items.Add(new ListItem(state.Name, state.Id));

                Controls.Add(new IceNetLineBreak());
                // On save, the selected state is loaded, the transition is created from the source
                // state, the lifecycle is touched, and the URL is completed before the redirect to
                // the new transition.
                IceNetButton submitButton = new IceNetButton(WebTexts.Save, delegate
                {
                    Repository.ExecuteTransaction(delegate
                    {
                        IState state = Repository.Get<IState>(ListBox.SelectedValue);
                        ITransition newTransition = stateFrom.CreateTransition(state);
                        stateFrom.LifecycleStatesReverse.Touch();
                        ConfigUtils.UpdatedConfig(Repository);
                        url = String.Format(url, newTransition.Id);
                    });
                    Page.Response.Redirect(url);
                });
                Controls.Add(submitButton);
            }
            else
            {
                // Direct path: there is no form, and this request ends in the redirect below.
                Repository.ExecuteTransaction(delegate
                {
                    ITransition newTransition = stateFrom.CreateTransition(stateTo);
                    stateFrom.LifecycleStatesReverse.Touch();
                    ConfigUtils.UpdatedConfig(Repository);
                    url = String.Format(url, newTransition.Id);
                });
                Page.Response.Redirect(url);
            }
        }

        /// <summary>
        /// Creates a new state in a lifecycle, and optionally a transition to it from an existing
        /// state.
        /// </summary>
        private void CreateStateCreate()
        {
            IObjType stateType;
            // otid selects the base object type offered for the new state. Without it the generic
            // state type is used.
            if (!string.IsNullOrEmpty(Page.Request["otid"]))
                stateType = Repository.GetObjTypeById(Page.Request["otid"]);
            else
                stateType = Repository.GetObjTypeByName("IceNet.Lifecycle.State");

            // apid is set by the "create successor" action on a state view. The new state then
            // gets a transition from that state.
            IState currentState = !string.IsNullOrEmpty(Page.Request["apid"]) 
                                      ? Repository.Get<IState>(Page.Request["apid"]) 
                                      : null;

            // Without apid the lifecycle comes from lid. With apid it is the lifecycle that owns
            // that state, and the breadcrumb then ends at that state.
            ILifecycle lifecycle = null;
            if (currentState == null)
            {
                lifecycle = Repository.Get<ILifecycle>(Page.Request["lid"]);
                AddBreadcrumb(lifecycle);
            }
            else
            {
                lifecycle = currentState.LifecycleStatesReverse;
                AddBreadcrumb(currentState);
            }

            Controls.Add(new IceNetLineBreak());
            ObjectDetailsControl objDetailsControl = new ObjectDetailsControl(stateType);
		    objDetailsControl.ShowAttributes = true;
            objDetailsControl.ButtonCaption = WebTexts.Save;
            objDetailsControl.DisplayType = true;
            // The type selector lists every type derived from stateType, sorted by display name.
            objDetailsControl.PossibleObjTypes = ModelUtils.GetAllObjTypesOf(stateType, false, delegate(IObjType a, IObjType b) { return a.DisplayName.CompareTo(b.DisplayName); });

            // Creates the state with the selected type, name and description, then lets Save write
            // the remaining attributes. If apid was given, it links the predecessor to the new
            // state. Finally it touches the lifecycle and redirects to mode=p&pid with the new
            // state id.
            objDetailsControl.SubmitButtonClicked += delegate(object sender, ItemEventArgs e)
                {
                    string id = "";
                    Repository.ExecuteTransaction(delegate
                                                    {
                                                        IState newState = lifecycle.CreateState(objDetailsControl.SelectedObjType, objDetailsControl.Name, objDetailsControl.Description);
                                                        objDetailsControl.Save(newState);
                                                        if (currentState != null)
                                                            currentState.CreateTransition(newState);
                                                        
                                                        lifecycle.Touch();
                                                        ConfigUtils.UpdatedConfig(Repository);
                                                        // id is set inside the transaction so the redirect
                                                        // after it can use the new state's id.
                                                        id = newState.Id;
                                                    });
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "pid", id);
                    url = UrlUtils.GetUrlWithParam(url, "action", null);
                    url = UrlUtils.GetUrlWithParam(url, "mode", "p");
                    Page.Response.Redirect(url);
                };
            Controls.Add(objDetailsControl);  
        }

        /// <summary>
        /// Creates a lifecycle in the configuration folder. Both the type and the folder are
        /// resolved once, when the form is built.
        /// </summary>
        private void CreateLifecycleCreate()
        {
            AddBreadcrumb(null);

            IObjType lifecycleType = Repository.GetObjTypeByName("IceNet.Lifecycle.Lifecycle");
            IFolder configFolder = Repository.GetFolderByKey(ConfigurationFolderKey);

            Controls.Add(new IceNetLineBreak());
            ObjectDetailsControl objDetailsControl = new ObjectDetailsControl(lifecycleType);
			objDetailsControl.ShowAttributes = true;
            objDetailsControl.ButtonCaption = WebTexts.Save;

            objDetailsControl.SubmitButtonClicked += delegate(object sender, ItemEventArgs e)
                {
                    string id = "";
                    Repository.ExecuteTransaction(delegate
                                                    {
                                                        // The lifecycle is created with its name and
                                                        // description first, so AfterLifecycleCreated
                                                        // handlers receive a real object before Save adds
                                                        // the other attributes.
                                                        ILifecycle newLifecycle = lifecycleType.Create<ILifecycle>(configFolder,
                                                                                                objDetailsControl.Name,
                                                                                                objDetailsControl.Description);
                                                        if (AfterLifecycleCreated != null)
                                                            AfterLifecycleCreated(this, new LifecycleEditEventArgs(newLifecycle));

                                                        objDetailsControl.Save(newLifecycle);
                                                        ConfigUtils.UpdatedConfig(Repository);
                                                        id = newLifecycle.Id;
                                                    });
                    // Redirects to the new lifecycle's view (mode=l&lid).
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "lid", id);
                    Page.Response.Redirect(UrlUtils.GetUrlWithParam(url, "mode", "l"));
                };
            Controls.Add(objDetailsControl);  
        }

        /// <summary>
        /// The constructor sets this to true, so the Permissions tab is offered in all three show
        /// views unless the host turns it off.
        /// </summary>
        public bool ShowAclTab { get; set; }
        public bool ShowStatesOrder { get; set; }
	    /// <summary>
	    /// Default false. In that case the delete action is disabled for a lifecycle or state that
	    /// is referenced. The transition view never disables its delete action.
	    /// </summary>
	    public bool AllowDeleteReferencedLifecyclesAndStates { get; set; }

        /// <summary>
        /// Configurationobjects are searched in this folder
        /// </summary>
        public string ConfigurationFolderKey { get; set; }

        /// <summary>
        /// Tab strip items supplied by the host. They are appended after the built-in tabs in every
        /// show view. Selecting one whose tab id is not built in raises DisplayExtraTab so the host
        /// can fill the content.
        /// </summary>
        private List<TabStripItem> extraTabs = new List<TabStripItem>();
        public List<TabStripItem> ExtraTabs
        {
            get { return extraTabs; }
        }

        /// <summary>
        /// Gives a DisplayExtraTab handler the selected tab id and the TabControl whose
        /// ContentControls it should fill.
        /// </summary>
        public class LifecycleTabEventArgs : EventArgs
        {
            public string TabId;
            public TabControl TabControl;

            public LifecycleTabEventArgs(string tabId, TabControl pTabControl)
            {
                TabId = tabId;
                TabControl = pTabControl;
            }
        }

        public event EventHandler<LifecycleTabEventArgs> DisplayExtraTab;

		/// <summary>
		/// Shows one lifecycle: actions, an editable details form, and tabs for the graph, state
		/// order, permissions and host extras.
		/// </summary>
		private void CreateLifecycleShow()
		{
            ILifecycle lifecycle = Repository.Get<ILifecycle>(Page.Request["lid"]);
			AddBreadcrumb(lifecycle);

			Controls.Add(new IceNetLineBreak());

            WebControl div = new WebControl(HtmlTextWriterTag.Div);
			div.Style["float"] = "right";
			Controls.Add(div);

            ActionBox actionBox = new ActionBox();
			div.Controls.Add(actionBox);

            // The create state link has mode=p&action=c&lid and no pid, so the router sends it to
            // CreateStateCreate.
            string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "action", "c");
			url = UrlUtils.GetUrlWithParam(url, "mode", "p");
            url = UrlUtils.GetUrlWithParam(url, "lid", lifecycle.Id);

			actionBox.Title = WebTexts.Actions;
			// The delete link keeps the current request's parameters (mode=l, lid) and only adds
			// action=d, so it routes to CreateLifecycleDelete.
			ActionBoxItem deleteItem = new ActionBoxItem(WebTexts.Delete + "...", UrlUtils.GetUrlWithParam(Page.Request, "action", "d"));
	       if (!AllowDeleteReferencedLifecyclesAndStates && lifecycle.IsReferenced)
            {
                deleteItem.Enabled = false;
            }
			actionBox.Items.Add(deleteItem);
            actionBox.Items.Add(new ActionBoxItem(SR.Lifecycle_CreateState + "...", url));
			
			// Saving writes the form back into the lifecycle and reloads the same URL.
			ObjectDetailsControl objDetailsControl = new ObjectDetailsControl(lifecycle);
			objDetailsControl.AlternativeTitleType = Texts.Lifecycle;
			objDetailsControl.AlternativeTitleName = Texts.Lifecycle;
			objDetailsControl.ShowAttributes = true;
            objDetailsControl.ButtonCaption = WebTexts.Save;
			objDetailsControl.SubmitButtonClicked += delegate(object sender, ItemEventArgs e)
			{
                Repository.ExecuteTransaction(delegate { objDetailsControl.Save(lifecycle);
                                                        ConfigUtils.UpdatedConfig(Repository); });
                Page.Response.Redirect(Page.Request.RawUrl);
			};
			Controls.Add(objDetailsControl);  

			Controls.Add(new IceNetLineBreak());

            // Without a "tab" parameter the graph tab is active.
            string tab;
            if (!string.IsNullOrEmpty(Page.Request["tab"]))
                tab = Page.Request["tab"];
            else
                tab = "States";

			//=======================================
			// Create tabs
			//=======================================
		    TabControl tabControl = new TabControl();
			Controls.Add(tabControl);
			// Each tab links to the current URL with its tab id. The third argument marks the tab
			// that matches the requested one as selected.
			tabControl.TabItems.Add(SR.Lifecycle_Graph, UrlUtils.GetUrlWithParam(Page.Request, "tab", "States"), tab == "States");
            if (ShowStatesOrder)
                tabControl.TabItems.Add(SR.Lifecycle_StateOrder, UrlUtils.GetUrlWithParam(Page.Request, "tab", "order"), tab == "order");
			if (ShowAclTab)
				tabControl.TabItems.Add(IceNetTexts.Permissions, UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), tab == "acl");
		    foreach (TabStripItem item in ExtraTabs)
		        tabControl.TabItems.Add(item);

			switch (tab)
			{
                //==================
                // States
                //==================
				case "States":
                    CreateStatesContent(tabControl, lifecycle);
					break;

				//==================
				// ACL
				//==================
				case "acl":
					// Permissions are edited for the lifecycle id. Adding or removing an entry
					// runs in a transaction and reloads the page.
					AclControl aclControl = new AclControl(AuthorizedItemType.NotSpecified, lifecycle.Id);
                    aclControl.Width = Unit.Percentage(100);
                    tabControl.ContentControls.Add(aclControl);
                    aclControl.AddClick += delegate 
                        {
                            Repository.ExecuteTransaction(delegate { aclControl.AddAuth(); });
                            Page.Response.Redirect(Page.Request.RawUrl);
                        };
					aclControl.RemoveClick += delegate
						{
                            Repository.ExecuteTransaction(delegate { aclControl.RemoveAuth(); });
						    Page.Response.Redirect(Page.Request.RawUrl);
					    };
					break;

                //==================
                // Order
                //==================
                case "order":
                    // Forward LifecycleStates relationships from the lifecycle to its states. If
                    // there are none, the tab stays empty.
                    IRelationship[] rels = lifecycle.GetRelationships("IceNet.Lifecycle.LifecycleStates", RelDirection.Forward);
                    if (rels.Length == 0)
                        break;

                    /////////
                    // control init
                    Table table = new Table();
                    TableRow tableRow = new TableRow();
                    TableCell firstCell = new TableCell();
                    TableCell secondCell = new TableCell();
                    table.Rows.Add(tableRow);
                    tableRow.Cells.Add(firstCell);
                    tableRow.Cells.Add(secondCell);
                    tabControl.ContentControls.Add(table);

                    /////////
                    // add sortable list box
                    IState[] states = lifecycle.LifecycleStates;
                    HtmlSelect htmlSelect = new HtmlSelect();
                    htmlSelect.Multiple = true;
                    // The list box is tall enough to show every state without scrolling.
                    htmlSelect.Size = states.Length;
                    firstCell.Controls.Add(htmlSelect);

                    foreach (IRelationship rel in rels)
                    {
                        // Each option's value is "state_" plus the relationship id, not the state
                        // id, because the save handler reorders relationships. The visible text
                        // comes from LifecycleUtils.GetStateDisplayName.
                        htmlSelect.Items.Add(new ListItem(LifecycleUtils.GetStateDisplayName(rel.ObjectTo.Name), Url("state_" + rel.Id)));
                    }

                    /////////
                    // register JS helper functions
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, GetType(), "LifecycleConfig_OrderStates", ReflectionUtils.GetTextResource(typeof(LifecycleConfigControl).Assembly, "RaltaDor.IceNet.Domain.Lifecycle.Web.UI.SortableListBox.js"), true);
                    
                    /////////
                    // buttons to move up and to move down
                    HyperLink upButton = new HyperLink();
                    upButton.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(WebConfig), "RaltaDor.IceNet.Web.UI.Images.ArrowUp.gif");
                    upButton.Style["border"] = "0px";
                    secondCell.Controls.Add(upButton);
                    secondCell.Controls.Add(new IceNetLineBreak());

                    HyperLink downButton = new HyperLink();
                    downButton.ImageUrl = Page.ClientScript.GetWebResourceUrl(typeof(WebConfig), "RaltaDor.IceNet.Web.UI.Images.ArrowDown.gif");
                    downButton.Style["border"] = "0px";
                    secondCell.Controls.Add(downButton);

                    /////////
                    // save button
                    tabControl.ContentControls.Add(new IceNetLineBreak());
                    HtmlButton oSubmit = new HtmlButton();
                    oSubmit.InnerText = WebTexts.Save;
                    // Expects the posted select field to list option values, comma-separated, in
                    // the new order. Example: "state_7,state_3" becomes ["7","3"], after Remove
                    // drops the 6-character prefix, giving orderedRels[0] = relationship 7 and
                    // orderedRels[1] = relationship 3. Slots past the posted count stay null.
                    oSubmit.ServerClick += delegate
                                               {
                                                   string selectedValues = Page.Request.Form[htmlSelect.Name];
                                                   string[] indices = new string[0];
                                                   if (selectedValues != null)
                                                       indices = selectedValues.Split(',');
                                                   for (int i = 0; i < indices.Length; i++)
                                                       indices[i] = indices[i].Remove(0, "state_".Length);
                                                   IRelationship[] orderedRels = new IRelationship[rels.Length];
                                                   for (int i = 0; i < indices.Length; i++)
                                                       foreach (IRelationship rel in rels)
                                                           if (rel.Id == indices[i])
                                                               orderedRels[i] = rel;
                                                   Repository.ExecuteTransaction(delegate 
                                                                                 {
                                                                                 // The new order is applied to the forward
                                                                                 // relationships. The lifecycle is then touched and
                                                                                 // the configuration is marked as updated in the same
                                                                                 // transaction.
                                                                                 lifecycle.SetRelationshipIndices(RelDirection.Forward, orderedRels);

                                                                                 lifecycle.Touch();
                                                                                 ConfigUtils.UpdatedConfig(Repository);
                                                                                 });
                                                   Page.Response.Redirect(Page.Request.RawUrl);
                                               };
                    tabControl.ContentControls.Add(oSubmit);

                    /////////
                    // register JS submit function
                    upButton.Attributes["onclick"] = "javascript:return doMoveUp('"+htmlSelect.ClientID+"');";
                    downButton.Attributes["onclick"] = "javascript:return doMoveDown('"+htmlSelect.ClientID+"');";
                    oSubmit.Attributes["onclick"] = "javascript:       doSubmit('" + htmlSelect.ClientID + "');";
                    break;

                //==================
                // Extra tabs
                //==================
                default:
			        if (DisplayExtraTab != null)
			            DisplayExtraTab(this, new LifecycleTabEventArgs(tab, tabControl));
			        break;
			}
		}

		/// <summary>
		/// Shows one state: actions, a details form with an added type selector, and tabs for the
		/// graph, permissions, actions and host extras.
		/// </summary>
		private void CreateStateShow()
		{
            IObjType stateType;
            // otid sets the base type whose derived types fill the type dropdown. Without it the
            // generic state type is used.
            if (!string.IsNullOrEmpty(Page.Request["otid"]))
                stateType = Repository.GetObjTypeById(Page.Request["otid"]);
            else
                stateType = Repository.GetObjTypeByName("IceNet.Lifecycle.State");

            IState state = Repository.Get<IState>(Page.Request["pid"]);
		    AddBreadcrumb(state);

			Controls.Add(new IceNetLineBreak());

		    WebControl div = new WebControl(HtmlTextWriterTag.Div);
			div.Style["float"] = "right";
			Controls.Add(div);

		    ActionBox actionBox = new ActionBox();
			
			div.Controls.Add(actionBox);
			actionBox.Title = WebTexts.Actions;
			ActionBoxItem deleteItem = new ActionBoxItem(WebTexts.Delete + "...", UrlUtils.GetUrlWithParam(Page.Request, "action", "d"));
            // The delete action stays enabled when referenced states may be deleted, or when this
            // state is not referenced.
            if (!AllowDeleteReferencedLifecyclesAndStates && state.IsReferenced)
            {
                deleteItem.Enabled = false;
            }
			actionBox.Items.Add(deleteItem);
			// In successor selection mode (action=c) the action box offers a link without action,
			// which leaves that mode. Otherwise it offers the link that enters it.
			if (!string.IsNullOrEmpty(Page.Request["action"]) && Page.Request["action"] == "c")
			{
                string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "p");
                url = UrlUtils.GetUrlWithParam(url, "pid", state.Id);
				actionBox.Items.Add(new ActionBoxItem(SR.Lifecycle_CreateTransitionExit + "...", url));
			}
			else
			{
                string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "action", "c");
                url = UrlUtils.GetUrlWithParam(url, "mode", "p");
                url = UrlUtils.GetUrlWithParam(url, "pid", state.Id);
				actionBox.Items.Add(new ActionBoxItem(SR.Lifecycle_CreateTransition + "...", url));
			}

			// The successor link mode=p&action=c&apid routes to CreateStateCreate, which creates a
			// new state together with a transition from this one.
			string urlAP = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "p");
            urlAP = UrlUtils.GetUrlWithParam(urlAP, "action", "c");
			urlAP = UrlUtils.GetUrlWithParam(urlAP, "apid", state.Id);

            Repository.GetObjTypeByName("IceNet.Lifecycle.StandardState");
            Repository.GetObjTypeByName("IceNet.Lifecycle.TerminalState");
			actionBox.Items.Add(new ActionBoxItem(SR.Lifecycle_CreateSuccessor + "...", urlAP));

			ObjectDetailsControl objDetailsControl = new ObjectDetailsControl(state);
		    objDetailsControl.ShowAttributes = true;
		    objDetailsControl.ButtonCaption = WebTexts.Save;
		    DropDownList objectTypeBox = null;
		    // Runs once the details table is built. It inserts a Type row at index 2 with a
		    // dropdown of all types derived from stateType, keyed by type name and preselected to
		    // the state's current type. objectTypeBox is only assigned here, and the submit
		    // handler reads it.
		    objDetailsControl.RenderingFinished += delegate {
                TableRow otRow = new TableRow();
                ((Table) objDetailsControl.Table).Rows.AddAt(2, otRow);
		        TableCell otCell = new TableCell {CssClass = "ice_details", Text = Html(WebTexts.Type)};
		        otRow.Cells.Add(otCell);
                
                TableCell otCellContent = new TableCell();
                otRow.Cells.Add(otCellContent);
                otCellContent.CssClass = "ice_details_edit";
                objectTypeBox = new DropDownList();
                objectTypeBox.CssClass = "ice_input";
                objectTypeBox.ID = "typeslist";
                objectTypeBox.Width = Unit.Percentage(100);
                IObjType[] objTypes = ModelUtils.GetAllObjTypesOf(stateType, false, delegate(IObjType a, IObjType b) { return a.DisplayName.CompareTo(b.DisplayName); });
                objectTypeBox.Items.AddRange(objTypes.Select(objType => new ListItem(ModelUtils.GetDisplayName(objType), objType.Name)).ToArray());
		        objectTypeBox.SelectedValue = state.ObjType.Name;
                otCellContent.Controls.Add(objectTypeBox);
		    };
			objDetailsControl.SubmitButtonClicked += delegate(object sender, ItemEventArgs e)
			{
                Repository.ExecuteTransaction(delegate {
                                                        // The object type is changed first, so Save writes
                                                        // the attributes against the new type. Then the
                                                        // owning lifecycle is touched.
                                                        state.ChangeObjType(Repository.GetObjTypeByName(objectTypeBox.SelectedValue));
                                                        objDetailsControl.Save(state);
                                                        state.LifecycleStatesReverse.Touch();
                                                        ConfigUtils.UpdatedConfig(Repository);
                                                       });
                Page.Response.Redirect(Page.Request.RawUrl);
			};
			Controls.Add(objDetailsControl);  

			Controls.Add(new IceNetLineBreak());

            string tab;
            if (!string.IsNullOrEmpty(Page.Request["tab"]))
                tab = Page.Request["tab"];
            else
                tab = "States";

			//
			// Create tabs
			//
            TabControl tabControl = new TabControl();
			this.Controls.Add(tabControl);
			tabControl.TabItems.Add(SR.Lifecycle_Graph, UrlUtils.GetUrlWithParam(Page.Request, "tab", "States"), tab == "States");
			if (ShowAclTab)
				tabControl.TabItems.Add(IceNetTexts.Permissions, UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), tab == "acl");
            tabControl.TabItems.Add(SR.Lifecycle_Actions, UrlUtils.GetUrlWithParam(Page.Request, "tab", "actions"), tab == "actions");

		    foreach (TabStripItem item in ExtraTabs)
		        tabControl.TabItems.Add(item);

		    switch (tab)
			{
				//==================
				// Lifecycle
				//==================
				case "States":
				    // In successor selection mode a heading asks the user to click the target
				    // state in the graph.
				    if (Page.Request["action"] == "c")
						tabControl.ContentControls.Add(new IceNetSpan(Texts.SelectSuccessor, IceNetStyleClass.Heading));
                    // Draws the whole lifecycle that owns the state. CreateStatesContent
                    // highlights the state through its pid parameter.
                    CreateStatesContent(tabControl, state.LifecycleStatesReverse);
					break;

				//==================
				// ACL
				//==================
				case "acl":
					AclControl aclControl = new AclControl(AuthorizedItemType.NotSpecified, state.Id);
				    aclControl.Width = Unit.Percentage(100);
				    tabControl.ContentControls.Add(aclControl);
					aclControl.AddClick += delegate
						{
                            Repository.ExecuteTransaction(delegate { aclControl.AddAuth(); });
						    Page.Response.Redirect(Page.Request.RawUrl);
					    };
					aclControl.RemoveClick += delegate
						{
                            Repository.ExecuteTransaction(delegate { aclControl.RemoveAuth(); });
						    Page.Response.Redirect(Page.Request.RawUrl);
					    };
					break;

                //==================
                // Actions
                //==================
				case "actions":
                    // The actions tab edits the state's requirements. Save runs saveFilter inside
                    // a transaction and reloads.
                    RequirementDetailsControl reqeuirementDetailsControl = new RequirementDetailsControl() { Mode = RequirementDetailsControl.RequirementsMode.EditState, EditedObject = state };
                    tabControl.ContentControls.Add(reqeuirementDetailsControl);

                    IceNetButton saveButton = new IceNetButton(WebTexts.Save, delegate 
					    {
                            Repository.ExecuteTransaction(delegate 
                            {
                                reqeuirementDetailsControl.saveFilter();
                            });
					        Page.Response.Redirect(Page.Request.RawUrl);
					    });
					tabControl.ContentControls.Add(saveButton);
					break;

                //==================
                // Extra tabs
                //==================
                default:
			        if (DisplayExtraTab != null)
			            DisplayExtraTab(this, new LifecycleTabEventArgs(tab, tabControl));
			        break;
			}
		}

		/// <summary>
		/// Shows one transition: a delete action, a details form, and tabs for the graph,
		/// permissions, actions with requirements, and host extras.
		/// </summary>
		private void CreateTransitionShow()
		{
            ITransition transition = Repository.Get<ITransition>(Page.Request["tid"]);
		    AddBreadcrumb(transition);

			Controls.Add(new IceNetLineBreak());

		    WebControl div = new WebControl(HtmlTextWriterTag.Div);
			div.Style["float"] = "right";
			Controls.Add(div);

		    ActionBox actionBox = new ActionBox();
			div.Controls.Add(actionBox);
			actionBox.Title = WebTexts.Actions;
			actionBox.Items.Add(new ActionBoxItem(WebTexts.Delete + "...", UrlUtils.GetUrlWithParam(Page.Request, "action", "d")));

			ObjectDetailsControl objDetailsControl = new ObjectDetailsControl(transition);
		    objDetailsControl.ShowAttributes = true;
		    objDetailsControl.ButtonCaption = WebTexts.Save;
			objDetailsControl.SubmitButtonClicked += delegate(object sender, ItemEventArgs e)
			{
                // Saves the transition, then touches the lifecycle reached through its source
                // state, all in one transaction.
                Repository.ExecuteTransaction(delegate {
                                                        objDetailsControl.Save(transition);
                                                        transition.TransitionFromState.LifecycleStatesReverse.Touch();
                                                        ConfigUtils.UpdatedConfig(Repository);
                                                       });
                Page.Response.Redirect(Page.Request.RawUrl);
			};
			Controls.Add(objDetailsControl);

			Controls.Add(new IceNetLineBreak());

			//
			// Create tabs
			//
            TabControl tabControl = new TabControl();
			Controls.Add(tabControl);

            string tab;
            if (!string.IsNullOrEmpty(Page.Request["tab"]))
                tab = Page.Request["tab"];
            else
                tab = "States";

			tabControl.TabItems.Add(SR.Lifecycle_Graph, UrlUtils.GetUrlWithParam(Page.Request, "tab", "States"), tab == "States");
			if (ShowAclTab)
				tabControl.TabItems.Add(IceNetTexts.Permissions, UrlUtils.GetUrlWithParam(Page.Request, "tab", "acl"), tab == "acl");
            tabControl.TabItems.Add(SR.Lifecycle_ActionsAndRequirements, UrlUtils.GetUrlWithParam(Page.Request, "tab", "actions"), tab == "actions");

		    foreach (TabStripItem item in ExtraTabs)
		        tabControl.TabItems.Add(item);

		    switch (tab)
			{
				//==================
				// Lifecycle
				//==================
				case "States":
				    if (Page.Request["action"] == "c")
						tabControl.ContentControls.Add(new IceNetSpan(SR.Lifecycle_SelectSuccessor, IceNetStyleClass.Heading));
                    // The graph shows the lifecycle of the transition's source state, with this
                    // transition highlighted through tid.
                    CreateStatesContent(tabControl, transition.TransitionFromState.LifecycleStatesReverse);
					break;

				//==================
				// ACL
				//==================
				case "acl":
					AclControl aclControl = new AclControl(AuthorizedItemType.NotSpecified, transition.Id);
				    aclControl.Width = Unit.Percentage(100);
				    tabControl.ContentControls.Add(aclControl);
					aclControl.AddClick += delegate
						{
                            Repository.ExecuteTransaction(delegate { aclControl.AddAuth(); });
						    Page.Response.Redirect(Page.Request.RawUrl);
					    };
					aclControl.RemoveClick += delegate
						{
                            Repository.ExecuteTransaction(delegate { aclControl.RemoveAuth(); });
						    Page.Response.Redirect(Page.Request.RawUrl);
					    };
					break;

                //==================
                // Actions & Requirements
                //==================
				case "actions":
					// Two top-aligned cells side by side: the requirement details editor and the
					// lifecycle requirements configuration for this transition.
					Table table = new Table();
			        tabControl.ContentControls.Add(table);
					TableBuilder tableBuilder = new TableBuilder(table);

                    RequirementDetailsControl reqeuirementDetailsControl = new RequirementDetailsControl() { Mode = RequirementDetailsControl.RequirementsMode.EditTransition, EditedObject = transition };
                    tableBuilder.NewCell().Controls.Add(reqeuirementDetailsControl);
                    tableBuilder.CurrentCell.VerticalAlign = VerticalAlign.Top;

                    var controlLSRC = new LifecycleRequirementsConfigControl();
                    controlLSRC.Transition = transition;
                    tableBuilder.NewCell().Controls.Add(controlLSRC);
					tableBuilder.CurrentCell.VerticalAlign = VerticalAlign.Top;

                    // One save button commits both editors in a single transaction: saveFilter
                    // first, then Submit. It then reloads the page.
                    IceNetButton saveButton = new IceNetButton(WebTexts.Save, delegate 
					    {
                            Repository.ExecuteTransaction(delegate 
                            {
                                reqeuirementDetailsControl.saveFilter();
                                controlLSRC.Submit();
                            });
					        Page.Response.Redirect(Page.Request.RawUrl);
					    });
					tabControl.ContentControls.Add(saveButton);
					break;

                //==================
                // Extra tabs
                //==================
                default:
			        if (DisplayExtraTab != null)
			            DisplayExtraTab(this, new LifecycleTabEventArgs(tab, tabControl));
			        break;
			}
		}

        /// <summary>
        /// Adds the lifecycle graph image, its clickable image map and a legend. Node links depend
        /// on whether the request is in successor selection mode (action=c).
        /// </summary>
        private void CreateStatesContent(TabControl tabControl, ILifecycle lifecycle)
        {
            // The "click to edit" hint only appears outside successor selection mode.
            if (string.IsNullOrEmpty(Page.Request["action"]) || Page.Request["action"] != "c")
                tabControl.ContentControls.Add(new IceNetSpan(Texts.ClickToEditState, IceNetStyleClass.Information));

            tabControl.ContentControls.Add(new IceNetLineBreak());

            // "{0}" is filled later with the encoded lifecycle id, while pid and tid are appended
            // directly. Example: lifecycle 5 with pid=9 gives "~/lifecycleimage.ashx?lid=5&pid=9".
            string lifecycleImageUrl = "~/lifecycleimage.ashx?lid={0}";

            List<string> highlightXStateIds = new List<string>();
            // The state named by pid is loaded and its id is highlighted in the drawn graph.
            if (!string.IsNullOrEmpty(Page.Request["pid"]))
            {
                IState state = Repository.Get<IState>(Page.Request["pid"]);
                highlightXStateIds.Add(state.Id);
                lifecycleImageUrl += "&pid=" + Url(Page.Request["pid"]);
            }

            List<string> highlightTransitionIds = new List<string>();
            // Likewise, the transition named by tid is highlighted.
            if (!string.IsNullOrEmpty(Page.Request["tid"]))
            {
                ITransition transition = Repository.Get<ITransition>(Page.Request["tid"]);
                highlightTransitionIds.Add(transition.Id);
                lifecycleImageUrl += "&tid=" + Url(Page.Request["tid"]);
            }

            IceNetImage image = new IceNetImage(string.Format(lifecycleImageUrl, Url(lifecycle.Id)));
            // Binds the image to the client-side image map named "lifecycle". The map markup comes
            // from DrawGraph below.
            image.Attributes["usemap"] = "#lifecycle";
            tabControl.ContentControls.Add(image);

            // In normal mode, state nodes link to mode=p&pid={id}. In successor mode they link to
            // mode=t&action=c&pid={current}&pidTo={id}, which CreateTransitionCreate turns into a
            // transition right away.
            string pUrl = "";
            if (string.IsNullOrEmpty(Page.Request["action"]) || Page.Request["action"] != "c")
            {
                pUrl = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "p");
                pUrl = UrlUtils.GetUrlWithParam(pUrl, "mode", "p");
                pUrl += "&pid={0}";
            }
            else
            {
                pUrl = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "t");
                pUrl = UrlUtils.GetUrlWithParam(pUrl, "pid", Page.Request["pid"]);
                pUrl = UrlUtils.GetUrlWithParam(pUrl, "action", "c");
                pUrl += "&pidTo={0}";
            }

            // Transition edges always link to the transition view, mode=t&tid={id}.
            string tUrl = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "t");
            tUrl += "&tid={0}";
            byte[] mapImage; string graphMap;
            // DrawGraph fills each node and edge link template with the element's id and returns
            // the map markup in graphMap.
            new LifecycleGraphHelper(Repository).DrawGraph(lifecycle, new LifecycleGraphHelper.UrlTemplate(pUrl, tUrl), highlightXStateIds, highlightTransitionIds, out mapImage, out graphMap);
            LiteralControl graphMapControl = new LiteralControl(graphMap);
            tabControl.ContentControls.Add(graphMapControl);
            tabControl.ContentControls.Add(new IceNetLineBreak());
            tabControl.ContentControls.Add(new IceNetSpan(SR.Lifecycle_Legend, IceNetStyleClass.Title));
            tabControl.ContentControls.Add(new LifecycleGraphHelper(Repository).GenerateLegendTable(Repository));
        }

        /// <summary>
        /// Builds the full trail for obj and puts it into breadcrumbCell. A null obj gives just the
        /// root entry.
        /// </summary>
        private void AddBreadcrumb(IObject obj)
        {
            BreadCrumb breadCrumb = new BreadCrumb();
            AddBreadcrumbAndUp(breadCrumb, obj);
            breadcrumbCell.Controls.Add(breadCrumb);
        }

        /// <summary>
        /// Recursive: a transition first adds its source state, a state first adds its lifecycle,
        /// and a lifecycle first adds the root. So for transition T from state S in lifecycle L the
        /// trail reads root, L, S, T, separated by separators.
        /// </summary>
        private void AddBreadcrumbAndUp(BreadCrumb breadCrumb, IObject obj)
        {
            if (obj == null)
            {
                string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "lcl");
                breadCrumb.Items.Add(Texts.Lifecycle, url);
            }
            else
            {
                // Types are checked with IsOf, so derived state types match the state branch. An
                // object matching none of the three types adds nothing.
                if (obj.IsOf(Repository.GetObjTypeByName("IceNet.Lifecycle.Lifecycle")))
                {
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "l");
                    url = UrlUtils.GetUrlWithParam(url, "lid", obj.Id);
                    AddBreadcrumbAndUp(breadCrumb, null);
                    breadCrumb.Items.AddSeparator();
                    breadCrumb.Items.Add(obj.Name, Page.ClientScript.GetWebResourceUrl(typeof(LifecycleConfigControl), "RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Images.lifecycle.gif"), url);
                }
                else if (obj.IsOf(Repository.GetObjTypeByName("IceNet.Lifecycle.State")))
                {
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "p");
                    url = UrlUtils.GetUrlWithParam(url, "pid", obj.Id);
                    AddBreadcrumbAndUp(breadCrumb, obj.Cast<IState>().LifecycleStatesReverse);
                    breadCrumb.Items.AddSeparator();
                    breadCrumb.Items.Add(obj.Name, Page.ClientScript.GetWebResourceUrl(typeof(LifecycleConfigControl), "RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Images.lifecyclephase.gif"), url);
                }
                else if (obj.IsOf(Repository.GetObjTypeByName("IceNet.Lifecycle.Transition")))
                {
                    string url = UrlUtils.GetUrlWithParam(getCleanedUrl(), "mode", "t");
                    url = UrlUtils.GetUrlWithParam(url, "tid", obj.Id);
                    AddBreadcrumbAndUp(breadCrumb, obj.Cast<ITransition>().TransitionFromState);
                    breadCrumb.Items.AddSeparator();
                    breadCrumb.Items.Add(obj.Name, Page.ClientScript.GetWebResourceUrl(typeof(LifecycleConfigControl), "RaltaDor.IceNet.Domain.Lifecycle.Web.UI.Images.lifecycletransition.gif"), url);
                }
            }
        }

        /// <summary>
        /// Remove all unnecessary URL parts
        /// </summary>
        /// <returns>returns the cleaned URL</returns>
        private string getCleanedUrl()
        {
            // Removes every navigation parameter this control uses and keeps any other parameters
            // of the host page. Every link and redirect starts from this neutral base, and old
            // lid, pid or tab values cannot leak into a new view.
            string url = UrlUtils.GetUrlWithParam(Page.Request, "mode", null);
            url = UrlUtils.GetUrlWithParam(url, "action", null);
            url = UrlUtils.GetUrlWithParam(url, "lid", null);
            url = UrlUtils.GetUrlWithParam(url, "pid", null);
            url = UrlUtils.GetUrlWithParam(url, "pidTo", null);
            url = UrlUtils.GetUrlWithParam(url, "tid", null);
            url = UrlUtils.GetUrlWithParam(url, "tab", null);
            url = UrlUtils.GetUrlWithParam(url, "apid", null);
            url = UrlUtils.GetUrlWithParam(url, "otid", null);
            return url;
        }

        #endregion
	}
}
