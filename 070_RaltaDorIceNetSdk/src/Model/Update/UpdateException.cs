using System;

namespace RaltaDor.IceNet.Sdk.Model.Update
{
  //******************************************************************************************************************
  public class UpdateException : Exception
  {
    //****************************************************************************************************************
    public UpdateException(string message) : base(message) { }
  }
}
