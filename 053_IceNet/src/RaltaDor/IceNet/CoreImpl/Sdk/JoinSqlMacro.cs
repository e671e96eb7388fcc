/*
 * Holds a string-keyed map of macro entries, each pairing an expression string with an attribute
 * value type; JoinSqlContext returns an instance of this through its Macros property.
 */
using System.Collections.Generic;
using RaltaDor.IceNet.Core.Model;

namespace RaltaDor.IceNet.CoreImpl.Sdk
{

    internal class JoinSqlMacro
    {

        internal struct macroattr
        {
            internal string expression;
            internal AttrValueType type;

            internal macroattr(string fromexpr, AttrValueType valuetype)
            { expression = fromexpr; type = valuetype; }
        }

        internal Dictionary<string, macroattr> macroattrs = new Dictionary<string, macroattr>();
    }

}
