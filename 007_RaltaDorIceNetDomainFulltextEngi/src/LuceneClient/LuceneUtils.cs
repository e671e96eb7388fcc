/*
 * Builds the text analyzer from the stop-word configuration, choosing among three cases. With stop
 * words disabled, it uses the standard analyzer with an empty stop set. With stop words enabled
 * but no words listed, it uses the standard analyzer's built-in set. With configured words, it
 * uses a stop analyzer over those words, ignoring case.
 */
using Lucene.Net.Analysis;
using Lucene.Net.Analysis.Core;
using Lucene.Net.Analysis.Standard;
using RaltaDor.IceNet.Core.Runtime;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Domain.Fulltext.Engine.LuceneClient
{
	public static class LuceneUtils
	{
        // -------------------------------------------------------------------------------------------------------

        public static Analyzer CreateAnalyzer( FulltextEngineConfig.StopWordsConfig pStopWordsConfig )
        {
            Analyzer pAnalyzer;
            if ( !pStopWordsConfig.IsEnabled ) {
                // An empty set disables stop-word removal while keeping the standard tokenizer.
                pAnalyzer = new StandardAnalyzer( LuceneVersion, Lucene.Net.Analysis.Util.CharArraySet.EMPTY_SET );
            } else {
                // A null or empty word list falls back to the StandardAnalyzer default stop words
                // instead of disabling them.
                if ( pStopWordsConfig.Words == null || pStopWordsConfig.Words.Length == 0 )
                    pAnalyzer = new StandardAnalyzer( LuceneVersion );
                else { 
                    // The true argument makes stop-word matching ignore case. This path uses
                    // StopAnalyzer instead of StandardAnalyzer, so tokenization changes too when
                    // custom words are configured.
                    pAnalyzer = new StopAnalyzer( LuceneVersion, new Lucene.Net.Analysis.Util.CharArraySet( LuceneVersion, pStopWordsConfig.Words, true ) );
                }
            }
            
            return pAnalyzer;
        }
        internal const Lucene.Net.Util.LuceneVersion LuceneVersion = Lucene.Net.Util.LuceneVersion.LUCENE_48;

        private static readonly ILogger s_pLog = LoggingUtils.GetLogger( "ic.dm.ft" );
        // -------------------------------------------------------------------------------------------------------
    }
}
