/*
 * One analyzed service interface: its full and short names and the methods it declares, in list
 * order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    [DebuggerDisplay("Name:[{Name}]")]
    public class BoInterface
    {
        public string Name;
        public string ShortName;
        public List<BoMethod> Methods = new List<BoMethod>();
    }
}
