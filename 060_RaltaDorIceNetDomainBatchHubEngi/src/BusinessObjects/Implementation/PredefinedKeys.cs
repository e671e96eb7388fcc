namespace RaltaDor.IceNet.Domain.BatchHub.Engine.BusinessObjects.Implementation
{
    /// <summary>
    /// Names of the model items that the generated business object classes read and write
    /// (the types, attributes and relationship types of the IceNet.BatchHub model and of Core.File).
    /// </summary>
    internal static class PredefinedKeys
    {
        public const string OBJTYPE_CoreFile = "Core.File";
        public const string OBJTYPE_IceNetBatchHubBatchHubEngineConfig = BatchHubConstants.ObjType.BatchHubEngineConfig;
        public const string OBJTYPE_IceNetBatchHubJob = BatchHubConstants.ObjType.Job;
        public const string OBJTYPE_IceNetBatchHubJobAttachment = BatchHubConstants.ObjType.JobAttachment;
        public const string ATTRDEF_Extension = "Extension";
        public const string ATTRDEF_DefaultVault = BatchHubConstants.ObjAttrDef.BatchHubEngineConfig.DefaultVault;
        public const string RELTYPE_IceNetBatchHubJobAttachments = BatchHubConstants.RelType.JobAttachments;
    }
}
