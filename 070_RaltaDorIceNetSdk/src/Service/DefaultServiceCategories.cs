namespace RaltaDor.IceNet.Sdk.Service
{
	/// <summary>
	/// Names of the service categories that several services share (ServiceCategoryAttribute).
	/// </summary>
	public static class DefaultServiceCategories
	{
		public const string Studio = "IceNet.Studio";
	}
}
