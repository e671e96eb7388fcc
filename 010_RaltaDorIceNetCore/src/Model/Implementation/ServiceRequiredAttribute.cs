/*
 * Marks a property, field, parameter or return value as required; AllowEmptyStrings defaults to
 * false.
 */
using System;

namespace RaltaDor.IceNet.Core.Model.Implementation;

[AttributeUsage(global::System.AttributeTargets.Property | global::System.AttributeTargets.Field | global::System.AttributeTargets.Parameter | global::System.AttributeTargets.ReturnValue, AllowMultiple = false)]
public class ServiceRequiredAttribute: Attribute
{
  public ServiceRequiredAttribute() {}

  public bool AllowEmptyStrings { get; set; }
}
