/*
 * Design-time collection editor whose add command offers bread crumb items and separators, instead
 * of only the collection's single declared item type.
 */
using System;
using System.ComponentModel.Design;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.UI.Editors
{
    public class BreadCrumbItemEditor : CollectionEditor
    {
        Type[] itemTypes;

        public BreadCrumbItemEditor(Type type) : base(type)
        {
            itemTypes = new Type[] { typeof(BreadCrumbItem), typeof(BreadCrumbSeparator) };
        }

        protected override Type[] CreateNewItemTypes()
        {
            return itemTypes;
        }
    }
}
