/*
 * Wraps one message string as event data; the update classes pass it through their DisplayMessage
 * events to report progress.
 */
using System;

namespace RaltaDor.IceNet.Sdk.Model.Update
{
  //******************************************************************************************************************
  public class UpdateMessageEventArgs : EventArgs
  {
    //****************************************************************************************************************
    public UpdateMessageEventArgs(string message)
    {
      // Stored as given, null included, and exposed read-only through Message.
      m_message = message;
    }
    //****************************************************************************************************************
    public string Message
    {
      get
      {
				return m_message;
      }
    }
    //****************************************************************************************************************
		private string m_message;
  }
}
