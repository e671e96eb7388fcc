/*
 * Result payload: a list of name/value data items, empty by default.
 */
using System.Collections.Generic;

namespace RaltaDor.IceNet.Domain.BatchHub.Command
{
    public class DefaultResult
    {
        public List<DefaultDataItem> Items = new List<DefaultDataItem>();
    }
}
