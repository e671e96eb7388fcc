namespace RaltaDor.IceNet.Test.Base.Database.Query { public abstract class AggregationQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
