using System;
using Npgsql;
using RaltaDor.IceNet.Core.Database;
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.CoreImpl.Base;

namespace RaltaDor.IceNet.CoreImpl.Database.PostgreSQL;

/// <summary>
/// Driver helpers: id parsing, mapping of the PDTX_* codes that the functions raise
/// (RAISE EXCEPTION USING MESSAGE = code, ERRCODE = 'P0001') and the database codes of the enums.
/// </summary>
internal static class ktayok
{
    internal delegate void pbgcir(string id, Exception e);
    internal delegate void pbgcis();

    /// <summary>Parses a database id; an invalid id goes to the not-found handler.</summary>
    internal static int fubqht(string id, pbgcir onInvalid)
    {
        if (!fubqhu(id, out int n)) onInvalid(id, null);
        return n;
    }

    internal static int fubqht(string id, Action<string> onInvalid) => fubqht(id, (v, e) => onInvalid(v));

    /// <summary>Not-found handler for the id of an annotation target.</summary>
    internal static pbgcir InvalidIdHandler(AnnotationTargetType t) => t switch
    {
        AnnotationTargetType.Package => qwqhki.cwibfc, AnnotationTargetType.AttrType => qwqhki.cwibfg,
        AnnotationTargetType.ObjType => qwqhki.cwibfl, AnnotationTargetType.RelType => qwqhki.cwibfr,
        AnnotationTargetType.ObjAttrDef => qwqhki.cwibfp, _ => (id, e) => ExceptionHelper.ThrowModelError2504(e, id)
    };

    /// <summary>Splits an Xpm relationship id "relTypeId.localId".</summary>
    internal static bool DeconcatenateRelationship(string id, out int localId, out string typeId)
    {
        int i = id.IndexOf('.');
        typeId = i > 0 ? id.Substring(0, i) : null;
        localId = 0;
        return i > 0 && fubqhu(id.Substring(i + 1), out localId);
    }

    internal static void DeconcatenateRelationship(string id, Action<string> onInvalid, out int localId, out string typeId)
    {
        if (!DeconcatenateRelationship(id, out localId, out typeId)) onInvalid(id);
    }

    /// <summary>Parses a database id; annotation objects carry their number behind the prefix "a."
    /// (AnnotationCreate), so the prefix is taken off first.</summary>
    internal static bool fubqhu(string id, out int n) => DatabaseImplUtil.TryParseId(id != null && id.StartsWith("a.") ? id.Substring(2) : id, out n);

    /// <summary>Runs the handler when the exception carries the given PDTX_* code.</summary>
    internal static void fubqia(Exception e, string code, pbgcis handler)
    {
        if (IsErrorCode(e, code)) handler();
    }

    internal static bool IsErrorCode(Exception e, string code) => e is PostgresException pe && pe.MessageText == code;

    /// <summary>Any other database error.</summary>
    internal static void fubqib(Exception e)
    {
        throw new DatabaseImplException(e.Message, DatabaseImplErrorCode.Unexpected, new string[0], "", e);
    }

    internal static AttrValueType fubqhc(string s) => s switch
    {
        "BOOL" => AttrValueType.Bool, "INTEGER" => AttrValueType.Integer, "REAL" => AttrValueType.Real,
        "ENUM" => AttrValueType.Enum, "DATE" => AttrValueType.DateTime, _ => AttrValueType.String
    };

    internal static string ValueTypeCode(AttrValueType t) => t switch
    {
        AttrValueType.Bool => "BOOL", AttrValueType.Integer => "INTEGER", AttrValueType.Real => "REAL",
        AttrValueType.Enum => "ENUM", AttrValueType.DateTime => "DATE", _ => "STRING"
    };

    internal static AttrStorageType fubqhg(string s) => s == "B" ? AttrStorageType.Bulk : s == "T" ? AttrStorageType.Table : AttrStorageType.Standard;

    internal static string fubqhh(AttrStorageType t) => t == AttrStorageType.Bulk ? "B" : t == AttrStorageType.Table ? "T" : "D";

    internal static string fubqhj(Direction d) => d == Direction.From ? "FROM" : "TO";

    internal static string fubqhj(RelDirection d) => d == RelDirection.Forward ? "FORWARD" : "REVERSE";

    internal static Direction ParseDirection(string s) => s == "FROM" ? Direction.From : Direction.To;

    // Cardinalities and the other enums below are stored as fixed codes: their ToString() may give any
    // of the callers' alias spellings.
    internal static string fubqhl(Cardinality c) => c switch
    {
        Cardinality.Aggregation => "A", Cardinality.C1 => "1", Cardinality.C0_1 => "0..1", Cardinality.C0_n => "0..n", _ => "1..n"
    };

    internal static Cardinality fubqhm(string s) => s switch
    {
        "A" => Cardinality.Aggregation, "1" => Cardinality.C1, "0..1" => Cardinality.C0_1, "0..n" => Cardinality.C0_n, _ => Cardinality.C1_n
    };

    internal static PartyType fubqhn(string s) => s == "G" ? PartyType.Group : s == "R" ? PartyType.Role : PartyType.User;

    internal static string fubqho(PartyType t) => t == PartyType.Group ? "G" : t == PartyType.Role ? "R" : "U";

    internal static string fubqhp(AuthorizedItemType t) => t switch
    {
        AuthorizedItemType.Object => "OBJECT", AuthorizedItemType.Folder => "FOLDER", AuthorizedItemType.Package => "PACKAGE",
        AuthorizedItemType.Party => "PARTY", AuthorizedItemType.Policy => "POLICY", _ => "SYSTEM"
    };

    /// <summary>Typed default of an attribute value that has no row.</summary>
    internal static object DefaultValue(AttrValueType t) => t switch
    {
        AttrValueType.Bool => false, AttrValueType.Integer => 0L, AttrValueType.Real => 0.0,
        AttrValueType.DateTime => qwqhkk.sjfjjl, _ => ""
    };

    internal static string TargetTypeCode(AnnotationTargetType t) => t switch
    {
        AnnotationTargetType.ObjAttrDef => "ATTRDEF", AnnotationTargetType.RelAttrDef => "ATTRDEF_R", AnnotationTargetType.Package => "PACKAGE",
        AnnotationTargetType.AttrType => "ATTRTYPE", AnnotationTargetType.ObjType => "OBJTYPE", _ => "RELTYPE"
    };

    internal static VaultType fubqhs(int n) => (VaultType)n;
}

public partial class CDatabase
{
    // Debug dump of the driver state after a traced call (TraceFncApi); no other part defines it.
    private static class qwqhmy
    {
        internal static void cbvggm(CDatabase db) => logger.DebugFormat("Database [{0}]: transaction {1}", db.Id, db.mDatabaseContext != null ? "open" : "none");
    }

    // Cached not-found handlers.
    internal static class avulpx { internal static ktayok.pbgcir vdaolu, vdaomc, vdaomd; }

    // Error handlers of the package methods over their arguments (id/name, exception).
    private sealed class avulpz { public string qrytlr; public Exception qrytls; public void ghtrsv() => ExceptionHelper.ThrowModelError2202(qrytls, qrytlr); }
    private sealed class avulqa { public string elnqft; public Exception elnqfu; public void osqjvy() => qwqhki.cwibfc(elnqfu, elnqft); }
    private sealed class avulqb
    {
        public string ognajl, ognajm; public Exception ognajn;
        public void ewpxjx() => qwqhki.cwibfc(ognajn, ognajl);
        public void ewpxjy() => ExceptionHelper.ThrowModelError2202(ognajn, ognajm);
    }
    private sealed class avulqc
    {
        public string bkyqfs, bkyqft; public Exception bkyqfu;
        public void visuvb() => qwqhki.cwibfc(bkyqfu, bkyqfs);
        public void visuvc() => qwqhki.cwibfc(bkyqfu, bkyqft);
        public void visuvd() => ExceptionHelper.ThrowModelError2206(bkyqfu, bkyqfs, bkyqft);
    }
    private sealed class avulqd
    {
        public string sojooc, sojood; public Exception sojooe;
        public void ckvsyx() => qwqhki.cwibfc(sojooe, sojooc);
        public void ckvsyy() => qwqhki.cwibfc(sojooe, sojood);
        public void ckvsyz() => ExceptionHelper.ThrowModelError2205(sojooe, sojooc, sojood);
    }
    private sealed class avulqe { public string msbbsr; public Exception msbbss; public void svpiwo() => qwqhki.cwibfc(msbbss, msbbsr); }
    private sealed class avulqf { public string egqgfg; public Exception egqgfh; public void iwogmx() => qwqhki.cwibfc(egqgfh, egqgfg); }
}

// Types of the driver's pool and portal fields (CDatabaseImpl.cs); nothing uses their members.
public sealed class ExecRunPool { }
public sealed class DbPool { }
public sealed class Portal { }
