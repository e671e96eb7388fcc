/*
 * Concrete unit business object that adds no members and forwards the repository and object to
 * CUnitImplBase, where all behaviour lives.
 */
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
	public class CUnitImpl : CUnitImplBase, IUnit
	{
		public CUnitImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}
	}
}
