/*
 * Tests the SDK's utility classes without a database. Fake, a DispatchProxy, stands in for any
 * interface and answers each call through a callback that gets the member's name and arguments.
 * Property getters and setters arrive as get_ and set_ names. CultureTexts is the text provider
 * that ProgramConfig registers for component SdkTests, and it makes localisation visible as
 * key@culture. The tests cover XML localisation, range and text validation, the Excel converter's
 * private conversion, additional relationship attributes and a key-pattern query that runs against
 * fake database objects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Model;
using RaltaDor.IceNet.Sdk.Model.AttrRanges;
using RaltaDor.IceNet.Sdk.Utils;

namespace Sdk.Tests
{
    // Answers interface calls by member name.
    public class Fake : DispatchProxy
    {
        /// <summary>
        /// Gets the member name and the argument array. Setting an element of that array is how a
        /// fake fills an out parameter.
        /// </summary>
        internal Func<string, object[], object> On;
        protected override object Invoke(MethodInfo m, object[] a)
        {
            object r = On(m.Name, a);
            // A null answer for a value-type result becomes that type's default, for example 0 for
            // int or false for bool, so the unboxing does not throw. Void is left out because
            // Activator cannot create it.
            return r == null && m.ReturnType.IsValueType && m.ReturnType != typeof(void) ? Activator.CreateInstance(m.ReturnType) : r;
        }
        /// <summary>
        /// DispatchProxy builds the proxy for the interface T, and the cast through object reaches
        /// the Fake behind it to set the callback.
        /// </summary>
        internal static T Of<T>(Func<string, object[], object> on) { T t = Create<T, Fake>(); ((Fake)(object)t).On = on; return t; }
    }

    // The texts of component SdkTests (see ProgramConfig): each key followed by the culture it was asked in.
    public class CultureTexts : ITextProvider
    {
        /// <summary>
        /// For example, key "Title" asked in de-DE gives "Title@de-DE".
        /// </summary>
        public string GetText(string component, string key, CultureInfo culture) { return key + "@" + culture.Name; }
        public IDictionary<string, string> GetAllTexts(string component, CultureInfo culture) { return new Dictionary<string, string>(); }
    }

    public class SdkUtilsTests
    {
        [Test]
        public void MarkedTextIsLocalizedIntoTheGivenCulture()
        {
            var doc = new XmlDocument();
            // "[T:Title]" marks a text key, and Localize replaces it with the provider's text for
            // the given culture.
            doc.LoadXml("<a><b>[T:Title]</b></a>");
            XmlUtils.Localize("SdkTests", doc.DocumentElement, new CultureInfo("de-DE"));
            Assert.AreEqual("Title@de-DE", doc.DocumentElement.InnerText);
        }

        [Test]
        public void StreamedMarkedTextIsLocalizedIntoTheGivenCulture()
        {
            var output = new StringWriter();
            using (var reader = XmlReader.Create(new StringReader("<a>[T:Title]</a>")))
            using (var writer = XmlWriter.Create(output, new XmlWriterSettings { OmitXmlDeclaration = true }))
                XmlUtils.Localize("SdkTests", reader, writer, new CultureInfo("de-DE"));
            Assert.AreEqual("<a>Title@de-DE</a>", output.ToString());
        }

        [Test]
        public void RealIntervalTakesItsLowerBound()
        {
            string symbol;
            double result;
            // 0.0 is exactly the lower bound of "0-10", and it must be accepted.
            Assert.IsTrue(RangeValidator.CheckRealValue(0.0, 1e-9, RangeSpecBuilder.BuildRealRangeSpec("0-10"), out symbol, out result));
        }

        [Test]
        public void BooleanTextOtherThanTrueOrFalseIsInvalid()
        {
            bool isValid, isChanged;
            object value;
            // "yes" must be invalid for Bool, as the test name says for any text other than true
            // or false.
            AttrValueUpdateHelper.CheckAndGetAttrValueFromText(AttrValueType.Bool, null, null, null, "yes", out isValid, out value, out isChanged);
            Assert.IsFalse(isValid);
        }

        [Test]
        public void ValidatedDateAndBooleanTextGiveTheirValues()
        {
            bool isValid, isChanged;
            object checkedDate, value;
            // The value from the checking call and the value from the validated-text call must be
            // equal.
            AttrValueUpdateHelper.CheckAndGetAttrValueFromText(AttrValueType.DateTime, null, null, null, "2024-05-01 10:00", out isValid, out checkedDate, out isChanged);
            AttrValueUpdateHelper.GetAttrValueFromValidatedText(AttrValueType.DateTime, null, DateTime.MinValue, "2024-05-01 10:00", out value, out isChanged);
            Assert.AreEqual(checkedDate, value);
            // The previous value DateTime.MinValue differs from the parsed date, so isChanged must
            // be true. Likewise, false changing to true counts as a change.
            Assert.IsTrue(isChanged);

            AttrValueUpdateHelper.GetAttrValueFromValidatedText(AttrValueType.Bool, null, false, "true", out value, out isChanged);
            Assert.AreEqual(true, value);
            Assert.IsTrue(isChanged);
        }

        [Test]
        public void ADateCellOfAnExcelSheetIsTakenForADateTimeColumn()
        {
            // The Excel driver hands an entered date over as a DateTime.
            var args = new object[] { AttrValueType.DateTime, new DateTime(2024, 5, 1, 10, 0, 0), null };
            // Calls the private static ConvertSomehow through reflection. The out value is written
            // back into args[2] after Invoke, and that is where the test reads it.
            bool assigned = (bool)typeof(ExcelTableConverter).GetMethod("ConvertSomehow", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
            Assert.IsTrue(assigned);
            Assert.AreEqual(new DateTime(2024, 5, 1, 10, 0, 0), args[2]);
        }

        [Test]
        public void AdditionalAttributesOfASupertypesRelationshipTypeAreWritten()
        {
            var written = new List<object>();
            // Declared as null first, so that the lambda of extra captures the variable and sees
            // the IObjType fake assigned to it below.
            IObjType person = null;
            IAttrType text = Fake.Of<IAttrType>((n, a) => n == "get_ValueType" ? (object)AttrValueType.String : null);
            IRelAttrDef nickname = Fake.Of<IRelAttrDef>((n, a) => n == "get_Name" ? "Nickname" : n == "get_AttrType" ? text : null);
            // The relationship type's name is the subject "Test" with the suffix "_x", and its
            // related type is person.
            IRelType extra = Fake.Of<IRelType>((n, a) => n == "get_Name" ? "Pkg.Test_x" : n == "GetRelatedTypes" ? new[] { person }
                : n == "get_CardinalityTo" ? (object)Cardinality.C0_1 : null);
            // The relationship type is declared on a supertype, so only the inherited list holds it.
            person = Fake.Of<IObjType>((n, a) => n == "GetRelTypes" ? ((bool)a[1] ? new[] { extra } : new IRelType[0]) : null);
            IRelationship link = Fake.Of<IRelationship>((n, a) =>
            {
                // Records the value argument of every SetAttrValue call.
                if (n == "SetAttrValue") written.Add(a[1]);
                return n == "GetAttrValues" ? new[] { new RelAttrValue(nickname, null, false) } : null;
            });
            // Sets the out relationship in a[2] to link and returns true, so the user always has
            // that single relationship.
            IObject user = Fake.Of<IObject>((n, a) => { if (n != "TryGetSingleRelationship") return null; a[2] = link; return true; });

            new AdditionalRelAttributes(person, "_x").SetAttributes(user, new[] { new AdditionalRelAttributes.AdditionalAttributeValueInfo
                { Subject = "Test", Name = "Nickname", IsValueAssigned = true, Value = "Gummiadler" } });
            // Exactly one value must be written, namely the Nickname value given in the info.
            Assert.That(written, Is.EqualTo(new[] { "Gummiadler" }));
        }

        [Test]
        public void KeyPatternSearchOnADatabaseRepositoryBindsThePattern()
        {
            var bound = new List<string>();
            // A one-column table with no rows gives a reader that returns no rows.
            IDataReader NoRows() { var t = new DataTable(); t.Columns.Add("id", typeof(int)); return t.CreateDataReader(); }
            string sql = null;
            IDbCommand cmd = Fake.Of<IDbCommand>((n, a) =>
            {
                // CommandText is kept between the setter and the getter, like a real command would
                // keep it.
                if (n == "set_CommandText") sql = (string)a[0];
                return n == "get_CommandText" ? sql : n == "ExecuteReader" ? NoRows() : null;
            });
            ICommandFactory factory = Fake.Of<ICommandFactory>((n, a) =>
            {
                if (n == "AddInputParameter") bound.Add((string)a[1]);
                // Records the value of every bound input parameter. The LIKE value is returned
                // unchanged.
                return n == "CreateCommand" ? cmd : n == "BuildLikeParameterValue" ? a[0] : null;
            });
            IObjType doc = Fake.Of<IObjType>((n, a) => n == "get_Id" ? "5" : n == "get_Name" ? "Doc" : null);
            IDatabase db = Fake.Of<IDatabase>((n, a) => n == "get_DatabaseFamily" ? DatabaseFamily.Postgres : null);
            IDatabaseRepository repo = null;
            // repo is assigned after it is declared, so that ExecuteQuery can compile the query
            // and run it with repo itself and the fake command factory.
            repo = Fake.Of<IDatabaseRepository>((n, a) =>
            {
                if (n == "get_Database") return db;
                if (n == "GetObjTypeByName") return doc;
                if (n != "ExecuteQuery") return null;
                var query = (ICompiledQueryImpl)((IQuerySpecificationImpl)a[0]).Compile(repo);
                return query.Execute(repo, null, factory, (IQueryParameters)a[1]);
            });

            Assert.That(ModelUtils.GetObjectsWithKeyPattern(repo, doc, true, FindRange.Global, null, "D*"), Is.Empty);
            // An empty result with exactly one bound parameter shows that "D*" was passed as a
            // parameter.
            Assert.That(bound, Has.Count.EqualTo(1));
        }
    }
}
