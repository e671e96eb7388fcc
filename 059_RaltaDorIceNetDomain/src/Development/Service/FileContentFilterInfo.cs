/*
 * Holds filter settings as plain fields: each value field sits beside a bool flag that turns it
 * on, and FilterUnreferenced is a flag alone.
 */
using System;

namespace RaltaDor.IceNet.Domain.Development.Service
{
    public class FileContentFilterInfo
    {
        public bool FilterOlderThan;
        public DateTime OlderThan;
        public bool FilterNewerThan;
        public DateTime NewerThan;
        public bool FilterHashEquals;
        public string HashEquals;
        public bool FilterHashStartsWith;
        public string HashStartsWith;
        public bool FilterUnreferenced;
        public bool FilterUuidGreaterThan;
        public string UuidGreaterThan;
        public bool FilterUuidUuidStartsWith;
        public string UuidStartsWith;
    }
}
