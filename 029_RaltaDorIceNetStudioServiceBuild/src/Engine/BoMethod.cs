/*
 * One interface method: its name, its parameters and its return parameter, which is null unless
 * assigned. It also carries flags for long-running, anonymous access and obsolescence, plus the
 * declaring type and service names.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    [DebuggerDisplay("Name:[{Name}]")]
    public class BoMethod
    {
        public string Name;
        public string Description = "";
        public List<BoParameter> Parameters = new List<BoParameter>();
        public string DeclaringTypeName;
        public bool IsLongRunning = false;
        public bool AllowAnonymous = false;
        public BoParameter ReturnParameter;
        public bool IsObsolete = false;
        public string ObsoleteMessage;
        public string ServiceName;
    }
}
