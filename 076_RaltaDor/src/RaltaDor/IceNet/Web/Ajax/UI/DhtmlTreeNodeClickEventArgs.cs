using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;


namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// When clicking on a DhtmlTreeNode with its reference type set to "OuterHandler"
  /// this method is called. The method resides in your outer panel class.
  /// </summary>
  public delegate void DhtmlTreeNodeClickEventHandler(Object sender, DhtmlTreeNodeClickEventArgs e);
}
