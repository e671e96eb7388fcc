/*
 * Holds the database schema version as a single string constant for setup code.
 */
using System;
using System.Data.Common;

using RaltaDor.IceNet.Core;
using RaltaDor.IceNet.Core.Database;

namespace RaltaDor.IceNet.Domain.BatchHub.Engine.Setup
{
    public static class DatabaseSchema
    {
        public const string Version = "7.0.0.0";
    }
}
