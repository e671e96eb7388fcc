/*
 * Chart object whose Ping first runs Ping through the "IceNet.Development.Chart" type's view, then
 * prints a reply.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
  public class CModelChart2Impl : CObjectImplBase, IChart2
  {
    public CModelChart2Impl(IRepository pRepository, IObjectImpl pObject)
      : base(pRepository, pObject)
    {
    }

    public void Ping()
    {
      // The call through the Chart type runs before anything is printed.
      AsBase<IChart2>(Repository.GetObjTypeByName("IceNet.Development.Chart")).Ping();
      Console.WriteLine("Pong");
    }
  }
}
