/*
 * Implements IChart2 on a repository object by passing both constructor arguments to
 * CObjectImplBase.
 */
using System;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;


namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation
{
    public class CChart2Impl : CObjectImplBase,IChart2
    {
        public CChart2Impl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
        {
        }

        /// <summary>
        /// Writes the fixed text Ping to standard output and returns nothing.
        /// </summary>
        public void Ping()
        {
            Console.WriteLine("Ping");
        }
    }
}
