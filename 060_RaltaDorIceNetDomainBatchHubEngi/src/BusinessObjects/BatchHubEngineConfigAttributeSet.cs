/*
 * Plain data holder for an engine configuration record: public fields only, with DefaultVault
 * paired with a bool flag named for it.
 */
using System.Xml.Serialization;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects
{
    public class BatchHubEngineConfigAttributeSet
    {
        #region Business/BusinessObjects/BatchHubEngineConfig
        
        public string       Id;
        public string       Name;
        public string       Description;
        public string       DefaultVault;
        public bool         IsDefaultVaultAssigned;

        #endregion
    }
}
