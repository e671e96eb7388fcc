using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NUnit.Framework;
using RaltaDor.IceNet.Web.Rest;

namespace RaltaDor.IceNet.Web.Tests
{
    /// <summary>
    /// The JSON envelope the REST controllers (077) return: ServiceResultBuilder's results as Web API's JSON
    /// formatter (Newtonsoft.Json) writes them.
    /// </summary>
    [TestFixture]
    public class ServiceResultTests
    {
        [Test]
        public void SuccessEnvelope()
        {
            JObject json = JObject.Parse(JsonConvert.SerializeObject(ServiceResultBuilder.CreateServiceResultPassed()));

            Assert.AreEqual(true, (bool)json["success"]);
            Assert.AreEqual("None", (string)json["errorCategory"]);
            // -1 is the platform error code of a passed result.
            Assert.AreEqual(-1, (int)json["platformErrorCode"]);
            Assert.AreEqual(JTokenType.Null, json["errorMessage"].Type);
        }

        [Test]
        public void ErrorEnvelopeOfAnExpiredAuthentication()
        {
            Exception error = null;
            // Thrown and caught, so the builder gets an exception the way a controller's catch
            // would.
            try
            {
                ExceptionHelper.ThrowAuthenticationError4401(null, "jdoe", new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc));
            }
            catch (Exception ex)
            {
                error = ex;
            }

            JObject json = JObject.Parse(JsonConvert.SerializeObject(ServiceResultBuilder.CreateServiceResultFailed(error)));

            Assert.AreEqual(false, (bool)json["success"]);
            Assert.AreEqual("NotAuthenticated", (string)json["errorCategory"]);
            Assert.AreEqual(4401, (int)json["platformErrorCode"]);
            // The user name given to the throw helper becomes the first error value.
            Assert.AreEqual("jdoe", (string)json["platformErrorValues"][0]);
            Assert.AreEqual(error.Message, (string)json["errorMessage"]);
            // The developer details are padded text, so the spacing after the label must match
            // exactly.
            StringAssert.Contains("ErrorCode:               4401", (string)json["developerDetails"]);
        }
    }
}
