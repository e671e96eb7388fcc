// Stand-in for DevExpress XtraEditors' repository items (assembly DevExpress.Stub), written from the Studio
// client's calls: each item makes the Windows Forms editor that the TreeList stand-in opens over a cell.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    public abstract class RepositoryItem
    {
        public bool ReadOnly { get; set; }
        public event EventHandler Enter;

        internal abstract Control CreateEditor(object value);
        internal void RaiseEnter(Control editor) => Enter?.Invoke(editor, EventArgs.Empty);
        internal static object EditValue(Control editor) => ((IEditValue)editor).EditValue;
    }

    internal interface IEditValue { object EditValue { get; } }

    internal class RepositoryItemTextEdit : RepositoryItem
    {
        internal override Control CreateEditor(object value) => new TextEditor { Text = value?.ToString(), ReadOnly = ReadOnly };
        private class TextEditor : TextBox, IEditValue { public object EditValue => Text; }
    }

    public class RepositoryItemComboBox : RepositoryItem
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
        public TextEditStyles TextEditStyle { get; set; } = TextEditStyles.Standard;
        public ShowDropDown ShowDropDown { get; set; } = ShowDropDown.SingleClick;
        public BorderStyles BorderStyle { get; set; } = BorderStyles.Default;

        internal override Control CreateEditor(object value)
        {
            var editor = new ComboBoxEdit();
            editor.Properties.TextEditStyle = TextEditStyle;
            editor.Properties.Items.AddRange(new System.Collections.Generic.List<object>(Items).ToArray());
            editor.Text = value?.ToString();
            editor.Enabled = !ReadOnly;
            return editor;
        }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        public object ValueChecked { get; set; } = true;
        public object ValueUnchecked { get; set; } = false;

        internal override Control CreateEditor(object value) => new CheckEditor(this) { Checked = Equals(value, ValueChecked), Enabled = !ReadOnly };

        private class CheckEditor : CheckBox, IEditValue
        {
            private readonly RepositoryItemCheckEdit m_pItem;
            public CheckEditor(RepositoryItemCheckEdit item) { m_pItem = item; }
            public object EditValue => Checked ? m_pItem.ValueChecked : m_pItem.ValueUnchecked;
        }
    }

    public class RepositoryItemPictureEdit : RepositoryItem
    {
        public PictureSizeMode SizeMode { get; set; }

        internal override Control CreateEditor(object value) => new PictureEditor
        {
            Image = value as System.Drawing.Image,
            SizeMode = SizeMode == PictureSizeMode.Clip ? PictureBoxSizeMode.Normal : PictureBoxSizeMode.Zoom,
        };

        private class PictureEditor : PictureBox, IEditValue { public object EditValue => Image; }
    }

    public class RepositoryItemButtonEdit : RepositoryItem
    {
        public TextEditStyles TextEditStyle { get; set; } = TextEditStyles.Standard;
        public event ButtonPressedEventHandler ButtonClick;

        internal override Control CreateEditor(object value)
        {
            var editor = new ButtonEditor { Value = value };
            editor.Box.Text = value?.ToString();
            editor.Box.ReadOnly = ReadOnly || TextEditStyle == TextEditStyles.DisableTextEditor;
            editor.Box.TextChanged += (s, e) => editor.Value = editor.Box.Text;
            editor.Button.Click += (s, e) => ButtonClick?.Invoke(editor, new ButtonPressedEventArgs());
            return editor;
        }

        private class ButtonEditor : UserControl, IEditValue
        {
            public readonly TextBox Box = new TextBox { Dock = DockStyle.Fill };
            public readonly Button Button = new Button { Dock = DockStyle.Right, Width = 22, Text = "..." };
            public ButtonEditor() { Height = Box.Height; Controls.Add(Box); Controls.Add(Button); }
            public object Value;
            public object EditValue => Value;
        }
    }

    public class RepositoryItemCollection : Collection<RepositoryItem>
    {
        public void AddRange(RepositoryItem[] items) { foreach (RepositoryItem item in items) Add(item); }
    }
}
