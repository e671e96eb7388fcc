/*
 * Contract for the model navigator. It raises events for object type selection, for showing
 * packages, object types and relationship types in charts, for sorting attribute definitions, for
 * chart loading and for menu requests. It also offers XML import of packages and XML export of a
 * package by id.
 */
namespace RaltaDor.IceNet.Client.Studio.Controls.ModelNavigator
{
    #region Usings

    using System;
    using UI;
    using Common;
    using UI.Menus;

    #endregion Usings

    public interface IModelNavigatorControl : IControl
    {
        event ObjectTypeEventHandler ObjectTypeSelected;
        event EventHandler OnPackageShowInModelChart;
        event EventHandler OnPackageShowInPackageChart;
        event EventHandler ModelNavigator_ShowObjectTypeInChart;
        event EventHandler ModelNavigator_SortObjTypeAttrDefs;
        event EventHandler ModelNavigator_ShowRelTypeInChart;
        event EventHandler ModelNavigator_SortRelTypeAttrDefs;
        event EventHandler OnPackagesShowAllInPackageChart;
        event EventHandler FolderBrowser_LoadChart;
        event MenuRequestEventHandler MenuRequested;

        void UserActionImportPackageFromXML();

        void UserActionExportPackageToXML(string packageId);
    }
}
