namespace RaltaDor.IceNet.Test.Base.Database.JoinQuery { public abstract class JoinQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
