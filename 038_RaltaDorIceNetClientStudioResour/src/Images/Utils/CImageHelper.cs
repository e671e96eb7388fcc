using System.Reflection;
using System.Windows.Forms;
using System.Drawing;
using System;

using RaltaDor.IceNet.Client.ImageLib;

namespace RaltaDor.IceNet.Client.Studio.Resources.Images.Utils
{
	/** 
	 *	@if BuildLanguage_DE
	 *	\brief			Helper-Klasse fuer die ImageLib
	 *	\date			04.08.04		- letzte Bearbeitung
	 *	\date			02.07.04		- Erstellung
	 *	@else
	 *	\brief			Image-Helper Class for ImageLib
	 *	\date			04.08.04		- last change
	 *	\date			02.07.04		- created
	 *	@endif
	 */
	public abstract class CImageHelper
	{
		/*--static---------------------------------------------------------------------*/
		private static CImages m_pImageLib = null;
		/*-----------------------------------------------------------------------static*/

		/*--Events-----------------------------------------------------------------------------------------*/
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Event zum Hinzufuegen weiterer Bilder
		 *	@else
		 *	\brief			Event for adding more images
		 *	@endif
		 */
    public delegate void AddImageHandler(string name);
    public static event AddImageHandler AddAdditionalImage = null;
		/*------------------------------------------------------------------------------------------Events--*/

		#region Properties
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt die verwendete Klasse zur Verwaltung der Bilder an
		 *	@else
		 *	\brief		    Gives back the class which is used for image managing
		 *	@endif
		 */
		private static CImages ImageLib
		{
			get
			{
        if (m_pImageLib == null)
        {
          // Assigning the field before LoadImages is required, because LoadImages writes through
          // m_pImageLib. The lazy setup has no locking, so concurrent first calls from several
          // threads can each build a store.
          m_pImageLib = new CImages(typeof(CImageHelper));
          LoadImages();
          // The dummy is set only after all named images are loaded. It is always read from this
          // class's own package under a fixed resource name.
          m_pImageLib.SetDummy(ResourceLoader.BitmapLoadFromResource(
              typeof(CImageHelper), @"RaltaDor.IceNet.Client.Studio.Resources.Images.System.System-NA.png"));
          m_pImageLib.DisplayDummy = true;
        }
				return m_pImageLib;
			}
		}
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt die verwendete Klasse zur Verwaltung der Bilder an
		 *	@else
		 *	\brief		    Gives back the class which is used for image managing
		 *	@endif
		 */
    public static CImages GetImageLib
    {
      // Public access goes through the lazy property, so the first use of this class from any
      // entry point triggers the full load.
      get { return CImageHelper.ImageLib; }
    }
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt an ob bei nicht gefundenen Bildern ein Dummy-Icon erstellt werden soll
		 *	@else
		 *	\brief		    Sets if dummy icons should be displayed on missing images
		 *	@endif
		 */
		public static bool DisplayDummy
		{
			get { return CImageHelper.ImageLib.DisplayDummy; }
			set { CImageHelper.ImageLib.DisplayDummy = value; }
		}
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt die internen Image-Liste an.
		 *	@else
		 *	\brief		    Gives back the internal imagelist.
		 *	@endif
		 */
		public static System.Windows.Forms.ImageList ImageList
		{
			get { return CImageHelper.ImageLib.ImageList; }
		}
		#endregion
		#region Methods
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt ein System-Icon zurueck
		 *	\param			systemIconType		-		SystemIconType (Question,System,SystemExtended,System32,SystemExtended32)
		 *	@else
		 *	\brief		    Return a system icon
		 *	\param			systemIconType		-		SystemIconType (Question,System,SystemExtended,System32,SystemExtended32)
		 *	@endif
		 */
		public static System.Drawing.Icon GetSystemIcon(CImages.SystemIconType systemIconType)
		{
			return CImageHelper.ImageLib.GetSystemIcon(systemIconType);
		}
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt ein Image zurück
		 *	\param			name			-		Eindeutiger Name des Bildes
		 *	@else
		 *	\brief		    Returns an image
		 *	\param			name			-		Imagename
		 *	@endif
		 */
    public static System.Drawing.Image GetImage(string name)
    {
      // Gives subscribers a chance to supply a missing image before the lookup. The handler
      // receives only the name and is expected to call AddImage. If nothing is added, the result
      // depends on the store's dummy setting.
      if (!Contains(name))
      {
        // With no subscribers this check is skipped and the lookup falls straight through to the
        // store.
        if (AddAdditionalImage != null) AddAdditionalImage(name);
      }
      return ImageLib.GetImage(name);
		}
    /** 
		 *	@if BuildLanguage_DE
		 *	\brief			Gibt ein eindeutiger Index in der ImageList zurück
		 *	\param			name			-		Eindeutiger Name des Bildes
		 *	@else
		 *	\brief		    Returns a unique index in the ImageList
		 *	\param			name			-		unique imagename
		 *	@endif
		 */
    public static int GetIndex(string name)
    {
      // Same on-demand hook as GetImage. Subscribers may run again on every request for a name
      // they could not supply.
      if (!Contains(name))
      {
        if (AddAdditionalImage != null) AddAdditionalImage(name);
      }
      return ImageLib.GetIndex(name);
    }
		public static void AddImage(string name, System.Drawing.Image pImage)
		{
			CImageHelper.ImageLib.AddImage(pImage, name);
		}
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			F&uuml;gt ein Bild aus eine anderen Assembly an die Liste an
		 *	\param			assemblyType				-				Typ aus der Assembly des Bildes
		 *	\param			fullImageName				-				exakter Pfad des Bild
		 *	\param			name								-				Name des Bildes
		 *	@else
		 *	\brief		    Adds an image from another assembly to the list
		 *	\param			assemblyType				-				Type from the assembly of the image
		 *	\param			fullImageName				-				Exact path of the image
		 *	\param			name								-				Name of the image
		 *	@endif
		 */
		public static void AddImage(Type assemblyType, string fullImageName, string name)
		{
			// The image is read from whatever package holds assemblyType, not from this one. The
			// argument order for the store's AddImage differs from this method's parameters.
			Image pImage = ResourceLoader.BitmapLoadFromResource(assemblyType, fullImageName);
			CImageHelper.ImageLib.AddImage(pImage, name);
		}
    #region Named images
		/** 
		 *	@if BuildLanguage_DE
		 *	\brief			Prueft ob die eindeutige Bildreferenz im Store vorhanden ist.
		 *	\param			name			-		Eindeutiger Name des Bildes
		 *	@else
		 *	\brief		    Checks if the image reference is in store.
		 *	\param			name			-		unique imagename
		 *	@endif
		 */
    public static bool Contains(string name)
    {
      return CImageHelper.ImageLib.HasImage(name);
    }
    #endregion Named images
    #endregion Methods
    #region protected methods
    /** 
		 *	@if BuildLanguage_DE
		 *	\brief			Laedt alle eingebetteten Bilder dieser Assembly, deren Ressourcenname "Resources.Images" enthaelt.<br/>
		 *							Als Name wird der letzte Teil des Ressourcennamens ohne Endung verwendet; das Dummy-Bild System-NA wird ausgelassen.
		 *	@else
		 *	\brief		    Loads all embedded images of this assembly whose resource name contains "Resources.Images".<br/>
		 *							The last part of the resource name without extension is used as name; the dummy image System-NA is skipped.
		 *	@endif
		 */
    private static void LoadImages()
    {
      string[] names = Assembly.GetAssembly(typeof(CImageHelper)).GetManifestResourceNames();
      foreach (string name in names)
      {
        if (name.Contains("Resources.Images"))
        {
          // Strips the extension first. A name without any dot would make LastIndexOf return -1,
          // and Substring would then throw.
          string s = name.Substring(0, name.LastIndexOf(@"."));
          // Keeps only the last dot-separated segment, so "A.Resources.Images.Foo.png" becomes
          // "Foo". Resources in different folders with the same file name end up with the same
          // key.
          s = s.Substring(s.LastIndexOf(@".") + 1);
          // The fallback picture is left out of the named images. It is set separately as the
          // dummy once loading finishes.
          if (s != "System-NA")
          {
            // The assigned field is used directly rather than the ImageLib property. Going through
            // the property would find the field already set and skip the rest of the setup.
            CImageHelper.m_pImageLib.AddImage(name, s);
          }
        }
      }
    }
    #endregion protected methods
  }
}
