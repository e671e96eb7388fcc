/*
 * Exposes one string property backed by the "TestStringAttribute" attribute under the
 * "TestAnnotationWithAttributes" key, read and written through base-class attribute helpers.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Test.Base.Annotation;

public class CTestAnnotationWithAttributesImpl(IRepository pRepository, IObjectImpl pObject) : CObjectImplBase(pRepository, pObject), ITestAnnotationWithAttributes {
  public string TestStringAttribute {
    get {
      // The success flag is ignored; the getter returns whatever the call leaves in lValue.
      base.TryGetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", out string lValue);
      return lValue;
    }
    set => SetAttrValue("TestAnnotationWithAttributes", "TestStringAttribute", value);
  }
}
