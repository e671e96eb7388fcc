/*
 * Extends DropDownList so that enabled items with an "optgroup" attribute render as <optgroup>
 * labels instead of options. Each header closes any group still open, and the following options
 * belong to it until the next header or the end of the list. Other items render as the base list
 * renders them, with the selected flag, value, attributes, encoded text and event-validation
 * registration.
 */
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class IceNetDropDownList : DropDownList
	{
		public IceNetDropDownList()
			: base()
		{
			CreateAdditionalStuff();
		}

		public IceNetDropDownList(string id)
			: base()
		{
			CreateAdditionalStuff();
			this.ID = id;
		}

		private void CreateAdditionalStuff()
		{
			CssClass = "ice_input";
		}

		protected override void RenderContents(HtmlTextWriter writer)
		{
			if (this.Items.Count > 0)
			{
				bool anySelected = false;
				bool optGroupOpen = false;
				for (int i = 0; i < this.Items.Count; i++)
				{
					ListItem item = this.Items[i];
					if (item.Enabled)
					{
						// Any non-null "optgroup" attribute marks a header, and its Text becomes
						// the label. For example, the items G1*, a, b, G2*, c produce two groups
						// holding a and b, then c. A disabled header is skipped, so its items stay
						// in the previous group.
						if (item.Attributes["optgroup"] != null)
						{
							if (optGroupOpen)
							{
								writer.WriteEndTag("optgroup");
							}

							writer.WriteBeginTag("optgroup");
							writer.WriteAttribute("label", item.Text, true);
							writer.Write('>');
							writer.WriteLine();
							optGroupOpen = true;
							// Headers are not registered for event validation and are not rendered
							// as options, so they cannot be posted as a value.
							continue;
						}
						else
						{
							writer.WriteBeginTag("option");
							if (item.Selected)
							{
								// A second selected item is passed to VerifyMultiSelect, which for
								// a drop-down list, which allows only one selection, raises an
								// error.
								if (anySelected)
								{
									VerifyMultiSelect();
								}
								anySelected = true;
								writer.WriteAttribute("selected", "selected");
							}
							writer.WriteAttribute("value", item.Value, true);
							if (item.Attributes.Count > 0)
							{
								item.Attributes.Render(writer);
							}
							if (Page != null)
							{
								// Each rendered value is registered, so a posted value is accepted
								// by event validation.
								Page.ClientScript.RegisterForEventValidation(UniqueID, item.Value);
							}
							writer.Write('>');
							HttpUtility.HtmlEncode(item.Text, writer);
							writer.WriteEndTag("option");
							writer.WriteLine();
						}
					}
				}
				// The last group has no following header to close it, so it is closed here.
				if (optGroupOpen)
				{
					writer.WriteEndTag("optgroup");
				}
			}
		}

	}
}
