/*
 * Pairs a matched index item with preview fragments. Each fragment is a list of text pieces marked
 * as highlighted or not, and each fragment can report its total character length.
 */
using System;
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.FullText.Interface
{
    public class FulltextSearchResult
    {
        public FulltextIndexItem Item { get; set; }
        public List<Fragment> Preview { get; set; }

        public class TextFragmentItem
        {
            private String m_text;
            private readonly bool m_isHighlighted;

            /// <summary>
            /// A null text is rejected here, and since m_text is set nowhere else, Text is never
            /// null.
            /// </summary>
            public TextFragmentItem(String value, bool isHighlighted)
            {
                if (value == null)
                {
                    throw new Exception("Text could not be null!");
                }
                m_text = value;
                m_isHighlighted = isHighlighted;
            }

            public String Text
            {
                get { return m_text; }
            }
            public bool IsHighlighted
            {
                get { return m_isHighlighted; }
            }
        }

        public class Fragment
        {
            public List<TextFragmentItem> TextItems { get; set; }

            /// <summary>
            /// Sums the lengths of the non-null items: "ab" plus "cde" gives 5. A null list gives
            /// 0, and null entries are skipped.
            /// </summary>
            public int FragmentLenght
            {
                get
                {
                    if (TextItems == null)
                    {
                        return 0;
                    }
                    int count = 0;
                    foreach (var item in TextItems)
                    {
                        if (item != null)
                        {
                            count = count + item.Text.Length;
                        }
                    }
                    return count;
                }
            }

        }
    }
}
