/*
 * Reads one query-table column definition from an XML element. This covers the name, the caption
 * (literal or resource key), the format strings and source fields for cell text, link URL and
 * image URL, and the culture, alignment, sort field and dynamic flag. Each of the three formats
 * gets an array of (field name, optional) pairs, taken from a single FieldName attribute or from
 * child Param elements. The nested InternalSpec binds a parsed spec to a query specification by
 * turning each field name into its position in the query's field list. It throws for any name the
 * query lacks, so parsing needs no query while binding does.
 */
using System;
using System.Xml;

using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Sdk.Utils;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class QueryTableColumnSpec
    {
        /// <summary>
        /// Resource component used to look up the CaptionKey and FormatKey texts.
        /// </summary>
        private string m_textComponent = null;

        public string m_name = null;
        public string m_caption = null;
        public string m_textFormat = null; 
        /// <summary>
        /// Each pair holds a field name and whether that field is optional, in the order of the
        /// Param elements.
        /// </summary>
        public Pair<string, bool>[] m_pTextFields = null;
        public string m_urlFormat = null; 
        public Pair<string, bool>[] m_pUrlFields = null;
        public string m_imageUrlFormat = null; 
        public Pair<string, bool>[] m_pImageUrlFields = null;
        public bool m_invariantCulture = false;
        public System.Web.UI.WebControls.HorizontalAlign m_align = System.Web.UI.WebControls.HorizontalAlign.Left;        
        public string m_sortField = null;
        
        public bool m_isDynamic = false;
        public QueryTableColumnSpec(XmlElement xeColumn, string textComponent)
        {
            m_textComponent = textComponent;

            Name = XmlUtils.GetOptionalAttribute(xeColumn, "Name", "");
            Caption = XmlUtils.GetOptionalAttribute(xeColumn, "Caption", "");
            // When CaptionKey is present, its resource text replaces Caption. The bracketed key,
            // for example [colTitle], is passed as the fallback text.
            string captionKey = xeColumn.GetAttribute("CaptionKey");
            if (!String.IsNullOrEmpty(captionKey))
            {
                Caption = TextUtils.GetResourceText(m_textComponent, captionKey, "[" + captionKey + "]");
            }

            if (xeColumn["Text"] != null)
            {
                // Text
                TextFormat = getFormat(xeColumn["Text"]);
                m_pTextFields = getFormatFields(xeColumn["Text"]);
            }
            else
            {
                TextFormat = null;
                // A missing Text element leaves the format null and the field array empty, so
                // InternalSpec still has an array to iterate. The Url and ImageUrl branches below
                // do the same.
                m_pTextFields = new Pair<string, bool>[0];
            }

            if (xeColumn["Url"] != null)
            {
                // Url
                UrlFormat = getFormat(xeColumn["Url"]);
                m_pUrlFields = getFormatFields(xeColumn["Url"]);
            }
            else
            {
                UrlFormat = null;
                m_pUrlFields = new Pair<string, bool>[0];
            }

            if (xeColumn["ImageUrl"] != null)
            {
                // ImageUrl
                ImageUrlFormat = getFormat(xeColumn["ImageUrl"]);
                m_pImageUrlFields = getFormatFields(xeColumn["ImageUrl"]);
            }
            else
            {
                ImageUrlFormat = null;
                m_pImageUrlFields = new Pair<string, bool>[0];
            }

            // Invariant culture
            m_invariantCulture = XmlUtils.GetOptionalAttribute<bool>(xeColumn, "InvariantCulture",
                delegate(string s){ return Boolean.Parse(s); }, false);

            // Align
            m_align = XmlUtils.GetOptionalAttribute<System.Web.UI.WebControls.HorizontalAlign>(xeColumn, "Align",
                delegate(string s){ return CollectionUtils.ParseEnum<System.Web.UI.WebControls.HorizontalAlign>(s, false);}
              , System.Web.UI.WebControls.HorizontalAlign.Left);

            // Sort
            if (xeColumn["Sort"] != null)
            {
                // Only the Sort element's FieldName is read. An empty or missing value leaves the
                // column unsortable in InternalSpec.
                SortField = xeColumn["Sort"].GetAttribute("FieldName");
            }

            IsDynamic = XmlUtils.GetOptionalAttribute<bool>(xeColumn, "IsDynamic",
                delegate(string s) { return Boolean.Parse(s); }, false);

            // A dynamic column needs a Name because InternalSpec copies it into DynamicColumnName.
            if (IsDynamic && String.IsNullOrEmpty(Name))
                throw new ApplicationException("QueryTableControl: a non-empty 'Name' attribute is required for dynamic columns.");
        }

        public string Name
        {
            get { return m_name; }
            set { m_name = value; }
        }

        public string Caption
        {
            get { return m_caption; }
            set { m_caption = value; }
        }

        public string TextFormat
        {
            get { return m_textFormat; }
            set { m_textFormat = value; }
        }

        /// <summary>
        /// Get-only; the constructor sets the array once.
        /// </summary>
        public Pair<string, bool>[] TextFields
        {
            get { return m_pTextFields; }
        }

        public string UrlFormat
        {
            get { return m_urlFormat; }
            set { m_urlFormat = value; }
        }

        public Pair<string, bool>[] UrlFields
        {
            get { return m_pUrlFields; }
        }

        public string ImageUrlFormat
        {
            get { return m_imageUrlFormat; }
            set { m_imageUrlFormat = value; }
        }

        public Pair<string, bool>[] ImageUrlFields
        {
            get { return m_pImageUrlFields; }
        }

        public bool InvariantCulture
        {
            get { return m_invariantCulture; }
            set { m_invariantCulture = value; }
        }
        public System.Web.UI.WebControls.HorizontalAlign Align
        {
            get { return m_align; }
            set { m_align = value; }
        }
        
        public string SortField
        {
            get { return m_sortField; }
            set { m_sortField = value; }
        }
        
        public bool IsDynamic
        {
            get { return m_isDynamic; }
            set { m_isDynamic = value; }
        }

        /// <summary>
        /// A FormatKey replaces the literal Format only when its resource lookup returns non-null.
        /// Otherwise the Format attribute is used, which is "" when absent, since GetAttribute
        /// returns an empty string for a missing attribute.
        /// </summary>
        private string getFormat(XmlElement xeElement)
        {
            string sFormat = xeElement.GetAttribute("Format");
            
            if (xeElement.GetAttribute("FormatKey") != "")
            {
                string sFormatKey = TextUtils.GetResourceText(m_textComponent, xeElement.GetAttribute("FormatKey"), (string)null);
                if (sFormatKey != null)
                    sFormat = sFormatKey;
            }

            return sFormat;
        }


        /// <summary>
        /// Example: &lt;Url FieldName="Id"/&gt; gives [("Id", false)]. With no FieldName, &lt;Param
        /// FieldName="A"/&gt;&lt;Param FieldName="B" Optional="TRUE"/&gt; gives [("A", false),
        /// ("B", true)], because Optional is compared to "true" ignoring case. No Param children
        /// give an empty array.
        /// </summary>
        private Pair<string, bool>[] getFormatFields(XmlElement xeElement)
        {
            Pair<string, bool>[] pFields = null;
            if (xeElement.GetAttribute("FieldName") != "")
            {
                pFields = new Pair<string, bool>[1]
                {
                    Pair.Make(xeElement.GetAttribute("FieldName"), false)
                };
            }
            else
            {
                // The array is sized from the count of direct child Param elements and filled in
                // document order by the loop.
                pFields = new Pair<string, bool>[xeElement.SelectNodes("Param").Count];
                int i = 0;
                foreach (XmlElement xeParam in xeElement.SelectNodes("Param"))
                {
                    pFields[i] = Pair.Make(xeParam.GetAttribute("FieldName"), String.Equals(xeParam.GetAttribute("Optional"), "true", StringComparison.OrdinalIgnoreCase));
                    i ++;
                }
            }

            return pFields;
        }


        /// <summary>
        /// Copies a column spec and replaces its field names with indexes into a given query's
        /// field list, so row values can be read by position. SortFieldIndex stays -1 when the
        /// column has no sort field.
        /// </summary>
        public class InternalSpec
        {
            public int SortFieldIndex = -1;
            public string Name = null;
            public string Caption = null;
            public string TextFormat = null;
            public Pair<int, bool>[] TextFieldIndices = null;
            public string UrlFormat = null;
            public Pair<int, bool>[] UrlFieldIndices = null;
            public string ImageUrlFormat = null;
            public Pair<int, bool>[] ImageUrlFieldIndices = null;
            public bool InvariantCulture = false;
            public System.Web.UI.WebControls.HorizontalAlign Align;            
            public bool IsSortable = false;
            public string DynamicColumnName = null;
            public bool IsDynamic = false;

            public InternalSpec(QueryTableColumnSpec pColumnSpec, IQuerySpecification pQuerySpec)
            {
                Name = pColumnSpec.Name;
                Caption = pColumnSpec.Caption;
                TextFormat = pColumnSpec.TextFormat;
                TextFieldIndices = getFieldIndices(pColumnSpec.TextFields, pQuerySpec);
                UrlFormat = pColumnSpec.UrlFormat;
                UrlFieldIndices = getFieldIndices(pColumnSpec.UrlFields, pQuerySpec);
                ImageUrlFormat = pColumnSpec.ImageUrlFormat;
                ImageUrlFieldIndices = getFieldIndices(pColumnSpec.ImageUrlFields, pQuerySpec);
                InvariantCulture = pColumnSpec.InvariantCulture;
                Align = pColumnSpec.Align;
                // A null or empty sort field makes the column unsortable and skips GetFieldIndex,
                // so no exception is raised for it.
                IsSortable = (pColumnSpec.SortField != null && pColumnSpec.SortField != "");
                if (IsSortable)
                {
                    SortFieldIndex = GetFieldIndex(pQuerySpec, pColumnSpec.SortField);
                }
                IsDynamic = pColumnSpec.IsDynamic;
                // Set from Name whether or not the column is dynamic; the outer constructor
                // guarantees it is non-empty for dynamic columns.
                DynamicColumnName = pColumnSpec.Name;
            }

            private Pair<int, bool>[] getFieldIndices(Pair<string, bool>[] sFieldNames, IQuerySpecification pQuerySpec)
            {
                Pair<int, bool>[] pFieldIndices = new Pair<int, bool>[sFieldNames.Length];
                int i = 0;
                foreach (Pair<string, bool> p in sFieldNames)
                {
                    // Each index keeps its optional flag. A name the query lacks still throws
                    // here, even when it is marked optional.
                    pFieldIndices[i] = Pair.Make(GetFieldIndex(pQuerySpec, p.First), p.Second);
                    i ++;
                }
                return pFieldIndices;
            }

            
            /// <summary>
            /// Scans the field list of whichever of the three known specification types is given
            /// and returns the zero-based position of the match. The loop does not stop early, so
            /// with duplicate names the last one wins: fields [Id, Title, Title] and "Title" give
            /// 2. An unmatched name, or any other specification type, leaves -1 and throws.
            /// </summary>
            public static int GetFieldIndex(IQuerySpecification pQuerySpec, string fieldName)
            {
                int fieldIndex = -1;

                if (pQuerySpec is ExpandQuerySpecification)
                {
                    int j = 0;
                    foreach (ExpandField ef in ((ExpandQuerySpecification)pQuerySpec).Fields)
                    {
                        if (ef.Name == fieldName)
                            fieldIndex = j;
                        j++;
                    }
                }
                else if (pQuerySpec is JoinQuerySpecification)
                {
                    int j = 0;
                    foreach (JoinField jf in ((JoinQuerySpecification)pQuerySpec).Fields)
                    {
                        if (jf.Name == fieldName)
                            fieldIndex = j;
                        j++;
                    }
                }
                else if (pQuerySpec is FindQuerySpecification)
                {
                    int j = 0;
                    foreach (FindField jf in ((FindQuerySpecification)pQuerySpec).Fields)
                    {
                        if (jf.Name == fieldName)
                            fieldIndex = j;
                        j++;
                    }
                }

                if (fieldIndex == -1)
                    throw new ApplicationException("QueryTableColumnSpec.GetFieldIndex error: [" + fieldName + "] is not a valid field name");

                return fieldIndex;
            }

        }
    }
}
