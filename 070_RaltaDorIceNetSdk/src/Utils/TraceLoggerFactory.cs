/*
 * Creates a new TraceLogger with the requested name on every CreateLogger call.
 */
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Sdk.Utils {
    public class TraceLoggerFactory : ILoggerFactory {

        public ILogger CreateLogger(string name) {
            return new TraceLogger(name);
        }

    }

}
