/*
 * Holds the per-attribute metadata read from model info files, along with the possible values an
 * attribute can take. Each value keeps captions per language through ModelInfoItem.
 * ModelInfoConfig.LoadConfig fills these objects, and callers later read captions by key and
 * language.
 */
namespace RaltaDor.IceNet.Domain.Analytics.DataVisualization.ModelInfo
{
    #region Using ...

    using System.Collections.Generic;


    using RaltaDor.IceNet.Core;
    using RaltaDor.IceNet.Sdk.Implementation;
    using RaltaDor.IceNet.Sdk.Utils;
    using RaltaDor.IceNet.Sdk;

    #endregion

    #region ModelInfoAttributeDictionary ...

    public class ModelInfoAttributeDictionary : Dictionary<string, ModelInfoAttribute>
    {

    }

    #endregion

    #region ModelInfoAttribute ...

    public class ModelInfoAttribute : ModelInfoItem
    {
        #region Fields ...

        /// <summary>
        /// Of these fields, ModelInfoConfig.LoadConfig sets only Order, IsReadOnly, IsHidden and
        /// Section. The other flags keep their defaults unless set elsewhere.
        /// </summary>
        public int Order;
        public bool IsRelationAttr;
        public bool IsReadOnly;
        public bool IsNeverReadOnly;
        public bool IsHidden;
        public bool IsFile;
        public bool IsAlwaysReadOnly;
        public bool HasLine;
        public string Section;
        public string Heading;
        public bool IsKey;

        /// <summary>
        /// Keyed by value name and created lazily on first use.
        /// </summary>
        private ModelInfoAttrValueDictionary m_dctPossibleValues; 

        #endregion
        #region Methods ...

        /// <summary>
        /// Returns the value for the key, creating it if needed. Only the call that creates the
        /// entry records a caption, so a later call with another language returns the entry without
        /// adding that language's caption.
        /// </summary>
        public ModelInfoAttrValue TryAddPossibleValue(string key, string language, string caption)
        {
            ModelInfoAttrValue pAttrValue = null;

            if (m_dctPossibleValues == null)
            {
                m_dctPossibleValues = new ModelInfoAttrValueDictionary();
            }


            if (m_dctPossibleValues.ContainsKey(key))
            {
                pAttrValue = m_dctPossibleValues[key];
            }
            else
            {
                pAttrValue = new ModelInfoAttrValue();
                pAttrValue.Name = key;
                pAttrValue.TryAddCaption(language, caption);
                m_dctPossibleValues.Add(key, pAttrValue);
            }

            return pAttrValue;
        }
        /// <summary>
        /// Returns "" for an unknown key. For a known key it uses GetCaption, which falls back to
        /// "en" and throws if neither caption exists.
        /// </summary>
        public string TryGetPossibleValue(string key, string language)
        {
            string sRes = "";

            if (m_dctPossibleValues == null)
            {
                m_dctPossibleValues = new ModelInfoAttrValueDictionary();
            }

            ModelInfoAttrValue pAttrValue;
            if(m_dctPossibleValues.TryGetValue(key, out pAttrValue))
            {
                sRes = pAttrValue.GetCaption(language);
            }

            return sRes;
        }

        #endregion

    }

    #endregion

    #region ModelInfoAttrValueDictionary ...

    public class ModelInfoAttrValueDictionary : Dictionary<string, ModelInfoAttrValue>
    {

    }

    #endregion

    #region ModelInfoAttrValue ...

    /// <summary>
    /// A possible value of an attribute, with its captions inherited from ModelInfoItem.
    /// </summary>
    public class ModelInfoAttrValue : ModelInfoItem
    {
        #region Fields ...

        public int Order;

        #endregion
        #region Methods ...

        #endregion

    }

    #endregion

}
