/*
 * Attaches client-side script handlers to web controls. JavaScriptEventItem pairs an event with a
 * script fragment. JavaScriptEventItemAppender turns such items into HTML event attributes, either
 * by merging them into a control's AttributeCollection or by writing them straight to an
 * HtmlTextWriter. Appending and clearing both get attribute names from the same event-to-name
 * mapping.
 */
using System;

using System.Web.UI;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Pairs one event with its script; the parameterless constructor leaves the code null and
    /// Event at the enum default.
    /// </summary>
    public class JavaScriptEventItem
    {
        #region member variables

        private JavaScriptEvent scriptEvent;

        private string javaScriptCode;

        #endregion

        #region construction

        public JavaScriptEventItem()
        {

        }

        public JavaScriptEventItem(JavaScriptEvent theEvent, string javaScriptCode)
        {
            scriptEvent = theEvent;
            this.javaScriptCode = javaScriptCode;
        }

        #endregion

        #region properties

        public JavaScriptEvent Event
        {
            get
            {
                return scriptEvent;
            }
            set
            {
                scriptEvent = value;
            }
        }

        public string JavaScriptCode
        {
            get
            {
                return javaScriptCode;
            }
            set
            {
                javaScriptCode = value;
            }
        }

        #endregion
    }

    public class JavaScriptEventItemAppender
    {
        #region static functions

        /// <summary>
        /// Merges one handler into an attribute. An empty or missing attribute simply takes the new
        /// code; otherwise the new code goes first and the old code follows. Example: existing
        /// "b()" and new "a()" give "a();b()", and new "a();" gives the same "a();b()" with no
        /// doubled semicolon.
        /// </summary>
        public static void Append(AttributeCollection pAttributes, JavaScriptEventItem pEventItem)
        {
            string eventName = DetermineEventName(pEventItem.Event);

            if (string.IsNullOrEmpty(pAttributes[eventName]))
            {
                pAttributes[eventName] = pEventItem.JavaScriptCode;
            }
            else
            {
                string jsCode = pEventItem.JavaScriptCode;
                // Adds the separator only when it is missing, so the two fragments stay separate
                // statements.
                if (!jsCode.EndsWith(";"))
                {
                    jsCode += ";";
                }
                jsCode += pAttributes[eventName];
                pAttributes[eventName] = jsCode;
            }
        }

        /// <summary>
        /// Merges items in collection order, and each merge prepends. Example: items "a()" then
        /// "b()" for the same event on an empty attribute give "a()" first and then "b();a()".
        /// </summary>
        public static void Append(AttributeCollection pAttributes, JavaScriptEventItemCollection pCollection)
        {
            foreach (JavaScriptEventItem item in pCollection)
            {
                Append(pAttributes, item);
            }
        }

        /// <summary>
        /// Writes each item as its own attribute with encoding turned on, so the script is
        /// HTML-encoded. Unlike the AttributeCollection overloads, this one does not merge with
        /// existing values.
        /// </summary>
        public static void Append(HtmlTextWriter pWriter, JavaScriptEventItemCollection pCollection)
        {
            foreach (JavaScriptEventItem item in pCollection)
            {
                pWriter.AddAttribute(DetermineEventName(item.Event), item.JavaScriptCode, true);
            }
        }

        /// <summary>
        /// Sets the attribute of every event the enum defines to an empty string, so a later Append
        /// takes its code as the whole value.
        /// </summary>
        public static void Clear(AttributeCollection pAttributes)
        {
            foreach (JavaScriptEvent jsEvent in Enum.GetValues(typeof(JavaScriptEvent)))
            {
                pAttributes[DetermineEventName(jsEvent)] = string.Empty;
            }
        }
        #endregion

        /// <summary>
        /// Maps each event to its HTML attribute name. An enum value without a case throws
        /// ApplicationException, and so would Clear, since it walks every enum value.
        /// </summary>
        private static string DetermineEventName(JavaScriptEvent pEvent)
        {
            string result = null;
            switch (pEvent)
            {
                case JavaScriptEvent.onAbort:
                    result = "onAbort";
                    break;
                case JavaScriptEvent.onBlur:
                    result = "onBlur";
                    break;
                case JavaScriptEvent.onChange:
                    result = "onChange";
                    break;
                case JavaScriptEvent.onClick:
                    result = "onClick";
                    break;
                case JavaScriptEvent.onContextMenu:
                    result = "onContextMenu";
                    break;
                case JavaScriptEvent.onDblClick:
                    result = "onDblClick";
                    break;
                case JavaScriptEvent.onError:
                    result = "onError";
                    break;
                case JavaScriptEvent.onFocus:
                    result = "onFocus";
                    break;
                case JavaScriptEvent.onKeydown:
                    result = "onKeydown";
                    break;
                case JavaScriptEvent.onKeypress:
                    result = "onKeypress";
                    break;
                case JavaScriptEvent.onKeyup:
                    result = "onKeyup";
                    break;
                case JavaScriptEvent.onLoad:
                    result = "onLoad";
                    break;
                case JavaScriptEvent.onMousedown:
                    result = "onMousedown";
                    break;
                case JavaScriptEvent.onMousemove:
                    result = "onMousemove";
                    break;
                case JavaScriptEvent.onMouseout:
                    result = "onMouseout";
                    break;
                case JavaScriptEvent.onMouseover:
                    result = "onMouseover";
                    break;
                case JavaScriptEvent.onMouseUp:
                    result = "onMouseUp";
                    break;
                case JavaScriptEvent.onReset:
                    result = "onReset";
                    break;
                case JavaScriptEvent.onSelect:
                    result = "onSelect";
                    break;
                case JavaScriptEvent.onSubmit:
                    result = "onSubmit";
                    break;
                case JavaScriptEvent.onUnload:
                    result = "onUnload";
                    break;
                default:
                    throw new ApplicationException("Unhandled java script event");
            }

            return result;
        }
    }
}
