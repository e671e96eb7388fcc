/*
 * Server-side validator that checks the text of a given text control. By default the text may hold
 * a list of e-mail addresses separated by commas or semicolons; otherwise it must be a single
 * address. Client script is off, so checking happens only in the ServerValidate handler. Empty
 * text leaves IsValid as it was.
 */
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;
using System;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Domain.UserManagement.Web.UI.Controls
{
   public class EmailValidator : CustomValidator
   {
      private System.Web.UI.ITextControl m_controlToValidate;

      public bool m_allowMultipleAddresses = true;

      public EmailValidator(System.Web.UI.ITextControl pTextControl)
      {
         m_controlToValidate = pTextControl;
         this.EnableClientScript = false;
      
         this.Display = ValidatorDisplay.Dynamic;
         this.CssClass = "ice_text_error";

         ServerValidate += new ServerValidateEventHandler(m_EmailValidator_ServerValidate);
      }

      public bool AllowMultipleAddresses
      {
         get
         {
            return m_allowMultipleAddresses;
         }
         set
         {
            m_allowMultipleAddresses = value;
         }
      }

      private void m_EmailValidator_ServerValidate(object source, ServerValidateEventArgs args)
      {
         // Single mode: missing or empty text stays valid; otherwise the whole text must be one
         // address.
         if (!this.AllowMultipleAddresses)
         {
            if (m_controlToValidate != null && !string.IsNullOrEmpty(m_controlToValidate.Text))
            {
               args.IsValid = UserManagementUtils.IsEmail(m_controlToValidate.Text);
            }
         }
         else
         {
            string[] mails = m_controlToValidate.Text.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string mail in mails)
            {
               string trimMail = mail.Trim();
               if (!string.IsNullOrEmpty(trimMail))
               {
                  args.IsValid = UserManagementUtils.IsEmail(trimMail);
                  if (!args.IsValid)
                     break;
               }
            }
         }

      }
   }
}
