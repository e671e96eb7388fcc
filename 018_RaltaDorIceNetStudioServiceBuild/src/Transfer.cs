/*
 * Carries the analysis result and build settings into the current AppDomain. Transfer derives from
 * MarshalByRefObject so another domain can call it through a proxy, and its setters store the
 * values in Context for later reads. ContextProperties and Product are marked Serializable so they
 * can be passed across the domain boundary by value.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace RaltaDor.IceNet.Studio.ServiceBuilder.Engine
{
    public class Transfer : MarshalByRefObject
    {
        public void SetAnalysisResult(
            BoAnalysisResult pAnalysis)
        {
            Context.Analysis = pAnalysis;
        }

        public void SetContextProperties(
            ContextProperties contextProperties)
        {
            Context.ContextProperties = contextProperties;
        }
    }

    /// <summary>
    /// The Shared globals. I know it is very very bad, but I don't want to put these
    /// globals in Process Context and afterwards saving it in the file system. So we have here
    /// this AppDomain Context with the a bit better solution.
    /// </summary>
    [Serializable]
    public class ContextProperties
    {
        private Product product;

        public Stream ttFileStream;
        public String BuilderProgramVersion;

        public Product Product
        {
            get { return product; }
            set { product = value; }
        }
    }

    [Serializable]
    public class Product
    {
        public bool IsBuildInTemplate = false;

        public string Template = null;

        public string TargetFile;

        public bool IsMultiFile = false;

        public String Name;

        public String Type;

        public String ServiceName;

        public String ServiceDisplayName;

        /// <summary>
        /// Only the exact lowercase string true counts; True, a missing key or a null value gives
        /// false.
        /// </summary>
        public bool IsTrueParam(string key)
        {
			string value;
			if (!Parameters.TryGetValue(key, out value) || value == null) return false;
			return (value.Equals("true") ? true : false);
        }

        /// <summary>
        /// Reads the product held in Context.ContextProperties, not necessarily this instance, and
        /// returns defValue when the key is missing.
        /// </summary>
        public string GetParameter(string key, string defValue)
        {
            if (Context.ContextProperties.Product.Parameters.ContainsKey(key))
                return Context.ContextProperties.Product.Parameters[key];
            else
                return defValue;
        }

        /// <summary>
        /// Same lookup, but a missing key throws ApplicationException.
        /// </summary>
        public string GetParameter(string key)
        {
            if (Context.ContextProperties.Product.Parameters.ContainsKey(key))
                return Context.ContextProperties.Product.Parameters[key];
            else
                throw new ApplicationException("Searched key [" + key + "] not defined as a property");
        }

        public bool Logger = true;

        public string LoggerName = "svc.sb";

        public Dictionary<string, string> Parameters = new Dictionary<string, string>();
    }
}
