using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.Text.RegularExpressions;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Query;

namespace RaltaDor.IceNet.Sdk.Utils
{
	public static class ModelUtils
	{
		#region Localization & Globalization

		public static string GetDisplayName( Core.Model.IPackage pPackage )
		{
			// Resource keys replace dots with underscores. For example, the package "Core.Parts"
			// looks up "Package_Core_Parts_DisplayName".
			return GetModelResourceText( pPackage.Name, "Package_" + pPackage.Name.Replace('.','_') + "_DisplayName", pPackage.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IPackage pPackage, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pPackage.Name, "Package_" + pPackage.Name.Replace('.','_') + "_DisplayName", culture, pPackage.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IAttrType pAttrType )
		{
			return GetModelResourceText( pAttrType.Name, "AttrType_" + pAttrType.Name.Replace('.','_') + "_DisplayName", pAttrType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IAttrType pAttrType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrType.Name, "AttrType_" + pAttrType.Name.Replace('.','_') + "_DisplayName", culture, pAttrType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IObjType pObjType )
		{
			return GetModelResourceText( pObjType.Name, "ObjType_" + pObjType.Name.Replace('.','_') + "_DisplayName", pObjType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IObjType pObjType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pObjType.Name, "ObjType_" + pObjType.Name.Replace('.','_') + "_DisplayName", culture, pObjType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IAttrDef pAttrDef )
		{
			// Attribute keys combine the declaring type and the attribute name. For example, type
			// "A.B" with attribute "c.d" gives "ObjAttrDef_A_B_c_d_DisplayName".
			return GetModelResourceText( pAttrDef.ObjType.Name, "ObjAttrDef_" + pAttrDef.ObjType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_DisplayName", pAttrDef.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IAttrDef pAttrDef, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrDef.ObjType.Name, "ObjAttrDef_" + pAttrDef.ObjType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_DisplayName", culture, pAttrDef.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IRelType pRelType )
		{
			return GetModelResourceText( pRelType.Name, "RelType_" + pRelType.Name.Replace('.','_') + "_DisplayName", pRelType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IRelType pRelType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pRelType.Name, "RelType_" + pRelType.Name.Replace('.','_') + "_DisplayName", culture, pRelType.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IRelAttrDef pAttrDef )
		{
			return GetModelResourceText( pAttrDef.RelType.Name, "RelAttrDef_" + pAttrDef.RelType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_DisplayName", pAttrDef.DisplayName );
		}
		public static string GetDisplayName( Core.Model.IRelAttrDef pAttrDef, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrDef.RelType.Name, "RelAttrDef_" + pAttrDef.RelType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_DisplayName", culture, pAttrDef.DisplayName );
		}

		public static string GetDescription( Core.Model.IPackage pPackage )
		{
			return GetModelResourceText( pPackage.Name, "Package_" + pPackage.Name.Replace('.','_') + "_Description", pPackage.Description );
		}
		public static string GetDescription( Core.Model.IPackage pPackage, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pPackage.Name, "Package_" + pPackage.Name.Replace('.','_') + "_Description", culture, pPackage.Description );
		}
		public static string GetDescription( Core.Model.IAttrType pAttrType )
		{
			return GetModelResourceText( pAttrType.Name, "AttrType_" + pAttrType.Name.Replace('.','_') + "_Description", pAttrType.Description );
		}
		public static string GetDescription( Core.Model.IAttrType pAttrType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrType.Name, "AttrType_" + pAttrType.Name.Replace('.','_') + "_Description", culture, pAttrType.Description );
		}
		public static string GetDescription( Core.Model.IObjType pObjType )
		{
			return GetModelResourceText( pObjType.Name, "ObjType_" + pObjType.Name.Replace('.','_') + "_Description", pObjType.Description );
		}
		public static string GetDescription( Core.Model.IObjType pObjType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pObjType.Name, "ObjType_" + pObjType.Name.Replace('.','_') + "_Description", culture, pObjType.Description );
		}
		public static string GetDescription( Core.Model.IAttrDef pAttrDef )
		{
			return GetModelResourceText( pAttrDef.ObjType.Name, "ObjAttrDef_" + pAttrDef.ObjType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_Description", pAttrDef.Description );
		}
		public static string GetDescription( Core.Model.IAttrDef pAttrDef, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrDef.ObjType.Name, "ObjAttrDef_" + pAttrDef.ObjType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_Description", culture, pAttrDef.Description );
		}
		public static string GetDescription( Core.Model.IRelType pRelType )
		{
			return GetModelResourceText( pRelType.Name, "RelType_" + pRelType.Name.Replace('.','_') + "_Description", pRelType.Description );
		}
		public static string GetDescription( Core.Model.IRelType pRelType, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pRelType.Name, "RelType_" + pRelType.Name.Replace('.','_') + "_Description", culture, pRelType.Description );
		}
		public static string GetDescription( Core.Model.IRelAttrDef pAttrDef )
		{
			return GetModelResourceText( pAttrDef.RelType.Name, "RelAttrDef_" + pAttrDef.RelType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_Description", pAttrDef.Description );
		}
		public static string GetDescription( Core.Model.IRelAttrDef pAttrDef, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrDef.RelType.Name, "RelAttrDef_" + pAttrDef.RelType.Name.Replace('.','_') + "_" + pAttrDef.Name.Replace('.','_') + "_Description", culture, pAttrDef.Description );
		}

		public static string GetObjTypeDisplayName( string name, string defaultDisplayName )
		{
			return GetModelResourceText( name, "ObjType_" + name.Replace('.','_') + "_DisplayName", defaultDisplayName );
		}
		public static string GetObjTypeDisplayName( string name, System.Globalization.CultureInfo culture, string defaultDisplayName )
		{
			return GetModelResourceText( name, "ObjType_" + name.Replace('.','_') + "_DisplayName", culture, defaultDisplayName );
		}
		public static string GetRelTypeDisplayName( string name, string defaultDisplayName )
		{
			return GetModelResourceText( name, "RelType_" + name.Replace('.','_') + "_DisplayName", defaultDisplayName );
		}
		public static string GetRelTypeDisplayName( string name, System.Globalization.CultureInfo culture, string defaultDisplayName )
		{
			return GetModelResourceText( name, "RelType_" + name.Replace('.','_') + "_DisplayName", culture, defaultDisplayName );
		}

		public static string GetObjTypeDescription( string name, string defaultDescription )
		{
			return GetModelResourceText( name, "ObjType_" + name.Replace('.','_') + "_Description", defaultDescription );
		}
		public static string GetObjTypeDescription( string name, System.Globalization.CultureInfo culture, string defaultDescription )
		{
			return GetModelResourceText( name, "ObjType_" + name.Replace('.','_') + "_Description", culture, defaultDescription );
		}
		public static string GetRelTypeDescription( string name, string defaultDescription )
		{
			return GetModelResourceText( name, "RelType_" + name.Replace('.','_') + "_Description", defaultDescription );
		}
		public static string GetRelTypeDescription( string name, System.Globalization.CultureInfo culture, string defaultDescription )
		{
			return GetModelResourceText( name, "RelType_" + name.Replace('.','_') + "_Description", culture, defaultDescription );
		}

		public static string GetEnumDisplayValue( Core.Model.IAttrType pAttrType, string enumValue )
		{
			// The enum value goes into the key unchanged; only the type name has its dots
			// replaced. If no resource is found, the raw value is shown.
			return GetModelResourceText( pAttrType.Name, "EnumValue_" + pAttrType.Name.Replace('.','_') + "_" + enumValue, enumValue );
		}
		public static string GetEnumDisplayValue( Core.Model.IAttrType pAttrType, string enumValue, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( pAttrType.Name, "EnumValue_" + pAttrType.Name.Replace('.','_') + "_" + enumValue, culture, enumValue );
		}
		public static string GetEnumDisplayValue( string attrTypeName, string enumValue )
		{
			return GetModelResourceText( attrTypeName, "EnumValue_" + attrTypeName.Replace('.','_') + "_" + enumValue, enumValue );
		}
		public static string GetEnumDisplayValue( string attrTypeName, string enumValue, System.Globalization.CultureInfo culture )
		{
			return GetModelResourceText( attrTypeName, "EnumValue_" + attrTypeName.Replace('.','_') + "_" + enumValue, culture, enumValue );
		}

		public static string GetAdditionalModelText( string textResourceKey )
		{
			// Without a resource the key itself comes back in brackets, for example "[MyKey]".
			return GetModelResourceText( null, textResourceKey, "[" + textResourceKey + "]" );
		}

		/// <summary>
		/// typeName is not used. Every lookup goes to the "Model" resource set by key alone, and
		/// defaultText is used when no resource is found.
		/// </summary>
		internal static string GetModelResourceText( string typeName, string resourceKey, string defaultText )
		{
			return TextUtils.GetResourceText( "Model", resourceKey, defaultText );
		}

		internal static string GetModelResourceText( string typeName, string resourceKey, System.Globalization.CultureInfo culture, string defaultText )
		{
			return TextUtils.GetResourceText( "Model", resourceKey, culture, defaultText );
		}

		#endregion

		#region IObjType

		/// <summary>
		/// Collects all IObjType interfaces that are supertypes of a given type.
		/// </summary>
		/// <param name="pObjType">The type whose supertypes are to be returned.</param>
		/// <returns>A collection of all supertypes of <paramref name="pObjType"/>.</returns>
		/// <remarks>The collection is not ordered in any way.</remarks>
		public static ICollection<IObjType> GetAllSupertypes( Core.Model.IObjType pObjType )
		{
			return CoreImpl.Utils.ModelUtils.GetAllSuperTypes( pObjType );
		}

		/// <summary>
		/// Collects all non-abstract IObjType interfaces that are subtypes of a given type.
		/// </summary>
		/// <param name="pObjType">The type whose subtypes are to be returned.</param>
		/// <returns>A collection of all subtypes of <paramref name="pObjType"/>.</returns>
		/// <remarks>The returned collection is ordered by the subtype definitions of the types.</remarks>
		public static ICollection<IObjType> GetAllSubtypes( this Core.Model.IObjType pObjType )
		{
			return CoreImpl.Utils.ModelUtils.GetAllSubtypes( pObjType );
		}

		/// <summary>
		/// Collects all IObjType interfaces that are subtypes of a given type.
		/// </summary>
		/// <param name="pObjType">The type whose subtypes are to be returned.</param>
		/// <param name="collectAbstractTypes">
		/// If <b>true</b>, abstract subtypes will be included in the result,
		/// if <b>false</b>, the results will contain only non-abstract subtypes.
		/// </param>
		/// <returns>A collection of all subtypes of <paramref name="pObjType"/>.</returns>
		/// <remarks>The returned collection is ordered in the same way as by the subtype definitions of the types.</remarks>
		public static ICollection<IObjType> GetAllSubtypes( Core.Model.IObjType pObjType, bool collectAbstractTypes )
		{
			return CoreImpl.Utils.ModelUtils.GetAllSubtypes( pObjType, collectAbstractTypes );
		}

		/// <summary>
		/// Collects all IObjType interfaces that are subtypes of a given type.
		/// </summary>
		/// <param name="pObjType">The supertype of the types to return.</param>
		/// <param name="collectAbstractTypes">
		/// If <b>true</b>, abstract subtypes will be included in the result.
		/// If <b>false</b>, the returned collection will contain only non-abstract types.
		/// </param>
		/// <param name="sortBy">An optional sorting routine or null.</param>
		/// <returns>
		/// A collection of all subtypes of <paramref name="pObjType"/>.
		/// if sortBy is not null, the returned collection is sorted using the provided sorting routine,
		/// otherwise it is implicitly sorted by the subtype definition of the types.
		/// </returns>
		public static ICollection<IObjType> GetAllSubtypes( Core.Model.IObjType pObjType, bool collectAbstractTypes, Comparison<IObjType> sortBy )
		{
			return CoreImpl.Utils.ModelUtils.GetAllSubtypesSorted( pObjType, collectAbstractTypes, sortBy );
		}

		/// <summary>
		/// Collects all IObjType interfaces that are that are inherited by/of a given type,
		/// including the given type itself.
		/// </summary>
		/// <param name="pObjType">
		/// The type whose subtypes are to be returned.
		/// </param>
		/// <param name="collectAbstractTypes">
		/// If <b>true</b>, abstract subtypes will also be included in the result,
		/// if <b>false</b>, the returned collection will contain only non-abstract types.
		/// </param>
		/// <returns>
		/// A collection of all subtypes of <paramref name="pObjType"/>.
		/// The full inheritance hierarchy is flattend into a collection with no
		/// trace of the structure of the hierarchy.
		/// The collection is ordered by the subtype definition of the types.
		/// </returns>
		public static ICollection<IObjType> GetAllObjTypesOf( Core.Model.IObjType pObjType, bool collectAbstractTypes )
		{
			return CoreImpl.Utils.ModelUtils.GetTypeAndAllSubtypes( pObjType, collectAbstractTypes );
		}

		/// <summary>
		/// Collects all IObjType interfaces that are that are inherited by/of a given type,
		/// including the given type itself.
		/// </summary>
		/// <param name="pObjType">
		/// The type whose subtypes are to be returned.
		/// </param>
		/// <param name="collectAbstractTypes">
		/// If <b>true</b>, abstract subtypes will also be included in the result,
		/// if <b>false</b>, the returned collection will contain only non-abstract types.
		/// </param>
		/// <param name="sortBy">
		/// An optional sorting routine or null.
		/// If provided, the generated IObjType collection is sorted using the sorting
		/// function. Otherwise the returned collection is ordered implicilty by the
		/// subtype definitions of the extensions.
		/// </param>
		/// <returns>
		/// A collection of all subtypes of <paramref name="pObjType"/>.
		/// The full inheritance hierarchy is flattend into a collection with no
		/// trace of the structure of the hierarchy.
		/// </returns>
		public static ICollection<IObjType> GetAllObjTypesOf( Core.Model.IObjType pObjType, bool collectAbstractTypes, Comparison<IObjType> sortBy )
		{
			return CoreImpl.Utils.ModelUtils.GetTypeAndAllSubtypesSorted( pObjType, collectAbstractTypes, sortBy );
		}

		/// <summary>
		/// Collects all IObjType interfaces that are that are inherited by/of a given type,
		/// including the given type itself.
		/// </summary>
		/// <param name="pObjType">The type whose subtypes are to be returned.</param>
		/// <param name="collectAbstractTypes">
		/// If <b>true</b>, abstract subtypes will also be included in the result.
		/// If <b>false</b>, the returned collection will contain only non-abstract types.
		/// </param>
		/// <param name="maxResults">
		/// Maximum number of result values that are to be included in the collection.
		/// </param>
		/// <returns>
		/// A collection of all subtypes of <paramref name="pObjType"/>.
		/// The full inheritance hierarchy is flattend into a collection with no
		/// trace of the structure of the hierarchy.
		/// </returns>
		public static ICollection<IObjType> GetAllObjTypesOf( Core.Model.IObjType pObjType, bool collectAbstractTypes, int maxResults )
		{
			return CoreImpl.Utils.ModelUtils.GetAllSubtypes( pObjType, collectAbstractTypes, maxResults );
		}

		/// <summary>
		/// Performs a search for all object attribute definitions of a given name.
		/// </summary>
		/// <param name="pObjType">Start type of the search.</param>
		/// <param name="attrDefName">Name of object attribute definitions that are to be looked up.</param>
		/// <param name="inherited">
		/// Specifies whether the search is to include inherited attribute definitions.
		/// If <b>true</b>, the search also includes attribute definitions of supertypes,
		/// otherwise <paramref name="pObjType"/> is the only type to look into.
		/// </param>
		/// <returns>An array containing all matching attribute definitions.</returns>
		/// <remarks>
		/// This version of the method will return an empty array, if there are
		/// no matching attribute definitions.
		/// </remarks>
		public static IAttrDef[] GetAttrDefs( Core.Model.IObjType pObjType, string attrDefName, bool inherited )
		{
			// Name comparison is exact and ordinal. An empty array means no match.
			List<IAttrDef> ltResult = new List<IAttrDef>();
			IAttrDef[] defs = pObjType.GetAttrDefs( inherited );
			foreach ( IAttrDef pAttrDef in defs )
				if ( pAttrDef.Name == attrDefName )
					ltResult.Add( pAttrDef );
			return ltResult.ToArray();
		}

		#endregion

		#region IPackage

		/// <summary>
		/// Collects all IPackage interfaces that are explicitely or implicitely 
		/// dependent on a given IPackage
		/// </summary>
		/// <param name="pPackage">The package whose dependencies are to be returned.</param>
		/// <returns>A collection of all dependencies.</returns>
		public static ICollection<Core.Model.IPackage> GetAllDependencies( Core.Model.IPackage pPackage )
		{
			return CoreImpl.Utils.ModelUtils.GetAllPackageDependencies( pPackage );
		}

		/// <summary>
		/// Collects all IPackage interfaces that are dependent on a given IPackage.
		/// </summary>
		/// <param name="pPackage">Package whose dependendies are to be returned.</param>
		/// <returns>Collection of all dependencies.</returns>
		/// <remarks>
		/// The difference between this method and <see cref="IPackage.GetDependencies ()"/> is
		/// that the caller can only decide whether to include the implicit dependencies.
		/// In contrast, this method allows to derive the complete (recursive) dependencies.
		/// </remarks>
		public static ICollection<Core.Model.IPackage> GetActualDependencies( Core.Model.IPackage pPackage, bool isRecursive )
		{
			return CoreImpl.Utils.ModelUtils.GetAllPackageConsumers( pPackage, isRecursive );
		}

		/// <summary>
		/// Sorts a given list of packages by their dependencies such that if package
		/// A depends on package B, B comes before A in the resulting list.
		/// </summary>
		/// <param name="ltPackages">The packages to sort.</param>
		/// <remarks>
		/// No new list is allocated but the passed one sorted.
		/// </remarks>
		public static IList<Core.Model.IPackage> SortPackagesByDependencies( IList<Core.Model.IPackage> ltPackages )
		{
			// Each package's direct dependencies are supplied to the sort as its edges.
			return CoreImpl.Utils.EnumerableExtensions.SortByDependencies<Core.Model.IPackage>( ltPackages,
				delegate( Core.Model.IPackage pPackage )
				{
					return pPackage.GetDependencies();
				},
				null );
		}

		#endregion

		#region Schema

		/// <summary>
		/// Returns the maximum length of all model object and attribute names in number of characters as an integer.
		/// The returned integer is identenical for all model objects.
		/// </summary>
		public static int MaxNameLength
		{
			get
			{
				return CoreImpl.Utils.ModelUtils.MaxNameLength;
			}
		}

		/// <summary>
		/// Returns the maximum length of all model object and attribute descriptions in number of characters as an integer.
		/// The returned integer is identenical for all model objects.
		/// </summary>
		public static int MaxDescriptionLength
		{
			get
			{
				return CoreImpl.Utils.ModelUtils.MaxDescriptionLength;
			}
		}

		/// <summary>
		/// Returns the maximum length of all string model attributes in number of characters as an integer.
		/// The returned integer is identenical for all model objects.
		/// </summary>
		public static int MaxStringAttributeLength
		{
			get
			{
				return CoreImpl.Utils.ModelUtils.MaxStringLength;
			}
		}

		/// <summary>
		/// Returns the maximum length of all model object keys in number of characters as an integer.
		/// The returned integer is identenical for all model objects.
		/// </summary>
		public static int MaxKeyLength
		{
			get
			{
				return CoreImpl.Utils.ModelUtils.MaxKeyLength;
			}
		}

		/// <summary>
		/// Returns the default value of a certain database value type.
		/// </summary>
		/// <param name="valueType">The queried database value type.</param>
		/// <returns>
		/// A <see cref="string"/>, <see cref="long"/>, <see cref="bool"/>, <see cref="double"/>,
		/// or a <see cref="DateTime"/> object depending on the database value type
		/// <paramref name="valueType"/>.
		/// </returns>
		public static object GetDefaultValue( AttrValueType valueType )
		{
			return CoreImpl.Utils.ModelUtils.GetDefaultValue( valueType );
		}

		/// <summary>
		/// Checks and returns the IAttrDef interface of an object attribute definition that is specified
		/// by object type name and attribute name.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="objTypeName">The internal name of the object type (<see cref="IObjType.Name"/>)
		/// the attribute definition of which is required.</param>
		/// <param name="attrDefName">
		/// The internal name of the object attribute definition (<see cref="IAttrDef.Name"/>)
		/// to be checked and returned.
		/// </param>
		/// <param name="pResult">
		/// An <see cref="IAttrDef"/> interface of the object attribute definition if it exists,
		/// otherwise <b>null</b>.
		/// </param>
		/// <returns>
		/// <b>true</b> if an object attribute definition with the given object type name and attribute definition name exists,
		/// otherwise <b>false</b>.
		/// </returns>
		public static bool TryGetObjAttrDefByName( IRepository pRepository, string objTypeName, string attrDefName, out IAttrDef pResult )
		{
			return CoreImpl.Utils.ModelUtils.TryGetAttrDef( pRepository, objTypeName, attrDefName, out pResult );
		}

		/// <summary>
		/// Checks and returns the IRelAttrDef interface of an relationship attribute definition
		/// that is specified by relationship type name and attribute name.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="relTypeName">The internal name of the relationship type (<see cref="IRelType.Name"/>)
		/// the attribute definition of which is required.</param>
		/// <param name="attrDefName">
		/// The internal name of the relationship attribute definition (<see cref="IRelAttrDef.Name"/>)
		/// to be checked and returned.
		/// </param>
		/// <param name="pResult">
		/// An <see cref="IRelAttrDef"/> interface of the relationship attribute definition if it exists,
		/// otherwise <b>null</b>.
		/// </param>
		/// <returns>
		/// <b>true</b> if a relationship attribute definition with the given relationship type name and
		/// attribute definition name exists, otherwise <b>false</b>.
		/// </returns>
		public static bool TryGetRelAttrDefByName( IRepository pRepository, string relTypeName, string attrDefName, out IRelAttrDef pResult )
		{
			return CoreImpl.Utils.ModelUtils.TryGetAttrDef( pRepository, relTypeName, attrDefName, out pResult );
		}

		#endregion

		#region Queries

		/// <summary>
		/// Checks whether a given object has a given object type, or some other object type that is
		/// a subtype of the given object type.
		/// </summary>
		/// <typeparam name="TBusinessObject">
		/// The core business object interface type corresponding to the sought object type as defined
		/// in <see cref="IObjType.GetObjectImplType"/>.
		/// </typeparam>
		/// <param name="pObject">The object to test</param>
		/// <returns><b>true</b> if the object has the sought object type, otherwise <b>false</b>.</returns>
		public static bool Implements<TBusinessObject>( Core.Model.IObject pObject )
			where TBusinessObject : class, Core.Model.IObject
		{
			TBusinessObject tmp;
			// Any cast that TryCast accepts counts as implementing; the cast result is discarded.
			return pObject.TryCast<TBusinessObject>( out tmp );
		}

		/// <summary>
		/// Checks whether an IPackage with a given name already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="name">The name of the IPackage to check.</param>
		/// <returns><b>true</b> if the IPackage exists, otherwise <b>false</b>.</returns>
		public static bool ExistsPackageName( IRepository pRepository, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsPackage( pRepository, name );
		}

		/// <summary>
		/// Checks whether an IAttrType with a given name already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="name">The name of the IAttrType to check.</param>
		/// <returns><b>true</b> if the IAttrType exists, otherwise <b>false</b>.</returns>
		public static bool ExistsAttrTypeName( IRepository pRepository, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsAttrType( pRepository, name );
		}

		/// <summary>
		/// Checks whether an IObjType with a given name already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="name">The name of the IObjType to check.</param>
		/// <returns><b>true</b> if the IObjType exists, otherwise <b>false</b>.</returns>
		public static bool ExistsObjTypeName( IRepository pRepository, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsObjType( pRepository, name );
		}

		/// <summary>
		/// Checks whether an IRelType with a given name already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="name">The name of the IRelType to check.</param>
		/// <returns><b>true</b> if the IRelType exists, otherwise <b>false</b>.</returns>
		public static bool ExistsRelTypeName( IRepository pRepository, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsRelType( pRepository, name );
		}

		/// <summary>
		/// Checks whether an IAttrDef with a given name already exists in a given IObjType.
		/// </summary>
		/// <param name="pObjType">The IObjType in which to look for the IAttrDef.</param>
		/// <param name="name">The name of the IAttrDef to check.</param>
		/// <returns><b>true</b> if the IAttrDef exists, otherwise <b>false</b>.</returns>
		public static bool ExistsObjAttrDefName( IObjType pObjType, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsAttrDef( pObjType, name );
		}

		/// <summary>
		/// Checks whether an IAttrDef with a given name already exists in a given IRepository.
		/// </summary>
		/// <param name="pRepository">The IRepository in which to look for the IAttrDef.</param>
		/// <param name="objTypeName">The name of the IObjType interface in which to look for the IAttrDef.</param>
		/// <param name="attrDefName">The name of the IAttrDef to check.</param>
		/// <returns><b>true</b> if the IAttrDef exists, otherwise <b>false</b>.</returns>
		public static bool ExistsObjAttrDefName( IRepository pRepository, string objTypeName, string attrDefName )
		{
			return CoreImpl.Utils.ModelUtils.ContainsAttrDef( pRepository, objTypeName, attrDefName );
		}

		/// <summary>
		/// Checks whether an IAttrDef with a given name already exists in a given IRelType.
		/// </summary>
		/// <param name="pRelType">The IRelType in which to look for the IAttrDef.</param>
		/// <param name="name">The name of the IAttrDef to check.</param>
		/// <returns><b>true</b> if the IAttrDef exists, otherwise <b>false</b>.</returns>
		public static bool ExistsRelAttrDefName( IRelType pRelType, string name )
		{
			return CoreImpl.Utils.ModelUtils.ContainsAttrDef( pRelType, name );
		}

		/// <summary>
		/// Checks whether an IAttrDef with a given name already exists in a given IRepository.
		/// </summary>
		/// <param name="pRepository">The IRepository in which to look for the IAttrDef.</param>
		/// <param name="relTypeName">
		/// The name of the IRelType in which to look for the IAttrDef.
		/// </param>
		/// <param name="attrDefName">
		/// The name of the IAttrDef to check.
		/// </param>
		/// <returns><b>true</b> if the IAttrDef exists, otherwise <b>false</b>.</returns>
		public static bool ExistsRelAttrDefName( IRepository pRepository, string relTypeName, string attrDefName )
		{
			return CoreImpl.Utils.ModelUtils.ContainsRelAttrDef( pRepository, relTypeName, attrDefName );
		}

		/// <summary>
		/// Checks whether an IFolder with a given folder key already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="key"> The IFolder key to check, an optional array index is allowed (see <see cref="IFolder.CreateChild"/>).</param>
		/// <returns><b>true</b> if the IFolder exists, otherwise <b>false</b>.</returns>
		public static bool ExistsFolderKey( IRepository pRepository, string key )
		{
			return CoreImpl.Utils.ModelUtils.ContainsFolderByKey( pRepository, key );
		}

		/// <summary>
		/// Checks whether an IFolder with a given ID already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="id"> The ID of the IFolder.</param>
		/// <returns><b>true</b> if the IFolder exists, otherwise <b>false</b>.</returns>
		public static bool ExistsFolderId( IRepository pRepository, string id )
		{
			return CoreImpl.Utils.ModelUtils.ContainsFolder( pRepository, id );
		}

		/// <summary>
		/// Checks whether an IObject with a given object key already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="key"> The object key to check, an optional array index is allowed (see <see cref="IObject.AddKey"/>).</param>
		/// <returns><b>true</b> if the IObject exists, otherwise <b>false</b>.</returns>
		public static bool ExistsObjectKey( IRepository pRepository, string key )
		{
			return CoreImpl.Utils.ModelUtils.ContainsObjectByKey( pRepository, key );
		}

		/// <summary>
		/// Checks whether an IObject with a given ID already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="id"> The ID of the IObject.</param>
		/// <returns><b>true</b> if the IObject exists, otherwise <b>false</b>.</returns>
		public static bool ExistsObjectId( IRepository pRepository, string id )
		{
			return CoreImpl.Utils.ModelUtils.ContainsObject( pRepository, id );
		}

		/// <summary>
		/// Checks whether an IRelationship with a given ID already exists in a repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="id"> The ID of the IRelationship.</param>
		/// <returns><b>true</b> if the IRelationship exists, otherwise <b>false</b>.</returns>
		public static bool ExistsRelationshipId( IRepository pRepository, string id )
		{
			return CoreImpl.Utils.ModelUtils.ContainsRelationship( pRepository, id );
		}

		/// <summary>
		/// delegate type for the <see cref="VisitFolders"/> routine.
		/// </summary>
		public delegate bool VisitFolder( IFolder pFolder );

		/// <summary>
		/// Method for recursively iterating over a folder structure in the repository.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="range">Specifies the treatment of (child) folders of the given parent folder (or the repository root folder).</param>
		/// <param name="pStartFolder">Parent folder of subfolders to be queried (see <paramref name="range"/>).</param>
		/// <param name="dVisitFolder">A callback routine that is actually invoked for each informal queried IFolder.</param>
		/// <remarks>
		/// If <paramref name="pStartFolder"/> is null, the repository root folder is taken instead.
		/// If the range is not RepositoryRootFolder and pStartFolder is null, the behaviour is undefined.
		/// </remarks>
		public static void VisitFolders( IRepository pRepository, FindRange range, IFolder pStartFolder, VisitFolder dVisitFolder )
		{
			// With RepositoryRootFolder the given start folder is ignored and the walk always
			// starts at the root.
			if ( range == FindRange.Global )
				pStartFolder = pRepository.RootFolder;

			// SpecifiedFolderOnly visits just the start folder, and the callback's result has no
			// effect.
			if ( range == FindRange.Folder )
			{
				dVisitFolder( pStartFolder );
			}
			else if ( range == FindRange.FolderTree )
			{
				foreach ( IFolder pChildFolder in pStartFolder.GetChildFolders() )
					if ( !dVisitFolder( pChildFolder ) )
						break;
			}
			else
			{
				// Any other range walks the tree breadth first from the start folder. A false from
				// the callback stops the walk before that folder's children are queued. For
				// example, for root R with children A and B, the order is R, A, B, then the
				// children of A and B.
				Queue<IFolder> queue = new Queue<IFolder>( new IFolder[] { pStartFolder } );
				IFolder pFolder;
				while ( queue.Count > 0 && dVisitFolder( pFolder = queue.Dequeue() ) )
					Array.ForEach( pFolder.GetChildFolders(),
						delegate( IFolder pEnqFolder )
						{
							queue.Enqueue( pEnqFolder );
						} );
			}
		}

		/// <summary>
		/// All objects of a certain IObjType in the range, without folder and without limit.
		/// </summary>
		public static IObject[] GetObjectsOfType( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range )
		{
			return GetObjectsOfType( pRepository, pObjType, isInherited, range, null, -1 );
		}

		/// <summary>
		/// Returns an array of IObject interfaces of objects that are disposed in in a certain a certain folder and
		/// have a certain IObjType.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="pObjType">The sought object type.</param>
		/// <param name="isInherited">
		/// Whether the returned IObject interfaces have the exact object type
		/// specified in <paramref name="pObjType"/> (if <b>false</b>) or
		/// whether the specified type may also be inherited (if <b>true</b>).
		/// </param>
		/// <param name="range">Specifies the treatment of the database folders in the pFolder's hierarchy.</param>
		/// <param name="pFolder">The folder in which the querys take place (does not need to be in pRepository if pRepository is an InProc repository).</param>
		/// <param name="maxResults">Maximum number of query results. If negative, the number of results is not limited.</param>
		/// <returns>An IObject array of zero or more elments.</returns>
		/// <remarks>
		/// This method queries the presence of IObjectImpls in a repository. Please note
		/// that inproc database wrappers cannot make use of database query specifications,
		/// instead an object extent is using var <see cref="VisitFolders"/>.
		/// </remarks>
		public static IObject[] GetObjectsOfType( this IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range = FindRange.Global, IFolder pFolder = null, int maxResults = -1 )
		{
			// Database repositories get one query, and maxResults is passed on unchanged. Other
			// repositories are searched folder by folder through VisitFolders.
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				FindQuerySpecification qspec = IceNetSdk.CreateFindQuerySpecification();
				qspec.Name = "ModelUtils_GetObjectsOfType";
				qspec.CheckAuthorization = false;
				qspec.IsExactType = !isInherited;
				qspec.ObjTypeName = pObjType.Name;
				qspec.Range = range;
				qspec.Fields.Add( new FindField() );
				qspec.Fields[0].Name = "Object";
				qspec.Fields[0].ItemType = FindItemType.Object;
				qspec.Fields[0].FieldType = FindFieldType.Object;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( FindQueryParameters ) pParameters ).FolderId = ( pFolder != null ) ? pFolder.Id : "";
				( ( FindQueryParameters ) pParameters ).MaxResults = maxResults;

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				IObject[] lyResult = new IObject[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lyResult[i] = ( IObject ) pResult.Rows[i][0];

				return lyResult;
			}
			IObject[] lResult = null;
			List<IObject> lresult = new List<IObject>();
			// Without a database, zero or a negative maxResults means no limit. For example,
			// maxResults 5 with 3 objects found so far asks the next folder for at most 2.
			int imaxres = maxResults > 0 ? maxResults : int.MaxValue;
			VisitFolders( pRepository, range, pFolder,
				delegate( IFolder pFold )
				{
					lresult.AddRange( pFold.GetObjects( pObjType, isInherited, imaxres - lresult.Count ) );
					// Returning false once the limit is reached ends the folder walk early.
					return lresult.Count < imaxres;
				} );
			lResult = lresult.ToArray();

			return lResult;
		}

		/// <summary>
		/// Returns a sequence of IObject interfaces of all objects that are disposed in a
		/// particular folder, have a certain IObjType and are associated with a certain
		/// value for a certain IAttrDef.
		/// </summary>
		/// <param name="pObjType">The sought object type.</param>
		/// <param name="isInherited">
		/// Whether the returned IObject interfaces have the exact object type
		/// specified in <paramref name="pObjType"/> (if <b>false</b>) or
		/// whether the specified type may also be inherited (if <b>true</b>).
		/// </param>
		/// <param name="range">Specifies the treatment of the database folders in the pFolder's hierarchy.</param>
		/// <param name="pFolder">The folder in which the querys take place (does not need to be in pRepository if pRepository is an InProc repository).</param>
		/// <param name="pAttrDef">The IAttrDef interface of the attribute definition.</param>
		/// <param name="attrValue">The attribute value to be associated with the attribute definition.</param>
		/// <returns>An IObject array of zero or more elements.</returns>
		/// <remarks>
		/// The method guarantees that all IObject interfaces in the returned
		/// array have the expected values for the attributes of which the
		/// IAttrDef interfaces are specified.
		/// </remarks>
		/// <summary>As the overload with maxResults, without a limit of results.</summary>
		public static IObject[] GetObjectsWithAttributeValue( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, IAttrDef pAttrDef, object attrValue )
		{
			return GetObjectsWithAttributeValue( pRepository, pObjType, isInherited, range, pFolder, pAttrDef, attrValue, 0 );
		}

		public static IObject[] GetObjectsWithAttributeValue( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, IAttrDef pAttrDef, object attrValue, int maxResults )
		{
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				FindQuerySpecification qspec = IceNetSdk.CreateFindQuerySpecification();
				qspec.Name = "ModelUtils_GetObjectsWithAttributeValue";
				qspec.CheckAuthorization = false;
				qspec.IsExactType = !isInherited;
				qspec.ObjTypeName = pObjType.Name;
				qspec.Range = range;
				qspec.Fields.Add( new FindField() );
				qspec.Fields[0].Name = "Object";
				qspec.Fields[0].ItemType = FindItemType.Object;
				qspec.Fields[0].FieldType = FindFieldType.Object;
				qspec.Constraints.Add( new FindConstraint() );
				qspec.Constraints[0].ConstraintType = FindConstraintType.Equal;
				qspec.Constraints[0].FieldType = FindFieldType.Attribute;
				qspec.Constraints[0].ItemType = FindItemType.Object;
				qspec.Constraints[0].Name = "AttributeValue";
				qspec.Constraints[0].Parameter0Name = "AttributeValue";
				qspec.Constraints[0].AttrDefDeclTypeName = pAttrDef.ObjType.Name;
				qspec.Constraints[0].AttrDefName = pAttrDef.Name;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( FindQueryParameters ) pParameters ).FolderId = ( pFolder != null ) ? pFolder.Id : "";
				( ( FindQueryParameters ) pParameters ).MaxResults = maxResults;
				( ( FindQueryParameters ) pParameters ).ConstraintValues.Add( new FindConstraintValue( "AttributeValue", attrValue ) );

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				IObject[] lyResult = new IObject[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lyResult[i] = ( IObject ) pResult.Rows[i][0];

				return lyResult;
			}
			IObject[] lResult = null;
			List<IObject> lresult = new List<IObject>();
			int imaxres = maxResults > 0 ? maxResults : int.MaxValue;
			VisitFolders( pRepository, range, pFolder,
				delegate( IFolder pFold )
				{
					// The per-folder fetch passes 0, and the limit is applied only by this loop.
					IObject[] ltmp = pFold.GetObjects( pObjType, isInherited, 0 );
					for ( int i=0; i<ltmp.Length && lresult.Count < imaxres; i++ )
					{
						object attrVal;
						// An object without a value for pAttrDef never matches. Equals on boxed
						// values also needs matching runtime types: a long 5 does not equal an int
						// 5.
						if ( ltmp[i].TryGetAttrValue( pAttrDef, out attrVal ) )
							if ( attrVal.Equals( attrValue ) )
								lresult.Add( ltmp[i] );
					}
					return lresult.Count < imaxres;
				} );
			lResult = lresult.ToArray();

			return lResult;
		}

		/// <summary>
		/// Returns a sequence of IObject interfaces of all objects that are disposed in a
		/// particular folder, have a certain IObjType and are associated with a certain
		/// name an an optional set of additional atribute values.
		/// </summary>
		/// <param name="pObjType">The sought object type.</param>
		/// <param name="isInherited">
		/// Whether the returned IObject interfaces have the exact object type
		/// specified in <paramref name="pObjType"/> (if <b>false</b>) or
		/// whether the specified type may also be inherited (if <b>true</b>).
		/// </param>
		/// <param name="range">Specifies the treatment of the database folders in the pFolder's hierarchy.</param>
		/// <param name="pFolder">The folder in which the querys take place (does not need to be in pRepository if pRepository is an InProc repository).</param>
		/// <param name="name">The name to be associated with the object.</param>
		/// <returns>An IObject array of zero or more elments.</returns>
		/// <remarks>
		/// The method guarantees that all IObject interfaces in the returned
		/// array have the expected values for the attributes of which the
		/// IAttrDef interfaces are specified.
		/// </remarks>
		/// <summary>As the overload with maxResults, without a limit of results.</summary>
		public static IObject[] GetObjectsWithName( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, string name )
		{
			return GetObjectsWithName( pRepository, pObjType, isInherited, range, pFolder, name, 0 );
		}

		public static IObject[] GetObjectsWithName( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, string name, int maxResults )
		{
			return GetObjectsWithAttributeValues( pRepository, pObjType, isInherited, range, pFolder, name, new List< Pair<IAttrDef,object> >(), maxResults );
		}

		/// <summary>
		/// Returns a sequence of IObject interfaces of all objects that are disposed in a
		/// particular folder, have a certain IObjType and are associated with an optional
		/// name an an optional set of additional atribute values.
		/// </summary>
		/// <param name="pObjType">The sought object type.</param>
		/// <param name="isInherited">
		/// Whether the returned IObject interfaces have the exact object type
		/// specified in <paramref name="pObjType"/> (if <b>false</b>) or
		/// whether the specified type may also be inherited (if <b>true</b>).
		/// </param>
		/// <param name="range">Specifies the treatment of the database folders in the pFolder's hierarchy.</param>
		/// <param name="pFolder">The folder in which the querys take place (does not need to be in pRepository if pRepository is an InProc repository).</param>
		/// <param name="ltAttrValues">The attribute values to be associated with the object.</param>
		/// <returns>An IObject array of zero or more elments.</returns>
		/// <remarks>
		/// The method guarantees that all IObject interfaces in the returned
		/// array have the expected values for the attributes of which the
		/// IAttrDef interfaces are specified.
		/// </remarks>
		/// <summary>As the overload with maxResults, without a limit of results.</summary>
		public static IObject[] GetObjectsWithAttributeValues( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, IList< Pair<IAttrDef,object> > ltAttrValues )
		{
			return GetObjectsWithAttributeValues( pRepository, pObjType, isInherited, range, pFolder, ltAttrValues, 0 );
		}

		public static IObject[] GetObjectsWithAttributeValues( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, IList< Pair<IAttrDef,object> > ltAttrValues, int maxResults )
		{
			return GetObjectsWithAttributeValues( pRepository, pObjType, isInherited, range, pFolder, null, ltAttrValues, maxResults );
		}

		/// <summary>
		/// A null name means no name filter. Every pair in ltAttrValues must match, so an empty
		/// list filters on type, name and folder only.
		/// </summary>
		public static IObject[] GetObjectsWithAttributeValues( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, string name, IList< Pair<IAttrDef,object> > ltAttrValues, int maxResults )
		{
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				FindQuerySpecification qspec = IceNetSdk.CreateFindQuerySpecification();
				qspec.Name = "ModelUtils_GetObjectsWithAttributeValues";
				qspec.CheckAuthorization = false;
				qspec.IsExactType = !isInherited;
				qspec.ObjTypeName = pObjType.Name;
				qspec.Range = range;
				qspec.Fields.Add( new FindField() );
				qspec.Fields[0].Name = "Object";
				qspec.Fields[0].ItemType = FindItemType.Object;
				qspec.Fields[0].FieldType = FindFieldType.Object;
				// Constraint names and parameter names must stay the same, because the values
				// added below are matched to their constraints by these names.
				if ( name != null )
				{
					FindConstraint cons = new FindConstraint();
					cons.ConstraintType = FindConstraintType.Equal;
					cons.FieldType = FindFieldType.Name;
					cons.ItemType = FindItemType.Object;
					cons.Name = "Name";
					cons.Parameter0Name = "Name";
					qspec.Constraints.Add( cons );
				}
				for ( int i=0; i<ltAttrValues.Count; i++ )
				{
					FindConstraint cons = new FindConstraint();
					cons.ConstraintType = FindConstraintType.Equal;
					cons.FieldType = FindFieldType.Attribute;
					cons.ItemType = FindItemType.Object;
					// The index suffix keeps the constraint names distinct when two pairs use the
					// same attribute definition. Values are bound further down with the same
					// names.
					cons.Name = "AttributeValue_" + i;
					cons.Parameter0Name = "AttributeValue_" + i;
					cons.AttrDefDeclTypeName = ltAttrValues[i].First.ObjType.Name;
					cons.AttrDefName = ltAttrValues[i].First.Name;
					qspec.Constraints.Add( cons );
				}

				IQueryParameters pParameters = qspec.GetParameters();
				( ( FindQueryParameters ) pParameters ).FolderId = ( pFolder != null ) ? pFolder.Id : "";
				( ( FindQueryParameters ) pParameters ).MaxResults = maxResults;
				if ( name != null )
					( ( FindQueryParameters ) pParameters ).ConstraintValues.Add( new FindConstraintValue( "Name", name ) );
				for ( int i=0; i<ltAttrValues.Count; i++ )
					( ( FindQueryParameters ) pParameters ).ConstraintValues.Add( new FindConstraintValue( "AttributeValue_" + i, ltAttrValues[i].Second ) );

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				IObject[] lyResult = new IObject[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lyResult[i] = ( IObject ) pResult.Rows[i][0];

				return lyResult;
			}
			IObject[] lResult = null;
			List<IObject> lresult = new List<IObject>();
			int imaxres = maxResults > 0 ? maxResults : int.MaxValue;
			VisitFolders( pRepository, range, pFolder,
				delegate( IFolder pFold )
				{
					IObject[] ltmp = pFold.GetObjects( pObjType, isInherited, 0 );
					for ( int i=0; i<ltmp.Length && lresult.Count < imaxres; i++ )
					{
						bool bSel = true;
						// Check name.
						if ( name != null && ltmp[i].Name != name )
							bSel = false;
						// Check attributes.
						for ( int j=0; bSel && j<ltAttrValues.Count; j++ )
						{
							object val;
							// A missing attribute value rejects the object. The bSel test below
							// then skips Equals on val.
							if ( !ltmp[i].TryGetAttrValue( ltAttrValues[j].First, out val ) )
								bSel = false;
							if ( bSel && !val.Equals( ltAttrValues[j].Second ) )
								bSel = false;
						}
						// Select object.
						if ( bSel )
							lresult.Add( ltmp[i] );
					}
					return lresult.Count < imaxres;
				} );
			lResult = lresult.ToArray();

			return lResult;
		}

		/// <summary>
		/// Returns a sequence of IObject interfaces of all objects that have keys that match
		/// a certain glob key pattern. The result set is narrowed by the folder specification
		/// and an optional object type specification (namely the object type must be specified
		/// or must be one of its subtypes if specified object type supports inheritance).
		/// </summary>
		/// <param name="pObjType">The sought object type.</param>
		/// <param name="isInherited">
		/// Whether the returned IObject interfaces have the exact object type
		/// specified in <paramref name="pObjType"/> (if <b>false</b>) or
		/// whether the specified type may also be inherited (if <b>true</b>).
		/// </param>
		/// <param name="range">Specifies the treatment of the database folders in the pFolder's hierarchy.</param>
		/// <param name="pFolder">The folder in which the querys take place (does not need to be in pRepository if pRepository is an InProc repository).</param>
		/// <param name="keyPattern">The pattern to search for (use &lt;*&gt;, &lt;?&gt; and &lt;[chars]&gt; as matching and control characters).</param>
		/// <returns>An IObject array of zero or more elments.</returns>
		/// <remarks>
		/// The method guarantees that all IObject interfaces in the returned
		/// array have the expected values for the attributes of which the
		/// IAttrDef interfaces are specified.
		/// </remarks>
		/// <summary>As the overload with maxResults, without a limit of results.</summary>
		public static IObject[] GetObjectsWithKeyPattern( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, string keyPattern )
		{
			return GetObjectsWithKeyPattern( pRepository, pObjType, isInherited, range, pFolder, keyPattern, 0 );
		}

		public static IObject[] GetObjectsWithKeyPattern( IRepository pRepository, IObjType pObjType, bool isInherited, FindRange range, IFolder pFolder, string keyPattern, int maxResults )
		{
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				FindQuerySpecification qspec = IceNetSdk.CreateFindQuerySpecification();
				qspec.Name = "ModelUtils_GetObjectsWithKeyPattern";
				qspec.CheckAuthorization = false;
				qspec.IsExactType = !isInherited;
				qspec.ObjTypeName = pObjType.Name;
				qspec.Range = range;
				qspec.Fields.Add( new FindField() );
				qspec.Fields[0].Name = "Object";
				qspec.Fields[0].ItemType = FindItemType.Object;
				qspec.Fields[0].FieldType = FindFieldType.Object;
				FindConstraint cons = new FindConstraint();
				cons.ConstraintType = FindConstraintType.Like;
				cons.FieldType = FindFieldType.Key;
				cons.ItemType = FindItemType.Object;
				cons.Name = "KeyPattern";
				cons.Parameter0Name = "KeyPattern";
				qspec.Constraints.Add( cons );

				IQueryParameters pParameters = qspec.GetParameters();
				( ( FindQueryParameters ) pParameters ).FolderId = ( pFolder != null ) ? pFolder.Id : "";
				( ( FindQueryParameters ) pParameters ).MaxResults = maxResults;
				( ( FindQueryParameters ) pParameters ).ConstraintValues.Add( new FindConstraintValue( "KeyPattern", keyPattern ) );

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				IObject[] lyResult = new IObject[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lyResult[i] = ( IObject ) pResult.Rows[i][0];

				return lyResult;
			}
			IObject[] lResult = null;
			List<IObject> lresult = new List<IObject>();
			int imaxres = maxResults > 0 ? maxResults : int.MaxValue;
			// The glob pattern is converted to a regular expression once and used for every key. A
			// match anywhere in a key counts, unless the generated expression is anchored.
			Regex re = new Regex( StrUtils.WildcardToRegEx( keyPattern ) );
			VisitFolders( pRepository, range, pFolder,
				delegate( IFolder pFold )
				{
					IObject[] ltmp = pFold.GetObjects( pObjType, isInherited, 0 );
					for ( int i=0; i<ltmp.Length && lresult.Count < imaxres; i++ )
					{
						// An object is selected if any one of its keys matches.
						bool bSel = Array.Exists( ltmp[i].GetKeys(),
							delegate( string key )
							{
								return re.IsMatch( key );
							} );
						// Select object.
						if ( bSel )
							lresult.Add( ltmp[i] );
					}
					return lresult.Count < imaxres;
				} );
			lResult = lresult.ToArray();

			return lResult;
		}

		/// <summary>
		/// Returns a sequence of IFolder interfaces of all folders that have keys that match
		/// a certain glob key pattern.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="keyPattern">The pattern to search for (use &lt;*&gt;, &lt;?&gt; and &lt;[chars]&gt; as matching and control characters).</param>
		/// <returns>An IFolder array of zero or more elments.</returns>
		public static IFolder[] GetFoldersWithKeyPattern( IRepository pRepository, string keyPattern )
		{
			// Searches every folder in the repository; there is no range or start folder. The
			// database path returns folder ids and resolves each one through GetFolder.
			IFolder[] lResult = null;
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				FindFoldersWithKeyPatternQuerySpecification qSpec = new FindFoldersWithKeyPatternQuerySpecification();
				FindFoldersWithKeyPatternQuerySpecification.Parameters qParam =
					( FindFoldersWithKeyPatternQuerySpecification.Parameters ) qSpec.GetParameters();

				qParam.KeyPattern = keyPattern;
				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qSpec, qParam );

				lResult = new IFolder[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lResult[i] = pRepository.GetFolder( ( string ) pResult.Rows[i][0] );
			}
			else
			{
				List<IFolder> llResult = new List<IFolder>();
				Regex re = new Regex( StrUtils.WildcardToRegEx( keyPattern ) );
				VisitFolders( pRepository, FindRange.Global, pRepository.RootFolder,
					delegate( IFolder pFold )
					{
						if ( Array.Exists( pFold.GetKeys(), delegate( string key )
							{
								return re.IsMatch( key );
							} ) )
							llResult.Add( pFold );
						// Always returns true so that every folder in the tree is inspected.
						return true;
					} );
				lResult = llResult.ToArray();
			}
			return lResult;
		}

		/// <summary>
		/// Checks whether a given type is a subtype of another given type.
		/// </summary>
		/// <param name="checkedType">The first type.</param>
		/// <param name="potentialSupertype">The second type.</param>
		/// <returns>Whether <b>checkedType</b> is a subtype of <b>potentialSupertype</b>.</returns>
		public static bool IsObjTypeCompatibleWith( IObjType checkedType, IObjType potentialSupertype )
		{
			// Null arguments fail here instead of reaching the core's ModelUtils.
			ExceptionUtils.CheckParamNotNull( "checkedType", checkedType );
			ExceptionUtils.CheckParamNotNull( "potentialSupertype", potentialSupertype );

			return CoreImpl.Utils.ModelUtils.IsSubtypeOf( checkedType, potentialSupertype );
		}

		/// <summary>
		/// Returns all relationships of a given relation type between two objects.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="pObjectFrom">The object the relationship originates from.</param>
		/// <param name="pObjectTo">The object the relationship points to.</param>
		/// <param name="pRelType">The type of the desired relationship.</param>
		/// <returns>
		/// An array of zero or more relationship interfaces.
		/// </returns>
		public static IRelationship[] GetRelationshipsBetweenObjects( IRepository pRepository, IObject pObjectFrom, IObject pObjectTo, IRelType pRelType )
		{
			// Only relationships from pObjectFrom to pObjectTo in the A-to-B direction of pRelType
			// are returned. Relationships in the reverse direction are not returned.
			IRelationship[] lResult = null;
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				JoinQuerySpecification qspec = IceNetSdk.CreateJoinQuerySpecification();
				qspec.Name = "ModelUtils_GetRelationshipsBetweenObjects";
				qspec.Paths.Add( new JoinPath() );
				qspec.Paths[0].AnchorType = JoinAnchorType.OneObject;
				qspec.Paths[0].Steps.Add( new JoinStep() );
				qspec.Paths[0].Steps[0].RelTypeName = pRelType.Name;
				qspec.Paths[0].Steps[0].RelDirection = RelDirection.Forward;
				qspec.Paths[0].Steps[0].Constraints.Add( new JoinConstraint() );
				qspec.Paths[0].Steps[0].Constraints[0].ItemType = JoinItemType.Object;
				qspec.Paths[0].Steps[0].Constraints[0].FieldType = JoinFieldType.Id;
				qspec.Paths[0].Steps[0].Constraints[0].ConstraintType = JoinConstraintType.Equal;
				qspec.Paths[0].Steps[0].Constraints[0].Parameter0Name = "objectToId";
				qspec.Fields.Add( new JoinField() );
				qspec.Fields[0].Name = "RelationshipId";
				qspec.Fields[0].PathRefIndex = 0;
				qspec.Fields[0].StepRefIndex = 0;
				qspec.Fields[0].ItemType = JoinItemType.Relationship;
				qspec.Fields[0].FieldType = JoinFieldType.Id;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( JoinQueryParameters ) pParameters ).AnchorParameters.Add( new JoinAnchorParameters( pObjectFrom.Id ) );
				( ( JoinQueryParameters ) pParameters ).ConstraintValues.Add( new JoinConstraintValue( "objectToId", pObjectTo.Id ) );

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				lResult = new IRelationship[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lResult[i] = pRepository.GetRelationship( ( string ) pResult.Rows[i][0] );
			}
			else
			{
				lResult = CollectionUtils.Filter<IRelationship, List<IRelationship> >( pObjectFrom.GetRelationships( pRelType, RelDirection.Forward ), new List<IRelationship>(),
					delegate( IRelationship pRelationship )
					{
						// Objects are compared by Id, not by reference.
						return ( pRelationship.ObjectTo.Id == pObjectTo.Id );
					} ).ToArray();
			}
			return lResult;
		}

		/// <summary>
		/// The join runs from pObject0 over pRelType0 to a connection object, then over pRelType1
		/// to an object whose id equals pObject1's. A non-null pConnectionObjType restricts the
		/// first step to that type. Without a database repository this throws.
		/// </summary>
		internal static IObject[] GetConnectionObjects( IRepository pRepository, IObject pObject0, IObject pObject1, IRelType pRelType0, RelDirection direction0, IRelType pRelType1, RelDirection direction1, IObjType pConnectionObjType )
		{
			IObject[] lResult = null;
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				JoinQuerySpecification qspec = IceNetSdk.CreateJoinQuerySpecification();
				qspec.Name = "ModelUtils_GetConnectionObjects";
				qspec.Paths.Add( new JoinPath() );
				qspec.Paths[0].AnchorType = JoinAnchorType.OneObject;
				qspec.Paths[0].Steps.Add( new JoinStep() );
				qspec.Paths[0].Steps[0].RelTypeName = pRelType0.Name;
				qspec.Paths[0].Steps[0].RelDirection = direction0;
				qspec.Fields.Add( new JoinField() );
				qspec.Fields[0].Name = "ConnectionObject";
				qspec.Fields[0].PathRefIndex = 0;
				qspec.Fields[0].StepRefIndex = 0;
				qspec.Fields[0].ItemType = JoinItemType.Object;
				qspec.Fields[0].FieldType = JoinFieldType.Object;
				qspec.Paths[0].Steps.Add( new JoinStep() );
				qspec.Paths[0].Steps[1].RelTypeName = pRelType1.Name;
				qspec.Paths[0].Steps[1].RelDirection = direction1;
				qspec.Paths[0].Steps[1].Constraints.Add( new JoinConstraint() );
				qspec.Paths[0].Steps[1].Constraints[0].ItemType = JoinItemType.Object;
				qspec.Paths[0].Steps[1].Constraints[0].FieldType = JoinFieldType.Id;
				qspec.Paths[0].Steps[1].Constraints[0].ConstraintType = JoinConstraintType.Equal;
				qspec.Paths[0].Steps[1].Constraints[0].Parameter0Name = "Object1Id";
				if ( pConnectionObjType != null )
				{
					qspec.Paths[0].Steps[0].IsObjTypeRelevant = true;
					qspec.Paths[0].Steps[0].ObjTypeName = pConnectionObjType.Name;
				}

				IQueryParameters pParameters = qspec.GetParameters();
				( ( JoinQueryParameters ) pParameters ).AnchorParameters.Add( new JoinAnchorParameters( pObject0.Id ) );
				( ( JoinQueryParameters ) pParameters ).ConstraintValues.Add( new JoinConstraintValue( "Object1Id", pObject1.Id ) );

				DbTable pResult = ( DbTable ) pDatabaseRepository.ExecuteQuery( qspec, pParameters );

				lResult = new IObject[ pResult.Rows.Count ];
				for ( int i=0; i<pResult.Rows.Count; i++ )
					lResult[i] = ( IObject ) pResult.Rows[i][0];
			}
			else
			{
				throw new ApplicationException("NIY");
			}
			return lResult;
		}

		/// <summary>
		/// Returns all connection objects between two objects.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="pObject0">Object interface of the first object.</param>
		/// <param name="pObject1">Object interface of the second object.</param>
		/// <param name="pRelType0">Type of the relationship between the first object and the connection object.</param>
		/// <param name="direction0">Direction from the first object towards the connection object.</param>
		/// <param name="pRelType1">Type of the relationship between the connection object and the second object.</param>
		/// <param name="direction1">Direction from the connection object towards the second object.</param>
		/// <returns>
		/// An array of zero or more implementation objects of connection objects.
		/// </returns>
		public static IObject[] GetConnectionObjects( IRepository pRepository, IObject pObject0, IObject pObject1, IRelType pRelType0, RelDirection direction0, IRelType pRelType1, RelDirection direction1 )
		{
			return GetConnectionObjects( pRepository, pObject0, pObject1, pRelType0, direction0, pRelType1, direction1, null );
		}

		/// <summary>
		/// Returns all connection objects of a certain connection object type between two objects.
		/// </summary>
		/// <param name="pRepository">The repository in which the query is to be executed.</param>
		/// <param name="pObject0">Object interface of the first object.</param>
		/// <param name="pObject1">Object interface of the second object.</param>
		/// <param name="pRelType0">Type of the relationship between the first object and the connection object.</param>
		/// <param name="direction0">Direction from the first object towards the connection object.</param>
		/// <param name="pRelType1">Type of the relationship between the connection object and the second object.</param>
		/// <param name="direction1">Direction from the connection object towards the second object.</param>
		/// <param name="pConnectionObjType">Object type of the connection object.</param>
		/// <returns>
		/// An array of zero or more implementation objects of connection objects.
		/// </returns>
		public static T[] GetConnectionObjects<T>( IRepository pRepository, IObject pObject0, IObject pObject1, IRelType pRelType0, RelDirection direction0, IRelType pRelType1, RelDirection direction1, IObjType pConnectionObjType )
			where T : class, IObject
		{
			IObject[] lyResult = GetConnectionObjects( pRepository, pObject0, pObject1, pRelType0, direction0, pRelType1, direction1, pConnectionObjType );

			List<T> lResult = new List<T>();
			foreach ( IObject pObject in lyResult )
			{
				T tmp;
				// Connection objects that cannot be cast to T are dropped, so the result can be
				// shorter than the query result.
				if ( pObject.TryCast<T>( out tmp ) )
					lResult.Add( tmp );
			}
			return lResult.ToArray();
		}

		/// <summary>
		/// Deletes all objects of a given IObjType (and its subtypes) in a given folder.
		/// </summary>
		/// <param name="pRepository">The repository in which the deletion is to be executed.</param>
		/// <param name="pFolder">The IFolder in which the objects are to be deleted.</param>
		/// <param name="pObjType">The IObjType of the objects to be deleted.</param>
		/// <param name="recurseSubtypes">If <b>true</b>, subtypes of the given IObjType will also be deleted.</param>
		public static void DeleteObjectsOfType( IRepository pRepository, IFolder pFolder, IObjType pObjType, bool recurseSubtypes )
		{
			// The database path deletes in one query limited to pFolder alone. The in-memory path
			// fetches objects first and destroys them one by one. recurseSubtypes is passed as the
			// isInherited flag.
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification qspec = new Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification();
				qspec.Scope = Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.ObjectScope.ObjType;
				qspec.RecurseSubtypes = recurseSubtypes;
				qspec.FindRange = FindRange.Folder;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.Parameters ) pParameters ).ObjTypeId = pObjType.Id;
				( ( Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.Parameters ) pParameters ).FolderId = pFolder.Id;

				pDatabaseRepository.ExecuteQuery( qspec, pParameters );
			}
			else
			{
				IObject[] ltObjects = ModelUtils.GetObjectsOfType( pRepository, pObjType, recurseSubtypes, FindRange.Folder, pFolder, -1 );
				foreach ( IObject pObject in ltObjects )
					if ( pObject.IsValid )
						pObject.Destroy();
			}
		}

		/// <summary>
		/// Deletes the objects in pFolder alone, through the package scope. Only database
		/// repositories are supported; others throw.
		/// </summary>
		public static void DeleteObjectsOfPackage( IRepository pRepository, IFolder pFolder, IPackage pPackage )
		{
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification qspec = new Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification();
				qspec.Scope = Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.ObjectScope.Package;
				qspec.FindRange = FindRange.Folder;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.Parameters ) pParameters ).PackageId = pPackage.Id;
				( ( Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.Parameters ) pParameters ).FolderId = pFolder.Id;

				pDatabaseRepository.ExecuteQuery( qspec, pParameters );
			}
			else
			{
				throw new ApplicationException( "NIY" );
			}
		}

		/// <summary>
		/// Deletes across the whole repository. No folder id is set, so the range starts at the
		/// root.
		/// </summary>
		public static void DeleteAllObjectsOfType( IRepository pRepository, IObjType pObjType, bool recurseSubtypes )
		{
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;
			if ( pDatabaseRepository != null )
			{
				Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification qspec = new Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification();
				qspec.Scope = Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.ObjectScope.ObjType;
				qspec.RecurseSubtypes = recurseSubtypes;
				qspec.FindRange = FindRange.Global;

				IQueryParameters pParameters = qspec.GetParameters();
				( ( Sdk.Database.Query.DeleteAllObjectsOfTypeQuerySpecification.Parameters ) pParameters ).ObjTypeId = pObjType.Id;

				pDatabaseRepository.ExecuteQuery( qspec, pParameters );
			}
			else
			{
				IObject[] ltObjects = ModelUtils.GetObjectsOfType( pRepository, pObjType, recurseSubtypes, FindRange.Global, null, -1 );
				foreach ( IObject pObject in ltObjects )
					if ( pObject.IsValid )
						pObject.Destroy();
			}
		}

		/// <summary>
		/// Child folders are deleted before their parent, depth first, so each folder is empty of
		/// subfolders when it is destroyed.
		/// </summary>
		public static void DeleteFolderRecursively( IFolder pFolder )
		{
			foreach ( IFolder pChildFolder in pFolder.GetChildFolders() )
				ModelUtils.DeleteFolderRecursively( pChildFolder );

			pFolder.Destroy();
		}

		/// <summary>
		/// The values are distinct bits and can be combined, for example 1 | 16 = 17 copies folder
		/// authorizations and outbound relationships.
		/// </summary>
		[Flags]
		public enum CopyOptions
		{
			None = 0,
			CopyFolderAuthorizations = 1,
			CopyObjectAuthorizations = 2,
			CheckFolderAuthorization = 4,
			CheckObjectAuthorization = 8,
			CopyOutboundRelationships = 16,
			CopyInboundRelationships = 32
		};

		public static IFolder Copy( IRepository pRepository, IFolder pFolder, IFolder pTargetFolder, CopyOptions options, string userName )
		{
			return Copy( pRepository, pFolder, pTargetFolder, options, userName, null, null );
		}

		public static IFolder Copy( IRepository pRepository, IFolder pFolder, IFolder pTargetFolder, CopyOptions options, string userName, List<AuthorizationEntry> ltAdditionalFolderAuthorizations, List<AuthorizationEntry> ltAdditionalObjectAuthorizations )
		{
			// Returns the copy of the single folder, which is the first and only entry of the
			// result.
			return Copy( pRepository, new List<IFolder>( new IFolder[] { pFolder } ), pTargetFolder, options, userName, ltAdditionalFolderAuthorizations, ltAdditionalObjectAuthorizations )[0];
		}

		public static List<IFolder> Copy( IRepository pRepository, List<IFolder> ltFolders, IFolder pTargetFolder, CopyOptions options, string userName, List<AuthorizationEntry> ltAdditionalFolderAuthorizations, List<AuthorizationEntry> ltAdditionalObjectAuthorizations )
		{
			return Copy( pRepository, ltFolders, new List<IObject>(), pTargetFolder, options, userName, ltAdditionalFolderAuthorizations, ltAdditionalObjectAuthorizations );
		}

		/// <summary>
		/// Copies the folder trees in ltFolders and the extra objects in ltObjects into
		/// pTargetFolder. It copies folders first, then objects, then relationships, and finally
		/// restores relationship order. Each step relies on the mappings filled by the step before
		/// it. The result lists the new folder for each entry of ltFolders, in the same order.
		/// </summary>
		public static List<IFolder> Copy( IRepository pRepository, List<IFolder> ltFolders, List<IObject> ltObjects, IFolder pTargetFolder, CopyOptions options, string userName, List<AuthorizationEntry> ltAdditionalFolderAuthorizations, List<AuthorizationEntry> ltAdditionalObjectAuthorizations )
		{
			// Copying the root folder does not make sense because we cannot create siblings of the root folder.
			if ( ltFolders.Find( delegate( IFolder pFolder ) { return ( pFolder == pRepository.RootFolder ); } ) != null )
				throw new ApplicationException( "Copying the root folder is not allowed." );

			// Get database repository if available for authorization checks on objects and folders.
			IDatabaseRepository pDatabaseRepository = pRepository as IDatabaseRepository;

			// Collect all folders to copy (including trees underneath the topmost folders)
			List<IFolder> ltRoots = new List<IFolder>();
			// Every folder and object is collected and authorization-checked before anything is
			// created. A failing authorization check therefore stops the copy before any new
			// folder or object exists.
			UniqueSet<IFolder> ltAllFolders = new UniqueSet<IFolder>();
			UniqueSet<IObject> ltAllObjects = new UniqueSet<IObject>();
			foreach ( IFolder pFolder in ltFolders )
				CollectFolders( pDatabaseRepository, pFolder, options, userName, 10, ltRoots, ltAllFolders, ltAllObjects );
			// Explicitly passed objects are copied into pTargetFolder unless their folder is also
			// being copied. Objects already collected from a folder are not checked a second time,
			// and the set keeps them from being copied twice.
			foreach ( IObject pObject in ltObjects )
			{
				// Check authorization for the per-element provided IObject interfaces.
				if ( !ltAllObjects.Contains( pObject ) && Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CheckObjectAuthorization ) && pDatabaseRepository != null )
					pDatabaseRepository.CheckAuthorization( pObject, userName, AuthorizationLevel.Read );

				ltAllObjects.Add( pObject );
			}

			// Create mapping tables.
			Dictionary<IObject, IObject> mpObject2Object = new Dictionary<IObject, IObject>();
			Dictionary<IFolder, IFolder> mpFolder2Folder = new Dictionary<IFolder, IFolder>();

			// Copy folders.
			foreach ( IFolder pOldFolder in ltRoots )
			{
				// We allow targetfolder to be a non-existing (sub)path.
				IFolder pParent;
				// If a folder appears twice in ltFolders, it is collected and created twice. The
				// later copy replaces the earlier one in the map.
				if ( !mpFolder2Folder.TryGetValue( pOldFolder.ParentFolder, out pParent ) )
					pParent = pTargetFolder;

				IFolder pNewFolder = pParent.CreateChild( pOldFolder.Name, pOldFolder.Description );
				// Authorizations are only read and written through a database repository. For
				// other repositories both authorization options are ignored without an error.
				if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CopyFolderAuthorizations ) && pDatabaseRepository != null )
				{
					AuthorizationEntry[] ltFolderEntries = pDatabaseRepository.GetAuthorizations( pOldFolder );
					foreach ( AuthorizationEntry entry in ltFolderEntries )
						pDatabaseRepository.AddAuthorization( pNewFolder, entry.PartyName, entry.Authorization );
				}

				// Add additionally specified folder authorizations.
				if ( ltAdditionalFolderAuthorizations != null && pDatabaseRepository != null )
				{
					foreach ( AuthorizationEntry entry in ltAdditionalFolderAuthorizations )
						pDatabaseRepository.AddAuthorization( pNewFolder, entry.PartyName, entry.Authorization );
				}

				// Later steps need this mapping to place objects and to build the returned list.
				mpFolder2Folder[ pOldFolder ] = pNewFolder;
			}

			// Copy objects.
			foreach ( IObject pOldObject in ltAllObjects )
			{
				// We allow targetfolder to be a non-existing (sub)path.
				IFolder pParent;
				// An object whose original folder was not copied, such as one passed in ltObjects,
				// lands directly in pTargetFolder.
				if ( !mpFolder2Folder.TryGetValue( pOldObject.Folder, out pParent ) )
					pParent = pTargetFolder;
				IObject pNewObject = pOldObject.CopyTo( pParent );
				if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CopyObjectAuthorizations ) && pDatabaseRepository != null )
				{
					AuthorizationEntry[] ltObjectEntries = pDatabaseRepository.GetAuthorizations( pOldObject );
					foreach ( AuthorizationEntry entry in ltObjectEntries )
						pDatabaseRepository.AddAuthorization( pNewObject, entry.PartyName, entry.Authorization );
				}

				// Add additionally specified object authorizations.
				if ( ltAdditionalObjectAuthorizations != null && pDatabaseRepository != null )
				{
					foreach ( AuthorizationEntry entry in ltAdditionalObjectAuthorizations )
						pDatabaseRepository.AddAuthorization( pNewObject, entry.PartyName, entry.Authorization );
				}
				// From here on, an object counts as copied exactly when it is a key of
				// mpObject2Object. The relationship pass relies on this test.
				mpObject2Object[ pOldObject ] = pNewObject;
			}

			// Copy relationships .
			Dictionary<IRelationship, IRelationship> mpRelationship2Relationship = new Dictionary<IRelationship, IRelationship>();
			// Records the pairs of original target object and relationship type whose inbound
			// order must be restored once all relationships exist.
			UniqueSet<Pair<IObject, IRelType>> lOrderings = new UniqueSet<Pair<IObject, IRelType>>();
			foreach ( IObject pOldObject in ltAllObjects )
			{
				// Types of ordered relationships must be copied separately because relationship keys
				// need to be retained (= set order of relationships). Therefore, we sort out all
				// ordered relationships that must be copied in one pass after all other relationships.
				IRelationship[] ltRelationshipsFrom = pOldObject.GetRelationships( RelDirection.Forward );
				List<IRelationship> ltCopyRelationships = new List<IRelationship>( ltRelationshipsFrom.Length );
				UniqueSet<IRelType> lOrderedRelationships = new UniqueSet<IRelType>();
				foreach ( IRelationship pRelationship in ltRelationshipsFrom )
				{
					// For an ordered type, every relationship of that type is taken in one call,
					// in the order GetRelationships returns it. The set makes sure this happens
					// only once per type, even when several relationships of that type were seen.
					if ( pRelationship.RelType.IsOrderedTo )
					{
						if ( !lOrderedRelationships.Contains( pRelationship.RelType ) )
						{
							// Collect all relationships of this type here
							ltCopyRelationships.AddRange( pOldObject.GetRelationships( pRelationship.RelType, RelDirection.Forward ) );
							lOrderedRelationships.Add( pRelationship.RelType );
						}
					}
					else
					{
						ltCopyRelationships.Add( pRelationship );
					}
				}
				foreach ( IRelationship pRelationshipFrom in ltCopyRelationships )
				{
					IObject pObject0;
					// This lookup always succeeds, because every object in ltAllObjects was copied
					// in the loop above.
					mpObject2Object.TryGetValue( pOldObject, out pObject0 );

					// Ceate copies of relationships from/to copied objects.
					IObject pObject1;
					// Both ends were copied, so the new relationship links the two copies. Its
					// attribute values are taken over from the original.
					if ( mpObject2Object.TryGetValue( pRelationshipFrom.ObjectTo, out pObject1 ) )
					{
						IRelationship pRelationship2IBase = pRelationshipFrom.RelType.CreateRelationship( pObject0, pObject1, pRelationshipFrom.Description );
						RelAttrValue[] ltAttrValues = pRelationshipFrom.GetAttrValues();
						pRelationship2IBase.SetAttrValues( ltAttrValues );
						// Add throws if the same original relationship is mapped twice. Each
						// outbound relationship is visited only once per source object.
						mpRelationship2Relationship.Add( pRelationshipFrom, pRelationship2IBase );
						// The original target object is recorded, not its copy. The ordering pass
						// reads the original order from it and maps it through mpObject2Object.
						if ( pRelationshipFrom.RelType.IsOrderedFrom )
							if ( !lOrderings.Contains( Pair.Make( pRelationshipFrom.ObjectTo, pRelationshipFrom.RelType ) ) )
								lOrderings.Add( Pair.Make( pRelationshipFrom.ObjectTo, pRelationshipFrom.RelType ) );
					}
					// Maybe we want to copy relationships from copied objects to not-copied-objects.
					else if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CopyOutboundRelationships ) )
					{
						IRelationship pRelationship2IBase = pRelationshipFrom.RelType.CreateRelationship( pObject0, pRelationshipFrom.ObjectTo, pRelationshipFrom.Description );
						RelAttrValue[] ltAttrValues = pRelationshipFrom.GetAttrValues();
						pRelationship2IBase.SetAttrValues( ltAttrValues );
						mpRelationship2Relationship.Add( pRelationshipFrom, pRelationship2IBase );
					}
				}
				if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CopyInboundRelationships ) )
				{
					IRelationship[] ltRelationshipsTo = pOldObject.GetRelationships( RelDirection.Reverse );
					foreach ( IRelationship pRelationshipTo in ltRelationshipsTo )
					{
						// If the relationship has been copied already, or comes from a copied object
						// (and is therefore copied as an outbound relationship), we don't replicate it here.
						if ( !mpRelationship2Relationship.ContainsKey( pRelationshipTo ) && !mpObject2Object.ContainsKey( pRelationshipTo.ObjectFrom ) )
						{
							// The source stays the original, not-copied object. Only the target is
							// replaced by its copy.
							IRelationship pRelationship2IBase = pRelationshipTo.RelType.CreateRelationship( pRelationshipTo.ObjectFrom, mpObject2Object[ pOldObject ], pRelationshipTo.Description );
							RelAttrValue[] ltAttrValues = pRelationshipTo.GetAttrValues();
							pRelationship2IBase.SetAttrValues( ltAttrValues );
							mpRelationship2Relationship.Add( pRelationshipTo, pRelationship2IBase );
							// The copied object is the target here, so its original is recorded
							// for reordering. Contains keeps each pair in the set once.
							if ( pRelationshipTo.RelType.IsOrderedFrom )
								if ( !lOrderings.Contains( Pair.Make( pOldObject, pRelationshipTo.RelType ) ) )
									lOrderings.Add( Pair.Make( pOldObject, pRelationshipTo.RelType ) );
						}
					}
				}
			}

			// For all ordered relationships, adjust the indices of the relationships at the
			// target object such that the order is the same as on the corresponding original
			// object.
			foreach ( Pair<IObject, IRelType> pPair in lOrderings )
			{
				// Restores the order on each copy from its original. Every inbound relationship of
				// the type on the copy needs a counterpart among the originals' clones. A count
				// mismatch or an unmapped original throws, and no relationships are reordered for
				// that pair. Objects and relationships already copied stay in place.
				IRelationship[] ltOldRelationships = pPair.First.GetRelationships( pPair.Second, RelDirection.Reverse );
				IRelationship[] ltNewRelationships = mpObject2Object[ pPair.First ].GetRelationships( pPair.Second, RelDirection.Reverse );
				if ( ltNewRelationships.Length != ltOldRelationships.Length )
					throw new ApplicationException( String.Format( "Copy error: cannot order relationships of type [Name={0}] to object [ID={1}] of type [Name={2}]. The number of original relationships does not match the number of cloned relationships.", pPair.Second.Name, mpObject2Object[ pPair.First ].Id, mpObject2Object[ pPair.First ].ObjType.Name ) );

				// ltIndices[i] is the clone of the i-th original relationship. Passing the array
				// to SetRelationshipIndices gives the copy the same sequence as the original.
				IRelationship[] ltIndices = new IRelationship[ ltNewRelationships.Length ];
				for ( int i = 0; i<ltOldRelationships.Length; i++ )
				{
					IRelationship pCloneRelationship;
					if ( !mpRelationship2Relationship.TryGetValue( ltOldRelationships[i], out pCloneRelationship ) )
						throw new ApplicationException( String.Format( "Copy error: cannot order relationships of type [Name={0}] to object [ID={1}] of type [Name={2}]. Cannot find corresponding clone of relationship [ID={3}].", pPair.Second.Name, mpObject2Object[ pPair.First ].Id, mpObject2Object[ pPair.First ].ObjType.Name, ltOldRelationships[i].Id ) );
					ltIndices[i] = pCloneRelationship;
				}
				mpObject2Object[ pPair.First ].SetRelationshipIndices( RelDirection.Reverse, ltIndices );
			}

			List<IFolder> ltRootResults = new List<IFolder>();
			// Indexing the map throws KeyNotFoundException for any entry of ltFolders that was not
			// copied.
			foreach ( IFolder pRoot in ltFolders )
				ltRootResults.Add( mpFolder2Folder[ pRoot ] );

			return ( ltRootResults );
		}

		/// <summary>
		/// Recursively adds pFolder and all folders below it to ltRoots in pre-order, and adds
		/// their objects to ltAllObjects. When the matching CopyOptions check flag is set and a
		/// database repository is present, each folder and object is authorization-checked once,
		/// the first time it is seen. ltRoots is always appended to, so it can contain duplicates.
		/// </summary>
		private static void CollectFolders( IDatabaseRepository pDatabaseRepository, IFolder pFolder, CopyOptions options, string userName, int auth, List<IFolder> ltRoots, UniqueSet<IFolder> ltAllFolders, UniqueSet<IObject> ltAllObjects )
		{
			// Check authorization for child folders.
			// Here we use the Read authorization, as well as in
			// IDatabaseRepository.CanCreate. Read is a necessary
			// condition to create children of a folder.
			if ( !ltAllFolders.Contains( pFolder ) )
			{
				if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CheckFolderAuthorization ) && pDatabaseRepository != null )
					pDatabaseRepository.CheckAuthorization( pFolder, userName, auth );

				ltAllFolders.Add( pFolder );
			}

			ltRoots.Add( pFolder );

			// Collect all objects.
			foreach ( IObject pObject in pFolder.GetObjects() )
			{
				if ( !ltAllObjects.Contains( pObject ) )
				{
					// Check object authorization.
					if ( Utils.CollectionUtils.IsFlagSet( options, CopyOptions.CheckObjectAuthorization ) && pDatabaseRepository != null )
						pDatabaseRepository.CheckAuthorization( pObject, userName, auth );

					ltAllObjects.Add( pObject );
				}
			}

			// Collect all child folders and iterate.
			foreach ( IFolder pChildFolder in pFolder.GetChildFolders() )
				CollectFolders( pDatabaseRepository, pChildFolder, options, userName, auth, ltRoots, ltAllFolders, ltAllObjects );
		}

		#endregion

		#region Ranges

		/// <summary>
		/// Checks whether two attribute values of the same type have the same value,
		/// or are both unassigned.
		/// Floating point values are evaluated in a relative manner.
		/// </summary>
		/// <param name="attrValueType">The type of the attributes.</param>
		/// <param name="val0Assigned">Whether value0 is assigned.</param>
		/// <param name="val1Assigned">Whether value1 is assigned.</param>
		/// <param name="val0">Value0 .</param>
		/// <param name="val1">Value1.</param>
		/// <param name="maxRelDiff">
		/// If float or double attribute values are compared, this parameter is taken to
		/// ensure the maximum relative difference of the two compared values.
		/// The default value is 1.0E-09.
		/// </param>
		/// <returns>Whether the attribute values are equal.</returns>
		public static bool IsAttrValueEqual( AttrValueType attrValueType, bool val0Assigned, bool val1Assigned, object val0, object val1, double maxRelDiff = 1.0E-9 )
		{
			// Exactly one value assigned means the values differ. Neither assigned means they are
			// equal, whatever the values and the type.
			if ( val0Assigned != val1Assigned )
				return false;
			if ( !val0Assigned && !val1Assigned )
				return true;

			switch ( attrValueType )
			{
				case AttrValueType.String:
					// Both string types compare as string, and the tolerance matters only for
					// Double.
					return SubIsAttrValueEqual<string>( val0, val1, maxRelDiff );
				case AttrValueType.Bool:
					return SubIsAttrValueEqual<bool>( val0, val1, maxRelDiff );
				case AttrValueType.Integer:
					return SubIsAttrValueEqual<long>( val0, val1, maxRelDiff );
				case AttrValueType.Real:
					return SubIsAttrValueEqual<double>( val0, val1, maxRelDiff );
				case AttrValueType.DateTime:
					return SubIsAttrValueEqual<DateTime>( val0, val1, maxRelDiff );
				default:
					// Any value type not listed here throws instead of comparing.
					throw ExceptionUtils.CreateInternalError( ( Exception ) null, "Error. Unrecognized attribute value type." );
			}
		}

		/// <summary>
		/// Two nulls are equal and one null is not. Two non-null values that are not both T throw
		/// InvalidCastException. Doubles compare within the relative tolerance maxRelDiff, and
		/// everything else uses exact Equals.
		/// </summary>
		private static bool SubIsAttrValueEqual<T>( object value1, object value2, double maxRelDiff = 1.0E-9 )
		{
			if ( value1 != null && value2 != null )
			{
				if ( value1 is T && value2 is T )
				{
					// The double check is needed because the generic Equals would compare doubles
					// exactly.
					if ( value1 is double )
						return MathUtils.IsEqualRelative( ( double ) value1, ( double ) value2, maxRelDiff );
					else if ( value1 is DateTime )
						return ( ( DateTime ) value1 ).Equals( ( DateTime ) value2 );
					else
						return ( ( T ) value1 ).Equals( ( T ) value2 );
				}
				else
					throw new InvalidCastException( "Error. Unexpected type of value1 and/or value2 parameter." );
			}

			if ( value1 == null && value2 == null )
				return true;
			else
				return false;
		}

		/// <summary>
		/// Query specification for GetFoldersWithKeyPattern. It returns the ids of folders that
		/// have at least one alias key matching the pattern.
		/// </summary>
		public class FindFoldersWithKeyPatternQuerySpecification : IQuerySpecificationImpl
		{
			public class Parameters : IQueryParameters
			{
				public string KeyPattern;
			}

			#region IQuerySpecification Members

			public IQueryParameters GetParameters()
			{
				return new Parameters();
			}

			public ICompiledQuery Compile( IDatabaseRepository pRepository )
			{
				return new CompiledQuery( pRepository.Database.DatabaseFamily );
			}

			public class CompiledQuery : Sdk.Database.CCompiledQueryImplBase
			{
				private Core.Database.Implementation.DatabaseFamily m_databaseFamily;
				internal bool Sqlite = false;

				/// <summary>
				/// The family is captured here because both the parameter prefix in Sql and the
				/// LIKE conversion in GetDatabaseParameters depend on it.
				/// </summary>
				public CompiledQuery( Core.Database.Implementation.DatabaseFamily databaseFamily )
				{
					this.m_databaseFamily = databaseFamily;
					this.Sqlite = databaseFamily == Core.Database.Implementation.DatabaseFamily.SqLite;
				}

				#region CCompiledQueryImplBase Members

				public override IQueryParameters GetParameters()
				{
					return new FindFoldersWithKeyPatternQuerySpecification.Parameters();
				}

				protected override string Sql
				{
					get
					{
						return "SELECT DISTINCT fd.c_id\n" +
						"FROM t_folder fd\n" +
						"INNER JOIN t_alias_folder fa ON fa.c_id = fd.c_id\n" +
						"WHERE fa.c_aliasid LIKE " + ( Sqlite ? ":" : "@" ) + "key_pattern ESCAPE N'|'";
					}
				}

				protected override ICollection<Sdk.Database.CCompiledQueryImplBase.Parameter> GetDatabaseParameters( IQueryParameters pParameters )
				{
					return new Sdk.Database.CCompiledQueryImplBase.Parameter[]
						{
							new Parameter( "key_pattern", AttrValueType.String, false, CoreImpl.Base.DatabaseImplUtil.EscapeLikePattern( m_databaseFamily, ( ( FindFoldersWithKeyPatternQuerySpecification.Parameters ) pParameters ).KeyPattern ) )
						};
				}

				protected override DbTableColumn[] GetDbTableSchema()
				{
					return new DbTableColumn[]
						{
							new DbTableColumn( "FolderId", AttrValueType.String )
						};
				}

				#endregion

			}

			#endregion

		}
		#endregion
	}
}
