using NLog;

using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Model;

using System;
using System.Collections.Generic;


namespace RaltaDor.IceNet.Test.Base.Xpm
{
	/// <summary>
	/// Provides static methods for anything required or used by test cases in this particular package.
	/// </summary>
	public static class XpmTestUtils
	{
		#region Methods
		/// <summary>
		/// Switches every relationship type, and every object type outside the Core package, to
		/// extended mode in one transaction.
		/// </summary>
		public static void SetUp_SwitchModelToXpm(IDatabaseRepository pRepository)
		{
			OutputText.WriteLine(":::");
			OutputText.WriteLine("::: Switch Model to XPM...");
			OutputText.WriteLine(":::");

			pRepository.ExecuteTransaction(new Transactional(() => {
				// Relationship types are switched with no package filter, so any Core relationship
				// type is switched as well.
				foreach (IRelType pRelType in pRepository.GetRelTypes())
				{
					OutputText.WriteLine("::: [+] " + pRelType.Name);
					pRepository.SetExtended(pRelType, true);
				}

				// Core object types stay in standard mode; only types outside Core are switched.
				foreach (IObjType pObjType in pRepository.GetObjTypes())
					if (pObjType.Package.Name != "Core")
					{
						OutputText.WriteLine("::: [+] " + pObjType.Name);
						pRepository.SetExtended(pObjType, true);
					}
			}));
		}

		/// <summary>
		/// Deletes all relationship types, then all non-Core object types, in one transaction so a
		/// failure leaves the model unchanged.
		/// </summary>
		public static void TearDown_RemoveAllXpmRelatedModelItems(IDatabaseRepository pRepository)
		{
			OutputText.WriteLine(":::");
			OutputText.WriteLine("::: Delete XPM-related Model Items...");
			OutputText.WriteLine(":::");

			pRepository.ExecuteTransaction(new Transactional(() => {
				// Pre-destroy relationship types...
				foreach (IRelType pRelType in pRepository.GetRelTypes())
				{
					OutputText.WriteLine("::: [-] " + pRelType.Name);
					// Relationship types go first, while the object types they reference still
					// exist.
					pRelType.Destroy();
				}

				// NOTE: Consider inheritance! Destroy object types in proper order, beginning with specific types
				//       such that destruction of supertypes will no longer find subtypes! Create a HashSet to verify
				//       that deleting actions will not be repeated for already deleted types.
				HashSet<string>	deleted_types = new HashSet<string>();

				Action<IObjType> destroy_types = null;		// NOTE: Required for functional recursion!
				// Subtypes are destroyed before their supertype, so a supertype never has subtypes
				// left when it is destroyed.
				destroy_types = delegate(IObjType _type) {
					foreach (IObjType _subtype in _type.GetSubtypes())
						destroy_types(_subtype);

					// Destroying Core package's object types is NOT allowed!
					if (_type.Package.Name != "Core" && ! deleted_types.Contains(_type.Id))
					{
						OutputText.WriteLine("::: [-] " + _type.Name);
						// The id is recorded before destroying, so a type reached twice through
						// the hierarchy is destroyed only once.
						deleted_types.Add(_type.Id);
						_type.Destroy();
					}
				};

				// Starts at the root type's direct subtypes; the root itself is never passed in.
				foreach (IObjType pObjType in pRepository.RootObjType.GetSubtypes())
					destroy_types(pObjType);
			}));
		}
		#endregion
	}
}
