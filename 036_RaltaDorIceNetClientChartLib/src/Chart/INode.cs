namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    /// <summary>
    /// A node (a Lassalle.Flow.Node subclass) that saves and loads its own data through XmlChartWriter and XmlChartReader.
    /// </summary>
    public interface INode : IBaseInterface {
    }
}
