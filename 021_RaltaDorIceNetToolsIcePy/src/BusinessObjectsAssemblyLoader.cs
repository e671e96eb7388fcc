namespace RaltaDor.IceNet.Tools.IcePy
{
    /// <summary>
    /// Lädt Module für Business Objects.
    /// </summary>
	public class BusinessObjectsAssemblyLoader
	{
		/// <summary>
		/// Adds the loaded assembly to the shared list; the RequestImplAssemblies handler reads
		/// that list each time it is raised.
		/// </summary>
		public void Load(string assemblyName)
		{
            Program.s_ltBusinessObjectsAssemblies.Add(System.Reflection.Assembly.Load(assemblyName));
		}
	}
}
