/*
 * Event data carrying one read-only message string, fixed at construction.
 */
using System;

namespace RaltaDor.IceNet.Core.Runtime;

public class MessageEventArgs : EventArgs
{
  private string m_message;

  public MessageEventArgs(string message)
  {
    m_message = message;
  }

  public string Message
  {
    get { return m_message; }
  }
}
