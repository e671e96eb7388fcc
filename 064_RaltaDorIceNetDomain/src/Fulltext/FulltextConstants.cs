/*
 * Holds the fixed file extensions and folder names shared by the full-text code; the extensions
 * include their leading dot.
 */
namespace RaltaDor.IceNet.Domain.FullText
{
	public class FulltextConstants
	{

		#region static const declarations
		public const string TaskFileExtension = ".icefttask";
        public const string ItemFileExtension = ".icetfitem";
        public const string ErrorFileExtension = ".error";
		public const string RawTextFileExtension= ".txt";
        
		#endregion
		/// <summary>
		/// The folder names are plain names with no path separators.
		/// </summary>
		public class FolderName
		{
			#region static const declarations
			public const string QueueFolderName = "queue";
			public const string TempFolderName = "temp";
			public const string IndexFolderName = "index";
			
			public const string DataFolderName = "data";
			public const string ErrorFolderName = "error";
			#endregion
		}

		
	}
}
