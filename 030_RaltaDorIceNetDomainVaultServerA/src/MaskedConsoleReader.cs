using System;
using System.Text;

namespace RaltaDor.IceNet.Domain.VaultServer.AdminTool
{
    /// <summary>
    /// Reads a password from the console: each typed character is echoed as '*', Backspace removes
    /// the last one, Enter ends the line. Redirected input is read as a plain line.
    /// </summary>
    internal static class MaskedConsoleReader
    {
        public static string ReadLine()
        {
            if (Console.IsInputRedirected)
                return Console.ReadLine();

            var sb = new StringBuilder();
            while (true)
            {
                ConsoleKeyInfo key = Console.ReadKey(true);
                if (key.Key == ConsoleKey.Enter)
                {
                    Console.WriteLine();
                    return sb.ToString();
                }
                if (key.Key == ConsoleKey.Backspace)
                {
                    if (sb.Length > 0)
                    {
                        sb.Length--;
                        Console.Write("\b \b");
                    }
                }
                else if (key.KeyChar != '\0')
                {
                    sb.Append(key.KeyChar);
                    Console.Write('*');
                }
            }
        }
    }
}
