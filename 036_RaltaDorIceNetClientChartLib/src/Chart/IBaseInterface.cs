using RaltaDor.IceNet.Client.ChartLib.Chart;
using System.Xml;

namespace RaltaDor.IceNet.Client.ChartLib.Chart {
    /// <summary>
    /// Базовый интерфейс для объекта графа
    /// </summary>
    public interface IBaseInterface
    {
        /// <summary>
        /// Чтение данных из xml
        /// </summary>
        /// <param name="xeCustomData">узел xml с данными</param>
        public void ReadData(XmlElement xeCustomData);

        /// <summary>
        /// Запись данных в xml
        /// </summary>
        /// <param name="xeCustomData">узел xml для записи данных</param>
        public void WriteData(XmlElement xeCustomData);

        /// <summary>
        /// Тип объекта
        /// </summary>
        public string WriteType { get; }
    }
}
