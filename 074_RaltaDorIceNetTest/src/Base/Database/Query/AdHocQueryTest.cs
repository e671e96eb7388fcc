using System;
using System.Collections.Generic;
using System.Data;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.CoreImpl.Utils;

namespace RaltaDor.IceNet.Test.Base.Database.Query
{
    /// <summary>
    /// The SQL bridge's ad hoc queries (051's internal AdHocQuery) on the test database.
    /// </summary>
    [TestFixture]
    [Category("Database")]
    public class AdHocQueryTest : DatabaseTestBase
    {
        private class Rows
        {
            public readonly List<string> Values = new List<string>();

            public void Read(IDataReader reader)
            {
                Values.Add(reader.GetString(0));
                Values.Add(reader.GetString(1));
            }
        }

        [Test]
        public void DollarSignOutsidePlaceholderIsKept()
        {
            // A '$' that starts no complete ${KEY} placeholder, as in an Oracle view name, stays in
            // the SQL text.
            var model = typeof(RaltaDor.IceNet.CoreImpl.Model.Database.aqdjsc).Assembly;
            Type callbackType = model.GetType("RaltaDor.IceNet.CoreImpl.Model.Database.CRecreateReaderCallback", true);
            Type queryType = model.GetType("RaltaDor.IceNet.CoreImpl.Model.Database.AdHocQuery", true);
            var rows = new Rows();
            var query = (ICompiledQuery)Activator.CreateInstance(queryType,
                "SELECT 'V$SESSION', 'a${b'",
                new UsefulPair<string, object>[0],
                Delegate.CreateDelegate(callbackType, rows, "Read"));

            Repository.ExecuteQuery(query, null);

            CollectionAssert.AreEqual(new[] { "V$SESSION", "a${b" }, rows.Values);
        }
    }
}
