namespace RaltaDor.IceNet.Test.Base.Database.Query { public abstract class CountDistinctQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
