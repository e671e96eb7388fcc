namespace RaltaDor.IceNet.Test.Base.Database.Query { public abstract class AnchorObjectSetQueryTest : RaltaDor.IceNet.Test.Base.Database.DatabaseTestBase {} }
