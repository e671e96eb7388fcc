namespace RaltaDor.IceNet.Studio.Web.UI.UserControls {
    
    
    public partial class VaultCustomVaultParamsControl {
        
        /// <summary>
        /// aspTextBoxProtocolFactory control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxProtocolFactory;
        
        /// <summary>
        /// aspTextBoxParam1Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam1Name;
        
        /// <summary>
        /// aspTextBoxParam1Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam1Value;
        
        /// <summary>
        /// aspTextBoxParam2Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam2Name;
        
        /// <summary>
        /// aspTextBoxParam2Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam2Value;
        
        /// <summary>
        /// aspTextBoxParam3Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam3Name;
        
        /// <summary>
        /// aspTextBoxParam3Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam3Value;
        
        /// <summary>
        /// aspTextBoxParam4Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam4Name;
        
        /// <summary>
        /// aspTextBoxParam4Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam4Value;
        
        /// <summary>
        /// aspTextBoxParam5Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam5Name;
        
        /// <summary>
        /// aspTextBoxParam5Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam5Value;
        
        /// <summary>
        /// aspTextBoxParam6Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam6Name;
        
        /// <summary>
        /// aspTextBoxParam6Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam6Value;
        
        /// <summary>
        /// aspTextBoxParam7Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam7Name;
        
        /// <summary>
        /// aspTextBoxParam7Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam7Value;
        
        /// <summary>
        /// aspTextBoxParam8Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam8Name;
        
        /// <summary>
        /// aspTextBoxParam8Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam8Value;
        
        /// <summary>
        /// aspTextBoxParam9Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam9Name;
        
        /// <summary>
        /// aspTextBoxParam9Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam9Value;
        
        /// <summary>
        /// aspTextBoxParam10Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam10Name;
        
        /// <summary>
        /// aspTextBoxParam10Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam10Value;
        
        /// <summary>
        /// aspTextBoxParam11Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam11Name;
        
        /// <summary>
        /// aspTextBoxParam11Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam11Value;
        
        /// <summary>
        /// aspTextBoxParam12Name control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam12Name;
        
        /// <summary>
        /// aspTextBoxParam12Value control.
        /// </summary>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxParam12Value;
        
        /// <summary>
        /// aspButtonSave control.
        /// </summary>
        protected global::System.Web.UI.WebControls.Button aspButtonSave;
    }
}
