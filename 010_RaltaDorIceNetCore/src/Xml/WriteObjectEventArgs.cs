/*
 * Event data for writing one object. AdditionalKeys starts empty, and although the property has no
 * setter, handlers can add KeyInfo entries to the collection it returns.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Core.Xml;

public class WriteObjectEventArgs : EventArgs
{
  private IObject m_pObject;
  private ICollection<KeyInfo> m_pAdditionalKeys = new List<KeyInfo>();

  public WriteObjectEventArgs(IObject pObject)
  {
    m_pObject = pObject;
  }

  public ICollection<KeyInfo> AdditionalKeys
  {
    get { return m_pAdditionalKeys; }
  }

  public IObject Object
  {
    get { return m_pObject; }
  }
}
