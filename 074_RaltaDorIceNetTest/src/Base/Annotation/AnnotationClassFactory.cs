/*
 * Declares a factory that the ObjectImpl attribute ties to the object type name
 * TestAnnotationWithAttributes; CreateObject wraps the given repository and base implementation in
 * CTestAnnotationWithAttributesImpl.
 */
using NUnit.Framework;


using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;


namespace RaltaDor.IceNet.Test.Base.Annotation
{
    [ObjectImpl(ObjTypeName = "TestAnnotationWithAttributes", Interface = typeof(ITestAnnotationWithAttributes))]
    public class CTestAnnotationWithAttributesImplFactory : IObjectImplFactory
    {
        public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
        {
            return new CTestAnnotationWithAttributesImpl(pRepository, pBaseImpl);
        }
    }

    public interface ITestAnnotationWithAttributes : IObject
    {
        /// <summary>
        /// Matches the attribute definition TestStringAttribute that the annotation tests add to
        /// that object type.
        /// </summary>
        string TestStringAttribute { get; set; }
    }
}
