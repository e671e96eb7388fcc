using System;

using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.Interface
{
	/// <summary>
	/// Additional event arguments for creating a StudioServiceImpl instance on demand.
	/// </summary>
	public class RequestServiceImplEventArgs : EventArgs
	{
		/// <summary>
		/// The handler must set this field; leaving it null makes MakeInstance throw.
		/// </summary>
		public IStudioServiceImpl Service;
	}
}
