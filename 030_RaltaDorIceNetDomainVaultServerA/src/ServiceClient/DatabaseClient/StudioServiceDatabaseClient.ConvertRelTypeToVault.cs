using System;
using System.Collections.Generic;
using System.Linq;
using RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.DatabaseClient
{
    public partial class StudioServiceDatabaseClient : IStudioServiceImpl
    {
#if CLIENT_REPEAT // repeat of the enum in StudioServiceDatabaseClient.cs (the one built)
        public enum MethodParametersType
        {
            Request,
            Response
        }
#endif
        internal static partial class Convert
        {
            /// <summary>
            /// Copies each field through its own helper. A null input throws on the first property
            /// access, because only the array helpers check for null.
            /// </summary>
            public static RelTypeInfo ToInterface_RelTypeInfo(Domain.Development.Service.RelTypeInfo input)
            {
                return new RelTypeInfo()
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    PackageId = ToInterface_String(input.PackageId),
                    RoleDescrFrom = ToInterface_String(input.RoleDescrFrom),
                    RoleDescrTo = ToInterface_String(input.RoleDescrTo),
                    CardinalityFrom = ToInterface_Cardinality(input.CardinalityFrom),
                    CardinalityTo = ToInterface_Cardinality(input.CardinalityTo),
                    IsOrderedFrom = ToInterface_Boolean(input.IsOrderedFrom),
                    IsOrderedTo = ToInterface_Boolean(input.IsOrderedTo),
                    ObjTypesFrom = ToInterface_Array_ObjTypeInfo(input.ObjTypesFrom),
                    ObjTypesTo = ToInterface_Array_ObjTypeInfo(input.ObjTypesTo),
                };
            }
            /// <summary>
            /// A null array becomes an empty array rather than null, so callers can iterate the
            /// result without a check. Null elements inside a non-null array are not skipped; they
            /// reach ToCore_RelTypeInfo as they are.
            /// </summary>
            public static RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] ToCore_Array_RelTypeInfo(RelTypeInfo[] input)
            {
                if (input is null)
                    return new RaltaDor.IceNet.Domain.Development.Service.RelTypeInfo[] { };
                // The output keeps the input's order and length. For example, three items in give
                // three converted items out in the same positions.
                var result = new List<Domain.Development.Service.RelTypeInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_RelTypeInfo(input[i]));
                }
                return result.ToArray();
            }
            public static RelTypeInfo[] ToInterface_Array_RelTypeInfo(Domain.Development.Service.RelTypeInfo[] input)
            {
                if (input is null)
                    return new RelTypeInfo[] { };
                var result = new List<RelTypeInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_RelTypeInfo(input[i]));
                }
                return result.ToArray();
            }
            /// <summary>
            /// Name and Value pass through unchanged, including null.
            /// </summary>
            public static Domain.Development.Service.ReportParam ToCore_ReportParam(ReportParam input)
            {
                return new Domain.Development.Service.ReportParam()
                {
                    Name = ToCore_String(input.Name),
                    Value = ToCore_String(input.Value),
                };
            }
            public static ReportParam ToInterface_ReportParam(Domain.Development.Service.ReportParam input)
            {
                return new ReportParam()
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value),
                };
            }
            /// <summary>
            /// A null array gives an empty array. Otherwise there is exactly one converted
            /// parameter per input element, in order.
            /// </summary>
            public static Domain.Development.Service.ReportParam[] ToCore_Array_ReportParam(ReportParam[] input)
            {
                if (input is null)
                    return new RaltaDor.IceNet.Domain.Development.Service.ReportParam[] { };
                var result = new List<Domain.Development.Service.ReportParam>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_ReportParam(input[i]));
                }
                return result.ToArray();
            }
            public static ReportParam[] ToInterface_Array_ReportParam(Domain.Development.Service.ReportParam[] input)
            {
                if (input is null)
                    return new ReportParam[] { };
                var result = new List<ReportParam>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_ReportParam(input[i]));
                }
                return result.ToArray();
            }
            /// <summary>
            /// Only Design and Runtime are mapped. Any other value, such as a number cast to the
            /// enum, throws ArgumentException, so a new member has to be added here and in
            /// ToInterface_RepositoryMode.
            /// </summary>
            public static  RaltaDor.IceNet.Core.Database.RepositoryMode ToCore_RepositoryMode(RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RepositoryMode input)
            {
                switch (input)
                {
                    case Interface.RepositoryMode.Design:
                        return RaltaDor.IceNet.Core.Database.RepositoryMode.Design;
                    case Interface.RepositoryMode.Runtime:
                        return RaltaDor.IceNet.Core.Database.RepositoryMode.Runtime;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// The reverse of ToCore_RepositoryMode, with the same two members and the same throw
            /// on anything else. The two switches must stay in step for a round trip to return the
            /// starting value.
            /// </summary>
            public static RaltaDor.IceNet.Domain.VaultServer.AdminTool.ServiceClient.Interface.RepositoryMode ToInterface_RepositoryMode(RaltaDor.IceNet.Core.Database.RepositoryMode input)
            {
                switch (input)
                {
                    case RaltaDor.IceNet.Core.Database.RepositoryMode.Design:
                        return Interface.RepositoryMode.Design;
                    case RaltaDor.IceNet.Core.Database.RepositoryMode.Runtime:
                        return Interface.RepositoryMode.Runtime;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }

            /// <summary>
            /// Identity conversions. Null stays null and no copy is made, so the result is the same
            /// string instance.
            /// </summary>
            public static string ToInterface_String(string input)
            { return input; }
            public static string ToCore_String(string input)
            { return input; }
            /// <summary>
            /// Only null is replaced, by a new empty array. A non-null array is returned as the
            /// same instance, not copied, so changes made through the result show up in the input.
            /// </summary>
            public static string[] ToCore_Array_String(string[] input)
            {
                if (input is null)
                    return new string[] { };
                return input;
            }
            public static string[] ToInterface_Array_String(string[] input)
            {
                if (input is null)
                    return new string[] { };
                return input;
            }
            /// <summary>
            /// Each of the four sync modes maps to the member of the same name. Any value outside
            /// these four throws ArgumentException instead of falling back to a default mode.
            /// </summary>
            public static Domain.Development.Service.SyncMode ToCore_SyncMode(SyncMode input)
            {
                switch (input)
                {
                    case SyncMode.AddNothing:
                        return Domain.Development.Service.SyncMode.AddNothing;
                    case SyncMode.Complete:
                        return Domain.Development.Service.SyncMode.Complete;
                    case SyncMode.AddToComplete:
                        return Domain.Development.Service.SyncMode.AddToComplete;
                    case SyncMode.Complex:
                        return Domain.Development.Service.SyncMode.Complex;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }
            /// <summary>
            /// Mirrors ToCore_SyncMode. A member added on either side must be added to both
            /// switches, or converting it throws.
            /// </summary>
            public static SyncMode ToInterface_SyncMode(Domain.Development.Service.SyncMode input)
            {
                switch (input)
                {
                    case Domain.Development.Service.SyncMode.AddNothing:
                        return SyncMode.AddNothing;
                    case Domain.Development.Service.SyncMode.Complete:
                        return SyncMode.Complete;
                    case Domain.Development.Service.SyncMode.AddToComplete:
                        return SyncMode.AddToComplete;
                    case Domain.Development.Service.SyncMode.Complex:
                        return SyncMode.Complex;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }
            /// <summary>
            /// A row holds only its attribute values. A null AttrValues list becomes an empty one
            /// if ToCore_Array_AttrValueInfo follows the same null rule as the other array helpers
            /// here.
            /// </summary>
            public static Domain.Development.Service.TableAttrValueRowInfo ToCore_TableAttrValueRowInfo(TableAttrValueRowInfo input)
            {
                return new Domain.Development.Service.TableAttrValueRowInfo()
                {
                    AttrValues = ToCore_Array_AttrValueInfo(input.AttrValues),
                };
            }
            public static TableAttrValueRowInfo ToInterface_TableAttrValueRowInfo(Domain.Development.Service.TableAttrValueRowInfo input)
            {
                return new TableAttrValueRowInfo()
                {
                    AttrValues = ToInterface_Array_AttrValueInfo(input.AttrValues),
                };
            }
            /// <summary>
            /// A null table gives zero rows, not null. A null row inside the array throws when its
            /// AttrValues is read.
            /// </summary>
            public static Domain.Development.Service.TableAttrValueRowInfo[] ToCore_Array_TableAttrValueRowInfo(TableAttrValueRowInfo[] input)
            {
                if (input is null)
                    return new RaltaDor.IceNet.Domain.Development.Service.TableAttrValueRowInfo[] { };
                var result = new List<Domain.Development.Service.TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_TableAttrValueRowInfo(input[i]));
                }
                return result.ToArray();
            }
            public static TableAttrValueRowInfo[] ToInterface_Array_TableAttrValueRowInfo(Domain.Development.Service.TableAttrValueRowInfo[] input)
            {
                if (input is null)
                    return new TableAttrValueRowInfo[] { };
                var result = new List<TableAttrValueRowInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_TableAttrValueRowInfo(input[i]));
                }
                return result.ToArray();
            }
            /// <summary>
            /// VaultType goes through the strict enum mapping, so an unknown vault type makes the
            /// whole record fail rather than arrive partly filled.
            /// </summary>
            public static Domain.Development.Service.VaultInfo ToCore_VaultInfo(VaultInfo input)
            {
                return new Domain.Development.Service.VaultInfo()
                {
                    Id = ToCore_String(input.Id),
                    Name = ToCore_String(input.Name),
                    DisplayName = ToCore_String(input.DisplayName),
                    Description = ToCore_String(input.Description),
                    VaultType = ToCore_VaultType(input.VaultType),
                };
            }
            public static VaultInfo ToInterface_VaultInfo(Domain.Development.Service.VaultInfo input)
            {
                return new VaultInfo()
                {
                    Id = ToInterface_String(input.Id),
                    Name = ToInterface_String(input.Name),
                    DisplayName = ToInterface_String(input.DisplayName),
                    Description = ToInterface_String(input.Description),
                    VaultType = ToInterface_VaultType(input.VaultType),
                };
            }
            /// <summary>
            /// A null list gives an empty list. The result has one converted entry per input, in
            /// the same order.
            /// </summary>
            public static Domain.Development.Service.VaultInfo[] ToCore_Array_VaultInfo(VaultInfo[] input)
            {
                if (input is null)
                    return new Domain.Development.Service.VaultInfo[] { };
                var result = new List<Domain.Development.Service.VaultInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_VaultInfo(input[i]));
                }
                return result.ToArray();
            }
            public static VaultInfo[] ToInterface_Array_VaultInfo(Domain.Development.Service.VaultInfo[] input)
            {
                if (input is null)
                    return new VaultInfo[] { };
                var result = new List<VaultInfo>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_VaultInfo(input[i]));
                }
                return result.ToArray();
            }
            /// <summary>
            /// Converts to the database layer's VaultParameter, not to the Development.Service type
            /// that the other records in this file use.
            /// </summary>
            public static RaltaDor.IceNet.Core.Database.VaultParameter ToCore_VaultParameter(VaultParameter input)
            {
                return new RaltaDor.IceNet.Core.Database.VaultParameter()
                {
                    Name = ToCore_String(input.Name),
                    Value = ToCore_String(input.Value),
                };
            }
            public static VaultParameter ToInterface_VaultParameter(RaltaDor.IceNet.Core.Database.VaultParameter input)
            {
                return new VaultParameter()
                {
                    Name = ToInterface_String(input.Name),
                    Value = ToInterface_String(input.Value),
                };
            }
            /// <summary>
            /// A null array gives an empty one, so a vault with no parameters and one whose
            /// parameter array is null look the same afterwards.
            /// </summary>
            public static RaltaDor.IceNet.Core.Database.VaultParameter[] ToCore_Array_VaultParameter(VaultParameter[] input)
            {
                if (input is null)
                    return new RaltaDor.IceNet.Core.Database.VaultParameter[] { };
                var result = new List<RaltaDor.IceNet.Core.Database.VaultParameter>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToCore_VaultParameter(input[i]));
                }
                return result.ToArray();
            }
            public static VaultParameter[] ToInterface_Array_VaultParameter(RaltaDor.IceNet.Core.Database.VaultParameter[] input)
            {
                if (input is null)
                    return new VaultParameter[] { };
                var result = new List<VaultParameter>();
                for (int i = 0; i < input.Length; i++)
                {
                    result.Add(ToInterface_VaultParameter(input[i]));
                }
                return result.ToArray();
            }
            /// <summary>
            /// The part-size limits and the HTTP flag are copied through the Int64 and Boolean
            /// helpers. No check is made that PartSizeMin is at most PartSizeMax.
            /// </summary>
            public static Domain.Development.Service.VaultProtocolInfo ToCore_VaultProtocolInfo(VaultProtocolInfo input)
            {
                return new Domain.Development.Service.VaultProtocolInfo()
                {
                    PartSizeMin = ToCore_Int64(input.PartSizeMin),
                    PartSizeMax = ToCore_Int64(input.PartSizeMax),
                    IsHttpVault = ToCore_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToCore_String(input.HttpInterfaceType),
                };
            }
            public static VaultProtocolInfo ToInterface_VaultProtocolInfo(Domain.Development.Service.VaultProtocolInfo input)
            {
                return new VaultProtocolInfo()
                {
                    PartSizeMin = ToInterface_Int64(input.PartSizeMin),
                    PartSizeMax = ToInterface_Int64(input.PartSizeMax),
                    IsHttpVault = ToInterface_Boolean(input.IsHttpVault),
                    HttpInterfaceType = ToInterface_String(input.HttpInterfaceType),
                };
            }
            /// <summary>
            /// Only the database, file and crypto vault types are accepted. Anything else throws
            /// ArgumentException.
            /// </summary>
            public static Domain.Development.Service.VaultType ToCore_VaultType(VaultType input)
            {
                switch (input)
                {
                    case VaultType.DatabaseVault:
                        return Domain.Development.Service.VaultType.DatabaseVault;
                    case VaultType.FileVault:
                        return Domain.Development.Service.VaultType.FileVault;
                    case VaultType.CryptoVault:
                        return Domain.Development.Service.VaultType.CryptoVault;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }
            public static VaultType ToInterface_VaultType(Domain.Development.Service.VaultType input)
            {
                switch (input)
                {
                    case Domain.Development.Service.VaultType.DatabaseVault:
                        return VaultType.DatabaseVault;
                    case Domain.Development.Service.VaultType.FileVault:
                        return VaultType.FileVault;
                    case Domain.Development.Service.VaultType.CryptoVault:
                        return VaultType.CryptoVault;
                    default:
                        throw new ArgumentException("Unexpected value!", nameof(input));
                }
            }
        }
    }
}
