/*
 * Extracts plain text from a file through the Windows IFilter interface loaded from query.dll.
 * GetRawText asks loadIFilter for the filter matching the file, walks its chunks with GetChunk,
 * gathers text from the text chunks with repeated GetText calls, and releases the COM object in a
 * finally block. filterExists makes the same native call with only an extension to test whether a
 * filter is available.
 */
using System;
using System.Runtime.InteropServices;

using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;


namespace RaltaDor.IceNet.Domain.FullText.Filter
{

    class Filter
    {
        /// <summary>
        /// Native entry point that finds and creates the IFilter for the given path; it returns an
        /// HRESULT, where 0 means success and the filter is written to ppIUnk.
        /// </summary>
        [DllImport( "query.dll", CharSet = CharSet.Unicode, SetLastError = true )]
        static extern int LoadIFilter( string pwcsPath, [MarshalAs( UnmanagedType.IUnknown )] object pUnkOuter, ref IFilter ppIUnk );

        /// <summary>
        /// Never returns null: when no filter can be loaded it throws, otherwise it returns the
        /// text of all text chunks joined together, possibly empty.
        /// </summary>
        public static string GetRawText( string filename )
        {

            string returnValue = null;
            IFilter filter = null;

            try
            {
                System.Text.StringBuilder textBuilder = new System.Text.StringBuilder();
                filter = loadIFilter( filename );

                if( filter != null )
                {
                    STAT_CHUNK oStat;
                    oStat = new STAT_CHUNK();
                    uint ichunk = 0;
                    // Init must come before the first GetChunk; here no flags and no attributes
                    // are requested.
                    filter.Init( IFILTER_INIT.NONE, 0, null, ref ichunk );
                    int result = filter.GetChunk( out oStat );

                    // GetChunk returns 0 while chunks remain and a nonzero code once they run out
                    // or fail, which ends the walk; chunks that are not text are skipped.
                    while( result == 0 )
                    {
                        if( oStat.flags == CHUNKSTATE.CHUNK_TEXT )
                        {
                            uint bufferSize = 65536;
                            int hr = 0;
                            // 0x00041709 - FILTER_S_LAST_TEXT
                            while( hr == 0x00041709 || hr == 0 )
                            {
                                // bufferSize is passed by ref and GetText overwrites it with the
                                // count it returns, so it is reset to the full capacity before
                                // every call.
                                bufferSize = 65536;
                                System.Text.StringBuilder buff = new System.Text.StringBuilder( ( int ) bufferSize );

                                hr = filter.GetText( ref bufferSize, buff );

                                // At most bufferSize characters are taken, capped by the builder's
                                // length; when the reported count is larger than what the builder
                                // holds, only the shorter text is kept and the file name is logged
                                // as a warning.
                                if( bufferSize > 0 && buff.Length > 0 )
                                {

                                    string bufferStr = buff.ToString( 0, Math.Min( ( int ) bufferSize, buff.Length ) );
                                    textBuilder.Append( bufferStr );

                                    if( bufferSize > (ulong)buff.Length )
                                        s_pLog.Warn( filename );
                                }

                            }//while
                        }

                        result = filter.GetChunk( out oStat );
                    }//while

                    returnValue = textBuilder.ToString();
                }
                else
                {
                    throw new Exception( "IFilter was not found for " + filename + " file!" );
                }
            }
            finally
            {
                // Runs on success and after any exception from the filter calls; in the not-found
                // branch filter is null and nothing is released.
                if( filter != null )
                    System.Runtime.InteropServices.Marshal.ReleaseComObject( filter );
            }

            return returnValue;

        }//GetRawText()

		/// <summary>
		/// Загружает IFilter для указанного файла
		/// </summary>
		/// <param name="filename">Имя файла, для которого нужно загрузить IFilter</param>
		/// <returns>Загруженный IFilter или null, если загрузить его не удалось</returns>
		private static IFilter loadIFilter( String filename )
		{
			IFilter oFilter = null;
			int hr = LoadIFilter( filename, null, ref oFilter );

			if( hr != 0 )
			{
				s_pLog.InfoFormat( "LoadIFilter returned error code [Hex={0:X}] for filename [{1}].", hr, filename );
				// Returning null rather than throwing lets GetRawText raise its own error naming
				// the file.
				return null;
			}
			else
				return oFilter;
		}

        /// <summary>
        /// Проверяет на поддержку IFilter указанного формата файлов 
        /// </summary>
        /// <param name="extension">Расширение (с точкой), для которого нужно проверить поддержку IFilter</param>
        /// <returns>true, если IFilter для указанного формата существует</returns>
		public static bool filterExists( String extension )
		{
			IFilter oFilter = null;
			// The bare extension is passed in place of a file path; a zero HRESULT is taken as
			// proof that a filter exists for it.
			int hr = LoadIFilter( extension, null, ref oFilter );

			if( hr != 0 )
			{
				s_pLog.InfoFormat( "LoadIFilter returned error code [Hex={0:X}] for extension [{1}].", hr, extension );
				return false;
			}
			else
				return true;
		}

		private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );
    }
}
