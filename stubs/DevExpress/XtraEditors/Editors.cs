// Stand-in for DevExpress XtraEditors' ComboBoxEdit and XtraEditors.Controls types (assembly DevExpress.Stub),
// written from the Studio client's calls: a Windows Forms ComboBox whose Properties.Items fill its list.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ComboBox, IEditValue
    {
        public ComboBoxEdit()
        {
            Properties = new RepositoryItemComboBox();
            Properties.Items.Changed += () =>
            {
                Items.Clear();
                foreach (object item in Properties.Items) Items.Add(item);
            };
        }

        public RepositoryItemComboBox Properties { get; }

        object IEditValue.EditValue => SelectedItem is ComboBoxItem item ? item.Value : SelectedItem ?? Text;

        protected override void OnEnter(EventArgs e)
        {
            DropDownStyle = Properties.TextEditStyle == TextEditStyles.DisableTextEditor ? ComboBoxStyle.DropDownList : ComboBoxStyle.DropDown;
            base.OnEnter(e);
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public class ComboBoxItem
    {
        public ComboBoxItem(object value) { Value = value; }
        public object Value { get; }
        public override string ToString() => Value?.ToString() ?? string.Empty;
    }

    public class ComboBoxItemCollection : Collection<object>
    {
        internal event Action Changed;
        public void AddRange(object[] items) { foreach (object item in items) Add(item); }
        protected override void InsertItem(int index, object item) { base.InsertItem(index, item); Changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); Changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); Changed?.Invoke(); }
    }

    public class ButtonPressedEventArgs : EventArgs { }
    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }
    public enum ShowDropDown { Never, SingleClick, DoubleClick }
    public enum PictureSizeMode { Clip, Stretch, Zoom }
    public enum BorderStyles { Default, NoBorder, Simple }
}
