/*
 * A custom validator that checks only on the server: both constructors wrap the message in an
 * ice_text_error span, attach the given ServerValidate handler, use dynamic display and turn off
 * client script.
 */
namespace RaltaDor.IceNet.Web.UI.Controls
{
	using System.Web.UI.WebControls;

	public class IceNetValidator : CustomValidator
	{
		public IceNetValidator(
			string controlToValidate,
			string errorMessage,
			ServerValidateEventHandler validateHandler
		)
		{
			this.ControlToValidate = controlToValidate;
			init(errorMessage);

			ServerValidate += validateHandler;

			this.Display = ValidatorDisplay.Dynamic;
			this.EnableClientScript = false;
		}

		public IceNetValidator(
			string errorMessage,
			ServerValidateEventHandler validateHandler
		)
		{	
			init(errorMessage);
			ServerValidate += validateHandler;

			this.Display = ValidatorDisplay.Dynamic;
			this.EnableClientScript = false;
		}

		private void init(string errorMessage)
		{
			this.ErrorMessage = "<span class=\"ice_text_error\">" + errorMessage + "</span>";
		}
	}
}
