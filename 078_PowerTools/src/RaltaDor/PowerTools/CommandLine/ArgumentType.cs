using System;

namespace RaltaDor.PowerTools.CommandLine
{
    [Flags]
    public enum ArgumentType
    {
        /// <summary>
        /// Flags may be combined; MultipleUnique is Unique | Multiple.
        /// </summary>
        Required = 1,
        Unique = 2,
        Multiple = 4,
        /// <summary>
        /// Must appear at most once: this is the default.
        /// </summary>
        AtMostOnce = 0,
        /// <summary>
        /// Same value as Multiple, so the two cannot be told apart at run time.
        /// </summary>
        LastOccurenceWins = 4,
        MultipleUnique = 6,
        // Spellings the tools use.
        Optional = AtMostOnce, Value = AtMostOnce, NoValue = AtMostOnce, Normal = AtMostOnce,
        MandatoryUnique = Required | Unique,
        MultipleRequired = Multiple | Required, MultipleMandatory = Multiple | Required, RequiredMultipleValue = Multiple | Required,
        MultipleValue = Multiple, MultipleOptional = Multiple,
    }
}
