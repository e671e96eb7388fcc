/*
 * Exposes one string attribute, keyed by object type "AnnotationObjType" and name
 * "RegularStringAttr", as a read-write property on an object built from a repository.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
    public class CTestAnnotationImpl : CObjectImplBase, ITestAnnotation, IObject
    {
        public CTestAnnotationImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject) { }

        public string RegularStringAttr 
        {
            // The lookup's success flag is ignored, so the getter returns whatever the out
            // parameter holds; these keys must match the setter's for values to round-trip.
            get { TryGetAttrValue("AnnotationObjType", "RegularStringAttr", out string lVal); return lVal; }
            set { SetAttrValue("AnnotationObjType", "RegularStringAttr", value); }
        }
    }
}
