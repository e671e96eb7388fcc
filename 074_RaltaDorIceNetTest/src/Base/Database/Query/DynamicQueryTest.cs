namespace RaltaDor.IceNet.Test.Base.Database.Query { public abstract class DynamicQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
