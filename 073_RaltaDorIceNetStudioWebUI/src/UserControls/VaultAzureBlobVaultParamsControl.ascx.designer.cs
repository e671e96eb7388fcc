namespace RaltaDor.IceNet.Studio.Web.UI.UserControls {
    
    
    public partial class VaultAzureBlobVaultParamsControl {
        
        /// <summary>
        /// aspLabelProtocol control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Label aspLabelProtocol;
        
        /// <summary>
        /// aspTextBoxConnectionString control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxConnectionString;
        
        /// <summary>
        /// aspTextBoxContainer control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxContainer;
        
        /// <summary>
        /// aspTextBoxKeyPrefix control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.TextBox aspTextBoxKeyPrefix;
        
        /// <summary>
        /// aspDropDownStorageMode control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.DropDownList aspDropDownStorageMode;
        
        /// <summary>
        /// aspButtonSave control.
        /// </summary>
        /// <remarks>
        /// Auto-generated field.
        /// To modify move field declaration from designer file to code-behind file.
        /// </remarks>
        protected global::System.Web.UI.WebControls.Button aspButtonSave;
    }
}
