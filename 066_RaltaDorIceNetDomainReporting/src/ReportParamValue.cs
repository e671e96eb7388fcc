/*
 * A name/value pair supplied for one report parameter in ReportData. ReportWorker logs each pair;
 * a null Value is logged as an empty string.
 */
namespace RaltaDor.IceNet.Domain.Reporting
{
    public class ReportParamValue
    {
        private string m_name;
        private object m_value;

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        public ReportParamValue()
        {
        }

        public ReportParamValue(string name, object value)
        {
            m_name = name;
            m_value = value;
        }
    }
}
