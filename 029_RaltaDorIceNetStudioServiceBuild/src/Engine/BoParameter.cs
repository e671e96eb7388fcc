/*
 * One method parameter or return value: its name, type name, and flags for out direction, required
 * checks, confidentiality and native output.
 */
using System;
using System.Diagnostics;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    [Serializable]
    [DebuggerDisplay("Name:[{Name}], Type:[{Type}]")]
    public class BoParameter
    {
        public string Name;
        public bool IsOut = false;
        public string Type;
        public bool IsRequired = false;
        public bool IsRequiredAllowEmptyStrings = false;
        public string Description = "";
        public bool IsConfidential = false;
        public bool IsNativeOutput = false;
        /// <summary>
        /// Defaults to empty rather than null, unlike the ServiceName on BoMethod.
        /// </summary>
        public string ServiceName = "";
    }
}
