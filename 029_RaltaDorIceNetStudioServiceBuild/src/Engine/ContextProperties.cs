/*
 * Carries the settings for one generation run: the Product being built, a stream and a builder
 * version string. Product holds output settings and a string-to-string parameter map. Both
 * GetParameter overloads read from the static Context.ContextProperties.Product, not from the
 * instance they are called on. They therefore need Context.ContextProperties set first, by
 * Transfer or by TemplatingHost, and IsTrueParam reads its own instance.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine;

[Serializable]
public class ContextProperties
{
    public Product Product
    {
        get { return this.product; }
        set { this.product = value; }
    }

    private Product product = null;

    public System.IO.Stream ttFileStream;

    public string BuilderProgramVersion;
}

[Serializable]
public class Product
{
    /// <summary>
    /// True only for the exact, case-sensitive value "true"; a missing key, "True" or any other
    /// value gives false.
    /// </summary>
    public bool IsTrueParam(string key)
    {
        string param;
        Parameters.TryGetValue(key, out param);
        if (param == null)
        {
            return false;
        }
        return param.Equals("true");
    }

    /// <summary>
    /// Returns defValue only when the key is absent; a key that is present but holds null returns
    /// null.
    /// </summary>
    public string GetParameter(string key, string defValue)
    {
        if (Context.ContextProperties.Product.Parameters.ContainsKey(key))
        {
            return Context.ContextProperties.Product.Parameters[key];
        }
        else
        {
            return defValue;
        }
    }

    /// <summary>
    /// Throws ApplicationException naming the key when it is absent, so use this overload only for
    /// required parameters.
    /// </summary>
    public string GetParameter(string key)
    {
        if (Context.ContextProperties.Product.Parameters.ContainsKey(key))
        {
            return Context.ContextProperties.Product.Parameters[key];
        }
        else
        {
            throw new ApplicationException("Searched key [" + key + "] not defined as a property");
        }
    }

    public bool IsBuildInTemplate = false;
    public string Template;
    public string TargetFile;
    public bool IsMultiFile = false;
    public bool Logger = true;
    public string LoggerName = "svc.sb";
    public string Name;
    public string Type;
    public string ServiceName;
    public string ServiceDisplayName;
    public Dictionary<string, string> Parameters = new Dictionary<string, string>();
}
