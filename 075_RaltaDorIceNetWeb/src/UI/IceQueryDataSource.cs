using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;

namespace RaltaDor.IceNet.Web.UI
{
    /// <summary>
    /// Data source for grids, fed from a stored query definition. It has a single view named
    /// "DefaultViewName", and SelectParameters supply the query's bound values.
    /// </summary>
    [PersistChildren(false)]
    [ParseChildren(true)]
    [ToolboxBitmap(typeof (SqlDataSource))]
    public class IceQueryDataSource : DataSourceControl
    {
        private ParameterCollection _selectParameters;
        private IceQueryDataSourceView _view;

        public Core.Database.Query.IQueryParameters Parameters
        {
            get { return MyView.Parameters; }
        }

        public string ResourceName
        {
            get { return MyView.ResourceName; }
            set { MyView.ResourceName = value; }
        }

        public string QueryFile
        {
            get { return MyView.QueryFile; }
            set { MyView.QueryFile = value; }
        }

        [PersistenceMode(PersistenceMode.InnerProperty)]
        [DefaultValue("")]
        [Editor(typeof(MultilineStringEditor), typeof(UITypeEditor))]
        [TypeConverter(typeof(MultilineStringConverter))]
        public string QueryData
        {
            get { return MyView.QueryData; }
            set { MyView.QueryData = value; }
        }

        /// <summary>
        /// The view is created lazily on first use. ResourceName, QueryFile, QueryData and
        /// Parameters all live on the view, so they share this one instance.
        /// </summary>
        private IceQueryDataSourceView MyView
        {
            get
            {
                if (_view == null)
                {
                    _view = new IceQueryDataSourceView(this, "DefaultViewName");
                }
                return _view;
            }
        }

        // ***********************************************
        #region Select - Parameters Collection
        // ***********************************************

        /// <summary>
        /// Gets the collection of parameters that are used when Select is invoked.
        /// These parameters can be bound to other controls in order to provide complex filter functionality.
        /// </summary>
        /// <value>A <see cref="ParameterCollection"/> that contains the objects to use when binding query parameter values.</value>
        /// <remarks>
        /// <para>
        /// To add a filter parameter you use SelectParameters tag in the declaration of the control, like
        /// </para>
        /// <![CDATA[
        /// <SelectParameters>
        ///    <asp:QueryStringParameter Name="ProductID" QueryStringField="ID" />
        /// </SelectParameters>
        /// ]]>
        /// <para>
        /// You can read and set this property declaratively by using the
        /// <![CDATA[<SelectParameters>...</SelectParameters>]]> element in the tag declaration.
        /// This property is read-only at run time; however, you can add items to the collection.
        /// </para>
        /// <para>
        /// Binding a <see cref="Parameter"/> to a <see cref="ControlParameter"/> means you can use data from one controls and apply it to another control.
        /// For example, it's possible to create a <see cref="DropDownList"/> that contain a list of categories. When you select a value in the
        /// <see cref="DropDownList"/> another control such as <see cref="GridView"/> could show a list of products in the selected category by
        /// using a <see cref="ControlParameter"/> that reference the selected value of the <see cref="DropDownList"/>.
        /// </para>
        /// </remarks>
        [PersistenceMode(PersistenceMode.InnerProperty)]
        public ParameterCollection SelectParameters
        {
            get
            {
                if (_selectParameters == null)
                {
                    _selectParameters = new ParameterCollection();
                    // Any change to a parameter raises DataSourceViewChanged, which makes bound
                    // controls fetch their data again.
                    _selectParameters.ParametersChanged += ParametersChangedEventHandler;
                    // A collection created after view-state tracking has begun must start tracking
                    // too, or changes made now would be lost on postback.
                    if (IsTrackingViewState)
                    {
                        ((IStateManager)_selectParameters).TrackViewState();
                    }
                }
                return _selectParameters;
            }
        }

        // ***********************************************
        #endregion
        // ***********************************************


        // ***********************************************
        #region Event Handler
        // ***********************************************

        /// <summary>
        /// Handles the ParametersChanged event.
        /// </summary>
        protected void ParametersChangedEventHandler(object o, EventArgs e)
        {
            MyView.OnDataSourceViewChangedInt();
        }

        // ***********************************************
        #endregion
        // ***********************************************


        protected override DataSourceView GetView(string viewName)
        {
            // A null or empty view name falls back to the single default view. Any other name
            // throws.
            if (String.IsNullOrEmpty(viewName) || viewName.Equals("DefaultViewName"))
            {
                return MyView;
            }
            throw new ArgumentOutOfRangeException("Wrong view name [" + viewName + "] !");
        }

        protected override ICollection GetViewNames()
        {
            // give back one view name
            return new string[] { "DefaultViewName" };
        }

        // ***********************************************
        #region Methods

        protected override void LoadViewState(object savedState)
        {
            // The saved state is a Pair: First holds the base control state and Second holds the
            // parameter state. A null savedState means neither part was saved.
            Pair pair = (Pair)savedState;

            if (savedState == null)
            {
                base.LoadViewState(null);
                return;
            }

            base.LoadViewState(pair.First);
            // Parameter state is restored only when some was saved. Reading SelectParameters
            // creates the collection if needed.
            if (pair.Second != null)
            {
                ((IStateManager) SelectParameters).LoadViewState(pair.Second);
            }
        }

        protected override object SaveViewState()
        {
            Pair pair = new Pair();
            pair.First = base.SaveViewState();

            if (_selectParameters != null)
            {
                pair.Second = ((IStateManager)_selectParameters).SaveViewState();
            }

            // If neither part has state, this returns null instead of an empty Pair, which keeps
            // view state small. LoadViewState treats null the same way.
            if (pair.First == null && pair.Second == null)
            {
                return null;
            }
            return pair;
        }

        protected override void TrackViewState()
        {
            base.TrackViewState();
            // Only a collection that already exists is told to track here. A collection created
            // later starts tracking in the SelectParameters getter.
            if (_selectParameters != null)
            {
                ((IStateManager)_selectParameters).TrackViewState();
            }
        }

        // ***********************************************
        #endregion
        // ***********************************************

        protected override void OnInit(EventArgs e)
        {
            base.OnInit(e);
            if (Page != null)
            {
                // Parameter values are refreshed after LoadComplete, when postback data and view
                // state are in place, so the values come from the current request.
                Page.LoadComplete += UpdateParameterValues;
            }
        }

        /// <summary>
        /// Updates the real parameter values passed in the query from the stateparameters.
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">args</param>
        protected virtual void UpdateParameterValues(object sender, EventArgs e)
        {
            // If SelectParameters was never read, there are no parameters to update.
            if (_selectParameters != null)
            {
                _selectParameters.UpdateValues(Context, this);
            }
        }

    }
}
