/*
 * Concrete data chart business object that adds no behaviour of its own to CDataChartImplBase.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects.Implementation;

public class CDataChartImpl: CDataChartImplBase, IDataChart
{
	public CDataChartImpl(IRepository pRepository, IObjectImpl pObject) : base(pRepository, pObject)
	{
	}

}
