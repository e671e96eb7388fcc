/*
 * Declares a factory that creates a chart link from its type name.
 */
using RaltaDor.IceNet.Client.ChartLib.Chart;

namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    public interface ILinkFactory {
        ILink CreateLink(string linkType);
    }
}
