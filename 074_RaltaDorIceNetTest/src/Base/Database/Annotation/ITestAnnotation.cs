/*
 * Typed interface over an IObject exposing a single string attribute, RegularStringAttr, as a
 * read-write property.
 */
using Microsoft.Data.SqlClient;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Database.Sql;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
    public interface ITestAnnotation : IObject
    {
        string RegularStringAttr { get; set; }
    }
}
