/*
 * Extracts the text of a document through the Windows IFilter interface loaded from query.dll,
 * which chooses a filter by file path. GetRawText loads a filter and walks its chunks, appending
 * the text of each text chunk. It releases the COM object in a finally block, even when extraction
 * throws. filterExists probes whether a filter can be loaded for a given extension.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using RaltaDor.IceNet.Sdk.Implementation;
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Runtime;

namespace RaltaDor.IceNet.Domain.Fulltext.Filter
{
	class Filter
	{
		/// <summary>
		/// Returns an HRESULT, and 0 means a filter was found and ppIUnk was set.
		/// </summary>
		[DllImport("query.dll", CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int LoadIFilter(String pwcsPath, [MarshalAs(UnmanagedType.IUnknown)] object pUnkOuter, ref IFilter ppIUnk);
		
		private static readonly ILogger s_pLog = LoggingUtils.GetLogger("ic.dm.ft");
		
		public static String GetRawText(string filename)
		{
			String strRawText = null;
			IFilter pFilter = null;

			try
			{
				StringBuilder pText = new StringBuilder();

				// A null result means no filter could be loaded; the error code is logged there
				// and an exception follows below.
				pFilter = loadIFilter(filename);

				if (pFilter != null)
				{
					STAT_CHUNK pStatChunk = new STAT_CHUNK();
					UInt32 uiChunkLength = 0;

					// No init flags and no attribute list are passed, so the filter decides which
					// chunks it emits.
					pFilter.Init(IFILTER_INIT.NONE, 0, null, ref uiChunkLength);

					int sc = pFilter.GetChunk(out pStatChunk);
					// GetChunk returns 0 while chunks remain. An unavailable embedding or link is
					// skipped; any other code, including end of chunks, ends the loop.
					while (sc == 0 || sc == unchecked((int)0x80041707) || sc == unchecked((int)0x80041708))
					{
						// Chunks of other kinds, and skipped embeddings or links, are passed over
						// without reading text.
						if (sc == 0 && pStatChunk.flags == CHUNKSTATE.CHUNK_TEXT)
						{
							UInt32 len = 65536;
							int sc2 = 0;
							while (sc2 == SUCCESSERRORS.FILTER_S_LAST_TEXT || sc2 == 0)
							{
								// GetText overwrites len with the count it wrote, so len is reset
								// to the 65536-character buffer size before every call. The inner
								// loop ends on any code other than 0 or FILTER_S_LAST_TEXT.
								len = 65536;
								StringBuilder pTextBuffer = new StringBuilder((int)len);
								sc2 = pFilter.GetText(ref len, pTextBuffer);
								if (len > 0 && pTextBuffer.Length > 0)
								{
									String body = pTextBuffer.ToString(0, Math.Min((int)len, pTextBuffer.Length));
									pText.Append(body);

									// A reported count larger than the buffer means text was cut
									// off; only the file name is logged.
									if (len > pTextBuffer.Length)
									{
										s_pLog.Warn(filename);
									}
								}
							}
						}

						sc = pFilter.GetChunk(out pStatChunk);
					}

					// ergebnis liefern
					strRawText = pText.ToString();
				}
				else throw new Exception("IFilter was not found for " + filename + " file!");
			}
			finally
			{
				// release filter reference to free memory
				if (pFilter != null) Marshal.ReleaseComObject(pFilter);
			}

			return strRawText;
		}

		private static IFilter loadIFilter(String filename)
		{
			IFilter pIFilter = null;

			int hr = LoadIFilter(filename, null, ref pIFilter);

			if (hr != 0)
			{
				s_pLog.InfoFormat("LoadIFilter returned error code [Hex={0:X}] for filename [{1}].", hr, filename);
				return null;
			}

			return pIFilter;
		}
			
		
		public static bool filterExists(String extension)
		{
			IFilter pIFilter = null;

			// The extension is passed as the path argument, so the filter is chosen from it alone.
			// Any nonzero HRESULT is logged and reported as false.
			int hr = LoadIFilter(extension, null, ref pIFilter);

			if (hr != 0)
			{
				s_pLog.InfoFormat("LoadIFilter returned error code [Hex={0:X}] for extension [{1}].", hr, extension);
				return false;
			}

			return true;
		}
	}
}
