using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk;

internal class Program : IceNetApplication
{
    private static void Main006(string[] args)
    {
        IceNetApplication.IceNetUserName = "Administrator";
        // The repository context lives only inside this using block. OtherProcedure below runs
        // after it is released and opens its own context.
        using (AccessRepository ())
        {
            // first, get some object
            IceNetApplication.Repository.ExecuteTransaction(new Transactional(() =>
            {
                IObject Obj001 = IceNetApplication.Repository.GetObject("123");
                
                // make sure data (AttrValue[]) is preloaded
                AttrValue[] data = Obj001.GetAttrValues();

                // if necessary, update the values in-place
                Obj001.SetAttrValues(data);
                
                // call subroutine in transaction
                new ObjectProcedures().UpdateAttrValues(Obj001);
            }));
        } // surrounding using() clause releases the IceNet repository context

        new ObjectProcedures().OtherProcedure();
    }
}

internal class ObjectProcedures
{
    public void OtherProcedure()
    {
        using (IceNetApplication.AccessRepository())
        {
            // Read outside the transaction. The same object is then updated in a separate
            // transaction further down.
            IObject Obj002 = IceNetApplication.Repository.GetObject("123");

            DebugOpenObjectData(Obj002);
            
            IceNetApplication.Repository.ExecuteTransaction(new Transactional(() =>
            {
                UpdateAttrValues(Obj002);
            }));
        } // surrounding using() clause releases the IceNet repository context
    }

    private void DebugOpenObjectData(IObject Obj)
    {
        IObjType ObjType_File;
        // The result is discarded, and Obj is not used. This call only looks up the type.
        IceNetApplication.Repository.TryGetObjTypeByName("Core.File", out ObjType_File);
    }

    public void UpdateAttrValues(IObject Obj)
    {
        // make sure data (AttrValue[]) is preloaded
        AttrValue[] data = Obj.GetAttrValues();

        // if necessary, update the values in-place
        Obj.SetAttrValues(data);
    }
}
