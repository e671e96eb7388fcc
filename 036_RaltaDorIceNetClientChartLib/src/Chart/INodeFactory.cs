/*
 * Declares a factory that creates a chart node from its type name.
 */
using RaltaDor.IceNet.Client.ChartLib.Chart;

namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    public interface INodeFactory {
        INode CreateNode(string nodeType);
    }
}
