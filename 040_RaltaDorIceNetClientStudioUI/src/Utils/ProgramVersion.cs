/*
 * Formats an assembly's file version, read from the file at its location, as text;
 * GetVersionString joins the number and date forms.
 */
using System;
using System.Diagnostics;
using System.Reflection;

namespace RaltaDor.IceNet.Client.Studio.UI.Utils
{
    public class ProgramVersion
    {
        public static string GetVersionString(Assembly assembly)
        {
            return GetVersionNumberString(assembly) + " (" + GetVersionDateString(assembly) + ")";
        }

        public static string GetVersionNumberString(Assembly assembly)
        {
            Version v = new Version(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);
            return v.ToString(4);
        }

        public static string GetVersionDateString(Assembly assembly)
        {
            Version v = new Version(FileVersionInfo.GetVersionInfo(assembly.Location).FileVersion);
            // The build field counts days from the fixed base date, so build 10 gives ten days
            // after it.
            DateTime d = new DateTime(2000, 1, 1).AddDays(v.Build);
            // Build 0 yields the fixed label instead of a date.
            if (v.Build != 0)
                return d.ToShortDateString();
            else
                return "Development Version";
        }
    }
}
