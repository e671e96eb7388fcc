/*
 * Base user control that carries the object being shown and the user name, both set by the host
 * before use, and passes text lookups on to BasePage.L10n.
 */
using System;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Studio.Web.UI.Components
{
	public class CCustomControlBase : RaltaDor.IceNet.Web.UI.IceNetWebUserControl, ICustomControl
	{
		#region Public...

		public IObject Object
		{
			get { return m_pObject; }
			set { m_pObject = value; }
		}

		public string UserName
		{
			get { return m_userName; }
			set { m_userName = value; }
		}

		#endregion

		#region Protected...

		protected IObject m_pObject;
		protected string  m_userName;

		public string L10n (string textId)
		{
			return (BasePage.L10n(textId));
		}

		#endregion
	}
}
