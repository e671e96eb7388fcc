/*
 * Factory registered through the ObjectImpl attribute for AnnotationObjType with ITestAnnotation;
 * CreateObject wraps the repository and base implementation in a CTestAnnotationImpl.
 */
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Test.Base.Database.Annotation
{
	[ObjectImpl(ObjTypeName = "AnnotationObjType", Interface = typeof(ITestAnnotation))]
	public class CTestAnnotationImplFactory : IObjectImplFactory
	{
		public IObject CreateObject(IRepository pRepository, IObjectImpl pBaseImpl)
		{
			return new CTestAnnotationImpl(pRepository, pBaseImpl);
		}
	}
}
