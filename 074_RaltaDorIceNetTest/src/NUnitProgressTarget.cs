/*
 * NLog target registered as "NUnitProgress" that renders each event through its layout and writes
 * it to NUnit's progress output.
 */
using NLog;
using NLog.Targets;

using NUnit.Framework;

namespace RaltaDor.IceNet.Test;

[TargetAttribute("NUnitProgress")]
public sealed class NUnitProgressTarget : TargetWithLayout
{
    protected override void Write(LogEventInfo logEvent)
    {
        string message = this.Layout.Render(logEvent);
        TestContext.Progress.WriteLine(message);
    }
}
