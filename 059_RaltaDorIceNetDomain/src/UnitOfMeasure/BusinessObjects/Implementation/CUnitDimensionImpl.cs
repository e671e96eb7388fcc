/*
 * Concrete unit-dimension business object that adds no members and passes the repository and
 * underlying object straight to CUnitDimensionImplBase, which holds all behaviour.
 */
using System.Security.Cryptography;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.UnitOfMeasure.BusinessObjects.Implementation
{
	public class CUnitDimensionImpl : CUnitDimensionImplBase, IUnitDimension
	{
		public CUnitDimensionImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
		{
		}
	}
}
