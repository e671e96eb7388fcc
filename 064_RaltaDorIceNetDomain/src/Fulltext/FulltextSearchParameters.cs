/*
 * Query settings for FulltextIndex.Search. The constructor sets the paging and preview defaults,
 * and FulltextIndex copies every property to the service form.
 */
using System.Linq.Expressions;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Domain.Fulltext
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
        public string[] ObjTypes { get; set; }
        public string[] Memberships { get; set; }

        /// <summary>
        /// Defaults to the first page of 20 results with no preview, and to 3 fragments of length
        /// 100 if preview is turned on. ObjTypes and Memberships stay null.
        /// </summary>
        public FulltextSearchParameters(string queryString)
        {
            this.QueryString = queryString;
            this.RequestPreview = false;
            this.FragmentsCount = 3;
            this.FragmentLength = 100;
            this.Offset = 0;
            this.MaxResults = 20;
        }
    }
}
