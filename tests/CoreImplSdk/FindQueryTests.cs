using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Sdk;

namespace RaltaDor.IceNet.CoreImpl.Sdk.Tests
{
    // Answers interface calls by member name, so the query engine can run without a database.
    public class Fake : DispatchProxy
    {
        internal Func<string, object[], object> On;
        protected override object Invoke(MethodInfo m, object[] a)
        {
            object r = On(m.Name, a);
            // DispatchProxy cannot hand null back for a value-type return, so the type's default
            // is returned instead (0, false or the first enum value). Void methods keep null.
            return r == null && m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : r;
        }
        /// <summary>
        /// DispatchProxy.Create only builds proxies for interfaces, so T must be one. The answering
        /// function is set after creation and before the proxy is used.
        /// </summary>
        internal static T Of<T>(Func<string, object[], object> on) { T t = Create<T, Fake>(); ((Fake)(object)t).On = on; return t; }
    }

    public class FindQueryTests
    {
        IDatabaseRepository repo;
        string sql;
        List<string> bound;
        ICommandFactory factory;

        [SetUp]
        public void PostgresRepository()
        {
            bound = new List<string>();
            // This starts as null so the attribute definition's lambda can capture it. The lambda
            // reads the variable when called, after the object type has been assigned, which lets
            // the two fakes refer to each other.
            IObjType doc = null;
            IAttrType text = Fake.Of<IAttrType>((n, a) => n == "get_ValueType" ? AttrValueType.String : null);
            IAttrDef number = Fake.Of<IAttrDef>((n, a) => n == "get_Id" ? "17" : n == "get_ObjType" ? doc : n == "get_AttrType" ? (object)text : null);
            doc = Fake.Of<IObjType>((n, a) => n == "get_Id" ? "5" : n == "GetAttrDefByName" ? number : null);
            IDatabase db = Fake.Of<IDatabase>((n, a) => n == "get_DatabaseFamily" ? DatabaseFamily.Postgres : null);
            repo = Fake.Of<IDatabaseRepository>((n, a) => n == "get_Database" ? db : n == "GetObjTypeByName" ? doc : n == "GetObjAttrDefById" ? (object)number : null);
            IDbCommand cmd = Fake.Of<IDbCommand>((n, a) =>
            {
                if (n == "set_CommandText") sql = (string)a[0];
                if (n == "get_CommandText") return sql;
                // Only ExecuteReader answers with rows. Every other command call gets null or a
                // default value.
                if (n != "ExecuteReader") return null;
                var t = new DataTable();
                t.Columns.Add("id", typeof(int));
                t.Columns.Add("name", typeof(string));
                t.Rows.Add(3, "Spec A-1");
                return t.CreateDataReader();
            });
            factory = Fake.Of<ICommandFactory>((n, a) =>
            {
                // Arguments 1 and 4 are kept as "name=value", the form the first test compares
                // against.
                if (n == "AddInputParameter") bound.Add(a[1] + "=" + a[4]);
                return n == "CreateCommand" ? cmd : null;
            });
        }

        QuerySpecification FindByNumber()
        {
            var spec = new QuerySpecification { Name = "byNumber", ObjTypeName = "Doc", Range = FindRange.Global };
            spec.Constraints.Add(new FindConstraint { FieldType = FindFieldType.Attribute, AttrDefDeclTypeName = "Doc", AttrDefName = "Number", ConstraintType = FindConstraintType.Equal, Parameter0Name = "n" });
            spec.Fields.Add(new FindField { Name = "id", FieldType = FindFieldType.Id });
            spec.Fields.Add(new FindField { Name = "name", FieldType = FindFieldType.Name });
            return spec;
        }

        [Test]
        public void FindByAttributeValueRunsPostgreSqlOnTheAttributeTable()
        {
            var query = (ICompiledQueryImpl)FindByNumber().Compile(repo);
            var parameters = (FindQueryParameters)query.GetParameters();
            parameters.ConstraintValues["n"] = "A-1";
            var table = (DbTable)query.Execute(repo, null, factory, parameters);

            Assert.That(sql, Does.Contain("FROM t_objinst q_0_o"));
            // The attribute definition id 17 and object type id 5 come from the fakes built in
            // SetUp.
            Assert.That(sql, Does.Contain("INNER JOIN t_attrinst q_0_a_17 ON q_0_o.c_id = q_0_a_17.c_objid AND q_0_a_17.c_attrdefid = 17"));
            Assert.That(sql, Does.Contain("WHERE q_0_otc.c_objtypeid = 5"));
            Assert.That(sql, Does.Contain("AND q_0_a_17.c_value = @q_0_cp_0_0"));
            Assert.That(bound, Is.EqualTo(new[] { "q_0_cp_0_0=A-1" }));
            // The integer id 3 is read back as the string "3".
            Assert.That(table.Rows[0].Items, Is.EqualTo(new object[] { "3", "Spec A-1" }));
        }

        [Test]
        public void FindWithoutFieldsIsRefused()
        {
            var spec = FindByNumber();
            spec.Fields.Clear();
            Assert.That(() => spec.Compile(repo), Throws.Exception.With.Message.Contains("At least one field is required"));
        }

        [Test]
        public void MissingConstraintValueIsRefusedBeforeExecution()
        {
            var query = (ICompiledQueryImpl)FindByNumber().Compile(repo);
            Assert.That(() => query.Execute(repo, null, factory, query.GetParameters()), Throws.Exception.With.Message.Contains("[Name=n]: value is missing"));
            // The missing value is refused before any parameter is bound.
            Assert.That(bound, Is.Empty);
        }
    }
}
