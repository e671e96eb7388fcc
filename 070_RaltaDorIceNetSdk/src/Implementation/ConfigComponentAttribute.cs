using System;

namespace RaltaDor.IceNet.Sdk.Implementation
{
	/// <summary>
	/// attribute for providing information for configurable components
	/// </summary>
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
	public class ConfigComponentAttribute : Attribute
	{
		/// <summary>
		/// Attribute constructor
		/// </summary>
		public ConfigComponentAttribute(){}

		#region Properties

		/// <summary>
		/// the section this component wants to read its configuration from.
		/// defaults to the section defined by SectionNames.ComponentDefaultsSection.
		/// </summary>
		public string Section
		{
			// When unset, consumers fall back to the section named by
			// SectionNames.ComponentDefaultsSection.
			get{ return _section;}
			set{ _section = value;}
		}

		/// <summary>
		/// the key within a configuration section.
		/// if this property is empty, the key prefix SectionNames.ComponentLibraryKey is used
		/// </summary>
		public string Key
		{
			// Empty or unset means consumers use the key prefix SectionNames.ComponentLibraryKey.
			get{ return _key;}
			set{ _key = value;}
		}

		/// <summary>
		/// flags, whether within the given section a default should look for a default key (i.e. a key without any component name
		/// </summary>
		public bool IsValidWithDefault
		{
			// Defaults to false, so a key without a component name is not consulted unless this is
			// set.
			get{ return _isValidWithDefault;}
			set{ _isValidWithDefault = value;}
		}

		#endregion

		#region private
		private string	_section;	// configuration section
		private string  _key;
		private bool	_isValidWithDefault;
		#endregion

	}

}
