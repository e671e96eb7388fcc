namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    /// <summary>
    /// A chart (a Lassalle.Flow.AddFlow subclass) that saves and loads its own data through XmlChartWriter and XmlChartReader.
    /// </summary>
    public interface IChart : IBaseInterface {
    }
}
