<%@ Application Language="C#" Inherits="RaltaDor.IceNet.Domain.MediaVault.MediaVaultHttpApplication" %>
