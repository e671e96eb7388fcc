/*
 * Class-level attribute, at most one per class, that carries stylesheet settings. These are a
 * color choice, an on/off switch that defaults to false, and a custom color string that defaults
 * to empty.
 */
using System;


namespace RaltaDor.IceNet.Web.UI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class IceNetPageAttribute : Attribute
    {
        private IceNetStylesheetColor _StylesheetColor;
        private bool _EnableStylesheet = false;
        private string _CustomColor = "";

        public IceNetStylesheetColor StylesheetColor
        {
            get { return _StylesheetColor; }
            set { _StylesheetColor = value; }
        }
        public bool EnableStylesheet
        {
            get { return _EnableStylesheet; }
            set { _EnableStylesheet = value; }
        }
        /// <remarks>e.g. "#F2806F"</remarks>
         public string CustomColor
        {
            get { return _CustomColor; }
            set { _CustomColor = value; }
        }
    }
}
