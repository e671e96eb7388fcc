/*
 * Internal attribute taking one string argument, which its constructor discards without storing.
 */
namespace RaltaDor.IceNet.Database.Sql {
	using System;
	
	internal class AssemblyInfoAttribute : Attribute {
		public AssemblyInfoAttribute(String str) {}
	}
}
