using RaltaDor.IceNet.Sdk.Utils;
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Sdk.Function.Base;
using System;

namespace RaltaDor.IceNet.Sdk.Utils.CommandLine {
    internal interface ICommand {
        /// <summary>
        /// Returns the command's exit code.
        /// </summary>
        System.Int32 Execute();
        System.String Name {
            get;        }
        /// <summary>
        /// The type that the command's arguments are parsed into.
        /// </summary>
        System.Type ArgumentsType {
            get;        }
        System.Boolean ShowHelp {
            get;        }
    }
}
