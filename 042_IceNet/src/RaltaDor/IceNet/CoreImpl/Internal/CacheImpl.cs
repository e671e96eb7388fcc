/*
 * Serves as a base for dictionaries that can be read but not changed. Each mutating member it
 * overrides (Clear, Add, Remove and SetValue) throws NotSupportedException, and IsReadOnly reports
 * true.
 */
using System;
using System.Diagnostics;
using RaltaDor.IceNet.Core;

namespace RaltaDor.IceNet.CoreImpl.Internal
{
    /// <summary>
    /// Readonly cache implementation holding non-updateable immutable objects that are prepared in advance.
    /// </summary>
    [DebuggerDisplay("Count = {Count}")]
    public abstract class CacheImpl<TTKey, TTValue> : ConcDictImpl<TTKey, TTValue>
    {
        // Inherit.
        public override void Clear()
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        // Inherit.
        public override void Add(TTKey key, TTValue value)
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        // Inherit.
        public override bool Remove(TTKey key)
        {
            throw new NotSupportedException("Collection is read-only.");
        }

        // Inherit.
        public override bool IsReadOnly
        {
            // Callers can check this flag before they try Add, Clear or Remove, and so avoid the
            // NotSupportedException.
            get => true;
        }

        // Inherit.
        protected override void SetValue(TTKey key, TTValue value)
        {
            // This protected write hook throws too, so subclass code that goes through SetValue
            // cannot change entries either.
            throw new NotSupportedException("Collection is read-only.");
        }
    }
}
