using System;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Tools.Installer
{
	/// <summary>
	/// This class disables a button and will enable the button when it is disposed. This can be
	/// used together with the 'using' statement to automatically disable a button on a specific
	/// UI operation (like saving some data) and enable it when the operation has been carried out.
	/// </summary>
	public class ButtonDisabler : IDisposable
	{
		private Button m_pButton;

		/// <summary>
		/// Constructs a new ButtonDisabler object and disables the button.
		/// </summary>
		/// <param name="pButton"></param>
		private ButtonDisabler(Button pButton)
		{
			// Disabling in the constructor means the button is already off when the caller's using
			// block starts, so a second click cannot start the same operation twice.
			m_pButton = pButton;
			m_pButton.Enabled = false;
		}

		/// <summary>
		/// Disables a button.
		/// </summary>
		/// <param name="pButton"></param>
		/// <returns>A ButtonDisabler object that will enable the button when disposed.</returns>
		public static ButtonDisabler Disable(Button pButton)
		{
			return new ButtonDisabler(pButton);
		}

		/// <summary>
		/// Enables the button.
		/// </summary>
		public void Dispose()
		{
			// Re-enables the button whatever state it was in before Disable, so nesting two
			// disablers on one button turns it back on when the inner one is disposed.
			m_pButton.Enabled = true;
		}
	}
}
