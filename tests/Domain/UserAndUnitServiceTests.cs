using System.IO;
using System.IO.Compression;
using NUnit.Framework;
using RaltaDor.IceNet.Domain.UnitOfMeasure.Service;
using RaltaDor.IceNet.Domain.UserManagement;
using RaltaDor.IceNet.Domain.UserManagement.Service;
using RaltaDor.IceNet.Sdk.Service;

namespace Domain.Tests
{
    [TestFixture, NonParallelizable]
    public class UserAndUnitServiceTests : DomainTestBase
    {
        [Test]
        public void CreatedUserLogsInWithItsPasswordAndNotWithAnother()
        {
            var service = RepositoryServiceAdapter<UserManagementService>.Instance(Repository, "Administrator");
            service.UserManagementPartyCreate(new UserManagementPartyCreateInfo
            {
                Name = "jdoe", Description = "Jane Doe", ExternalId = "", PartyType = UserManagementPartyType.User,
                PasswordInfo = new UserManagementPasswordUpdateInfo { PasswordType = UserManagementPasswordUpdateType.Password, Password = "Secret-123" },
                UserData = new UserManagementUserDataInfo()
            });

            // message explains the failure if the valid login is refused.
            Assert.IsTrue(UserManagementUtils.ValidateAuthentication(Repository, "jdoe", "Secret-123", out string message), message);
            // Differs only in case, so this checks that passwords are case-sensitive.
            Assert.IsFalse(UserManagementUtils.ValidateAuthentication(Repository, "jdoe", "secret-123", out message));
        }

        [Test]
        public void ImportedUnitsConvertAValue()
        {
            byte[] data;
            // The name must match the embedded resource exactly; otherwise
            // GetManifestResourceStream returns null.
            using (Stream gz = typeof(UnitOfMeasureService).Assembly.GetManifestResourceStream("RaltaDor.IceNet.Domain.UnitOfMeasure.ModelXml.IceNet.UnitOfMeasure.small.icedata.gz"))
            using (var unzipped = new MemoryStream())
            {
                // Decompressed into memory because the import takes a byte array.
                new GZipStream(gz, CompressionMode.Decompress).CopyTo(unzipped);
                data = unzipped.ToArray();
            }
            var service = RepositoryServiceAdapter<UnitOfMeasureService>.Instance(Repository, "Administrator");
            service.UnitOfMeasureConfigImportEx(new UnitOfMeasureConfigImportOptionsInfo { Replace = true, SkipSanityCheck = true }, data);

            UnitOfMeasureConversionInfo[] result = service.UnitOfMeasureConvertValues(new[] { new UnitOfMeasureConversionInfo { SourceUnitSymbol = "km", TargetUnitSymbol = "m", SourceValue = 2.5 } });
            Assert.IsTrue(result[0].IsConvertible);
            // 2.5 km is 2500 m; the 1e-9 tolerance allows for floating-point rounding.
            Assert.AreEqual(2500.0, result[0].TargetValue, 1e-9);
        }
    }
}
