/*
 * Converts attribute data between model and UI text. The Render...Model2UI methods turn a
 * definition's unit or range, or a value, into display strings, and ParseValueUI2Model turns
 * entered text back into a model value.
 */
using System;

using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.Web.UI
{
    public interface IGuiAttrValueParsingHelper
    {
        // 2 in UI
        string RenderUnitModel2UI(IAttrDef pAttrDef);
        string RenderUnitModel2UI(IRelAttrDef pAttrDef);

        string RenderRangeModel2UI(IAttrDef pAttrDef);
        string RenderRangeModel2UI(IRelAttrDef pAttrDef);

        string RenderValueModel2UI(AttrValue sAttrValue);
        string RenderValueModel2UI(RelAttrValue sAttrValue);

        string GetSymbol(IAttrType pAttrType, object attrValue);

        // String to value
        object ParseValueUI2Model(AttrValue sOldValue, string newValueString, out bool isChanged);
        /// <summary>
        /// Parses from a definition alone, so there is no old value and no change flag.
        /// </summary>
        object ParseValueUI2Model(IAttrDef pAttrDef, string text);

        object ParseValueUI2Model(RelAttrValue sOldValue, string newValueString, out bool isChanged);
    }
}
