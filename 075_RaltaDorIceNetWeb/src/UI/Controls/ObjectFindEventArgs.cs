using System;
using RaltaDor.IceNet.Core.Database.Query;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    /// <summary>
    /// The object find event arguments.
    /// </summary>
    public class ObjectFindEventArgs
    {
        /// <summary>
        /// The m row.
        /// </summary>
        private DbTableRow m_row;

        /// <summary>
        /// The m fieldtype.
        /// </summary>
        private FindFieldType m_fieldtype;

        /// <summary>
        /// The m fieldvalue.
        /// </summary>
        private Object m_fieldvalue;

        /// <summary>
        /// The m url.
        /// </summary>
        private String m_url;

        /// <summary>
        /// The m imgurl.
        /// </summary>
        private String m_imgurl;

        /// <summary>
        /// The m hidden.
        /// </summary>
        private Boolean m_hidden;

        /// <summary>
        /// The m name.
        /// </summary>
        private String m_name;

        /// <summary>
        /// The m javascript.
        /// </summary>
        private JavaScriptEventItemCollection m_javascript;

        /// <summary>
        /// The m text.
        /// </summary>
        private string m_text;

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectFindEventArgs"/> class.
        /// </summary>
        /// <param name="pFindFieldType">
        /// The p find field type.
        /// </param>
        /// <param name="fieldName">
        /// The field name.
        /// </param>
        /// <param name="findFieldValue">
        /// The find field value.
        /// </param>
        /// <param name="text">
        /// The text.
        /// </param>
        /// <param name="pRow">
        /// The p row.
        /// </param>
        public ObjectFindEventArgs(FindFieldType pFindFieldType, string fieldName, object findFieldValue, string text, DbTableRow pRow)
        {
            // Url, image url and hidden flag are not set here; they start as null, null and false
            // until a handler fills them.
            m_fieldtype = pFindFieldType;
            m_fieldvalue = findFieldValue;
            m_text = text;
            m_row = pRow;
            m_name = fieldName;
            // The collection is created here and the property has no setter, so handlers only add
            // to this instance and it is never null.
            m_javascript = new JavaScriptEventItemCollection();
        }

        /// <summary>
        /// Gets or sets the row.
        /// </summary>
        public DbTableRow Row
        {
            get
            {
                return m_row;
            }

            // Replacing the row lets a handler point the field at another record; nothing here
            // checks it against the name or value.
            set
            {
                m_row = value;
            }
        }

        /// <summary>
        /// Gets or sets the field type.
        /// </summary>
        public FindFieldType FieldType
        {
            get
            {
                return m_fieldtype;
            }

            set
            {
                m_fieldtype = value;
            }
        }

        /// <summary>
        /// Gets or sets the find field value.
        /// </summary>
        public object FindFieldValue
        {
            get
            {
                return m_fieldvalue;
            }

            // The value is kept as given, including null; the text is stored apart, so setting one
            // does not update the other.
            set
            {
                m_fieldvalue = value;
            }
        }

        /// <summary>
        /// Gets or sets the navigate url.
        /// </summary>
        public string NavigateUrl
        {
            get
            {
                return m_url;
            }

            set
            {
                this.m_url = value;
            }
        }

        /// <summary>
        /// Gets or sets the img url.
        /// </summary>
        public string ImgUrl
        {
            get
            {
                return m_imgurl;
            }

            set
            {
                this.m_imgurl = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether is hidden.
        /// </summary>
        public bool IsHidden
        {
            get
            {
                return m_hidden;
            }

            set
            {
                this.m_hidden = value;
            }
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }

            set
            {
                this.m_name = value;
            }
        }

        /// <summary>
        /// Gets the java script event items.
        /// </summary>
        public JavaScriptEventItemCollection JavaScriptEventItems
        {
            get
            {
                return this.m_javascript;
            }
        }

        /// <summary>
        /// Gets or sets the text.
        /// </summary>
        public string Text
        {
            get
            {
                return m_text;
            }

            set
            {
                this.m_text = value;
            }
        }
    }
}
