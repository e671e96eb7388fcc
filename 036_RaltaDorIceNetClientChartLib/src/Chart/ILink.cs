namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    /// <summary>
    /// A link (a Lassalle.Flow.Link subclass) that saves and loads its own data through XmlChartWriter and XmlChartReader.
    /// </summary>
    public interface ILink : IBaseInterface {
    }
}
