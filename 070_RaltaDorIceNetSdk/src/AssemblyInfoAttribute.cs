/*
 * Declares an internal assembly-level attribute that takes one string and applies it to this
 * assembly.
 */
using System.Runtime.CompilerServices;

[assembly: AssemblyInfo("RaltaDor.IceNet.Test.AssemblyInfo")]

internal class AssemblyInfoAttribute : System.Attribute
{
	public AssemblyInfoAttribute(string str)
	{}
}
