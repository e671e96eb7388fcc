/*
 * Defines small private holder classes nested in CommandDatabase. Each holds an Exception, one to
 * three strings, and sometimes a CommandDatabase, and its parameterless methods forward those
 * values to a numbered ErrorLog write method. No holder computes anything: each method reads its
 * fields when it runs and makes exactly one ErrorLog call, so a caller must fill the fields before
 * calling a report method. Holders with a Database field can also report the server version read
 * from that instance's serverInfo, formatted with the invariant culture. Several holders have
 * identical fields and targets but are still separate types.
 */
using System;
using System.Globalization;

public partial class CommandDatabase : RaltaDor.IceNet.Core.Database.Implementation.IDatabase, RaltaDor.IceNet.Core.Database.Query.ICommandFactory
{
    private sealed partial class ErrorLogCapture52
    {
        /// <summary>
        /// Error and Message are read when Report runs, not when the object is created, so any
        /// change made to them beforehand is what gets logged.
        /// </summary>
        internal void Report()
        {
            ErrorLog.Write05(Error, Message);
        }
    }

    /// <summary>
    /// Primary can go to either Write09 or Write10 depending on which method is called, while
    /// Secondary always goes to Write21. In every call, Error is the first argument.
    /// </summary>
    private sealed class ErrorScope02
    {
        /// <summary>
        /// One assignment of Primary serves both ReportPrimaryWarning and ReportPrimaryDetail, so
        /// the two can log the same text without setting it again.
        /// </summary>
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimaryWarning()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportPrimaryDetail()
        {
            ErrorLog.Write10(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write21(Error, Secondary);
        }
    }

    /// <summary>
    /// Primary goes to Write09 as it does in ErrorScope02, but the second method targets Write11
    /// instead of Write10, and there is no Secondary.
    /// </summary>
    private sealed class ErrorScope03
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimaryWarning()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportPrimaryDetail()
        {
            ErrorLog.Write11(Error, Primary);
        }
    }

    /// <summary>
    /// Carries three strings plus the owning database. Secondary and Tertiary both go to Write09,
    /// so which text that writer receives depends only on which method is called.
    /// </summary>
    private sealed class ErrorScope04
    {
        /// <summary>
        /// Must be set before ReportDatabaseVersion runs, because a null value throws
        /// NullReferenceException there instead of logging. The other three methods never read it.
        /// </summary>
        public CommandDatabase Database;
        public string Primary;
        public string Secondary;
        public string Tertiary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            // Version is read at call time, so it reflects serverInfo at the moment of the report.
            // The invariant culture makes the text independent of the current thread's culture;
            // for example, a number formats the same even under a culture that uses a comma as its
            // decimal separator.
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write03(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write09(Error, Secondary);
        }

        internal void ReportTertiary()
        {
            ErrorLog.Write09(Error, Tertiary);
        }
    }

    /// <summary>
    /// Holds a single string routed to Write14, with the same fields and target as ErrorScope08.
    /// </summary>
    private sealed class ErrorScope05
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }
    }

    /// <summary>
    /// Fields and calls match ErrorScope07 exactly: version to Write21 and Primary to Write14.
    /// Because they are separate types, a change to one does not carry over to the other.
    /// </summary>
    private sealed class ErrorScope06
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        /// <summary>
        /// Throws if Database or its serverInfo is null when called, since neither is checked
        /// before the dereference.
        /// </summary>
        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }
    }

    private sealed class ErrorScope07
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }
    }

    private sealed class ErrorScope08
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }
    }

    /// <summary>
    /// Sends Primary to Write14 and Secondary to Write04, matching ErrorScope10 field for field.
    /// </summary>
    private sealed class ErrorScope09
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write04(Error, Secondary);
        }
    }

    private sealed class ErrorScope10
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write14(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write04(Error, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write15.
    /// </summary>
    private sealed class ErrorScope11
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write15(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write16, and Secondary goes to Write15, the writer ErrorScope11 uses for its
    /// Primary.
    /// </summary>
    private sealed class ErrorScope12
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write15(Error, Secondary);
        }
    }

    /// <summary>
    /// The same Primary reaches Write16 or Write17 depending on the method chosen, so one
    /// assignment feeds either writer.
    /// </summary>
    private sealed class ErrorScope13
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }

        internal void ReportPrimaryAlternate()
        {
            ErrorLog.Write17(Error, Primary);
        }
    }

    /// <summary>
    /// ErrorScope14, ErrorScope15 and ErrorScope16 are identical in fields and target, all sending
    /// Primary to Write16.
    /// </summary>
    private sealed class ErrorScope14
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }
    }

    private sealed class ErrorScope15
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }
    }

    private sealed class ErrorScope16
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }
    }

    /// <summary>
    /// Pairs a Write16 report of Primary with the shared Write21 version report. ErrorScope18 has
    /// the same shape but sends Primary to Write18.
    /// </summary>
    private sealed class ErrorScope17
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write16(Error, Primary);
        }
    }

    /// <summary>
    /// Same layout as ErrorScope20: version to Write21 and Primary to Write18.
    /// </summary>
    private sealed class ErrorScope18
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }
    }

    /// <summary>
    /// The same Primary reaches Write18 or Write19 depending on the method chosen.
    /// </summary>
    private sealed class ErrorScope19
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }

        internal void ReportPrimaryAlternate()
        {
            ErrorLog.Write19(Error, Primary);
        }
    }

    private sealed class ErrorScope20
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }
    }

    /// <summary>
    /// ErrorScope21, ErrorScope22 and ErrorScope26 each send a single Primary to Write18.
    /// </summary>
    private sealed class ErrorScope21
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }
    }

    private sealed class ErrorScope22
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }
    }

    /// <summary>
    /// Matches ErrorScope24 exactly: Primary to Write09, Secondary to Write18, and the version to
    /// Write21 through Database.
    /// </summary>
    private sealed class ErrorScope23
    {
        public CommandDatabase Database;
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write18(Error, Secondary);
        }
    }

    private sealed class ErrorScope24
    {
        public CommandDatabase Database;
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write18(Error, Secondary);
        }
    }

    /// <summary>
    /// Like ErrorScope23 without Secondary, reporting only Primary to Write09 or the version to
    /// Write21.
    /// </summary>
    private sealed class ErrorScope25
    {
        public CommandDatabase Database;
        public string Primary;
        public Exception Error;

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }

        internal void ReportPrimary()
        {
            ErrorLog.Write09(Error, Primary);
        }
    }

    private sealed class ErrorScope26
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write18(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write06 and Secondary to Write08, each in its own method.
    /// </summary>
    private sealed class ErrorScope27
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write06(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write08(Error, Secondary);
        }
    }

    /// <summary>
    /// Primary goes to Write09 and Secondary to Write13.
    /// </summary>
    private sealed class ErrorScope28
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write13(Error, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write07.
    /// </summary>
    private sealed class ErrorScope29
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write07(Error, Primary);
        }
    }

    /// <summary>
    /// Routes its only string to Write12.
    /// </summary>
    private sealed class ErrorScope30
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write12(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write20, while the version goes to Write21, so the two methods reach
    /// different writers.
    /// </summary>
    private sealed class ErrorScope31
    {
        public string Primary;
        public CommandDatabase Database;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write20(Error, Primary);
        }

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Sends Primary to Write21, the same writer the version reports use in other holders.
    /// </summary>
    private sealed class ErrorScope32
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }
    }

    /// <summary>
    /// Primary and the version both go to Write21, so those two reports differ only in their text.
    /// Secondary goes to Write20.
    /// </summary>
    private sealed class ErrorScope33
    {
        public string Primary;
        public string Secondary;
        public CommandDatabase Database;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write20(Error, Secondary);
        }

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Like ErrorScope33 without Secondary: both Primary and the version go to Write21.
    /// </summary>
    private sealed class ErrorScope34
    {
        public string Primary;
        public CommandDatabase Database;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportDatabaseVersion()
        {
            ErrorLog.Write21(Error, Database.serverInfo.Version.ToString(CultureInfo.InvariantCulture));
        }
    }

    /// <summary>
    /// Each string can go to Write21 on its own, or both can go together to Write22 through
    /// ReportBoth.
    /// </summary>
    private sealed class ErrorScope35
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write21(Error, Secondary);
        }

        internal void ReportBoth()
        {
            // Secondary is passed before Primary. Swapping the two fields' values changes which
            // text lands in each of Write22's positions.
            ErrorLog.Write22(Error, Secondary, Primary);
        }
    }

    /// <summary>
    /// Holds no single-field method, only the combined call.
    /// </summary>
    private sealed class ErrorScope36
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportBoth()
        {
            // Passes Primary first and Secondary second, the opposite order from
            // ErrorScope35.ReportBoth.
            ErrorLog.Write23(Error, Primary, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write24.
    /// </summary>
    private sealed class ErrorScope37
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write24(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write25, and Secondary goes to Write24, the writer ErrorScope37 uses for its
    /// Primary.
    /// </summary>
    private sealed class ErrorScope38
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write25(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write24(Error, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write25.
    /// </summary>
    private sealed class ErrorScope39
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write25(Error, Primary);
        }
    }

    /// <summary>
    /// Identical to ErrorScope41. Primary has one route, to Write21, while Secondary has six:
    /// Write09, Write06, Write01, Write21, Write25 and Write35. Choosing the method chooses the
    /// writer while the text stays the same.
    /// </summary>
    private sealed class ErrorScope40
    {
        /// <summary>
        /// Only ReportPrimary reads this field. Every other method in the class ignores it.
        /// </summary>
        public string Primary;
        /// <summary>
        /// Read by six methods, so a single assignment is enough for any of those reports.
        /// </summary>
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondaryWarning()
        {
            ErrorLog.Write09(Error, Secondary);
        }

        internal void ReportSecondaryDetail()
        {
            ErrorLog.Write06(Error, Secondary);
        }

        internal void ReportSecondaryCode()
        {
            ErrorLog.Write01(Error, Secondary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write21(Error, Secondary);
        }

        internal void ReportSecondaryCount()
        {
            ErrorLog.Write25(Error, Secondary);
        }

        internal void ReportSecondaryState()
        {
            ErrorLog.Write35(Error, Secondary);
        }
    }

    /// <summary>
    /// Same seven methods and targets as ErrorScope40, so an edit to one class must be repeated in
    /// the other to keep them aligned.
    /// </summary>
    private sealed class ErrorScope41
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondaryWarning()
        {
            ErrorLog.Write09(Error, Secondary);
        }

        internal void ReportSecondaryDetail()
        {
            ErrorLog.Write06(Error, Secondary);
        }

        internal void ReportSecondaryCode()
        {
            ErrorLog.Write01(Error, Secondary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write21(Error, Secondary);
        }

        internal void ReportSecondaryCount()
        {
            ErrorLog.Write25(Error, Secondary);
        }

        internal void ReportSecondaryState()
        {
            ErrorLog.Write35(Error, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write26.
    /// </summary>
    private sealed class ErrorScope42
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write26(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write27, and Secondary goes to Write26, the writer ErrorScope42 uses for its
    /// Primary.
    /// </summary>
    private sealed class ErrorScope43
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write27(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write26(Error, Secondary);
        }
    }

    /// <summary>
    /// Routes its only string to Write27.
    /// </summary>
    private sealed class ErrorScope44
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write27(Error, Primary);
        }
    }

    /// <summary>
    /// Primary goes to Write09 and Secondary to Write02.
    /// </summary>
    private sealed class ErrorScope45
    {
        public string Primary;
        public string Secondary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write09(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write02(Error, Secondary);
        }
    }

    /// <summary>
    /// Has three single-string methods (Primary to Write21, Secondary to Write27, Tertiary to
    /// Write09, Write06 or Write35) and three methods that pass all three strings together to
    /// Write29, Write31 or Write33.
    /// </summary>
    private sealed class ErrorScope46
    {
        public string Primary;
        public string Secondary;
        public string Tertiary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write27(Error, Secondary);
        }

        internal void ReportTertiary()
        {
            ErrorLog.Write09(Error, Tertiary);
        }

        internal void ReportTertiaryWarning()
        {
            ErrorLog.Write06(Error, Tertiary);
        }

        internal void ReportTertiaryDetail()
        {
            ErrorLog.Write35(Error, Tertiary);
        }

        internal void ReportAll()
        {
            // The argument order is Secondary, Tertiary, Primary, not declaration order, and it is
            // the same in all three combined calls.
            ErrorLog.Write29(Error, Secondary, Tertiary, Primary);
        }

        internal void ReportAllWarning()
        {
            ErrorLog.Write31(Error, Secondary, Tertiary, Primary);
        }

        internal void ReportAllDetail()
        {
            ErrorLog.Write33(Error, Secondary, Tertiary, Primary);
        }
    }

    /// <summary>
    /// Matches ErrorScope46 in every single-string method. The combined calls differ, going to
    /// Write28, Write30 and Write32 instead.
    /// </summary>
    private sealed class ErrorScope47
    {
        public string Primary;
        public string Secondary;
        public string Tertiary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write21(Error, Primary);
        }

        internal void ReportSecondary()
        {
            ErrorLog.Write27(Error, Secondary);
        }

        internal void ReportTertiary()
        {
            ErrorLog.Write09(Error, Tertiary);
        }

        internal void ReportTertiaryWarning()
        {
            ErrorLog.Write06(Error, Tertiary);
        }

        internal void ReportTertiaryDetail()
        {
            ErrorLog.Write35(Error, Tertiary);
        }

        internal void ReportAll()
        {
            // Uses the same Secondary, Tertiary, Primary order as ErrorScope46 so the two classes
            // line up position by position.
            ErrorLog.Write28(Error, Secondary, Tertiary, Primary);
        }

        internal void ReportAllWarning()
        {
            ErrorLog.Write30(Error, Secondary, Tertiary, Primary);
        }

        internal void ReportAllDetail()
        {
            ErrorLog.Write32(Error, Secondary, Tertiary, Primary);
        }
    }

    /// <summary>
    /// Routes its only string to Write34.
    /// </summary>
    private sealed class ErrorScope48
    {
        public string Primary;
        public Exception Error;

        internal void ReportPrimary()
        {
            ErrorLog.Write34(Error, Primary);
        }
    }

    private sealed partial class ErrorScope49
    {
        /// <summary>
        /// Same field layout as ErrorScope09 and ErrorScope10: two strings and the exception.
        /// </summary>
        public string Primary;
        public string Secondary;
        public Exception Error;
    }
}
