using System;
using NUnit.Framework;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Test.Base.Annotation
{
    /// <summary>
    /// The members the joined pieces of AnnotationTestBase use and no compiled piece declares: the three the
    /// fixtures override (as AnnotationTestBase.cs, left out, declares them), the transaction asserts and the
    /// Core.Annotation supertype under the names the pieces give it.
    /// </summary>
    public abstract partial class AnnotationTestBase
    {
        /// <summary>The repository every test of the class runs against.</summary>
        public abstract IRepository TestRepository { get; }

        /// <summary>Subclasses run the transaction; they may commit or revert it.</summary>
        protected abstract void ExecuteTransaction(Transactional dTransaction);

        /// <summary>Subclasses run the action read-only.</summary>
        protected abstract void ExecuteReadonly(Action dAction);

        /// <returns>the exception, for further checks</returns>
        public T TransactionThrowsWithCode<T>(TestDelegate code, int expectedCode) where T : IceNetException
        {
            var exception = Assert.Throws<T>(() => ExecuteTransaction(() => code()));
            Assert.AreEqual(expectedCode, exception.ErrorCode);
            return exception;
        }

        public void TransactionDoesNotThrow(TestDelegate code)
        {
            Assert.DoesNotThrow(() => ExecuteTransaction(() => code()));
        }

        /// <returns>the exception, of any IceNetException type, for further checks</returns>
        public IceNetException TransactionThrows(TestDelegate code, int expectedCode)
        {
            var exception = Assert.Catch<IceNetException>(() => ExecuteTransaction(() => code()));
            Assert.AreEqual(expectedCode, exception.ErrorCode);
            return exception;
        }

        private IObjType ANNOTATION_TYPE => TestRepository.GetObjTypeByName("Core.Annotation");

        private IObjType pcsthudiqsrn => ANNOTATION_TYPE;

        private IObjType AnnotationBaseType => ANNOTATION_TYPE;

        private sealed partial class wptobgybhdic
        {
            public IPackage tmbfwchkyqoi;
            public AnnotationTestBase tmbfwchkyqoj;
            public IObjType tmbfwchkyqok;
            public IRelType tmbfwchkyqol;
            public IObject tmbfwchkyqom;
        }
    }
}
