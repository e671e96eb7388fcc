using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine;

/// <summary>
/// Attribute used to annotate an option field with the flag that it is the default parameter (is used if no parameter name is provided).
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class DefaultArgumentAttribute:ArgumentAttribute {
  /// <summary>
  /// Initializes a new instance of the <see cref="DefaultArgumentAttribute"/> class.
  /// </summary>
  /// <param name="type">The type.</param>
  public DefaultArgumentAttribute(ArgumentType type) : base(type) {}
}
