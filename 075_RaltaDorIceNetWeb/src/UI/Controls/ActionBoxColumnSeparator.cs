/*
 * Item with no content of its own; ActionBox starts a new column at it.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	public class ActionBoxColumnSeparator : ActionBoxItemBase
	{
		public ActionBoxColumnSeparator() : base()
		{
		}

		protected override void CreateChildControls()
		{
		}

	}
}
