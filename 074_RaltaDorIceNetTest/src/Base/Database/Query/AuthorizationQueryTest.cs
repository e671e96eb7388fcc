namespace RaltaDor.IceNet.Test.Base.Database.Query { public abstract class AuthorizationQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
