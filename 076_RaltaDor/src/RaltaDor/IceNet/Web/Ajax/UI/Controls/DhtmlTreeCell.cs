/*
 * Plain data holders for a client-rendered tree table: cells and columns describe what is shown,
 * and a command groups rows, each made of one main cell plus further cells. Apart from
 * constructors that copy their arguments into fields, the classes hold no logic, and every member
 * is a public field that callers fill directly.
 */
using System.Web.UI.WebControls;
using RaltaDor.IceNet.Web.UI;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    public class DhtmlTreeCell
    {
        public string ImageUrl;
        public string ImageAlt;
        public string NavigateUrl;
        public string Target;
        public string Text;
        public string TextCssClass;
        public string CellCssClass;

        /// <summary>
        /// Starts as an empty collection, so callers can add events to a new cell without creating
        /// one first.
        /// </summary>
        public JavaScriptEventItemCollection JavaScriptEvents = new JavaScriptEventItemCollection();
    }

    public class DhtmlTreeColumn
    {
        public string Caption;
        public string CaptionCssClass;
        public string ColumnCssClass;

        public Unit Width;
        /// <summary>
        /// These defaults stay in effect with the parameterless and the two-argument constructors;
        /// only the four-argument constructor replaces them.
        /// </summary>
        public HorizontalAlign TextAlign = HorizontalAlign.Left;
        public HorizontalAlign CaptionTextAlign = HorizontalAlign.Center;

        /// <summary>
        /// Leaves Width at the default Unit value, which is an empty unit, and Caption and both CSS
        /// classes at null.
        /// </summary>
        public DhtmlTreeColumn() { }

        /// <summary>
        /// For example, new DhtmlTreeColumn("Name", Unit.Pixel(100)) gives a 100px column with
        /// left-aligned text and a centred caption.
        /// </summary>
        public DhtmlTreeColumn(string caption, Unit sWidth) 
        {
            Caption = caption; 
            Width = sWidth;
        }

        public DhtmlTreeColumn(string caption, 
            Unit sWidth, 
            HorizontalAlign textAlign, 
            HorizontalAlign captionTextAlign)
        {
            Caption = caption;
            Width = sWidth;
            TextAlign = textAlign;
            CaptionTextAlign = captionTextAlign;
        }
    }

    public class DhtmlTreeCommand
    {
        public string Name;
        public string DivId;
        /// <summary>
        /// Null until assigned, since no constructor sets it.
        /// </summary>
        public DhtmlTreeCommandRow[] Rows;
    }

    public class DhtmlTreeCommandRow
    {
        public string FullId;
        public int PathLength;
        public DhtmlTreeMainTd FirstTd;
        public DhtmlTreeTd[] Tds;

        public bool Highlighted;

        /// <summary>
        /// Javascript to be executed when the context menu is shown for this row.
        /// </summary>
        public string OnContextMenu;
    }

    public class DhtmlTreeMainTd
    {
        public int[] Images;
        public string LastImageOnClick;
        public string innerHTML1;
        public string innerHTML2;
        public string className;
    }

    public class DhtmlTreeTd
    {
        public string innerHTML;
        public string className;

        /// <summary>
        /// Leaves both innerHTML and className null.
        /// </summary>
        public DhtmlTreeTd() { }

        public DhtmlTreeTd(string html, string cssClass)
        {
            this.innerHTML = html;
            this.className = cssClass;
        }
    }
}
