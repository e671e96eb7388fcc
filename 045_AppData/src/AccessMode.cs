/*
 * Declares a two-member access mode enum without XML doc warnings.
 */
#pragma warning disable CS1591

namespace App.Data
{
	public enum AccessMode
	{
		/// <summary>
		/// Zero, so default(AccessMode) is Default.
		/// </summary>
		Default = 0,

		Alternate = 1
	}
}

#pragma warning restore
