using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.FullText.Filter
{
    /// <summary>
    /// Класс предназначен для многократного использования дополнительных, внешних фильтров, для индексации определенных
    /// типов файлов (текст, PDF, ...)
    /// </summary>
    class AdditionalFilters
    {
        /// <summary>
        /// Метод позволяет вызвать фильтр, предназначенный для обработки файлов с расширением, обработка которых 
        /// требует определенных дополнительных условий (MS Word, ...)
        /// </summary>
        /// <param name="filename">имя файла</param>
        /// <returns>текст из файла</returns>
        public static string GetRawText( string filename )
        {
            filename = Path.GetFullPath( filename );
            string ext = Path.GetExtension( filename ).ToLower();
            // This throws KeyNotFoundException when no filter is configured for the lower-cased
            // extension, so ContainsFilter must be true for that extension beforehand.
            String argumentsPattern = Filters[ ext ].ArgumentsPattern;
            // The output file sits next to the input, for example "C:\d\a.pdf" plus a new GUID
            // plus ".rawtext". Parallel runs on the same file therefore never share an output
            // name.
            String filenameOut = filename + Guid.NewGuid().ToString() + ".rawtext";
            // {0} receives the full input path and {1} the output path. Any other braces in the
            // pattern make String.Format throw.
            String arguments = String.Format( argumentsPattern, filename, filenameOut );

            ProcessStartInfo startInfo = new ProcessStartInfo( Filters[ ext ].Program );
            startInfo.Arguments = arguments;
            // Устанавливаем рабочую папку равной корню диска, на котором лежит исходный загружаемый файл
            startInfo.WorkingDirectory = Path.GetPathRoot( filename );
            startInfo.RedirectStandardOutput = true;
            startInfo.RedirectStandardError = true;
            startInfo.UseShellExecute = false;

            Process p = Process.Start( startInfo );
            string pout = "";
            string perr = "";
            Thread errThread = new Thread( () => { perr = p.StandardError.ReadToEnd(); } );
            errThread.IsBackground = true;
            errThread.Start();
            pout = p.StandardOutput.ReadToEnd();
            errThread.Join();
            p.WaitForExit();
            // Only a nonzero exit code counts as failure; both redirected streams are then put
            // into the exception text.
            if( p.ExitCode != 0 )
            {
                throw new Exception( "Exit code: " + p.ExitCode + "\nStandardOutput: \n" + pout + "\nErrorOutput: \n" + perr );
            }

            string returnValue = null;
            TextReader rawTextReader = new StreamReader( filenameOut );
            returnValue = rawTextReader.ReadToEnd();
            rawTextReader.Close();

            // The temporary output file is removed only after its text has been read.
            File.Delete( filenameOut );
            return returnValue;
        }

        /// <summary>
        /// Получить Список пар расширений-фильтров
        /// </summary>
        private static Dictionary<String, FulltextServiceConfig.AdditionalFilterConfiguration> Filters
        {
            get
            {
                return FulltextServiceConfig.Settings.AdditionalFilters;
            }
        }

        /// <summary>
        /// Поддерживаем ли мы наличие этого фильтра?
        /// </summary>
        /// <param name="extension">расширение файла (с точкой)</param>
        /// <returns>поддерживаем</returns>
        internal static bool ContainsFilter( String extension )
        {
            // The lookup is case-sensitive against the configured keys, so pass the extension with
            // its dot and in the same case.
            return Filters.ContainsKey( extension );
        }

        static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );

    }//class
}//namespace RaltaDor.IceNet.Domain.FullText.Filter
