/*
 * Describes a named, executable command and the type holding its arguments.
 */
using System;


interface ICommand
{
    int Execute();
    string Name { get; }
    Type ArgumentsType { get; }
    bool ShowHelp { get; }
}
