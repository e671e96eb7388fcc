/*
 * Which side, left or right, an item list is placed on.
 */
using System.Web;
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Domain.Development.BusinessObjects;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Studio.Web.UI.Components;

namespace RaltaDor.IceNet.Studio.Web.UI.UserControls
{
	public enum ItemListSituation
	{
		Left, Right
	}
}
