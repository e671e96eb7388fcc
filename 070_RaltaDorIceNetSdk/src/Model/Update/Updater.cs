/*
 * Brings the database copy of an application package up to the version declared in a model
 * manifest embedded in a business logic assembly. The software version is read once from that
 * manifest, while the database version is read from the repository on every access, so it reflects
 * each step as it runs. Update compares the two and gathers attributed UpdateStepBase types for
 * the package. It then checks that they form an unbroken chain from the database version to the
 * software version, runs them in order, and verifies the version after each. Progress goes out
 * through DisplayMessage.
 */
using System;
using System.Collections.Generic;
using System.Reflection;

using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Sdk.Model.Update
{
  //******************************************************************************************************************
  public class Updater
  {
    //****************************************************************************************************************
    public Updater(
      RaltaDor.IceNet.Core.Database.IDatabaseRepository pRepository,
      string applicationPackageName,
      Assembly pBusinessLogicAssembly,
      string modelResourceBasePath
    )
    {
      m_repository_ = pRepository;
      m_appPackageName = applicationPackageName;
      m_blassembly = pBusinessLogicAssembly;
      // Together these form the manifest resource name; base path "App.Models" and package "Shop"
      // give "App.Models.Shop.icemodel".
      m_blResourceBasePath = modelResourceBasePath;
    }
    //****************************************************************************************************************
    public bool UseSemVerCompatibility
    {
      get
      {
				return m_useSemVerCompatibility;
      }
      set
      {
				// Off by default; when on, a database ahead of the software is accepted if the
				// versions count as compatible.
				m_useSemVerCompatibility = value;
      }
    }
    //****************************************************************************************************************
    private RaltaDor.IceNet.Core.Database.IDatabaseRepository m_repository
    {
			get { return(m_repository_); }
    }
    //****************************************************************************************************************
    public event EventHandler<RaltaDor.IceNet.Sdk.Model.Update.UpdateMessageEventArgs> DisplayMessage;
    //****************************************************************************************************************
    private void OnDisplayMessage(string message)
    {
      if (DisplayMessage != null)
      {
        DisplayMessage(this, new RaltaDor.IceNet.Sdk.Model.Update.UpdateMessageEventArgs(message));
      }
    }
    //****************************************************************************************************************
    public bool IsInstalled
    {
      get
      {
				IPackage br_pck;
				// Only checks that the package exists; its version is not read.
				return(m_repository.TryGetPackageByName(m_appPackageName, out br_pck));
      }
    }
    //****************************************************************************************************************
    public bool IsUpToDate
    {
      get
      {
				Version dbVer = this.DatabasePackageVersion;
				if (this.UseSemVerCompatibility)
				{
					// In SemVer mode any database version at or above the software version counts
					// as current; the major-version test Update applies is not used here.
					if (this.SoftwarePackageVersion <= this.DatabasePackageVersion)
					{
						return(true);
					}
				}
				else
				{
					if (this.SoftwarePackageVersion == this.DatabasePackageVersion)
					{
						return(true);
					}
				}
				return(false);
      }
    }
    //****************************************************************************************************************
    public Version SoftwarePackageVersion
    {
      get
      {
				// Cached after the first read, so a changed manifest is not seen by the same
				// instance.
				if (m_sVersion == null)
				{
					System.Xml.XmlDocument mandb = new System.Xml.XmlDocument();
					using (System.IO.Stream entry = m_blassembly.GetManifestResourceStream(m_blResourceBasePath + "." + m_appPackageName + ".icemodel"))
					{
						mandb.Load(entry);
					}
					System.Xml.XmlElement root = mandb.DocumentElement;
					// Expects a Model element under the root with a Package element whose Version
					// attribute holds the version.
					System.Xml.XmlElement e_model = (System.Xml.XmlElement) root.SelectSingleNode("Model");
					System.Xml.XmlElement e_package = (System.Xml.XmlElement) e_model.SelectSingleNode("Package");
					string name = e_package.GetAttribute("Name");
					string ver = e_package.GetAttribute("Version");
					m_sVersion = ParseVerStr(ver);
				}
				return(m_sVersion);
      }
    }
    //****************************************************************************************************************
    public Version DatabasePackageVersion
    {
      get
      {
				// Read fresh on each access, which lets the check after every step see the version
				// that step wrote.
				IPackage br_pck = m_repository.GetPackageByName(m_appPackageName);
				string ver = br_pck.Version;
				return(ParseVerStr(ver));
      }
    }
    //****************************************************************************************************************
    public void Update()
    {
      // Version check
      if (this.SoftwarePackageVersion < this.DatabasePackageVersion)
      {
				// Databef version is in advance of static version
				if (this.UseSemVerCompatibility && AreVersionsSemVerCompatible(this.SoftwarePackageVersion, this.DatabasePackageVersion))
				{
					// Software version is lower than database version
					// but both versions are compatible according current
					// SemVer rules. For example if SoftwareVersion is 1.0.0.0
					// and DatabaseVersion is 1.1.0.0, then both versions are
					// compatible because both are in the same version range
					// 1.x.x.x 
					// If you use an update version such as 1.1.0.1, then you
					// must either disable SemVer compatibility via 
					// Updater.UseSemVerCompatibility = false; or change the 
					// latest software version to 1.1.0.1 inside the .icemodel
					// manifest file of the application.
					OnDisplayMessage("WARNING: Package [Name=" + m_appPackageName + "] has a higher database version " + this.DatabasePackageVersion + " than the expected target version " + this.SoftwarePackageVersion + ". " +
            "According to SemVer rules the database version is compatible.");
          // The database stays ahead and no steps run; in strict mode or across incompatible
          // versions the downgrade is rejected instead.
          return;

				}
				else
				{
					// Software version is lower than database version
					// in strict mode the update will be rejected.
					// Check if you use Updater.UseSemVerCompatibility instead.
          throw new UpdateException("Update error: Package [Name=" + m_appPackageName + "] cannot be downgraded from version " + this.DatabasePackageVersion + " to version " + this.SoftwarePackageVersion + ".");
				}
      }
			else if (this.SoftwarePackageVersion == this.DatabasePackageVersion)
			{
				// Versions are equal: Update is not neccessary
				return;
			}

      // Find UpdateSteps
      List<UpdatePlan> lUpdateSteps = new List<UpdatePlan>();
      // Reached only when the software version is above the database version. Every step type for
      // this package is instantiated, including ones older than the database version, then sorted
      // by from version.
      foreach (Type type in RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.GetTypes(m_blassembly))
      {
        if (typeof(UpdateStepBase).IsAssignableFrom(type) && type.IsDefined(typeof(UpdateStepAttribute), false))
        {
          UpdateStepAttribute atStep = (UpdateStepAttribute)type.GetCustomAttributes(typeof(UpdateStepAttribute), false)[0];
          if (atStep.PackageName == m_appPackageName)
          {
            UpdateStepBase vUpdateStep = (UpdateStepBase)type.Assembly.CreateInstance(type.FullName);
            UpdatePlan vUpdatePlan;
            vUpdatePlan.m_updateStepInstance = vUpdateStep;
            vUpdatePlan.m_nFromVersion = ParseVerStr(atStep.FromVersion);
            vUpdatePlan.m_nToVersion = ParseVerStr(atStep.ToVersion);
            lUpdateSteps.Add(vUpdatePlan);
          }
        }
      }
      lUpdateSteps.Sort(delegate(UpdatePlan o0, UpdatePlan o1) { return(o0.m_nFromVersion.CompareTo(o1.m_nFromVersion)); });

      if (lUpdateSteps.Count == 0)
      {
        throw new UpdateException("Update error [PackageName=" + m_appPackageName + "]: no update steps found.");
      }
      // The loop has no break, so if several steps start at the database version, the last one in
      // sorted order is chosen.
      int nStartStep = -1;
      for (int i = 0; i < lUpdateSteps.Count; i++)
      {
        if (lUpdateSteps[i].m_nFromVersion == this.DatabasePackageVersion)
        {
          nStartStep = i;
        }
      }
      if (nStartStep == -1)
      {
        throw new UpdateException("Update error [PackageName=" + m_appPackageName + "]: no start step found for version [" + this.DatabasePackageVersion + "].");
      }
      // Example: database 1.0, software 1.2, steps 1.0 to 1.1 and 1.1 to 1.2; the start is index
      // 0, each to version meets the next from version, and the last to version 1.2 matches, so
      // both steps run. Steps before the start are not checked.
      for (int i = nStartStep; i < lUpdateSteps.Count; i++)
      {
        if (i > nStartStep && lUpdateSteps[i - 1].m_nToVersion != lUpdateSteps[i].m_nFromVersion)
        {
          throw new UpdateException("Update error [PackageName=" + m_appPackageName + "]: gap from version [" + lUpdateSteps[i - 1].m_nToVersion + "] to [" + lUpdateSteps[i].m_nFromVersion + "].");
        }
      }
      if (lUpdateSteps[lUpdateSteps.Count - 1].m_nToVersion != this.SoftwarePackageVersion)
      {
        throw new UpdateException("Update error [PackageName=" + m_appPackageName + "]: end version [" + lUpdateSteps[lUpdateSteps.Count - 1].m_nToVersion + "] does not match software version.");
      }

      // Update
      OnDisplayMessage("Starting update [PackageName=" + m_appPackageName + "]...");
      for (int i = nStartStep; i < lUpdateSteps.Count; i++)
      {
        OnDisplayMessage("Updating from version [" + lUpdateSteps[i].m_nFromVersion + "] to version [" + lUpdateSteps[i].m_nToVersion + "]...");
        // Set before Update so the step can reach the repository through Repository.
        lUpdateSteps[i].m_updateStepInstance.m_repository = m_repository;
        (lUpdateSteps[i].m_updateStepInstance).DisplayMessage += new EventHandler<UpdateMessageEventArgs>(UpdateStepInstance_DisplayMessage);
        lUpdateSteps[i].m_updateStepInstance.Update();
        // Each step must leave the database exactly at its declared to version; otherwise the run
        // stops and later steps are not started.
        if (this.DatabasePackageVersion != lUpdateSteps[i].m_nToVersion)
        {
          throw new UpdateException("Update error [PackageName=" + m_appPackageName + "]: package version [" + lUpdateSteps[i].m_nToVersion + "] not reached.");
        }
        OnDisplayMessage("Update from version [" + lUpdateSteps[i].m_nFromVersion + "] to version [" + lUpdateSteps[i].m_nToVersion + "] done.");
      }
      OnDisplayMessage("Update finished.");
    }
    //****************************************************************************************************************
    private Version ParseVerStr(string pVerStr)
    {
      try
      {
				// Version needs two to four numeric parts; "1" or "1.x" fail and are rethrown with
				// the offending text.
				return new Version(pVerStr);
      }
      catch(Exception ex)
      {
				throw new ApplicationException(string.Format("Error parsing version [{0}]: {1}", pVerStr, ex.Message), ex);
      }
    }
    //****************************************************************************************************************
		private bool AreVersionsSemVerCompatible(Version pVer0, Version pVer1)
		{
			// Example: 0.3.1 and 0.3.5 are compatible, 0.3 and 0.4 are not; 1.0 and 1.9 are
			// compatible, 1.x and 2.x are not.
			if (pVer0.Major==0 
				&& pVer1.Major==0 
				&& pVer0.Minor==pVer1.Minor)
			{
				return(true);
			}
			if(pVer0.Major==pVer1.Major && pVer0.Major!=0)
			{
				return(true);
			}
			return(false);
		}
    //****************************************************************************************************************
    private void UpdateStepInstance_DisplayMessage(object sender, RaltaDor.IceNet.Sdk.Model.Update.UpdateMessageEventArgs e)
    {
      // Indents each step message by four spaces under the updater's own lines.
      OnDisplayMessage("    " + e.Message);
    }
    //****************************************************************************************************************
    internal struct UpdatePlan
    {
      /// <summary>
      /// One discovered step with its parsed version range, used for sorting and the chain checks.
      /// </summary>
      internal UpdateStepBase m_updateStepInstance;
      internal Version m_nFromVersion;
      internal Version m_nToVersion;
    }
    //****************************************************************************************************************
    private RaltaDor.IceNet.Core.Database.IDatabaseRepository m_repository_;
    private string m_appPackageName;
    private Assembly m_blassembly;
    private string m_blResourceBasePath;
    /// <summary>
    /// Null until SoftwarePackageVersion first reads the manifest.
    /// </summary>
    private Version m_sVersion;
    private bool m_useSemVerCompatibility;
	}
}
