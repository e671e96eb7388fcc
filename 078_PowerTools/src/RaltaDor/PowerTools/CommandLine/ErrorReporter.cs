/*
 * Declares the callback type used to report a message string.
 */
namespace RaltaDor.PowerTools.CommandLine
{
    public delegate void ErrorReporter(string message);
}
