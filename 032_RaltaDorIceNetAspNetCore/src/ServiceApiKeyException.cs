/*
 * Exception that carries the service API key involved in a failure along with its message, and can
 * also wrap the exception that caused it.
 */
using System;

internal class ServiceApiKeyException : ApplicationException
{
    private string serviceApiKey;
    public string ServiceApiKey
    {
        get
        {
            return serviceApiKey;
        }
        set
        {
            this.serviceApiKey= value;
        }
    }

    public ServiceApiKeyException(string message, string sapikey) : base(message)
    {
		ServiceApiKey = sapikey;
    }

    /// <summary>
    /// Works like the two-argument form, but keeps the causing exception as InnerException.
    /// </summary>
    public ServiceApiKeyException(string message, string sapikey, Exception innerException) : base(message, innerException)
    {
		ServiceApiKey = sapikey;
    }
}
