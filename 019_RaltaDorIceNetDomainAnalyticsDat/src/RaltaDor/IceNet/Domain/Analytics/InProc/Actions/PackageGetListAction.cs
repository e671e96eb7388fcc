/*
 * Declares PackageGetListAction, which so far has only an empty public constructor.
 */
namespace RaltaDor.IceNet.Domain.Analytics.InProc.Actions
{
    #region Using ...


    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Web;
    using RaltaDor.IceNet.Sdk;
    using RaltaDor.IceNet.Core.Model;
    using RaltaDor.IceNet.Sdk.Implementation;


    #endregion

    public class PackageGetListAction
    {
        #region Constructor ...

        public PackageGetListAction()
        {

        }

        #endregion

    }

}
