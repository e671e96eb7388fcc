/*
 * Event data holding one read-only message string; only code in this assembly can create it.
 */
using System;

namespace RaltaDor.IceNet.Sdk.Database
{
	public class MessageEventArgs : System.EventArgs
	{
		private string		m_message;

		internal MessageEventArgs(string message)
		{
			m_message = message;
		}

		public string Message
		{
			get { return m_message; }
		}
	}
}
