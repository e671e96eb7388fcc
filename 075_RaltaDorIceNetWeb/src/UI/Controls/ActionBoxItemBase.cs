using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI.Controls
{
	/// <summary>
	/// Base of every entry of an <see cref="ActionBox"/> (and of the Ajax menu bar and popup items): a control that
	/// builds its own children; the box puts it into a column cell or its drop-down list.
	/// </summary>
	public abstract class ActionBoxItemBase : Control
	{
		/// <summary>
		/// Key of the Click handlers of the post-back items in <see cref="Control.Events"/>.
		/// </summary>
		protected static readonly object EventClickKey = new object();

		protected ActionBoxItemBase()
		{
		}
	}
}
