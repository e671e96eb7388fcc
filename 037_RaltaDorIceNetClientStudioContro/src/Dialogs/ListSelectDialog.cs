/*
 * A modal selection dialog: derived dialogs fill the protected list box, often with Entry objects,
 * and read SelectedItem after ShowDialog. The list sorts by each item's text. OK, Enter or a
 * double click stores the selected item and closes the dialog with OK, but only while an item is
 * selected. Cancel or Escape closes it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using RaltaDor.IceNet.Client.Studio.Resources.Texts;

namespace RaltaDor.IceNet.Client.Studio.Controls.Dialogs
{
    /// <summary>
    /// Base of the small selection dialogs: a sorted list of items (shown by their text) with OK and
    /// Cancel; a double click chooses the item.
    /// </summary>
    public class ListSelectDialog : Form
    {
        protected readonly ListBox m_pListBox = new ListBox();
        private readonly Button m_pButtonOk = new Button();
        private readonly Button m_pButtonCancel = new Button();

        public ListSelectDialog()
        {
            Size = new Size(360, 420);
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            Icon = Properties.Resources.App;

            m_pListBox.Dock = DockStyle.Fill;
            m_pListBox.Sorted = true;
            m_pListBox.DoubleClick += (s, e) => { if (m_pListBox.SelectedItem != null) Choose(); };

            Panel pButtons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            m_pButtonOk.Text = CL10nHelper.L10n("Button.OK");
            m_pButtonOk.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            // The buttons are placed from the client width that results from the size set above,
            // then anchored so they stay at the bottom right when the dialog is resized.
            m_pButtonOk.SetBounds(ClientSize.Width - 170, 6, 75, 24);
            // OK has no DialogResult of its own, so with nothing selected the dialog stays open.
            m_pButtonOk.Click += (s, e) => { if (m_pListBox.SelectedItem != null) Choose(); };
            m_pButtonCancel.Text = CL10nHelper.L10n("Button.Cancel");
            m_pButtonCancel.Anchor = AnchorStyles.Right | AnchorStyles.Bottom;
            m_pButtonCancel.SetBounds(ClientSize.Width - 88, 6, 75, 24);
            m_pButtonCancel.DialogResult = DialogResult.Cancel;
            pButtons.Controls.Add(m_pButtonOk);
            pButtons.Controls.Add(m_pButtonCancel);
            // The panel added after the list is docked first, so the list fills only the space
            // above the buttons.
            Controls.Add(m_pListBox);
            Controls.Add(pButtons);
            AcceptButton = m_pButtonOk;
            CancelButton = m_pButtonCancel;
        }

        /// <summary>The item chosen, once the dialog closed with OK.</summary>
        protected object SelectedItem { get; private set; }

        private void Choose()
        {
            SelectedItem = m_pListBox.SelectedItem;
            // Setting DialogResult closes the modal dialog.
            DialogResult = DialogResult.OK;
        }

        /// <summary>A list entry: the text shown and the value behind it.</summary>
        internal class Entry
        {
            public Entry(string text, object value) { Text = text; Value = value; }
            public string Text { get; }
            public object Value { get; }
            /// <summary>
            /// The list box shows this text and sorts by it.
            /// </summary>
            public override string ToString() => Text;
        }
    }
}
