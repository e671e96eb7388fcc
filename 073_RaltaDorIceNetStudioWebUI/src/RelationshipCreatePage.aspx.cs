/*
 * Creates one relationship between two repository objects. Init resolves the pair and checks write
 * access on both objects' folders. On the first request only, Load offers as raw radio inputs
 * every relationship type that the first object's type allows forward and the second object's type
 * allows in reverse, plus the mirrored set when the direction is unknown. The click handler reads
 * the chosen radio from the form, creates the relationship with the entered description inside a
 * transaction, and redirects to its details page.
 */
#region Using
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Web.UI;
#endregion

namespace RaltaDor.IceNet.Studio.Web.UI
{
	/// <summary>
	/// Page for creating a relationship between two objects.
	/// </summary>
	public class RelationshipCreatePage : BasePage
	{

		#region NON HTML Stuff
		protected IObject m_pFirstObject;
		protected IObject m_pSecondObject;
    /// <summary>
    /// Set only when the pair came from "oid"; it makes Load also list relationship types that run
    /// from the second object to the first.
    /// </summary>
    protected bool m_unknownDirection;
    #endregion

    #region HTML Stuff
    protected PlaceHolder aspRelTypeListRight;
    protected PlaceHolder aspRelTypeListLeft;
    protected HtmlTextArea htmlCreateRelDescr;
    #endregion

    #region Initialization
    protected override void OnInit(EventArgs e)
		{
			this.Init += new System.EventHandler(Page_Init);	
			this.Load += new System.EventHandler(Page_Load);
			base.OnInit(e);
		}


		/// <summary>
		/// Determines the two objects to relate, either from the "oid" request parameter
		/// (two comma separated ids, direction unknown) or from the "from" and "to" parameters.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected void Page_Init(Object sender, EventArgs e)
		{
			string relDirectionMode;
			string[] splitObjectIds;
			string fromId = this.Request.Params["from"];
			string toId = this.Request.Params["to"];
			string objectIdsConcatenated;
			if( ( objectIdsConcatenated = this.Request["oid"]) != null ) {
        		splitObjectIds = objectIdsConcatenated.Split(',');
				// Exactly two ids are required: "a,b" gives two, while "a" or "a,b,c" falls
				// through to the "from" and "to" parameters.
				if( splitObjectIds.Length == 2) {
          			
					m_unknownDirection = true;
					m_pFirstObject = Repository.GetObject(splitObjectIds[0]);
					m_pSecondObject = Repository.GetObject(splitObjectIds[1]);
					this.CheckAuthorization(m_pFirstObject.Folder , AuthorizationLevel.Write);
          			this.CheckAuthorization(m_pSecondObject.Folder , AuthorizationLevel.Write);

          		return;
				} 
			} 

			
				m_pFirstObject = Repository.GetObject(fromId);
				m_pSecondObject = Repository.GetObject(toId);
				this.CheckAuthorization(m_pFirstObject.Folder , AuthorizationLevel.Write);
        this.CheckAuthorization(m_pSecondObject.Folder , AuthorizationLevel.Write);
		}


		protected void Page_Load(object sender, EventArgs e)
		{
		  if (!IsPostBack) 
		  { // init them only the first time!
        //Preparation 
        IRelType[] firstObjRelTypesRight = m_pFirstObject.ObjType.GetRelTypes(RelDirection.Forward, true);
        IRelType[] secondObjRelTypesLeft = m_pSecondObject.ObjType.GetRelTypes(RelDirection.Reverse, true);
        
        foreach (IRelType currType in firstObjRelTypesRight)
        {
          // A type is offered only if it appears in both arrays, meaning the first object may be
          // its source and the second its target.
          if (Array.IndexOf(secondObjRelTypesLeft, currType) != -1 )
          {
            // The value "right:<id>" carries the direction and the type id to CreateRelBtn_Click.
            // All the radios share one name, so a single choice is posted across both lists.
            aspRelTypeListRight.Controls.Add(new LiteralControl("<input type='radio' value='right:" + currType.Id + "' name='relationshipRadioButton' id='right" + currType.Id + "' />"));
            aspRelTypeListRight.Controls.Add(new LiteralControl("<label for='right" + currType.Id + "'>" + HttpUtility.HtmlEncode(currType.Name) + "</label>"));
            aspRelTypeListRight.Controls.Add(new LiteralControl("<br/>"));
          }
        }

        // The mirrored pass swaps the roles and offers types where the second object is the
        // source, tagged "left:".
        if (m_unknownDirection)
        {
          firstObjRelTypesRight = m_pSecondObject.ObjType.GetRelTypes(RelDirection.Forward, true);
          secondObjRelTypesLeft = m_pFirstObject.ObjType.GetRelTypes(RelDirection.Reverse, true);
        
          foreach (IRelType currType in firstObjRelTypesRight)
          {
            if (Array.IndexOf(secondObjRelTypesLeft, currType) != -1 )
            {
              aspRelTypeListLeft.Controls.Add(new LiteralControl("<input type='radio' value='left:" + currType.Id + "' name='relationshipRadioButton' id='left" + currType.Id + "' />"));
              aspRelTypeListLeft.Controls.Add(new LiteralControl("<label for='left" + currType.Id + "'>" + HttpUtility.HtmlEncode(currType.Name) + "</label>"));
              aspRelTypeListLeft.Controls.Add(new LiteralControl("<br/>"));
            }
          }
        }
		  }
		}
    #endregion

    public void CreateRelBtn_Click(Object sender, System.EventArgs e)
		{

      // The choice is read straight from the form because the radios are literal markup, not
      // server controls.
      string selectedRelType = this.Request["relationshipRadioButton"];
      if( !String.IsNullOrEmpty(selectedRelType) )
      {
        // For example, "left:42" gives direction "left" and type id "42", so the second object
        // becomes the source and the first the target.
        string direction = selectedRelType.Split(':')[0];
        string selectedRelTypeId = selectedRelType.Split(':')[1];
        IRelType relType = Repository.GetRelTypeById(selectedRelTypeId);
        // Write access on both folders is checked again on the postback before anything is
        // created.
        CheckAuthorization(m_pFirstObject.Folder , AuthorizationLevel.Write);
        CheckAuthorization(m_pSecondObject.Folder , AuthorizationLevel.Write);
        string relationshipId = "";
        Repository.ExecuteTransaction(delegate {
  				IRelationship relationship = null;
				if (direction.Equals("right"))
				{
					relationship = relType.CreateRelationship(m_pFirstObject, m_pSecondObject, htmlCreateRelDescr.Value);
				}
				else if (direction.Equals("left"))
				{
					relationship = relType.CreateRelationship(m_pSecondObject, m_pFirstObject, htmlCreateRelDescr.Value);
				}
				
          		// The id is captured inside the delegate and used for the redirect once the
          		// transaction has finished.
          		relationshipId = relationship.Id;
        });
        Response.Redirect("relationship_details.aspx?rid=" + Url(relationshipId));
      }
    }
	}
}
