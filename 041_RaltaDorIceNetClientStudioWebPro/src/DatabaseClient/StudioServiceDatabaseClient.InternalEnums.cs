/*
 * Converts vault type values between the interface enum and the domain enum, in both directions.
 * Each member is matched by an explicit comparison, so the mapping does not depend on the
 * underlying numbers or names of either enum. Three members are mapped each way, and any other
 * value throws. The file also nests a two-member Request/Response enum in the client class.
 */
using RaltaDor.IceNet.Client.Studio.WebProxy.Interface;
using System;


namespace RaltaDor.IceNet.Client.Studio.WebProxy.DatabaseClient;

public partial class StudioServiceDatabaseClient : IStudioServiceImpl
{
    #region INTERNAL ENUMS

    public enum MethodParametersType
    {
        Request,
        Response
    }

    internal static partial class Convert
    {
        /// <summary>
        /// Maps DatabaseVault, FileVault and CryptoVault to the domain member of the same meaning.
        /// A value added to the interface enum must also be added here, or this method throws for
        /// it.
        /// </summary>
        public static RaltaDor.IceNet.Domain.Development.Service.VaultType ToCore_VaultType(Interface.VaultType input)
        {
            if (input == Interface.VaultType.DatabaseVault)
                return RaltaDor.IceNet.Domain.Development.Service.VaultType.DatabaseVault;
            else if (input == Interface.VaultType.FileVault)
                return RaltaDor.IceNet.Domain.Development.Service.VaultType.FileVault;
            else if (input == Interface.VaultType.CryptoVault)
                return RaltaDor.IceNet.Domain.Development.Service.VaultType.CryptoVault;

            // This is reached by any value that matches none of the three members, such as
            // (Interface.VaultType)99 produced by a cast.
            throw new ArgumentException("Unexpected value!", nameof(input));
        }

        /// <summary>
        /// This is the inverse of ToCore_VaultType. Converting a value there and back returns the
        /// value it started with, for each of the three members.
        /// </summary>
        public static Interface.VaultType ToInterface_VaultType(RaltaDor.IceNet.Domain.Development.Service.VaultType input)
        {
            if (input == RaltaDor.IceNet.Domain.Development.Service.VaultType.DatabaseVault)
                return Interface.VaultType.DatabaseVault;
            else if (input == RaltaDor.IceNet.Domain.Development.Service.VaultType.FileVault)
                return Interface.VaultType.FileVault;
            else if (input == RaltaDor.IceNet.Domain.Development.Service.VaultType.CryptoVault)
                return Interface.VaultType.CryptoVault;

            throw new ArgumentException("Unexpected value!", nameof(input));
        }
    }


    #endregion
}
