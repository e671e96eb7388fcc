namespace RaltaDor.IceNet.Client.Studio.UI
{
    /// <summary>
    /// What the Studio shell (the SmartClient) offers to other assemblies: the chart commands
    /// that act on the chart on show.
    /// </summary>
    public interface IProject
    {
        void ChartCopyToClipboard();
        void ChartExport();
        void ChartPrintPreview();
        void ChartPrint();
    }

    /// <summary>
    /// The start form of the Studio: login, connection choice and start-up progress. A splash type
    /// has a public constructor (IDataService, IMainForm, WebProxy.LogEventHandler).
    /// </summary>
    public interface ISplashScreen
    {
        /// <summary>True when the user gave up before a connection was made.</summary>
        bool IsCancelled();

        /// <summary>Shows start-up progress (0..100) with a message.</summary>
        void ReportProgress(int percent, string message);
    }

    /// <summary>
    /// The project file the desktop mode works on: its path (empty while unsaved) and whether
    /// it has changes not saved yet.
    /// </summary>
    public class IceStudioProject
    {
        public string FileName { get; set; }
        public bool Changed { get; set; }
    }
}
