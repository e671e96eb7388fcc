/*
 * Reports a created chart by count, step, type name and file name.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.Documentation
{
    internal delegate void ChartCreatedEventHandler(int count, int step, string typeName, string fileName);
}
