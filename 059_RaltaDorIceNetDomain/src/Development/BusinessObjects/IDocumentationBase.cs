using System;
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Model.File;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    /// <summary>
    /// Auto generated interface
    /// </summary>
    public interface IDocumentationBase : IObject
    {
        #region Accessors For Attribute "PublishingPath"
        /// <summary>
        /// Path the documentation is published to.
        /// </summary>
        string PublishingPath { get; set; }

        /// <summary>
        /// Returns false when PublishingPath is not assigned.
        /// </summary>
        bool TryGetPublishingPath( out string value );
        /// <summary>
        /// Tells whether PublishingPath holds a value, separately from what the value is.
        /// </summary>
        bool IsPublishingPathAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "Author"
        /// <summary>
        /// Author shown in the published documentation.
        /// </summary>
        string Author { get; set; }

        /// <summary>
        /// Returns false when Author is not assigned.
        /// </summary>
        bool TryGetAuthor( out string value );
        bool IsAuthorAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "Company"
        /// <summary>
        /// Company shown in the published documentation.
        /// </summary>
        string Company { get; set; }

        /// <summary>
        /// Returns false when Company is not assigned.
        /// </summary>
        bool TryGetCompany( out string value );
        bool IsCompanyAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "Version"
        /// <summary>
        /// Version text of the documentation.
        /// </summary>
        string Version { get; set; }

        /// <summary>
        /// Returns false when Version is not assigned.
        /// </summary>
        bool TryGetVersion( out string value );
        bool IsVersionAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "DocumentationMarkupText"
        /// <summary>
        /// Markup text of the documentation as a whole, kept apart from the markup text of single
        /// items.
        /// </summary>
        string DocumentationMarkupText { get; set; }

        /// <summary>
        /// Returns false when DocumentationMarkupText is not assigned.
        /// </summary>
        bool TryGetDocumentationMarkupText( out string value );
        bool IsDocumentationMarkupTextAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "HeaderText"
        /// <summary>
        /// Header text of the published pages.
        /// </summary>
        string HeaderText { get; set; }

        /// <summary>
        /// Returns false when HeaderText is not assigned.
        /// </summary>
        bool TryGetHeaderText( out string value );
        bool IsHeaderTextAssigned { get; set; }
        #endregion

        #region Accessors For Attribute "FooterText"
        /// <summary>
        /// Footer text of the published pages.
        /// </summary>
        string FooterText { get; set; }

        /// <summary>
        /// Returns false when FooterText is not assigned.
        /// </summary>
        bool TryGetFooterText( out string value );
        bool IsFooterTextAssigned { get; set; }
        #endregion

        /// <summary>
        /// Writes all scalar attributes from one attribute set.
        /// </summary>
        void SetAttributes( DocumentationAttributeSet pAttributes );

        /// <summary>
        /// Reads all scalar attributes as one attribute set.
        /// </summary>
        DocumentationAttributeSet GetAttributes();

        /// <summary>
        /// Replaces the rows of the table attributes with the given collection.
        /// </summary>
        void SetTableAttributes( ICollection<DocumentationTableAttributeRow> aTableRows );

        /// <summary>
        /// Returns an empty row shaped like the table, for building new rows.
        /// </summary>
        DocumentationTableAttributeRow GetTableAttributesTemplateRow();

        /// <summary>
        /// Returns the current rows of the table attributes.
        /// </summary>
        List<DocumentationTableAttributeRow> GetTableAttributes();

        #region Accessors For Relationship "DocumentationLogo"
        /// <summary>
        /// File used as the logo of the documentation.
        /// </summary>
        IFile DocumentationLogo { get; set; }
        #endregion

        #region Accessors For Relationship "DocumentedPackages"
        /// <summary>
        /// Documented packages, in the order of the relationship; InsertDocumentedPackages adds at
        /// a given position.
        /// </summary>
        IModelingPackage[] DocumentedPackages { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'DocumentedPackages'.
        /// </summary>
        IRelationship AddDocumentedPackages(IModelingPackage pItem);
        /// <summary>
        /// Inserts the element at the specified position of the relationship 'DocumentedPackages'.
        /// </summary>
        IRelationship InsertDocumentedPackages(int index, IModelingPackage pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'DocumentedPackages'.
        /// </summary>
        int RemoveDocumentedPackages(IModelingPackage pItem);
        /// <summary>
        /// Removes all elements from the relationship 'DocumentedPackages'.
        /// </summary>
        void ClearDocumentedPackages();
        /// <summary>
        /// Tells whether the given package is documented here.
        /// </summary>
        bool ContainsDocumentedPackages(IModelingPackage pItem);
        #endregion

        #region Accessors For Relationship "OverviewCharts"
        /// <summary>
        /// Overview charts, in the order of the relationship; InsertOverviewCharts adds at a given
        /// position.
        /// </summary>
        IChart[] OverviewCharts { get; }
        /// <summary>
        /// Adds the specified element to the relationship 'OverviewCharts'.
        /// </summary>
        IRelationship AddOverviewCharts(IChart pItem);
        /// <summary>
        /// Inserts the element at the specified position of the relationship 'OverviewCharts'.
        /// </summary>
        IRelationship InsertOverviewCharts(int index, IChart pItem);
        /// <summary>
        /// Removes the element at the specified position from the relationship 'OverviewCharts'.
        /// </summary>
        int RemoveOverviewCharts(IChart pItem);
        /// <summary>
        /// Removes all elements from the relationship 'OverviewCharts'.
        /// </summary>
        void ClearOverviewCharts();
        /// <summary>
        /// Tells whether the given chart is an overview chart here.
        /// </summary>
        bool ContainsOverviewCharts(IChart pItem);
        #endregion
    }
}
