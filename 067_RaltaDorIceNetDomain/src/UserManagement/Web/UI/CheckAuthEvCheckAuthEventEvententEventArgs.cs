/*
 * Declares the delegate type of IUserManagmentControl.CustomCheckAuth; its handlers receive the
 * sender and a CheckAuthEventEventArgs and return nothing.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Sdk;
using RaltaDor.IceNet.Web.UI.Controls;
using RaltaDor.IceNet.Web;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI
{
    public delegate void CheckAuthEventEventHandler(object sender, CheckAuthEventEventArgs e);
}
