/*
 * Carries one search request: the query, paging by offset and result limit, and the preview
 * settings. The constructor defaults to no preview, one fragment of 200 characters and offset 0,
 * while MaxResults stays 0 and UserName stays null until they are set.
 */
using System;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public class FulltextSearchParameters
    {
        #region properties

        public String QueryString { get; set; }
        public int Offset { get; set; }
        public int MaxResults { get; set; }
        public bool RequestPreview { get; set; }
        public int FragmentLenght { get; set; }
        public int FragmentsCount { get; set; }
        public String UserName { get; set; }
        #endregion

        #region constructor

        public FulltextSearchParameters(String queryString)
        {
            QueryString = queryString;
            RequestPreview = false;
            FragmentsCount = 1;
            FragmentLenght = 200;
            Offset = 0;
        }

        #endregion
    }
}
