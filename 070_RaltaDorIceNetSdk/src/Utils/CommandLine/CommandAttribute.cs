using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine;

/// <summary>
/// Attribute used to annotate a command class
/// </summary>
/// <remarks>
/// This attribute is defined for classes.
/// It has one required <see cref="Name"/> property for defining the name used to invoke the command.
/// Implements the <see cref="Attribute" />
/// </remarks>
/// <seealso cref="Attribute" />
[AttributeUsage(AttributeTargets.Class)]
public class CommandAttribute:Attribute {
  /// <summary>
  /// Initializes a new instance of the <see cref="CommandAttribute"/> class.
  /// </summary>
  /// <param name="name">The name used to invoke the command on the CommandShell.</param>
  public CommandAttribute(string name)  {
    // The name is stored as given; null or empty names are not rejected here.
    _Name = name;
  }

  /// <summary>
  /// The name used to invoke the command on the CommandShell.
  /// </summary>
  /// <value>The name of the command.</value>
  public string Name { get { return _Name; } set { _Name = value; } }
  private string _Name;

    /// <summary>
    /// Description of the command that is displayed in CommandShell help. Usually shown if the command is invoked with /?.
    /// </summary>
    /// <value>The (usage) description of the command.</value>
    public string Description { get { return _Description; } set { _Description = value; } }
    /// <summary>
    /// Description has no constructor parameter, so it stays null unless set as a named argument,
    /// e.g. [Command("x", Description = "...")].
    /// </summary>
    private string _Description;
}
