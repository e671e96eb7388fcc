/*
 * Minimal chart object contract with one parameterless Ping.
 */
using RaltaDor.IceNet.Core.Model;
using RaltaDor.IceNet.Domain.Development.Documentation;

namespace RaltaDor.IceNet.Domain.Development.BusinessObjects
{
    public interface IChart2 : IObject
    {
        void Ping();
    }
}
