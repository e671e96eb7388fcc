/*
 * Enum with two members, Id and Path, named for party nodes.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
	internal enum PartyNodeId
	{
		Id,
		Path
	}
}
