/*
 * Exercises repository access. Run opens access, reads outside any transaction and writes inside
 * one. WriteData writes an object's attribute values back unchanged, and DatabaseApplicationTest
 * also calls it from inside its own transaction.
 */
using System.IO;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.CoreImpl.Model.Database;
using RaltaDor.IceNet.CoreImpl.Model.InProc;

namespace RaltaDor.IceNet.Sdk.Test
{
    class SimpleRun
    {
        public SimpleRun()
        {}

        /// <summary>
        /// The read runs outside the transaction and only the write runs inside it, all within one
        /// access scope.
        /// </summary>
        public void Run()
        {
            using (IceNetApplication.AccessRepository())
            {
                IObject pObject = IceNetApplication.Repository.GetObject("123");
                this.ReadData(pObject);
                IceNetApplication.Repository.ExecuteTransaction(delegate
                {
                    WriteData(pObject);
                });
            }
        }

        /// <summary>
        /// Looks up the object type named "Core.File" in the current repository; it needs an open
        /// access scope.
        /// </summary>
        private void ReadData(IObject pObject)
        {
            IObjType temp;
            IceNetApplication.Repository.TryGetObjTypeByName("Core.File", out temp);
        }

        /// <summary>
        /// Both callers shown run this inside ExecuteTransaction, since it writes to the
        /// repository.
        /// </summary>
        public void WriteData(IObject pObject)
        {
            var values = pObject.GetAttrValues();
            pObject.SetAttrValues(values);
        }

    }
}
