/*
 * Completes the worker configuration object. Name and description updates pass without checks,
 * each assigned NotificationInterval update is parsed as a timespan of at least zero seconds, and
 * the destroy hook also destroys the linked worker status when one is present and valid.
 */
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

using RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects;

using RaltaDor.IceNet.Domain.BatchHub.Engine.Utils;


using System;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
	/**
	 * Implementation class for the Worker configuration object. 
	 */
	public class CWorkerConfigImpl : CWorkerConfigImplBase, IWorkerConfig
	{
		public CWorkerConfigImpl(IRepository pRepository, IObjectImpl pObject): base(pRepository, pObject) {}



		public override void BeforeUpdate(string name, string description) { }

		public override void AfterAttrValueUpdate(AttrValueUpdate[] aUpdates) 
		{
			foreach (AttrValueUpdate update in aUpdates)
			{
				if ("NotificationInterval" == update.AttrDef.Name)
				{
					if (update.IsNewValueAssinged)
					{
						// The parsed result is not used; the call serves to check the new value,
						// labelled WorkerConfig.NotificationInterval.
						BatchHubUtils.ParseConfigTimespanChecked("WorkerConfig.NotificationInterval", (string)update.NewValue, TimeSpan.FromSeconds(0), TimeSpan.MaxValue);
					}
				}
			}
		}

		/**
		 * Frees the worker status before the worker configuration is destroyed.
		 */
		public override void BeforeDestroy()
		{
			IWorkerStatus workerStatus = this.WorkerStatus;
			if ((null != workerStatus) && (workerStatus.IsValid))
			{
				workerStatus.Destroy();
			}
		}
	}
}
