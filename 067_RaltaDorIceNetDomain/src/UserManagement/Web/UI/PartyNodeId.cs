using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Domain.UserManagement;
using RaltaDor.IceNet.Sdk.UserManagement;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.Ajax.Controls.UI;
using RaltaDor.IceNet.Web.Ajax.Utils;
using RaltaDor.IceNet.Web.UserManagement;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
	/// <summary>
	/// Tells whether a party node is identified by its id or by its path.
	/// </summary>
	internal enum PartyNodeId
	{
		Id,
		Path
	}
}
