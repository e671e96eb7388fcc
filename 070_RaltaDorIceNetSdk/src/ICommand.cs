using System;

/// <summary>
/// A command that can be located by name and executed.
/// </summary>
internal interface ICommand
{
    /// <summary>
    /// Executes the command and returns its exit code.
    /// </summary>
    int Execute();

    /// <summary>
    /// The name of the command. This name is used to locate the command.
    /// </summary>
    string Name { get; }

    /// <summary>
    /// The argument type class
    /// </summary>
    Type ArgumentsType { get; }

    /// <summary>
    /// Whether to show help.
    /// </summary>
    bool ShowHelp { get; }
}
