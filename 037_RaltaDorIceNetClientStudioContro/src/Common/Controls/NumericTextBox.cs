using System;
using System.Globalization;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.Controls.Common.Controls
{
    /// <summary>
    /// A text box for a whole number between Minimum and Maximum; with AllowEmpty an empty box means
    /// EmptyValue.
    /// </summary>
    public class NumericTextBox : TextBox
    {
        private decimal m_value;

        public decimal Minimum { get; set; }
        public decimal Maximum { get; set; } = 100;
        public bool AllowEmpty { get; set; }
        public decimal EmptyValue { get; set; } = -1;

        /// <summary>
        /// The number, or null for an empty box (EmptyValue set as value also empties it).
        /// </summary>
        public decimal? Value
        {
            get
            {
                if (Text.Trim().Length == 0)
                    return AllowEmpty ? null : m_value;
                decimal value;
                if (decimal.TryParse(Text, NumberStyles.Integer, CultureInfo.CurrentCulture, out value))
                    m_value = Math.Max(Minimum, Math.Min(Maximum, value));
                return m_value;
            }
            set
            {
                if (value == null || value == EmptyValue)
                {
                    Text = string.Empty;
                    return;
                }
                m_value = value.Value;
                Text = m_value.ToString(CultureInfo.CurrentCulture);
            }
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Digits, a leading minus (when negative values are allowed) and control keys only.
            if (!char.IsDigit(e.KeyChar) && !char.IsControl(e.KeyChar) && !(e.KeyChar == '-' && Minimum < 0 && SelectionStart == 0))
                e.Handled = true;
            base.OnKeyPress(e);
        }
    }
}
