/*
 * Model tree node kinds; ObjType is zero and so the default.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
	public enum ModelNodeType
	{
		ObjType,
		RelType,
		AttrType,
		FromSuperTypes,
		ToSubtypes,
		FromRelTypes,
		ToRelTypes,
		Package
	}
}
