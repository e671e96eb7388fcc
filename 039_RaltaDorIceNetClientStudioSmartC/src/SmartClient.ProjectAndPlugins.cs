/*
 * Routes the studio's chart commands (copy, export, print preview, print) to whichever chart
 * control is current, and passes control events on to the main form. It also wraps service lookups
 * of object and relation type names so that failures appear as message boxes and return null
 * instead of throwing. It creates objects by reflection from a "class, assembly" string, and keeps
 * a static plugin list that is initialized with the service, main form and main menu. Each chart
 * command checks which interface m_pChartCurrent implements, then calls the matching typed field,
 * so that field must be set. A chart matching none of the four interfaces makes the command do
 * nothing.
 */
using RaltaDor.IceNet.Client.Studio.Controls.ChartUtils;
using RaltaDor.IceNet.Client.Studio.Controls.DataChart;
using RaltaDor.IceNet.Client.Studio.Controls.ModelChart;
using RaltaDor.IceNet.Client.Studio.Controls.OrganizationChart;
using RaltaDor.IceNet.Client.Studio.Controls.PackageChart;
using RaltaDor.IceNet.Client.Studio.UI;
using RaltaDor.IceNet.Client.Studio.WebProxy;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaltaDor.IceNet.Client.Studio.SmartClient
{
  public partial class SmartClient : IProject
  {
    #region IProject Members

    void IProject.ChartCopyToClipboard()
    {
      // The checks run in order, so a control implementing several of these interfaces gets only
      // the first match's action.
      if (m_pChartCurrent is IModelChartControl)
        m_pModelChartCurrent.CopyMeta();
      else if (m_pChartCurrent is IDataChartControl)
        m_pDataChartCurrent.CopyMeta();
      else if (m_pChartCurrent is IPackageChartControl)
        m_pPackageChartCurrent.CopyMeta();
      else if (m_pChartCurrent is IOrganizationChartControl)
        m_pOrganizationChartCurrent.CopyMeta();
    }

    void IProject.ChartExport()
    {
      if (m_pChartCurrent is IModelChartControl)
        m_pModelChartCurrent.Export();
      else if (m_pChartCurrent is IDataChartControl)
        m_pDataChartCurrent.Export();
      else if (m_pChartCurrent is IPackageChartControl)
        m_pPackageChartCurrent.Export();
      else if (m_pChartCurrent is IOrganizationChartControl)
        m_pOrganizationChartCurrent.Export();
    }

    void IProject.ChartPrintPreview()
    {
      if (m_pChartCurrent is IModelChartControl)
        m_pModelChartCurrent.PrintPreview();
      else if (m_pChartCurrent is IDataChartControl)
        m_pDataChartCurrent.PrintPreview();
      else if (m_pChartCurrent is IPackageChartControl)
        m_pPackageChartCurrent.PrintPreview();
      else if (m_pChartCurrent is IOrganizationChartControl)
        m_pOrganizationChartCurrent.PrintPreview();
    }

    void IProject.ChartPrint()
    {
      if (m_pChartCurrent is IModelChartControl)
        m_pModelChartCurrent.Print();
      else if (m_pChartCurrent is IDataChartControl)
        m_pDataChartCurrent.Print();
      else if (m_pChartCurrent is IPackageChartControl)
        m_pPackageChartCurrent.Print();
      else if (m_pChartCurrent is IOrganizationChartControl)
        m_pOrganizationChartCurrent.Print();
    }

    private void Control_ContentChanged(object sender, EventArgs e)
    {
      // Marks the sender's content as unsaved; the cast throws if the sender is not an IControl.
      m_pMainForm.ControlContentIsSaved((IControl)sender, false);
    }
    private void DataChart_PreviewModeEnabled(object sender, EventArgs e)
    {
      // The sender must be an IControl here too, or the cast throws.
      m_pMainForm.ControlContentIsPreview((IControl)sender);
    }

    private string Service_ObjTypeGetNameById(string objTypeId)
    {
      try
      {
        ObjectTypeInfo pObjTypeInfo;
        this.m_pService.ObjTypeGetInfo(objTypeId, out pObjTypeInfo);
        return pObjTypeInfo.Name;
      }
      catch (ServiceErrorException ex)
      {
        // Server errors show the service's ErrorMessage entry; any other exception goes to the
        // general handler below, and both paths end in a null return.
        MessageBox.Show("Can't get object type details: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Can't get object type details: " + ex.Message, "Unexpected error:");
      }
      // Reached only after an error box has been shown, so callers must expect null.
      return null;
    }

    private string Service_RelTypeGetNameById(string relTypeId)
    {
      try
      {
        RelTypeInfo pRelTypeInfo;
        this.m_pService.RelTypeGetInfo(relTypeId, out pRelTypeInfo);
        return pRelTypeInfo.Name;
      }
      catch (ServiceErrorException ex)
      {
        // Same handling as the object type lookup: a message box, then a null return.
        MessageBox.Show("Can't get rel type details: " + ex.ServiceResult["ErrorMessage"].ToString(), "Server error:");
      }
      catch (Exception ex)
      {
        MessageBox.Show("Can't get rel type details: " + ex.Message, "Unexpected error:");
      }
      return null;
    }

    #endregion

    /// <summary>
    /// To create an instance of a class using a class name retrieved from a string.
    /// The string must be specified as "class, assembly" e. g. "Sample.Reflection.ClassHelper, Sample".
    /// </summary>
    /// <param name="classSpecification">As a minimum the class and the assembly name must be provided.</param>
    /// <typeparam name="T">Instance type of the new created object.</typeparam>
    /// <returns>An object of the specified class.</returns>
    public static T CreateInstance<T>(string classSpecification)
    {
      if (classSpecification == null)
      {
        throw new ArgumentNullException("classSpecification", "Class specification must not be null.");
      }

      // A count of 2 splits only at the first comma, so "A.B, Asm, Culture=neutral" gives class
      // "A.B" and assembly "Asm, Culture=neutral", a full assembly name that Assembly.Load
      // accepts.
      var s = classSpecification.Split(",".ToCharArray(), 2);
      // A string with no comma yields one element and is rejected here.
      if (s.Length != 2)
      {
        throw new ArgumentException("Class specification [" + classSpecification + "] is invalid. Is the assembly name missing?", "classSpecification");
      }

      var className = s[0].Trim();
      var assemblyName = s[1].Trim();

      if (string.IsNullOrEmpty(className))
      {
        throw new ArgumentException("Class specification [" + classSpecification + "] is invalid: Class name is empty.", "classSpecification");
      }

      if (string.IsNullOrEmpty(assemblyName))
      {
        throw new ArgumentException("Class specification [" + classSpecification + "] is invalid: Assembly name is empty.", "classSpecification");
      }

      // Load failures, such as an assembly that cannot be found, are thrown as is and not wrapped
      // in ArgumentException.
      var assembly = System.Reflection.Assembly.Load(assemblyName);
      // Assembly.GetType returns null rather than throwing when the name is unknown, so this is
      // turned into the explicit error below.
      var type = assembly.GetType(className);
      if (type == null)
      {
        throw new ArgumentException("Class specification [" + classSpecification + "] is invalid: Class not found.", "classSpecification");
      }

      // Needs a public parameterless constructor, and the cast throws if the created type is not a
      // T.
      return (T)Activator.CreateInstance(type);
    }

    internal static class PluginManager
    {
      /// <summary>
      /// Null until InitializePlugins first runs.
      /// </summary>
      internal static List<IPlugin> s_ltPlugins;

      internal static void InitializePlugins(IDataService pService, IMainForm pMainForm, MenuStrip pMainMenu)
      {
        // The first call creates an empty list, so if nothing has been added beforehand the loop
        // does nothing.
        if (s_ltPlugins == null)
          s_ltPlugins = new List<IPlugin>();

        // Each call initializes every listed plugin again, so repeated calls repeat their setup.
        foreach (IPlugin pPlugin in s_ltPlugins)
          pPlugin.Initialize(pService, pMainForm, pMainMenu);
      }
    }

    public interface IPlugin
    {
      void Initialize(IDataService pService, IMainForm pMainForm, MenuStrip pMainMenu);
    }

    private delegate void OnPingTimerTickDelegate(object sender, EventArgs e);
  }
}
