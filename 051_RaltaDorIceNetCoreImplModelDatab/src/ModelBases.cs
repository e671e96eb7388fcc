using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.SqlBridge;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.Implementation;

namespace RaltaDor.IceNet.CoreImpl.Model.Database
{
// Bases of the database model classes (aqdj* family), with the members called through them;
// their readable spellings point here.
public interface aqdjth { IRelType RelType { get; } Direction Direction { get; } }
/// <summary>
/// aqdjti and aqdjtj carry the same two members, an aqdjtv Repository and Invalidate. They differ
/// only in the public interface they extend.
/// </summary>
public interface aqdjti : IPackage { aqdjtv Repository { get; } void Invalidate(); }
public interface aqdjtj : IAttrType { aqdjtv Repository { get; } void Invalidate(); }
/// <summary>
/// aqdjtk and aqdjtl each pair a settable bool with a read-only aqdjtv, over IAttrDef and
/// IRelAttrDef respectively.
/// </summary>
public interface aqdjtk : IAttrDef { bool rrapfk { get; set; } aqdjtv rrapfl { get; } }
public interface aqdjtl : IRelAttrDef { bool uurgvg { get; set; } aqdjtv uurgvh { get; } }
public interface aqdjtm : IObjType
{
	void kvktxw();
	void kvktxx(aqdjtm pSubtype);
	void kvktxy(aqdjtm pSubtype);
	void kvktxz(aqdjth role);
	void kvktya(aqdjth role);
	void kvktyb(IAttrDef pAttrDef);
	void kvktyd(IAttrDef pAttrDef);
	aqdjtp kvktye(ObjectRecord sRecord);
	IObject kvktyf(AnnotationRecord sRecord);
	ObjectStorageType yempfp { get; }
	bool yempfq { get; set; }
	IDatabase yempfr { get; }
	aqdjtv yempfs { get; }
}
public interface aqdjtn : IRelType
{
	RelationshipStorageType rcgyxs { get; }
	bool rcgyxt { get; set; }
	void ywyqgx();
	aqdjtq ywyqgy(RelRecord sRecord);
	void ywyqgz(aqdjtl pAttrDef);
	IDatabase rcgyxu { get; }
	aqdjtv rcgyxv { get; }
	aqdjtq[] ywyqhb(aqdjtp pObject, RelArcRecord[] aRecords);
	IRelationship[] ywyqhc(aqdjtp pObject, RelDirection direction);
}
public interface aqdjtp : IObjectImpl
{
	/// <summary>
	/// nksgpc types the object's type as the database-side aqdjtm, not the public IObjType.
	/// </summary>
	aqdjtm nksgpc { get; }
	void Invalidate();
	System.Collections.Generic.List<T> vpclpd<T>() where T : IObjectEventImpl;
	void vpclpe(aqdjtq pRel, Direction dir);
	void vpclpf(aqdjtq pRel, Direction dir);
}
public interface aqdjtq : IRelationship { aqdjtn wccopo { get; } aqdjtv wccopp { get; } void ytktxn(); void ytktxo(IObject pObject); }
public interface aqdjtr : IFolder { aqdjtv wftpci { get; } void wiwjis(); void wiwjit(aqdjtr pFolder); void wiwjiu(aqdjtr pFolder); }
}
