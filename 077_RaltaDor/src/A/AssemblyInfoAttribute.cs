/*
 * Internal attribute taking one string argument, which its constructor neither stores nor uses.
 */
using System;
using System.Runtime.CompilerServices;

namespace A
{
	internal class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}
