/*
 * Edits which transition requirements apply to one transition. CreateChildControls lists every
 * requirement from the lifecycle configuration folder as a checkbox, pre-checked on first load
 * when the transition already has that requirement, and records which checkbox stands for which
 * requirement. Submit later replaces the transition's requirements with the checked ones.
 * Transition must be set before child controls are built, and Submit relies on them having been
 * built.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
using RaltaDor.IceNet.Domain.Resources;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.Lifecycle.Web.UI {

    /// <summary>
    /// Lists all transition requirements and allows to assign them to a transition.
    /// </summary>
    /// <include file="doc/documents.xml" path="doc/file[@name='class']"/>
    public class LifecycleRequirementsConfigControl : IceNetWebControl, INamingContainer {


        #region Attributes

        private ITransition _trans;
        /// <summary>
        /// Filled by CreateChildControls and read by Submit, which uses it to map each checked box
        /// back to its requirement.
        /// </summary>
        private Dictionary<CheckBox, ITransitionRequirement> _checkedRequirements = new Dictionary<CheckBox, ITransitionRequirement>();

        #endregion

        #region Properties

        public ITransition Transition {
            get { return this._trans; }
            // Resetting ChildControlsCreated rebuilds the checkbox list for the new transition on
            // the next EnsureChildControls.
            set { this._trans = value; this.ChildControlsCreated = false; }
        }

        #endregion

        #region Methods

        /// <include file="doc/documents.xml" path="doc/method[@name='CreateChildControls()']"/>
        protected override void CreateChildControls() {
            string requirements = SR.Lifecycle_Requirements;

            Label t = new Label();
            t.Text = requirements;
            t.CssClass = "ice_text_subtitle";
            this.Controls.Add(t);
            
                    
            //select all transition requirements and add them in alphabetic order            
            IFolder folder = this.Repository.GetFolderByKey(RepositoryConfigBase<LifecycleConfig>.Settings[this.Repository].ConfigurationFolderKey);
            // The folder key comes from the LifecycleConfig settings of the current repository.
            ITransitionRequirement[] requirementsList = folder.Get<ITransitionRequirement>(Repository.GetObjTypeByName("IceNet.Lifecycle.TransitionRequirement"), true, 999);

            if (requirementsList.Length > 0) {
                //sort the requirements by name first.
                Array.Sort(requirementsList, delegate(ITransitionRequirement g1, ITransitionRequirement g2) { return g1.Name.CompareTo(g2.Name); });

                List<ITransitionRequirement> reqsOfTransition = new List<ITransitionRequirement>();
                // Copied into a list so that Contains can test each requirement, using the
                // requirement objects' equality.
                reqsOfTransition.AddRange(_trans.TransitionRequirements);

                foreach (ITransitionRequirement req in requirementsList) {

                    this.Controls.Add(new LiteralControl("<div style='padding-bottom:5px;'>"));

                    Table t1 = new Table();
                    this.Controls.Add(t1);

                    TableRow tr = new TableRow();
                    t1.Rows.Add(tr);

                    

                    CheckBox chkBox = new CheckBox();
                    // The ID depends only on the requirement id, so it stays the same across
                    // postbacks and ASP.NET restores the posted checked state into the matching
                    // box.
                    chkBox.ID = "requirement" + req.Id;
                    // Pre-checking happens only on first load, so on postback the submitted state
                    // wins over the stored assignment.
                    if (!this.Page.IsPostBack && reqsOfTransition.Contains(req)) chkBox.Checked = true;

                    _checkedRequirements.Add(chkBox, req);

                    TableCell cell = new TableCell();
                    cell.Controls.Add(chkBox);
                    cell.VerticalAlign = VerticalAlign.Top;
                    tr.Cells.Add(cell);



                    cell = new TableCell();
                    // Name and description are HTML-encoded before they are written as literal
                    // markup.
                    cell.Controls.Add(new LiteralControl(this.Html(req.Name)));
                    if (!string.IsNullOrEmpty(req.Description)) {
                        cell.Controls.Add(new LiteralControl("</br>"));
                        cell.Controls.Add(new LiteralControl("<i>" + this.Html(req.Description) + "</i>"));               //description will be displayed under the name.
                    }
                    

                    tr.Cells.Add(cell);


                    this.Controls.Add(new LiteralControl("</div>"));
                }
            } else {
                // With no requirements the dictionary stays empty, so Submit only clears the
                // transition.
                Label noReq = new Label();
                noReq.Text = WebTexts.NoItemsFound;
                this.Controls.Add(noReq);
            }

            base.CreateChildControls();
        }

        public void Submit() {
            // All existing requirements are removed first, so an unchecked box drops its
            // requirement. If child controls were never created, the dictionary is empty and the
            // transition ends up with no requirements.
            _trans.ClearTransitionRequirements();

            foreach (CheckBox chk in _checkedRequirements.Keys) {
                if (chk.Checked) {

                    ITransitionRequirement tr = _checkedRequirements[chk];

                    _trans.AddTransitionRequirements(tr);


                }
            }
        }
    }

        #endregion

}
