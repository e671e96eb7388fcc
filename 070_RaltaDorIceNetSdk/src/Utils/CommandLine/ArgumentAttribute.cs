using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine;

/// <summary>
/// Attribute used to annotate an option field of an arguments class: given on the command line
/// as /LongName:value or /ShortName:value (also with a leading '-').
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class ArgumentAttribute:Attribute {
  /// <summary>
  /// Initializes a new instance of the <see cref="ArgumentAttribute"/> class with the default type AtMostOnce.
  /// </summary>
  public ArgumentAttribute() : this(ArgumentType.AtMostOnce) {}

  /// <summary>
  /// Initializes a new instance of the <see cref="ArgumentAttribute"/> class.
  /// </summary>
  /// <param name="type">Whether the option is required and may be repeated.</param>
  public ArgumentAttribute(ArgumentType type) {
    Type = type;
  }

  /// <summary>
  /// Required, Unique and Multiple flags of the option.
  /// </summary>
  public ArgumentType Type { get; }

  /// <summary>
  /// Short option name; none when null or empty.
  /// </summary>
  public string ShortName { get; set; }

  /// <summary>
  /// Long option name; the field name when not set.
  /// </summary>
  public string LongName { get; set; }

  /// <summary>
  /// Text shown in the usage lines.
  /// </summary>
  public string HelpText { get; set; }

  /// <summary>
  /// Value set when the option is not given; shown in the usage lines.
  /// </summary>
  public object DefaultValue { get; set; }
}
