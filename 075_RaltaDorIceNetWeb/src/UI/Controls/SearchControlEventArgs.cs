/*
 * Event data that carries one ISearchControl through a settable property; the parameterless
 * constructor leaves it null until the raiser assigns it.
 */
using System;

namespace RaltaDor.IceNet.Web.UI.Controls
{
    public class SearchControlEventArgs : EventArgs
    {
        private ISearchControl _pSearchControl;

        public SearchControlEventArgs() : base()
        {
        }

        public ISearchControl SearchControl
        {
            get
            {
                return _pSearchControl;
            }
            set
            {
                _pSearchControl = value;
            }
        }
    }
}
