/*
 * Shows every lifecycle action from the repository's lifecycle configuration folder as a checkbox,
 * ticking the ones already attached to the current object, and Submit writes the changes back.
 * Mode chooses whether the object is treated as a state and its enter actions, or as a transition
 * and its transition actions. Setting Mode or Object marks the child controls as not created, so
 * they are rebuilt. Submit only sees checkboxes that CreateChildControls put into the checkbox
 * map, so the controls must exist and hold their posted values before Submit runs.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI
{
    internal class LifecycleActionsConfigControl : IceNetWebControl, INamingContainer
    {
        #region constructor
        public LifecycleActionsConfigControl()
        {
        }
        #endregion
        #region public
        #region enum
        public enum LifecycleActionsConfigControlMode
        {
            StateEnter,
            Transition
        }
        #endregion
        #region Mode
        private LifecycleActionsConfigControlMode m_mode;
        public LifecycleActionsConfigControlMode Mode
        {
            get
            {
                return m_mode;
            }
            set
            {
                m_mode = value;
                // Resetting this flag makes the next EnsureChildControls call rebuild the list, so
                // the heading and the ticked actions follow the new mode.
                ChildControlsCreated = false;
            }
        }
        #endregion
        #region Object
        private IObject m_pObject;
        public IObject Object
        {
            get
            {
                return m_pObject;
            }
            set
            {
                m_pObject = value;
                ChildControlsCreated = false;
            }
        }
        #endregion
        #endregion
        #region protected
        /// <summary>
        /// Links each rendered checkbox to its action; CreateChildControls fills it and Submit
        /// reads it, so an action without a checkbox here is never added or removed.
        /// </summary>
        private Dictionary<CheckBox, ILifecycleAction> m_dcCheckBoxes = new Dictionary<CheckBox, ILifecycleAction>();
        protected override void CreateChildControls()
        {
            // The list can be rebuilt after Mode or Object changes, and old entries would
            // otherwise be handed to Submit with checkboxes that are no longer on the page.
            m_dcCheckBoxes.Clear();
            string txt;
            switch (Mode)
            {
                case LifecycleActionsConfigControlMode.StateEnter:
                    txt = SR.Lifecycle_EnterActions;
                    break;
                case LifecycleActionsConfigControlMode.Transition:
                    txt = SR.Lifecycle_Actions;
                    break;
                default:
                    throw new NotImplementedException();
            }
            Label lb = new Label();
            lb.Text = txt;
            lb.CssClass = "ice_text_subtitle";
            Controls.Add(lb);

            ILifecycleAction[] allActions = Repository.GetFolderByKey(RepositoryConfigBase<LifecycleConfig>.Settings[Repository].ConfigurationFolderKey).Get<ILifecycleAction>(Repository.GetObjTypeByName("IceNet.Lifecycle.LifecycleAction"), true, 999);
            if (allActions.Length > 0)
            {
                // Alphabetical by name, so the checkbox order does not depend on the order the
                // folder returns.
                Array.Sort(allActions, delegate (ILifecycleAction x, ILifecycleAction y)
                {
                    return x.Name.CompareTo(y.Name);
                });

                // Holds the actions already attached to the object; it is only used below to
                // decide which boxes start ticked.
                List<ILifecycleAction> existActions = new List<ILifecycleAction>();
                switch (Mode)
                {
                    case LifecycleActionsConfigControlMode.StateEnter:
                        existActions.AddRange(Object.Cast<IState>().StateEnterActions);
                        break;
                    case LifecycleActionsConfigControlMode.Transition:
                        existActions.AddRange(Object.Cast<ITransition>().TransitionActions);
                        break;
                    default:
                        throw new NotImplementedException();
                }

                foreach (ILifecycleAction action in allActions)
                {
                    Controls.Add(new LiteralControl("<div style='padding-bottom:5px;'>"));

                    Table tab = new Table();
                    Controls.Add(tab);

                    TableRow row = new TableRow();
                    tab.Rows.Add(row);

                    CheckBox cb = new CheckBox();
                    // The ID comes from the action Id, so it stays the same across postbacks and
                    // ASP.NET restores the posted Checked value to the same action's box.
                    cb.ID = "action" + action.Id;
                    // Boxes are preselected only on the first request; on a postback the posted
                    // value wins, so the user's changes are not overwritten.
                    if (!Page.IsPostBack && existActions.Exists(delegate (ILifecycleAction a) { return a.Id == action.Id; }))
                    {
                        cb.Checked = true;
                    }
                    m_dcCheckBoxes.Add(cb, action);
                    

                    TableCell cell = new TableCell();
                    cell.Controls.Add(cb);
                    cell.VerticalAlign = VerticalAlign.Top;
                    row.Cells.Add(cell);

                    cell = new TableCell();
                    // Name and description pass through Html before they are written as literal
                    // markup.
                    cell.Controls.Add(new LiteralControl(Html(action.Name)));
                    if (!string.IsNullOrEmpty(action.Description))
                    {
                        cell.Controls.Add(new LiteralControl("</br>"));
                        cell.Controls.Add(new LiteralControl("<i>" + Html(action.Description) + "</i>"));
                    }
                    row.Cells.Add(cell);

                    Controls.Add(new LiteralControl("</div>"));
                }
            }
            else
            {
                Label lbNoItems = new Label();
                lbNoItems.Text = WebTexts.NoItemsFound;
                Controls.Add(lbNoItems);
            }

            base.CreateChildControls();
        }
        #endregion
        #region Methods
        /// <summary>
        /// Applies the difference between the ticked boxes and the actions now attached. A box that
        /// is ticked but not attached is added, and one that is attached but not ticked is removed;
        /// all others are left alone. For example, with A and B attached and B and C ticked, C is
        /// added, A is removed and B is unchanged.
        /// </summary>
        public void Submit()
        {
            ILifecycleAction[] existActions = null;
            switch (Mode)
            {
                case LifecycleActionsConfigControlMode.StateEnter:
                    existActions = Object.Cast<IState>().StateEnterActions;
                    break;
                case LifecycleActionsConfigControlMode.Transition:
                    existActions = Object.Cast<ITransition>().TransitionActions;
                    break;
                default:
                    throw new NotImplementedException();
            }

            // Membership is tested by action Id rather than by object reference.
            HashSet<string> existIds = new HashSet<string>();
            foreach(ILifecycleAction action in existActions)
            {
                existIds.Add(action.Id);
            }

            foreach (KeyValuePair<CheckBox, ILifecycleAction> entry in m_dcCheckBoxes)
            {
                CheckBox cb = entry.Key;
                ILifecycleAction action = entry.Value;

                if(cb.Checked)
                {
                    // Skipping actions that are already attached stops Submit from adding the same
                    // action twice.
                    if (existIds.Contains(action.Id))
                        continue;

                    switch (Mode)
                    {
                        case LifecycleActionsConfigControlMode.StateEnter:
                            Object.Cast<IState>().AddStateEnterActions(action);
                            break;
                        case LifecycleActionsConfigControlMode.Transition:
                            Object.Cast<ITransition>().AddTransitionActions(action);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
                else if (existIds.Contains(action.Id))
                {
                    switch (Mode)
                    {
                        case LifecycleActionsConfigControlMode.StateEnter:
                            Object.Cast<IState>().RemoveStateEnterActions(action);
                            break;
                        case LifecycleActionsConfigControlMode.Transition:
                            Object.Cast<ITransition>().RemoveTransitionActions(action);
                            break;
                        default:
                            throw new NotImplementedException();
                    }
                }
            }
        }
        #endregion
    }
}
