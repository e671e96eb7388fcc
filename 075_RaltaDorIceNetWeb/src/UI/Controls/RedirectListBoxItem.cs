namespace RaltaDor.IceNet.Web.UI.Controls {
    /// <summary>
    /// Represents an item that is part of a RedirectListBox.
    /// </summary>
    public class RedirectListBoxItem {

        // the unique id of the item
        string id;
        /// <summary>
        /// The unique id of the item.
        /// </summary>
        internal string Id
        {
            // Internal and read-only; the id is fixed when the item is created.
            get { return this.id ; }
        }

        // the display text of the item.
        string text ;
        /// <summary>
        /// Gets or sets the text that is displayed for the item.
        /// </summary>
        public string Text
        {
            get { return this.text ; }
            set { this.text = value; }
        }

        // the URL to navigate to on selection.
        string navigateUrl;
        /// <summary>
        /// Gets or sets the URL to navigate to if this item is selected.
        /// </summary>
        public string NavigateUrl
        {
            get { return this.navigateUrl; }
            set { this.navigateUrl = value; }
        }

        // whether the item is selected.
        bool selected ;
        /// <summary>
        /// Gets or sets a value indicating whether the ListItem is selected.
        /// </summary>
        public bool Selected
        {
            get { return this.selected ; }
            set { this.selected = value; }
        }

        /// <summary>
        /// Creates a new RedirectListBoxItem object.
        /// </summary>
        /// <param name="id">The unique id of the ListItem.</param>
        public RedirectListBoxItem(string id){
            // The id is compared against the selected value to find the item to redirect to, so
            // ids should be unique within one list box.
            this.id = id;
        }
    }
}
