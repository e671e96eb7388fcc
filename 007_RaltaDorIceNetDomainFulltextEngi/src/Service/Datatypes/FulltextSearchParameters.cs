/*
 * Input to LuceneSearch.Search: query text, optional escaping, paging, preview fragment settings,
 * and type and membership filters. By default it returns the first 20 hits with no preview.
 */
namespace RaltaDor.IceNet.Domain.Fulltext.Engine.Service.Datatypes
{
    public class FulltextSearchParameters
    {
        public string QueryString { get; set; }
        public bool EscapeQueryString { get; set; }

        public int Offset { get; set; }
        public int MaxResults { get; set; }

        public bool RequestPreview { get; set; }
        public int FragmentLength { get; set; }
        public int FragmentsCount { get; set; }

        /// <summary>
        /// A null or empty array applies no filter. When several values are given, a hit needs to
        /// match only one of them.
        /// </summary>
        public string[] ObjTypes { get; set; }
        public string[] Memberships { get; set; }

        public FulltextSearchParameters() : this("") { }
        public FulltextSearchParameters(string queryString)
        {
            QueryString = queryString;

            RequestPreview = false;
            FragmentsCount = 3;
            FragmentLength = 100;

            Offset = 0;
            MaxResults = 20;
        }
    }
}
