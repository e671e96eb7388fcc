/*
 * Contract for a command-line command: a name, the type describing its arguments, a help flag and
 * an Execute that returns an Int32.
 */
using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine {
    public interface ICommand {
        System.Int32 Execute();
        System.String Name {
            get;        }
        System.Type ArgumentsType {
            get;        }
        System.Boolean ShowHelp {
            get;        }
    }
}
