/*
 * Sets the assembly's title, description, version and COM visibility, and declares an attribute
 * for classes only that takes one string argument.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;

[assembly: AssemblyTitle("Ice Net Database for Oracle")]

[assembly: AssemblyDescription(
    "Oracle database for Ice Net."
    )]

[assembly: AssemblyVersion("7.0.0.0")]

[assembly: ComVisible(false)]

[AttributeUsage ( AttributeTargets.Class, Inherited = true, AllowMultiple = false )]
internal class AssemblyInfoAttribute : Attribute
{
	public AssemblyInfoAttribute(string str)
	{
	}
}
