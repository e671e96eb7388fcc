using System;
using RaltaDor.IceNet.Web.Ajax.UI.Controls;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.Ajax.UI
{
  /// <summary>
  /// The handler receives the arguments raised by the dynamic enum attributes control.
  /// </summary>
  public delegate void DynamicEnumAttributesControlEventHandler(Object sender, DynamicEnumAttributesControlEventArgs e);
}
