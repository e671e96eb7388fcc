/*
 * Names a user attribute table by the Subject used to match its values and a DisplaySubject shown
 * in its place.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Service;
using System.ComponentModel;

namespace RaltaDor.IceNet.Domain.UserManagement.Service
{
	[Description("A user attribute table definition.")]
	public class UserManagementUserAttributeTableInfo
	{
		[Description("The attribute table subject.")]
		public string Subject { get; set; }

		[Description("The attribute table display subject.")]
		public string DisplaySubject { get; set; }
	}
}
