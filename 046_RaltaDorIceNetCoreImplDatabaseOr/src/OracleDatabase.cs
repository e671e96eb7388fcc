/*
 * Defines the small nested holder classes OracleDatabase uses to package the arguments of a log
 * call. Each holder stores what the call needs in public mutable fields: one to three strings, an
 * Exception, and in some holders an owning OracleDatabase or a Direction. No holder has a
 * constructor, so whoever creates one must assign the fields before calling any of its Log
 * methods. Every Log method returns void and takes no arguments, so it fits a parameterless
 * delegate such as Action, and it forwards the stored values to one static method on spkmkl.
 * Holders with several Log methods let one set of stored values feed different spkmkl methods,
 * depending on which Log method the caller picks.
 */
using System;
using System.Globalization;

using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Database.OracleMD;

public partial class OracleDatabase : IDatabase, ICommandFactory
{
    private sealed partial class LogContext1
    {
        /// <summary>
        /// This is the only holder call here that does not start with an Error field. It passes
        /// ajalag, ajalaf and ajalae in that order, and that is the order spkmkl.fnmpqb receives
        /// them.
        /// </summary>
        internal void Log1()
        {
            spkmkl.fnmpqb(ajalag, ajalaf, ajalae);
        }
    }

    /// <summary>
    /// Holds two strings and an error for a single fnmpqc call. No constructor or check fills the
    /// fields, so any field the caller leaves unassigned reaches fnmpqc as null.
    /// </summary>
    private sealed class LogContext2
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            // Passes Error first, then First and Second in declared order, so which text lands in
            // which slot depends only on how the caller assigned the two fields.
            spkmkl.fnmpqc(Error, First, Second);
        }
    }

    /// <summary>
    /// The three methods share one Error but read different strings. Log1 reads only First, Log2
    /// only Second, and Log3 reads First and Third. A caller that uses only Log1 therefore needs to
    /// set just First and Error.
    /// </summary>
    private sealed class LogContext3
    {
        public string First;
        public string Second;
        public string Third;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqa(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppv(Error, Second);
        }

        internal void Log3()
        {
            // Pairs First with Third and skips Second. With First "A", Second "B" and Third "C",
            // fnmpqd receives Error, "A", "C".
            spkmkl.fnmpqd(Error, First, Third);
        }
    }

    /// <summary>
    /// Each method reads a different string field: Log1 sends First to fnmpqa and Log2 sends Second
    /// to fnmpqe. Both strings matter only if both methods are used.
    /// </summary>
    private sealed class LogContext4
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqa(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqe(Error, Second);
        }
    }

    private sealed class LogContext5
    {
        public string First;
        public string Second;
        public Exception Error;

        /// <summary>
        /// First goes to fnmpqe, the same method LogContext4.Log2 calls with its Second, so the
        /// target method is fixed per Log method, not per field name.
        /// </summary>
        internal void Log1()
        {
            spkmkl.fnmpqe(Error, First);
        }

        internal void Log2()
        {
            // Puts the literal "?" in the first text slot of fnmpqd, the slot LogContext3.Log3
            // fills from First. Only Second comes from this holder, and First is read only by
            // Log1.
            spkmkl.fnmpqd(Error, "?", Second);
        }
    }

    private sealed class LogContext6
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqe(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppv(Error, Second);
        }
    }

    /// <summary>
    /// Log1, Log2 and Log3 reach fnmpqe, fnmpqa and fnmpqd respectively. Log2 and Log3 both read
    /// Second, so one assignment serves both.
    /// </summary>
    private sealed class LogContext7
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqe(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqa(Error, Second);
        }

        internal void Log3()
        {
            // Reverses the placeholder position used in LogContext5.Log2. Second fills the first
            // text slot of fnmpqd and "?" fills the second, so with Second "B" the call gets
            // Error, "B", "?".
            spkmkl.fnmpqd(Error, Second, "?");
        }
    }

    /// <summary>
    /// Holds one string for a single fnmpqe call; this holder has no other method and no other
    /// field that is read.
    /// </summary>
    private sealed class LogContext8
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqe(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqf and Log2 sends Second to fnmppr. The two fields are independent,
    /// and each method ignores the other's.
    /// </summary>
    private sealed class LogContext9
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqf(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppr(Error, Second);
        }
    }

    /// <summary>
    /// Single-method holder whose only string, First, goes to fnmpqg.
    /// </summary>
    private sealed class LogContext10
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }
    }

    /// <summary>
    /// Shares fnmpqg for Log1 with LogContext10 but adds Log2, which sends a separate Second to
    /// fnmpqf.
    /// </summary>
    private sealed class LogContext11
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqf(Error, Second);
        }
    }

    /// <summary>
    /// Same shape as LogContext11, except Log2 targets fnmppr, the method LogContext9.Log2 uses.
    /// </summary>
    private sealed class LogContext12
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppr(Error, Second);
        }
    }

    /// <summary>
    /// Direction is read only by Log3. If the caller never assigns it, it holds the enum's default
    /// zero value and fnmpqj receives that.
    /// </summary>
    private sealed class LogContext13
    {
        public string First;
        public string Second;
        public Direction Direction;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqa(Error, Second);
        }

        internal void Log3()
        {
            // Sends both strings and the direction in one call, whereas Log1 and Log2 each send
            // just one string. Log3 therefore needs First, Second and Direction all set.
            spkmkl.fnmpqj(Error, First, Second, Direction);
        }
    }

    /// <summary>
    /// Has the same fields and the same Log1 and Log2 as LogContext13. Only Log3 differs, calling
    /// fnmpqk instead of fnmpqj, so the choice of holder decides which of the two receives the
    /// Direction.
    /// </summary>
    private sealed class LogContext14
    {
        public string First;
        public string Second;
        public Direction Direction;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqa(Error, Second);
        }

        internal void Log3()
        {
            // Argument order matches LogContext13.Log3: Error, First, Second, then Direction.
            spkmkl.fnmpqk(Error, First, Second, Direction);
        }
    }

    /// <summary>
    /// Log1 reads First, Log2 reads Second and Log3 reads First together with Third. Second is
    /// never combined with the other strings.
    /// </summary>
    private sealed class LogContext15
    {
        public string First;
        public string Second;
        public string Third;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppv(Error, Second);
        }

        internal void Log3()
        {
            // Like LogContext3.Log3, this skips Second and passes First then Third, here to
            // fnmpqh.
            spkmkl.fnmpqh(Error, First, Third);
        }
    }

    private sealed class LogContext16
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqi(Error, Second);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqi, and Log2 sends only Second to fnmpqh, with a placeholder in the
    /// other slot.
    /// </summary>
    private sealed class LogContext17
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqi(Error, First);
        }

        internal void Log2()
        {
            // Uses the same placeholder pattern as LogContext5.Log2. "?" fills the first text slot
            // of fnmpqh, which LogContext15.Log3 fills from First.
            spkmkl.fnmpqh(Error, "?", Second);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqi and Log2 sends Second to fnmppv. The two methods never share a
    /// field.
    /// </summary>
    private sealed class LogContext18
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqi(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmppv(Error, Second);
        }
    }

    private sealed class LogContext19
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqi(Error, First);
        }
    }

    /// <summary>
    /// Owner is a reference back to the database. Log1 reads through it when it runs, so later
    /// changes to Owner's state show up in what Log1 passes.
    /// </summary>
    private sealed class LogContext20
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            // Formats Owner.vdxwjy.rfunfy with the invariant culture, so the text does not change
            // with the current thread culture. Log1 ignores First, and a null Owner makes this
            // member access throw NullReferenceException.
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, First);
        }
    }

    /// <summary>
    /// Both methods send the same First, to fnmpqm and fnmpqn respectively, so one stored string
    /// can go to either method.
    /// </summary>
    private sealed class LogContext21
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqm(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqn(Error, First);
        }
    }

    /// <summary>
    /// Same fields and calls as LogContext20. Log1 needs Owner set, and Log2 needs only First and
    /// Error.
    /// </summary>
    private sealed class LogContext22
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, First);
        }
    }

    /// <summary>
    /// Same fields and calls as LogContext20 and LogContext22.
    /// </summary>
    private sealed class LogContext23
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, First);
        }
    }

    /// <summary>
    /// Both methods call fnmpqm, so only the string differs: First for Log1 and Second for Log2.
    /// </summary>
    private sealed class LogContext24
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqm(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, Second);
        }
    }

    private sealed class LogContext25
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqm(Error, First);
        }
    }

    /// <summary>
    /// Combines the Owner-based fnmprf call with two string calls. Owner matters only to Log1,
    /// First only to Log2 and Second only to Log3.
    /// </summary>
    private sealed class LogContext26
    {
        public OracleDatabase Owner;
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, First);
        }

        internal void Log3()
        {
            spkmkl.fnmpqa(Error, Second);
        }
    }

    /// <summary>
    /// Single-method holder whose First goes to fnmpqq.
    /// </summary>
    private sealed class LogContext27
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }
    }

    /// <summary>
    /// Same pattern as LogContext26, except Log2 calls fnmpqq instead of fnmpqm.
    /// </summary>
    private sealed class LogContext28
    {
        public OracleDatabase Owner;
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log3()
        {
            spkmkl.fnmpqa(Error, Second);
        }
    }

    /// <summary>
    /// Log1 reports Owner's formatted value and Log2 sends First to fnmpqq. LogContext30 has the
    /// identical shape.
    /// </summary>
    private sealed class LogContext29
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }
    }

    private sealed class LogContext30
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqq and Log2 sends Second to fnmpqm. The two methods read disjoint
    /// fields.
    /// </summary>
    private sealed class LogContext31
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqm(Error, Second);
        }
    }

    /// <summary>
    /// Same fields and calls as LogContext33: First goes to fnmpqq and Second to fnmpqe.
    /// </summary>
    private sealed class LogContext32
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqe(Error, Second);
        }
    }

    private sealed class LogContext33
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqe(Error, Second);
        }
    }

    /// <summary>
    /// Log1 and Log2 both send First, to fnmpqq and fnmpqr respectively, so a single stored string
    /// feeds either method.
    /// </summary>
    private sealed class LogContext34
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqr(Error, First);
        }

        internal void Log3()
        {
            // This holder has no Owner, so the string for fnmprf comes straight from Second,
            // whereas the Owner-based holders format Owner.vdxwjy.rfunfy for that call.
            spkmkl.fnmprf(Error, Second);
        }
    }

    private sealed class LogContext35
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqs(Error, First);
        }
    }

    /// <summary>
    /// Each of the four methods reads exactly one value: Owner for Log1, First for Log2, Second for
    /// Log3 and Third for Log4.
    /// </summary>
    private sealed class LogContext36
    {
        public OracleDatabase Owner;
        public string First;
        public string Second;
        public string Third;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqg(Error, First);
        }

        internal void Log3()
        {
            spkmkl.fnmpqq(Error, Second);
        }

        internal void Log4()
        {
            // Second and Third both go to fnmpqq, so this holder can carry two separate strings
            // for that same method and choose one by calling Log3 or Log4.
            spkmkl.fnmpqq(Error, Third);
        }
    }

    /// <summary>
    /// Single-method holder whose First goes to fnmpqv. LogContext40 has the identical shape.
    /// </summary>
    private sealed class LogContext37
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqv(Error, First);
        }
    }

    private sealed class LogContext38
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqv(Error, First);
        }
    }

    /// <summary>
    /// Same fields and calls as LogContext38. Owner is needed only by Log1.
    /// </summary>
    private sealed class LogContext39
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqv(Error, First);
        }
    }

    private sealed class LogContext40
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqv(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqv and Log2 sends Second to fnmpqi. LogContext42 has the identical
    /// shape.
    /// </summary>
    private sealed class LogContext41
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqv(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqi(Error, Second);
        }
    }

    private sealed class LogContext42
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqv(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqi(Error, Second);
        }
    }

    private sealed class LogContext43
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqw(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqx and Log2 sends Second to fnmpqw. The fields are not shared
    /// between the methods.
    /// </summary>
    private sealed class LogContext44
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqx(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqw(Error, Second);
        }
    }

    /// <summary>
    /// Both methods send the same First, to fnmpqx and fnmpqy respectively.
    /// </summary>
    private sealed class LogContext45
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqx(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqy(Error, First);
        }
    }

    /// <summary>
    /// Single-method holder for fnmpqx. LogContext47 and LogContext48 have the identical shape.
    /// </summary>
    private sealed class LogContext46
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqx(Error, First);
        }
    }

    private sealed class LogContext47
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqx(Error, First);
        }
    }

    private sealed class LogContext48
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqx(Error, First);
        }
    }

    /// <summary>
    /// Log1 reports Owner's formatted value and Log2 sends First to fnmpqx.
    /// </summary>
    private sealed class LogContext49
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqx(Error, First);
        }
    }

    private sealed class LogContext50
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmprb(Error, First);
        }
    }

    /// <summary>
    /// Both methods send the same First, to fnmprb and fnmprc respectively.
    /// </summary>
    private sealed class LogContext51
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprb(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmprc(Error, First);
        }
    }

    /// <summary>
    /// Same fields and calls as LogContext50: Owner for fnmprf and First for fnmprb.
    /// </summary>
    private sealed class LogContext52
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmprb(Error, First);
        }
    }

    /// <summary>
    /// Single-method holder for fnmprb. LogContext54 has the identical shape.
    /// </summary>
    private sealed class LogContext53
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprb(Error, First);
        }
    }

    private sealed class LogContext54
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprb(Error, First);
        }
    }

    /// <summary>
    /// Three methods read three different values: Owner for fnmprf, First for fnmpqq and Second for
    /// fnmprb. LogContext56 repeats this shape exactly.
    /// </summary>
    private sealed class LogContext55
    {
        public OracleDatabase Owner;
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log3()
        {
            spkmkl.fnmprb(Error, Second);
        }
    }

    private sealed class LogContext56
    {
        public OracleDatabase Owner;
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log3()
        {
            spkmkl.fnmprb(Error, Second);
        }
    }

    private sealed class LogContext57
    {
        public OracleDatabase Owner;
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqm and Log2 sends Second to fnmpqp.
    /// </summary>
    private sealed class LogContext58
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqm(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqp(Error, Second);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmpqq and Log2 sends Second to fnmpqu.
    /// </summary>
    private sealed class LogContext59
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqq(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqu(Error, Second);
        }
    }

    /// <summary>
    /// Single-method holder whose First goes to fnmpqo. LogContext61 does the same with fnmpqt.
    /// </summary>
    private sealed class LogContext60
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqo(Error, First);
        }
    }

    private sealed class LogContext61
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpqt(Error, First);
        }
    }

    /// <summary>
    /// Declares Owner after First, but the methods read fields by name, so declaration order has no
    /// effect. Log1 sends First to fnmpre and Log2 reports Owner's formatted value.
    /// </summary>
    private sealed class LogContext62
    {
        public string First;
        public OracleDatabase Owner;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpre(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Sends First straight to fnmprf, the method that the Owner-based holders feed with a
    /// formatted owner value.
    /// </summary>
    private sealed class LogContext63
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, First);
        }
    }

    /// <summary>
    /// fnmprf is reached two ways here: Log1 passes the caller-supplied First, and Log3 passes the
    /// value read from Owner. Log2 sends Second to fnmpre.
    /// </summary>
    private sealed class LogContext64
    {
        public string First;
        public string Second;
        public OracleDatabase Owner;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpre(Error, Second);
        }

        internal void Log3()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Like LogContext64 without the fnmpre call. Log1 needs First and Log2 needs Owner.
    /// </summary>
    private sealed class LogContext65
    {
        public string First;
        public OracleDatabase Owner;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmprf(Error, Owner.vdxwjy.rfunfy.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Log1 and Log2 each send one string to fnmprf, while Log3 sends both strings to fnmprg.
    /// </summary>
    private sealed class LogContext66
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmprf(Error, Second);
        }

        internal void Log3()
        {
            // Passes Second before First. With First "X" and Second "Y", fnmprg receives Error,
            // "Y", "X", so swapping the assignments swaps the slots.
            spkmkl.fnmprg(Error, Second, First);
        }
    }

    private sealed class LogContext67
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            // Keeps declared order, unlike LogContext66.Log3: First fills the first text slot of
            // fnmprh and Second the next.
            spkmkl.fnmprh(Error, First, Second);
        }
    }

    private sealed class LogContext68
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmpri(Error, First);
        }
    }

    /// <summary>
    /// Log1 sends First to fnmprj and Log2 sends Second to fnmpri. LogContext68 and LogContext70
    /// each hold just one of these calls.
    /// </summary>
    private sealed class LogContext69
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprj(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpri(Error, Second);
        }
    }

    private sealed class LogContext70
    {
        public string First;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprj(Error, First);
        }
    }

    /// <summary>
    /// Only Log1 reads First. Log2 through Log7 each send Second to a different spkmkl method, so
    /// one assignment of Second lets the caller route the same text to any of six methods.
    /// </summary>
    private sealed class LogContext71
    {
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            spkmkl.fnmprf(Error, First);
        }

        internal void Log2()
        {
            spkmkl.fnmpqq(Error, Second);
        }

        internal void Log3()
        {
            spkmkl.fnmpqm(Error, Second);
        }

        internal void Log4()
        {
            spkmkl.fnmppr(Error, Second);
        }

        internal void Log5()
        {
            // Sends Second to fnmprf, the same method Log1 feeds with First, so the choice between
            // Log1 and Log5 picks which stored string that method receives.
            spkmkl.fnmprf(Error, Second);
        }

        internal void Log6()
        {
            spkmkl.fnmprj(Error, Second);
        }

        internal void Log7()
        {
            spkmkl.fnmprx(Error, Second);
        }
    }

    private sealed partial class LogContext72
    {
        /// <summary>
        /// Second is declared but no method in this holder reads it. Only First and Error reach
        /// spkmkl.
        /// </summary>
        public string First;
        public string Second;
        public Exception Error;

        internal void Log1()
        {
            // Sends First to fnmprf, matching LogContext63.Log1.
            spkmkl.fnmprf(Error, First);
        }
    }
}
