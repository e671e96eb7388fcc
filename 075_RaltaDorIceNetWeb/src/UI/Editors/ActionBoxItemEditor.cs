/*
 * Design-time collection editor that offers four action box item types when adding entries,
 * instead of only the collection's declared item type.
 */
using System;
using System.ComponentModel.Design;
using RaltaDor.IceNet.Web.UI.Controls;

namespace RaltaDor.IceNet.Web.UI.Editors
{
    public class ActionBoxItemEditor : CollectionEditor
    {
        Type[] itemTypes;

        public ActionBoxItemEditor(Type type) : base(type)
        {
            itemTypes = new Type[] { typeof(ActionBoxItem), typeof(ActionBoxPostBackItem), typeof(ActionBoxSeparatorItem), typeof(ActionBoxDropDownItem) };
        }

        /// <summary>
        /// Returns the array built in the constructor on every call.
        /// </summary>
        protected override Type[] CreateNewItemTypes()
        {
            return itemTypes;
        }
    }
}
