/*
 * Holds one join alias as a plain record: its name, path, parameter type, value type and whether
 * it is multi-valued, all set through the constructor and kept in public fields.
 */
using RaltaDor.IceNet.Core.Database.Implementation;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{

    internal class JoinAlias
    {
        public string Name;
        public string Path;
        public ParameterType ParameterType;
        public AttrValueType ValueType;
        public bool IsMultiValued;

        public JoinAlias(string name, string path, ParameterType parameterType, AttrValueType valueType, bool isMultiValued)
        {
            Name = name;
            Path = path;
            ParameterType = parameterType;
            ValueType = valueType;
            IsMultiValued = isMultiValued;
        }
    }

}
