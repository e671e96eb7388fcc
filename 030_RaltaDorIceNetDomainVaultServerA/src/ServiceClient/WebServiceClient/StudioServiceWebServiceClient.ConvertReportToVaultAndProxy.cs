/*
 * Converts values both ways between the client's interface types and the generated web service
 * proxy types, and adjusts each HTTP request the proxy builds. Record converters build a new
 * target object field by field, calling the string, enum, Int64 and Boolean converters. Array
 * converters call the element converter for each item in order. Null arrays come back as empty
 * arrays, and an enum value with no matching arm throws ArgumentException. CustomProxy reads four
 * settable properties while the base service class creates each request, and changes only those
 * that are set.
 */
using System;
using System.Net;
using System.Collections.Generic;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient.Proxy;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.WebServiceClient
{
    public partial class StudioServiceWebServiceClient : IStudioServiceImpl
    {
        #region Nested Class(es)

        internal static partial class Convert
        {
            #region Method(s)

            /// <summary>
            /// Builds a new proxy parameter from Name and Value, both passed through unchanged, so
            /// a null Name stays null; a null input throws NullReferenceException when its Name is
            /// read.
            /// </summary>
            public static Proxy.ReportParam ToWS_ReportParam(ServiceClient.Interface.ReportParam input)
            {
                return new Proxy.ReportParam
                       {
                           Name = ToWS_String(input.Name),
                           Value = ToWS_String(input.Value),
                       };
            }

            /// <summary>
            /// Turns a null array into an empty one and otherwise converts each element in index
            /// order, so a three-item input yields a new three-item array in the same order. An
            /// exception from any element aborts the whole call with no partial result.
            /// </summary>
            public static ServiceClient.Interface.ReportParam[] ToInterface_Array_ReportParam(Proxy.ReportParam[] input)
            {
                if (input == null)
                {
                    // An empty array rather than null lets callers loop over the result without a
                    // null check.
                    return new ServiceClient.Interface.ReportParam[0];
                }
                List<ServiceClient.Interface.ReportParam> al = new List<ServiceClient.Interface.ReportParam>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToInterface_ReportParam(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Mirror of the interface-side array converter: a null input gives an empty proxy
            /// array, and each element goes through ToWS_ReportParam in order.
            /// </summary>
            public static Proxy.ReportParam[] ToWS_Array_ReportParam(ServiceClient.Interface.ReportParam[] input)
            {
                if (input == null)
                {
                    return new Proxy.ReportParam[0];
                }
                List<Proxy.ReportParam> al = new List<Proxy.ReportParam>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToWS_ReportParam(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Maps members by name, not by numeric value, so the two enums may number their
            /// members differently. Any value other than Design or Runtime, such as an integer cast
            /// to the enum, throws ArgumentException naming "input". A member added to either enum
            /// needs an arm here and in ToWS_RepositoryMode.
            /// </summary>
            public static ServiceClient.Interface.RepositoryMode ToInterface_RepositoryMode(Proxy.RepositoryMode input)
            {
                return input switch
                {
                    Proxy.RepositoryMode.Design => ServiceClient.Interface.RepositoryMode.Design,
                    Proxy.RepositoryMode.Runtime => ServiceClient.Interface.RepositoryMode.Runtime,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_RepositoryMode, with the same two arms and the same exception
            /// for any other value.
            /// </summary>
            public static Proxy.RepositoryMode ToWS_RepositoryMode(ServiceClient.Interface.RepositoryMode input)
            {
                return input switch
                {
                    ServiceClient.Interface.RepositoryMode.Design => Proxy.RepositoryMode.Design,
                    ServiceClient.Interface.RepositoryMode.Runtime => Proxy.RepositoryMode.Runtime,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            /// <summary>
            /// Identity conversion that keeps null and empty strings as they are. Every string
            /// field in the record converters goes through it, so a change here reaches all of
            /// them.
            /// </summary>
            public static string ToInterface_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Identity conversion for the proxy direction; the same rule applies, and it is shared
            /// by every ToWS record converter.
            /// </summary>
            public static string ToWS_String(string input)
            {
                return input;
            }

            /// <summary>
            /// Only null is replaced, by a new empty array. Otherwise the very same array instance
            /// is returned, so later changes to its elements show on both the interface and the
            /// proxy side.
            /// </summary>
            public static string[] ToInterface_Array_String(string[] input)
            {
                if (input == null)
                {
                    return new string[0];
                }
                return input;
            }

            /// <summary>
            /// Same as ToInterface_Array_String: null becomes an empty array, and any other input
            /// is returned as the same instance, not copied.
            /// </summary>
            public static string[] ToWS_Array_String(string[] input)
            {
                if (input == null)
                {
                    return new string[0];
                }
                return input;
            }

            /// <summary>
            /// Maps all four sync modes by name; any other value throws ArgumentException.
            /// </summary>
            public static ServiceClient.Interface.SyncMode ToInterface_SyncMode(Proxy.SyncMode input)
            {
                return input switch
                {
                    Proxy.SyncMode.AddNothing => ServiceClient.Interface.SyncMode.AddNothing,
                    Proxy.SyncMode.Complete => ServiceClient.Interface.SyncMode.Complete,
                    Proxy.SyncMode.AddToComplete => ServiceClient.Interface.SyncMode.AddToComplete,
                    Proxy.SyncMode.Complex => ServiceClient.Interface.SyncMode.Complex,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_SyncMode. Keep both switches in step when a member is added,
            /// or the new value throws in one direction.
            /// </summary>
            public static Proxy.SyncMode ToWS_SyncMode(ServiceClient.Interface.SyncMode input)
            {
                return input switch
                {
                    ServiceClient.Interface.SyncMode.AddNothing => Proxy.SyncMode.AddNothing,
                    ServiceClient.Interface.SyncMode.Complete => Proxy.SyncMode.Complete,
                    ServiceClient.Interface.SyncMode.AddToComplete => Proxy.SyncMode.AddToComplete,
                    ServiceClient.Interface.SyncMode.Complex => Proxy.SyncMode.Complex,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            /// <summary>
            /// A row holds only its AttrValues array, so converting a row means converting that
            /// array with the interface-side array converter.
            /// </summary>
            public static ServiceClient.Interface.TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(
                Proxy.TableAttrValueRowInfo input)
            {
                return new ServiceClient.Interface.TableAttrValueRowInfo
                       {
                           AttrValues =
                               ToInterface_Array_AttrValueInfo(input.AttrValues),
                       };
            }

            /// <summary>
            /// Proxy-side counterpart: the row is rebuilt around the converted AttrValues array.
            /// </summary>
            public static Proxy.TableAttrValueRowInfo ToWS_TableAttrValueRowInfo(
                ServiceClient.Interface.TableAttrValueRowInfo input)
            {
                return new Proxy.TableAttrValueRowInfo
                       {
                           AttrValues =
                               ToWS_Array_AttrValueInfo(input.AttrValues),
                       };
            }

            /// <summary>
            /// Null gives an empty array; otherwise each row is converted in order, and each row in
            /// turn converts its own attribute array.
            /// </summary>
            public static ServiceClient.Interface.TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(
                Proxy.TableAttrValueRowInfo[] input)
            {
                if (input == null)
                {
                    return new ServiceClient.Interface.TableAttrValueRowInfo[0];
                }
                List<ServiceClient.Interface.TableAttrValueRowInfo> al =
                    new List<ServiceClient.Interface.TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToInterface_TableAttrValueRowInfo(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Proxy-direction array converter with the same null-to-empty rule and the same
            /// element order.
            /// </summary>
            public static Proxy.TableAttrValueRowInfo[] ToWS_Array_TableAttrValueRowInfo(
                ServiceClient.Interface.TableAttrValueRowInfo[] input)
            {
                if (input == null)
                {
                    return new Proxy.TableAttrValueRowInfo[0];
                }
                List<Proxy.TableAttrValueRowInfo> al = new List<Proxy.TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToWS_TableAttrValueRowInfo(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Copies four string fields unchanged and maps VaultType through the enum converter. A
            /// vault type with no matching arm makes this whole conversion throw, even though the
            /// strings would have copied.
            /// </summary>
            public static ServiceClient.Interface.VaultInfo ToInterface_VaultInfo(Proxy.VaultInfo input)
            {
                return new ServiceClient.Interface.VaultInfo
                       {
                           Id = ToInterface_String(input.Id),
                           Name = ToInterface_String(input.Name),
                           DisplayName = ToInterface_String(input.DisplayName),
                           Description = ToInterface_String(input.Description),
                           VaultType = ToInterface_VaultType(input.VaultType),
                       };
            }

            /// <summary>
            /// Proxy-direction counterpart, with the same five fields. VaultType goes through
            /// ToWS_VaultType, so an unknown type throws here as well.
            /// </summary>
            public static Proxy.VaultInfo ToWS_VaultInfo(ServiceClient.Interface.VaultInfo input)
            {
                return new Proxy.VaultInfo
                       {
                           Id = ToWS_String(input.Id),
                           Name = ToWS_String(input.Name),
                           DisplayName = ToWS_String(input.DisplayName),
                           Description = ToWS_String(input.Description),
                           VaultType = ToWS_VaultType(input.VaultType),
                       };
            }

            /// <summary>
            /// One VaultInfo with an unmapped VaultType makes the whole array conversion throw, so
            /// the caller gets no list at all, not a shorter one.
            /// </summary>
            public static ServiceClient.Interface.VaultInfo[] ToInterface_Array_VaultInfo(Proxy.VaultInfo[] input)
            {
                if (input == null)
                {
                    return new ServiceClient.Interface.VaultInfo[0];
                }
                List<ServiceClient.Interface.VaultInfo> al = new List<ServiceClient.Interface.VaultInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToInterface_VaultInfo(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Mirror for the proxy direction: null gives an empty array, and each element is
            /// converted in index order.
            /// </summary>
            public static Proxy.VaultInfo[] ToWS_Array_VaultInfo(ServiceClient.Interface.VaultInfo[] input)
            {
                if (input == null)
                {
                    return new Proxy.VaultInfo[0];
                }
                List<Proxy.VaultInfo> al = new List<Proxy.VaultInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToWS_VaultInfo(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// Name and Value pass through ToInterface_String, so null and empty values reach the
            /// caller as they are.
            /// </summary>
            public static ServiceClient.Interface.VaultParameter ToInterface_VaultParameter(Proxy.VaultParameter input)
            {
                return new ServiceClient.Interface.VaultParameter
                       {
                           Name = ToInterface_String(input.Name),
                           Value = ToInterface_String(input.Value),
                       };
            }

            public static Proxy.VaultParameter ToWS_VaultParameter(ServiceClient.Interface.VaultParameter input)
            {
                return new Proxy.VaultParameter
                       {
                           Name = ToWS_String(input.Name),
                           Value = ToWS_String(input.Value),
                       };
            }

            /// <summary>
            /// Null gives an empty array; otherwise each parameter is converted in order, keeping
            /// its position.
            /// </summary>
            public static ServiceClient.Interface.VaultParameter[] ToInterface_Array_VaultParameter(
                Proxy.VaultParameter[] input)
            {
                if (input == null)
                {
                    return new ServiceClient.Interface.VaultParameter[0];
                }
                List<ServiceClient.Interface.VaultParameter> al = new List<ServiceClient.Interface.VaultParameter>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToInterface_VaultParameter(input[i]));
                }
                return al.ToArray();
            }

            public static Proxy.VaultParameter[] ToWS_Array_VaultParameter(
                ServiceClient.Interface.VaultParameter[] input)
            {
                if (input == null)
                {
                    return new Proxy.VaultParameter[0];
                }
                List<Proxy.VaultParameter> al = new List<Proxy.VaultParameter>();
                for (int i = 0; i < input.Length; i++)
                {
                    al.Add(ToWS_VaultParameter(input[i]));
                }
                return al.ToArray();
            }

            /// <summary>
            /// The two part sizes go through the Int64 converter and the flag through the Boolean
            /// converter, each on its own. Nothing here checks that PartSizeMin is at most
            /// PartSizeMax.
            /// </summary>
            public static ServiceClient.Interface.VaultProtocolInfo ToInterface_VaultProtocolInfo(
                Proxy.VaultProtocolInfo input)
            {
                return new ServiceClient.Interface.VaultProtocolInfo
                       {
                           PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                           PartSizeMax = ToInterface_Int64(input.PartSizeMax),
                           IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
                           HttpInterfaceType = ToInterface_String(input.HttpInterfaceType),
                       };
            }

            /// <summary>
            /// Proxy-direction counterpart; the four fields map one to one, with no check across
            /// fields.
            /// </summary>
            public static Proxy.VaultProtocolInfo ToWS_VaultProtocolInfo(
                ServiceClient.Interface.VaultProtocolInfo input)
            {
                return new Proxy.VaultProtocolInfo
                       {
                           PartSizeMin = ToWS_Int64(input.PartSizeMin),
                           PartSizeMax = ToWS_Int64(input.PartSizeMax),
                           IsHttpVault = ToWS_Boolean(input.IsHttpVault),
                           HttpInterfaceType = ToWS_String(input.HttpInterfaceType),
                       };
            }

            /// <summary>
            /// Maps the three vault kinds by name. Any other value throws ArgumentException, and so
            /// does every record and array converter that carries a VaultType.
            /// </summary>
            public static ServiceClient.Interface.VaultType ToInterface_VaultType(Proxy.VaultType input)
            {
                return input switch
                {
                    Proxy.VaultType.DatabaseVault => ServiceClient.Interface.VaultType.DatabaseVault,
                    Proxy.VaultType.FileVault => ServiceClient.Interface.VaultType.FileVault,
                    Proxy.VaultType.CryptoVault => ServiceClient.Interface.VaultType.CryptoVault,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            /// <summary>
            /// Reverse of ToInterface_VaultType; keep the three arms in step with it.
            /// </summary>
            public static Proxy.VaultType ToWS_VaultType(ServiceClient.Interface.VaultType input)
            {
                return input switch
                {
                    ServiceClient.Interface.VaultType.DatabaseVault => Proxy.VaultType.DatabaseVault,
                    ServiceClient.Interface.VaultType.FileVault => Proxy.VaultType.FileVault,
                    ServiceClient.Interface.VaultType.CryptoVault => Proxy.VaultType.CryptoVault,
                    _ => throw new ArgumentException("Wrong enum value.", nameof(input)),
                };
            }

            #endregion
        }

        /// <summary>
        /// Derives from the generated service class so it can change each request in GetWebRequest.
        /// Its properties are read each time a request is built, so set them before the service
        /// call they should affect.
        /// </summary>
        internal class CustomProxy : StudioServiceWebService
        {
            #region Property(ies)

            public bool DisableHttpKeepAlive { get; set; }

            public bool DisableExpect100Continue { get; set; }

            public IWebProxy WebProxy { get; set; }

            public string AcceptLanguage { get; set; }

            #endregion

            #region Method(s)

            /// <summary>
            /// The base creates the request, and each setting below is applied only when set, so
            /// with all defaults the request comes back unchanged. The casts assume an
            /// HttpWebRequest, which WebRequest creation yields for http and https URIs.
            /// </summary>
            protected override WebRequest GetWebRequest(Uri uri)
            {
                WebRequest webRequest = base.GetWebRequest(uri);
                // Setting KeepAlive to false makes the request ask for the connection to close
                // after the response, so the next call opens a new connection.
                if (DisableHttpKeepAlive)
                {
                    ((HttpWebRequest)webRequest).KeepAlive = false;
                }
                // Expect100Continue is set on the ServicePoint, which is shared by requests to the
                // same endpoint. The change therefore lasts beyond this request and is not turned
                // back on when the property is later false.
                if (DisableExpect100Continue)
                {
                    ((HttpWebRequest)webRequest).ServicePoint.Expect100Continue = false;
                }
                // A null WebProxy leaves the proxy the base request already has.
                if (WebProxy != null)
                {
                    ((HttpWebRequest)webRequest).Proxy = WebProxy;
                }
                // Null or empty skips the header. Headers.Add appends a value, so any
                // Accept-Language the base already set is kept alongside it rather than replaced.
                if (!string.IsNullOrEmpty(AcceptLanguage))
                {
                    ((HttpWebRequest)webRequest).Headers.Add("Accept-Language", AcceptLanguage);
                }
                return webRequest;
            }

            #endregion
        }

        #endregion

        #region Enum(s)

        /// <summary>
        /// Nested public enum whose members Service and Technical get the numbers 0 and 1 from
        /// their order.
        /// </summary>
        public enum FailedServiceResultType
        {
            Service,
            Technical,
        }

        /// <summary>
        /// Nested public enum whose members Request and Response get the numbers 0 and 1 from their
        /// order.
        /// </summary>
        public enum MethodParametersType
        {
            Request,
            Response,
        }

        #endregion
    }
}
