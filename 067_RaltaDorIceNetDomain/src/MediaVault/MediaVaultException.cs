/*
 * Carries an HTTP status with a message that MediaAuthorizationModule writes to the client as the
 * error body.
 */
using System;

namespace RaltaDor.IceNet.Domain.MediaVault
{
    public class MediaVaultException : ApplicationException
    {
        public int Status;

        public MediaVaultException(int status, String message) : base(message)
        {
            this.Status = status;
        }
    }
}
