/*
 * Contract for a named command run through Execute, which returns an integer.
 */
using System;

namespace RaltaDor.PowerTools
{
  interface ICommand
  {
    int Execute();
    string Name { get; }
    Type ArgumentsType { get; }
    bool ShowHelp { get; }
  }
}
