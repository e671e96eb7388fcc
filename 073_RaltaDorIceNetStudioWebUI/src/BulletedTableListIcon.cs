/*
 * Two icon kinds, object or folder, for a bulleted table list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using RaltaDor.IceNet.Studio.Web.UI;
using RaltaDor.IceNet.Core.Model;

public enum BulletedTableListIcon
{
	Object,
	Folder
}
