/*
 * Standard event signature: a sender plus a RequestVaultProtocolEventArgs argument.
 */
namespace RaltaDor.IceNet.Core.Database;

public delegate void RequestVaultProtocolEventHandler(object sender, RequestVaultProtocolEventArgs e);
