using System;

internal interface ICommand
{
    /// <summary>
    /// Das Kommando wird ausgeführt. 
    /// </summary>
    int Execute();
    /// <summary>
    /// Kommandoname
    /// </summary>
    string Name { get; }
    /// <summary>
    /// Typ der Parameter auf welche die Kommandozeile gemappt werden kann.
    /// </summary>
    Type ArgumentsType { get; }
    /// <summary>
    /// Wird auf true gesetzt wenn eine Hilfe angezeigt wurde.
    /// </summary>
    bool ShowHelp { get; }
}
