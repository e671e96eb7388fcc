/*
 * Renders a checkbox list of every lifecycle action in the repository's lifecycle configuration
 * folder and writes the user's choices back to the selected node. The node is a state whose enter
 * actions are edited, or a transition whose actions are edited, depending on the action type.
 * CreateChildControls builds the checkboxes and records which action each one stands for in a
 * shared map. ApplyValuesToObject reads that map, so it only changes anything after the child
 * controls have been created.
 */
namespace RaltaDor.IceNet.Domain.Lifecycle.Web
{
  using RaltaDor.IceNet.Core.Model;
  using RaltaDor.IceNet.Domain.Lifecycle.BusinessObjects;
  using RaltaDor.IceNet.Domain.Resources;
  using RaltaDor.IceNet.Sdk.Implementation;
  using RaltaDor.IceNet.Web;
  using RaltaDor.IceNet.Web.UI;
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Web.UI;
  using System.Web.UI.WebControls;

  /// <summary>
  /// As a naming container, this control prefixes its children's IDs, so each instance can use the
  /// same "action" IDs without clashing.
  /// </summary>
  internal class LifecycleEditActionsControl : IceNetWebControl, INamingContainer
  {
    private TypeOfAction typeOfAction;
    private IObject currentSelectedNode;
    /// <summary>
    /// Filled by CreateChildControls and read by ApplyValuesToObject; pairs each rendered checkbox
    /// with the action it toggles.
    /// </summary>
    private Dictionary<CheckBox, ILifecycleAction> checkBoxActions = new Dictionary<CheckBox, ILifecycleAction>();

    public LifecycleEditActionsControl()
    {
    }

    public TypeOfAction MyTypeOfAction
    {
      get
      {
        return this.typeOfAction;
      }
      set
      {
        this.typeOfAction = value;
        // Marks the children as stale so the next build reflects the new type's heading and node
        // collection.
        this.ChildControlsCreated = false;
      }
    }

    public IObject CurrentSelectedNode
    {
      get
      {
        return this.currentSelectedNode;
      }
      set
      {
        this.currentSelectedNode = value;
        this.ChildControlsCreated = false;
      }
    }

    protected override void CreateChildControls()
    {
      // Emptied first so a rebuild does not leave entries for checkboxes from an earlier build.
      this.checkBoxActions.Clear();
      string text = "";
      switch (this.typeOfAction)
      {
        case TypeOfAction.EnterAction:
          text = SR.Lifecycle_EnterActions;
          break;
        case TypeOfAction.Action:
          text = SR.Lifecycle_Actions;
          break;
        default:
          throw new NotImplementedException();
      }
      Label label = new Label();
      label.Text = text;
      label.CssClass = "ice_text_subtitle";
      this.Controls.Add(label);
      // Returns the lifecycle action objects from the configured folder; the extra arguments are
      // passed through as they stand.
      ILifecycleAction[] allActionsForSelection = this.Repository.GetFolderByKey(RepositoryConfigBase<LifecycleConfig>.Settings[this.Repository].ConfigurationFolderKey).Get<ILifecycleAction>(this.Repository.GetObjTypeByName("IceNet.Lifecycle.LifecycleAction"), true, 999);
      if (allActionsForSelection.Length != 0)
      {
        // Sorts by name with string.CompareTo, so "Archive" comes before "Notify"; a null Name on
        // the left-hand item would throw.
        Array.Sort<ILifecycleAction>(allActionsForSelection, (Comparison<ILifecycleAction>)((s1, s2) => s1.Name.CompareTo(s2.Name)));
        List<ILifecycleAction> allActionsExists = new List<ILifecycleAction>();
        switch (this.typeOfAction)
        {
          case TypeOfAction.EnterAction:
            // This holds the actions already attached to the node. Like ApplyValuesToObject,
            // the check below compares by Id.
            allActionsExists.AddRange((IEnumerable<ILifecycleAction>)this.CurrentSelectedNode.Cast<IState>().StateEnterActions);
            break;
          case TypeOfAction.Action:
            allActionsExists.AddRange((IEnumerable<ILifecycleAction>)this.CurrentSelectedNode.Cast<ITransition>().TransitionActions);
            break;
          default:
            throw new NotImplementedException();
        }
        foreach (ILifecycleAction iCodeAction in allActionsForSelection)
        {
          this.Controls.Add(new LiteralControl("<div style='padding-bottom:5px;'>"));
          Table table = new Table();
          this.Controls.Add(table);
          TableRow row = new TableRow();
          table.Rows.Add(row);
          CheckBox checkBox = new CheckBox();
          // Built from the action Id, so the ID stays the same on every request and the posted
          // value maps back to the same checkbox.
          checkBox.ID = "action" + iCodeAction.Id;
          // Pre-checks attached actions only on first load; on postback the checkbox keeps the
          // state the user posted.
          if (!this.Page.IsPostBack && allActionsExists.Exists((Predicate<ILifecycleAction>)(a => a.Id == iCodeAction.Id)))
            checkBox.Checked = true;
          this.checkBoxActions.Add(checkBox, iCodeAction);
          TableCell cell1 = new TableCell();
          cell1.Controls.Add(checkBox);
          cell1.VerticalAlign = VerticalAlign.Top;
          row.Cells.Add(cell1);
          TableCell cell2 = new TableCell();
          // The name, and the description below, go through Html before being written as literal
          // markup.
          cell2.Controls.Add(new LiteralControl(this.Html(iCodeAction.Name)));
          if (!string.IsNullOrEmpty(iCodeAction.Description))
          {
            cell2.Controls.Add(new LiteralControl("</br>"));
            cell2.Controls.Add(new LiteralControl("<i>" + this.Html(iCodeAction.Description) + "</i>"));
          }
          row.Cells.Add(cell2);
          this.Controls.Add(new LiteralControl("</div>"));
        }
      }
      else
      {
        // With no actions found the map stays empty, so ApplyValuesToObject changes nothing.
        Label label1 = new Label();
        label1.Text = WebTexts.NoItemsFound;
        this.Controls.Add(label1);
      }
      base.CreateChildControls();
    }

    /// <summary>
    /// Diffs the checkboxes against the node's current actions by Id. Example: the node has A and
    /// B, and the boxes show A and C checked with B unchecked; B is removed, C is added and A is
    /// untouched. Actions with no checkbox are never touched.
    /// </summary>
    public void ApplyValuesToObject()
    {
      ILifecycleAction[] iCodeActionArray = null;
      HashSet<string> idCurrentActions;
      switch (this.typeOfAction)
      {
        case TypeOfAction.EnterAction:
          iCodeActionArray = this.CurrentSelectedNode.Cast<IState>().StateEnterActions;
          break;
        case TypeOfAction.Action:
          iCodeActionArray = this.CurrentSelectedNode.Cast<ITransition>().TransitionActions;
          break;
        default:
          throw new NotImplementedException();
      }
      idCurrentActions = new HashSet<string>();
      foreach (ILifecycleAction lifecycleAction in iCodeActionArray)
        idCurrentActions.Add(lifecycleAction.Id);
      foreach (KeyValuePair<CheckBox, ILifecycleAction> keyValuePair in this.checkBoxActions)
      {
        CheckBox key = keyValuePair.Key;
        ILifecycleAction iCodeAction = keyValuePair.Value;
        if (key.Checked)
        {
          // Already attached, so adding it again is skipped.
          if (idCurrentActions.Contains(iCodeAction.Id))
            continue;
          switch (this.typeOfAction)
          {
            case TypeOfAction.EnterAction:
              this.CurrentSelectedNode.Cast<IState>().AddStateEnterActions(iCodeAction);
              // continue moves on to the next checkbox; the removal branch below is only for
              // unchecked boxes.
              continue;
            case TypeOfAction.Action:
              this.CurrentSelectedNode.Cast<ITransition>().AddTransitionActions(iCodeAction);
              continue;
            default:
              throw new NotImplementedException();
          }
        }
        else if (idCurrentActions.Contains(iCodeAction.Id))
        {
          switch (this.typeOfAction)
          {
            case TypeOfAction.EnterAction:
              this.CurrentSelectedNode.Cast<IState>().RemoveStateEnterActions(iCodeAction);
              break;
            case TypeOfAction.Action:
              this.CurrentSelectedNode.Cast<ITransition>().RemoveTransitionActions(iCodeAction);
              break;
            default:
              throw new NotImplementedException();
          }
        }
      }
    }

    /// <summary>
    /// Chooses whether the selected node is cast to IState for enter actions or to ITransition for
    /// transition actions.
    /// </summary>
    public enum TypeOfAction
    {
      EnterAction,
      Action,
    }
  }
}
