/*
 * Tags an update step class with its package name and the from and to version strings that Updater
 * and UpdateStepBase match against; one per class.
 */
using System;

namespace RaltaDor.IceNet.Sdk.Model.Update
{
  //******************************************************************************************************************
  [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
  public class UpdateStepAttribute : System.Attribute
  {
    //****************************************************************************************************************
    public string PackageName;
    public string FromVersion;
    public string ToVersion;
  }
}
