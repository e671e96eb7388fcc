/*
 * Console entry point. It sets the user name, opens repository access, and inside one transaction
 * reads every attribute value of object "123" and writes the same values back through
 * SimpleRun.WriteData. After that access is disposed, it runs SimpleRun.Run, which opens its own
 * access to repeat the read and the write.
 */
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Implementation.Cascade;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Bulk;
using RaltaDor.IceNet.Core.Model.Version;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.CoreImpl.Model.Base;
using RaltaDor.IceNet.Sdk.Implementation;

namespace RaltaDor.IceNet.Sdk.Test
{
    class DatabaseApplicationTest : IceNetApplication
    {

        static void Main(string[] args)
        {
            // Set before AccessRepository so the access runs as this user.
            IceNetUserName = "Administrator";

            // Access lasts for the using block; Repository is used only inside it.
            using (IceNetApplication.AccessRepository())
            {
                IceNetApplication.Repository.ExecuteTransaction(delegate
                {
                    IObject pObject = IceNetApplication.Repository.GetObject("123");
                    AttrValue[] values = pObject.GetAttrValues();
                    // Writes back the values just read, so the transaction goes through a write
                    // without changing the data.
                    pObject.SetAttrValues(values);
                    (new SimpleRun()).WriteData(pObject);    
                });
            }
            
            (new SimpleRun()).Run();

        }

    }
}
