namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// These are the colors available for the WebControlBase.
    /// </summary>
    public enum IceNetStylesheetColor
    {
        /// <summary>
        /// IceNet Blue.
        /// </summary>
        Blue,
        /// <summary>
        /// Let the two following parameters define a IceNet Blue style.
        /// </summary>
        Custom,
        /// <summary>
        /// Use theme color value, that is set in WebConfig.
        /// </summary>
        WebConfig,
        /// <summary>
        /// Generated stylesheet in grey (the batch processing site, 017).
        /// </summary>
        Grey,
        /// <summary>
        /// Generated stylesheet in orange (the BatchHub site, 063).
        /// </summary>
        Orange,
        /// <summary>
        /// Shades of the theme color set in WebConfig (spelling of 063's info page).
        /// </summary>
        Color1Shades = WebConfig,
    }

    /// <summary>
    /// Client-side events a control can attach script to; the member names match the HTML event
    /// attribute names.
    /// </summary>
    public enum JavaScriptEvent
    {
        /// <summary>
        /// Members are listed in a fixed order, so new values belong at the end to keep existing
        /// numeric values stable.
        /// </summary>
        onAbort,
        onBlur,
        onContextMenu,
        onChange,
        onClick,
        onDblClick,
        onError,
        onFocus,
        onKeydown,
        onKeypress,
        onKeyup,
        onLoad,
        onMousedown,
        onMousemove,
        onMouseout,
        onMouseover,
        onMouseUp,
        onReset,
        onSelect,
        onSubmit,
        onUnload
    }
}
