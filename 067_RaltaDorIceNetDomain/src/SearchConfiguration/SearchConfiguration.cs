/*
 * Holds the object type name and the two attribute lists of one search configuration.
 */
using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Domain.SearchConfiguration
{
    public class SearchConfiguration
    {
        private String _objectTypeName;
        private List<AttrDefSpec> _findFields;
        private List<AttrDefSpec> _resultFields;

        public SearchConfiguration(String objTypeName)
        {
            _findFields = new List<AttrDefSpec>();
            _resultFields = new List<AttrDefSpec>();

            _objectTypeName = objTypeName;
        }

        public String ObjTypeName
        {
            get { return _objectTypeName; }
        }

        /// <summary>
        /// Returns the live list, so callers such as ReadConfiguration fill it directly and share
        /// any changes.
        /// </summary>
        public List<AttrDefSpec> FindFields
        {
            get { return _findFields; }
        }

        public List<AttrDefSpec> ResultFields
        {
            get { return _resultFields; }
        }
    }

}
