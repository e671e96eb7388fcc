/*
 * Converts vault parameters, protocol info and vault types between the web service proxy types
 * (the StudioServiceWebService alias) and the interface types, one direction per method. It also
 * defines a proxy subclass that edits each outgoing HTTP request. The converters are static and
 * keep no state. The CustomProxy properties are read each time a request is built, so values set
 * before a call apply to that call.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient;
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Net;
using ICSharpCode.SharpZipLib.Zip;
using StudioServiceWebService = RaltaDor.IceNet.Client.Studio.WebProxy.StudioWebService;
using System.Linq;

namespace RaltaDor.IceNet.Client.Studio.WebProxy.WebServiceClient
{
    public partial class StudioServiceWebServiceClient
    {
        internal static partial class Convert
        {
            // Object conversion

            public static StudioServiceWebService.VaultParameter[] ToWS_Array_VaultParameter(VaultParameter[] input)
            {
                // A null array becomes an empty array, so callers always get something they can
                // iterate.
                if (input == null)
                {
                    return new StudioServiceWebService.VaultParameter[0];
                }
                List<StudioServiceWebService.VaultParameter> list = new List<StudioServiceWebService.VaultParameter>();
                // Elements are converted one by one in order, so index positions match the input;
                // each element, null or not, goes straight to ToWS_VaultParameter.
                for (int i = 0; i < input.Length; i++)
                {
                    list.Add(ToWS_VaultParameter(input[i]));
                }
                return list.ToArray();
            }

            public static VaultProtocolInfo ToInterface_VaultProtocolInfo(StudioServiceWebService.VaultProtocolInfo input)
            {
                // Each field goes through its own scalar converter; input is dereferenced
                // directly, so it must not be null or a NullReferenceException is thrown.
                return new VaultProtocolInfo
                {
                    PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                    PartSizeMax = ToInterface_Int64(input.PartSizeMax),
                    IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToInterface_String(input.HttpInterfaceType)
                };
            }

            public static StudioServiceWebService.VaultProtocolInfo ToWS_VaultProtocolInfo(VaultProtocolInfo input)
            {
                // Mirrors ToInterface_VaultProtocolInfo field for field, with the same requirement
                // that input is not null.
                return new StudioServiceWebService.VaultProtocolInfo
                {
                    PartSizeMin = ToWS_Int64(input.PartSizeMin),
                    PartSizeMax = ToWS_Int64(input.PartSizeMax),
                    IsHttpVault = ToWS_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToWS_String(input.HttpInterfaceType)
                };
            }

            // Enum conversions

            public static VaultType ToInterface_VaultType(StudioServiceWebService.VaultType input)
            {
                // Only the three named members map across; any other value, such as an undefined
                // integer cast to the enum, throws ArgumentException.
                switch (input)
                {
                    case StudioServiceWebService.VaultType.DatabaseVault: return VaultType.DatabaseVault;
                    case StudioServiceWebService.VaultType.FileVault: return VaultType.FileVault;
                    case StudioServiceWebService.VaultType.CryptoVault: return VaultType.CryptoVault;
                    default: throw new ArgumentException("Wrong enum value.", nameof(input));
                }
            }

            /// <summary>
            /// Reverse of ToInterface_VaultType with the same three-member mapping and the same
            /// exception for anything else.
            /// </summary>
            public static StudioServiceWebService.VaultType ToWS_VaultType(VaultType input)
            {
                switch (input)
                {
                    case VaultType.DatabaseVault: return StudioServiceWebService.VaultType.DatabaseVault;
                    case VaultType.FileVault: return StudioServiceWebService.VaultType.FileVault;
                    case VaultType.CryptoVault: return StudioServiceWebService.VaultType.CryptoVault;
                    default: throw new ArgumentException("Wrong enum value.", nameof(input));
                }
            }
        }

        // Custom proxy used to allow the configuration of some additional properties

        internal class CustomProxy : StudioServiceWebService.StudioServiceWebService
        {
            /// <summary>
            /// All four options default to off or null, so an unconfigured CustomProxy builds
            /// requests exactly as the base class does.
            /// </summary>
            public bool DisableHttpKeepAlive { get; set; } = false;

            public bool DisableExpect100Continue { get; set; } = false;

            public IWebProxy WebProxy { get; set; } = null;

            public string AcceptLanguage { get; set; } = null;

            protected override WebRequest GetWebRequest(Uri uri)
            {
                // The base class builds the request and the steps below only adjust it; each cast
                // assumes an HTTP or HTTPS URL, since another request type would throw
                // InvalidCastException.
                WebRequest webRequest = base.GetWebRequest(uri);

                if (this.DisableHttpKeepAlive)
                {
                    // When set to true, the connection is closed after each web service call
                    ((HttpWebRequest)webRequest).KeepAlive = false;
                }

                if (this.DisableExpect100Continue)
                {
                    // When set to true, a workaround for some broken web servers is enabled
                    ((HttpWebRequest)webRequest).ServicePoint.Expect100Continue = false;
                }

                // Leaving this null keeps whatever proxy the base request already has.
                if (this.WebProxy != null)
                {
                    // Set the desired web proxy that should be used instead of the global web proxy configuration
                    ((HttpWebRequest)webRequest).Proxy = this.WebProxy;
                }

                // An empty string counts as unset, so no empty header is sent.
                if (!string.IsNullOrEmpty(this.AcceptLanguage))
                {
                    // Set the value of the "Accept-Language" HTTP header
                    ((HttpWebRequest)webRequest).Headers.Add("Accept-Language", this.AcceptLanguage);
                }

                return webRequest;
            }
        }

        // Enums

        public enum MethodParametersType
        {
            Request,
            Response
        }

        public enum FailedServiceResultType
        {
            Service,
            Technical
        }
    }
}
