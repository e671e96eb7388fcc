using System;
using System.Collections.Generic;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI;
using RaltaDor.IceNet.Web.UI;
using RaltaDor.IceNet.Web.Utils;

namespace RaltaDor.IceNet.Web.Ajax.UI.Controls
{
    /// <summary>
    /// Klasse zum Anzeigen eines Auswahlmenüs.
    /// Im Browser wird ein HTML-Fragment mit den Spalten und den Überschriften generiert.
    /// </summary>
    public class SelectMenu
    {
        /// <summary>
        /// Pixel heights added to the running column height for each rendered element; the sums
        /// make up the estimate returned by DefaultDivHeight.
        /// </summary>
        private const int ROW_HEIGHT_LINK = 28;
        private const int ROW_HEIGHT_ITEM = 28;
        private const int ROW_HEIGHT_HEADLINE = 27;
        private const int ROW_HEIGHT_SPACER = 20;
        private const int ROW_HEIGHT_ROW = 20;

        /// <summary>
        /// Running estimate of the total height: the tallest column of each finished row, plus 20
        /// px for every AddRow separator. BeginBuild resets it to 0.
        /// </summary>
        public Unit m_sDivHeight = Unit.Pixel(0);
        public Unit m_sDivHeightUserDefined;

        public Unit ColumnWidth = Unit.Pixel(200); // in pixel.
        private Unit m_sDivWidth;
        public int m_sDivHeightRowHeight; // Höhe einer Zeile Überschrift/Link.
        public int m_sDivHeightCurrColumn; // Höhe der gerade aufgebauten Spalte.
        public int m_sDivHeightMaxColumn; // Höhe der höchsten Spalte der aktuellen Zeile.
        private HtmlTextWriter m_Writer; // Strukturierung des HTML-Codes für das Div.
        private BuildSelectActionParameters m_SelectActionParameters;
        private int m_ColumnCount = 1;
        private int m_ColumnCountMax = 1;
        private bool m_bAddHeader = false;

        internal SelectMenu(HtmlTextWriter pWriter, BuildSelectActionParameters pSelectActionParameters)
        {
            m_Writer = pWriter;
            m_SelectActionParameters = pSelectActionParameters;
        }

        /// <summary>
        /// m_bAddHeader is true while a &lt;ul&gt; is open. The end tag is written only in that
        /// case, so the writer's tag stack stays balanced.
        /// </summary>
        private void CloseUlTag()
        {
            if (m_bAddHeader)
            {
                m_bAddHeader = false;
                m_Writer.RenderEndTag(); // Schließen des Tags )</Ul>
            }
        }

        /// <summary>
        /// The &lt;ul&gt; must close before the &lt;td&gt;, because RenderEndTag always closes the
        /// most recently opened tag.
        /// </summary>
        private void CloseTd()
        {
            CloseUlTag();
            m_Writer.RenderEndTag(); // Schließen des Tags )</Td>

            // Example: columns of 56 and 84 px in one row give 84.
            m_sDivHeightMaxColumn = Math.Max(m_sDivHeightMaxColumn, m_sDivHeightCurrColumn); // Spalten müssen nicht die gleiche Größe haben deswegen wird immer die Max. benötigte Höhe gemerkt.
            m_sDivHeightCurrColumn = 0; // zurücksetzen == mit der nächsten spalte beginnen.
        }

        /// <summary>
        /// Neue Spalte.
        /// </summary>
        public void AddColumn()
        {
            // Closes the current cell and opens the next one in the same row. BeginBuild must
            // already have opened a <td>. The count sets the colspan written by the next AddRow.
            CloseTd();
            m_ColumnCount++; // Auf die nächste Spalte zuwandern und die Spaltenanzahl merken (Scrollbereich)

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Td);
        }

        /// <summary>
        /// Abstandhalter hinzufügen.
        /// </summary>
        public void AddSpacer()
        {
            // Opens a <li>, and a <ul> too if none is open. This method closes the <li> itself.
            CreateLiTagIfNeeded();

            m_sDivHeightCurrColumn += ROW_HEIGHT_SPACER;

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup_spacer");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Div); // Öffnen des Tags (<Div>

            m_Writer.RenderEndTag(); // Schließen des Tags )</Div>
            m_Writer.RenderEndTag(); // Schließen des Tags )</Li>
        }

        /// <summary>
        /// Überschrift hinzufügen.
        /// </summary>
        /// <param name="value">Überschrift der Spalte.</param>
        public void AddHeader(string value)
        {
            // Closing the list first means a header between entries splits them into separate <ul>
            // blocks. The next entry opens a new one.
            CloseUlTag();

            m_sDivHeightCurrColumn += ROW_HEIGHT_HEADLINE;

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.H5);
            m_Writer.WriteLine(StringUtils.Html(value));
            m_Writer.RenderEndTag();
        }

        /// <summary>
        /// Link hinzufügen.
        /// </summary>
        /// <param name="sHyperLinkDescription">Parameter u.A. NavigateUrl und ImageUrl.
        ///                                     e.g. (SearchPage/default.aspx?type=unit, res/icon_unit.png)</param>
        public void AddSearchPageLink(SelectMenuHyperLink sHyperLinkDescription)
        {
            CreateLiTagIfNeeded();

            m_sDivHeightCurrColumn += ROW_HEIGHT_LINK;

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup_link");
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Href, sHyperLinkDescription.NavigateUrl);
            // The target attribute and the onclick handler are added only when Target is set.
            // Otherwise the link is a plain href.
            if (sHyperLinkDescription.Target != null)
            {
                m_Writer.AddAttribute(HtmlTextWriterAttribute.Target, sHyperLinkDescription.Target);
                // Window.open() muss noch aufgerufen werden, obwohl Target gesetzt ist.
                var value = new JavaScriptEventItemCollection();

                // Every value sits inside a single-quoted JavaScript string, so each is passed
                // through JavaScriptStringEncode. The trailing "return false" stops the browser
                // from also following the href.
                value.Add(JavaScriptEvent.onClick, "window.open('" + HttpUtility.JavaScriptStringEncode(sHyperLinkDescription.NavigateUrl) + "','" + HttpUtility.JavaScriptStringEncode(sHyperLinkDescription.Target) + "','left=200,top=100,scrollbars=yes,resizable=yes,width=700,height=700'); hidePopup('" + HttpUtility.JavaScriptStringEncode(m_SelectActionParameters.SelectPanelId) + "'); return false;");
                JavaScriptEventItemAppender.Append(m_Writer, value);
            }

            m_Writer.RenderBeginTag(HtmlTextWriterTag.A);

            // The image is written before the text, so the icon comes first inside the link.
            if (sHyperLinkDescription.ImageUrl != null)
            {
                m_Writer.AddAttribute(HtmlTextWriterAttribute.Src, sHyperLinkDescription.ImageUrl);
                m_Writer.AddStyleAttribute(HtmlTextWriterStyle.BorderWidth, "0px");
                m_Writer.RenderBeginTag(HtmlTextWriterTag.Img);
                m_Writer.RenderEndTag();
            }

            if (sHyperLinkDescription.Text != null)
            {
                m_Writer.WriteLine(StringUtils.Html(sHyperLinkDescription.Text));
            }


            // Closes the <a> opened here and the <li> opened by CreateLiTagIfNeeded.
            m_Writer.RenderEndTag();// A-Tag
            m_Writer.RenderEndTag();// li-Tag
        }

        /// <summary>
        /// Fügt neue Zeile zum Aktuellen Tag hinzu. (Öffnet ggf. ein Ul-Tag vorher.
        /// keine Externe Schnittstelle)
        /// </summary>
        private void CreateLiTagIfNeeded()
        {
            // The <ul> is opened lazily, on the first entry after a header, column or row. Each
            // caller must close the <li> this method opens.
            if (!m_bAddHeader)
            {
                m_bAddHeader = true;

                m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
                m_Writer.RenderBeginTag(HtmlTextWriterTag.Ul);
            }

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.AddStyleAttribute(HtmlTextWriterStyle.Width, ColumnWidth.ToString());
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Li);
        }

        /// <summary>
        /// Builds a JavaScript array literal. A null or empty input gives "new Array()", and
        /// {"a","b"} gives "new Array('a','b')".
        /// </summary>
        private static string ParamArrayAsJAvaScriptArray(string[] pValues)
        {
            string sReturn = "new Array(";
            if (pValues != null && pValues.Length > 0)
            {
                foreach (string s in pValues)
                {
                    sReturn += "'" + HttpUtility.JavaScriptStringEncode(s) + "',";
                }
                // Removes the trailing comma left by the loop.
                sReturn = sReturn.Remove(sReturn.Length - 1);
            }
            sReturn += ")";
            return sReturn;
        }

        /// <summary>
        /// Eintrag zum Menü hinzufügen.
        /// Der Text des Eintrags ist der gleiche wie der zugeordnete Wert.
        /// </summary>
        /// <param name="value">Wert, Text</param>
        public void AddItem(string value)
        {
            // The text also serves as the single value.
            AddItem(value, new string[] { value });
        }

        /// <summary>
        /// Eintrag zum Menü hinzufügen.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="value">Wert</param>
        public void AddItem(string text, string value)
        {
            AddItem(text, new string[] { value });
        }

        /// <summary>
        /// Eintrag zum Menü hinzufügen.
        /// </summary>
        /// <param name="text">Text</param>
        /// <param name="aValues">Werte, die in die Textfelder eingetragen werden sollen.</param>
        public void AddItem(string text, params string[] aValues)
        {
            CreateLiTagIfNeeded();

            m_sDivHeightCurrColumn += ROW_HEIGHT_LINK;

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            // Placeholder href. The onclick handler returns false, so with script enabled the
            // browser does not navigate.
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Href, "/"); // nichts
            var value = new JavaScriptEventItemCollection();

            // Passes the panel id, the client ids of the associated controls and the values to
            // assignValue, each as a literal.
            value.Add(JavaScriptEvent.onClick, "assignValue('" + HttpUtility.JavaScriptStringEncode(m_SelectActionParameters.SelectPanelId) + "'," + ParamArrayAsJAvaScriptArray(m_SelectActionParameters.AssociatedControlClientIds) + "," + ParamArrayAsJAvaScriptArray(aValues) + "); return false;");
            JavaScriptEventItemAppender.Append(m_Writer, value);

            m_Writer.RenderBeginTag(HtmlTextWriterTag.A);


            m_Writer.WriteLine(StringUtils.Html(text));

            m_Writer.RenderEndTag();// A-Tag
            m_Writer.RenderEndTag();// li-Tag
        }

        /// <summary>
        /// Neue Zeile.
        /// </summary>
        public void AddRow()
        {
            // Finishes the current row, including any filler cell. It then writes a full-width
            // separator row with an <hr> and opens a new row with one cell.
            CloseTdAndCheckColumnMax();

            // Neue zeile
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            if (m_ColumnCount > 1) // wenn mehr als eine Spalte aufgebaut wurde, muss colspan gesetzt werden.
            { // Mit jeder zeile muss colspan erneut auf 1 zurückgesetzt werden. Daher wird entschieden mittels m_ColumnCount ob colspan geschrieben wird.
                m_Writer.AddAttribute(HtmlTextWriterAttribute.Colspan, m_ColumnCount.ToString());
                // The maximum is updated only here, and at the end of EndBuild, so the filler cell
                // uses the largest column count of earlier rows.
                m_ColumnCountMax = Math.Max(m_ColumnCount, m_ColumnCountMax); // Gesamte Anzahl an Spalte merken um hinterher die nicht überschriebenen Spalten wieder zu beseitigen.
            }
            m_ColumnCount = 1; // Spaltenzähler wieder zurücksetzen

            // Neue Spalte öffnen (für die Überschrift da die Überschrift colspan hat und über allen sichtbaren Spalten steht.)
            // Der darauf folgende Content ist in der nächsten <Tr>, d.h. das er zwar nicht sonderlich breit ist, aber mindestens so breit wie die Überschrift.
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // Linie einmal über das gesamt Div zeichnen
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Hr);
            m_Writer.RenderEndTag();

            m_Writer.RenderEndTag(); // Schließen des Tags )</Td>
            m_Writer.RenderEndTag(); // Schließen des Tags )</Tr>

            // Neue zeile
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Td);

            // 20 px for the separator row written above.
            m_sDivHeight = new Unit(m_sDivHeight.Value + 20, m_sDivHeight.Type);
        }

        /// <summary>
        /// Aufbau des Select-Menü XHTML-Code starten. Das erste Div-Element wird erstellt.
        /// </summary>
        public void BeginBuild()
        {
            // Must be called before any Add method, because it opens the <table>, <tr> and <td>
            // that the others write into.
            m_sDivHeight = Unit.Pixel(0);

            var eventItems = new JavaScriptEventItemCollection();
            eventItems.Add(JavaScriptEvent.onMouseover, "stop_bubble(event);");

            // The handler is attached to the <table> opened next, since the writer applies added
            // attributes to the next begin tag.
            JavaScriptEventItemAppender.Append(m_Writer, eventItems);
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Table); // Öffnen des Tags (<Table>
            // Neue zeile
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Tr);

            // Neue Spalte ()
            m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
            m_Writer.RenderBeginTag(HtmlTextWriterTag.Td);
        }

        /// <summary>
        /// Schließt die aktuelle Zeile und füllt fehlende Spalten mit einer leeren Zelle auf, falls die Spaltenanzahl nicht übereinstimmt.
        /// </summary>
        private void CloseTdAndCheckColumnMax()
        {
            CloseTd();

            // Pads short rows. Example: a maximum of 3 columns and 1 column in this row give a
            // filler cell with colspan 2.
            if (m_ColumnCount < m_ColumnCountMax)
            {
                int iTotalMissingColumns = m_ColumnCountMax - m_ColumnCount;
                // Leere Zelle für die fehlenden Spalten.
                m_Writer.AddAttribute(HtmlTextWriterAttribute.Colspan, iTotalMissingColumns.ToString());
                m_Writer.AddAttribute(HtmlTextWriterAttribute.Class, "ice_popup");
                m_Writer.RenderBeginTag(HtmlTextWriterTag.Td);
                m_Writer.RenderEndTag();
            }

            // Closes the <tr>.
            m_Writer.RenderEndTag();

            m_sDivHeight = new Unit(m_sDivHeight.Value + m_sDivHeightMaxColumn, m_sDivHeight.Type); // Höhe der höchsten Spalte zur Gesamthöhe addieren.
            m_sDivHeightMaxColumn = 0;
        }

        /// <summary>
        /// Beenden des Aufbau des Select-Menüs. Es werden alle offenen XHTML-Tags geschlossen.
        /// </summary>
        public void EndBuild()
        {
            CloseTdAndCheckColumnMax();
            // Includes the last row's column count, so DefaultDivWidth covers it. That row's
            // filler cell has already been written with the old maximum.
            m_ColumnCountMax = Math.Max(m_ColumnCount, m_ColumnCountMax); // Spaltenanzahl der letzten Zeile berücksichtigen.

            // <TABLE> schließen.
            m_Writer.RenderEndTag();
        }

        public string[] AssociatedControlClientIds
        {
            get
            {
                return m_SelectActionParameters.AssociatedControlClientIds;
            }
        }

        /// <summary>
        /// Computed estimate. BuildSelectInternal sizes the panel from DivHeight, not from this
        /// value.
        /// </summary>
        public Unit DefaultDivHeight
        {
            get
            {
                return m_sDivHeight;
            }
        }

        public Unit DivHeight
        {
            get
            {
                return m_sDivHeightUserDefined;
            }
            set
            {
                m_sDivHeightUserDefined = value;
            }
        }

        internal Unit DivWidth
        {
            get
            {
                return m_sDivWidth;
            }
            set
            {
                m_sDivWidth = value;
            }
        }

        /// <summary>
        /// Geschätzte Breite aus der maximalen Spaltenanzahl.
        /// </summary>
        internal Unit DefaultDivWidth
        {
            get
            {
                // Column count times column width plus 8 per column, plus 3, in the unit of
                // ColumnWidth. Example: 2 columns of 200 px give 3 + 2 * 208 = 419 px.
                return new Unit(3d + m_ColumnCountMax * (ColumnWidth.Value + 3d + 1d + 4d), ColumnWidth.Type);
            }
        }
    }
}
