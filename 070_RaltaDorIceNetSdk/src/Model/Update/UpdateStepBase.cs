/*
 * Base for update steps: a subclass implements Update to move one package from one version to
 * another, using the repository that Updater or a parent step assigns before calling it. Messages
 * raised through OnDisplayMessage go to the DisplayMessage event. UpdateBase lets a step run
 * another package's step, found by attribute in a given assembly, and relays that step's messages
 * with extra indent.
 */
using System;
using System.Reflection;

namespace RaltaDor.IceNet.Sdk.Model.Update
{
  //******************************************************************************************************************
  public abstract class UpdateStepBase
  {
    //****************************************************************************************************************
    internal RaltaDor.IceNet.Core.Database.IDatabaseRepository m_repository;
    //****************************************************************************************************************

    public abstract void Update();
    //****************************************************************************************************************
    public RaltaDor.IceNet.Core.Database.IDatabaseRepository Repository
    {
			get
			{
				return(m_repository);
			}
    }
    //****************************************************************************************************************
    public string FromVersion
    {
      get
      {
				// The concrete class must carry UpdateStepAttribute; otherwise the attribute array
				// is empty and indexing it throws.
				return ((UpdateStepAttribute)this.GetType().GetCustomAttributes(typeof(UpdateStepAttribute), false)[0]).FromVersion;
      }
    }
    //****************************************************************************************************************
    public string ToVersion
    {
      get
      {
				return ((UpdateStepAttribute)this.GetType().GetCustomAttributes(typeof(UpdateStepAttribute), false)[0]).ToVersion;
      }
    }
    //****************************************************************************************************************
		internal event EventHandler<UpdateMessageEventArgs> DisplayMessage;
    //****************************************************************************************************************
    protected void OnDisplayMessage(string message)
    {
      // With no subscriber the message is dropped.
      if (DisplayMessage != null)
      {
				DisplayMessage(this, new RaltaDor.IceNet.Sdk.Model.Update.UpdateMessageEventArgs(message));
      }
    }
    //****************************************************************************************************************
    protected void UpdateBase(Assembly pBaseAssembly, string packageName, string fromVersion, string toVersion)
    {
      // Every type in the assembly matching package, from and to version is run, since the loop
      // does not stop at the first match; the flag only records that one was found.
      bool bStepFound = false;
      foreach (Type type in RaltaDor.IceNet.Sdk.Utils.ReflectionUtils.GetTypes(pBaseAssembly))
      {
				if (typeof(UpdateStepBase).IsAssignableFrom(type))
				{
					if (type.IsDefined(typeof(UpdateStepAttribute), false))
					{
						UpdateStepAttribute atStep = (UpdateStepAttribute)type.GetCustomAttributes(typeof(UpdateStepAttribute), false)[0];
						if (atStep.PackageName == packageName) // just same packagename, only different version
						{
							if (atStep.FromVersion == fromVersion)
							{
								if (atStep.ToVersion == toVersion)
								{
									bStepFound = true;
									// The step type needs a parameterless constructor for
									// CreateInstance; the new step shares this step's repository
									// and its messages come back through
									// vUpdateStep_DisplayMessage.
									UpdateStepBase vUpdateStep = (UpdateStepBase)type.Assembly.CreateInstance(type.FullName);
									OnDisplayMessage("Updating base package [" + packageName + "] from version [" + fromVersion + "] to version [" + toVersion + "]...");
									vUpdateStep.DisplayMessage += new EventHandler<UpdateMessageEventArgs>(vUpdateStep_DisplayMessage);
									vUpdateStep.m_repository = this.Repository;
									vUpdateStep.Update();
									// The repository's version string must equal toVersion
									// exactly, so "1.1" and "1.1.0" count as different here.
									if (Repository.GetPackageByName(packageName).Version != toVersion)
									{
										throw new UpdateException("Update error: package version [" + toVersion + "] of base package [" + packageName + "] not reached.");
									}
									OnDisplayMessage("Update of base package [" + packageName + "] from version [" + fromVersion + "] to version [" + toVersion + "] done.");
								}
							}
						}
					}
				}
      }
      if (!bStepFound)
      {
				throw new UpdateException("Update error: base package [" + packageName + "] update step from version [" + fromVersion + "] to version [" + toVersion + "] not found.");
      }
    }
		//****************************************************************************************************************
		private void vUpdateStep_DisplayMessage(object sender, UpdateMessageEventArgs e)
    {
      // A message from a nested step reaches Updater's subscribers with eight leading spaces: four
      // added here and four by Updater.
      OnDisplayMessage("    " + e.Message);
    }
  }
}
