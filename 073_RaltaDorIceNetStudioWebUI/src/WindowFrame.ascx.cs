/*
 * Frame user control that shows a title icon, a title label and a content area. Markup supplies
 * Content as an inner property. During Init the control moves that placeholder into
 * aspPlaceHolderContent and applies IconUrl to the title image, so both must be set before Init
 * runs.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;

/// <summary>
/// Together with the InnerProperty attribute on Content, this makes nested markup set the Content
/// property rather than become child controls.
/// </summary>
[PersistChildren(false)]
public class UserControls_WindowFrameControl : UserControl
{
	#region Protected instance members.
	#region Auto-generated member declarations.
	protected global::System.Web.UI.WebControls.Image aspImageTitleIcon;
	protected global::System.Web.UI.WebControls.Label aspLabelTitle;
	protected global::System.Web.UI.WebControls.PlaceHolder aspPlaceHolderContent;
	#endregion
	#endregion

	#region Public instance members.
	[PersistenceMode(PersistenceMode.InnerProperty)]
	public PlaceHolder Content 
	{
		get 
		{
			return m_pContent;
		}

		set 
		{
			m_pContent = value;
		}
	}

	public String IconUrl { get; set; }

	public String Title 
	{
		get 
		{
			// Title has no field of its own; its value is kept in the label's Text.
			return this.aspLabelTitle.Text;
		}

		set 
		{
			this.aspLabelTitle.Text = value;
		}
	}
	#endregion

	#region Private instance members.
	private PlaceHolder m_pContent = new PlaceHolder();
	#endregion

	#region OnInit
	protected override void OnInit(EventArgs e)
	{
		// Attached before base.OnInit, which raises Init, so Page_Init runs during this same Init
		// phase.
		this.Init += new System.EventHandler(this.Page_Init);
		this.Load += new System.EventHandler(this.Page_Load);

		base.OnInit(e);
	}
	#endregion

	#region Page_Init
	/// <summary>This RAD designer method initializes the page and its children</summary>
	protected void Page_Init(object sender, System.EventArgs e)
	{
		if (this.Content != null) 
		{
			this.aspPlaceHolderContent.Controls.Add(this.Content);
		}

		this.aspImageTitleIcon.ImageUrl = this.IconUrl;
	}
	#endregion

	#region Page_Load
	protected void Page_Load(object sender, System.EventArgs e)
	{
	}
	#endregion
}
