/*
 * Collects text written in pieces and logs it one line at a time. Write appends to a shared
 * buffer, and each WriteLine puts the buffered text in front of its own text, clears the buffer
 * and logs the whole line at Info level. TextWriterImpl forwards TextWriter calls to the same
 * static methods, so code that expects a TextWriter fills the same buffer.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Test;

public static class OutputText
{
    internal class TextWriterImpl : TextWriter
    {
        public override Encoding Encoding => Encoding.UTF8;

        public override void Write(char pValue)
        {
            OutputText.Write(pValue.ToString());
        }

        public override void Write(string pValue)
        {
            OutputText.Write(pValue);
        }

        public override void WriteLine(string pValue)
        {
            OutputText.WriteLine(pValue);
        }

        public override void WriteLine()
        {
            OutputText.WriteLine();
        }
    }

    private static readonly ILogger s_textLogger = LoggingUtils.GetLogger("ic.ts");

    private static readonly TextWriter s_textWriter = new TextWriterImpl();

    /// <summary>
    /// Shared by all threads and touched only while m_sbLock is held.
    /// </summary>
    private static readonly StringBuilder s_sb = new StringBuilder();

    private static readonly object m_sbLock = new object();

    public static TextWriter TextWriter => s_textWriter;

    public static void Write(string value)
    {
        write(value);
    }

    public static void WriteLine()
    {
        writeLine("");
    }

    public static void WriteLine(string text)
    {
        writeLine(text);
    }

    public static void WriteLine(string format, params object[] args)
    {
        writeLine(string.Format(format, args));
    }

    public static void WriteLine(object obj)
    {
        writeLine(Convert.ToString(obj, CultureInfo.InvariantCulture));
    }

    private static void write(string value)
    {
        lock (m_sbLock)
        {
            s_sb.Append(value);
        }
    }

    private static void writeLine(string text)
    {
        lock (m_sbLock)
        {
            if (s_sb.Length > 0)
            {
                // Example: Write("a"), Write("b"), WriteLine("c") logs a single line "abc";
                // clearing the buffer makes the next line start empty.
                text = s_sb.ToString() + text;
                s_sb.Clear();
            }
        }

        // Logging happens outside the lock, so other writers can append while the line is being
        // logged.
        s_textLogger.Info(text);
    }
}
