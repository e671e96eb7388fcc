namespace RaltaDor.IceNet.Client.Studio.Resources.Texts
{
    /// <summary>Text keys of Common.resx that callers name as constants (read through CL10nHelper.L10n).</summary>
    public static class Texts
    {
        public const string ContextMenu_FindInFolder = "ContextMenu.FindInFolder";
        public const string Control_FileRepository = "Control.FileRepository";
        public const string Control_FolderBrowser = "Control.FolderBrowser";
        public const string Control_GuiComponents = "Control.GuiComponents";
        public const string Control_KeysSearch = "Control.KeysSearch";
        public const string Control_LogPanel = "Control.LogPanel";
        public const string Control_ModelNavigator = "Control.ModelNavigator";
        public const string Control_ObjectAttributes = "Control.ObjectAttributes";
        public const string Control_RelationshipAttributes = "Control.RelationshipAttributes";
        public const string Control_SearchById = "Control.SearchById";
        public const string Control_StartPage = "Control.StartPage";
        public const string Control_UserAdminBrowser = "Control.UserAdminBrowser";
        public const string General_IceDotNetStudio = "General.IceDotNetStudio";
        public const string General_Init = "General.Init";
        public const string General_Load = "General.Load";
        public const string General_Ready = "General.Ready";
    }
}
